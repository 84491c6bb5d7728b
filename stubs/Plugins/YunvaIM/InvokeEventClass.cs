// Stands for Yunva IM's InvokeEventClass: one event of the SDK (its protocol and the message) waiting in YunVaImInterface.eventQueue.
namespace YunvaIM
{
    public class InvokeEventClass
    {
        public ProtocolEnum eventType;
        public object eventData;

        public InvokeEventClass(ProtocolEnum eventType, object eventData)
        {
            this.eventType = eventType;
            this.eventData = eventData;
        }
    }
}
