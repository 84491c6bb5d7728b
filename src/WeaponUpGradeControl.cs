/*
 * Drives the weapon detail and upgrade page. SetPageActive calls InitData, which loads the focused
 * weapon, sets up the buttons and picks one of three states: max level, star or quality upgrade
 * (when the level can't be raised), or level-up with exp and cost. The level-up clicks build an
 * exp-card dictionary and pass it to OnClick_UpgradeWeaponLevel, which registers a network handler
 * before calling the Bll. A successful response records analytics and starts an animation that
 * Update plays frame by frame; at its end Update runs InitData again and schedules the success
 * popup.
 */
using System;
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using MelvaLio.Game.DataAnalytics;
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Model.MF;
using MelvaLio.Scripts.NetScript;
using UnityEngine;
using UnityEngine.UI;

public class WeaponUpGradeControl : BasicPageControl
{
    #region button管理类
    /// <summary>
    /// Serializable so the inspector can fill the buttons that InitButton shows and hides.
    /// </summary>
    [System.Serializable]
    public class ButtonManage
    {
        public GameObject sellButton;   //出售按钮
        public GameObject changeButton; //换装按钮
        public GameObject UpGradeButton; //升级按钮
        public Text UseTime; //使用时间

    }
    #endregion
    /// <summary>
    /// 3张卡牌
    /// </summary>
    public GoodCardControl[] ExpCardList = new GoodCardControl[3];
    /// <summary>
    /// 卡牌数量
    /// </summary>
    public Text[] text_cardNum = new Text[3];
    public Image QualityBG;
    public Text WeaponName;

    public GameObject shengji;
    public GameObject shengxing;
    public Text text_exp;
    //满级页面
    public GameObject fullGradeDeActive;
    public GameObject UpGradeStarButton;
    public Image fullGradeActive;

    public Text text_MoneyCost;
    /// <summary>
    /// 当前品阶
    /// </summary>
    public Text NowGradeNum;
    /// <summary>
    /// 最高品阶
    /// </summary>
    public Text MaxGradeNum;

    /// <summary>
    /// 描述
    /// </summary>
    public Text text_Desc;

    /// <summary>
    /// Passed to the Bll as the list of weapons to consume.
    /// </summary>
    private List<long> usePlayerWeaponIdList = new List<long>();//消耗选中的枪械
    /// <summary>
    /// Maps each exp-card consumable id to a count. GetExp fills it with owned counts,
    /// OnClick_UpgradeOneWeaponLevel lowers it as cards are picked, and the analytics in
    /// HandlerUpgrade read it.
    /// </summary>
    private Dictionary<int, int> useWeaponExpCardDic = new Dictionary<int, int>();


    private WeaponDepthInfoItem myRoleCurrentInfoItem;
    private WeaponDepthInfoItem myWeaponUpGradeInfoItem;
    private WeaponUpStarButtonControl myWeaponUpStarInfoItem;



    private PlayerWeaponModel playerWeaponModel;
    /// <summary>
    /// Target level from the one-key upgrade, used only in the analytics reason string; InitData
    /// resets it to 0.
    /// </summary>
    private int newLevel;
    private int UpLevelBeforeExp;
    private long weaponid;

    /// <summary>
    ///  制定一个消耗钻石的数量，方便在支付的时候进行记录
    /// </summary>
    private int moneyCost;
    /// <summary>
    /// Static, so one subscriber list is shared by every instance; it is invoked after each
    /// successful upgrade response.
    /// </summary>
    public static ShowUpStarUI WillbeUp;  //等级刷新委托

    public WeaponEffectControl effectcontrol;

    //红点
    public GameObject UpCompenentRedPoint;

    public ButtonManage bManager;

    /// <summary>
    /// Level taken just before the request; HandlerUpgrade subtracts it from the new level to get
    /// the number of levels gained.
    /// </summary>
    private int oldWeaponLevel;

