/*
 * Runs the mercenary part-upgrade page. It reads the focused employee and part from
 * UICommonPageData, shows the part's current and next-level stats and the next level's cost, and
 * sends single or one-key upgrade requests through PlayerDefendBll. Each request registers a
 * one-shot network response handler first. On success that handler plays the part's particle
 * effect, logs consumption and cost to DataMonitorManager, refreshes the page and may switch to
 * another upgradable part. The click and its handler share currentComponentType and BeforeLevel. A
 * drop-out panel slides the main view left and back.
 */
using MelvaLio.Model;
using MelvaLio.Scripts.NetScript;
using MelvaLio.Base.Utils;
using MelvaLio.Game.DataAnalytics;
using UnityEngine;
using System.Collections.Generic;
using System;
using MelvaLio.Bll;
using UnityEngine.UI;

public class MercenaryPartUpgradePageControl : BasicPageControl
{

    #region 成员变量
    /// <summary>
    /// Filled by UpdateData and null until the page has been activated;
    /// OnClick_ChangeWeaponComponentPartId checks this.
    /// </summary>
    MelvaLio.Model.PlayerEmployeeModel employeeProperty;//组队数据
    Dictionary<int, int> playerPartLevelDic = new Dictionary<int, int>();

    /// <summary>
    /// 1-based part id, cast to DefendTypeEnum for every business-layer call; toggle indexes are
    /// this value minus 1.
    /// </summary>
    int currentComponentType;//当前部件类型
    MercenaryDepthInfoItem currentDepthInfo;//当前强化信息
    MercenaryDepthInfoItem addDepthInfo;//升级后强化信息
    PlayerPartsInfoItem playerPartsInfoItem;
    /// <summary>
    /// Serializable holder, so the cost label can be assigned in the inspector.
    /// </summary>
    public UIPlayerPartUpgradePageControl uiPlayerPartUpgradePageControl;

    UITogglePage uiToggleParts;
    /// <summary>
    /// Cost of going from the part's current level to the next one; it is shown in Text_Cost and
    /// logged after an upgrade.
    /// </summary>
    int moneyCost;//升级需要消耗的钱
    /// <summary>
    /// Cost of the whole one-key range, set when the one-key request is accepted and logged as the
    /// purchase by its response handler.
    /// </summary>
    int AllmoneyCost;//一键升级需要消耗的钱

    /// <summary>
    /// Part level captured just before a request; the response handler takes the range from it to
    /// the new level to work out the consumed materials.
    /// </summary>
    int BeforeLevel;//升级前的级别

    #endregion
    #region Unity回调
    /// <summary>
    /// Caches child components once, two of them by fixed child names and the rest by type;
    /// UpdateData and the drop-out clicks use these fields.
    /// </summary>
    public override void OnLoad()
    {
        currentDepthInfo = base.transform.FindChild("CurrentMercenaryDepthInfo").GetComponent<MercenaryDepthInfoItem>();
        addDepthInfo = base.transform.FindChild("AddMercenaryDepthInfo").GetComponent<MercenaryDepthInfoItem>();
        playerPartsInfoItem = base.transform.GetComponentInChildren<PlayerPartsInfoItem>();
        this.MercenaryDropOut = base.transform.GetComponentInChildren<MercenaryDropOut>();
        uiToggleParts = base.transform.GetComponent<UITogglePage>();
        base.OnLoad();
    }
    void Start()
    {
        // Covers the case where the page system has not already called OnLoad, so the cached
        // children exist before the page is used.
        if (!Loaded)
        {
            OnLoad();
        }

    }
    #endregion

    #region 实现回调
    public override void SetPageActive()
    {
        InitData();
        base.SetPageActive();
    }
  

