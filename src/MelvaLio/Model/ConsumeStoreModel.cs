/*
 * Wraps one consumable offer from the store: the constructor reads its id, sale count, currency,
 * list price and discount from a SmartFox object, the base consumable info is looked up by id on
 * each read, and the price actually charged is derived from list price and discount.
 */
using UnityEngine;
using Sfs2X.Entities.Data;
using MelvaLio.Bll;

namespace MelvaLio.Model
{
    public class ConsumeStoreModel
    {
        public ConsumeStoreModel(ISFSObject sfsObj)
        {
            ConsumeId = sfsObj.GetInt("consumeId");
            SaleNum = sfsObj.GetInt("saleNum");
            ResourceId = (ResourceTypeEnum)sfsObj.GetInt("resourceId");
            Price = sfsObj.GetInt("price");
            Discount = sfsObj.GetDouble("discount");
        }

        //消耗品ID
        public int ConsumeId { get; private set; }
        //消耗品基础信息
        public ConsumeModel ConsumeBaseInfo
        {
            get
            {
                return ConsumeBll.Instance.GetConsumeInfo(ConsumeId);
            }
        }
        //限时出售数
        public int SaleNum { get; private set; }
        //货币类型
        public ResourceTypeEnum ResourceId { get; private set; }
        //原价
        public int Price { get; private set; }
        //折扣
        public double Discount { get; private set; }
        //实际价格
        public int RealCost
        {
            get
            {
                // The product is truncated toward zero, not rounded: price 99 with discount 0.8
                // gives 79.2, so 79 is charged.
                return (int)(Price * Discount);
            }
        }
    }
}