    void Start()
    {

        // Needs three children with exactly these names. InitData uses all three, so Start must
        // run before the page is first activated.
        myRoleCurrentInfoItem = transform.FindChild("WeaponCurrentInfo").GetComponent<WeaponDepthInfoItem>();
        myWeaponUpGradeInfoItem = transform.FindChild("WeaponUpGradeInfo").GetComponent<WeaponDepthInfoItem>();
        myWeaponUpStarInfoItem = transform.FindChild("WeaponUpStarInfo").GetComponent<WeaponUpStarButtonControl>();
    }

    public override void SetPageActive()
    {

        InitData();
        effectcontrol.ResetParticleStatus();
        base.SetPageActive();
    }

    /// <summary>
    ///  系统根据选择消耗品和释放当前
    /// </summary>
    public void InitData()
    {

        newLevel = 0;
        // Must run before GetExp, which uses Add; a second InitData without this Clear would throw
        // on the duplicate keys.
        useWeaponExpCardDic.Clear();
        weaponid = UICommonPageData.Instance.OnfocusWeapon_Id;
        playerWeaponModel = PlayerWeaponBll.GetPlayerWeaponInfo(weaponid);
        // Runs before the state branches. For a timed weapon it already hides the full-grade panel
        // and the upgrade buttons.
        InitButton(playerWeaponModel);

        int currentLevel = playerWeaponModel.Level;
        myRoleCurrentInfoItem.UpdateData(weaponid);
        text_Desc.text = playerWeaponModel.WeaonBaseInfo.Descript;
        //枪械颜色等级上限
        int LevelLimit = PlayerWeaponBll.GetWeaponColorLevelMapLevelLimit(playerWeaponModel.WeaonBaseInfo.StarLevel, (int)playerWeaponModel.Quality);

        //判断该枪械升级是否需要红点
        InitRedPointData(playerWeaponModel);
        //处理满级逻辑
        if (currentLevel == playerWeaponModel.WeaonBaseInfo.LevelLimit)
        {
            fullGradeDeActive.gameObject.SetActive(false);
            fullGradeActive.gameObject.SetActive(true);
            text_exp.text = "已满级";
            myWeaponUpGradeInfoItem.EmptyData();
        }
        else if (!PlayerWeaponBll.CheckWeaponCanUpgradeLevel(weaponid))
        {
            // Level-up isn't possible here, so the star upgrade panel is shown with the current
            // and maximum quality grade.
            PlayerWeaponModel model = playerWeaponModel;
            myWeaponUpGradeInfoItem.UpdateCommonData();
            myWeaponUpGradeInfoItem.UpdataToUpStar(model);
            myWeaponUpStarInfoItem.InitData();

            NowGradeNum.text = ((int)playerWeaponModel.Quality).ToString();
            MaxGradeNum.text = playerWeaponModel.WeaonBaseInfo.ColorLevelLimit.ToString();

            QualityBG.color = UICommonUtils.GetColorByQuality((int)playerWeaponModel.Quality);
            WeaponName.text = UICommonUtils.GetLevelName(playerWeaponModel.WeaonBaseInfo.Name, (int)playerWeaponModel.Quality);

            shengxing.SetActive(true);
            shengji.SetActive(false);

        }

        else
        {
            shengxing.SetActive(false);
            shengji.SetActive(true);
            // Shows current exp against the exp needed for this level, for example "350/1000"
            // followed by the suffix.
            text_exp.text = string.Format("{0}/{1}", playerWeaponModel.ExpValue, PlayerWeaponBll.GetWeaponLevelExpVal(weaponid)) + "经验值";

            QualityBG.color = UICommonUtils.GetColorByQuality((int)playerWeaponModel.Quality);
            // Previews the weapon at one level above the current one.
            myWeaponUpGradeInfoItem.UpdateDataToChooseLevel(playerWeaponModel, currentLevel + 1);

            WeaponName.text = UICommonUtils.GetLevelName(playerWeaponModel.WeaonBaseInfo.Name, (int)playerWeaponModel.Quality);

            // Cost of going from the current level to the next. When it is null, moneyCost and its
            // label keep their previous values.
            WeaponUpgradeConfigModel levelCostModel = PlayerWeaponBll.GetWeaponUpgradeLevelNeedResourceData(weaponid, playerWeaponModel.Level, playerWeaponModel.Level + 1);

            // Runs only in this branch, so the exp-card dictionary stays empty in the other two
            // states.
            GetExp();

            if (levelCostModel != null)
            {
                moneyCost = levelCostModel.NeedResourceVal;
                text_MoneyCost.text = moneyCost.ToString();
            }

        }

    }

