/*
 * Drives the weapon level-up page: it turns the player's chosen materials into a predicted level
 * and gold cost, sends the upgrade request, and then animates the experience bar before refreshing
 * everything. Material choices arrive through UICommonPageData.CurrentChoose_GoodListAction, which
 * fills the selection collections and sets newLevel, moneyCost and Exp. A click registers
 * Action_WeaponUpResult for the server response, and a true response sets StartSlider so that
 * Update fills the bar. When the bar reaches Exp, Update calls HandlerUpgrade, which clears the
 * selection, reloads the weapon, logs analytics, fires WillbeUp and may switch to the star page.
 */
using UnityEngine;
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using MelvaLio.Game.DataAnalytics;
using MelvaLio;
using MelvaLio.Model;
using MelvaLio.Model.MF;
using MelvaLio.Bll;
using MelvaLio.Bll.MF;
using MelvaLio.Scripts.NetScript;

public class WeaponUpgradeLevelPageControl : BasicPageControl
{
    /// <summary>
    /// Rebuilt from scratch on every selection change and passed to the upgrade request alongside
    /// useWeaponExpCardDic.
    /// </summary>
    private List<long> usePlayerWeaponIdList = new List<long>();//要吞噬的枪械的ID
    /// <summary>
    /// Maps each chosen consumable id to how many of it are used.
    /// </summary>
    private Dictionary<int, int> useWeaponExpCardDic = new Dictionary<int, int>();
    private PlayerWeaponModel currentWeaponProperty;
    private WeaponDepthInfoItem weaponDepthInfoItem;
    private WeaponBasicInfoItem weaponBasicInfoItem;
    private WeaponDepthInfoItem WeaponMaxSlider;
    private WeaponUpgradeInfoItem weaponUpgradeInfo;
    private UpgradeObjectsControl upgradeObjectsControl;//需要吞噬枪械展示实例

    private bool isPageActive;
    /// <summary>
    /// Gold cost for the predicted level gain; it stays 0 unless the selection raises the level,
    /// and is read again by the analytics in HandlerUpgrade.
    /// </summary>
    private int moneyCost;
    /// <summary>
    /// Level the current selection would reach; it defaults to the weapon's current level.
    /// </summary>
    private int newLevel;
    public GameObject WeaponUpgradePaticle;//粒子特效
    public delegate void ShowUpStarUI();
    public static ShowUpStarUI WillbeUp;
    /// <summary>
    /// Target for the bar animation: the material experience of the last non-empty selection.
    /// </summary>
    private float Exp = 0f;//升级过程中总经验值
    /// <summary>
    /// Experience shown so far by the bar animation; Update resets it to 0 while StartSlider is
    /// false.
    /// </summary>
    private float Mm_Exp = 0f;
    private bool StartSlider = false;
    /// <summary>
    /// Experience the weapon already had before the click, added on top of the animated amount.
    /// </summary>
    private float UpLevelBeforeExp = 0;//升级前的经验值
    /// <summary>
    /// Count of levels the animation has already passed.
    /// </summary>
    private int Level = 0;
    private int CurrentLevelExp = 1; 
    private float AddExp = 0;
    private float lastExp = 0;//刷新的时候保存最后一块经验值
    /// <summary>
    /// Subscribing only while the component is enabled keeps a disabled page from receiving
    /// selection updates.
    /// </summary>
    private void OnEnable()
    {
        UICommonPageData.CurrentChoose_GoodListAction += OnCurrentChoose_GoodListAction;
    }

    private void OnDisable()
    {
        UICommonPageData.CurrentChoose_GoodListAction -= OnCurrentChoose_GoodListAction;
    }

