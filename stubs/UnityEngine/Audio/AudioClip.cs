// Stand-in of UnityEngine.AudioClip: a named sound asset of a given length in seconds.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>
        /// Settable here; read-only in Unity.
        /// </summary>
        public float length { get; set; }
    }
}
