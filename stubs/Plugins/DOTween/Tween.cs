// Stand-in for DOTween's (Demigiant) Tween, Tweener and Sequence: tweens really interpolate over the engine
// loop's time, with delay, loops (Restart/Yoyo/Incremental), eases, callbacks, From, relative values and
// nested Sequence timing. DOTween (DOTween.cs) steps them from EngineLoop.Updating.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Advance first uses up the delay, then moves the position through GotoPos. GotoPos clamps the
    /// position to FullDuration and splits it into a loop index and a local time. ApplyAt then
    /// writes the eased value, after which GotoPos fires the step, complete or rewind callbacks. A
    /// Sequence's ApplyAt scales its eased ratio to sequence time, and MoveTo drives each nested
    /// tween's GotoPos in time order. Completion auto-kills only tweens that have no
    /// sequenceParent.
    /// </summary>
    public abstract class Tween
    {
        public float timeScale = 1f;
        public bool isBackwards;
        public object id;
        public object target;
        public TweenCallback onPlay;
        public TweenCallback onPause;
        public TweenCallback onRewind;
        public TweenCallback onUpdate;
        public TweenCallback onStepComplete;
        public TweenCallback onComplete;
        public TweenCallback onKill;
        internal TweenCallback onStart;

        internal float delay;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType = Ease.OutQuad;
        internal float easeOvershootOrAmplitude = 1.70158f;
        internal float easePeriod;
        internal bool autoKill = true;
        internal bool isIndependentUpdate;
        internal bool isRelative;
        internal bool active = true;
        internal bool isPlaying = true;
        internal bool startupDone;
        internal bool playedOnce;
        internal bool isComplete;
        internal Sequence sequenceParent;
        internal double elapsedDelay;
        internal double position;
        internal int completedLoops;

        internal double FullDuration
        {
            get { return loops < 0 ? double.PositiveInfinity : (double)duration * loops; }
        }

        // Time a Sequence gives this tween: its delay and all its loops.
        internal double Span
        {
            get { return delay + (double)duration * Math.Max(1, loops); }
        }

        internal void DoStartup()
        {
            if (startupDone)
                return;
            startupDone = true;
            Startup();
        }

        protected virtual void Startup()
        {
        }

        internal abstract void ApplyAt(int loopIndex, double local);

        internal float EasedRatio(int loopIndex, double local)
        {
            float t = duration > 0f ? (float)(local / duration) : 1f;
            if (loopType == LoopType.Yoyo && loopIndex % 2 == 1)
                t = 1f - t;
            return EaseManager.Evaluate(easeType, t, easeOvershootOrAmplitude, easePeriod);
        }

        // A frame's worth of time, from the manager.
        internal void Advance(float dt)
        {
            if (!active || !isPlaying)
                return;
            if (!isBackwards && elapsedDelay < delay)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay)
                    return;
                dt = (float)(elapsedDelay - delay);
                elapsedDelay = delay;
            }
            GotoPos(position + (isBackwards ? -dt : dt) * timeScale, true);
        }

        internal void GotoPos(double to, bool callbacks)
        {
            if (!active)
                return;
            if (!playedOnce)
            {
                playedOnce = true;
                DoStartup();
                if (callbacks)
                {
                    Fire(onStart);
                    Fire(onPlay);
                }
            }
            double total = FullDuration;
            if (to < 0)
                to = 0;
            if (to >= total - 1e-6)
                to = total;
            int prevLoops = completedLoops;
            int loopIndex;
            double local;
            if (to >= total)
            {
                loopIndex = Math.Max(0, loops - 1);
                local = duration;
                completedLoops = loops;
            }
            else
            {
                loopIndex = duration > 0f ? (int)Math.Floor(to / duration) : 0;
                local = to - (double)loopIndex * duration;
                completedLoops = loopIndex;
            }
            position = to;
            bool wasComplete = isComplete;
            isComplete = to >= total;
            ApplyAt(loopIndex, local);
            if (!callbacks || !active)
                return;
            Fire(onUpdate);
            for (int i = prevLoops; i < completedLoops && active; i++)
                Fire(onStepComplete);
            if (isComplete && !wasComplete && active)
            {
                isPlaying = false;
                Fire(onComplete);
                if (autoKill && sequenceParent == null)
                    DoKill();
            }
            else if (isBackwards && to <= 0 && isPlaying)
            {
                isPlaying = false;
                Fire(onRewind);
            }
        }

        internal void DoKill()
        {
            if (!active)
                return;
            active = false;
            isPlaying = false;
            DOTween.Remove(this);
            Fire(onKill);
            OnKilled();
        }

        internal virtual void OnKilled()
        {
        }

        internal void DoRewind(bool includeDelay)
        {
            if (!active)
                return;
            if (playedOnce)
                GotoPos(0, false);
            OnRewound();
            isComplete = false;
            completedLoops = 0;
            isPlaying = false;
            if (includeDelay)
                elapsedDelay = 0;
            Fire(onRewind);
        }

        internal virtual void OnRewound()
        {
        }

        internal static void Fire(TweenCallback c)
        {
            if (c == null)
                return;
            try
            {
                c();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    public abstract class Tweener : Tween
    {
        internal bool isFrom;

        internal abstract void SetFrom(bool relative);
    }

    // A tween of one value read by a getter and written by a setter. evaluate(start, end, t) gives the value at
    // eased ratio t (unclamped, so Back/Elastic overshoot); add gives start + end for relative values.
    internal sealed class ValueTweener<T> : Tweener
    {
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly Func<T, T, float, T> evaluate;
        readonly Func<T, T, T> add;
        internal T startValue;
        internal T endValue;
        internal Action<ValueTweener<T>> onStartup;
        internal bool hasStart;

        internal ValueTweener(Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> evaluate, Func<T, T, T> add)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = Math.Max(0f, duration);
            this.evaluate = evaluate;
            this.add = add;
            easeType = DOTween.defaultEaseType;
        }

        protected override void Startup()
        {
            if (!hasStart)
                startValue = getter();
            if (isRelative && !isFrom && add != null)
                endValue = add(startValue, endValue);
            onStartup?.Invoke(this);
        }

        internal override void SetFrom(bool relative)
        {
            if (startupDone)
                return;
            startupDone = true;
            isFrom = true;
            T current = getter();
            startValue = relative && add != null ? add(current, endValue) : endValue;
            endValue = current;
            onStartup?.Invoke(this);
            setter(startValue);
        }

        internal override void ApplyAt(int loopIndex, double local)
        {
            float e = EasedRatio(loopIndex, local);
            if (loopType == LoopType.Incremental)
                e += loopIndex;
            setter(evaluate(startValue, endValue, e));
        }
    }

    public sealed class Sequence : Tween
    {
        class Item
        {
            public double time;
            public Tween tween;
            public TweenCallback callback;
        }

        readonly List<Item> items = new List<Item>();
        double lastTweenInsertTime;
        double applied = -1;
        int lastLoop;

        internal Sequence()
        {
            easeType = Ease.Linear;
        }

        internal Sequence Add(double time, Tween t)
        {
            if (t == null || !t.active || t.sequenceParent != null || t == this)
                return this;
            DOTween.Remove(t);
            t.sequenceParent = this;
            t.isPlaying = true;
            if (t.loops < 0)
                t.loops = 1;
            items.Add(new Item { time = time, tween = t });
            lastTweenInsertTime = time;
            duration = Math.Max(duration, (float)(time + t.Span));
            return this;
        }

        internal Sequence AddCallback(double time, TweenCallback c)
        {
            if (c != null)
                items.Add(new Item { time = time, callback = c });
            duration = Math.Max(duration, (float)time);
            return this;
        }

        internal Sequence Shift(double by)
        {
            foreach (Item it in items)
                it.time += by;
            duration += (float)by;
            return this;
        }

        internal double EndTime
        {
            get { return duration; }
        }

        internal double JoinTime
        {
            get { return lastTweenInsertTime; }
        }

        internal override void ApplyAt(int loopIndex, double local)
        {
            double to = EasedRatio(loopIndex, local) * (double)duration;
            if (applied >= 0 && loopIndex > lastLoop && loopType != LoopType.Yoyo)
            {
                MoveTo(duration);
                OnRewound();
            }
            lastLoop = loopIndex;
            MoveTo(to);
        }

        // Moves every nested tween and callback to sequence time to, in time order (reverse order going back).
        void MoveTo(double to)
        {
            double from = applied;
            bool forward = to >= from;
            var ordered = new List<Item>(items);
            ordered.Sort((a, b) => a.time.CompareTo(b.time));
            if (!forward)
                ordered.Reverse();
            foreach (Item it in ordered)
            {
                if (!active)
                    return;
                if (it.callback != null)
                {
                    if (forward && it.time > from && it.time <= to || forward && from < 0 && it.time <= to)
                        Fire(it.callback);
                    continue;
                }
                Tween t = it.tween;
                double childTo = to - it.time - t.delay;
                if (forward)
                {
                    if (childTo < 0 || childTo == 0 && !t.playedOnce && t.duration > 0 || t.isComplete && childTo >= t.FullDuration)
                        continue;
                }
                else if (!t.playedOnce || from <= it.time + t.delay)
                {
                    continue;
                }
                t.GotoPos(Math.Max(0, childTo), true);
            }
            applied = to;
        }

        internal override void OnRewound()
        {
            MoveTo(0);
            applied = -1;
            lastLoop = 0;
        }

        internal override void OnKilled()
        {
            foreach (Item it in items)
            {
                if (it.tween != null)
                {
                    it.tween.active = false;
                    it.tween.isPlaying = false;
                }
            }
        }
    }
}
