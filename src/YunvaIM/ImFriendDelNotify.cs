/*
 * Queues itself as a friend delete notification and reads no fields from its parser.
 */
namespace YunvaIM
{
    //im_friend_del_notify
    public class ImFriendDelNotify : YunvaMsgBase
    {
        public ImFriendDelNotify(object Parser)
        {
            YunVaImInterface.eventQueue.Enqueue(new InvokeEventClass(ProtocolEnum.IM_FRIEND_DEL_NOTIFY, this));
        }
    }
}
