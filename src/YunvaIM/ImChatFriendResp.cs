/*
 * Reads the friend chat result code from parser field 1, then queues itself for dispatch as a
 * friend chat response.
 */
namespace YunvaIM
{
    //im_chat_friend_resp
    public class ImChatFriendResp : YunvaMsgBase
    {
        public int result = 0;
        public ImChatFriendResp(object Parser)
        {
            uint LibParser = (uint)Parser;

            result = YunVaImInterface.parser_get_integer(LibParser, 1, 0);

            YunVaImInterface.eventQueue.Enqueue(new InvokeEventClass(ProtocolEnum.IM_CHAT_FRIEND_RESP, this));
        }
    }
}