    /// <summary>
    /// Restores the default panel visibility for the next opening, then re-initialises the team
    /// page; this needs a "Team_Page" control to be registered.
    /// </summary>
    public override void SetPageDeactive()
    {
        shengxing.SetActive(false);
        shengji.SetActive(true);
        fullGradeDeActive.gameObject.SetActive(true);
        fullGradeActive.gameObject.SetActive(false);
        text_exp.gameObject.SetActive(true);
        base.SetPageDeactive();

        TeamPageControl teamPageControl = AllPageManager.Instance.GetPageControl<TeamPageControl>("Team_Page");
        teamPageControl.InitData();

    }
    //换界面重置
    public override void SetPageReturn()
    {
        shengxing.SetActive(false);
        shengji.SetActive(true);
        fullGradeDeActive.gameObject.SetActive(true);
        fullGradeActive.gameObject.SetActive(false);
        text_exp.gameObject.SetActive(true);
        base.SetPageReturn();
    }

    #region 以下是关于枪械升级的方法


    /// <summary>
    /// 消耗经验卡升级
    /// </summary>
    void OnClick_UpgradeWeaponLevel(Dictionary<int, int> costWeaponExpCard)
    {
        // When the player owns no weapon exp cards at all, two shortcuts are offered (stage mode
        // and shop), both closing this popup, and no request is sent.
        List<PlayerConsumeModel> cardList = PlayerConsumeBll.GetPlayerExpCardMap(ConsumeTypeEnum.Weapon_Upgrade);
        if (cardList.Count == 0)
        {
            Dictionary<string, callback> tiplist = new Dictionary<string, callback>();
            tiplist.Add("闯关模式", () =>
            {
                AllPageManager.Instance.ChangePageWithButtonClick("PVEGame_Page", false);
                CommonToolPageManager.Instance.CloseCurrentPage("NewWeaponUpGrade");
            });
            tiplist.Add("商城", () =>
            {
                AllPageManager.Instance.ChangePageWithButtonClick("Shop_Page", false);
                CommonToolPageManager.Instance.CloseCurrentPage("NewWeaponUpGrade");
            });
            UICommonPageData.CommonWarmmingActionList(tiplist, "枪械经验卡不足，可前往以下途径获取：");
            return;
        }

        // Registered before the request so Action_WeaponUpResult can receive the response. A
        // synchronous failure unregisters it at once; otherwise it stays until the response
        // handler removes it.
        NetSupplement.RegisterHandler("OnWeaponUpgradeResponse", Action_WeaponUpResult);

        // Takes the pre-upgrade model, level and exp before the request changes them.
        WeaponModel.GetInstance().SetOldWeaponMode(playerWeaponModel);
        oldWeaponLevel = playerWeaponModel.Level;
        UpLevelBeforeExp = playerWeaponModel.ExpValue;
        ResultActionModel result = PlayerWeaponBll.UpgradeWeaponLevel(UICommonPageData.Instance.OnfocusWeapon_Id, usePlayerWeaponIdList, costWeaponExpCard);

        if (!result.IsSuccess)
        {
            ShowPageTip.GetInstance().ShowSimpleErrorTip(result.ErrorMsg);
            NetSupplement.UnregisterHandler("OnWeaponUpgradeResponse", Action_WeaponUpResult);
            return;
        }
    }


