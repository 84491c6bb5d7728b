/*
 * Queues itself as a friend add notification and reads no fields from its parser.
 */
namespace YunvaIM
{
    //im_friend_add_notify
    public class ImFriendAddNotify : YunvaMsgBase
    {
        public ImFriendAddNotify(object Parser)
        {
            YunVaImInterface.eventQueue.Enqueue(new InvokeEventClass(ProtocolEnum.IM_FRIEND_ADD_NOTIFY, this));
        }
    }
}
