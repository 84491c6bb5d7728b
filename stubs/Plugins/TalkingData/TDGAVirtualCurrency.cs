// Stands for TalkingData's TDGAVirtualCurrency analytics: records the charge orders; an order stays unpaid until its success is reported.
using System.Collections.Generic;

/// <summary>
/// Records charges only in the Orders list and sends nothing, unlike TalkingData's SDK, which
/// reports them to its analytics service.
/// </summary>
public static class TDGAVirtualCurrency
{
    public class ChargeOrder
    {
        public string OrderId;
        public string IapId;
        public double CurrencyAmount;
        public string CurrencyType;
        public double VirtualCurrencyAmount;
        public string PaymentType;
        public bool Paid;
    }

    public static readonly List<ChargeOrder> Orders = new List<ChargeOrder>();

    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
        Orders.Add(new ChargeOrder { OrderId = orderId, IapId = iapId, CurrencyAmount = currencyAmount, CurrencyType = currencyType, VirtualCurrencyAmount = virtualCurrencyAmount, PaymentType = paymentType });
    }

    public static void OnChargeSuccess(string orderId)
    {
        ChargeOrder order = Orders.Find(o => o.OrderId == orderId);
        if (order == null)
        {
            order = new ChargeOrder { OrderId = orderId };
            Orders.Add(order);
        }
        order.Paid = true;
    }
}