    /// <summary>
    /// 一键升满，获取枪械载入的最高等级，获取使用物品中最大的能提升的枪械等级进行升级
    /// </summary>
    public void OnClick_UpFullgradeWeaponLevel()
    {
        // Works out the level reachable with the selected materials and keeps it in newLevel for
        // analytics. The cards actually spent come from OnKeyAddWeaponExpCard; a null result
        // passes a null dictionary to the upgrade.
        int usedExpValue=PlayerWeaponBll.GetWeaponUpgradeLevelUseMatExp(usePlayerWeaponIdList, useWeaponExpCardDic);
        ResultActionDataModel<int> upgradelevel = PlayerWeaponBll.GetWeaponCanUpgradeToLevel(weaponid, usedExpValue);
        ResultActionDataModel<OnKeyAddWeaponExpCardResultModel> expCardList = new ResultActionDataModel<OnKeyAddWeaponExpCardResultModel>();
       
        expCardList = PlayerWeaponBll.OnKeyAddWeaponExpCard(weaponid);

        newLevel = upgradelevel.ResultData;
        if (expCardList.ResultData == null)
        {
            OnClick_UpgradeWeaponLevel(null);
        }
        else {
            OnClick_UpgradeWeaponLevel(expCardList.ResultData.UsedExpCardDic);
        }
        
    }

    void Action_WeaponUpResult(object result)
    {
        NetSupplement.UnregisterHandler("OnWeaponUpgradeResponse", Action_WeaponUpResult);
        // The response payload must be a boxed bool, or the cast throws InvalidCastException.
        bool success = (bool)result;
        if (success)
        {
            HandlerUpgrade();
        }
        else
        {
            SuspendControl.Instance.SystemError();
        }
    }

    public void HandlerUpgrade()
    {

        UICommonPageData.Instance.ClearChooseGoodList();

        PlayerWeaponModel playerWeapon = PlayerWeaponBll.GetPlayerWeaponInfo(UICommonPageData.Instance.OnfocusWeapon_Id);

        // For example, a weapon that goes from level 5 to 7 gives AddLevel 2; the animation then
        // uses this value.
        UICommonPageData.Instance.AddLevel = playerWeapon.Level - oldWeaponLevel;

        //GA Record
        if (UICommonPageData.Instance.AddLevel >= 1)
        {
            // The reason uses playerWeaponModel, loaded by the last InitData, for the starting
            // level. It is set only around RecordIncrment and cleared afterwards, so later records
            // don't carry it.
            DataMonitorManager.Instance.Reson = string.Format("pve.action.weaponUpgradeLevel.{0}.{1}.{2}", UICommonPageData.Instance.OnfocusWeapon_Id, playerWeaponModel.Level, newLevel);
            DataMonitorManager.Instance.RecordIncrment("Pve.weaponUpgradeLevel.softMoneyCost", this.moneyCost);
            DataMonitorManager.Instance.Reson = string.Empty;
            DataMonitorManager.Instance.RecordWeaponUpdate(1, (int)playerWeapon.PlayerWeaponId, playerWeapon.WeaonBaseInfo.Name, playerWeapon.Level, (int)playerWeapon.StarLevel, (int)playerWeapon.Quality);
            DataMonitorManager.Instance.RecordGoldPurchase("武器", string.Format("{0}升级", playerWeapon.WeaonBaseInfo.Name), moneyCost, 1, string.Format("枪械 {0} 升级界面", playerWeapon.WeaonBaseInfo.Name));
            DataMonitorManager.Instance.RecordWeaponUpdatePurchase(playerWeapon.WeaonBaseInfo.Name, moneyCost);
            // Records ids 12, 13 and 14 with whatever count the dictionary currently holds; any
            // other key is skipped.
            foreach (int cardNum in useWeaponExpCardDic.Keys)
			{
				if (cardNum == 12)
				{
					DataMonitorManager.Instance.RecordConsume("消耗品：枪械经验卡（小）", useWeaponExpCardDic[cardNum], string.Format("枪械 {0} 升级界面", playerWeapon.WeaonBaseInfo.Name));
				}
				if (cardNum == 13)
				{
					DataMonitorManager.Instance.RecordConsume("消耗品：枪械经验卡（中）", useWeaponExpCardDic[cardNum], string.Format("枪械 {0} 升级界面", playerWeapon.WeaonBaseInfo.Name));
				}
				if (cardNum == 14)
				{
					DataMonitorManager.Instance.RecordConsume("消耗品：枪械经验卡（大）", useWeaponExpCardDic[cardNum], string.Format("枪械 {0} 升级界面", playerWeapon.WeaonBaseInfo.Name));
				}
			}
        }
		// Subscribers are notified before the level-up animation starts.
		if (WillbeUp != null) {
			WillbeUp();
		}
        StartUpLevelEffect(playerWeapon);
    }

