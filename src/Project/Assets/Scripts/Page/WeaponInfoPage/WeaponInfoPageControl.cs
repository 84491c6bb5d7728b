/*
 * Shows details for the weapon whose id is in UICommonPageData.Instance.OnfocusWeapon_Id: on
 * activation it loads the weapon model, passes it to the depth, parts and max-stat child items,
 * then sets badges and option buttons from level, colour-upgrade and time-limit checks. The sell
 * and setting buttons also depend on ComeFromPage, appearing only when arriving from the storage
 * page. Weapon-part update events refresh the parts view only while isPageActive is true, and
 * pressing on the model trigger toggles UICommonPageData.ModelActivating.
 */
using UnityEngine;
using MelvaLio.Bll;
using MelvaLio.Model;
using UnityEngine.UI;

public class WeaponInfoPageControl : BasicPageControl
{
	public WeaponDepthInfoItem DepthInfo;
	public WeaponPartsInfoItem PartsInfo;
	public WeaponDepthInfoItem SliderMaxProp;

    public EventTrigerListener WeaponTrigerListener;

    /// <summary>
    /// Set by UpdateData and reused by InitOptionData, selling and part refreshes; null when the
    /// focused id has no weapon, which makes InitOptionData do nothing.
    /// </summary>
    private PlayerWeaponModel property;

	private bool isPageActive = false;

    [System.Serializable ()]
    public class UIWeaponInfoPageControl{
        #region	ui组件
        public GameObject Button_Sold;
        public GameObject Button_Setting;		
        public GameObject Obj_IsUpgrade;
        public GameObject Obj_CanUpgrade;
        public GameObject Obj_IsFullTop;
        public Text Tips;
        public Text Text_Limit;
        #endregion

    }	

    public UIWeaponInfoPageControl uiWeaponInfoPageControl;
    void Start()
    {
        if (WeaponTrigerListener)
        {
            WeaponTrigerListener.OnDown=()=>{
                UICommonPageData.ModelActivating=true;
            };
            WeaponTrigerListener.OnUp=()=>{
                UICommonPageData.ModelActivating=false;
            };
        }
        // These lookups replace any Inspector assignment, so the children must carry these exact
        // names.
        DepthInfo = transform.FindChild("CurrentWeaponDepthInfo").GetComponent<WeaponDepthInfoItem>();
        PartsInfo = transform.FindChild("WeaponPartsInfo").GetComponent<WeaponPartsInfoItem>();
        SliderMaxProp = transform.FindChild("Slider_MaxWeaponProp").GetComponent<WeaponDepthInfoItem>();
        // This subscription is not gated by isPageActive, so DepthInfo refreshes on every
        // weapon-part update even while the page is hidden.
        UICommonPageData.IsUpdateWeaponPart_Action += DepthInfo.UpdateDataToNow;
    }
    /// <summary>
    /// Subscribing in OnEnable and removing in OnDisable keeps one handler per enabled period.
    /// </summary>
    void OnEnable()
    {
        UICommonPageData.IsUpdateWeaponPart_Action += UpdateWeaponPart_Action;
    }
    void OnDisable()
    {
        UICommonPageData.IsUpdateWeaponPart_Action -= UpdateWeaponPart_Action;
    }
    
    /// <summary>
    /// UpdateData must run before InitOptionData because the latter relies on the property it
    /// loads.
    /// </summary>
    public override void SetPageActive()
    {
        UpdateData();
        InitOptionData();
       isPageActive = true;
       base.SetPageActive();

        UICommonPageData.Instance.ClearChooseGoodList();
    }

    public override void SetPageDeactive()
    {
        isPageActive = false;

        base.SetPageDeactive();
    }
    private void UpdateData()
    {
        long id = UICommonPageData.Instance.OnfocusWeapon_Id;

        property = PlayerWeaponBll.GetPlayerWeaponInfo(id);

        this.DepthInfo.uiWeaponBasicInfoItem.Image_Icon.gameObject.SetActive(true);
        // The icon is already shown when a missing weapon makes this return, leaving the child
        // items with their previous data.
        if (property == null)
        {
            return;        
        }

        if (DepthInfo)
        {
            DepthInfo.UpdateData(property);
        }
        if (PartsInfo)
        {
            PartsInfo.UpdateData(property);
        }
		if (SliderMaxProp) {	
			SliderMaxProp.MaxPropSilder(property);		
		}
    }

