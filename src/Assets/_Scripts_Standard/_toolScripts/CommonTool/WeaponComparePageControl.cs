/*
 * Compares the equipped weapon with a chosen one and equips the chosen one. InitData loads both
 * ids from UICommonPageData into two WeaponDepthInfoItem panels, resets the toggles to current
 * values, shows per-stat differences and labels the slot from Current_EquipMode. Differences are
 * computed by parsing the text already shown in the panels, so the panels must be updated before
 * ShowWeaponCompareInfo runs. The equip button sends the change to PlayerWeaponBll according to
 * the same equip mode.
 */
using UnityEngine;
using MelvaLio.Model;
using MelvaLio.Bll;
using UnityEngine.UI;

public class WeaponComparePageControl : BasicPageControl {

	/// <summary>
	/// Static reference set in Awake; it holds whichever instance awoke last.
	/// </summary>
	public static WeaponComparePageControl _instance;

	public WeaponDepthInfoItem CurrentWeaponInfo;
	public WeaponDepthInfoItem ChooseWeaponInfo;
	public Toggle Toggle_NowInfo;
	public Toggle Toggle_TopInfo;

	public Text Damage_Text;
	public Text ReloadTime_Text;
	public Text CriticalProbably_Text;
	public Text RateOfFire_Text;
	public Text ClipSize_Text;
	public Text Precision_Text;
	public Text Penetrate_Text;
	public Text Recoil_Text;
	public Text Text_WeaponType;
	private long currentWeaponid;
	private long chooseWeaponid;

	void Awake(){
		_instance = this;
	}


	public override void SetPageActive ()
	{
		base.SetPageActive ();
		InitData ();
	}

	/// <summary>
	/// 初始化 页面基本信息			
	/// </summary>
	private void InitData(){
		// Every opening starts in current-value mode.
		Toggle_NowInfo.isOn = true;
		Toggle_TopInfo.isOn = false;
		currentWeaponid =  UICommonPageData.Instance.CurrentCompare_WeaponId;
		chooseWeaponid =  UICommonPageData.Instance.CurrentChoose_WeaponId;
		CurrentWeaponInfo.UpdateData (currentWeaponid);
		ChooseWeaponInfo.UpdateData (chooseWeaponid);
		// Must follow both UpdateData calls, since the differences are read from the panels'
		// texts.
		ShowWeaponCompareInfo();
		// An equip mode not listed leaves the previous slot label.
		switch (UICommonPageData.Instance.Current_EquipMode) {
		case UICommonPageData.EquipMode.Player_Main:
			if(Text_WeaponType)
			Text_WeaponType.text="主角主手";
			break;
		case UICommonPageData.EquipMode.Player_Second:
			if(Text_WeaponType)
			Text_WeaponType.text="主角副手";
			break;
		case UICommonPageData.EquipMode.Merecenary:
			if(Text_WeaponType)
			Text_WeaponType.text="佣兵主手";
			break;	
		}
	}



	public void OnClick_CloseItself(){
		CommonToolPageManager.Instance.CloseCurrentPage ("WeaponComparePage");
		CommonToolPageManager.Instance.CurrentPageName = string.Empty;
		base.SetPageDeactive ();
	}

	/// <summary>
	/// Mode 0 shows current values and mode 1 top values; other values are ignored. Both panels
	/// switch before the differences are recomputed.
	/// </summary>
	public void OnValueChange_InfoMode(int mode){
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        if(mode == 0)
		{
			CurrentWeaponInfo.UpdateDataToNow();	
			ChooseWeaponInfo.UpdateDataToNow();	
			ShowWeaponCompareInfo();
		}
		else if(mode == 1)
		{
			CurrentWeaponInfo.UpdateDataToTop();	
			ChooseWeaponInfo.UpdateDataToTop();	
			ShowWeaponCompareInfo();
		}
	}


	/// <summary>
	/// Each difference is chosen minus current. Reload time and recoil use the Down variant because
	/// lower is better there. E.g. damage 120 vs 100 shows 20.00 in green; reload 1.5 vs 2.0 shows
	/// -0.50 in green.
	/// </summary>
	private void ShowWeaponCompareInfo()
	{
		
		
		double DamageStringValue = 0;
		double ReloadTimeStringValue = 0;
		double CriticalProbablyStringValue = 0;
		double RateOfFireStringValue = 0;
		double ClipSizeStringValue = 0;
		double PrecisionStringValue = 0;
		double PenetrateStringValue = 0;
		double RecoilStringValue = 0;
		
		DamageStringValue = StringToDouble (ChooseWeaponInfo.uiWeaponDepthInfoItem.Text_Damage.text) - StringToDouble (CurrentWeaponInfo.uiWeaponDepthInfoItem.Text_Damage.text);
		ReloadTimeStringValue = StringToDouble (ChooseWeaponInfo.uiWeaponDepthInfoItem.Text_ReloadTime.text) - StringToDouble(CurrentWeaponInfo.uiWeaponDepthInfoItem.Text_ReloadTime.text);
		CriticalProbablyStringValue = StringToDouble (ChooseWeaponInfo.uiWeaponDepthInfoItem.Text_CriticalProbably.text) - StringToDouble(CurrentWeaponInfo.uiWeaponDepthInfoItem.Text_CriticalProbably.text);
		RateOfFireStringValue = StringToDouble (ChooseWeaponInfo.uiWeaponDepthInfoItem.Text_RateOfFire.text) - StringToDouble (CurrentWeaponInfo.uiWeaponDepthInfoItem.Text_RateOfFire.text);
		ClipSizeStringValue = StringToDouble (ChooseWeaponInfo.uiWeaponDepthInfoItem.Text_ClipSize.text) - StringToDouble (CurrentWeaponInfo.uiWeaponDepthInfoItem.Text_ClipSize.text);
		PrecisionStringValue = StringToDouble (ChooseWeaponInfo.uiWeaponDepthInfoItem.Text_Precision.text) - StringToDouble (CurrentWeaponInfo.uiWeaponDepthInfoItem.Text_Precision.text);
		PenetrateStringValue = StringToDouble (ChooseWeaponInfo.uiWeaponDepthInfoItem.Text_Penetrate.text) - StringToDouble (CurrentWeaponInfo.uiWeaponDepthInfoItem.Text_Penetrate.text);
		RecoilStringValue = StringToDouble (ChooseWeaponInfo.uiWeaponDepthInfoItem.Text_Recoil.text) - StringToDouble (CurrentWeaponInfo.uiWeaponDepthInfoItem.Text_Recoil.text);
		
		ChangeTextShow_Up (Damage_Text, DamageStringValue);
		ChangeTextShow_Down (ReloadTime_Text, ReloadTimeStringValue);
		ChangeTextShow_Up (CriticalProbably_Text, CriticalProbablyStringValue);
		ChangeTextShow_Up (RateOfFire_Text, RateOfFireStringValue);
		ChangeTextShow_Up (ClipSize_Text, ClipSizeStringValue);
		ChangeTextShow_Up (Precision_Text, PrecisionStringValue);
		ChangeTextShow_Up (Penetrate_Text, PenetrateStringValue);
		ChangeTextShow_Down (Recoil_Text, RecoilStringValue);
		
		
		
	}
	
