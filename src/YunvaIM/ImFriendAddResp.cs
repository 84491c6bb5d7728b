/*
 * Queues itself as a friend add response event and reads nothing from its parser.
 */
namespace YunvaIM
{
    //im_friend_add_resp
    public class ImFriendAddResp : YunvaMsgBase
    {
        public ImFriendAddResp(object Parser)
        {
            YunVaImInterface.eventQueue.Enqueue(new InvokeEventClass(ProtocolEnum.IM_FRIEND_ADD_RESP, this));
        }
    }
}
