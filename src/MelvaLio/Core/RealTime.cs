// The real time since the game started, unaffected by the time scale.
using UnityEngine;

namespace MelvaLio.Core
{
    public static class RealTime
    {
        /// <summary>
        /// Keeps counting while the game is paused or time-scaled.
        /// </summary>
        public static float time
        {
            get { return Time.realtimeSinceStartup; }
        }
    }
}
