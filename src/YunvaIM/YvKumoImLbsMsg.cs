/*
 * Parses the upload-location response from the native parser handle, reading field 1 as result and
 * field 2 as message, then queues itself for dispatch.
 */
namespace YunvaIM
{
    //result msg(int) 结果码 信息
    //上传地理位置 返回
    public class ImUploadLocationResp : YunvaMsgBase
    {
        public int result = 0;
        public string msg = null;
        public ImUploadLocationResp(object Parser)
        {
            uint LibParser = (uint)Parser;

            result = YunVaImInterface.parser_get_integer(LibParser, 1, 0);
            msg = YunVaImInterface.IntPtrToString(YunVaImInterface.parser_get_string(LibParser, 2, 0), false);

            YunVaImInterface.eventQueue.Enqueue(new InvokeEventClass(ProtocolEnum.IM_UPLOAD_LOCATION_RESP, this));
        }
    }
}
