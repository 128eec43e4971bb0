// Stand-in for Unity's UnityEngine.Debug and UnityEngine.Application (the engine can't be had here).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message, Object context = null) => Console.Out.WriteLine("[Log] " + message);
        public static void LogWarning(object message, Object context = null) => Console.Out.WriteLine("[Warning] " + message);
        public static void LogError(object message, Object context = null) => Console.Out.WriteLine("[Error] " + message);
        public static void LogException(Exception exception) => LogError(exception);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
    }

    public static class Application
    {
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static string persistentDataPath => dataPath;
        public static bool isPlaying => true;
        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string url) => Console.Out.WriteLine("[OpenURL] " + url);

        public static void Quit()
        {
        }
    }
}
