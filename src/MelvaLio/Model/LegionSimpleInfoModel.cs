/*
 * Short legion summary used in lists, built from a server object: id, name, icon, grade, member
 * count and the join requirements. Values are fixed after construction, and the parameterless
 * constructor leaves defaults.
 */
using MelvaLio.Base.Utils;
using Sfs2X.Entities.Data;

namespace MelvaLio.Model
{
    /// <summary>
    /// 军团简易信息
    /// </summary>
    public class LegionSimpleInfoModel
    {
        /// <summary>
        /// Seven keys are read, all without ContainsKey checks.
        /// </summary>
        public LegionSimpleInfoModel(ISFSObject sfsObj)
        {
            LegionID = sfsObj.GetInt("groupId");
            LegionName = sfsObj.GetUtfString("groupName");
            LegionIcon = sfsObj.GetUtfString("groupIcon");
            LegionRank = sfsObj.GetInt("groupGrade");
            JoinCheckMode = sfsObj.GetInt("joinCheckMode");
            JoinUserLevel = sfsObj.GetInt("joinUserLevel");
            LegionMemberNumber = sfsObj.GetInt("memberNum");
        }

        public LegionSimpleInfoModel()
        {
        }

        /// <summary>军团ID</summary>
        public int LegionID { get; private set; }

        /// <summary>军团名称</summary>
        public string LegionName { get; private set; }

        /// <summary>军团图标</summary>
        public string LegionIcon { get; private set; }

        /// <summary>活跃度</summary>
        public int LegionActivePoint { get; private set; }

        /// <summary>军团等级</summary>
        public int LegionRank { get; private set; }

        /// <summary>军团人员数量</summary>
        public int LegionMemberNumber { get; private set; }

        /// <summary>进入军团所需的最低等级</summary>
        public int JoinUserLevel { get; private set; }

        /// <summary>
        /// Read from the same "joinCheckMode" key as LegionBaseInfoModel.JoinCheckMode.
        /// </summary>
        public int JoinCheckMode { get; private set; }
    }
}
