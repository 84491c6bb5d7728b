// Stand-in of UnityEngine.PlayerPrefs: the player's saved settings, kept in memory for the run.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept in memory only and lost when the process ends; Unity writes them to disk.
        /// </summary>
        static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

        static T Get<T>(string key, T defaultValue)
        {
            object value;
            return s_Values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        public static int GetInt(string key)
        {
            return Get(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Get(key, defaultValue);
        }

        public static float GetFloat(string key)
        {
            return Get(key, 0f);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return Get(key, defaultValue);
        }

        public static string GetString(string key)
        {
            return Get(key, string.Empty);
        }

        public static string GetString(string key, string defaultValue)
        {
            return Get(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            s_Values[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            s_Values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            s_Values[key] = value;
        }

        public static bool HasKey(string key)
        {
            return s_Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            s_Values.Remove(key);
        }
    }
}
