/*
 * Queues itself as a channel login response event and reads no fields from its parser.
 */
namespace YunvaIM
{
    //im_channel_login_resp
    public class ImChannelLoginResp : YunvaMsgBase
    {
        public ImChannelLoginResp(object Parser)
        {
            YunVaImInterface.eventQueue.Enqueue(new InvokeEventClass(ProtocolEnum.IM_CHANNEL_LOGIN_RESP, this));
        }
    }
}
