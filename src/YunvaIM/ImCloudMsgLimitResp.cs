/*
 * Queues itself as a cloud message limit response event and reads nothing from its parser
 * argument.
 */
namespace YunvaIM
{
    //im_cloud_msg_limit_resp
    public class ImCloudMsgLimitResp : YunvaMsgBase
    {
        public ImCloudMsgLimitResp(object Parser)
        {
            YunVaImInterface.eventQueue.Enqueue(new InvokeEventClass(ProtocolEnum.IM_CLOUD_MSG_LIMIT_RESP, this));
        }
    }
}
