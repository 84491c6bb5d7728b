/*
 * Full legion information built from a server object. Every key except "status" is read
 * unconditionally. A missing "status" means the legion has not signed in today. Only the active
 * point and sign-in flag can change afterward, through their setters, for example after a sign-in
 * updates them locally.
 */
using MelvaLio.Base.Utils;
using Sfs2X.Entities.Data;

namespace MelvaLio.Model
{
    /// <summary>
    /// 军团信息
    /// </summary>
    public class LegionBaseInfoModel
    {
        public LegionBaseInfoModel(ISFSObject obj)
        {
            LegionID = obj.GetInt("groupId");
            LegionName = obj.GetUtfString("groupName");
            LegionIcon = obj.GetUtfString("groupIcon");
            Rank = obj.GetInt("groupGrade");
            LegionNotice = obj.GetUtfString("notice");
            CreatePlayerID = obj.GetInt("createPlayerId");
            LegionMemberNumber = obj.GetInt("memberNum");
            JoinCheckMode = obj.GetInt("joinCheckMode");
            JoinUserLevel = obj.GetInt("joinUserLevel");
            LegionActivePoint = obj.GetInt("groupActivePoint");
            // "status" is optional, so older or shorter payloads still construct, with IsSignIn
            // false.
            if (obj.ContainsKey("status"))
            {
                IsSignIn = obj.GetBool("status");
            }
            else
            {
                IsSignIn = false;
            }
        }

        /// <summary>
        /// Leaves ids and counts at 0, strings null and IsSignIn false.
        /// </summary>
        public LegionBaseInfoModel()
        { 
        }

        /// <summary>军团ID</summary>
        public int LegionID { get; private set; }

        /// <summary> 军团名称</summary>
        public string LegionName { get; private set; }

        /// <summary>创建者玩家ID</summary>
        public int CreatePlayerID { get; private set; }

        /// <summary>军团人员数量</summary>
        public int LegionMemberNumber { get; private set; }

        /// <summary>军团等级</summary>
        public int Rank { get; private set; }

        /// <summary>军团公告</summary>
        public string LegionNotice { get; private set; }

        /// <summary>进入军团是否需要验证，0为直接进入，1为验证后进入</summary>
        public int JoinCheckMode { get; private set; }

        /// <summary>进入军团所需的最低等级</summary>
        public int JoinUserLevel { get; private set; }

        /// <summary>军团图标</summary>
        public string LegionIcon { get; private set; }

        /// <summary>军团活跃度</summary>
        public int LegionActivePoint { get; private set; }

        /// <summary>是否今日已经签到 </summary>

        public bool IsSignIn { get; private set; }

        /// <summary>
        /// Overwrites the value rather than adding to it, so callers pass the new total.
        /// </summary>
        public void setLegionActivePoint(int num) 
        {
            LegionActivePoint = num;
        }

        /// <summary>
        /// Lets the sign-in state change locally without rebuilding the model from server data.
        /// </summary>
        public void setSignIn(bool flag) 
        {
            IsSignIn = flag;
        }

    }
}
