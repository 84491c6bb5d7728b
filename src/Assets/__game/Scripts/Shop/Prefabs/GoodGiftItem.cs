/// <summary>
/// 商店礼包UI管理脚本
/// </summary>
public class GoodGiftItem : ShopGoodBasicItem
{
    
}
