// Stand-in of UnityEngine.AnimationClip: a named animation asset of a given length in seconds.
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        /// <summary>
        /// Settable here; read-only in Unity.
        /// </summary>
        public float length { get; set; }
    }
}