    #endregion
    #region 数据和界面
    void InitData()
    {
        // OnfocusPlayer_PartId is 1-based while the toggle group is 0-based: part 3 focuses toggle
        // index 2.
        int indexType = UICommonPageData.Instance.OnfocusPlayer_PartId-1;
        uiToggleParts.InitFocusToggle(indexType);
        UICommonPageData.Instance.OnfocusPlayer_PartId = UICommonPageData.Instance.OnfocusPlayer_PartId;

        currentComponentType = UICommonPageData.Instance.OnfocusPlayer_PartId;
        UpdateData();
    }
    /// <summary>
    /// Reloads the employee from CurrentCompare_EmployeeId and refreshes the panels and the cost
    /// label; the click handlers read the employeeProperty it sets.
    /// </summary>
    void UpdateData()
    {
        long employeeId = UICommonPageData.Instance.CurrentCompare_EmployeeId;
        employeeProperty = PlayerEmployeeBll.GetPlayerEmployeeInfo(employeeId);

        PlayerDefendModel defendModel = PlayerEmployeeBll.GetPlayerEmployeeDefendInfo(employeeProperty.playerEmployeeId, (DefendTypeEnum)currentComponentType);
        // Asks for the cost at defendModel.Level + 1, the next single step: a part at level 4
        // shows the cost of level 5.
        ResourceCostModel defendCost = PlayerDefendBll.GetEmployeeDefednUpgradeLevelResourceCost(employeeProperty.playerEmployeeId, (DefendTypeEnum)currentComponentType, defendModel.Level + 1);
        moneyCost = defendCost.ResourceNum;
        if (currentDepthInfo)
        {
            currentDepthInfo.UpdateData(employeeId);
        }
        if (playerPartsInfoItem)
        {
            playerPartsInfoItem.InitData(PlayerPartsInfoItem.PartInfoType.Employee);
        }

        if (addDepthInfo)
        {
            addDepthInfo.UpdateDataToChooseComponentLevel(employeeProperty, (DefendTypeEnum)currentComponentType);
        }

        if (uiPlayerPartUpgradePageControl.Text_Cost)
        {
            uiPlayerPartUpgradePageControl.Text_Cost.text = moneyCost.ToString();
        }
    }
    /// <summary>
    /// Estimates the highest level the part can reach. It steps up one level at a time from Level
    /// while three things hold: the player has the resource cost, the player has every required
    /// material, and the employee's CurrentLevel is not below the part's level. It returns the last
    /// level that passed. From Level 5, if level 6 passes and level 7 fails, the loop ends with
    /// newLevel 7 and returns 6. If level 6 already fails, it returns 5.
    /// </summary>
    int WeaponCompentCanUpgradeLevel(PlayerDefendModel DefendModel, int Level)
    {
        bool IsWhile = true;
        int newLevel = Level;
        while (IsWhile)
        {
            newLevel += 1;
            DefendUpgradeCostResourceModel ModelUpgradeCostResource = DefendUpgradeCostResourceBll.Instance.GetLeaderDefendUpgradeCostResourceModel(newLevel, DefendModel.DefendId,DefendModel.Grade);
            ResultActionModel IsEnough = PlayerResourceBll.CheckPlayerResourceIsEnough(ModelUpgradeCostResource.ResourceId, ModelUpgradeCostResource.ResourceNum);
            bool ismeterialenough = true;
            bool iscanupperlevel = false;
            Dictionary<int, int> defendUpgradeNeedMeterials = DefendUpgradeMaterialsBll.Instance.GetEmployeeDefendUpgradeNeedMaterialQualityNum(DefendModel.DefendId, newLevel,DefendModel.Grade);
            // A missing or empty material table counts as not enough, so the loop also stops at a
            // level with no entry.
            if (defendUpgradeNeedMeterials == null || defendUpgradeNeedMeterials.Count == 0)
            {
                ismeterialenough = false;
            }
            if (defendUpgradeNeedMeterials != null)
            {
                foreach (int meterialId in defendUpgradeNeedMeterials.Keys)
                {
                    ResultActionModel IsMeterialEnough = PlayerDefendComponentMatBll.CheckPlayerDefendComponentMatIsEnough(meterialId, defendUpgradeNeedMeterials[meterialId]);
                    if (!IsMeterialEnough.IsSuccess)
                    {
                        ismeterialenough = false;
                    }

                }
            }
            if (employeeProperty.CurrentLevel < DefendModel.Level)
            {
                iscanupperlevel = true;
            }

            IsWhile = IsEnough.IsSuccess && !iscanupperlevel && ismeterialenough;
        }
        return newLevel - 1;
    }
    #endregion

