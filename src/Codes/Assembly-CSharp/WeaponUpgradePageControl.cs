/*
 * Hosts the weapon upgrade screen and decides which sub-page, level-up or star upgrade, is shown
 * for the focused weapon. It refreshes when the page activates and whenever the level page's
 * WillbeUp or the star button's WillBeUpLevel fires. The refresh updates the shared basic info
 * panel and then activates one sub-page and deactivates the other.
 */
using UnityEngine;
using MelvaLio;

public class WeaponUpgradePageControl : BasicPageControl
{
    [System.Serializable]
    public class UIWeaponUpgradePageControl
    {
        public GameObject Obj_CanUpgrade;
        public GameObject Obj_CanAdvance;
    }
    private WeaponUpgradeLevelPageControl weaponUpgradeLevelPageControl;
    private WeaponUpgradeStarPageControl weaponUpgradeStarPageControl;
    public UIWeaponUpgradePageControl uiWeaponUpgradePageControl;
    public EventTrigerListener WeaponUpgradeTrigerListener;
    private WeaponBasicInfoItem BasicInfo;
    /// <summary>
    /// Subscriptions are paired with OnDisable so static events do not call into a disabled page.
    /// </summary>
    private void OnEnable()
    {
        WeaponUpgradeLevelPageControl.WillbeUp += UpdateData;
        WeaponUpStarButtonControl.WillBeUpLevel += UpdateData;
    }

    private void OnDisable()
    {
        WeaponUpgradeLevelPageControl.WillbeUp -= UpdateData;
        WeaponUpStarButtonControl.WillBeUpLevel -= UpdateData;
    }

    void Start()
    {
        if (WeaponUpgradeTrigerListener)
        {
            // Both press and release set ModelActivating to true.
            WeaponUpgradeTrigerListener.OnDown = () =>
            {
                UICommonPageData.ModelActivating = true;
            };
            WeaponUpgradeTrigerListener.OnUp = () =>
            {
                UICommonPageData.ModelActivating = true;
            };
        }

        BasicInfo = this.transform.GetComponentInChildren<WeaponBasicInfoItem>();
        weaponUpgradeLevelPageControl = this.transform.GetComponentInChildren<WeaponUpgradeLevelPageControl>();
        weaponUpgradeStarPageControl = this.transform.GetComponentInChildren<WeaponUpgradeStarPageControl>();
    }

    public override void SetPageActive()
    {
        UpdateData();
        base.SetPageActive();
    }

    public override void SetPageDeactive()
    {
        base.SetPageDeactive();
    }

    public void OnClick_ReturnToLastPage()
    {
        AllPageManager.Instance.ChangePageWhitReturnButton();
    }

    /// <summary>
    /// Refreshes the basic info panel and chooses between the star and level sub-pages.
    /// </summary>
    private void UpdateData()
    {
        long currentWeaponId = 0;
        //刷新bug时候用
        if (UICommonPageData.Instance.OnfocusWeapon_Id == 0)
        {
            // A missing focus id falls back to the leader's primary weapon.
            UICommonPageData.Instance.OnfocusWeapon_Id 
                = MelvaLio.Bll.PlayerWeaponBll.GetLeaderPrimaryWeapon().PlayerWeaponId;
        }
        currentWeaponId = UICommonPageData.Instance.OnfocusWeapon_Id;
        var playerWeaponModel = MelvaLio.Bll.PlayerWeaponBll.GetPlayerWeaponInfo(currentWeaponId);
        if (playerWeaponModel == null)
        {
            return;
        }

        if (BasicInfo)
        {
            BasicInfo.UpdateData(playerWeaponModel);
        }

        bool isActiveTime = MelvaLio.Bll.PlayerWeaponBll.CheckWeaponHaveUseOverTime(currentWeaponId);
        // Returns before any sub-page is toggled when the weapon is missing or fails the use-time
        // check, so the previously shown sub-page stays visible.
        if (!isActiveTime)
        {
            return;
        }

        bool isColorUpgrade = MelvaLio.Bll.PlayerWeaponBll.CheckCanUpgradePlayerWeaponColorLevel(currentWeaponId).IsSuccess;
        //根据不同的情况显示武器的界面

        if (isColorUpgrade)
        {
            weaponUpgradeStarPageControl.SetPageActive();
            weaponUpgradeLevelPageControl.SetPageDeactive();
        }
        else
        {
            weaponUpgradeLevelPageControl.SetPageActive();
            weaponUpgradeStarPageControl.SetPageDeactive();
        }
    }

}
