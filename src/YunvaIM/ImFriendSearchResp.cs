/*
 * Queues itself on YunVaImInterface.eventQueue under the protocol its caller passes, so one class
 * can serve several protocols.
 */
namespace YunvaIM
{
    //im_friend_recommand_resp
    public class ImFriendSearchResp : YunvaMsgBase
    {
        public ImFriendSearchResp(object Parser, ProtocolEnum protocol)
        {
            YunVaImInterface.eventQueue.Enqueue(new InvokeEventClass(protocol, this));
        }
    }
}
