// The hidden component whose frames drive every running MonoTimer.
using UnityEngine;

namespace MelvaLio.Base.Timer
{
    public class MonoTimerRunner : MonoBehaviour
    {
        /// <summary>
        /// Runs once per frame, so no timer fires more than once a frame.
        /// </summary>
        private void Update()
        {
            MonoTimer.TickAll();
        }
    }
}