    /// <summary>
    /// Looks up the child widgets by fixed child names, so renaming those objects in the scene
    /// breaks the page with a null reference.
    /// </summary>
    private void Start()
    {
        weaponDepthInfoItem = this.transform.FindChild("CurrentWeaponDepthInfo").GetComponent<WeaponDepthInfoItem>();
        weaponBasicInfoItem = this.transform.FindChild("WeaponAddBasicInfo").GetComponent<WeaponBasicInfoItem>();
        WeaponMaxSlider = this.transform.FindChild("WeaponSlider_MaxProp").GetComponent<WeaponDepthInfoItem>();
        weaponUpgradeInfo = this.transform.GetComponentInChildren<WeaponUpgradeInfoItem>();
        upgradeObjectsControl = this.transform.GetComponentInChildren<UpgradeObjectsControl>();
    }

    /// <summary>
    /// Hides any leftover particle effect and reloads data before setting the flag that lets
    /// selection events through.
    /// </summary>
    public override void SetPageActive()
    {
        if (WeaponUpgradePaticle)
        {
            WeaponUpgradePaticle.SetActive(false);
        }
        InitData();
        isPageActive = true;
        base.SetPageActive();
    }

    public override void SetPageDeactive()
    {
        isPageActive = false;
        base.SetPageDeactive();
    }

    /// <summary>
    /// Clears the material display, redraws it from the shared choice list and reloads
    /// currentWeaponProperty for the focused weapon, which the selection handler and Update read.
    /// </summary>
    private void InitData()
    {
        upgradeObjectsControl.ResumeData();
        upgradeObjectsControl.UpdateDataToChoose(UICommonPageData.Instance.ChooseGoodList);
        if (weaponUpgradeInfo)
        {
            weaponUpgradeInfo.InitData();
        }
        long currentWeaponId = UICommonPageData.Instance.OnfocusWeapon_Id;
        PlayerWeaponModel playerWeaponModel = PlayerWeaponBll.GetPlayerWeaponInfo(currentWeaponId);
        currentWeaponProperty = PlayerWeaponBll.GetPlayerWeaponInfo(currentWeaponId);
        if (weaponDepthInfoItem)
        {
            weaponDepthInfoItem.UpdateData(currentWeaponId);
        }
        if (WeaponMaxSlider)
        {
            WeaponMaxSlider.MaxPropSilder(playerWeaponModel);
        }
    }

    /// <summary>
    /// Resets the info panel and material display and empties both selection collections, leaving
    /// the shared choice list to the caller.
    /// </summary>
    public void ResumeData()
    {
        if (weaponUpgradeInfo)
        {
            weaponUpgradeInfo.ResumeData();
        }
        upgradeObjectsControl.ResumeData();
        WillBeUpgradeStar();
        usePlayerWeaponIdList.Clear();
        useWeaponExpCardDic.Clear();
    }

    /// <summary>
    /// 升级可以显示的部分
    /// </summary>
    private void WillBeUpgradeStar()
    {
    }

