/*
 * Queues itself as a friend blacklist notification and takes nothing from its parser argument.
 */
namespace YunvaIM
{
    //im_friend_black_list_notify
    public class ImFriendBlackListNotify : YunvaMsgBase
    {
        public ImFriendBlackListNotify(object Parser)
        {
            YunVaImInterface.eventQueue.Enqueue(new InvokeEventClass(ProtocolEnum.IM_FRIEND_BLACK_LIST_NOTIFY, this));
        }
    }
}
