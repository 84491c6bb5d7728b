/*
 * Reads one friend's chat message from a nested parser object into chatMsg, then queues itself as
 * a friend chat notification.
 */
namespace YunvaIM
{
    //im_chat_friend_notify
    public class ImChatFriendNotify : YunvaMsgBase
    {
        public P2PChatMsg chatMsg = new P2PChatMsg();
        public ImChatFriendNotify(object Parser)
        {
            uint LibParser = (uint)Parser;

            // Field 1 of the outer parser is a nested object, and user id, name, data and ext1 are
            // read from that object's fields 1 to 4, not from the outer parser.
            uint msgParser = YunVaImInterface.parser_get_object(LibParser, 1, 0);
            chatMsg.userID = YunVaImInterface.parser_get_integer(msgParser, 1, 0);
            chatMsg.name = YunVaImInterface.IntPtrToString(YunVaImInterface.parser_get_string(msgParser, 2, 0), false);
            chatMsg.data = YunVaImInterface.IntPtrToString(YunVaImInterface.parser_get_string(msgParser, 3, 0), false);
            chatMsg.ext1 = YunVaImInterface.IntPtrToString(YunVaImInterface.parser_get_string(msgParser, 4, 0), false);

            YunVaImInterface.eventQueue.Enqueue(new InvokeEventClass(ProtocolEnum.IM_CHAT_FRIEND_NOTIFY, this));
        }
    }
}
