/*
 * Fills the page shown after an upgrade, for either a mercenary or a weapon, picked by
 * CommonToolPageManager.ThisUpgradeSuccessType. OnLoad finds four child info panels by name, and
 * Start calls it if the page is not yet Loaded. SetPageActive fills the data before base
 * activation. For a weapon, the previous stats come from WeaponModel, which is reset on close.
 */
using UnityEngine;
using MelvaLio.Bll;
using MelvaLio.Model;
using System.Collections.Generic;
using UnityEngine.UI;
public class UpgradeSuccessPageControl : BasicPageControl {


	[System.Serializable]
	public class UIUpgradeSuccessPageControl{
		public Text Text_PageName;//头部 页面名
		public GameObject Page_Weapon;
		public GameObject Page_Mercenary;

	}
	public UIUpgradeSuccessPageControl uiUpgradeSuccessPageControl;



	private WeaponDepthInfoItem currentWeaponDepthInfo;//当前装备的武器信息
	private WeaponDepthInfoItem addWeaponDepthInfo;

	private MercenaryDepthInfoItem currentMercenaryDepthInfo;//当前装备的佣兵信息
	private MercenaryDepthInfoItem addMercenaryDepthInfo;



	/// <summary>
	/// Child names must match exactly; a missing child makes FindChild return null, and the
	/// GetComponent call then throws.
	/// </summary>
	public override void OnLoad(){
		currentWeaponDepthInfo = transform.FindChild ("CurrentWeaponDepthInfo").GetComponent<WeaponDepthInfoItem> ();
		addWeaponDepthInfo = transform.FindChild ("AddWeaponDepthInfo").GetComponent<WeaponDepthInfoItem> ();
		currentMercenaryDepthInfo = transform.FindChild("CurrentMercenaryDepthInfo").GetComponent<MercenaryDepthInfoItem>();
		addMercenaryDepthInfo = transform.FindChild ("AddMercenaryDepthInfo").GetComponent<MercenaryDepthInfoItem> ();
		base.OnLoad ();
	}

	void Start(){
		if (Loaded == false) {
			OnLoad ();		
		}
	}




	public override void SetPageActive ()
	{
		InitData ();
		base.SetPageActive ();
	}

	///初始化 装备与合成 页面基本信息			
	private void InitData(){
		// Any other upgrade type leaves the panels and title as they were.
		switch (CommonToolPageManager.Instance.ThisUpgradeSuccessType) {
		case CommonToolPageManager.UpgradeSuccessType.MercenaryUpgrade:
			long currentEmployeeId = UICommonPageData.Instance.CurrentCompare_EmployeeId;
			PlayerEmployeeModel newEmployeeInfo = PlayerEmployeeBll.GetPlayerEmployeeInfo (currentEmployeeId);
			int newEmployeeChooseLevel = UICommonPageData.Instance.CurrLevel;
			if (addMercenaryDepthInfo) {
				// The add panel shows the employee at the chosen level from UICommonPageData,
				// while the current panel loads by id.
				addMercenaryDepthInfo.UpdateDataToChooseLevel (newEmployeeInfo, newEmployeeChooseLevel);
			}
			if (currentMercenaryDepthInfo) {
				currentMercenaryDepthInfo.UpdateData(currentEmployeeId);
			}
			if (uiUpgradeSuccessPageControl.Text_PageName) {
				uiUpgradeSuccessPageControl.Text_PageName.text = "佣兵升级";		
			}
			if (uiUpgradeSuccessPageControl.Page_Weapon) {
				uiUpgradeSuccessPageControl.Page_Weapon.SetActive (false);		
			}
			if (uiUpgradeSuccessPageControl.Page_Mercenary) {
				uiUpgradeSuccessPageControl.Page_Mercenary.SetActive (true);		
			}

			break;
		case CommonToolPageManager.UpgradeSuccessType.WeaponUpgrade:
			long currentWeaponId = UICommonPageData.Instance.OnfocusWeapon_Id;
			PlayerWeaponModel newWeaponInfo = PlayerWeaponBll.GetPlayerWeaponInfo (currentWeaponId);
			// An unknown weapon returns before the title and sub-pages are switched.
			if (newWeaponInfo==null) {
				return;					
			}
			if (currentWeaponDepthInfo) {
				currentWeaponDepthInfo.UpdateData(newWeaponInfo);		
			}
			Dictionary<string, double> prop = WeaponTypePropInitValBll.Instance.GetWeaponPropInitValDic(newWeaponInfo.WeaponId);
			// Shows the stats saved in WeaponModel before the upgrade (level, fire, damage and the
			// comprop dictionary), together with the weapon's initial property values.
			addWeaponDepthInfo.ShowUpgraOldWeaponinfo(currentWeaponId,WeaponModel.GetInstance().WeaponCompropDic,WeaponModel.GetInstance().OldWeaponLevel,WeaponModel.GetInstance().OldWeaponFire,WeaponModel.GetInstance().OldWeaponDamage,prop);
			if (uiUpgradeSuccessPageControl.Text_PageName) {
				uiUpgradeSuccessPageControl.Text_PageName.text = "枪械升级";		
			}
			if (uiUpgradeSuccessPageControl.Page_Weapon) {
				uiUpgradeSuccessPageControl.Page_Weapon.SetActive (true);		
			}
			if (uiUpgradeSuccessPageControl.Page_Mercenary) {
				uiUpgradeSuccessPageControl.Page_Mercenary.SetActive (false);		
			}
			break;
		}
	}


	public void OnClick_CloseItself(){
		CommonToolPageManager.Instance.CloseCurrentPage ("UpgradeSuccessPage");
		// Clears the saved pre-upgrade values, so they must be stored again before the next weapon
		// upgrade page opens.
		WeaponModel.GetInstance ().ResetMode ();
	}
}