    #region 点击
    /// <summary>
    /// 切换当前部件
    /// </summary>
    public void OnClick_ChangeWeaponComponentPartId(int partid)
    {
        // Ignores clicks until UpdateData has loaded an employee.
        if (employeeProperty == null)
        {
            return;
        }
        // Storing the part id in UICommonPageData keeps the focus for the next opening, since
        // InitData reads it back.
        UICommonPageData.Instance.OnfocusPlayer_PartId = partid;
        currentComponentType = partid;
        playerPartLevelDic.Clear();
        moneyCost = 0;
        PlayerDefendModel defendModel = PlayerEmployeeBll.GetPlayerEmployeeDefendInfo(employeeProperty.playerEmployeeId, (DefendTypeEnum)currentComponentType);
        // Recomputes only the next-level cost and the preview panel; currentDepthInfo and the
        // parts list keep their previous contents.
        ResourceCostModel defendCost = PlayerDefendBll.GetEmployeeDefednUpgradeLevelResourceCost(employeeProperty.playerEmployeeId, (DefendTypeEnum)currentComponentType, defendModel.Level + 1);
        moneyCost = defendCost.ResourceNum;

        if (playerPartLevelDic.ContainsKey(currentComponentType))
        {
            playerPartLevelDic[currentComponentType] += 1;
        }



        if (addDepthInfo)
        {
            addDepthInfo.UpdateDataToChooseComponentLevel(employeeProperty, (DefendTypeEnum)currentComponentType);
        }
        if (uiPlayerPartUpgradePageControl.Text_Cost)
        {
            uiPlayerPartUpgradePageControl.Text_Cost.text = moneyCost.ToString();
        }

    }


