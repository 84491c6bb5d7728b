/*
 * Queues itself as a channel history message response event and reads nothing from its parser.
 */
namespace YunvaIM
{
    //im_channel_history_msg_resp
    public class ImChannelHistoryMsgResp : YunvaMsgBase
    {
        public ImChannelHistoryMsgResp(object Parser)
        {
            YunVaImInterface.eventQueue.Enqueue(new InvokeEventClass(ProtocolEnum.IM_CHANNEL_HISTORY_MSG_RESP, this));
        }
    }
}
