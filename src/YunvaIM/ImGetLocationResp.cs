/*
 * Queues itself on YunVaImInterface.eventQueue as IM_GET_LOCATION_RESP when constructed, for
 * YunVaImSDK.Update to deliver.
 */
namespace YunvaIM
{
    //im_get_location_resp
    public class ImGetLocationResp : YunvaMsgBase
    {
        public ImGetLocationResp(object Parser)
        {
            YunVaImInterface.eventQueue.Enqueue(new InvokeEventClass(ProtocolEnum.IM_GET_LOCATION_RESP, this));
        }
    }
}
