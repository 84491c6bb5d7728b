// Stand-in of UnityEngine.Animation (legacy): holds clips and which one plays since when; a clip plays for its length over its speed.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        internal List<AnimationClip> m_Clips = new List<AnimationClip>();
        internal List<float> m_Speeds = new List<float>();
        AnimationClip m_Clip;
        int m_Playing = -1;
        float m_StartTime;

        // The default clip; setting one adds it to the clips if it is not there yet.
        public AnimationClip clip
        {
            get { return m_Clip; }
            set
            {
                m_Clip = value;
                if (value != null && IndexOf(value.name) < 0)
                {
                    m_Clips.Add(value);
                    m_Speeds.Add(1f);
                }
            }
        }

        public AnimationState this[string name]
        {
            get
            {
                int i = IndexOf(name);
                return i < 0 ? null : new AnimationState(this, i);
            }
        }

        /// <summary>
        /// A clip counts as playing only until its length over its speed has passed, so a looping
        /// clip ends in this stub, unlike Unity, where it plays until stopped.
        /// </summary>
        public bool isPlaying
        {
            get
            {
                if (m_Playing < 0 || m_Playing >= m_Clips.Count)
                {
                    return false;
                }
                return (Time.time - m_StartTime) * m_Speeds[m_Playing] < m_Clips[m_Playing].length;
            }
        }

        public int GetClipCount()
        {
            return m_Clips.Count;
        }

        public bool Play()
        {
            return m_Clip != null && Play(m_Clip.name);
        }

        public bool Play(string animation)
        {
            int i = IndexOf(animation);
            if (i < 0)
            {
                return false;
            }
            m_Playing = i;
            m_StartTime = Time.time;
            return true;
        }

        public void Stop()
        {
            m_Playing = -1;
        }

        int IndexOf(string name)
        {
            return m_Clips.FindIndex(c => c != null && c.name == name);
        }
    }
}
