/*
 * Holds one keyed value and notifies registered DataChangedHandler delegates about it. Record
 * stores the value, the reason and a DateTime.Now tick stamp, and notifies on change. Refresh
 * notifies unconditionally, passing the current value as the old one. The constructor calls Record
 * before any handler exists, so construction never notifies.
 */
using System;
namespace MelvaLio.Game.DataAnalytics
{
    public class DataMonitor
    {
        private event DataChangedHandler dataChangeHandler;

        private string key;
        private object data;
        private long changeTime;
        private string changeReson;
        private string reson;

        public object Data
        {
            get { return this.data; }
        }

        public DataMonitor(string key, object data, string reson)
        {
            this.key = key;
            this.Record(data, reson);
        }

        public void Record(object newData, string reson)
        {
            object oldData = data;
            data = newData;
            changeReson = reson;
            changeTime = DateTime.Now.Ticks;
            // The != on object compares references, so a freshly boxed value, such as 5 recorded
            // twice, still counts as a change.
            if (oldData != data && dataChangeHandler != null)
            {
                dataChangeHandler(oldData, this, reson);
            }
        }

        public void Refresh(string reson)
        {
            object oldData = data;
            changeReson = reson;
            changeTime = DateTime.Now.Ticks;
            if (dataChangeHandler != null)
            {
                dataChangeHandler(oldData, this, reson);
            }
        }

        public void Register(DataChangedHandler dh)
        {
            dataChangeHandler += dh;
        }

        public void Unregister(DataChangedHandler dh)
        {
            dataChangeHandler -= dh;
        }
    }
}
