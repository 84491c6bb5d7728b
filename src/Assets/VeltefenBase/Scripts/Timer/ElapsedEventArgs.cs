// Arguments of MonoTimer's Elapsed event: the time it fired.
namespace MelvaLio.Base.Timer
{
    public class ElapsedEventArgs : System.EventArgs
    {
        public float SignalTime;

        public ElapsedEventArgs(float signalTime)
        {
            SignalTime = signalTime;
        }
    }
}
