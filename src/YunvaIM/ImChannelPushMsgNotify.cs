/*
 * Queues itself as a channel push message notification and reads no fields from its parser.
 */
namespace YunvaIM
{
    //im_channel_push_msg_notify
    public class ImChannelPushMsgNotify : YunvaMsgBase
    {
        public ImChannelPushMsgNotify(object Parser)
        {
            YunVaImInterface.eventQueue.Enqueue(new InvokeEventClass(ProtocolEnum.IM_CHANNEL_PUSH_MSG_NOTIFY, this));
        }
    }
}
