/*
 * Holds one weapon store item as read from a server object. It carries the ids, sale type, initial
 * color level, rental days, purchase counts, currency, price and discount. The end time is
 * converted only when it is positive, so ResidueTime stays null for an item with no time limit.
 * RealCost, the property map and fire power are computed on every read, the last two through
 * WeaponBaseInfoBll.
 */
using System.Collections.Generic;
using MelvaLio.Bll.MF;
using MelvaLio.Commom;
using MelvaLio.Model.MF;
using Sfs2X.Entities.Data;

namespace MelvaLio.Model
{
    /// <summary>
    /// 武器商店的一件商品
    /// </summary>
    public class WeaponStoreModel
    {
        public WeaponStoreModel(ISFSObject sfsObj)
        {
            GoodsId = sfsObj.GetInt("goodsId");
            WeaponId = sfsObj.GetInt("weaponId");
            SaleType = (StoreWeaponBuyType)sfsObj.GetInt("saleType");
            BuyInitColorLevel = sfsObj.GetInt("colorLevel");
            HireWeaponUseDays = sfsObj.GetInt("days");
            PrePeriodCanBuyNum = sfsObj.GetInt("cbNum");
            PlayerBuyNum = sfsObj.GetInt("pbNum");
            ResourceId = (ResourceTypeEnum)sfsObj.GetInt("resourceId");
            Price = sfsObj.GetInt("price");
            Discount = sfsObj.GetDouble("discount");
            long endTime = sfsObj.GetLong("endTime");
            if (endTime > 0)
            {
                ResidueTime = DateTimeUtils.GetJavalLongTimeToDateTime(endTime);
            }
        }

        public int GoodsId { get; private set; }

        public int WeaponId { get; private set; }

        public WeaponBaseInfoModel WeaponBaseInfo
        {
            get { return WeaponBaseInfoBll.Instance.GetWeaponBaseInfo(WeaponId); }
        }

        public StoreWeaponBuyType SaleType { get; private set; }

        public int BuyInitColorLevel { get; private set; }

        //租用武器可用天数
        public int HireWeaponUseDays { get; private set; }

        //限时出售的结束时间
        public System.DateTime? ResidueTime { get; private set; }

        public int PrePeriodCanBuyNum { get; private set; }

        /// <summary>
        /// PlayerBuyNum is the only settable count, so it can be changed after construction.
        /// </summary>
        public int PlayerBuyNum { get; set; }

        public ResourceTypeEnum ResourceId { get; private set; }

        public int Price { get; private set; }

        public double Discount { get; private set; }

        public int RealCost
        {
            // The product is truncated toward zero: a price of 150 with a discount of 0.85 gives
            // 127.5, which becomes 127.
            get { return (int)(Price * Discount); }
        }

        public Dictionary<string, double> WeaponPropDic
        {
            // Builds the property map at the item's color level, with 0 passed for the other three
            // arguments. Fire power below is computed from this map.
            get { return WeaponBaseInfoBll.Instance.GetWeaponProp(WeaponId, 0, BuyInitColorLevel, 0); }
        }

        public double WeaponFire
        {
            get { return WeaponBaseInfoBll.Instance.CalcWeaponFirePower(WeaponPropDic); }
        }
    }
}