    private void InitOptionData()
    {
        if (property == null)
        {
            return;
        }

        long Id = UICommonPageData.Instance.OnfocusWeapon_Id;

        bool isMaxLevel = PlayerWeaponBll.CheckWeaponIsMaxlevel(Id);
        bool canUpgradeColor = PlayerWeaponBll.CheckCanUpgradePlayerWeaponColorLevel(Id).IsSuccess;
        // Three cases: maximum level with no colour upgrade shows the full badge; a set
        // UseOverTime only hides the upgrade button; otherwise the upgrade button, red point and
        // tip text are shown. A maximum-level weapon that can still upgrade colour falls into the
        // last case.
        if (isMaxLevel  && ( !canUpgradeColor))
        {
            if (this.uiWeaponInfoPageControl.Obj_IsFullTop)
            {
                this.uiWeaponInfoPageControl.Obj_IsFullTop.SetActive(true);
            }
            if (this.uiWeaponInfoPageControl.Obj_IsUpgrade)
            {
                this.uiWeaponInfoPageControl.Obj_IsUpgrade.SetActive(false);
            }
        }
        else if (PlayerWeaponBll.GetPlayerWeaponInfo(Id).UseOverTime != null)
        {
            if (this.uiWeaponInfoPageControl.Obj_IsUpgrade)
            {
                this.uiWeaponInfoPageControl.Obj_IsUpgrade.SetActive(false);
            }
        }
        else
        {
            if (this.uiWeaponInfoPageControl.Obj_IsFullTop)
            {
                this.uiWeaponInfoPageControl.Obj_IsFullTop.SetActive(false);
            }
            if (this.uiWeaponInfoPageControl.Obj_IsUpgrade)
            {
                this.uiWeaponInfoPageControl.Obj_IsUpgrade.SetActive(true);
            }
            if (uiWeaponInfoPageControl.Obj_CanUpgrade)
            {
                if (RedPointControl.Instance.CheckWeapon(PlayerWeaponBll.GetPlayerWeaponInfo(Id)))
                {
                    uiWeaponInfoPageControl.Obj_CanUpgrade.SetActive(true);
                }
                else 
                {
                    uiWeaponInfoPageControl.Obj_CanUpgrade.SetActive(false);
                }
            }
            if (uiWeaponInfoPageControl.Tips)
            {
                // The tip text is chosen by whether a colour upgrade is possible.
                if (canUpgradeColor)
                {
                    uiWeaponInfoPageControl.Tips.text = "枪械升阶";
                }else
                {
                    uiWeaponInfoPageControl.Tips.text = "枪械升级";
                }
            }
        }
        // Sell is offered from the storage page, and Setting only for weapons of the Ordinary user
        // type.
        if (ComeFromPage == "Storage_Page")
        {
            if (this.uiWeaponInfoPageControl.Button_Sold)
            {
                this.uiWeaponInfoPageControl.Button_Sold.SetActive(true);
            }
            if (property.UserType == UserWeaponType.Ordinary)
            {
                if (this.uiWeaponInfoPageControl.Button_Setting)
                {
                    this.uiWeaponInfoPageControl.Button_Setting.SetActive(true);
                }
            }
            else
            {
                if (this.uiWeaponInfoPageControl.Button_Setting)
                {
                    this.uiWeaponInfoPageControl.Button_Setting.SetActive(false);
                }
            }
        }
        else
        {
            if (this.uiWeaponInfoPageControl.Button_Sold)
            {
                this.uiWeaponInfoPageControl.Button_Sold.SetActive(false);
            }
            if (this.uiWeaponInfoPageControl.Button_Setting)
            {
                this.uiWeaponInfoPageControl.Button_Setting.SetActive(false);
            }
        }
        // The limit text is set in every case that reaches here, including weapons without a time
        // limit.
        var weaponModel = PlayerWeaponBll.GetPlayerWeaponInfo(Id);
        UICommonUtils.SetLimitTime(uiWeaponInfoPageControl.Text_Limit, weaponModel);
    }		
	public void OnValueChange_WeaponPart(int i)
	{
        UICommonPageData.Instance.OnfocusWeapon_PartId = i;
		CommonToolPageManager.Instance.OpenToolPageWithName("WeaponPartUpgradePage", true);
	}


	/// <summary>
	/// Only Ordinary weapons without a UseOverTime value can reach the sell page; each other case
	/// shows a tip and returns.
	/// </summary>
	public void OnClick_WeaponSold()
	{		
		if (property.UserType != UserWeaponType.Ordinary)
		{
			CommonToolPageManager.Instance.Current_Tips = "不能出售已装备的枪械";
			CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
			return;
		}
        if (property.UseOverTime!=null)
        {
            CommonToolPageManager.Instance.Current_Tips = "限时武器不可出售";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            return;
        }
		CommonToolPageManager.Instance.OpenToolPageWithName("WeaponSoldPage", true);
	}

    public void OnClick_WeaponSetting()
    {
        UICommonPageData.Instance.CurrentCompare_WeaponId = UICommonPageData.Instance.OnfocusWeapon_Id;
        // InitOptionData is handed to the setting page through settingBack, and the compared id is
        // set to the focused weapon beforehand.
        UICommonPageData.Instance.settingBack = InitOptionData;
        CommonToolPageManager.Instance.OpenToolPageWithName("WeaponSettingPage", true);
    }
	/// <summary>
	/// Ignored while the page is inactive; only the parts view is refreshed, using the cached
	/// property.
	/// </summary>
	public void UpdateWeaponPart_Action()
	{
		if (!isPageActive)
		{
			return;
		}
		if (PartsInfo)
		{
			PartsInfo.UpdateData(property);
		}

	}

	public void OnClick_ShowSkillUpGrade()
	{
		CommonToolPageManager.Instance.OpenToolPageWithName("SkillUpGradePage",true);
	}
}
