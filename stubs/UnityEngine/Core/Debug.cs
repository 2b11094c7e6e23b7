// Stand-in for Unity's UnityEngine.Debug (engine stand-in): log lines go to EngineLoop.Log; drawing is a no-op.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Unlike Unity, which keeps the log type apart from the message, this stub puts the level
        /// into the text itself as a prefix, as in "Warning: text".
        /// </summary>
        static void Write(string level, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Action<string> sink = EngineLoop.Log;
            if (sink != null)
                sink(level == null ? text : level + ": " + text);
        }

        public static void Log(object message)
        {
            Write(null, message);
        }

        /// <summary>
        /// The context object is ignored in this stub, while Unity uses it to select that object
        /// when the log entry is clicked in the editor.
        /// </summary>
        public static void Log(object message, Object context)
        {
            Write(null, message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Write(null, string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            Write("Warning", message);
        }

        public static void LogWarning(object message, Object context)
        {
            Write("Warning", message);
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            Write("Warning", string.Format(format, args));
        }

        public static void LogError(object message)
        {
            Write("Error", message);
        }

        public static void LogError(object message, Object context)
        {
            Write("Error", message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            Write("Error", string.Format(format, args));
        }

        public static void LogException(Exception exception)
        {
            Write("Exception", exception);
        }

        public static void LogException(Exception exception, Object context)
        {
            Write("Exception", exception);
        }

        /// <summary>
        /// All Draw methods are empty here, while Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
        {
        }
    }

    public class UnityException : Exception
    {
        public UnityException()
        {
        }

        public UnityException(string message) : base(message)
        {
        }
    }
}
