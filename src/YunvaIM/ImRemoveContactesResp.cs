/*
 * Queues itself on YunVaImInterface.eventQueue as IM_REMOVE_CONTACTES_RESP when constructed, for
 * YunVaImSDK.Update to deliver.
 */
namespace YunvaIM
{
    //im_remove_contactes_resp
    public class ImRemoveContactesResp : YunvaMsgBase
    {
        public ImRemoveContactesResp(object Parser)
        {
            YunVaImInterface.eventQueue.Enqueue(new InvokeEventClass(ProtocolEnum.IM_REMOVE_CONTACTES_RESP, this));
        }
    }
}