    //获取材料信息
    void GetExp()
    {
        // Fixed at three slots, consumable ids 12, 13 and 14 in order.
        for (int i = 0; i < 3; i++)
        {
            ConsumeModel model = ConsumeBll.Instance.GetConsumeInfo(12 + i);
            Parameters Params = new Parameters();    //控件数据集合
            Params.PutClass("Consume", model);
            ExpCardList[i].InitDate(Params);
            PlayerConsumeModel model2 = PlayerConsumeBll.GetPlayerConsumeModel(12 + i);
            // Only owned cards go into the dictionary; a card that isn't owned shows 0 and has no
            // entry.
            if (model2 != null)
            {
                text_cardNum[i].text = model2.Number.ToString();
                useWeaponExpCardDic.Add(12 + i, model2.Number);
            }
            else
            {
                text_cardNum[i].text = 0 + string.Empty;

            }

        }
    }


    #endregion

    /// <summary>
    /// Picks cards greedily for one level, smallest id first. leftExpValue starts as the exp still
    /// missing. Whenever card 12+i is in the dictionary, one is taken from it and its ExpVal is
    /// subtracted. Then i-- retries the same id until it runs out. The loop stops once leftExpValue
    /// drops below 0 (exactly 0 keeps taking cards). For example, with 650 missing, three 100-exp
    /// cards and two 500-exp cards, it picks all three small cards and one large card, giving
    /// {12:3, 13:1}.
    /// </summary>
    public void OnClick_UpgradeOneWeaponLevel() {
        Dictionary<int, int> costWeaponExpCard = new Dictionary<int, int>();
        int leftExpValue = PlayerWeaponBll.GetWeaponLevelExpVal(weaponid) - playerWeaponModel.ExpValue;
        for (int i = 0; i < 3; i++)
        {
            if (leftExpValue < 0)
            {
                OnClick_UpgradeWeaponLevel(costWeaponExpCard);
                return;
            }
            if (useWeaponExpCardDic.ContainsKey(i + 12))
            {
                // Picked cards leave the in-memory counts, so a second click without InitData
                // continues from what is left.
                if (useWeaponExpCardDic[i + 12] == 1)
                {
                    useWeaponExpCardDic.Remove(i + 12);
                }
                else
                {
                    useWeaponExpCardDic[i + 12]--;
                }
                if (PlayerConsumeBll.GetPlayerConsumeModel(i + 12) != null)
                {
                    // The card's properties must contain ExpVal, or the dictionary lookup throws.
                    leftExpValue -= PlayerConsumeBll.GetPlayerConsumeModel(i + 12).ConsumeBaseInfo.PropDic[ConsumePropTypeEnum.ExpVal];
                }
                if (costWeaponExpCard.ContainsKey(i + 12))
                {
                    costWeaponExpCard[i + 12]++;
                }
                else {
                    costWeaponExpCard.Add(i + 12, 1);
                }
                i--;
            }
        }
        // Runs when all three ids are exhausted before the need is met; the upgrade is sent with
        // whatever was collected.
        OnClick_UpgradeWeaponLevel(costWeaponExpCard); 
    }
    /// <summary>
    /// 枪械提升品阶的Button Event
    /// </summary>
    public void OnClick_UpWeaponStarQuality()
    {

    }
    /// <summary>
    /// 枪械回收
    /// </summary>
    public void OnClick_WeaponSold()
    {
        // The checks run in this order: a weapon in use is rejected first, then a timed weapon,
        // and only then does the sell page open.
        if ((int)playerWeaponModel.UserType != (int)EnumPlayerWeaponUserType.NotUse)
        {
            CommonToolPageManager.Instance.Current_Tips = "不能出售已装备的枪械";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            return;
        }

        if(playerWeaponModel.UseOverTime.HasValue){
            CommonToolPageManager.Instance.Current_Tips = "限时武器不可出售";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            return;
        }

        CommonToolPageManager.Instance.OpenToolPageWithName("WeaponSoldPage", true);
    }


