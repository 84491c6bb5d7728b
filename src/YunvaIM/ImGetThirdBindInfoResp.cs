/*
 * Reads a bind answer from a parser handle, taking result, yunva id and nickname from command ids
 * 1, 2 and 3, then queues itself as IM_GET_THIRD_BIND_INFO_RESP.
 */
namespace YunvaIM
{
    //im_get_third_bind_info_resp
    public class ImGetThirdBindInfoResp : YunvaMsgBase
    {
        public int result = 0;
        public int yunvaId = 0;
        public string nickName = null;
        public ImGetThirdBindInfoResp(object Parser)
        {
            // Parser must box a uint, or this unboxing cast throws.
            uint LibParser = (uint)Parser;

            result = YunVaImInterface.parser_get_integer(LibParser, 1, 0);
            yunvaId = YunVaImInterface.parser_get_integer(LibParser, 2, 0);
            nickName = YunVaImInterface.IntPtrToString(YunVaImInterface.parser_get_string(LibParser, 3, 0), false);

            YunVaImInterface.eventQueue.Enqueue(new InvokeEventClass(ProtocolEnum.IM_GET_THIRD_BIND_INFO_RESP, this));
        }
    }
}
