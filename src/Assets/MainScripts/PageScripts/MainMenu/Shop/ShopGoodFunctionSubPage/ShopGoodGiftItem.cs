// A gift package of the shop: shown from its store model and bought with the game's pbgps request.
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Scripts.NetScript;
using MelvaLio.Scripts.NetScript.Connection;

public class ShopGoodGiftItem : ShopGoodBasicItem
{
    private GiftPackageStoreModel currentStoreGift;

    public int GiftId;

    /// <summary>
    /// Purchases this period: starts at the store's PlayerBuyNum and grows by one with each
    /// successful buy.
    /// </summary>
    private int buyNumber;

    public void InitData(GiftPackageStoreModel storeGift)
    {
        currentStoreGift = storeGift;
        GiftId = storeGift.GiftId;
        buyNumber = storeGift.PlayerBuyNum;
        base.InitData();
        // Gifts show no description and a discount of 1, priced at Price.
        ShowGood(storeGift.GiftName, string.Empty, storeGift.iconName, storeGift.ResourceId, storeGift.Price, 1);
        UpdateCountLimit();
    }

    public override void UpdateData()
    {
        buyNumber++;
        UpdateCountLimit();
    }

    private void UpdateCountLimit()
    {
        // A PrePeriodCanBuyNum of 0 means no limit; otherwise the good hides once purchases reach
        // it. E.g. limit 3 with 2 bought shows "1/3次", and the next buy makes 3 and hides it.
        gameObject.SetActive(currentStoreGift.PrePeriodCanBuyNum == 0 || buyNumber < currentStoreGift.PrePeriodCanBuyNum);
        if (uiShopGoodBasicItem.Text_ByTimerRate)
        {
            uiShopGoodBasicItem.Text_ByTimerRate.text = currentStoreGift.PrePeriodCanBuyNum == 0 ? "无限制"
                : string.Format("{0}/{1}次", currentStoreGift.PrePeriodCanBuyNum - buyNumber, currentStoreGift.PrePeriodCanBuyNum);
        }
    }

    public void OnClick_Buy()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        // The check and the local deduction both use Price, matching the displayed price.
        if (!CheckMoney(currentStoreGift.ResourceId, currentStoreGift.Price))
        {
            return;
        }
        NetSupplement.RegisterHandler("BuyShopGift", BuyShopGiftResult);
        NetMessageHandle.Instance.RequestPlayerBuyGiftPackage(GiftId);
    }

    private void BuyShopGiftResult(object result)
    {
        NetSupplement.UnregisterHandler("BuyShopGift", BuyShopGiftResult);
        // On success the price is taken locally, each material goes to storage as an item of its
        // type, id and count, and the purchase is counted.
        if ((bool)result)
        {
            PlayerResourceBll.RemovePlayerResource(currentStoreGift.ResourceId, currentStoreGift.Price);
            foreach (ShopGiftPackageMatModel mat in currentStoreGift.MatList)
            {
                PlayerData.Instance.AddItemToStorage(new CommonItemModel((int)mat.MaterialType, mat.MaterialId, mat.MaterialNum));
            }
            UpdateData();
        }
        CommonToolPageManager.Instance.Current_Tips = (bool)result ? "购买成功" : "购买失败";
        CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
    }
}
