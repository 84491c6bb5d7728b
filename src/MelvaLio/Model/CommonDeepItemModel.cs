using MelvaLio.Base.Utils;
using MelvaLio.Dal;
using Sfs2X.Entities.Data;
using MelvaLio.InGame.Data;

namespace MelvaLio.Model
{
    /// <summary>
    /// An item as sent by the server. The meaning of initLevel, initOtherProp and initPartProp
    /// depends on itemType, as listed on each property.
    /// </summary>
    public class CommonDeepItemModel
    {
        public CommonDeepItemModel(ISFSObject sfsObj)
        {
            // Server keys map as follows: mId to itemId, mtId to itemType, num to number, lv, olv
            // and plv to the three props, and days to Days.
            this.itemId = sfsObj.GetInt("mId");
            this.itemType = sfsObj.GetInt("mtId");
            this.number = sfsObj.GetInt("num");
            this.initLevel = sfsObj.GetInt("lv");
            this.initOtherProp = sfsObj.GetInt("olv");
            this.initPartProp = sfsObj.GetInt("plv");
            this.Days = sfsObj.GetInt("days");
        }

        /// <summary>
        /// All values stay 0, and because the setters are private they cannot be filled in
        /// afterwards.
        /// </summary>
        public CommonDeepItemModel() { }
        /// <summary>
        /// 物品类型
        /// </summary>
        public int itemType { get;private set; }
        /// <summary>
        /// 物品ID
        /// </summary>
        public int itemId { get; private set; }
        /// <summary>
        /// 物品数量
        /// </summary>
        public int number { get; private set; }

        /// <summary>
        /// 等级
        /// mtType = 3 :motoType 机甲ID
        /// mtType = 4 :weaponType 武器ID
        /// mtType = 5 :grenadeType 手雷ID
        /// mtType = 6 :pizzaType 披萨ID
        /// mtType = 7 :medicineType 药品ID
        /// mtType = 8 :skillType 技能ID
        /// </summary>
        public int initLevel { get; private set; }


        /// <summary>
        /// 其他属性（备用）
        /// mtType = 3 :motoType 机甲激光火炮ID
        /// mtType = 4 :weaponType 火箭筒ID
        /// mtType = 5 :grenadeType 手雷等级
        /// mtType = 6 :pizzaType 披萨等级
        /// mtType = 7/8 :medicineType/skillType 药品等级
        /// </summary>
        public int initOtherProp { get; private set; }

        /// <summary>
        /// 其他属性（备用）
        /// mtType = 3 :motoType 人工智能ID
        /// mtType = 4 :weaponType 自由落体炸弹ID
        /// 其他 无效
        /// </summary>
        public int initPartProp { get; private set; }

        /// <summary>
        /// 限时物品时效
        /// </summary>
        public int Days { get; private set; }
    }
}