    /// <summary>
    /// 选择物品后页面的更新
    /// </summary>
    public void OnCurrentChoose_GoodListAction(List<UICommonPageData.ChooseGood> goodlist)
    {
        // Selection events from another page are ignored while this one is inactive.
        if (!isPageActive)
        {
            return;
        }
        usePlayerWeaponIdList.Clear();
        useWeaponExpCardDic.Clear();
        
        // Splits the selection into weapons to consume and consumable cards; Add throws if the
        // same consumable id appears twice in the list.
        for (int i = 0; i < goodlist.Count; i++)
        {
            if (goodlist[i].Type == UICommonPageData.ChooseGoodType.Weapon)
            {
                usePlayerWeaponIdList.Add(goodlist[i].Goodid);
            }
            else if (goodlist[i].Type == UICommonPageData.ChooseGoodType.Consumption)
            {
                useWeaponExpCardDic.Add((int)goodlist[i].Goodid, goodlist[i].Number);
            }
        }

        long weaponId = UICommonPageData.Instance.OnfocusWeapon_Id;
        // Counts distinct entries, not quantities: 2 weapons plus 3 copies of one card gives 3.
        int expCardNumber = usePlayerWeaponIdList.Count + useWeaponExpCardDic.Count;
        int useExp = PlayerWeaponBll.GetWeaponUpgradeLevelUseMatExp(usePlayerWeaponIdList, useWeaponExpCardDic);

        newLevel = currentWeaponProperty.Level;
        moneyCost = 0;
        // If the level query fails, newLevel stays at the current level and no cost is looked up.
        ResultActionDataModel<int> resultCanToLevel = PlayerWeaponBll.GetWeaponCanUpgradeToLevel(weaponId, useExp);
        if (resultCanToLevel.IsSuccess)
        {
            newLevel = resultCanToLevel.ResultData;
        }
        
        if (newLevel > currentWeaponProperty.Level)
        {
            WeaponUpgradeConfigModel needMoney = PlayerWeaponBll.GetWeaponUpgradeLevelNeedResourceData(weaponId, currentWeaponProperty.Level, newLevel);
            if (needMoney != null)
            {
                moneyCost = needMoney.NeedResourceVal;
            }
        }
        //更新升级功能界面上的展示物
        if (goodlist.Count == 0)
        {
            if (weaponUpgradeInfo != null)
            {
                weaponUpgradeInfo.UpdateUpgraeData(expCardNumber, 0, 0);
            }
            if (weaponBasicInfoItem)
            {
                weaponBasicInfoItem.UpdateDataToChooseLevel(currentWeaponProperty, currentWeaponProperty.Level);
            }
            useWeaponExpCardDic.Clear();
        }
        else
        {
            if (weaponUpgradeInfo != null)
            {
                weaponUpgradeInfo.UpdateUpgraeData(expCardNumber, moneyCost, useExp);
            }
            Exp = useExp;
            if (weaponBasicInfoItem)
            {
                weaponBasicInfoItem.UpdateDataToChooseLevel(currentWeaponProperty, newLevel);
            }
        }
    }
    /// <summary>
    /// Runs the experience bar animation after a successful upgrade response. In the no-level-up
    /// branch, each frame adds Exp/15, so Exp = 300 moves 20 per frame and finishes on the
    /// sixteenth frame.
    /// </summary>
    void Update() 
    {
        // While idle, the counters are reset every frame so the next animation starts from zero.
        if (!StartSlider)
        {
            Level = 0;
            lastExp = 0f;
            Mm_Exp = 0f;
            return;
        }

        weaponUpgradeInfo.uiWeaponUpgradeInfoItem.Slider_NextLevelExp.value = 0;
        // Once the shown experience reaches the target, the page is refreshed and the animation
        // stops.
        if (Mm_Exp >= Exp)
        {
            HandlerUpgrade();
            StartSlider = false;
            return;
        }
        // Animation path for when the upgrade raises at least one level.
        if (UICommonPageData.Instance.AddLevel >= 1)
        {
            // When the experience past the last boundary fills the current level, the boundary
            // moves forward. The carried-over pre-upgrade experience is dropped, and the level
            // label goes up by one but never shows more than the weapon's current level.
            if (Mm_Exp-lastExp >= CurrentLevelExp)
            {
                lastExp += CurrentLevelExp;
                UpLevelBeforeExp = 0;
                AddExp = 0;
                Level += 1;
                int lev = (currentWeaponProperty.Level - UICommonPageData.Instance.AddLevel + Level);
                weaponDepthInfoItem.uiWeaponBasicInfoItem.Text_Level.text = lev> currentWeaponProperty.Level ? currentWeaponProperty.Level.ToString() : lev.ToString();
            }

            // Level requirement for the level being animated: current level minus levels gained
            // plus levels passed.
            CurrentLevelExp = WeaponUpgradeConfigBll.Instance.GetWeaponCurrentLevelExpVal(currentWeaponProperty.WeaonBaseInfo.StarLevel, currentWeaponProperty.Level- UICommonPageData.Instance.AddLevel + Level);
            // Steps toward the target in fifteenths of the remaining amount. For example, Exp 200,
            // lastExp 0 and UpLevelBeforeExp 40 add 16 per frame.
            Mm_Exp += (Exp - lastExp +UpLevelBeforeExp) / 15;
            AddExp = UpLevelBeforeExp + (Mm_Exp - lastExp);
            // Clamps the step so a single frame cannot run past the end of the current level.
            if (AddExp > CurrentLevelExp)
            {
                Mm_Exp = lastExp +  CurrentLevelExp;
                AddExp = UpLevelBeforeExp + (Mm_Exp - lastExp);
            }
        }
        else
        {
            // Animation path with no level gain: the bar fills from the previous experience toward
            // previous plus Exp within the one level.
            Mm_Exp += (Exp)/15;
            CurrentLevelExp = WeaponUpgradeConfigBll.Instance.GetWeaponCurrentLevelExpVal(currentWeaponProperty.WeaonBaseInfo.StarLevel, currentWeaponProperty.Level );
            AddExp = UpLevelBeforeExp + Mm_Exp;
        }
        // The bar fraction is AddExp over the level requirement. For example, 100 earlier plus 200
        // animated against a requirement of 500 gives 0.6.
        weaponDepthInfoItem.uiWeaponBasicInfoItem.Slider_Exp.value = AddExp/ CurrentLevelExp;
    }
    private void Test(object oldData, DataMonitor nowData, string reson)
    {
    }

