/*
 * One legion member row built from a server object: id, name, level, personal active point, icon
 * and position. Values are fixed after construction, and the parameterless constructor leaves
 * defaults.
 */
using MelvaLio.Base.Utils;
using Sfs2X.Entities.Data;

namespace MelvaLio.Model
{
    public class LegionMemberModel
    {
        /// <summary>
        /// Every key is read without a ContainsKey check, so the server object must carry all six.
        /// "position" is read twice into the same property, with the same result.
        /// </summary>
        public LegionMemberModel(ISFSObject sfsObj)
        {
            ActivePoint = sfsObj.GetInt("activePoint");
            PlayerPosition = sfsObj.GetInt("position");
            PlayerName = sfsObj.GetUtfString("nickName");
            IconID = sfsObj.GetInt("iconId");
            PlayerPosition = sfsObj.GetInt("position");
            PlayerLv = sfsObj.GetInt("userlevel");
            playerId = sfsObj.GetInt("playerId");
        }

        public LegionMemberModel()
        {
        }

        /// <summary>玩家ID</summary>
        public int playerId { get; private set; }

        /// <summary>玩家名称</summary>
        public string PlayerName { get; private set; }

        /// <summary>玩家等级</summary>
        public int PlayerLv { get; private set; }

        /// <summary>个人活跃度</summary>
        public int ActivePoint { get; private set; }

        /// <summary>玩家头像</summary>
        public int IconID { get; private set; }

        /// <summary>职位</summary>
        public int PlayerPosition { get; private set; }
    }
}
