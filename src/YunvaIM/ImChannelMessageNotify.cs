/*
 * Reads one channel message from the library's parser into public fields, then queues itself for
 * dispatch. The fields keep their defaults of zero and null until the constructor fills them.
 */
namespace YunvaIM
{
    //im_channel_message_notify
    public class ImChannelMessageNotify : YunvaMsgBase
    {
        public uint userId = 0;
        public uint messageType = 0;
        public string messageBody = null;
        public string nickname = null;
        public string ext1 = null;
        public string wildcard = null;
        public ImChannelMessageNotify(object Parser)
        {
            // The argument must hold a boxed uint, or this unboxing cast throws before any field
            // is read.
            uint LibParser = (uint)Parser;

            // Parser fields 1 to 6 are read in order as user id, message type, body, nickname,
            // ext1 and wildcard, and the two integers are cast to uint.
            userId = (uint)YunVaImInterface.parser_get_integer(LibParser, 1, 0);
            messageType = (uint)YunVaImInterface.parser_get_integer(LibParser, 2, 0);
            messageBody = YunVaImInterface.IntPtrToString(YunVaImInterface.parser_get_string(LibParser, 3, 0), false);
            nickname = YunVaImInterface.IntPtrToString(YunVaImInterface.parser_get_string(LibParser, 4, 0), false);
            ext1 = YunVaImInterface.IntPtrToString(YunVaImInterface.parser_get_string(LibParser, 5, 0), false);
            wildcard = YunVaImInterface.IntPtrToString(YunVaImInterface.parser_get_string(LibParser, 6, 0), false);

            // Queued last, so whoever takes the event from the queue sees every field already
            // filled.
            YunVaImInterface.eventQueue.Enqueue(new InvokeEventClass(ProtocolEnum.IM_CHANNEL_MESSAGE_NOTIFY, this));
        }
    }
}
