// What a MonoTimer hands to its Elapsed handlers: the time it went off and how many times it has gone off since it started.
using System;

namespace MelvaLio.Base.Timer
{
    public class ElapsedEventArgs : EventArgs
    {
        private DateTime signalTime;
        private int intervalCount;

        public ElapsedEventArgs(DateTime signalTime, int intervalCount)
        {
            this.signalTime = signalTime;
            this.intervalCount = intervalCount;
        }

        public DateTime SignalTime
        {
            get { return signalTime; }
        }

        public int IntervalCount
        {
            get { return intervalCount; }
        }
    }
}
