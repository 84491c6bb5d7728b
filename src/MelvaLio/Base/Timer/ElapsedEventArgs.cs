// What a MonoTimer hands to its Elapsed handlers: how many times it has gone off since it started.
using System;

namespace MelvaLio.Base.Timer
{
    public class ElapsedEventArgs : EventArgs
    {
        private int intervalCount;

        public ElapsedEventArgs(int intervalCount)
        {
            this.intervalCount = intervalCount;
        }

        /// <summary>
        /// 1 on the first firing after Start; each Start begins the count again from 0.
        /// </summary>
        public int IntervalCount
        {
            get { return intervalCount; }
        }
    }
}
