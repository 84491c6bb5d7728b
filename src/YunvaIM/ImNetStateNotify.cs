/*
 * Queues itself on YunVaImInterface.eventQueue as IM_NET_STATE_NOTIFY when constructed;
 * YunVaImSDK.Update delivers it.
 */
namespace YunvaIM
{
    //im_net_state_notify
    public class ImNetStateNotify : YunvaMsgBase
    {
        public ImNetStateNotify(object Parser)
        {
            YunVaImInterface.eventQueue.Enqueue(new InvokeEventClass(ProtocolEnum.IM_NET_STATE_NOTIFY, this));
        }
    }
}
