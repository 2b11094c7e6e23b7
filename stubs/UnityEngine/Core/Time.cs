// Stand-in for Unity's UnityEngine.Time (engine stand-in): a fixed frame step of 1/30 s, advanced by EngineLoop.Step.
namespace UnityEngine
{
    public static class Time
    {
        public const float FrameStep = 1f / 30f;
        static double scaledTime;
        static double unscaledTimeValue;
        static float scale = 1f;
        internal static double fixedTimeAsDouble;

        public static float deltaTime
        {
            // Unity measures the last frame's real length; here it is always one fixed step times
            // timeScale.
            get { return FrameStep * scale; }
        }

        public static float unscaledDeltaTime
        {
            get { return FrameStep; }
        }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float time
        {
            get { return (float)scaledTime; }
        }

        public static double timeAsDouble
        {
            get { return scaledTime; }
        }

        public static float unscaledTime
        {
            get { return (float)unscaledTimeValue; }
        }

        /// <summary>
        /// Counts the fixed steps, the same as unscaledTime, unlike Unity, which reads the real
        /// clock.
        /// </summary>
        public static float realtimeSinceStartup
        {
            get { return (float)unscaledTimeValue; }
        }

        public static double realtimeSinceStartupAsDouble
        {
            get { return unscaledTimeValue; }
        }

        public static int frameCount
        {
            get { return EngineLoop.frame; }
        }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        internal static void Advance()
        {
            scaledTime += FrameStep * (double)scale;
            unscaledTimeValue += FrameStep;
        }

        internal static void ResetClock()
        {
            scaledTime = 0;
            unscaledTimeValue = 0;
            fixedTimeAsDouble = 0;
            scale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }
}
