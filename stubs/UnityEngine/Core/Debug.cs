// Stand-in for Unity's Debug (UnityEngine): logs go to standard output and to logLines; drawing is a no-op.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        // Stand-in only: every line logged since the last PlayerLoop.Reset.
        public static readonly List<string> logLines = new List<string>();
        /// <summary>
        /// False until SetDebugBuild; Unity's is true in the Editor and in development builds.
        /// </summary>
        public static bool isDebugBuild { get; private set; }
        public static void SetDebugBuild(bool value) { isDebugBuild = value; }

        static void Write(string line)
        {
            lock (logLines) logLines.Add(line);
            Console.WriteLine(line);
        }

        public static void Log(object message) => Write(message?.ToString() ?? "Null");
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Write("Warning: " + message);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Write("Error: " + message);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception exception) => Write("Exception: " + exception);
        /// <summary>
        /// Both draw calls are no-ops here; Unity draws them in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
    }
}
