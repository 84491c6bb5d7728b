// Stand-in of UnityEngine.AudioSource: keeps its clip and settings; a clip "plays" (silently) for its length, or until stopped when looping.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        bool m_Playing;
        float m_StartTime;

        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public bool loop { get; set; }

        public bool mute { get; set; }

        public bool isPlaying
        {
            get { return m_Playing && clip != null && (loop || Time.realtimeSinceStartup - m_StartTime < clip.length); }
        }

        public void Play()
        {
            m_Playing = true;
            m_StartTime = Time.realtimeSinceStartup;
        }

        public void Stop()
        {
            m_Playing = false;
        }
    }
}
