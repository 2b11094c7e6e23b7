// Stand-in for DOTween's (Demigiant) DOTween class: creates tweens and sequences, keeps the live ones and
// advances them once a frame from EngineLoop.Updating by Time.deltaTime (unscaledDeltaTime with
// SetUpdate(true)). Tweens whose target Unity object was destroyed are killed, as in DOTween's safe mode.
// The player's quitting (EngineLoop.Reset) ends them all.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Ease defaultEaseType = Ease.OutQuad;
        public static float timeScale = 1f;

        static readonly List<Tween> tweens = new List<Tween>();
        static bool hooked;

        internal static T Register<T>(T t) where T : Tween
        {
            if (!hooked)
            {
                hooked = true;
                EngineLoop.Updating += Update;
                EngineLoop.Quitting += tweens.Clear;
            }
            tweens.Add(t);
            return t;
        }

        internal static void Remove(Tween t)
        {
            tweens.Remove(t);
        }

        static void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active)
                    continue;
                if (t.target is UnityEngine.Object o && o == null)
                {
                    t.active = false;
                    tweens.Remove(t);
                    continue;
                }
                try
                {
                    t.Advance((t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime) * timeScale);
                }
                catch (Exception e)
                {
                    Debug.LogWarning("DOTween: a tween was killed because its update threw: " + e.Message);
                    t.DoKill();
                }
            }
        }

        internal static List<Tween> Targeting(object target)
        {
            return tweens.FindAll(t => t.active && Equals(t.target, target));
        }

        static List<Tween> Match(object targetOrId)
        {
            return tweens.FindAll(t => t.active && (targetOrId == null || Equals(t.target, targetOrId) || Equals(t.id, targetOrId)));
        }

        public static Sequence Sequence()
        {
            return Register(new Sequence());
        }

        internal static ValueTweener<T> To<T>(Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> evaluate, Func<T, T, T> add)
        {
            return Register(new ValueTweener<T>(getter, setter, endValue, duration, evaluate, add));
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return To(() => getter(), x => setter(x), endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b);
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return To(() => getter(), x => setter(x), endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * (double)t), (a, b) => a + b);
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return To(() => getter(), x => setter(x), endValue, duration, Vector2.LerpUnclamped, (a, b) => a + b);
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return To(() => getter(), x => setter(x), endValue, duration, Vector3.LerpUnclamped, (a, b) => a + b);
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return To(() => getter(), x => setter(x), endValue, duration, Color.LerpUnclamped, (a, b) => a + b);
        }

        // A virtual tween: setter gets the values from startValue to endValue.
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return To(() => startValue, x => setter(x), endValue, duration, (a, b, r) => a + (b - a) * r, (a, b) => a + b);
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            if (targetOrId == null)
                return 0;
            return KillList(Match(targetOrId), complete);
        }

        public static int KillAll(bool complete = false)
        {
            return KillList(Match(null), complete);
        }

        static int KillList(List<Tween> list, bool complete)
        {
            foreach (Tween t in list)
            {
                if (complete)
                    t.Complete();
                t.DoKill();
            }
            return list.Count;
        }

        public static int RewindAll(bool includeDelay = true)
        {
            List<Tween> list = Match(null);
            foreach (Tween t in list)
                t.DoRewind(includeDelay);
            return list.Count;
        }

        /// <summary>
        /// Here a null targetOrId matches every live tween, because Match treats null as all;
        /// DOTween instead returns 0 for null in Pause, and likewise in Play, Restart and Complete.
        /// </summary>
        public static int Pause(object targetOrId)
        {
            List<Tween> list = Match(targetOrId);
            foreach (Tween t in list)
                t.Pause();
            return list.Count;
        }

        public static int Play(object targetOrId)
        {
            List<Tween> list = Match(targetOrId);
            foreach (Tween t in list)
                t.Play();
            return list.Count;
        }

        public static int Restart(object targetOrId, bool includeDelay = true)
        {
            List<Tween> list = Match(targetOrId);
            foreach (Tween t in list)
                t.Restart(includeDelay);
            return list.Count;
        }

        public static int Complete(object targetOrId)
        {
            List<Tween> list = Match(targetOrId);
            foreach (Tween t in list)
                t.Complete();
            return list.Count;
        }

        public static bool IsTweening(object targetOrId)
        {
            return Match(targetOrId).Exists(t => t.isPlaying);
        }
    }
}
