// Stand-in of UnityEngine.Application: platform and folders come from settings (environment variables), levels are not
// loaded from files: LoadLevel clears the scene at the end of the frame and raises Engine.SceneLoaded.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        internal static string s_LoadedLevelName = "InitGame";

        static string Setting(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        // UNITY_PLATFORM names a RuntimePlatform; the editor by default.
        public static RuntimePlatform platform
        {
            get { return (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), Setting("UNITY_PLATFORM", "WindowsEditor")); }
        }

        public static bool isEditor
        {
            get { return platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor; }
        }

        // UNITY_DATA_PATH; the program's folder by default.
        public static string dataPath
        {
            get { return Setting("UNITY_DATA_PATH", AppContext.BaseDirectory.TrimEnd('/', '\\')); }
        }

        // UNITY_PERSISTENT_DATA_PATH; a folder in the system's temporary folder by default.
        public static string persistentDataPath
        {
            get
            {
                string path = Setting("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-persistent"));
                Directory.CreateDirectory(path);
                return path;
            }
        }

        // UNITY_STREAMING_ASSETS_PATH; StreamingAssets in the program's folder by default.
        public static string streamingAssetsPath
        {
            get { return Setting("UNITY_STREAMING_ASSETS_PATH", Path.Combine(dataPath, "StreamingAssets")); }
        }

        // UNITY_REACHABILITY names a NetworkReachability; the local network by default.
        public static NetworkReachability internetReachability
        {
            get { return (NetworkReachability)Enum.Parse(typeof(NetworkReachability), Setting("UNITY_REACHABILITY", "ReachableViaLocalAreaNetwork")); }
        }

        public static ThreadPriority backgroundLoadingPriority { get; set; }

        public static int targetFrameRate { get; set; }

        public static string loadedLevelName
        {
            get { return s_LoadedLevelName; }
        }

        // The order of the game's scenes in its build, as the callers of loadedLevel number them (the battle scene is 2).
        static readonly string[] s_Levels = { "InitGame", "MainGameUI", "InGame", "PVEGame" };

        public static int loadedLevel
        {
            get { return Array.IndexOf(s_Levels, s_LoadedLevelName); }
        }

        public static void LoadLevel(string name)
        {
            Engine.LoadLevel(name);
        }

        public static void LoadLevelAdditive(string name)
        {
            Debug.Log("LoadLevelAdditive " + name + " (scenes are not built here)");
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum ThreadPriority
    {
        Low = 0,
        BelowNormal = 1,
        Normal = 2,
        High = 4
    }
}
