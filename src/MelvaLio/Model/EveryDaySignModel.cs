/*
 * Holds one daily sign-in entry read from a server ISFSObject: day number, signed flag, VIP level
 * and multiplier, and a single reward material. SetSign marks the day signed after a successful
 * sign-in, and CompareTo orders entries by day.
 */
using Sfs2X.Entities.Data;
namespace MelvaLio.Model
{
    /// <summary>
    /// 每日签到model
    /// </summary>
    public class EveryDaySignModel : System.IComparable<EveryDaySignModel>
    {
        public EveryDaySignModel(ISFSObject sfsObj)
        {
            // All seven keys are read without ContainsKey checks, unlike the other server-built
            // models here, so the server object has to carry every one.
            SignDays = sfsObj.GetInt("days");
            PlayerIsSign = sfsObj.GetBool("isSign");
            VipLevel = sfsObj.GetInt("vl");
            VipMultiple = sfsObj.GetInt("mul");
            MaterialType =(MaterialsTypeEnum) sfsObj.GetInt("mType");
            MaterialId = sfsObj.GetInt("mId");
            MaterialNum = sfsObj.GetInt("num");
        }
        //天数
        public int SignDays { get; private set; }
        //玩家是否签到
        public bool PlayerIsSign { get; private set; }
        //vip等级
        public int VipLevel { get; private set; }
        //vip倍数
        public int VipMultiple { get; private set; }
        //材料类型
        public MaterialsTypeEnum MaterialType { get; private set; }
        //材料Id
        public int MaterialId { get; private set; }
        //材料数量
        public int MaterialNum { get; private set; }

        /// <summary>
        /// 设置签到状态
        /// </summary>
        public void SetSign()
        {
            // One-way: the flag only goes from false to true.
            if (PlayerIsSign)
            {
                return;
            }
            PlayerIsSign = true;
        }
        #region 排序规则
        /// <summary>
        /// Sorts ascending by day number; other must not be null.
        /// </summary>
        public int CompareTo(EveryDaySignModel other)
        {
            return SignDays.CompareTo(other.SignDays);
        }
        #endregion
    }
}