    /// <summary>
    /// 枪械设置
    /// </summary>
    public void OnClick_WeaponSetting()
    {
        // The settings page reads the weapon from CurrentCompare_WeaponId, so the focused id is
        // copied there first.
        UICommonPageData.Instance.CurrentCompare_WeaponId = UICommonPageData.Instance.OnfocusWeapon_Id;
        CommonToolPageManager.Instance.OpenToolPageWithName("WeaponSettingPage", true);
    }

    /// <summary>
    /// 枪支配件升级部分
    /// </summary>
    public void OnValueChange_WeaponPart()
    {
        // Part id 0 is set before the part upgrade page opens.
        UICommonPageData.Instance.OnfocusWeapon_PartId = 0;
        CommonToolPageManager.Instance.OpenToolPageWithName("WeaponPartUpgradePage", true);
    }

    /// <summary>
    /// 更换枪械
    /// </summary>
    public void OnClick_GoToWeaponChoosePage()
    {
        UICommonPageData.Instance.OnfocusStorageChoose_Type = UICommonPageData.StorageChooseType.Weapon;
        UICommonPageData.Instance.CurrentCompare_WeaponId = playerWeaponModel.PlayerWeaponId;
        UICommonPageData.Instance.CurrentChoose_WeaponId = 0;

        // Deactivating also refreshes the team page before switching to the storage chooser.
        SetPageDeactive();
        AllPageManager.Instance.ChangePageWithButtonClick("StorageChoose_Page", false);
    }

    ///判断是否枪械升级需要红点
    public void InitRedPointData(PlayerWeaponModel playerWeaponModel)
    {
        // When no red-point object is assigned the check is skipped; otherwise SetActive is called
        // only when the state changes.
        if (UpCompenentRedPoint == null)
        {
            return;
        }
        bool isRedPointActive = false;
        isRedPointActive = RedPointControl.Instance.CheckWeaponComponent(playerWeaponModel);
        if (isRedPointActive != UpCompenentRedPoint.activeSelf)
        {
            UpCompenentRedPoint.SetActive(isRedPointActive);
        }

    }
    /// <summary>
    /// 根据枪械的使用状态的不同，进行按钮和文字的状态控制
    /// </summary>
    /// <param name="playerWeaponModel"></param>
    public void InitButton(PlayerWeaponModel playerWeaponModel)
    {
        // All four buttons are made visible first and then hidden by rule: an unused weapon hides
        // change, an equipped one hides sell, and a timed weapon also hides sell, the full-grade
        // panel and both upgrade buttons. A missing reference is skipped.
        if (bManager.changeButton && bManager.changeButton.activeSelf == false)
        {
            bManager.changeButton.SetActive(true);
        }

        if (bManager.sellButton && bManager.sellButton.activeSelf == false)
        {
            bManager.sellButton.SetActive(true);
        }
        if (bManager.UpGradeButton && bManager.UpGradeButton.activeSelf == false)
        {
            bManager.UpGradeButton.SetActive(true);
        }
        if (UpGradeStarButton && UpGradeStarButton.activeSelf == false)
        {
            UpGradeStarButton.SetActive(true);
        }

        UICommonUtils.SetLimitTime(bManager.UseTime, playerWeaponModel);

        if ((int)playerWeaponModel.UserType == (int)EnumPlayerWeaponUserType.NotUse)
        {
            if (bManager.changeButton)
                bManager.changeButton.SetActive(false);
        }
        else
        {
            if (bManager.sellButton)
                bManager.sellButton.SetActive(false);
        }

        if (playerWeaponModel.UseOverTime.HasValue)
        {
            if (bManager.sellButton)
                bManager.sellButton.SetActive(false);

            if (fullGradeDeActive)
                fullGradeDeActive.SetActive(false);


            if (bManager.UpGradeButton)
                bManager.UpGradeButton.SetActive(false);

            if (UpGradeStarButton)
                UpGradeStarButton.SetActive(false);
        }


    }

