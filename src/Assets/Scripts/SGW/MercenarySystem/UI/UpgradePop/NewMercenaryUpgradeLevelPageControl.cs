/*
 * Runs the mercenary level-up page: it counts the player's three experience card types, picks
 * cards to spend, sends the upgrade request and animates the result. InitData loads the card
 * counts into useEmployeeExpCardDic, sets the exp and gold labels, and shows a next-level preview
 * when the owned card experience covers it. The upgrade buttons set needExp and call
 * OnClick_UpgradeOneMercenaryLevel, which draws cards and passes them to
 * OnClick_UpgradeLevel_Confirm. The reply reaches MercenaryUpgradeResult, which starts the slider
 * animation that Update drives and UpLevelAnimationEnd finishes by reloading the parent page.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NewMercenaryUpgradeLevelPageControl : MonoBehaviour
{

    #region 界面信息

    /// <summary>
    /// Must hold at least three entries, one per card type, and so must text_cardNum, because
    /// GetExp indexes both with 0 to 2.
    /// </summary>
    public List<Transform> goodCard;
    public UnityEngine.UI.Text[] text_cardNum;
    public Text MoneyCost;
    public Text NeedExp;
    private MelvaLio.Model.PlayerEmployeeModel currentEmployeeProperty;
    MercenaryNewUpgradePageControl mercenaryNewUpgradePageControl;
    MercenaryDepthInfoItem mercenaryNextLevelInfo;
    MercenaryDepthInfoItem currentMercenaryInfo;
    bool isPageActive;
    /// <summary>
    /// Remaining owned count per card consume id. GetExp fills it and card picking decrements it,
    /// and a type's key is removed once none of that card are left.
    /// </summary>
    Dictionary<int, int> useEmployeeExpCardDic = new Dictionary<int, int>();
    int moneyCost;
    int newLevel;
    private long employeeid;
    /// <summary>
    /// Experience still to be covered by the next spend; a value of 0 makes
    /// OnClick_UpgradeOneMercenaryLevel recompute it for a single level.
    /// </summary>
    int needExp;

    #endregion


    public void OnLoad()
    {
        // The parent must carry MercenaryNewUpgradePageControl, and its two info items are cached
        // here, so they must be assigned before this runs.
        mercenaryNewUpgradePageControl = transform.parent.GetComponent<MercenaryNewUpgradePageControl>();
        mercenaryNextLevelInfo = mercenaryNewUpgradePageControl.nextMercenaryInfo;
        currentMercenaryInfo = mercenaryNewUpgradePageControl.currentMercenaryInfo;
    }

    void Start()
    {
    }

    #region 页面交互
    public void InitData()
    {
        // Cleared before GetExp because GetExp adds keys with Dictionary.Add, which throws on a
        // key left over from an earlier call.
        useEmployeeExpCardDic.Clear();
        mercenaryNextLevelInfo.HideAddData();
        GetExp();
        employeeid = UICommonPageData.Instance.CurrentCompare_EmployeeId;
        //更新佣兵基础数据
        if (MelvaLio.Bll.PlayerEmployeeBll.GetPlayerEmployeeInfo(employeeid) != null)
        {
            // If the lookup returns null, the employee model from an earlier call stays in use.
            currentEmployeeProperty = MelvaLio.Bll.PlayerEmployeeBll.GetPlayerEmployeeInfo(employeeid);
        }
        currentMercenaryInfo.UpdateData(employeeid);
        newLevel = currentEmployeeProperty.CurrentLevel + 1;
        OnCurrentChoose_GoodListAction();
        // Example: if the level needs 1000 experience and the employee holds 300, needExp is 700.
        needExp = MelvaLio.Bll.PlayerEmployeeBll.GetEmployeeLevelNeeExpVal(currentEmployeeProperty.playerEmployeeId) - currentEmployeeProperty.ExpValue;
        int haveEmpExpCard = MelvaLio.Bll.PlayerConsumeBll.GetPlayerAllExpCardExpVal(MelvaLio.Model.ConsumeTypeEnum.Employee_Upgrade);
        // When card experience is too low, the page keeps the current labels and skips both the
        // next-level preview and the shared level values.
        if (haveEmpExpCard < needExp)
        {
            return;
        }
        UICommonPageData.Instance.CurrLevel = currentEmployeeProperty.CurrentLevel;
        newLevel = currentEmployeeProperty.CurrentLevel + 1;
        // AddLevel holds the absolute next level here; a successful request later replaces it with
        // the number of levels gained.
        UICommonPageData.Instance.AddLevel = newLevel;
        mercenaryNextLevelInfo.UpdataAfterUpgrade(currentEmployeeProperty, newLevel);

    }
    private bool IsUpLevel;
    private float sliderValue;
    private int addLevel;
    private int LSLevel;
    private float nowSliderValue;


    #endregion

    #region 按钮事件
    public void OnCurrentChoose_GoodListAction()
    {
        int useCount = useEmployeeExpCardDic.Count;
        NeedExp.text = string.Format("{0}/{1}", currentEmployeeProperty.ExpValue, MelvaLio.Bll.PlayerEmployeeBll.GetEmployeeLevelNeeExpVal(currentEmployeeProperty.playerEmployeeId));
        //得到此佣兵升到下一级所需的资源
        moneyCost = MelvaLio.Bll.PlayerEmployeeBll.GetEmployeeUpgradeLevelReourceCost(currentEmployeeProperty.playerEmployeeId, newLevel);
        MoneyCost.text = moneyCost.ToString();
    }
    private void Test(object oldData,MelvaLio.Game.DataAnalytics.DataMonitor nowData,string reson)
    {
        
    }


    public void OnClick_UpgradeLevel_Confirm(Dictionary<int, int> costWeaponExpCard)
    {
        List<MelvaLio.Model.PlayerConsumeModel> result = MelvaLio.Bll.PlayerConsumeBll.GetPlayerExpCardMap(MelvaLio.Model.ConsumeTypeEnum.Employee_Upgrade);
        // If the player has no experience cards at all, a warning offers two ways to get them,
        // each opening another page and closing this one, and no request is sent.
        if (result.Count == 0)
        {
            Dictionary<string, callback> showSourceActionList = new Dictionary<string, callback>();
            showSourceActionList.Add("闯关模式", () => { AllPageManager.Instance.ChangePageWithButtonClick("PVEGame_Page", false); CommonToolPageManager.Instance.CloseCurrentPage("MercenaryUpgradePage"); });
            showSourceActionList.Add("商城", () => { AllPageManager.Instance.ChangePageWithButtonClick("Shop_Page", false); CommonToolPageManager.Instance.CloseCurrentPage("MercenaryUpgradePage"); });
            UICommonPageData.CommonWarmmingActionList(showSourceActionList, "佣兵经验卡不足，可前往以下途径获取：");
            return;
        }
        //请求升级
        MelvaLio.Scripts.NetScript.NetSupplement.RegisterHandler("MercenaryUpgrade", MercenaryUpgradeResult);
        long employeeid = currentEmployeeProperty.playerEmployeeId;
        // The reply handler is registered before this call so the response reaches
        // MercenaryUpgradeResult; if the call fails at once, the else branch unregisters it again.
        MelvaLio.Model.ResultActionDataModel<MelvaLio.Model.UpgradeResultModel> result2 = MelvaLio.Bll.PlayerEmployeeBll.UpgradeEmployeeLevel(employeeid, costWeaponExpCard);
        if (result2.IsSuccess)
        {
            MelvaLio.Game.DataAnalytics.DataMonitorManager.Instance.Reson = string.Format("pve.mercenaryUpgradeLevel.{0}.{1}", currentEmployeeProperty, currentMercenaryInfo);
            MelvaLio.Game.DataAnalytics.DataMonitorManager.Instance.RecordIncrment("Pve.mercenaryUpgradeLevel.num", 1);
            MelvaLio.Game.DataAnalytics.DataMonitorManager.Instance.RecordIncrment("Pve.mercenaryUpgradeLevel.cost", moneyCost);
            MelvaLio.Game.DataAnalytics.DataMonitorManager.Instance.Reson = string.Empty;

            UICommonPageData.Instance.CurrLevel = result2.ResultData.StartLevel;
            // Example: StartLevel 5 and UpgradeOverLevel 8 give CurrLevel 5 and AddLevel 3, the
            // number of level-ups the animation plays.
            UICommonPageData.Instance.AddLevel = result2.ResultData.UpgradeOverLevel - result2.ResultData.StartLevel;
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = result2.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            MelvaLio.Scripts.NetScript.NetSupplement.UnregisterHandler("MercenaryUpgrade", MercenaryUpgradeResult);
        }
    }

    private void MercenaryUpgradeResult(object result)
    {
        // Unregistered first so each request is handled only once; the cast below throws if the
        // reply is not a boxed bool.
        MelvaLio.Scripts.NetScript.NetSupplement.UnregisterHandler("MercenaryUpgrade", MercenaryUpgradeResult);
        bool _result = (bool)result;
        //请求返回
        if (_result)
        {
            //处理任务进度
            MelvaLio.Base.Utils.Singleton<MelvaLio.Bll.PlayerMissionBll>.Instance.MissionComplete(MelvaLio.Model.MissionCompleteEnum.UpEmployeeLevel);
            MelvaLio.Game.DataAnalytics.DataMonitorManager.Instance.RecordGoldPurchase("佣兵", "佣兵升级", moneyCost, 1, "佣兵升级界面");

            CommonToolPageManager.Instance.Current_Tips = "升级成功!!!";
            if (null != UICommonPageData.UpdateEmployeeInfo_Action)
            {
                UICommonPageData.UpdateEmployeeInfo_Action();
            }
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            foreach (var id in useEmployeeExpCardDic.Keys)
            {
                if (id == (int)MelvaLio.Model.ConsumeTypeEnum.EmployeeExpCardLow)
                {
                    MelvaLio.Game.DataAnalytics.DataMonitorManager.Instance.RecordConsume("消耗品：佣兵经验卡（小）", useEmployeeExpCardDic[id], string.Format("佣兵 {0} 升级界面", currentEmployeeProperty.EmployeeBaseProp.EmployeeName));

                }
                if (id == (int)MelvaLio.Model.ConsumeTypeEnum.EmployeeExpCardMdeium)
                {
                    MelvaLio.Game.DataAnalytics.DataMonitorManager.Instance.RecordConsume("消耗品：佣兵经验卡（中）", useEmployeeExpCardDic[id], string.Format("佣兵 {0} 升级界面", currentEmployeeProperty.EmployeeBaseProp.EmployeeName));


                }
                if (id == (int)MelvaLio.Model.ConsumeTypeEnum.EmployeeExpCardHigh)
                {
                    MelvaLio.Game.DataAnalytics.DataMonitorManager.Instance.RecordConsume("消耗品：佣兵经验卡（大）", useEmployeeExpCardDic[id], string.Format("佣兵 {0} 升级界面", currentEmployeeProperty.EmployeeBaseProp.EmployeeName));

                }

            }
            if (null != UICommonPageData.UpdataMercenaryUI_Action)
            {
                UICommonPageData.UpdataMercenaryUI_Action();
            }
            long employeeId = currentEmployeeProperty.playerEmployeeId;
            MelvaLio.Model.PlayerEmployeeModel model = MelvaLio.Bll.PlayerEmployeeBll.GetPlayerEmployeeInfo(employeeId);
            StartUpLevelEffect(model);
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = "升级失败!!!";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }

    }

    //点击升到满级
    public void OnClick_UpgradeAllLevel_Confirm()
    {
        int starLvMapMaxLevel = MelvaLio.Bll.EmployeeLevelMapStarBll.Instance.GetEmployeeStarLevelMapMaxLevel(currentEmployeeProperty.CurrentStarLevel);
        int userLevel = MelvaLio.Bll.PlayerGameDataInfoBll.GetPlayerInfo().UserLevel;
        int upgradeMinLevel;
        int neeExpVal = 0;
        //如果玩家等级大于当前佣兵星级可以升到的最大等级upgradeMinLevel为佣兵星级升级上限值.否则为玩家等级上限
        if (userLevel > starLvMapMaxLevel)
        {
            upgradeMinLevel = starLvMapMaxLevel;
        }
        else
        {
            upgradeMinLevel = userLevel;
        }
        // The target level is the lower of the player level and the star level's maximum, and the
        // experience for every level from the current one up to that target, inclusive, is summed.
        // Example: level 5 with a target of 7 adds the entries for levels 5, 6 and 7.
        for (int i = currentEmployeeProperty.CurrentLevel; i <= upgradeMinLevel; i++)
        {
            MelvaLio.Model.EmployExpValModel model = MelvaLio.Bll.EmployExpValBll.Instance.GetEmployExpValModel(i, currentEmployeeProperty.EmployeeBaseProp.Grade);
            neeExpVal += model.ExpVal;

        }
        // Owned experience is subtracted here; a nonzero result is used as is, because
        // OnClick_UpgradeOneMercenaryLevel recomputes only when needExp is 0.
        needExp = neeExpVal - currentEmployeeProperty.ExpValue;
        OnClick_UpgradeOneMercenaryLevel();
    }


    #endregion

    #region 其它方法

    private void GetExp()
    {
        List<UICommonPageData.ChooseGood> lstResult = new List<UICommonPageData.ChooseGood>();
        // Reads the three consecutive consume ids that start at EmployeeExpCardLow and fills each
        // card widget and its count. Only owned types get an entry in useEmployeeExpCardDic, and
        // unowned ones show 0.
        for (int t = 0; t < 3; t++)
        {

            MelvaLio.Model.ConsumeModel model = MelvaLio.Bll.ConsumeBll.Instance.GetConsumeInfo((int)MelvaLio.Model.ConsumeTypeEnum.EmployeeExpCardLow + t);
            MelvaLio.Base.Utils.Parameters para = new MelvaLio.Base.Utils.Parameters();
            para.PutClass("Consume", model);
            goodCard[t].GetComponent<GoodCardControl>().InitDate(para);
            MelvaLio.Model.PlayerConsumeModel _PlayerConsumeModelMoney = MelvaLio.Bll.PlayerConsumeBll.GetPlayerConsumeModel((int)MelvaLio.Model.ConsumeTypeEnum.EmployeeExpCardLow + t);
            if (null != _PlayerConsumeModelMoney)
            {
                text_cardNum[t].text = _PlayerConsumeModelMoney.Number.ToString();
                useEmployeeExpCardDic.Add((int)MelvaLio.Model.ConsumeTypeEnum.EmployeeExpCardLow + t, _PlayerConsumeModelMoney.Number);
            }
            else
            {
                text_cardNum[t].text = 0 + string.Empty;
            }
        }
    }
    #endregion
    /// <summary>
    /// Shown when the level-up animation starts and hidden by OnClick_StopUpLevelEffect.
    /// </summary>
    public GameObject Mesk;//佣兵升级界面的遮罩
    public void OnClick_UpgradeOneMercenaryLevel()
    {

        Dictionary<int, int> costWeaponExpCard = new Dictionary<int, int>();
        // A value of 0 means no target was set, so the cost of one level is computed here; a
        // nonzero value from InitData or the all-level button is kept.
        if (needExp == 0)
        {
            needExp = MelvaLio.Bll.PlayerEmployeeBll.GetEmployeeLevelNeeExpVal(currentEmployeeProperty.playerEmployeeId) - currentEmployeeProperty.ExpValue;
        }
        // Greedy pick, cheapest type first: while a type has cards left and experience is still
        // needed, one card is taken and t-- repeats the same type. When that type runs out, the
        // loop moves on. Example: a need of 250, two small cards worth 100 each and medium cards
        // worth 500 takes both small cards (need 50), then one medium card (need -450), and
        // confirms with {small: 2, medium: 1}.
        for (int t = 0; t < 3; t++)
        {
            if (needExp <= 0)
            {
                // If needExp is already 0 or less when the loop starts, the request goes out with
                // no cards.
                OnClick_UpgradeLevel_Confirm(costWeaponExpCard);
                needExp = 0;
                return;
            }
            if (useEmployeeExpCardDic.ContainsKey((int)MelvaLio.Model.ConsumeTypeEnum.EmployeeExpCardLow + t))
            {
                if (useEmployeeExpCardDic[(int)MelvaLio.Model.ConsumeTypeEnum.EmployeeExpCardLow + t] == 1)
                {
                    // Counts are taken from useEmployeeExpCardDic itself, so picked cards stay
                    // deducted until InitData rebuilds it.
                    useEmployeeExpCardDic.Remove((int)MelvaLio.Model.ConsumeTypeEnum.EmployeeExpCardLow + t);
                }
                else
                {
                    useEmployeeExpCardDic[(int)MelvaLio.Model.ConsumeTypeEnum.EmployeeExpCardLow + t] -= 1;
                }
                // If the player's consume model is missing, the card is still counted but
                // subtracts no experience.
                if (MelvaLio.Bll.PlayerConsumeBll.GetPlayerConsumeModel((int)MelvaLio.Model.ConsumeTypeEnum.EmployeeExpCardLow + t) != null)
                {
                    needExp -= MelvaLio.Bll.PlayerConsumeBll.GetPlayerConsumeModel((int)MelvaLio.Model.ConsumeTypeEnum.EmployeeExpCardLow + t).ConsumeBaseInfo.PropDic[MelvaLio.Model.ConsumePropTypeEnum.ExpVal];
                }

                if (costWeaponExpCard.ContainsKey((int)MelvaLio.Model.ConsumeTypeEnum.EmployeeExpCardLow + t))
                {
                    costWeaponExpCard[(int)MelvaLio.Model.ConsumeTypeEnum.EmployeeExpCardLow + t] += 1;
                }
                else
                {
                    costWeaponExpCard.Add((int)MelvaLio.Model.ConsumeTypeEnum.EmployeeExpCardLow + t, 1);
                }
                t--;
            }
        }
        // Reached when every type runs out before needExp is covered; the request is still sent
        // with all picked cards. needExp is reset so the next click recomputes it.
        OnClick_UpgradeLevel_Confirm(costWeaponExpCard);
        needExp = 0;
    }
    private void StartUpLevelEffect(MelvaLio.Model.PlayerEmployeeModel model)
    {
        addLevel = UICommonPageData.Instance.AddLevel;
        sliderValue = currentMercenaryInfo.uiMercenaryBasicInfoItem.Slider_Experience.value;
        // The slider target is the new experience fraction; for example, 300 out of 1000 gives
        // 0.3. addLevel is the level count stored by OnClick_UpgradeLevel_Confirm.
        nowSliderValue = (float)model.ExpValue / MelvaLio.Bll.PlayerEmployeeBll.GetEmployeeLevelNeeExpVal(model.playerEmployeeId);
        IsUpLevel = true;
        // int.Parse throws if the level label is not a plain integer, so the label must show only
        // the number.
        LSLevel = int.Parse(currentMercenaryInfo.uiMercenaryBasicInfoItem.Text_Level.text);
        if (Mesk)
        {
            Mesk.gameObject.SetActive(true);
        }
    }
    public void UpLevelAnimationEnd()
    {
        // Compares the two shared values set by OnClick_UpgradeLevel_Confirm before setting the
        // success type; the parent's UpdateData then reloads whichever child page applies.
        if (UICommonPageData.Instance.CurrLevel != UICommonPageData.Instance.AddLevel)
        {
            CommonToolPageManager.Instance.ThisUpgradeSuccessType = CommonToolPageManager.UpgradeSuccessType.MercenaryUpgrade;
        }
        IsUpLevel = false;
        sliderValue = 0;
        nowSliderValue = 0;
        mercenaryNewUpgradePageControl.UpdateData();
    }

    public void OnClick_StopUpLevelEffect()
    {
        addLevel = 0;
        // Jumping to the target with no levels left means the next Update frame meets the end
        // condition and finishes the animation.
        sliderValue = nowSliderValue;
        if (Mesk)
        {
            Mesk.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 升级动画
    /// </summary>
    void Update()
    {
        if (IsUpLevel == true)
        {
            // The bar advances one full length per second of deltaTime, and each wrap past 1.0
            // counts one level. Example: starting at 0.6 with addLevel 2 and a target of 0.3, it
            // wraps after 0.4 s and again 1 s later, then stops at 0.3, about 1.7 s in all.
            sliderValue = sliderValue + Time.deltaTime;
            if (addLevel <= 0 && sliderValue >= nowSliderValue)
            {
                UpLevelAnimationEnd();
                return;
            }
            if (sliderValue >= 1.0f)
            {
                sliderValue = sliderValue - 1;
                addLevel = addLevel - 1;
                LSLevel = LSLevel + 1;
                currentMercenaryInfo.uiMercenaryBasicInfoItem.Text_Level.text = LSLevel.ToString();
            }

            if (addLevel <= 0)
            {
                // On the last level the bar is clamped at the target, so it never overshoots
                // before the end check on the next frame.
                currentMercenaryInfo.uiMercenaryBasicInfoItem.Slider_Experience.value = sliderValue >= nowSliderValue ? nowSliderValue : sliderValue;
            }
            else
            {
                currentMercenaryInfo.uiMercenaryBasicInfoItem.Slider_Experience.value = sliderValue;
            }
        }
    }

}