    /// <summary>
    /// 关闭持有界面
    /// </summary>
    public void OnClick_CloseItself()
    {
        // Both panels go back to their origin before closing, but only when both transforms are
        // assigned.
        if (MainUIInfo && DropOutUIInfo)
        {
            MainUIInfo.localPosition = Vector3.zero;
            DropOutUIInfo.localPosition = Vector3.zero;
        }
        CommonToolPageManager.Instance.CloseCurrentPage("PlayerPartUpgradePage");
    }
    private void Test(object oldData, DataMonitor nowData, string reson)
    {
        
    }
    /// <summary>
    /// 升级装备
    /// </summary>
    public void OnClick_UpgradePlayerComponent()
    {
        PlayerDefendModel defendModel = PlayerDefendBll.GetEmployeeDefendById(employeeProperty.playerEmployeeId, (DefendTypeEnum)currentComponentType);
        // Read before sending, so the response handler can tell how many levels the request added.
        BeforeLevel = defendModel.Level;
        // The handler is registered before sending so that the response finds a listener; the
        // handler removes itself when it runs.
        NetSupplement.RegisterHandler("OnDefendUpgradeResponse", Action_MercenaryPartUpResult);
        ResultActionDataModel<UpgradeResultModel> upResult = PlayerDefendBll.UpgradeEmployeeDefend(employeeProperty.playerEmployeeId, (DefendTypeEnum)currentComponentType);
        // A request refused locally produces no response, so the handler is removed here and the
        // error text is shown in SimpleErrorTipsPage.
        if (!upResult.IsSuccess)
        {
            CommonToolPageManager.Instance.Current_Tips = upResult.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            NetSupplement.UnregisterHandler("OnDefendUpgradeResponse", Action_MercenaryPartUpResult);
        }
        else
        {
            // Hides all five part effects so that the response handler can turn on just the one
            // for the upgraded part.
            if (ParticleGlove)
            {
                ParticleGlove.SetActive(false);
            }
            if (ParticleArmyBoots)
            {
                ParticleArmyBoots.SetActive(false);
            }
            if (ParticleHelmet)
            {
                ParticleHelmet.SetActive(false);
            }
            if (ParticleBulletproofClothes)
            {
                ParticleBulletproofClothes.SetActive(false);
            }
            if (ParticleFightClothes)
            {
                ParticleFightClothes.SetActive(false);
            }    

        }

    }
    /// <summary>
    /// 一键升级
    /// </summary>
    public void OnClick_UpgradePlayerComponent_All()
    {
        PlayerDefendModel defendModel = PlayerDefendBll.GetEmployeeDefendById(employeeProperty.playerEmployeeId, (DefendTypeEnum)currentComponentType);
        BeforeLevel = defendModel.Level;
        NetSupplement.RegisterHandler("OnDefendOneKeyUpgradeResponse", Aciton_MercenaryPartOneKeysUpResult);
        ResultActionDataModel<UpgradeResultModel> upResult = PlayerDefendBll.OneKeyUpgradeEmployeeDefend(employeeProperty.playerEmployeeId, (DefendTypeEnum)currentComponentType);
        if (!upResult.IsSuccess)
        {
            CommonToolPageManager.Instance.Current_Tips = upResult.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            NetSupplement.UnregisterHandler("OnDefendOneKeyUpgradeResponse", Aciton_MercenaryPartOneKeysUpResult);
        }
        else
        {
            // Prices the range from BeforeLevel to the level predicted by
            // WeaponCompentCanUpgradeLevel, using the Leader role table.
            var defencost = DefendUpgradeCostResourceBll.Instance.GetRoleDefendUpgradeCostResource(RoleTypeEnum.Leader, defendModel.DefendId, defendModel.Grade, BeforeLevel, WeaponCompentCanUpgradeLevel(defendModel, BeforeLevel));

            AllmoneyCost = defencost.ResourceNum;
            if (ParticleGlove)
            {
                ParticleGlove.SetActive(false);
            }
            if (ParticleArmyBoots)
            {
                ParticleArmyBoots.SetActive(false);
            }
            if (ParticleHelmet)
            {
                ParticleHelmet.SetActive(false);
            }
            if (ParticleBulletproofClothes)
            {
                ParticleBulletproofClothes.SetActive(false);
            }
            if (ParticleFightClothes)
            {
                ParticleFightClothes.SetActive(false);
            }
        }

    }
    /// <summary>
    /// 显示详细信息
    /// </summary>
    public void OnClick_ShowDropOut()
    {
        // Slides the main view out before showing the drop-out panel; OnClick_CloseDropOutInfo
        // does the reverse.
        SetUIAnimationActive(false);
        if (MercenaryDropOut)
        {
            MercenaryDropOut.SetPageActive();
        }
    }
    /// <summary>
    /// 关闭详细信息
    /// </summary>
    public void OnClick_CloseDropOutInfo()
    {
        SetUIAnimationActive(true);
        if (MercenaryDropOut)
        {
            MercenaryDropOut.SetPageDeactive();
        }
    }
    #endregion

    #region 动画处理
    public UnityEngine.Transform MainUIInfo;
    public UnityEngine.Transform DropOutUIInfo;
    public UICommonAnimation ThisUICommonAnimation;
    MercenaryDropOut MercenaryDropOut;

