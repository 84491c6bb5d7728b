// A consumable of the shop: shown from its store model and bought with the game's buyConsume request.
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Scripts.NetScript;
using MelvaLio.Scripts.NetScript.Connection;

public class ShopGoodConsumptionItem : ShopGoodBasicItem
{
    private ConsumeStoreModel currentStoreConsume;

    public int ConsumeId;

    /// <summary>
    /// The store model is kept for the buy; the display uses the real cost and discount, not a base
    /// price.
    /// </summary>
    public void InitData(ConsumeStoreModel storeConsume)
    {
        currentStoreConsume = storeConsume;
        ConsumeId = storeConsume.ConsumeId;
        base.InitData();
        ConsumeModel consume = storeConsume.ConsumeBaseInfo;
        ShowGood(consume.Name, consume.descript, consume.IconName, storeConsume.ResourceId, storeConsume.RealCost, storeConsume.Discount);
    }

    public void OnClick_Buy()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        // A shortage stops here with the tip shown, and no request is sent.
        if (!CheckMoney(currentStoreConsume.ResourceId, currentStoreConsume.RealCost))
        {
            return;
        }
        // The handler is registered before the request, which asks for one unit.
        NetSupplement.RegisterHandler("BuyShopConsumption", BuyShopConsumptionResult);
        NetMessageHandle.Instance.RequestBuyConsume(ConsumeId, 1);
    }

    /// <summary>
    /// The reply arrives as a boxed bool; on success the real cost is taken from local resources
    /// and one unit is added, and the tip appears either way.
    /// </summary>
    private void BuyShopConsumptionResult(object result)
    {
        NetSupplement.UnregisterHandler("BuyShopConsumption", BuyShopConsumptionResult);
        if ((bool)result)
        {
            PlayerResourceBll.RemovePlayerResource(currentStoreConsume.ResourceId, currentStoreConsume.RealCost);
            PlayerConsumeBll.AddPlayerConsume(ConsumeId, 1);
        }
        CommonToolPageManager.Instance.Current_Tips = (bool)result ? "购买成功" : "购买失败";
        CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
    }
}
