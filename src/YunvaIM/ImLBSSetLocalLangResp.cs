/*
 * Queues itself on YunVaImInterface.eventQueue as IM_LBS_SET_LOCAL_LANG_RESP when constructed, for
 * YunVaImSDK.Update to deliver.
 */
namespace YunvaIM
{
    //im_lbs_set_local_lang_resp
    public class ImLBSSetLocalLangResp : YunvaMsgBase
    {
        public ImLBSSetLocalLangResp(object Parser)
        {
            YunVaImInterface.eventQueue.Enqueue(new InvokeEventClass(ProtocolEnum.IM_LBS_SET_LOCAL_LANG_RESP, this));
        }
    }
}
