/*
 * Computes an eased tween on demand: the caller passes elapsed time and gets the value back, and
 * no state changes between calls. Time is divided by the duration and clamped, so times before 0
 * or past the duration hold at the start or end value.
 */
using UnityEngine;

namespace DRASALOR.Core
{
    /// <summary>
    /// 缓动驱动：maps a time in [0, duration] to a value from start to end along the ease curve
    /// (quadratic for the In/Out kinds).
    /// </summary>
    public class EaseAnimationDrive
    {
        private float _Duration;
        private float _Start;
        private float _End;
        private EaseType _EaseType;

        public EaseAnimationDrive(float duration, float start, float end, EaseType easeType)
        {
            _Duration = duration;
            _Start = start;
            _End = end;
            _EaseType = easeType;
        }

        public float GetProgress(float time)
        {
            // A zero or negative duration jumps straight to the end. Example: duration 2, start 0,
            // end 10 with EaseIn at time 1 gives t 0.5, squared to 0.25, and returns 2.5.
            float t = _Duration > 0 ? Mathf.Clamp01(time / _Duration) : 1f;
            // Ease types without a case here keep t unchanged, which gives linear motion.
            switch (_EaseType)
            {
                case EaseType.EaseIn:
                    t = t * t;
                    break;
                case EaseType.EaseOut:
                    t = 1 - (1 - t) * (1 - t);
                    break;
                case EaseType.EaseInOut:
                    t = t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                    break;
            }
            return _Start + (_End - _Start) * t;
        }

        public Vector3 GetProgressForVector3(float time)
        {
            // Returns a uniform vector, e.g. a progress of 0.5 gives (0.5, 0.5, 0.5).
            return Vector3.one * GetProgress(time);
        }
    }
}