    float AnimationTimer = 0.2f;
    /// <summary>
    /// Moves the animated view between x 0 and x -150 over AnimationTimer seconds: false slides it
    /// out to -150 and true slides it back to 0. Does nothing when no animation is assigned.
    /// </summary>
    void SetUIAnimationActive(bool active)
    {
        if (ThisUICommonAnimation == null)
        {
            return;
        }

        if (!active)
        {
            ThisUICommonAnimation.Form = new Vector3(0, 0, 0f);
            ThisUICommonAnimation.To = new Vector3(-150, 0, 0f);
            // Reset before playing so the tween starts from Form rather than from where the last
            // run stopped.
            ThisUICommonAnimation.ResetToBeginning();
            ThisUICommonAnimation.Duration = AnimationTimer;
            ThisUICommonAnimation.PlayForward();
        }
        else
        {
            ThisUICommonAnimation.To = new Vector3(0, 0, 0f);
            ThisUICommonAnimation.Form = new Vector3(-150, 0, 0f);
            ThisUICommonAnimation.ResetToBeginning();
            ThisUICommonAnimation.Duration = AnimationTimer;
            ThisUICommonAnimation.PlayForward();
        }

    }
    #endregion

    #region 特效
    public GameObject ParticleGlove;
    public GameObject ParticleArmyBoots;
    public GameObject ParticleHelmet;
    public GameObject ParticleBulletproofClothes;
    public GameObject ParticleFightClothes;
    #endregion

    /// <summary>
    /// 佣兵部件升级回调
    /// </summary>
    /// <param name="result"></param>
    private void Action_MercenaryPartUpResult(object result)
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_bujian");
        // Unregistered first, so the handler runs once per request.
        NetSupplement.UnregisterHandler("OnDefendUpgradeResponse", Action_MercenaryPartUpResult);
        // The response object must be a boxed bool; any other type makes this cast throw.
        bool isSuccess = (bool)result;
        if (isSuccess)
        {
            CommonToolPageManager.Instance.Current_Tips = "升级成功";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);

            // Only the effect for the upgraded part is turned on, since the click handler turned
            // all of them off.
            switch ((DefendTypeEnum)currentComponentType)
            {
                case DefendTypeEnum.DefendHelmet:
                    if (ParticleHelmet)
                    {
                        ParticleHelmet.SetActive(true);
                    }
                    break;
                case DefendTypeEnum.DefendBulletproofClothes:
                    if (ParticleBulletproofClothes)
                    {
                        ParticleBulletproofClothes.SetActive(true);
                    }
                    break;
                case DefendTypeEnum.DefendFightClothes:
                    if (ParticleFightClothes)
                    {
                        ParticleFightClothes.SetActive(true);
                    }
                    break;
                case DefendTypeEnum.DefendGlove:
                    if (ParticleGlove)
                    {
                        ParticleGlove.SetActive(true);
                    }
                    break;
                case DefendTypeEnum.DefendArmyBoots:
                    if (ParticleArmyBoots)
                    {
                        ParticleArmyBoots.SetActive(true);
                    }
                    break;
            }


            PlayerDefendModel defendModel = PlayerDefendBll.GetEmployeeDefendById(employeeProperty.playerEmployeeId, (DefendTypeEnum)currentComponentType);
            // The materials for the levels between BeforeLevel and the new level are what this
            // upgrade consumed, and each is logged by component name.
            Dictionary<int, int> employeeUpgradeNeedMaterialsList = DefendUpgradeMaterialsBll.Instance.GetRoleDefendUpgradeNeedMaterialsNum(RoleTypeEnum.Leader, (DefendTypeEnum)currentComponentType, defendModel.Grade, BeforeLevel, defendModel.Level);
            foreach (int componentId in employeeUpgradeNeedMaterialsList.Keys)
            {
                DefendComponentModel componentModel = DefendComponentBll.Instance.GetDefendComponentInfo(componentId);
                Singleton<DataMonitorManager>.Instance.RecordConsume(componentModel.Name, employeeUpgradeNeedMaterialsList[componentId], "佣兵防具升级");
            }
            Singleton<DataMonitorManager>.Instance.RecordEquipUpdate(2, string.Format("佣兵 {0}", defendModel.UserId), defendModel.DefendName, defendModel.Level);
            Singleton<DataMonitorManager>.Instance.RecodeEquipUpdatePurchase(defendModel.DefendName, moneyCost);

