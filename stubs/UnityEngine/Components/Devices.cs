// Stand-in for Unity's device and native bridges (engine stand-in): AndroidJavaClass/Object/Proxy and
// AndroidJavaRunnable do nothing and return defaults, a static object field (the activity) being a blank
// object (this is a Linux player: there is no Java VM), unless a test sets what the phone answers to a call
// of a method by its name (AndroidJavaObject.Answers);
// Handheld.PlayFullScreenMovie logs; FlareLayer is an empty component; DynamicGI does nothing.
using System;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args)
        {
            ClassName = className;
        }

        internal string ClassName { get; }

        public void Call(string methodName, params object[] args)
        {
        }

        public static readonly System.Collections.Generic.Dictionary<string, object> Answers = new System.Collections.Generic.Dictionary<string, object>();

        public ReturnType Call<ReturnType>(string methodName, params object[] args) => Answers.TryGetValue(methodName, out object a) ? (ReturnType)a : default(ReturnType);

        public void CallStatic(string methodName, params object[] args)
        {
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) => default(ReturnType);

        public FieldType Get<FieldType>(string fieldName) => default(FieldType);

        public void Set<FieldType>(string fieldName, FieldType val)
        {
        }

        public FieldType GetStatic<FieldType>(string fieldName) => typeof(FieldType) == typeof(AndroidJavaObject) ? (FieldType)(object)new AndroidJavaObject(fieldName) : default(FieldType);

        public void SetStatic<FieldType>(string fieldName, FieldType val)
        {
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(className)
        {
        }
    }

    public class AndroidJavaProxy
    {
        public readonly string javaInterfaceName;

        public AndroidJavaProxy(string javaInterface)
        {
            javaInterfaceName = javaInterface;
        }
    }

    public enum FullScreenMovieControlMode
    {
        Full,
        Minimal,
        CancelOnInput,
        Hidden
    }

    public enum FullScreenMovieScalingMode
    {
        None,
        AspectFit,
        AspectFill,
        Fill
    }

    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            return PlayFullScreenMovie(path, bgColor, controlMode, FullScreenMovieScalingMode.AspectFit);
        }

        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            Debug.Log("Handheld.PlayFullScreenMovie: " + path + " (no video on this player)");
            return false;
        }
    }

    public sealed class FlareLayer : Behaviour
    {
    }

    public static class DynamicGI
    {
        public static void UpdateEnvironment()
        {
        }
    }
}
