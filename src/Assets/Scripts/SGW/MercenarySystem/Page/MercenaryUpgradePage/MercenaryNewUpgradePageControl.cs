/*
 * Hosts the mercenary upgrade screen and picks either its level-up or its star-up child page for
 * the employee in UICommonPageData.CurrentCompare_EmployeeId. OnLoad finds and loads both child
 * controls, registers the page's lock object with SystemControl, and then runs the base load. Each
 * activation calls UpdateData, which shows one child page and initializes only that one. Closing
 * the page makes the team page reload its data.
 */
using UnityEngine;
using UnityEngine.UI;

public class MercenaryNewUpgradePageControl : BasicPageControl
{

    public MercenaryDepthInfoItem currentMercenaryInfo;
    public MercenaryDepthInfoItem nextMercenaryInfo;

    public GameObject mercenaryUpgradeLevelPage;
    NewMercenaryUpgradeLevelPageControl mercenaryUpgradeLevelPageControl;
    public GameObject mercenaryUpgradeStarPage;
    NewMercenaryUpgradeStarPageControl mercenaryUpgradeStarPageControl;
    private long employeeid;

    public override void OnLoad()
    {
        // The children's OnLoad reads currentMercenaryInfo and nextMercenaryInfo from this
        // component through transform.parent, so both fields must be assigned and the child
        // controls must sit directly under this object.
        mercenaryUpgradeLevelPageControl = transform.GetComponentInChildren<NewMercenaryUpgradeLevelPageControl>();
        mercenaryUpgradeStarPageControl = transform.GetComponentInChildren<NewMercenaryUpgradeStarPageControl>();
        mercenaryUpgradeLevelPageControl.OnLoad();
        mercenaryUpgradeStarPageControl.OnLoad();

        // Transform.Find returns null when the path is missing under the parent, and the next line
        // dereferences the result, so this hierarchy must exist.
        Transform mercenaryLockable = transform.parent.Find("MercenaryUpgradePage/MainPanel/You/Shengjijiemian/FullGradeDeActive/lock");
        SystemControl.Instance.Data.Button_MercenaryUpgrade = mercenaryLockable.gameObject;
        SystemControl.Instance.AddLockObject("Button_MercenaryUpgrade", SystemControl.Instance.Data.Button_MercenaryUpgrade);
        // The key string links this model to the lock object registered on the line above.
        SystemControl.Instance.AddSystemModel(new SystemControl.SystemModel(10032, 1, 1, "Button_MercenaryUpgrade", "佣兵升级", 1, "敬请期待"));
        SystemControl.Instance.InitTrigger();
        base.OnLoad();
    }

    void Start()
    {
        // Loads on Start only if OnLoad has not already run, as reported by Loaded.
        if (!Loaded)
            OnLoad();
    }

    public override void SetPageActive()
    {
        UpdateData();
        base.SetPageActive();
    }
    public override void SetPageDeactive()
    {
        base.SetPageDeactive();
        // After the page closes, the team page re-reads its data so it can show the upgraded
        // mercenary.
        TeamPageControl _teamPageControl = AllPageManager.Instance.GetPageControl<TeamPageControl>("Team_Page");
        _teamPageControl.InitData();
    }

    #region 按钮事件
    public void OnClick_ReturnToLastPage()
    {
        AllPageManager.Instance.ChangePageWhitReturnButton();
    }
    #endregion
    #region 页面功能区
    public void UpdateData()
    {
        //更新佣兵基础数据
        employeeid = UICommonPageData.Instance.CurrentCompare_EmployeeId;
        MelvaLio.Model.PlayerEmployeeModel _playerEmployeeInfo = MelvaLio.Bll.PlayerEmployeeBll.GetPlayerEmployeeInfo(employeeid);
        //判断是否已经达到下一阶段
        bool _isCanUseStar = MelvaLio.Bll.PlayerEmployeeBll.CheckEmployeeLevelIsRightToUpgradeStarLevel(_playerEmployeeInfo).IsSuccess;
        //佣兵是否可升级
        bool _checkCanEmpUpgrade = MelvaLio.Bll.PlayerEmployeeBll.CheckEmployeeCanUpgradeLevel(employeeid).IsSuccess && (MelvaLio.Bll.PlayerConsumeBll.GetPlayerAllExpCardExpVal(MelvaLio.Model.ConsumeTypeEnum.Employee_Upgrade) != 0);

        //是否可进阶
        bool _checkCanEmpUpgradeStar = MelvaLio.Bll.PlayerEmployeeBll.CheckPlayerHaveEmployeeIsEnoughToUpgradeStarLevel(_playerEmployeeInfo).IsSuccess;
        bool _checkResourceIsEnough = MelvaLio.Bll.PlayerEmployeeBll.CheckPlayerResourceIsEnoughToUpgradeEmpStarLevel(_playerEmployeeInfo).IsSuccess;
        //判断是否可升到下一等阶
        if (_playerEmployeeInfo.CurrentLevel < _playerEmployeeInfo.CurrentStarLevelCanUpgradeMaxLevel)
        {
            // Example: with a CurrentStarLevelCanUpgradeMaxLevel of 20, level 19 shows the
            // level-up page, while level 20 falls through to the else branch and shows the star-up
            // page.
            mercenaryUpgradeLevelPage.SetActive(true);
            mercenaryUpgradeStarPage.SetActive(false);
            mercenaryUpgradeLevelPageControl.InitData();
        }
        else
        {
            mercenaryUpgradeStarPage.SetActive(true);
            mercenaryUpgradeLevelPage.SetActive(false);
            mercenaryUpgradeStarPageControl.InitData();
        }
    }

    #endregion

}