            //更新页面显示信息
            if (UICommonPageData.IsUpdateMercenaryPart_Action != null)
            {
                UICommonPageData.IsUpdateMercenaryPart_Action();
            }
            // Reson tags the two increments below and is cleared right after them, so later
            // records carry no tag.
            Singleton<DataMonitorManager>.Instance.Reson = string.Format("MercenaryPartUpgrade.{0}.{1}", employeeProperty, currentComponentType);
            Singleton<DataMonitorManager>.Instance.RecordIncrment("Mercenary.partUpgradeNum", 1);
            Singleton<DataMonitorManager>.Instance.RecordIncrment("Mercenary.partUpgradeCost", moneyCost);
            Singleton<DataMonitorManager>.Instance.Reson = string.Empty;

            // Keeps UICommonPageData on this part and flags the team part view for refresh before
            // the page re-reads its data.
            UICommonPageData.Instance.OnfocusPlayer_PartId = currentComponentType;
            UICommonPageData.Instance.IsUpdateTeamPart = true;
            UpdateData();
            // If the same part can still be upgraded, the page stays on it; otherwise it looks for
            // another part to switch to.
            bool Isnotupdate = PlayerDefendBll.CheckCanUpgradeEmployeeDefend(employeeProperty.playerEmployeeId, (DefendTypeEnum)currentComponentType).IsSuccess;
            if (Isnotupdate)
            {
                return;
            }
            int nextone = 0;
            // Checks the employee's parts in dictionary order, with Glove and ArmyBoots swapped:
            // the Glove entry tests ArmyBoots and the ArmyBoots entry tests Glove. The first part
            // that passes is chosen.
            foreach(KeyValuePair<DefendTypeEnum, PlayerDefendModel> item in  PlayerDefendBll.GetEmployeeAllDefendDic(employeeProperty.playerEmployeeId))
            {
                DefendTypeEnum tempPart = item.Key;
                if (item.Key == DefendTypeEnum.DefendGlove)
                {
                    tempPart = DefendTypeEnum.DefendArmyBoots;
                }
                else if (item.Key == DefendTypeEnum.DefendArmyBoots)
                {
                    tempPart = DefendTypeEnum.DefendGlove;
                }
                bool tempNext = PlayerDefendBll.CheckCanUpgradeEmployeeDefend(employeeProperty.playerEmployeeId, tempPart).IsSuccess;
                if (tempNext)
                {
                    nextone = (int)tempPart;//跳转到那个页面
                    break;
                }
            }
            // 0 means no part was found. Otherwise the page switches to that part and focuses
            // toggle nextone - 1, so part 4 focuses index 3.
            if (nextone != 0)
            {
                OnClick_ChangeWeaponComponentPartId(nextone);
                uiToggleParts.InitFocusToggle(nextone - 1);
            }
        }
        else
        {
            SuspendControl.Instance.SystemError();
        }
    }
    /// <summary>
    /// 佣兵部件一键升级回调
    /// </summary>
    /// <param name="result"></param>
    private void Aciton_MercenaryPartOneKeysUpResult(object result)
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_bujian");
        // Same one-shot registration as the single-upgrade handler.
        NetSupplement.UnregisterHandler("OnDefendOneKeyUpgradeResponse", Aciton_MercenaryPartOneKeysUpResult);
        bool isSuccess = (bool)result;
        if (isSuccess)
        {
            CommonToolPageManager.Instance.Current_Tips = "升级成功";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);

            switch ((DefendTypeEnum)currentComponentType)
            {
                case DefendTypeEnum.DefendHelmet:
                    if (ParticleHelmet)
                    {
                        ParticleHelmet.SetActive(true);
                    }
                    break;
                case DefendTypeEnum.DefendBulletproofClothes:
                    if (ParticleBulletproofClothes)
                    {
                        ParticleBulletproofClothes.SetActive(true);
                    }
                    break;
                case DefendTypeEnum.DefendFightClothes:
                    if (ParticleFightClothes)
                    {
                        ParticleFightClothes.SetActive(true);
                    }
                    break;
                case DefendTypeEnum.DefendGlove:
                    if (ParticleGlove)
                    {
                        ParticleGlove.SetActive(true);
                    }
                    break;
                case DefendTypeEnum.DefendArmyBoots:
                    if (ParticleArmyBoots)
                    {
                        ParticleArmyBoots.SetActive(true);
                    }
                    break;
            }


            PlayerDefendModel defendModel = PlayerDefendBll.GetEmployeeDefendById(employeeProperty.playerEmployeeId, (DefendTypeEnum)currentComponentType);
            // Logs materials for the whole range from BeforeLevel to the level the one-key upgrade
            // reached.
            Dictionary<int, int> employeeUpgradeNeedMaterialsList = DefendUpgradeMaterialsBll.Instance.GetRoleDefendUpgradeNeedMaterialsNum(RoleTypeEnum.Leader, (DefendTypeEnum)currentComponentType, defendModel.Grade, BeforeLevel, defendModel.Level);
            foreach (int componentId in employeeUpgradeNeedMaterialsList.Keys)
            {
                DefendComponentModel componentModel = DefendComponentBll.Instance.GetDefendComponentInfo(componentId);
                Singleton<DataMonitorManager>.Instance.RecordConsume(componentModel.Name, employeeUpgradeNeedMaterialsList[componentId], "佣兵防具一键升级");
            }
            Singleton<DataMonitorManager>.Instance.RecordEquipUpdate(2, string.Format("佣兵 {0}", defendModel.UserId), defendModel.DefendName, defendModel.Level);
            Singleton<DataMonitorManager>.Instance.RecodeEquipUpdatePurchase(defendModel.DefendName, AllmoneyCost);
            Singleton<DataMonitorManager>.Instance.Reson = "MercenaryPartUpgrade";
            Singleton<DataMonitorManager>.Instance.RecordIncrment("Mercenary.partUpgradeNum", 1);
            Singleton<DataMonitorManager>.Instance.RecordIncrment("Mercenary.partUpgradeCost", moneyCost);
            Singleton<DataMonitorManager>.Instance.Reson = string.Empty;

            UICommonPageData.Instance.OnfocusPlayer_PartId = currentComponentType;
            UICommonPageData.Instance.IsUpdateTeamPart = true;
            UpdateData();
            // This handler has no early return, unlike the single-upgrade handler, so the search
            // can pick the current part again if it is still upgradable.
            int nextone = 0;
            foreach (KeyValuePair<DefendTypeEnum, PlayerDefendModel> item in PlayerDefendBll.GetEmployeeAllDefendDic(employeeProperty.playerEmployeeId))
            {
                DefendTypeEnum tempPart = item.Key;
                if (item.Key == DefendTypeEnum.DefendGlove)
                {
                    tempPart = DefendTypeEnum.DefendArmyBoots;
                }
                else if (item.Key == DefendTypeEnum.DefendArmyBoots)
                {
                    tempPart = DefendTypeEnum.DefendGlove;
                }
                bool tempNext = PlayerDefendBll.CheckCanUpgradeEmployeeDefend(employeeProperty.playerEmployeeId, tempPart).IsSuccess;
                if (tempNext)
                {
                    nextone = (int)tempPart;//跳转到那个页面
                    break;
                }
            }
            if (nextone != 0)
            {
                OnClick_ChangeWeaponComponentPartId(nextone);
                uiToggleParts.InitFocusToggle(nextone - 1);
            }
        }
        else
        {
            SuspendControl.Instance.SystemError();
        }
    }

    #region 内置类
    // 升级界面
    [Serializable]
    public class UIPlayerPartUpgradePageControl
    {
        // 价格
        public Text Text_Cost;
    }
    #endregion
}
