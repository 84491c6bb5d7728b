/*
 * Shows one VIP benefit line for a given VIP level, but only when that benefit's effect changed
 * from the level below. InitData binds the module id and fills the row. UpdateData refreshes the
 * row for another level, reactivates it and reports whether it is shown.
 */
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using UnityEngine;
using UnityEngine.UI;

public class VIPInfoItem : MonoBehaviour
{
	public Image Image_Icon;
	public Text Description;
	public int InfoId;
	public void InitData(int id,int currentVIPLevel)
	{
		InfoId = id;
		// Level 0 has no lower level to compare with, so the row is hidden.
		if (currentVIPLevel == 0) {
			this.gameObject.SetActive(false);
			return ;
		}
		var vipmodel = VIPManager.Instance.GetModuleInfo(InfoId);
		if (vipmodel == null) {
			this.gameObject.SetActive(false);
			return ;
		}
		// With effects [0, 0, 5, 5], level 2 is shown because 5 differs from 0, and level 3 is
		// hidden because 5 equals 5.
		if (vipmodel.VIPLevelEffect[currentVIPLevel] != vipmodel.VIPLevelEffect[currentVIPLevel - 1]) {
			Description.text = GetString(vipmodel,currentVIPLevel);
		} else {
			this.gameObject.SetActive(false);
			return ;
		}
		Image_Icon.sprite = GetInfoIcon((VIPModuleEnum)InfoId);
	}

	public bool UpdateData(int level)
	{
		if (level == 0) {
			this.gameObject.SetActive(false);
			return false;
		}
		var vipmodel = VIPManager.Instance.GetModuleInfo(InfoId);
		if (vipmodel == null) {
			this.gameObject.SetActive(false);
			return false;
		}

		if (vipmodel.VIPLevelEffect[level] != vipmodel.VIPLevelEffect[level - 1]) {
			Description.text = GetString(vipmodel,level);
			this.gameObject.SetActive(true);
		} else {
			this.gameObject.SetActive(false);
			return false;
		}
		Image_Icon.sprite = GetInfoIcon((VIPModuleEnum)InfoId);
		return true;
	}

	public Sprite GetInfoIcon(VIPModuleEnum type)
	{
		switch (type) {
		case VIPModuleEnum.BuyBuyBuy:
			return null;
		case VIPModuleEnum.Battary:
		case VIPModuleEnum.SoftMoney:
			return UICommonUtils.LoadSprite("VIP_Buy");
		case VIPModuleEnum.FreeTicket:
			return UICommonUtils.LoadSprite("VIP_Gift");
		default:
			return UICommonUtils.LoadSprite("VIP_Bouns");
		}
	}

	public string GetString(VIPModuleModel vipmodel,int currentVIPLevel)
	{
		switch (vipmodel.textType) {
		case TextTypeEnum.Int:
			var str1 = string.Format(vipmodel.Description, vipmodel.VIPLevelEffect[currentVIPLevel])+"\n";
			return  str1;
		case TextTypeEnum.Percent:
			// Percent effects are multiplied by 100 before being placed into the Description
			// pattern, so a stored 0.25 is written as 25.
			var str = string.Format(vipmodel.Description, vipmodel.VIPLevelEffect[currentVIPLevel]*100) + "\n";
			return str;
		default:
			return string.Empty;
		}
	}
}
