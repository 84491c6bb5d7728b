/*
 * Queues itself on YunVaImInterface.eventQueue as IM_SEARCH_AROUND_RESP when constructed;
 * YunVaImSDK.Update delivers it.
 */
namespace YunvaIM
{
    //im_search_around_resp
    public class ImSearchAroundResp : YunvaMsgBase
    {
        public ImSearchAroundResp(object Parser)
        {
            YunVaImInterface.eventQueue.Enqueue(new InvokeEventClass(ProtocolEnum.IM_SEARCH_AROUND_RESP, this));
        }
    }
}
