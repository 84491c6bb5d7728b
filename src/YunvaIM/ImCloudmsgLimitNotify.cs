/*
 * Queues itself as a cloud message limit notification and takes nothing from its parser argument.
 */
namespace YunvaIM
{
    //im_cloudmsg_limit_notify
    public class ImCloudmsgLimitNotify : YunvaMsgBase
    {
        public ImCloudmsgLimitNotify(object Parser)
        {
            YunVaImInterface.eventQueue.Enqueue(new InvokeEventClass(ProtocolEnum.IM_CLOUDMSG_LIMIT_NOTIFY, this));
        }
    }
}
