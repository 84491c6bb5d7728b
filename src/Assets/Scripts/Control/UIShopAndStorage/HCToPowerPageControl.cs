/*
 * Shows the confirmation page for spending diamonds on power. InitData reads the player's VIP
 * level and today's purchase count, asks SimpleDataConfigBll for the cost and amount of the next
 * purchase and for the daily limit, and shows them. Confirming registers a BuyPower response
 * handler and calls PlayerGameDataInfoBll.BuyBattery. It then records analytics on success or
 * shows a warning for known error codes, and closes. BuyPowerResult reports the outcome to the
 * player later.
 */
using MelvaLio.Bll;
using MelvaLio.Model;
using UnityEngine.UI;
using UnityEngine;
using MelvaLio.Scripts.NetScript;
using MelvaLio.Game.DataAnalytics;
using MelvaLio.Base.Utils;

public class HCToPowerPageControl : BasicPageControl
{
    [System.Serializable]
    public class UIHCToPowerPageControl
    {
        public Text Text_Exchange_Value;
        public Text Text_Exchange_Count;
    }

    /// <summary>
    /// UseHardMoney is filled by InitData and reused by the confirm and result handlers, so
    /// analytics record the same cost the player was shown.
    /// </summary>
    public HCToPowerPageControl.UIHCToPowerPageControl uiHCToPowerPageControl;
    //消耗的钻石
    private int UseHardMoney;

    //兑换体力值
    private int BuyBatteryVal;
    
    //最大兑换次数
    private int CanBuyBatteryCount;

    /// <summary>
    /// 覆写显示页面
    /// </summary>
    public override void SetPageActive()
    {
        // Values are recomputed on every open, so the text reflects purchases made since the last
        // open.
        InitData();
        base.SetPageActive();
    }

    /// <summary>
    /// 覆写关闭页面
    /// </summary>
    public override void SetPageDeactive()
    {
        base.SetPageDeactive();
    }

    /// <summary>
    /// 初始化信息
    /// </summary>
    private void InitData()
    {
        // Cost and amount are looked up for BatteryBuyCount + 1, the purchase about to be made.
        // With 2 buys today, they come from tier 3.
        UseHardMoney = Singleton<SimpleDataConfigBll>.Instance.GetPlayerExchangeBatteryDiamondCost(PlayerGameDataInfoBll.GetPlayerInfo().UserVIPLevel, PlayerGameDataInfoBll.GetPlayerInfo().BatteryBuyCount + 1);
        BuyBatteryVal = Singleton<SimpleDataConfigBll>.Instance.GetPlayerExchangeBatteryVal(PlayerGameDataInfoBll.GetPlayerInfo().UserVIPLevel, PlayerGameDataInfoBll.GetPlayerInfo().BatteryBuyCount + 1);
        // Remaining buys are the VIP level's daily allowance minus the buys made so far. For
        // example, 6 allowed and 2 used shows 4.
        CanBuyBatteryCount = Singleton<SimpleDataConfigBll>.Instance.GetPlayerCanExchangeBatteryNum(PlayerGameDataInfoBll.GetPlayerInfo().UserVIPLevel) - PlayerGameDataInfoBll.GetPlayerInfo().BatteryBuyCount;
        if (uiHCToPowerPageControl.Text_Exchange_Value)
        {
            uiHCToPowerPageControl.Text_Exchange_Value.text =
                string.Format("是否花费{0}钻石购买{1}点体力？", UseHardMoney, BuyBatteryVal);
        }

        if (uiHCToPowerPageControl.Text_Exchange_Count)
        {
            uiHCToPowerPageControl.Text_Exchange_Count.text =
                string.Format("今日还可购买{0}次", CanBuyBatteryCount);
        }

    }


    //===========按钮回调============//
    /// <summary>
    /// 关闭自身
    /// </summary>
    public void OnClick_CloseItself()
    {
        CommonToolPageManager.Instance.CloseCurrentPage("HCToPowerPage");
        CommonToolPageManager.Instance.CurrentPageName = string.Empty;
    }

