/*
 * Wraps a friend request message read from an SFS object, taking the sender's id, name and icon id
 * once in the constructor.
 */
using Sfs2X.Entities.Data;

namespace MelvaLio.Model
{
    /// <summary>
    /// 好友申请消息
    /// </summary>
    public class FriendApplyMsgModel
    {
        public FriendApplyMsgModel(ISFSObject sfsObj)
        {
            SenderId = sfsObj.GetInt("senderId");
            SenderName = sfsObj.GetUtfString("senderName");
            SenderIconId = sfsObj.GetInt("senderIconId");
        }

        public int SenderId { get; private set; }

        public string SenderName { get; private set; }

        public int SenderIconId { get; private set; }
    }
}
