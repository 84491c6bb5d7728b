/*
 * Queues itself as a channel parameter response event; the parser argument is accepted but never
 * read.
 */
namespace YunvaIM
{
    //im_channel_get_param_resp
    public class ImChannelGetParamResp : YunvaMsgBase
    {
        public ImChannelGetParamResp(object Parser)
        {
            YunVaImInterface.eventQueue.Enqueue(new InvokeEventClass(ProtocolEnum.IM_CHANNEL_GET_PARAM_RESP, this));
        }
    }
}
