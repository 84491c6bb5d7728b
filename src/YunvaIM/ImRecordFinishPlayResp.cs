/*
 * Queues itself on YunVaImInterface.eventQueue as IM_RECORD_FINISH_PLAY_RESP when constructed, for
 * YunVaImSDK.Update to deliver.
 */
namespace YunvaIM
{
    //im_record_finish_play_resp
    public class ImRecordFinishPlayResp : YunvaMsgBase
    {
        public ImRecordFinishPlayResp(object Parser)
        {
            YunVaImInterface.eventQueue.Enqueue(new InvokeEventClass(ProtocolEnum.IM_RECORD_FINISH_PLAY_RESP, this));
        }
    }
}