    private void Test(object oldData, DataMonitor nowData, string reson)
    {

    }

    /// <summary>
    /// 按钮回调 购买体力
    /// </summary>
    public void OnClick_BuyPower_Confirm()
    {
        // Registered before BuyBattery. The three known error branches unregister it, while
        // success and other failures leave it for BuyPowerResult, which unregisters itself.
        NetSupplement.RegisterHandler("BuyPower", new ResponseHandlerDelegate(BuyPowerResult));
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        ResultActionModel result = new ResultActionModel();
        //兑换体力
        result = PlayerGameDataInfoBll.BuyBattery();
        // The analytics reason is set only for the two increment records below and is cleared
        // right after.
        if (result.IsSuccess)
        {
            //进行钻石统计
            Singleton<DataMonitorManager>.Instance.Reson = "pve.buyBattery";
            Singleton<DataMonitorManager>.Instance.RecordIncrment("Pve.BuyBattery.num", 1);
            Singleton<DataMonitorManager>.Instance.RecordIncrment("Pve.BuyBattery.cost", UseHardMoney);
            Singleton<DataMonitorManager>.Instance.Reson = string.Empty;
        }
        else if (result.ErrorCode == 12002)
        {
            NetSupplement.UnregisterHandler("BuyPower", new ResponseHandlerDelegate(BuyPowerResult));
            CommonToolPageManager.Instance.Current_Tips = "钻石不足,请充值！";
            CommonToolPageManager.Instance.OpenToolPageWithName("HCWarmmingPage", true);
        }
        else if (result.ErrorCode == 11023)
        {
            NetSupplement.UnregisterHandler("BuyPower", new ResponseHandlerDelegate(BuyPowerResult));
            CommonToolPageManager.Instance.Current_Tips = "今日可购买的体力次数已用完，可通过提升VIP特权等级新增加购买次数！";
            CommonToolPageManager.Instance.OpenToolPageWithName("HCWarmmingPage", true);
        }
        else if (result.ErrorCode == 11022)
        {
            NetSupplement.UnregisterHandler("BuyPower", new ResponseHandlerDelegate(BuyPowerResult));
            CommonToolPageManager.Instance.Current_Tips = "体力过多，请先消耗些";
            CommonToolPageManager.Instance.OpenToolPageWithName("CommonWarmmingPage", true);
        }
        // Every path ends here: OnClickClose runs the base deactivation, and SetPageDeactive runs
        // it again.
        OnClickClose();
        SetPageDeactive();
    }

    /// <summary>
    /// 购买完体力
    /// </summary>
    /// <param name="result"></param>
    private void BuyPowerResult(object result)
    {
        // Unregisters itself first so each registration handles one response. The result object is
        // cast to bool, so it must be a boxed bool.
        NetSupplement.UnregisterHandler("BuyPower", new ResponseHandlerDelegate(BuyPowerResult));
        bool Bool = (bool)result;
        if (Bool)
        {
            // On success, BatteryBuyCount is read for analytics as the day's running total of
            // purchases.
            int playerBuyTiliTimes = PlayerGameDataInfoBll.GetPlayerInfo().BatteryBuyCount;

            //玩家今日累计购买体力次数
            Singleton<DataMonitorManager>.Instance.RecordBugZhuanshiCount(playerBuyTiliTimes);
            CommonToolPageManager.Instance.Current_Tips = "购买成功！";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            Singleton<DataMonitorManager>.Instance.RecordJewelPurchase("消耗品", "钻石购买体力", UseHardMoney, 1, "购买体力界面");
            
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = "购买失败！";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }
    }



    /// <summary>
    /// 按钮回调 关闭购买体力
    /// </summary>
    public void OnClickClose()
    {
        base.SetPageDeactive();
    }
    //===========按钮回调============//
}
