/*
 * Queues itself on YunVaImInterface.eventQueue as IM_UPLOAD_FILE_RESP when constructed;
 * YunVaImSDK.Update delivers it.
 */
namespace YunvaIM
{
    //im_upload_file_resp
    public class ImUploadFileResp : YunvaMsgBase
    {
        public ImUploadFileResp(object Parser)
        {
            YunVaImInterface.eventQueue.Enqueue(new InvokeEventClass(ProtocolEnum.IM_UPLOAD_FILE_RESP, this));
        }
    }
}
