// The delegates the game's client calls back with.
namespace MelvaLio.Scripts.NetScript.Connection
{
    public class VelteviaClientCommonDelegate
    {
        /// <summary>
        /// Callback with no arguments, called for a timeout.
        /// </summary>
        public delegate void TimeoutCallback();
    }
}
