/*
 * Queues itself on YunVaImInterface.eventQueue as IM_FRIEND_NEAR_LIST_NOTIFY when built, for
 * YunVaImSDK.Update to deliver.
 */
namespace YunvaIM
{
    //im_friend_near_list_notify
    public class ImFriendNearListNotify : YunvaMsgBase
    {
        public ImFriendNearListNotify(object Parser)
        {
            YunVaImInterface.eventQueue.Enqueue(new InvokeEventClass(ProtocolEnum.IM_FRIEND_NEAR_LIST_NOTIFY, this));
        }
    }
}
