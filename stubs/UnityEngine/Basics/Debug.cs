// Stand-in for the Unity engine: Debug, printing to standard output (not the real engine).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// This stub always answers false, while Unity answers true in the Editor and in
        /// development builds.
        /// </summary>
        public static bool isDebugBuild { get { return false; } }

        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }
}
