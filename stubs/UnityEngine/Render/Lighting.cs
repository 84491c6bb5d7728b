// Stand-in of UnityEngine.RenderSettings, LightmapSettings, LightmapData, LightProbes and StaticBatchingUtility: settings kept, nothing lit.
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static bool fog { get; set; }

        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;

        public static float fogDensity { get; set; }

        public static Color fogColor { get; set; }

        public static Color ambientLight { get; set; }
    }

    public enum FogMode
    {
        Linear = 1,
        Exponential = 2,
        ExponentialSquared = 3
    }

    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];

        public static LightProbes lightProbes { get; set; }
    }

    public sealed class LightmapData
    {
        public Texture2D lightmapFar { get; set; }
    }

    public sealed class LightProbes : Object
    {
    }

    public static class StaticBatchingUtility
    {
        public static void Combine(GameObject staticBatchRoot)
        {
        }
    }
}
