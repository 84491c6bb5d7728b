/*
 * Queues itself on YunVaImInterface.eventQueue as IM_LBS_SET_LOCATING_TYPE_RESP when constructed,
 * for YunVaImSDK.Update to deliver later.
 */
namespace YunvaIM
{
    //im_lbs_set_locating_type_resp
    public class ImLBSSetLocatingTypeResp : YunvaMsgBase
    {
        public ImLBSSetLocatingTypeResp(object Parser)
        {
            YunVaImInterface.eventQueue.Enqueue(new InvokeEventClass(ProtocolEnum.IM_LBS_SET_LOCATING_TYPE_RESP, this));
        }
    }
}
