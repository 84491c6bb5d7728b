/*
 * Queues itself on YunVaImInterface.eventQueue as IM_RECONNECTION_NOTIFY when constructed, for
 * YunVaImSDK.Update to deliver.
 */
namespace YunvaIM
{
    //im_reconnection_notify
    public class ImReconnectionNotify : YunvaMsgBase
    {
        public ImReconnectionNotify(object Parser)
        {
            YunVaImInterface.eventQueue.Enqueue(new InvokeEventClass(ProtocolEnum.IM_RECONNECTION_NOTIFY, this));
        }
    }
}
