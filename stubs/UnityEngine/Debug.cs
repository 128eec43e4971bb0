// Stand-in for Unity's UnityEngine.Debug and UnityEngine.Application (the engine can't be had here).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine("[Log] " + message);
        public static void LogWarning(object message) => Console.Out.WriteLine("[Warning] " + message);
        public static void LogError(object message) => Console.Out.WriteLine("[Error] " + message);
    }

    public static class Application
    {
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
        /// <summary>
        /// The value is dropped and cannot be read back here, unlike Unity, where it sets and
        /// reports the target frame rate.
        /// </summary>
        public static int targetFrameRate { set { } }

        public static void OpenURL(string url) => Console.Out.WriteLine("[OpenURL] " + url);
    }
}
