/*
 * Describes one defense entry of a player, read key by key from a server object, with absent keys
 * left at defaults. DefendName and DefendLevelPropDic are computed on every read: the name from
 * DefendBll and the per-level property values from DefendLevelPropBll, which picks the leader or
 * employee table by UserType.
 */
using System.Collections.Generic;
using MelvaLio.Bll;
using MelvaLio.Base.Utils;
using Sfs2X.Entities.Data;

namespace MelvaLio.Model
{
    /// <summary>
    /// 玩家防御属性
    /// </summary>
    public class PlayerDefendModel
    {
        /// <summary>
        /// Leaves every property at its default for the caller to set.
        /// </summary>
        public PlayerDefendModel()
        {
        }

        public PlayerDefendModel(ISFSObject sfsObj)
        {
            if (sfsObj.ContainsKey("playerId"))
            {
                PlayerId = sfsObj.GetInt("playerId");
            }

            if (sfsObj.ContainsKey("defendId"))
            {
                // The int is cast to DefendTypeEnum without a range check.
                DefendId = (DefendTypeEnum)sfsObj.GetInt("defendId");
            }

            if (sfsObj.ContainsKey("userType"))
            {
                UserType = (RoleTypeEnum)sfsObj.GetInt("userType");
            }

            if (sfsObj.ContainsKey("userId"))
            {
                UserId = sfsObj.GetLong("userId");
            }

            if (sfsObj.ContainsKey("grade"))
            {
                // Grade is kept as a string and passed unchanged to the property lookups.
                Grade = sfsObj.GetUtfString("grade");
            }

            if (sfsObj.ContainsKey("level"))
            {
                Level = sfsObj.GetInt("level");
            }
        }

        /// <summary>
        ///玩家Id
        /// </summary>
        public int PlayerId { get; set; }

        /// <summary>
        /// 防御Id
        /// </summary>
        public DefendTypeEnum DefendId { get; set; }

        /// <summary>
        /// Looked up on each read, not cached.
        /// </summary>
        public string DefendName
        {
            get { return DefendBll.Instance.GetDefendName(DefendId); }
        }

        /// <summary>
        /// 防御等级
        /// </summary>
        private int level;
        public int Level
        {
            get { return level; }
            set { this.level = value; }
        }

        public string Grade { get; set; }

        /// <summary>
        /// 防御所属的角色类型
        /// </summary>
        public RoleTypeEnum UserType { get; set; }

        /// <summary>
        /// 防御所属用户的ID
        /// </summary>
        public long UserId { get; set; }

        /// <summary>
        /// Each read calls DefendLevelPropBll again. Leader uses the leader lookup and any other
        /// UserType the employee one. Level, DefendId and Grade should be set before reading.
        /// </summary>
        public Dictionary<string, double> DefendLevelPropDic
        {
            get
            {
                if (UserType == RoleTypeEnum.Leader)
                {
                    return DefendLevelPropBll.Instance.GetLeaderDefendPropLevelValue(Level, DefendId, Grade);
                }
                else
                {
                    return DefendLevelPropBll.Instance.GetEmployeeDefendPropLevelValue(Level, DefendId, Grade);
                }
            }
        }
    }
}
