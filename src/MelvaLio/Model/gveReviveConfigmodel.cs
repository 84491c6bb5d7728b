/*
 * Copies a revive count and its cost from a Parameters object, using the keys "revive_num" and
 * "revive_cost".
 */
using MelvaLio.Bll;
using MelvaLio.Base.Utils;

namespace MelvaLio.Model
{
    public class gveReviveConfigmodel
    {
        /// <summary>
        /// 复活次数
        /// </summary>
        public int revivecount;
        /// <summary>
        /// 复活消耗
        /// </summary>
        public int revivecomsume;

        public gveReviveConfigmodel(Parameters obj)
        {
            revivecount = obj.GetInt("revive_num");
            revivecomsume = obj.GetInt("revive_cost");
        }
    }
}
