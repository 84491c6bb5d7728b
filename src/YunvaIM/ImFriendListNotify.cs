/*
 * Queues itself as a friend list notification and reads no fields from its parser.
 */
namespace YunvaIM
{
    //im_friend_list_notify
    public class ImFriendListNotify : YunvaMsgBase
    {
        public ImFriendListNotify(object Parser)
        {
            YunVaImInterface.eventQueue.Enqueue(new InvokeEventClass(ProtocolEnum.IM_FRIEND_LIST_NOTIFY, this));
        }
    }
}
