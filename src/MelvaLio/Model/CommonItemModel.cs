/*
 * Basic item record: type, id and count, plus optional initial level, quality, part level and
 * days. It can be built from a server object, a dash-separated string, plain values or another
 * instance. Fields not supplied stay 0. After construction only quality and number can change,
 * through SetItemQuality and SetItemNumber.
 */
using Sfs2X.Entities.Data;

namespace MelvaLio.Model
{
    /// <summary>
    /// 最基本的物品信息，包括类型，物品ID，数量，以及分化，强化，品阶信息
    /// </summary>
    public class CommonItemModel
    {
        /// <summary>
        /// "mType", "mId" and "num" are required. The four level keys are optional, and each
        /// missing one stays 0.
        /// </summary>
        public CommonItemModel(ISFSObject sfsObj)
        {
            ItemType = sfsObj.GetInt("mType");
            ItemID = sfsObj.GetInt("mId");
            ItemNumber = sfsObj.GetInt("num");
            if (sfsObj.ContainsKey("iLevel"))
            {
                InitLevel = sfsObj.GetInt("iLevel");
            }
            if (sfsObj.ContainsKey("cLevel"))
            {
                ItemQuality = sfsObj.GetInt("cLevel");
            }
            if (sfsObj.ContainsKey("pLevel"))
            {
                PartLevel = sfsObj.GetInt("pLevel");
            }
            if (sfsObj.ContainsKey("days"))
            {
                Days = sfsObj.GetInt("days");
            }
        }

        /// <summary>
        /// 根据传来的字符信息生成一个武器数据结构
        /// </summary>
        /// <param name="content">字符格式为[TYPE]-[ID]-[NUMBER]-[DENSITY]-[INITLEVEL]-[QUALITY]-[PARTLEVEL]-[DAYS]</param>
        public CommonItemModel(string content)
        {
            // Field 3, DENSITY, is skipped. Fewer than 3 fields leaves every value 0, and 3 to 7
            // fields sets only type, id and number. For example, "2-1001-5" gives type 2, id 1001
            // and number 5, while "1-200-1-0-10-3-2-30" also sets InitLevel 10, quality 3,
            // PartLevel 2 and Days 30. A non-numeric field makes int.Parse throw.
            string[] tempList = content.Split(new char[] { '-' });
            if (tempList.Length < 3) return;
            ItemType = int.Parse(tempList[0]);
            ItemID = int.Parse(tempList[1]);
            ItemNumber = int.Parse(tempList[2]);
            if (tempList.Length < 8) return;
            InitLevel = int.Parse(tempList[4]);
            ItemQuality = int.Parse(tempList[5]);
            PartLevel = int.Parse(tempList[6]);
            Days = int.Parse(tempList[7]);
        }


        /// <summary>
        /// InitLevel, PartLevel and Days stay 0, and quality defaults to 0 when omitted.
        /// </summary>
        public CommonItemModel(int type, int id, int number, int q = 0)
        {
            ItemType = type;
            ItemID = id;
            ItemNumber = number;
            ItemQuality = q;
        }

        /// <summary>
        /// Copies all seven values into a separate instance, so later SetItem calls on one do not
        /// affect the other.
        /// </summary>
        public CommonItemModel(CommonItemModel model)
        {
            ItemType = model.ItemType;
            ItemID = model.ItemID;
            ItemNumber = model.ItemNumber;
            ItemQuality = model.ItemQuality;
            InitLevel = model.InitLevel;
            Days = model.Days;
            PartLevel = model.PartLevel;
        }

        public int ItemType { get; private set; }

        public int ItemID { get; private set; }

        public int ItemNumber { get; private set; }

        public int ItemQuality { get; private set; }

        public int InitLevel { get; private set; }

        public int PartLevel { get; private set; }

        public int Days { get; private set; }

        /// <summary>
        /// 设置物品品阶
        /// </summary>
        /// <param name="quality">品阶数量</param>
        public void SetItemQuality(int quality)
        {
            ItemQuality = quality;
        }

        /// <summary>
        /// 设置物品数量
        /// </summary>
        /// <param name="number">物品数量</param>
        public void SetItemNumber(int number)
        {
            ItemNumber = number;
        }


    }
}
