/*
 * One row of the legion ranking, built from a server object: the rank position plus the legion's
 * id, name, icon, grade and active point. Values are read-only after construction.
 */
using MelvaLio.Base.Utils;
using Sfs2X.Entities.Data;
using MelvaLio.Model;

namespace MelvaLio.Model
{
    /// <summary>
    /// 军团排行榜数据记录
    /// </summary>
    public class LegionRankDataModel
    {
        public LegionRankDataModel(ISFSObject sfsObj)
        {
            // "rowNo" arrives as a long and is cast to int. A value above int.MaxValue would wrap,
            // though ranking positions stay far below that.
            Ranking = (int)sfsObj.GetLong("rowNo");
            LegionID = sfsObj.GetInt("groupId");
            LegionName = sfsObj.GetUtfString("groupName");
            LegionIcon = sfsObj.GetUtfString("groupIcon");
            LegionRank = sfsObj.GetInt("groupGrade");
            LegionActivePoint = sfsObj.GetInt("groupActivePoint");
        }

        public LegionRankDataModel()
        { 
        }

        /// <summary>军团排名</summary>
        public int Ranking { get; private set; }

        /// <summary>军团Id</summary>
        public int LegionID { get; private set; }

        /// <summary>军团名称</summary>
        public string LegionName { get; private set; }

        /// <summary>军团图标</summary>
        public string LegionIcon { get; private set; }

        /// <summary>军团等级</summary>
        public int LegionRank { get; private set; }

        /// <summary>活跃度</summary>
        public int LegionActivePoint { get; private set; }
    }
}
