/*
 * Queues itself on YunVaImInterface.eventQueue as IM_PLAY_PERCENT_NOTIFY when constructed, for
 * YunVaImSDK.Update to deliver.
 */
namespace YunvaIM
{
    //im_play_percent_notify
    public class ImPlayPercentNotify : YunvaMsgBase
    {
        public ImPlayPercentNotify(object Parser)
        {
            YunVaImInterface.eventQueue.Enqueue(new InvokeEventClass(ProtocolEnum.IM_PLAY_PERCENT_NOTIFY, this));
        }
    }
}
