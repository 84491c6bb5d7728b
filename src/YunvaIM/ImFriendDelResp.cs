/*
 * Queues itself as a friend delete response event and reads nothing from its parser.
 */
namespace YunvaIM
{
    //im_friend_del_resp
    public class ImFriendDelResp : YunvaMsgBase
    {
        public ImFriendDelResp(object Parser)
        {
            YunVaImInterface.eventQueue.Enqueue(new InvokeEventClass(ProtocolEnum.IM_FRIEND_DEL_RESP, this));
        }
    }
}
