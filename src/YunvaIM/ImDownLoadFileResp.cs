/*
 * Queues itself as a file download response event and reads no fields from its parser.
 */
namespace YunvaIM
{
    //im_down_load_file_resp
    public class ImDownLoadFileResp : YunvaMsgBase
    {
        public ImDownLoadFileResp(object Parser)
        {
            YunVaImInterface.eventQueue.Enqueue(new InvokeEventClass(ProtocolEnum.IM_DOWN_LOAD_FILE_RESP, this));
        }
    }
}
