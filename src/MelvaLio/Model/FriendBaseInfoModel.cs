/*
 * Holds a friend's basic data (player id, nickname, level and skin id). The constructor reads it
 * once from an SFS object, and the properties cannot be changed afterwards.
 */
using Sfs2X.Entities.Data;

namespace MelvaLio.Model
{
    /// <summary>
    /// 好友的基本信息
    /// </summary>
    public class FriendBaseInfoModel
    {
        public FriendBaseInfoModel(ISFSObject sfsObj)
        {
            FriendPlayerId = sfsObj.GetInt("friendPlayerId");
            FriendNickName = sfsObj.GetUtfString("friendNickName");
            FriendLevel = sfsObj.GetInt("friendLevel");
            SkinId = sfsObj.GetInt("skinId");
        }

        public int FriendPlayerId { get; private set; }

        public string FriendNickName { get; private set; }

        public int FriendLevel { get; private set; }

        public int SkinId { get; private set; }
    }
}
