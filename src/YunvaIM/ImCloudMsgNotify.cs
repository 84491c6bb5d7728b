/*
 * Queues itself as a cloud message notification and reads no fields from its parser.
 */
namespace YunvaIM
{
    //im_cloud_msg_notify
    public class ImCloudMsgNotify : YunvaMsgBase
    {
        public ImCloudMsgNotify(object Parser)
        {
            YunVaImInterface.eventQueue.Enqueue(new InvokeEventClass(ProtocolEnum.IM_CLOUD_MSG_NOTIFY, this));
        }
    }
}
