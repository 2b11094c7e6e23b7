using System.Diagnostics;

namespace DRASALOR.Core
{
    /// <summary>
    /// 对象扩展
    /// </summary>
    public static class DebugerEx
    {
        [Conditional("ENABLELOG")]
        public static void Log(this object obj, object message)
        {
#if UNITY_EDITOR
            UnityEngine.Debug.Log(GetLogTag(obj) + ":" + message);
#endif
        }

        [Conditional("ENABLELOG")]
        public static void Log(this object obj, object format, params object[] args)
        {
#if UNITY_EDITOR
            UnityEngine.Debug.LogFormat(GetLogTag(obj) + ":" + format, args);
#endif
        }

        [Conditional("ENABLELOG")]
        public static void LogWarning(this object obj, object message)
        {
#if UNITY_EDITOR
            UnityEngine.Debug.LogWarning(GetLogTag(obj) + ":" + message);
#endif
        }

        [Conditional("ENABLELOG")]
        public static void LogWarning(this object obj, object format, params object[] args)
        {
#if UNITY_EDITOR
            UnityEngine.Debug.LogWarningFormat(GetLogTag(obj) + ":" + format, args);
#endif
        }

        [Conditional("ENABLELOG")]
        public static void LogError(this object obj, object message)
        {
#if UNITY_EDITOR
            UnityEngine.Debug.LogError(GetLogTag(obj) + ":" + message);
#endif
        }

        [Conditional("ENABLELOG")]
        public static void LogError(this object obj, object format, params object[] args)
        {
#if UNITY_EDITOR
            UnityEngine.Debug.LogErrorFormat(GetLogTag(obj) + ":" + format, args);
#endif
        }

        private static string GetLogTag(object obj)
        {
            System.Reflection.FieldInfo fieldInfo = obj.GetType().GetField("NAME");
            if (fieldInfo != null) { return fieldInfo.GetValue(obj).ToString(); }
            return obj.GetType().ToString();
        }
    }
}
