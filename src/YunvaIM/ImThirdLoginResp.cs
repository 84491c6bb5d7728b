/*
 * Queues itself on YunVaImInterface.eventQueue as IM_THIRD_LOGIN_RESP when constructed;
 * YunVaImSDK.Update delivers it.
 */
namespace YunvaIM
{
    //im_third_login_resp
    public class ImThirdLoginResp : YunvaMsgBase
    {
        public ImThirdLoginResp(object Parser)
        {
            YunVaImInterface.eventQueue.Enqueue(new InvokeEventClass(ProtocolEnum.IM_THIRD_LOGIN_RESP, this));
        }
    }
}
