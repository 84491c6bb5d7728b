/*
 * Holds per-VIP-level counts for three difficulty tiers, read as four integers from a Parameters
 * object whose keys match the field names.
 */
using MelvaLio.Bll;
using MelvaLio.Base.Utils;

namespace MelvaLio.Model
{
    public class gvechallengecountconfigmodel
    {
        /// <summary>
        /// vip等级
        /// </summary>
        public int viplevel;
        /// <summary>
        /// 普通复仇次数
        /// </summary>
        public int common;
        /// <summary>
        /// 困难复仇次数
        /// </summary>
        public int hard;
        /// <summary>
        /// 噩梦复仇次数
        /// </summary>
        public int nightmare;

        public gvechallengecountconfigmodel(Parameters obj)
        {
            // One object covers one VIP level, and the three counts that follow belong to it.
            viplevel = obj.GetInt("viplevel");

            common = obj.GetInt("common");

            hard = obj.GetInt("hard");

            nightmare = obj.GetInt("nightmare");
        }
    }
}