	/// <summary>
	/// Keeps the text before the first '%' and parses it, e.g. "12.5%" gives 12.5. Text that does
	/// not parse gives 0, because TryParse leaves 0 on failure.
	/// </summary>
	private double StringToDouble(string value)
	{
		double Correctnum = 0.0;
		
		string[] strarray = value.Split ('%');
		
		double.TryParse (strarray [0], out Correctnum);
		
		return Correctnum;
	}

    /// <summary>
    /// For stats where higher is better: negative is red, positive is green, and zero hides the
    /// label. Colour goes to the Text and to the first Image found on it or its children. Values
    /// use two decimals with no plus sign, e.g. 3 shows 3.00.
    /// </summary>
    private void ChangeTextShow_Up(Text text, double PropVal)
    {
        text.gameObject.SetActive(true);
        text.GetComponent<Text>().text = PropVal.ToString("f2");
        if (PropVal < 0)
        {
            text.GetComponent<Text>().color = Color.red;
            text.GetComponentInChildren<Image>().color = Color.red;
        }
        else if (PropVal > 0)
        {
            text.GetComponent<Text>().color = Color.green;
            text.GetComponentInChildren<Image>().color = Color.green;
        }
        else if (PropVal == 0)
        {
            text.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Mirror of ChangeTextShow_Up for stats where lower is better: positive is red and negative is
    /// green.
    /// </summary>
    private void ChangeTextShow_Down(Text text, double PropVal)
    {
        text.gameObject.SetActive(true);
        text.GetComponent<Text>().text = PropVal.ToString("f2");
        if (PropVal > 0)
        {
            text.GetComponent<Text>().color = Color.red;
            text.GetComponentInChildren<Image>().color = Color.red;
        }
        else if (PropVal < 0)
        {
            text.GetComponent<Text>().color = Color.green;
            text.GetComponentInChildren<Image>().color = Color.green;
        }
        else if (PropVal == 0)
        {
            text.gameObject.SetActive(false);
        }
    }

	public void OnClick_EquipChooseWeapon(){
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        ResultActionModel validActive = new ResultActionModel();
		long chooseWeaponId = UICommonPageData.Instance.CurrentChoose_WeaponId;
		bool resultActive = true;
		switch (UICommonPageData.Instance.Current_EquipMode) {
		case UICommonPageData.EquipMode.Player_Main:
			validActive = PlayerWeaponBll.ReplaceLeaderWeapon(chooseWeaponId, WeaponOnHandTypeEnum.Primary);
			resultActive = validActive.IsSuccess;
			break;
		case UICommonPageData.EquipMode.Player_Second:
			validActive  = PlayerWeaponBll.ReplaceLeaderWeapon(chooseWeaponId, WeaponOnHandTypeEnum.Secondary);
			resultActive = validActive.IsSuccess;
			break;
		case UICommonPageData.EquipMode.Merecenary:
			// In mercenary mode the focused team member's id is the employee whose weapon is
			// replaced.
			long currentFocusEmployeeId = UICommonPageData.Instance.OnfocusTeam_PlayerId;
			validActive = PlayerWeaponBll.ReplaceEmployeeWeapon(currentFocusEmployeeId,chooseWeaponId);
			resultActive = validActive.IsSuccess;
			break;
		}
		// Both outcomes show a tip and close the page; only success sets IsUpdateWeapon and
		// changes the page via ChangePageWhitReturnButton.
		if (resultActive == true) {
			CommonToolPageManager.Instance.Current_Tips = "武器装备成功!";
			CommonToolPageManager.Instance.OpenToolPageWithName ("SimpleErrorTipsPage", true);
			OnClick_CloseItself();
			UICommonPageData.Instance.IsUpdateWeapon = true;
			AllPageManager.Instance.ChangePageWhitReturnButton();
		} else {
			CommonToolPageManager.Instance.Current_Tips = "武器装备失败!";
			CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage",true);
			OnClick_CloseItself();
		}


	}






}
