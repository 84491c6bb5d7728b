/*
 * Queues itself as a channel info response event and reads no fields from its parser argument.
 */
namespace YunvaIM
{
    //im_channel_get_info_resp
    public class ImChannelGetInfoResp : YunvaMsgBase
    {
        public ImChannelGetInfoResp(object Parser)
        {
            YunVaImInterface.eventQueue.Enqueue(new InvokeEventClass(ProtocolEnum.IM_CHANNEL_GET_INFO_RESP, this));
        }
    }
}
