// Stand-in of UnityEngine.Screen and SystemInfo: a fixed landscape phone screen and this machine's identity.
using System;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// A fixed 1280 by 720, not the real screen as in Unity.
        /// </summary>
        public static int width { get; private set; } = 1280;

        public static int height { get; private set; } = 720;

        public static ScreenOrientation orientation { get; set; }

        public static bool autorotateToPortrait { get; set; }

        public static bool autorotateToPortraitUpsideDown { get; set; }

        public static bool autorotateToLandscapeLeft { get; set; }

        public static bool autorotateToLandscapeRight { get; set; }

        public static Resolution currentResolution
        {
            get { return new Resolution { width = width, height = height }; }
        }

        public static void SetResolution(int w, int h, bool fullscreen)
        {
            width = w;
            height = h;
        }
    }

    public struct Resolution
    {
        public int width { get; set; }

        public int height { get; set; }
    }

    public enum ScreenOrientation
    {
        AutoRotation = 5
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            // The machine name, not Unity's device identifier.
            get { return Environment.MachineName; }
        }
    }
}