    /// <summary>
    /// Sends the level-up request for the chosen materials and records the level gain and starting
    /// experience that Update needs. The response handler is registered before the request is sent.
    /// </summary>
    public void OnClick_UpgradeWeaponLevel()
    {
        NetSupplement.RegisterHandler("OnWeaponUpgradeResponse", Action_WeaponUpResult);
        WeaponModel.GetInstance().SetOldWeaponMode(currentWeaponProperty);
        UICommonPageData.Instance.AddLevel = newLevel - currentWeaponProperty.Level;
        UpLevelBeforeExp = currentWeaponProperty.ExpValue;
        ResultActionModel resultModel = PlayerWeaponBll.UpgradeWeaponLevel(UICommonPageData.Instance.OnfocusWeapon_Id, usePlayerWeaponIdList, useWeaponExpCardDic);
        // On immediate failure, an empty card selection shows a dialog with routes to more cards,
        // while other failures show the returned message. The page is then reset and the response
        // handler removed.
        if (!resultModel.IsSuccess)
        {
            if (useWeaponExpCardDic == null || useWeaponExpCardDic.Count == 0)
            {
                Dictionary<string, callback> toolIconList = new Dictionary<string, callback>();
                toolIconList.Add("闯关模式", () => { AllPageManager.Instance.ChangePageWithButtonClick("PVEGame_Page", false); });
                toolIconList.Add("商城", () => { AllPageManager.Instance.ChangePageWithButtonClick("Shop_Page", false); });
                UICommonPageData.CommonWarmmingActionList(toolIconList, "枪械经验卡不足，可前往以下途径获取：");
            }
            else
            {
                ShowPageTip.GetInstance().ShowSimpleErrorTip(resultModel.ErrorMsg);
            }
            ResumeData();
            UICommonPageData.Instance.ClearChooseGoodList();
            NetSupplement.UnregisterHandler("OnWeaponUpgradeResponse", Action_WeaponUpResult);
        }
    }

