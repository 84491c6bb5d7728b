/*
 * Queues itself on YunVaImInterface.eventQueue as IM_RECORD_STOP_RESP when constructed;
 * YunVaImSDK.Update delivers it.
 */
namespace YunvaIM
{
    //im_record_stop_resp
    public class ImRecordStopResp : YunvaMsgBase
    {
        public ImRecordStopResp(object Parser)
        {
            YunVaImInterface.eventQueue.Enqueue(new InvokeEventClass(ProtocolEnum.IM_RECORD_STOP_RESP, this));
        }
    }
}
