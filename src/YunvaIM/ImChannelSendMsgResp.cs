/*
 * Reads the send-message result code from parser field 1, then queues itself as a channel send
 * response event.
 */
namespace YunvaIM
{
    //im_channel_send_msg_resp
    public class ImChannelSendMsgResp : YunvaMsgBase
    {
        public int result = 0;
        public ImChannelSendMsgResp(object Parser)
        {
            uint LibParser = (uint)Parser;

            result = YunVaImInterface.parser_get_integer(LibParser, 1, 0);

            YunVaImInterface.eventQueue.Enqueue(new InvokeEventClass(ProtocolEnum.IM_CHANNEL_SEND_MSG_RESP, this));
        }
    }
}
