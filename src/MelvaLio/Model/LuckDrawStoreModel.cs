// One treasure box (luck draw) of the shop, as the server's store list sends it.
using Sfs2X.Entities.Data;
using MelvaLio.Commom;

namespace MelvaLio.Model
{
    public class LuckDrawStoreModel
    {
        /// <summary>
        /// Reads every field from the server's SFS object under fixed keys. The values under type,
        /// mType and resourceId are cast to enums without a range check.
        /// </summary>
        public LuckDrawStoreModel(ISFSObject sfsObj)
        {
            LuckDrawType = (LuckDrawTypeEnum)sfsObj.GetInt("type");
            SaleMaterialsType = (MaterialsTypeEnum)sfsObj.GetInt("mType");
            SaleMaterialsId = sfsObj.GetInt("mId");
            SaleNum = sfsObj.GetInt("saleNum");
            ResourceId = (ResourceTypeEnum)sfsObj.GetInt("resourceId");
            Price = sfsObj.GetInt("price");
            Discount = sfsObj.GetDouble("discount");
            PrePeriodFreeNum = sfsObj.GetInt("freeNum");
            PlayerBuyNum = sfsObj.GetInt("buyNum");
            // A value of 0 or less means no free-draw time is set, so NextFreeDrawTime stays null.
            // A positive value is converted by DateTimeUtils.GetJavalLongTimeToDateTime.
            long nextFreeDate = sfsObj.GetLong("nextFreeTime");
            if (nextFreeDate > 0)
            {
                NextFreeDrawTime = DateTimeUtils.GetJavalLongTimeToDateTime(nextFreeDate);
            }
        }

        //抽奖类型
        public LuckDrawTypeEnum LuckDrawType { get; private set; }
        //出售物品类型
        public MaterialsTypeEnum SaleMaterialsType { get; private set; }
        //出售物品ID
        public int SaleMaterialsId { get; private set; }
        //出售数量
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
                // Price times Discount, cut toward zero by the int cast. For example, price 99
                // with discount 0.5 gives 49.5, which is returned as 49.
                return (int)(Price * Discount);
            }
        }
        //每周期免费次数
        public int PrePeriodFreeNum { get; private set; }
        //玩家已用次数
        public int PlayerBuyNum { get; set; }
        //下次免费时间
        public System.DateTime? NextFreeDrawTime { get; set; }
    }
}
