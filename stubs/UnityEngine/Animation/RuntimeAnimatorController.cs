// Stand-in of UnityEngine.RuntimeAnimatorController: an Animator's controller asset, known by its clips.
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        /// <summary>
        /// Settable here; read-only in Unity.
        /// </summary>
        public AnimationClip[] animationClips { get; set; }
    }
}
