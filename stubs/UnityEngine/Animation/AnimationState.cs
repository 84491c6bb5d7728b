// Stand-in of UnityEngine.AnimationState: one clip of an Animation with its playback speed.
namespace UnityEngine
{
    public class AnimationState
    {
        readonly Animation m_Animation;
        readonly int m_Index;

        internal AnimationState(Animation animation, int index)
        {
            m_Animation = animation;
            m_Index = index;
        }

        public AnimationClip clip
        {
            get { return m_Animation.m_Clips[m_Index]; }
        }

        public string name
        {
            // Here this is always the clip's name. In Unity, Animation.AddClip can give a state a
            // name other than its clip's.
            get { return clip.name; }
        }

        public float length
        {
            get { return clip.length; }
        }

        public float speed
        {
            get { return m_Animation.m_Speeds[m_Index]; }
            set { m_Animation.m_Speeds[m_Index] = value; }
        }
    }
}
