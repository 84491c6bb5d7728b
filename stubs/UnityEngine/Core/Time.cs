// Stand-in of UnityEngine.Time: clocks advanced by Engine's frame loop.
namespace UnityEngine
{
    /// <summary>
    /// Clocks change only when Advance is called; realtimeSinceStartup adds up frame steps, unlike
    /// Unity, where it is wall-clock time.
    /// </summary>
    public static class Time
    {
        public static float timeScale = 1f;

        public static float fixedDeltaTime = 0.02f;

        public static float deltaTime { get; private set; }

        public static float unscaledDeltaTime { get; private set; }

        public static float time { get; private set; }

        public static float realtimeSinceStartup { get; private set; }

        public static int frameCount { get; private set; }

        internal static void Advance(float frame)
        {
            unscaledDeltaTime = frame;
            deltaTime = frame * timeScale;
            time += deltaTime;
            realtimeSinceStartup += frame;
            frameCount++;
        }
    }
}