    public delegate void ShowUpStarUI();  //用于通知刷新角色等级

    /// <summary>
    /// Animation state. sliderValue is the bar fill being drawn, nowSliderValue the final fill,
    /// addLevel the level-ups still to play and LSLevel the level shown on screen.
    /// </summary>
    float sliderValue;
    int addLevel;
    int LSLevel;
    float nowSliderValue;
    bool IsUpLevel = false;
    void StartUpLevelEffect(PlayerWeaponModel model)
    {
        addLevel = UICommonPageData.Instance.AddLevel;
        sliderValue = myRoleCurrentInfoItem.uiWeaponBasicInfoItem.Slider_Exp.value;
        // The cast to float avoids integer division; for example, 300 exp against 1000 needed
        // gives a target fill of 0.3.
        nowSliderValue = (float)playerWeaponModel.ExpValue / PlayerWeaponBll.GetWeaponLevelExpVal(model.PlayerWeaponId);
        IsUpLevel = true;
        // The level label must hold a plain integer, or int.Parse throws FormatException.
        LSLevel = int.Parse(myRoleCurrentInfoItem.uiWeaponBasicInfoItem.Text_Level.text);
        effectcontrol.StartPlayParticle();
    }

    void EffectEnd()
    {
        // The success popup opens only when the shared CurrLevel and AddLevel values differ.
        if (UICommonPageData.Instance.CurrLevel != UICommonPageData.Instance.AddLevel)
        {
            CommonToolPageManager.Instance.ThisUpgradeSuccessType = CommonToolPageManager.UpgradeSuccessType.WeaponUpgrade;
            CommonToolPageManager.Instance.OpenToolPageWithName("UpgradeSuccessPage", true);
        }
    }

    public void OnClick_StopUpLevelEffect()
    {
        // With addLevel at 0 and the bar at its target, the next Update finishes the animation.
        addLevel = 0;
        sliderValue = nowSliderValue;
    }

    /// <summary>
    /// The bar fills at one full bar per second. Each time it passes 1 it wraps, one level-up is
    /// used and the shown level rises. Once no level-ups remain the bar is clamped to the target.
    /// For example, AddLevel 2, a start of 0.6 and a target of 0.3 take 0.4 s, then 1 s, then 0.3
    /// s, 1.7 s in all.
    /// </summary>
    void Update()
    {
        if (IsUpLevel)
        {
            if (addLevel <= 0 && sliderValue >= nowSliderValue)
            {
                IsUpLevel = false;
                sliderValue = 0;
                nowSliderValue = 0;
                // The animation ends by reloading the page from the current data and scheduling
                // EffectEnd half a second later; Invoke finds the method by its name string.
                InitData();
                effectcontrol.StopPlayParticle();
                this.Invoke("EffectEnd", 0.5f);
                return;
            }
            else
            {
                sliderValue += Time.deltaTime;
                if (sliderValue >= 1)
                {
                    sliderValue -= 1;
                    addLevel -= 1;
                    LSLevel += 1;
                    myRoleCurrentInfoItem.uiWeaponBasicInfoItem.Text_Level.text = LSLevel.ToString();
                }

                if (addLevel <= 0)
                {
                    myRoleCurrentInfoItem.uiWeaponBasicInfoItem.Slider_Exp.value = sliderValue >= nowSliderValue ? nowSliderValue : sliderValue;
                }
                else
                {
                    myRoleCurrentInfoItem.uiWeaponBasicInfoItem.Slider_Exp.value = sliderValue;
                }
            }

        }
    }
}
