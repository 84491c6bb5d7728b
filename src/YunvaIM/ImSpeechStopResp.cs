/*
 * Queues itself on YunVaImInterface.eventQueue as IM_SPEECH_STOP_RESP when constructed;
 * YunVaImSDK.Update delivers it.
 */
namespace YunvaIM
{
    //im_speech_stop_resp
    public class ImSpeechStopResp : YunvaMsgBase
    {
        public ImSpeechStopResp(object Parser)
        {
            YunVaImInterface.eventQueue.Enqueue(new InvokeEventClass(ProtocolEnum.IM_SPEECH_STOP_RESP, this));
        }
    }
}
