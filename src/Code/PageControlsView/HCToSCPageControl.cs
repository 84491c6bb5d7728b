/*
 * Lets the player spend diamonds for gold a capped number of times, where the cap is read from the
 * VIP level. OnLoad installs Action_ChangeMoney as the buy-result callback on
 * PlayerGameDataInfoBll. Each activation hides the success panel and then refreshes the count,
 * price and gold labels. A confirm click locks CanBuy and requests the purchase. CanBuy is
 * unlocked either by a local failure branch or by the callback. On success the callback shows the
 * result, records analytics and mission progress, and then either closes with a limit tip or
 * refreshes the labels.
 */
using System;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Base.Utils;
using MelvaLio.Game;
using MelvaLio.Game.DataAnalytics;
using MelvaLio.Bll;
using MelvaLio.Model;

public class HCToSCPageControl : BasicPageControl
{

    /// <summary>
    /// Inspector-wired references; most uses test a reference before touching it, so a missing one
    /// just skips that label or effect.
    /// </summary>
    [Serializable]
    public class UIHCToSCPageControl
    {
        //当前已兑换金币次数
        public Text Text_ExchangeCount;
        //需要钻石的价格
        public Text Text_HardCashValue;
        //即将兑换的现金数额
        public Text Text_SoftCashValue;

        /// <summary>
        /// Hidden by ResumeData on every activation and shown again only after a successful
        /// purchase.
        /// </summary>
        public GameObject SuccessObj;
        public GetMoneyAnimation SuccessAni;
        /// <summary>
        /// Receives PlayerGameDataInfoBll.totalMoney once a purchase succeeds.
        /// </summary>
        public Text Text_EndSoftCashValue;
    }

    public UIHCToSCPageControl uiHCToSCPageControl;

    //当前已兑换金币次数
    int exchangeCount = 0;
    //对应VIP等级可以兑换的次数
    int maxExchangeCount = 0;

    //只有buy返回之后才能点击购买按钮
    bool CanBuy = true; 

    void Awake()
    {
    }

    public override void OnLoad()
    {
        // Plain assignment replaces any handler set earlier instead of adding to it.
        PlayerGameDataInfoBll.OnBuyDiamondAction = Action_ChangeMoney;
        base.OnLoad();
    }

    public override void SetPageActive()
    {
        // Runs before InitData so a success panel left open by the last purchase is hidden before
        // fresh values appear.
        ResumeData();
        InitData();

        base.SetPageActive();
    }

    public override void SetPageDeactive()
    {
        base.SetPageDeactive();
    }

    void InitData()
    {
        exchangeCount = PlayerGameDataInfoBll.GetPlayerInfo().ExchangeMoneyNum;
        // The VIP effect is a float truncated to int, e.g. 5.0 gives a cap of 5.
        maxExchangeCount = (int)Singleton<VIPManager>.Instance.GetVIPEffectFloatByLevel(VIPConfigEnum.bugGoldNum, Singleton<PlayerData>.Instance.UserVipLevel);

        // exchangeCount + 1 selects the config row of the next purchase: after 2 purchases, row 3
        // supplies the price.
        ChangeSoftMoneyConfigModel configModel = Singleton<ChangeSoftMoneyBll>.Instance.GetExchangeSoftMoneyModel(exchangeCount + 1);

        if (uiHCToSCPageControl.Text_ExchangeCount)
        {
            // Shows remaining over maximum, e.g. cap 5 with 2 used reads 3/5.
            uiHCToSCPageControl.Text_ExchangeCount.text = string.Format(" (今日可购买金币的次数{0}/{1})", maxExchangeCount - exchangeCount, maxExchangeCount);
        }

        if (uiHCToSCPageControl.Text_HardCashValue)
        {
            uiHCToSCPageControl.Text_HardCashValue.text = configModel.diamondCost.ToString();
        }

        if (uiHCToSCPageControl.Text_SoftCashValue)
        {
            // Gold amount comes from the player level and the current exchangeCount, while the
            // price lookup above uses exchangeCount + 1.
            uiHCToSCPageControl.Text_SoftCashValue.text = Singleton<ChangeSoftMoneyBll>.Instance.GetSoftMoneyNum(Singleton<PlayerData>.Instance.BaseData.UserLevel, exchangeCount).ToString();
        }
    }

    void ResumeData()
    {
        if(uiHCToSCPageControl.SuccessObj)
        {
            uiHCToSCPageControl.SuccessObj.SetActive(false);
        }
    }

    public void OnClick_CloseItself()
    {
        CommonToolPageManager.Instance.CloseCurrentPage("HCToSCPage");
        // Clears the manager's current page name after closing so no page is recorded as open.
        CommonToolPageManager.Instance.CurrentPageName = string.Empty;
    }