    /// <summary>
    /// Asks the logic layer to pick experience cards automatically and loads them into the shared
    /// choice list as consumable entries with icons. The page then redraws the material display
    /// from that list.
    /// </summary>
    public void OnClick_UpgradeAll()
    {
        long currentWeaponId = UICommonPageData.Instance.OnfocusWeapon_Id;
        NetSupplement.RegisterHandler("OnWeaponUpgradeResponse", Action_WeaponUpResult);
        ResultActionDataModel<OnKeyAddWeaponExpCardResultModel> resultModel = PlayerWeaponBll.OnKeyAddWeaponExpCard(currentWeaponId);
        // On failure the handler is removed first. The routes dialog appears when no cards could
        // be picked, and the error tip is shown in every failure case.
        if (!resultModel.IsSuccess)
        {
            NetSupplement.UnregisterHandler("OnWeaponUpgradeResponse", Action_WeaponUpResult);
            if (resultModel.ResultData == null || (resultModel.ResultData != null && resultModel.ResultData.UsedExpCardDic.Count == 0))
            {
                Dictionary<string, callback> toolIconList = new Dictionary<string, callback>();
                toolIconList.Add("闯关模式", () => { AllPageManager.Instance.ChangePageWithButtonClick("PVEGame_Page", false); });
                toolIconList.Add("商城", () => { AllPageManager.Instance.ChangePageWithButtonClick("Shop_Page", false); });
                UICommonPageData.CommonWarmmingActionList(toolIconList, "枪械经验卡不足，可前往以下途径获取：");
            }
            ShowPageTip.GetInstance().ShowSimpleErrorTip(resultModel.ErrorMsg);
            return; 
        }
        usePlayerWeaponIdList.Clear();
        useWeaponExpCardDic.Clear();
        OnKeyAddWeaponExpCardResultModel data = resultModel.ResultData;
        Dictionary<int, int> usedExpCardDic = data.UsedExpCardDic;
        if (usedExpCardDic.Count > 0)
        {
            ResumeData();
        }
        // Each picked card becomes a consumable choice whose icon comes from the material table.
        foreach (int expCardId in usedExpCardDic.Keys)
        {
            UICommonPageData.ChooseGood chooseGoodItem = new UICommonPageData.ChooseGood();
            chooseGoodItem.Goodid = expCardId;
            if (usedExpCardDic.ContainsKey(expCardId))
            {
                chooseGoodItem.Type = UICommonPageData.ChooseGoodType.Consumption;
                Parameters result = MelvaLio.Base.Utils.Singleton<PrimaryData>.Instance.GetMaterialsInfo(MaterialsTypeEnum.Consumption, expCardId);
                chooseGoodItem.IconName = result.GetData("iconName").Data.ToString();
            }
            chooseGoodItem.Number = usedExpCardDic[expCardId];
            UICommonPageData.Instance.UpdateTempChooseGoodDic(chooseGoodItem);
        }
        upgradeObjectsControl.ResumeData();
        UICommonPageData.Instance.UpdateChooseGoodList();
        upgradeObjectsControl.UpdateDataToChoose(UICommonPageData.Instance.ChooseGoodList);
    }
    /// <summary>
    /// Handles the upgrade response once, because it unregisters itself first; the response payload
    /// is cast to bool.
    /// </summary>
    private void Action_WeaponUpResult(object result)
    {
        NetSupplement.UnregisterHandler("OnWeaponUpgradeResponse", Action_WeaponUpResult);
        bool resultModel = (bool)result;
        if (resultModel)
        {
            //主线任务发送武器升级完成
            bool IsSuccess = MelvaLio.Base.Utils.Singleton<PlayerMissionBll>.Instance.MissionComplete(MissionCompleteEnum.UpWeaponLevel);
            // A true response starts the bar animation and shows the particle effect for 2
            // seconds. HidePaticle then opens the success page.
            StartSlider = true;
            if (WeaponUpgradePaticle)
            {
                WeaponUpgradePaticle.SetActive(true);
                Invoke("HidePaticle", 2f);
            }
        }
        else
        {
            SuspendControl.Instance.SystemError();
        }
    }
    /// <summary>
    /// 刷新界面
    /// </summary>
    public void HandlerUpgrade()
    {
        ResumeData();
        UICommonPageData.Instance.ClearChooseGoodList();
        InitData();
        PlayerWeaponModel currentWeapon = PlayerWeaponBll.GetPlayerWeaponInfo(UICommonPageData.Instance.OnfocusWeapon_Id);
        //数据埋点
        if (UICommonPageData.Instance.AddLevel >= 1)
        {
            // Reson is set only for the gold increment record and cleared immediately afterward.
            MelvaLio.Base.Utils.Singleton<DataMonitorManager>.Instance.Reson = string.Format("pve.action.weaponUpgradeLevel.{0}.{1}.{2}", UICommonPageData.Instance.OnfocusWeapon_Id, currentWeaponProperty.Level, newLevel);
            MelvaLio.Base.Utils.Singleton<DataMonitorManager>.Instance.RecordIncrment("Pve.weaponUpgradeLevel.softMoneyCost", moneyCost);
            MelvaLio.Base.Utils.Singleton<DataMonitorManager>.Instance.Reson = string.Empty;
            MelvaLio.Base.Utils.Singleton<DataMonitorManager>.Instance.RecordWeaponUpdate(1, (int)currentWeapon.PlayerWeaponId, currentWeapon.WeaonBaseInfo.Name, currentWeapon.Level, (int)currentWeapon.StarLevel, (int)currentWeapon.Quality);
            MelvaLio.Base.Utils.Singleton<DataMonitorManager>.Instance.RecordGoldPurchase("武器", string.Format("{0}升级", currentWeapon.WeaonBaseInfo.Name), moneyCost, 1, string.Format("枪械 {0} 升级界面", currentWeapon.WeaonBaseInfo.Name));
            MelvaLio.Base.Utils.Singleton<DataMonitorManager>.Instance.RecordWeaponUpdatePurchase(currentWeapon.WeaonBaseInfo.Name, moneyCost);
            // Only consumable ids 12, 13 and 14 are logged, each under its own label; any other
            // used id produces no consume record.
            foreach (int ExpCardGoodId in useWeaponExpCardDic.Keys)
            {
                if (ExpCardGoodId == 12)
                {
                    MelvaLio.Base.Utils.Singleton<DataMonitorManager>.Instance.RecordConsume("消耗品：枪械经验卡（小）", useWeaponExpCardDic[ExpCardGoodId], string.Format("枪械 {0} 升级界面", currentWeapon.WeaonBaseInfo.Name));
                }
                if (ExpCardGoodId == 13)
                {
                    MelvaLio.Base.Utils.Singleton<DataMonitorManager>.Instance.RecordConsume("消耗品：枪械经验卡（中）", useWeaponExpCardDic[ExpCardGoodId], string.Format("枪械 {0} 升级界面", currentWeapon.WeaonBaseInfo.Name));
                }
                if (ExpCardGoodId == 14)
                {
                    MelvaLio.Base.Utils.Singleton<DataMonitorManager>.Instance.RecordConsume("消耗品：枪械经验卡（大）", useWeaponExpCardDic[ExpCardGoodId], string.Format("枪械 {0} 升级界面", currentWeapon.WeaonBaseInfo.Name));
                }
            }
        }
        // Subscribers such as the parent upgrade page refresh their own views here.
        if (WillbeUp != null)
        {
            WillbeUp();
        }

        bool isColorUpgrade = PlayerWeaponBll.CheckCanUpgradePlayerWeaponColorLevel(currentWeaponProperty.PlayerWeaponId).IsSuccess;
        if (isColorUpgrade)
        {
            SetPageDeactive();
            // The star page is found as a sibling object with a fixed name.
            WeaponUpgradeStarPageControl unstarAndLvl = this.transform.parent.FindChild("WeaponUpgradeStarPageControl").GetComponent<WeaponUpgradeStarPageControl>();
            if (unstarAndLvl)
            {
                unstarAndLvl.SetPageActive();
            }
        }
    }

    private void HidePaticle()
    {
        CommonToolPageManager.Instance.ThisUpgradeSuccessType = CommonToolPageManager.UpgradeSuccessType.WeaponUpgrade;
        CommonToolPageManager.Instance.OpenToolPageWithName("UpgradeSuccessPage", true);

        if (WeaponUpgradePaticle)
        {
            WeaponUpgradePaticle.SetActive(false);
        }
    }

}
