/*
 * Queues itself on YunVaImInterface.eventQueue as IM_RECORD_VOLUME_NOTIFY when constructed, for
 * YunVaImSDK.Update to deliver.
 */
namespace YunvaIM
{
    //im_record_volume_notify
    public class ImRecordVolumeNotify : YunvaMsgBase
    {
        public ImRecordVolumeNotify(object Parser)
        {
            YunVaImInterface.eventQueue.Enqueue(new InvokeEventClass(ProtocolEnum.IM_RECORD_VOLUME_NOTIFY, this));
        }
    }
}
