/*
 * Queues itself on YunVaImInterface.eventQueue as IM_LBS_GET_SPPORT_LANG_RESP when constructed,
 * for YunVaImSDK.Update to deliver.
 */
namespace YunvaIM
{
    //im_lbs_get_spport_lang_resp
    public class ImLBSGetSpportLangResp : YunvaMsgBase
    {
        public ImLBSGetSpportLangResp(object Parser)
        {
            YunVaImInterface.eventQueue.Enqueue(new InvokeEventClass(ProtocolEnum.IM_LBS_GET_SPPORT_LANG_RESP, this));
        }
    }
}
