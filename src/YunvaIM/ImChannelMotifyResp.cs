/*
 * Queues itself as a channel modify response event and takes nothing from its parser argument.
 */
namespace YunvaIM
{
    //im_channel_motify_resp
    public class ImChannelMotifyResp : YunvaMsgBase
    {
        public ImChannelMotifyResp(object Parser)
        {
            YunVaImInterface.eventQueue.Enqueue(new InvokeEventClass(ProtocolEnum.IM_CHANNEL_MOTIFY_RESP, this));
        }
    }
}
