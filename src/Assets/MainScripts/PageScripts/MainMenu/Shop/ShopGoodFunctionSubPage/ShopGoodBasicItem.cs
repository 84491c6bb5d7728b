// Base of the shop's goods: their common UI, price display, and the money check before a purchase.
using MelvaLio.Bll;
using MelvaLio.Model;

public class ShopGoodBasicItem : GoodBasicItem
{
    public uiShopGoodBasicItem uiShopGoodBasicItem;

    /// <summary>
    /// Each UI field is tested with Unity's object check, so a prefab that leaves one unset just
    /// skips that part; the discount prints as the double's text, e.g. 0.8 as "0.8".
    /// </summary>
    protected void ShowGood(string name, string description, string icon, ResourceTypeEnum resource, int price, double discount)
    {
        if (uiShopGoodBasicItem.Text_Name)
        {
            uiShopGoodBasicItem.Text_Name.text = name;
        }
        if (uiShopGoodBasicItem.Text_Description)
        {
            uiShopGoodBasicItem.Text_Description.text = description;
        }
        if (uiShopGoodBasicItem.Image_Icon)
        {
            uiShopGoodBasicItem.Image_Icon.sprite = UICommonUtils.LoadSprite(icon);
        }
        if (uiShopGoodBasicItem.Image_MoneyTyp)
        {
            uiShopGoodBasicItem.Image_MoneyTyp.sprite = UICommonUtils.GetCostType((int)resource);
        }
        if (uiShopGoodBasicItem.Text_Price)
        {
            uiShopGoodBasicItem.Text_Price.text = price.ToString();
        }
        if (uiShopGoodBasicItem.Text_Discount)
        {
            uiShopGoodBasicItem.Text_Discount.text = discount.ToString();
        }
    }

    // True when the player has the money; otherwise shows the tip and answers false.
    protected bool CheckMoney(ResourceTypeEnum resource, int cost)
    {
        // Having exactly the cost counts as enough: 100 held against a cost of 100 passes.
        if (PlayerResourceBll.GetPlayerResourceByType(resource) >= cost)
        {
            return true;
        }
        // HardMoney picks one tip text and every other resource the other, shown on the common
        // tips page before answering false.
        CommonToolPageManager.Instance.Current_Tips = resource == ResourceTypeEnum.HardMoney ? "钻石不足" : "金币不足";
        CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        return false;
    }
}