    void Test(object oldData, MelvaLio.Game.DataAnalytics.DataMonitor nowData, string reson)
    {
    }
    /// <summary>
    /// 通告选定兑换的编号
    /// </summary>
    public void OnClick_BuySoftMoney_Confirm()
    {
        // Repeated taps are ignored while a purchase is still awaiting its result.
        if (CanBuy == false)
        {
            return;
        }

        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        // The lock is taken before the request; the failure branches below or Action_ChangeMoney
        // release it.
        CanBuy = false;

        ResultActionModel result = new ResultActionModel();

        ChangeSoftMoneyConfigModel configModel = Singleton<ChangeSoftMoneyBll>.Instance.GetExchangeSoftMoneyModel(exchangeCount + 1);

        if (configModel == null)
        {
            return;
        }

        // On success nothing more happens here and CanBuy stays false until Action_ChangeMoney
        // runs.
        result = PlayerGameDataInfoBll.BuySoftMoney();

        

        if (result.IsSuccess)
        {

        }
        else
        {
            if (result.ErrorCode == (int)StateCodeEnum.BuySoftMoneyError_DiamondNotEnough)
            {
                // The tip is set before opening HCWarmmingPage because that page reads
                // Current_Tips when it activates.
                CommonToolPageManager.Instance.Current_Tips = "您的钻石数量不足,无法购买";
                CommonToolPageManager.Instance.OpenToolPageWithName("HCWarmmingPage", true);
                this.OnClick_CloseItself();

                CanBuy = true;
                return;
            }
            else if (result.ErrorCode == (int)StateCodeEnum.BuySoftMoneyError_ExchangeCountNotEnough)
            {
                // Same tip-then-open order as above, followed by closing this page and unlocking
                // the button.
                CommonToolPageManager.Instance.Current_Tips = "今日可购买的金币次数已用完，可通过提升VIP特权等级新增加购买次数";
                CommonToolPageManager.Instance.OpenToolPageWithName("HCWarmmingPage", true);
                this.OnClick_CloseItself();

                CanBuy = true;
                return;
            }
        }
    }

    /// <summary>
    /// Buy-result callback: the payload is read as an SFSObject holding a "success" flag, and
    /// CanBuy is reset first whatever the outcome.
    /// </summary>
    void Action_ChangeMoney(object obj)
    {
        CanBuy = true;
        bool isSuccess = (obj as SFSObject).GetBool("success");

        if (isSuccess)
        {
   
            if (uiHCToSCPageControl.SuccessObj)
            {
                uiHCToSCPageControl.SuccessObj.gameObject.SetActive(true);
            }

            if (uiHCToSCPageControl.Text_EndSoftCashValue)
            {
                uiHCToSCPageControl.Text_EndSoftCashValue.text = PlayerGameDataInfoBll.totalMoney.ToString();
            }

            // Analytics, mission progress and the limit check all sit inside this check, so they
            // run only when SuccessAni is assigned.
            if (uiHCToSCPageControl.SuccessAni)
            {
                uiHCToSCPageControl.SuccessAni.PlayAnimation();

                // Reson is set just before the two increments and cleared right after, scoping it
                // to those records.
                DataMonitorManager.Instance.Reson = "pve.buySoftMoney";
                DataMonitorManager.Instance.RecordIncrment("Pve.buySoftMoney.num", 1);
                DataMonitorManager.Instance.RecordIncrment("Pve.buySoftMoney.totalSoftMoney", PlayerGameDataInfoBll.totalMoney);
                DataMonitorManager.Instance.Reson = string.Empty;

                // The diamond price is parsed back from the label that InitData filled with
                // diamondCost.
                DataMonitorManager.Instance.RecordJewelPurchase("消耗品", "钻石购买金币",  int.Parse(uiHCToSCPageControl.Text_HardCashValue.text), 1, "购买金币界面");

                // exchangeCount still holds the count from before this purchase, so + 1 counts the
                // purchase just made.
                DataMonitorManager.Instance.RecordBugGoldCount(exchangeCount + 1);
                //购买次数成就
                bool iscomplete = Singleton<PlayerMissionBll>.Instance.MissionComplete(MissionCompleteEnum.BuyGoldCount);

                // The mission page is re-initialised only when it is the page currently shown.
                if (iscomplete && AllPageManager.Instance.currentPageName.Equals("Mission_Page"))
                {
                    AllPageManager.Instance.GetPageControl<MissionPageControl>("Mission_Page").InitData();
                }

                // Re-reads the updated ExchangeMoneyNum against the VIP cap, e.g. 5 >= 5.0 closes
                // the page with the limit tip; otherwise InitData refreshes the labels for the
                // next purchase.
                if (PlayerGameDataInfoBll.GetPlayerInfo().ExchangeMoneyNum >= VIPManager.Instance.GetVIPEffectFloatByLevel(VIPConfigEnum.bugGoldNum, PlayerGameDataInfoBll.GetPlayerInfo().UserVIPLevel))
                {
                    CommonToolPageManager.Instance.Current_Tips = "今日可购买的金币次数已用完，可通过提升VIP特权等级新增加购买次数";
                    CommonToolPageManager.Instance.OpenToolPageWithName("HCWarmmingPage", true);
                    this.OnClick_CloseItself();

                    return;
                }

                InitData();
            }
        }
    }

    
}
