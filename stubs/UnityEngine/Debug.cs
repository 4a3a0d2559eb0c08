// Stand-in for Unity's UnityEngine.Debug (engine API): one line each on standard output with the level.
using System;

namespace UnityEngine {
    public static class Debug {
        /// <summary>
        /// Always false here, whereas Unity gives true in the Editor and in development builds.
        /// </summary>
        public static bool isDebugBuild { get { return false; } }

        static void Write(string level, object message) { Console.Out.WriteLine("[" + level + "] " + (message ?? "Null")); }

        public static void Log(object message) { Write("Log", message); }
        public static void LogFormat(string format, params object[] args) { Write("Log", string.Format(format, args)); }
        /// <summary>
        /// The context object is ignored here and in the overloads below, whereas Unity uses it to
        /// point at that object in the Editor.
        /// </summary>
        public static void LogFormat(Object context, string format, params object[] args) { Write("Log", string.Format(format, args)); }
        public static void LogWarning(object message) { Write("Warning", message); }
        public static void LogWarning(object message, Object context) { Write("Warning", message); }
        public static void LogWarningFormat(string format, params object[] args) { Write("Warning", string.Format(format, args)); }
        public static void LogWarningFormat(Object context, string format, params object[] args) { Write("Warning", string.Format(format, args)); }
        public static void LogError(object message) { Write("Error", message); }
        public static void LogError(object message, Object context) { Write("Error", message); }
        public static void LogErrorFormat(string format, params object[] args) { Write("Error", string.Format(format, args)); }
        public static void LogErrorFormat(Object context, string format, params object[] args) { Write("Error", string.Format(format, args)); }
        // The exception and where it was thrown, on one line.
        public static void LogException(Exception exception) {
            var at = exception.StackTrace?.Split('\n')[0].Trim();
            Write("Exception", exception.GetType().FullName + ": " + exception.Message + (at != null ? " (" + at + ")" : ""));
        }
    }
}

namespace UnityEngine.Profiling {
    // Stand-in for Unity's UnityEngine.Profiling.Profiler: sections are marked, nothing is measured.
    public static class Profiler {
        public static void BeginSample(string name) { }
        public static void EndSample() { }
    }
}
