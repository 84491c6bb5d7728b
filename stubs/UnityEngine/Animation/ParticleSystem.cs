// Stand-in of UnityEngine.ParticleSystem: keeps whether it plays and its simulated time; emits nothing.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// This moves only through Simulate. Unity's time also advances every frame while the
        /// system plays.
        /// </summary>
        public float time { get; private set; }

        public void Play()
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
            {
                p.isPlaying = true;
            }
        }

        public void Simulate(float t, bool withChildren, bool restart)
        {
            foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this })
            {
                p.time = restart ? t : p.time + t;
                p.isPlaying = false;
            }
        }
    }
}
