// What a MonoTimer hands to its Elapsed handlers: the time it went off.
using System;

namespace MelvaLio.Base.Timer
{
    public class ElapsedEventArgs : EventArgs
    {
        private DateTime signalTime;

        public ElapsedEventArgs(DateTime signalTime)
        {
            this.signalTime = signalTime;
        }

        public DateTime SignalTime
        {
            get { return signalTime; }
        }
    }
}
