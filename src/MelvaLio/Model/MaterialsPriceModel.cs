/*
 * Describes how one item is priced: its kind and id, the resource spent, the purchase method, a
 * price and a discount. The DataRow constructor reads each column that is not blank and casts
 * three integer columns to enums without range checks. The parameterless constructor leaves the
 * defaults, and every property can be set afterwards.
 */
using System.Data;

namespace MelvaLio.Model
{
    public class MaterialsPriceModel
    {
        public MaterialsPriceModel()
        { }
        public MaterialsPriceModel(DataRow row)
        {
            if (row["materialsType"] != null && row["materialsType"].ToString() != string.Empty)
            {
                MaterialsType = (MaterialsTypeEnum)(int.Parse(row["materialsType"].ToString()));
            }
            if (row["materialsId"] != null && row["materialsId"].ToString() != string.Empty)
            {
                MaterialsId = int.Parse(row["materialsId"].ToString());
            }
            if (row["resourceId"] != null && row["resourceId"].ToString() != string.Empty)
            {
                // The "resourceId" column is read as the ResourceTypeEnum value, so its number is
                // taken as that enum's value.
                ResourceType = (ResourceTypeEnum)(int.Parse(row["resourceId"].ToString()));
            }
            if (row["priceType"] != null && row["priceType"].ToString() != string.Empty)
            {
                PriceType = (PriceTypeEnum)(int.Parse(row["priceType"].ToString()));
            }
            if (row["price"] != null && row["price"].ToString() != string.Empty)
            {
                // Price must be a whole number, so "9.5" throws FormatException.
                Price = int.Parse(row["price"].ToString());
            }
            if (row["discount"] != null && row["discount"].ToString() != string.Empty)
            {
                // Discount is parsed with the current culture. This class does not combine it with
                // Price, so no discounted value is stored here.
                Discount = double.Parse(row["discount"].ToString());
            }
        }
        /// <summary>
        /// 物品种类
        /// </summary>
        public MaterialsTypeEnum MaterialsType
        {
            get;
            set;
        }
        /// <summary>
        /// 装备类别
        /// </summary>
        public int MaterialsId
        {
            get;
            set;
        }
        /// <summary>
        /// 购买方式
        /// </summary>
        public PriceTypeEnum PriceType
        {
            get;
            set;
        }
        /// <summary>
        /// 购买消耗的资源种类
        /// </summary>
        public ResourceTypeEnum ResourceType
        {
            get;
            set;
        }
        /// <summary>
        /// 价值
        /// </summary>
        public int Price
        {
            get;
            set;
        }
        /// <summary>
        /// 折扣
        /// </summary>
        public double Discount
        {
            get;
            set;
        }
    }
}
