// Stand-in of UnityEngine.Debug: writes to the console.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild
        {
            // Always true here. Unity gives false in player builds made without the development
            // option.
            get { return true; }
        }

        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("Exception: " + exception);
        }
    }
}
