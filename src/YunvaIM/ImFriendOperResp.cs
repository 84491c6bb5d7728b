/*
 * Queues itself on YunVaImInterface.eventQueue as IM_FRIEND_OPER_RESP when constructed;
 * YunVaImSDK.Update later delivers it.
 */
namespace YunvaIM
{
    //im_friend_oper_resp
    public class ImFriendOperResp : YunvaMsgBase
    {
        public ImFriendOperResp(object Parser)
        {
            YunVaImInterface.eventQueue.Enqueue(new InvokeEventClass(ProtocolEnum.IM_FRIEND_OPER_RESP, this));
        }
    }
}
