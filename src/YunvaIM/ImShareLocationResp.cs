/*
 * Queues itself on YunVaImInterface.eventQueue as IM_SHARE_LOCATION_RESP when constructed, for
 * YunVaImSDK.Update to deliver.
 */
namespace YunvaIM
{
    //im_share_location_resp
    public class ImShareLocationResp : YunvaMsgBase
    {
        public ImShareLocationResp(object Parser)
        {
            YunVaImInterface.eventQueue.Enqueue(new InvokeEventClass(ProtocolEnum.IM_SHARE_LOCATION_RESP, this));
        }
    }
}
