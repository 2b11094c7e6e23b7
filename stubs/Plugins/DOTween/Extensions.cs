// Stand-in for DOTween's (Demigiant) TweenSettingsExtensions and TweenExtensions: the chained settings
// (SetEase, SetDelay, SetLoops, From, callbacks ...), Sequence building, and tween control
// (Play, Pause, Restart, Rewind, Complete, Kill, Goto ...).
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null && t.active)
            {
                t.easeType = ease == Ease.Unset ? DOTween.defaultEaseType : ease;
                // The overshoot and period are reset to fixed numbers here; DOTween resets them to
                // its global defaults (DOTween.defaultEaseOvershootOrAmplitude and
                // defaultEasePeriod), which start at these same values but can be changed.
                t.easeOvershootOrAmplitude = 1.70158f;
                t.easePeriod = 0f;
            }
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            if (t != null && t.active)
            {
                t.easeType = ease;
                t.easeOvershootOrAmplitude = overshoot;
            }
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
        {
            if (t != null && t.active)
            {
                t.easeType = ease;
                t.easeOvershootOrAmplitude = amplitude;
                t.easePeriod = period;
            }
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && t.active && !t.playedOnce)
                t.delay = Math.Max(0f, delay);
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            return SetLoops(t, loops, t == null ? LoopType.Restart : t.loopType);
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null && t.active && !t.playedOnce)
            {
                t.loops = loops < 0 ? -1 : loops == 0 ? 1 : loops;
                if (t.sequenceParent != null && t.loops < 0)
                    t.loops = 1;
                t.loopType = loopType;
            }
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            if (t != null && t.active)
                t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (t != null && t.active)
                t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            if (t != null && t.active)
                t.id = id;
            return t;
        }

        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            if (t != null && t.active)
                t.target = target;
            return t;
        }

        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
        {
            if (t != null && t.active && !t.startupDone)
                t.isRelative = isRelative;
            return t;
        }

        public static T From<T>(this T t) where T : Tweener
        {
            return From(t, false);
        }

        public static T From<T>(this T t, bool isRelative) where T : Tweener
        {
            if (t != null && t.active)
                t.SetFrom(isRelative || t.isRelative);
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
                t.onStart = action;
            return t;
        }

        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
                t.onPlay = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
                t.onUpdate = action;
            return t;
        }

        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
                t.onStepComplete = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
                t.onComplete = action;
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
                t.onKill = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            return s == null ? null : s.Add(s.EndTime, t);
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            return s == null ? null : s.Add(s.JoinTime, t);
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            return s == null ? null : s.Add(atPosition, t);
        }

        public static Sequence Prepend(this Sequence s, Tween t)
        {
            if (s == null || t == null || !t.active || t.sequenceParent != null)
                return s;
            return s.Shift(t.Span).Add(0, t);
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            return s == null ? null : s.AddCallback(s.EndTime + interval, null);
        }

        public static Sequence PrependInterval(this Sequence s, float interval)
        {
            return s == null ? null : s.Shift(interval);
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            return s == null ? null : s.AddCallback(s.EndTime, callback);
        }

        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
        {
            return s == null ? null : s.AddCallback(atPosition, callback);
        }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.active && !t.isPlaying)
            {
                t.isPlaying = !(t.isComplete && !t.isBackwards);
                if (t.isPlaying && t.playedOnce)
                    Tween.Fire(t.onPlay);
            }
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null && t.active && t.isPlaying)
            {
                t.isPlaying = false;
                Tween.Fire(t.onPause);
            }
            return t;
        }

        public static void TogglePause(this Tween t)
        {
            if (t != null && t.isPlaying)
                t.Pause();
            else
                t.Play();
        }

        public static void PlayForward(this Tween t)
        {
            if (t == null || !t.active)
                return;
            t.isBackwards = false;
            t.Play();
        }

        public static void PlayBackwards(this Tween t)
        {
            if (t == null || !t.active)
                return;
            t.isBackwards = true;
            // No onPlay callback fires here; DOTween sends PlayBackwards through its normal play
            // step, which can fire onPlay when the tween is not already at its start.
            t.isPlaying = t.position > 0;
        }

        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1)
        {
            if (t == null || !t.active)
                return;
            if (changeDelayTo >= 0)
                t.delay = changeDelayTo;
            t.DoRewind(includeDelay);
            t.isBackwards = false;
            // This stub never fires onPlay on a restart; DOTween can fire it when it restarts a
            // paused tween that has already played.
            t.isPlaying = true;
        }

        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            // Only null is refused here, so a killed tween is still rewound; DOTween refuses an
            // inactive tween and leaves it alone.
            if (t != null)
                t.DoRewind(includeDelay);
        }

        public static void Complete(this Tween t)
        {
            if (t == null || !t.active || t.loops < 0 || t.isComplete)
                return;
            t.elapsedDelay = t.delay;
            t.GotoPos(t.FullDuration, true);
        }

        public static void Goto(this Tween t, float to, bool andPlay = false)
        {
            if (t == null || !t.active)
                return;
            t.elapsedDelay = t.delay;
            t.GotoPos(to, true);
            if (t.active)
                t.isPlaying = andPlay && !t.isComplete;
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active)
                return;
            if (complete)
                t.Complete();
            t.DoKill();
        }

        public static bool IsActive(this Tween t)
        {
            return t != null && t.active;
        }

        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.active && t.isPlaying;
        }

        public static bool IsComplete(this Tween t)
        {
            return t != null && t.active && t.isComplete;
        }

        public static float Elapsed(this Tween t, bool includeLoops = true)
        {
            if (t == null || !t.active)
                return 0f;
            if (includeLoops)
                return (float)t.position;
            return (float)(t.position - (double)t.completedLoops * t.duration);
        }

        public static float Duration(this Tween t, bool includeLoops = true)
        {
            if (t == null || !t.active)
                return 0f;
            return includeLoops ? (t.loops < 0 ? Mathf.Infinity : t.duration * t.loops) : t.duration;
        }
    }
}
