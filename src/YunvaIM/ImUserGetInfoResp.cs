/*
 * Queues itself on YunVaImInterface.eventQueue as IM_USER_GET_INFO_RESP when constructed;
 * YunVaImSDK.Update delivers it.
 */
namespace YunvaIM
{
    //im_user_get_info_resp
    public class ImUserGetInfoResp : YunvaMsgBase
    {
        public ImUserGetInfoResp(object Parser)
        {
            YunVaImInterface.eventQueue.Enqueue(new InvokeEventClass(ProtocolEnum.IM_USER_GET_INFO_RESP, this));
        }
    }
}
