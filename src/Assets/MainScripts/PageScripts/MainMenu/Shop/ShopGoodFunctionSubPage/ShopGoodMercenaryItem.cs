// A mercenary of the shop: shown from its store model and hired with the game's buyEmploy request.
using MelvaLio.Model;
using MelvaLio.Scripts.NetScript;
using MelvaLio.Scripts.NetScript.Connection;

public class ShopGoodMercenaryItem : ShopGoodBasicItem
{
    private EmployeeStoreModel currentStoreEmployee;

    public int MercenaryId;

    private int buyNumber;

    public void InitData(EmployeeStoreModel storeEmployee)
    {
        currentStoreEmployee = storeEmployee;
        MercenaryId = storeEmployee.EmployeeId;
        // Starts from the store's PlayerBuyNum and grows by one with each successful hire.
        buyNumber = storeEmployee.PlayerBuyNum;
        base.InitData();
        EmployeePropModel employee = storeEmployee.EmployeeBaseInfo;
        ShowGood(employee.EmployeeName, employee.Descript, employee.Image, storeEmployee.ResourceId, storeEmployee.RealCost, storeEmployee.Discount);
        UpdateCountLimit();
    }

    public override void UpdateData()
    {
        buyNumber++;
        UpdateCountLimit();
    }

    private void UpdateCountLimit()
    {
        // A PrePeriodCanBuyNum of 0 means no limit; otherwise the good hides once buyNumber
        // reaches it. E.g. limit 2 with 1 hired shows "1/2次", and the next hire hides it.
        gameObject.SetActive(currentStoreEmployee.PrePeriodCanBuyNum == 0 || buyNumber < currentStoreEmployee.PrePeriodCanBuyNum);
        if (uiShopGoodBasicItem.Text_ByTimerRate)
        {
            uiShopGoodBasicItem.Text_ByTimerRate.text = currentStoreEmployee.PrePeriodCanBuyNum == 0 ? "无限制"
                : string.Format("{0}/{1}次", currentStoreEmployee.PrePeriodCanBuyNum - buyNumber, currentStoreEmployee.PrePeriodCanBuyNum);
        }
    }

    public void OnClick_Buy()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        // A shortage stops here with the tip shown, and no request is sent.
        if (!CheckMoney(currentStoreEmployee.ResourceId, currentStoreEmployee.RealCost))
        {
            return;
        }
        // The handler is registered before the request so the reply finds it.
        NetSupplement.RegisterHandler("BuyShopMercenary", BuyShopMercenaryResult);
        NetMessageHandle.Instance.RequestBuyEmploy(MercenaryId);
    }

    /// <summary>
    /// A successful hire only counts the purchase; this handler changes no resources locally, and
    /// the tip appears either way.
    /// </summary>
    private void BuyShopMercenaryResult(object result)
    {
        NetSupplement.UnregisterHandler("BuyShopMercenary", BuyShopMercenaryResult);
        if ((bool)result)
        {
            UpdateData();
        }
        CommonToolPageManager.Instance.Current_Tips = (bool)result ? "购买成功" : "购买失败";
        CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
    }
}
