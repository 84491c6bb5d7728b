/*
 * Draws one dropped or reward material (icon, quality frame and count) from its data, and wires
 * press-and-hold to show the DropGoodsInfoPage popup beside it. The Init taking a bool attaches
 * handlers that pass only id and type. The overload taking a quality reuses that Init without
 * handlers, then overrides the quality frame and attaches handlers that also pass that quality.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Base.Utils;
using MelvaLio.Model;
using MelvaLio.Bll;

public class RewardMaterialItem : MonoBehaviour
{
    public Image Image_Icon;
	public Image Image_Qulity;
	public Text Text_Num;
	public GameObject Obj_Num;
	public GameObject WeaponFragmentIcon;


    /// <summary>
    /// 初始化掉落物品
    /// </summary>
	public void Init(int type, int id, Vector3 pt, int num , bool IsSeventDay = true)
	{
		Parameters para = Singleton<PrimaryData>.Instance.GetMaterialsInfo((MaterialsTypeEnum)type, id);
		// Unknown materials draw nothing and attach no handlers in this overload.
		if (null == para) {
			return;
		}
		
		// The fragment marker is reset to off on each call, so a reused item shows it only for
		// equipment fragments.
		if (WeaponFragmentIcon) {
			WeaponFragmentIcon.SetActive(false);
			if(type == (int)MaterialsTypeEnum.EquipFregment){
				WeaponFragmentIcon.SetActive(true);
			}
		}
		// 显示图片
		if (Image_Icon)
		{
			// 读取原始图片
            if (type == (int)MaterialsTypeEnum.Weapon || type == (int)MaterialsTypeEnum.EquipFregment) { 
                Image_Icon.sprite = UICommonUtils.LoadSprite("ShopWeapon/" + para.GetUtfString("iconName"));
            } 
            else {
				Image_Icon.sprite = UICommonUtils.LoadSprite(para.GetUtfString("iconName"));
            }
		}
		if (Image_Qulity)
		{
			Image_Qulity.sprite = UICommonUtils.GetGoodsRang(para.GetInt("quality"));
		}
		// 显示数量
		if (Text_Num)
		{
			// A count of 0 hides the number and its background object.
			if (num == 0)
			{
				if (Obj_Num)
				{
					Obj_Num.gameObject.SetActive(false);
				}
				Text_Num.gameObject.SetActive(false);
			}
			else
			{
				if (Obj_Num)
				{
					Obj_Num.gameObject.SetActive(true);
				}
				Text_Num.gameObject.SetActive(true);
				Text_Num.text = string.Format("{0}", num);
			}

		}
		// When true, a SignInGoodsEvent must be on this object.
		if (IsSeventDay) {
			GetComponent<SignInGoodsEvent> ().OnDown = new SignInGoodsEvent.Action (() => 
			{
				Onclick_DropGoodsInfo (id, type, transform.position);
			});
			GetComponent<SignInGoodsEvent> ().OnUp = new SignInGoodsEvent.Action (() => 
			{

				CommonToolPageManager.Instance.CloseCurrentPage("DropGoodsInfoPage");
			});
		}

	}

    public void Init(int type, int id, Vector3 pt, int num ,int Quality)
    {
        // Passing false stops the first overload from attaching handlers that would be replaced
        // below. If the data lookup fails, the quality frame and handlers below are still set.
        this.Init(type,id,pt,num,false);

        if (Image_Qulity)
        {
            Image_Qulity.sprite = UICommonUtils.GetGoodsRang(Quality);
        }

        GetComponent<SignInGoodsEvent>().OnDown = new SignInGoodsEvent.Action(() =>
        {
            Onclick_SeventDay(id, type, transform.position,Quality);
        });
		GetComponent<SignInGoodsEvent> ().OnUp = new SignInGoodsEvent.Action (() => 
		{
			CommonToolPageManager.Instance.CloseCurrentPage("DropGoodsInfoPage");
		});
    }

    /// <summary>
    /// 点击查看详细信息
    /// </summary>
    public void Onclick_DropGoodsInfo(int id,int type,Vector3 pt)
    {
		if (CommonToolPageManager.Instance.GetControl("DropGoodsInfoPage") == null) {
			return;
		}
        CommonToolPageManager.Instance.GetControl("DropGoodsInfoPage").PageObj.transform.position
            = pt + new Vector3(-15, 12, 0);
        // Sets only id and type, while Onclick_SeventDay also sets the quality field the popup
        // reads.
        UICommonPageData.Instance.OnfocusMaterial_Id = id;
        UICommonPageData.Instance.OnfocusMaterial_Type = type;

        GameAudioManager.Instance.PlayAudionOnce(GameAudioManager.UI_Button_Common);
        CommonToolPageManager.Instance.OpenToolPageWithName("DropGoodsInfoPage");
    }

    public void Onclick_SeventDay (int id, int type, Vector3 pt, int Quality)
    {
		if (CommonToolPageManager.Instance.GetControl("DropGoodsInfoPage") == null) {
			return;
		}
		CommonToolPageManager.Instance.GetControl("DropGoodsInfoPage").PageObj.transform.position
			= pt + new Vector3(-15, 12, 0);
		UICommonPageData.Instance.OnfocusMaterial_Id = id;
		UICommonPageData.Instance.OnfocusMaterial_Type = type;
        UICommonPageData.Instance.OnfocusMaterial_Qu = Quality;

		GameAudioManager.Instance.PlayAudionOnce(GameAudioManager.UI_Button_Common);
		CommonToolPageManager.Instance.OpenToolPageWithName("DropGoodsInfoPage");
    }

}
