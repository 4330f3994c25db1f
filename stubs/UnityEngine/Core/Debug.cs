// Stand-in for Unity's Debug: logs go to stdout and to Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        public static bool isDebugBuild => StandIn.Engine.DevelopmentBuild;

        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        /// <summary>
        /// The context is ignored here; Unity uses it to link the message to that object in the
        /// Editor.
        /// </summary>
        public static void LogError(object message, Object context) => Write(LogType.Error, message);

        public static void LogException(Exception exception)
        {
            Application.Report(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception, exception.ToString());
        }

        /// <summary>Draws in the Scene view only: nothing to do here.</summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }

        private static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Application.Report(text, type == LogType.Error ? Environment.StackTrace : "", type, text);
        }
    }
}
