/*
 * Queues itself as a friend accept response event and reads nothing from its parser.
 */
namespace YunvaIM
{
    //im_friend_accept_resp
    public class ImFriendAcceptResp : YunvaMsgBase
    {
        public ImFriendAcceptResp(object Parser)
        {
            YunVaImInterface.eventQueue.Enqueue(new InvokeEventClass(ProtocolEnum.IM_FRIEND_ACCEPT_RESP, this));
        }
    }
}
