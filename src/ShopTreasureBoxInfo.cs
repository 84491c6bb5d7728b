/*
 * Shows one treasure-box (luck draw) offer: its sale count, price or free-use count, discount, and
 * a countdown to the next free draw. UpdateData stores the model and a cached free flag, sets the
 * labels, and decides whether Update should tick the countdown each frame. When the countdown
 * reaches the next free time, Update raises the shop refresh flag and the red-point callback.
 * OnClick_TreasureBox buys the draw, records analytics for it, and hides the options.
 */
using MelvaLio.Bll;
using MelvaLio.Model;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShopTreasureBoxInfo : MonoBehaviour
{
    [System.Serializable]
    public class UIShopTreasureBoxInfo
    {
        public Text Text_Number;
        public Image Image_Price;
        public Text Text_Price;
        public Text Text_Free;
        public Text Text_Discount;
        public GameObject Obj_Discount;
        public Text Text_TopGoodName;
        public Text Text_FreeTimer;
    }

    public UIShopTreasureBoxInfo uiShopTreasureBoxInfo;

    /// <summary>
    /// The last model passed to UpdateData. Update and the click handler read it, so UpdateData
    /// must run before either one.
    /// </summary>
    private LuckDrawStoreModel storeTreasureBox;

    /// <summary>
    /// Set only by UpdateData when a countdown applies. Update does nothing while it is false.
    /// </summary>
    private bool updateLeftTimer = false;

    public GameObject AllOptions;

    /// <summary>
    /// Cached when UpdateData runs and not rechecked later. It decides the price display, the
    /// countdown, and the price recorded for analytics.
    /// </summary>
    private bool IsFree = false;

    public void UpdateData(LuckDrawStoreModel treasurebox)
    {
        storeTreasureBox = treasurebox;
        IsFree = LuckDrawStoreBll.LuckDrawIsFree(treasurebox);
        // Every UI reference is checked before use, so a panel can leave out any label.
        if (uiShopTreasureBoxInfo.Text_Number)
        {
            uiShopTreasureBoxInfo.Text_Number.text = treasurebox.SaleNum.ToString();
        }
        if (uiShopTreasureBoxInfo.Text_Price)
        {
            // A free draw hides the price text and icon and shows the free-use count instead.
            if (IsFree)
            {
                uiShopTreasureBoxInfo.Text_Price.enabled = false;
            }
            else
            {
                uiShopTreasureBoxInfo.Text_Price.enabled = true;
                uiShopTreasureBoxInfo.Text_Price.text = treasurebox.RealCost.ToString();
            }
        }
        if (uiShopTreasureBoxInfo.Text_Price)
        {
            if (IsFree)
            {
                uiShopTreasureBoxInfo.Image_Price.enabled = false;
            }
            else
            {
                uiShopTreasureBoxInfo.Image_Price.enabled = true;
                uiShopTreasureBoxInfo.Image_Price.sprite = UICommonUtils.GetCostType((int)treasurebox.ResourceId);
            }
        }
        if (uiShopTreasureBoxInfo.Text_Free)
        {
            if (IsFree)
            {
                uiShopTreasureBoxInfo.Text_Free.enabled = true;
                // Shows remaining over total free uses. For example, 3 free uses with 1 bought
                // gives 免费2/3.
                uiShopTreasureBoxInfo.Text_Free.text = string.Format("免费{0}/{1}",
                    treasurebox.PrePeriodFreeNum - treasurebox.PlayerBuyNum, treasurebox.PrePeriodFreeNum);
            }
            else
            {
                uiShopTreasureBoxInfo.Text_Free.enabled = false;
            }
        }

        if (uiShopTreasureBoxInfo.Text_Discount)
        {
            // A Discount of exactly 1 hides the badge. Any other value is shown as Discount times
            // ten with the 折 suffix.
            if (treasurebox.Discount == 1)
            {
                uiShopTreasureBoxInfo.Obj_Discount.SetActive(false);
            }
            else
            {
                uiShopTreasureBoxInfo.Text_Discount.text = string.Format("{0}折", treasurebox.Discount * 10);
                uiShopTreasureBoxInfo.Obj_Discount.SetActive(true);
            }
        }

        if (uiShopTreasureBoxInfo.Text_FreeTimer)
        {
            // Ten-draw types never have a countdown. The early return also skips the free flags
            // below.
            if (treasurebox.LuckDrawType == LuckDrawTypeEnum.Diamond_Ten ||
                treasurebox.LuckDrawType == LuckDrawTypeEnum.SoftMoney_Ten)
            {
                uiShopTreasureBoxInfo.Text_FreeTimer.text = string.Empty;
                updateLeftTimer = false;
                return;
            }

            // The countdown is cleared when the draw is free, or when all free uses are spent for
            // any type except Diamond_One. So Diamond_One is marked free only through IsFree,
            // while SoftMoney_One is also marked free once its free uses are used up.
            if ((storeTreasureBox.PlayerBuyNum >= storeTreasureBox.PrePeriodFreeNum &&
                treasurebox.LuckDrawType != LuckDrawTypeEnum.Diamond_One) ||
                IsFree)
            {
                if (treasurebox.LuckDrawType == LuckDrawTypeEnum.Diamond_One)
                {
                    UICommonPageData.DiamondOneIsFree = true;
                }
                else if (treasurebox.LuckDrawType == LuckDrawTypeEnum.SoftMoney_One)
                {
                    UICommonPageData.SoftMoneyOneIsFree = true;
                }

                uiShopTreasureBoxInfo.Text_FreeTimer.text = string.Empty;
                updateLeftTimer = false;
            }
            else
            {
                // The countdown branch reads NextFreeDrawTime.Value, so it relies on a next free
                // time being set for this box.
                updateLeftTimer = true;
                uiShopTreasureBoxInfo.Text_FreeTimer.text = string.Format("{0}后免费",
                    UICommonUtils.GetLeftTimerByDateTime(storeTreasureBox.NextFreeDrawTime.Value));
                if (treasurebox.LuckDrawType == LuckDrawTypeEnum.Diamond_One)
                {
                    UICommonPageData.DiamondOneIsFree = false;
                }
                else if (treasurebox.LuckDrawType == LuckDrawTypeEnum.SoftMoney_One)
                {
                    UICommonPageData.SoftMoneyOneIsFree = false;
                }
            }
        }
    }

    /// <summary>
    /// Ticks the countdown text each frame while updateLeftTimer is on.
    /// </summary>
    void Update()
    {
        if (!updateLeftTimer)
        {
            return;
        }
        if (IsFree)
        {
            uiShopTreasureBoxInfo.Text_FreeTimer.text = string.Empty;
            updateLeftTimer = false;
        }
        else if (storeTreasureBox.NextFreeDrawTime.HasValue)
        {
            // At timeout, the text is left as it is. Instead, UICommonPageData's
            // IsUpdataShopTreasureBox is set and the red-point callback runs if one is assigned.
            // ShopPageControl.Start assigns UpdateData_TreasureBox to the static
            // IsUpdataShopTreasureBox_Action.
            if (UICommonUtils.IsTimeout(storeTreasureBox.NextFreeDrawTime.Value))
            {
                UICommonPageData.Instance.IsUpdataShopTreasureBox = true;
                if (UICommonPageData.FreshShopRedPoint != null) UICommonPageData.FreshShopRedPoint();
                return;
            }
            uiShopTreasureBoxInfo.Text_FreeTimer.text = string.Format("{0}后免费",
                UICommonUtils.GetLeftTimerByDateTime(storeTreasureBox.NextFreeDrawTime.Value));
        }
    }


    private void TestBuyTreasureNum(object oldData, MelvaLio.Game.DataAnalytics.DataMonitor nowData, string reson)
    {
    }

    private void TestBuyTreasureBoxNum(object oldData, MelvaLio.Game.DataAnalytics.DataMonitor nowData, string reson)
    {
    }

    private void TestBuyTreasureCost(object oldData, MelvaLio.Game.DataAnalytics.DataMonitor nowData, string reson)
    {
    }

    public void OnClick_TreasureBox()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");


        ResultActionModel result = null;

        // When the guide check for 1014 returns false, a Diamond_One click goes through the
        // teaching purchase instead of the normal one.
        if (MelvaLio.Base.Utils.Singleton<TechDataConfigBll>.Instance.GuideIsToggle(1014) == false
            && storeTreasureBox.LuckDrawType == LuckDrawTypeEnum.Diamond_One)
        {
            result = LuckDrawStoreBll.TeachTaskBuyLuckDrawStroeMaterials();
        }
        else
        {
            result = LuckDrawStoreBll.BuyLuckDrawStroeMaterials(storeTreasureBox.LuckDrawType);
        }

        // On failure, the error message is shown in the simple tips page and nothing is recorded,
        // stored or hidden.
        if (!result.IsSuccess)
        {
            CommonToolPageManager.Instance.Current_Tips = result.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            return;
        }

        // After a successful purchase, a network handler is registered and this box becomes the
        // current one in UICommonPageData before analytics are written.
        MelvaLio.Scripts.NetScript.NetSupplement.RegisterHandler("TreasureBox",
            ShopTreasureBoxPageControl.TerasureBoxFalse);
        UICommonPageData.Instance.CurrentStoreTreasureBox = storeTreasureBox;
        //数据中心 购买宝箱的操作
        MelvaLio.Base.Utils.Singleton<MelvaLio.Game.DataAnalytics.DataMonitorManager>.Instance.Reson =
            string.Format("pve.buyTreasureBox.{0}.{1}", storeTreasureBox.SaleMaterialsType,
                storeTreasureBox.SaleMaterialsId);
        // The reason string set just above tags every record until it is cleared at the end. The
        // cost counter adds RealCost even for a free draw.
        MelvaLio.Base.Utils.Singleton<MelvaLio.Game.DataAnalytics.DataMonitorManager>.Instance.RecordIncrment(
            "Pve.buyTreasureBox.num", 1);
        MelvaLio.Base.Utils.Singleton<MelvaLio.Game.DataAnalytics.DataMonitorManager>.Instance.RecordIncrment(
            "Pve.buyTreasureBox.boxNum", storeTreasureBox.SaleNum);
        MelvaLio.Base.Utils.Singleton<MelvaLio.Game.DataAnalytics.DataMonitorManager>.Instance.RecordIncrment(
            string.Format("Pve.buyTreasureBox.cost{0}", storeTreasureBox.LuckDrawType),
            storeTreasureBox.RealCost);
        // The purchase records use a price of 0 for a free draw and RealCost otherwise.
        int price = 0;
        if (!IsFree)
        {
            price = storeTreasureBox.RealCost;
        }
        // Each type picks gold or jewel records with its own label. UnKnow and any other value
        // record nothing.
        switch (storeTreasureBox.LuckDrawType)
        {
            case LuckDrawTypeEnum.UnKnow:
                break;
            case LuckDrawTypeEnum.SoftMoney_One:
                MelvaLio.Base.Utils.Singleton<MelvaLio.Game.DataAnalytics.DataMonitorManager>.Instance.
                    RecordGoldPurchase("抽奖", "金币单抽", price, 1, string.Empty);
                break;
            case LuckDrawTypeEnum.SoftMoney_Ten:
                MelvaLio.Base.Utils.Singleton<MelvaLio.Game.DataAnalytics.DataMonitorManager>.Instance.
                    RecordGoldPurchase("抽奖", "金币十连抽", price, 1, string.Empty);
                break;
            case LuckDrawTypeEnum.Diamond_One:
                MelvaLio.Base.Utils.Singleton<MelvaLio.Game.DataAnalytics.DataMonitorManager>.Instance.
                    RecordJewelPurchase("抽奖", "钻石单抽", price, 1, string.Empty);
                break;
            case LuckDrawTypeEnum.Diamond_Ten:
                MelvaLio.Base.Utils.Singleton<MelvaLio.Game.DataAnalytics.DataMonitorManager>.Instance.
                    RecordJewelPurchase("抽奖", "钻石十连抽", price, 1, string.Empty);
                break;
            default:
                break;
        }
        // Clearing the reason keeps later analytics records from carrying this purchase's tag.
        MelvaLio.Base.Utils.Singleton<MelvaLio.Game.DataAnalytics.DataMonitorManager>.Instance.Reson =
            string.Empty;
        // The options stay hidden until SetOptionActive(true) is called again.
        SetOptionActive(false);
    }

    public void SetOptionActive(bool active)
    {
        if (AllOptions)
        {
            AllOptions.SetActive(active);
        }
    }
}
