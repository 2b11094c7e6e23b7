// Stand-in for Unity's legacy animation player: UnityEngine.Animation, AnimationState, TrackedReference and
// the WrapMode, PlayMode, QueueMode, AnimationBlendMode and AnimationCullingType enums (engine stand-in).
// States advance on the player loop (scaled by speed, from the state's time: one played backwards from 0 ends at once, as in Unity),
// a non-looping state ends after its length and the queue goes on, weights fade for CrossFade and Blend, and
// clip events are sent by name to the MonoBehaviours of the GameObject; each frame, and on Sample, a playing
// state poses its clip's curves. A name the component does not hold
// gets a blank placeholder clip of that name (AnimationClip's placeholder length), so Play("x") works and ends.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum WrapMode
    {
        Once = 1,
        Loop = 2,
        PingPong = 4,
        Default = 0,
        ClampForever = 8,
        Clamp = 1
    }

    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4
    }

    public enum QueueMode
    {
        CompleteOthers = 0,
        PlayNow = 2
    }

    public enum AnimationBlendMode
    {
        Blend = 0,
        Additive = 1
    }

    public enum AnimationCullingType
    {
        AlwaysAnimate = 0,
        BasedOnRenderers = 1
    }

    public class TrackedReference
    {
        public static implicit operator bool(TrackedReference exists)
        {
            // Only a null reference tests false here; Unity's TrackedReference also tests false
            // once the native object it tracks is gone.
            return !(exists is null);
        }
    }

    public sealed class AnimationState : TrackedReference
    {
        internal readonly Animation owner;
        readonly AnimationClip m_Clip;
        WrapMode m_WrapMode;
        float m_Time;
        bool cursorInclusive = true;
        internal float fadeTarget = -1f;
        internal float fadeRate;
        internal bool stopWhenFaded;

        internal AnimationState(Animation owner, string name, AnimationClip clip)
        {
            this.owner = owner;
            this.name = name;
            m_Clip = clip;
        }

        public string name { get; set; }
        public AnimationClip clip { get { return m_Clip; } }
        public bool enabled { get; set; }
        public float speed { get; set; } = 1f;
        public float weight { get; set; }
        public int layer { get; set; }
        public AnimationBlendMode blendMode { get; set; }
        public float length { get { return m_Clip.length; } }

        public float time
        {
            get { return m_Time; }
            set
            {
                m_Time = value;
                cursorInclusive = true;
            }
        }

        public float normalizedTime
        {
            get { return length > 0f ? m_Time / length : 0f; }
            set { time = value * length; }
        }

        public WrapMode wrapMode
        {
            get
            {
                if (m_WrapMode != WrapMode.Default)
                    return m_WrapMode;
                if (m_Clip.wrapMode != WrapMode.Default)
                    return m_Clip.wrapMode;
                return owner.wrapMode == WrapMode.Default ? WrapMode.Once : owner.wrapMode;
            }
            set { m_WrapMode = value; }
        }

        internal void Start(float fadeLength)
        {
            if (!enabled)
            {
                time = m_Time;
                enabled = true;
                if (fadeLength <= 0f)
                    weight = 1f;
            }
            FadeTo(1f, fadeLength, false);
        }

        internal void FadeTo(float target, float fadeLength, bool stop)
        {
            if (fadeLength <= 0f)
            {
                weight = target;
                fadeTarget = -1f;
                if (stop && target <= 0f)
                    Halt();
                return;
            }
            fadeTarget = target;
            fadeRate = Math.Abs(target - weight) / fadeLength;
            stopWhenFaded = stop;
        }

        internal void Halt()
        {
            enabled = false;
            weight = 0f;
            fadeTarget = -1f;
            time = 0f;
        }

        // Advances the state by dt; a non-looping state stops and rewinds at its end (a paused one holds).
        internal void Advance(float dt)
        {
            if (fadeTarget >= 0f)
            {
                weight = Mathf.MoveTowards(weight, fadeTarget, fadeRate * dt);
                if (weight == fadeTarget)
                {
                    fadeTarget = -1f;
                    if (stopWhenFaded && weight <= 0f)
                    {
                        Halt();
                        return;
                    }
                }
            }
            float len = length;
            float from = m_Time;
            float to = from + dt * speed;
            WrapMode mode = wrapMode;
            // PingPong takes the Loop path here, so time keeps growing and events fire cycle by
            // cycle in one direction, unlike Unity, where PingPong plays the clip forward and then
            // backward.
            if (mode == WrapMode.Loop || mode == WrapMode.PingPong)
            {
                m_Time = to;
                if (len > 0f)
                    FireLooping(from, to, len);
                return;
            }
            bool ends = mode != WrapMode.ClampForever && (speed > 0f ? to >= len : speed < 0f && to <= 0f);
            if (ends)
                to = speed > 0f ? len : 0f;
            m_Time = to;
            FireRange(Mathf.Clamp(from, 0f, len), Mathf.Clamp(to, 0f, len));
            if (ends && enabled && m_Time == to)
                Halt();
        }

        void FireLooping(float from, float to, float len)
        {
            int guard = 0;
            float a = from;
            while (a != to && guard++ < 64)
            {
                float cycle = Mathf.Floor(a / len) * len;
                if (to > a)
                {
                    float end = Math.Min(to, cycle + len);
                    FireRange(a - cycle, end - cycle);
                    a = end;
                    if (a == cycle + len && a != to)
                        cursorInclusive = true;
                }
                else
                {
                    if (a == cycle)
                        cycle -= len;
                    float end = Math.Max(to, cycle);
                    FireRange(a - cycle, end - cycle);
                    a = end;
                    if (a == cycle && a != to)
                        cursorInclusive = true;
                }
            }
        }

        // Fires the clip's events after 'from' up to 'to' (at 'from' too on the first step after a start or a jump).
        void FireRange(float from, float to)
        {
            AnimationEvent[] events = m_Clip.eventList.ToArray();
            bool forward = to >= from;
            if (!forward)
                Array.Reverse(events);
            foreach (AnimationEvent e in events)
            {
                bool hit = forward
                    ? (e.time > from || (cursorInclusive && e.time == from)) && e.time <= to
                    : (e.time < from || (cursorInclusive && e.time == from)) && e.time >= to;
                if (hit)
                {
                    e.state = this;
                    owner.SendEvent(e);
                }
            }
            cursorInclusive = false;
        }
    }

    public sealed class Animation : Behaviour, IEnumerable, IFrameTicked
    {
        // The serialized part (copied by Instantiate): the clips under their names. States are runtime data.
        List<string> clipNames = new List<string>();
        List<AnimationClip> clips = new List<AnimationClip>();
        WrapMode m_WrapMode;
        [NonSerialized] List<AnimationState> states;
        [NonSerialized] List<(AnimationState state, float fade, PlayMode mode)> queue;
        [NonSerialized] bool started;

        public Animation()
        {
            MediaLoop.Register(this);
        }

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        /// <summary>
        /// cullingType is only stored: Tick advances and poses every enabled state regardless,
        /// unlike Unity, where BasedOnRenderers pauses the animation while the renderers are not
        /// visible.
        /// </summary>
        public AnimationCullingType cullingType { get; set; }

        public WrapMode wrapMode
        {
            get { return m_WrapMode; }
            set
            {
                m_WrapMode = value;
                foreach (AnimationState s in States)
                    s.wrapMode = value;
            }
        }

        List<AnimationState> States
        {
            get
            {
                if (states == null)
                {
                    states = new List<AnimationState>();
                    for (int i = 0; i < clipNames.Count; i++)
                        states.Add(new AnimationState(this, clipNames[i], clips[i] ?? new AnimationClip { name = clipNames[i] }));
                }
                return states;
            }
        }

        List<(AnimationState state, float fade, PlayMode mode)> Queue
        {
            get { return queue ?? (queue = new List<(AnimationState, float, PlayMode)>()); }
        }

        public AnimationState this[string name]
        {
            get { return GetState(name); }
        }

        public bool isPlaying
        {
            get { return States.Exists(s => s.enabled); }
        }

        internal AnimationState GetState(string name)
        {
            if (name == null)
                return null;
            AnimationState state = States.Find(s => s.name == name);
            if (state == null)
            {
                // A name the component does not hold is added as a new state, unlike Unity, where
                // the indexer gives null for such a name and Play returns false.
                AnimationClip c = clip != null && clip.name == name ? clip : new AnimationClip { name = name };
                state = Add(c, name);
            }
            return state;
        }

        public bool Play()
        {
            return Play(PlayMode.StopSameLayer);
        }

        public bool Play(PlayMode mode)
        {
            if (clip == null)
                return false;
            return Play(clip.name, mode);
        }

        public bool Play(string animation)
        {
            return Play(animation, PlayMode.StopSameLayer);
        }

        public bool Play(string animation, PlayMode mode)
        {
            AnimationState state = GetState(animation);
            if (state == null)
                return false;
            MediaLoop.Register(this);
            StopOthers(state, mode, 0f);
            state.Start(0f);
            return true;
        }

        public void CrossFade(string animation)
        {
            CrossFade(animation, 0.3f, PlayMode.StopSameLayer);
        }

        public void CrossFade(string animation, float fadeLength)
        {
            CrossFade(animation, fadeLength, PlayMode.StopSameLayer);
        }

        public void CrossFade(string animation, float fadeLength, PlayMode mode)
        {
            AnimationState state = GetState(animation);
            if (state == null)
                return;
            MediaLoop.Register(this);
            StopOthers(state, mode, fadeLength);
            state.Start(fadeLength);
        }

        public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f)
        {
            AnimationState state = GetState(animation);
            if (state == null)
                return;
            MediaLoop.Register(this);
            if (!state.enabled)
            {
                state.Start(fadeLength);
            }
            state.FadeTo(targetWeight, fadeLength, false);
        }

        public AnimationState PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer)
        {
            return Enqueue(animation, 0f, queue, mode);
        }

        public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer)
        {
            return Enqueue(animation, fadeLength, queue, mode);
        }

        AnimationState Enqueue(string animation, float fade, QueueMode queueMode, PlayMode mode)
        {
            // The queue holds this named state itself, so queuing the clip that is playing
            // restarts that same state; Unity instead plays a queued animation as a clone of its
            // state.
            AnimationState state = GetState(animation);
            if (state == null)
                return null;
            MediaLoop.Register(this);
            if (queueMode == QueueMode.PlayNow || !isPlaying)
                StartQueued(state, fade, mode);
            else
                Queue.Add((state, fade, mode));
            return state;
        }

        void StartQueued(AnimationState state, float fade, PlayMode mode)
        {
            StopOthers(state, mode, fade);
            state.enabled = false;
            state.time = state.speed < 0f ? state.length : 0f;
            state.Start(fade);
        }

        void StopOthers(AnimationState keep, PlayMode mode, float fadeLength)
        {
            foreach (AnimationState s in States)
            {
                if (s == keep || !s.enabled || (mode == PlayMode.StopSameLayer && s.layer != keep.layer))
                    continue;
                s.FadeTo(0f, fadeLength, true);
            }
        }

        public void Stop()
        {
            foreach (AnimationState s in States)
                s.Halt();
            Queue.Clear();
        }

        public void Stop(string name)
        {
            AnimationState s = States.Find(x => x.name == name);
            if (s != null)
                s.Halt();
        }

        public void Rewind()
        {
            foreach (AnimationState s in States)
                s.time = 0f;
        }

        public void Rewind(string name)
        {
            AnimationState s = States.Find(x => x.name == name);
            if (s != null)
                s.time = 0f;
        }

        public void Sample()
        {
            foreach (AnimationState s in States.ToArray())
            {
                if (s.enabled)
                    Pose(s, s.time);
            }
        }

        void Pose(AnimationState s, float time)
        {
            // Weight, layer and blendMode are never read when posing: each enabled state is
            // sampled in full at its own time, unlike Unity, which mixes states by weight and
            // blend mode.
            s.clip.SampleAnimation(gameObject, s.wrapMode == WrapMode.Loop ? Mathf.Repeat(time, s.length) : time);
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = States.Find(x => x.name == name);
            return s != null && s.enabled;
        }

        public AnimationClip GetClip(string name)
        {
            // Through GetState, any non-null name gets a clip here, while Unity's GetClip gives
            // null for a name it does not hold.
            AnimationState s = GetState(name);
            return s == null ? null : s.clip;
        }

        public int GetClipCount()
        {
            return States.Count;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null || newName == null)
                return;
            RemoveClip(newName);
            Add(clip, newName);
        }

        AnimationState Add(AnimationClip c, string name)
        {
            var state = new AnimationState(this, name, c);
            States.Add(state);
            clipNames.Add(name);
            clips.Add(c);
            return state;
        }

        public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame, bool addLoopFrame = false)
        {
            // firstFrame, lastFrame and addLoopFrame are ignored and the whole clip is added,
            // unlike Unity, which adds a clip cut to that frame range.
            AddClip(clip, newName);
        }

        public void RemoveClip(AnimationClip clip)
        {
            foreach (AnimationState s in States.FindAll(x => x.clip == clip))
                RemoveClip(s.name);
            if (this.clip == clip)
                this.clip = null;
        }

        public void RemoveClip(string clipName)
        {
            States.RemoveAll(s => s.name == clipName);
            int i = clipNames.IndexOf(clipName);
            if (i >= 0)
            {
                clipNames.RemoveAt(i);
                clips.RemoveAt(i);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return States.ToArray().GetEnumerator();
        }

        void IFrameTicked.Tick(float dt)
        {
            if (!enabled || !gameObject.activeInHierarchy)
                return;
            if (!started)
            {
                started = true;
                if (playAutomatically && clip != null && !isPlaying)
                    Play();
            }
            foreach (AnimationState s in States.ToArray())
            {
                if (s.enabled)
                {
                    s.Advance(dt);
                    // The pose: at the state's time, or at the end it stopped at.
                    Pose(s, s.enabled ? s.time : s.speed < 0f ? 0f : s.length);
                }
            }
            while (Queue.Count > 0 && !isPlaying)
            {
                var next = Queue[0];
                Queue.RemoveAt(0);
                StartQueued(next.state, next.fade, next.mode);
            }
        }

        // Sends an animation event to the MonoBehaviours of this GameObject, as Unity does: the method named
        // functionName is called with no argument or with the event's parameter that matches its one parameter.
        internal void SendEvent(AnimationEvent e)
        {
            if (string.IsNullOrEmpty(e.functionName))
                return;
            bool received = false;
            foreach (MonoBehaviour b in gameObject.GetComponents<MonoBehaviour>())
            {
                MethodInfo method = FindEventMethod(b.GetType(), e.functionName);
                if (method == null)
                    continue;
                received = true;
                ParameterInfo[] ps = method.GetParameters();
                object[] args = ps.Length == 0 ? null : new[] { EventArgument(ps[0].ParameterType, e) };
                try
                {
                    method.Invoke(b, args);
                }
                catch (TargetInvocationException ex)
                {
                    Debug.LogException(ex.InnerException ?? ex);
                }
            }
            if (!received && e.messageOptions == SendMessageOptions.RequireReceiver)
                Debug.LogError("AnimationEvent '" + e.functionName + "' on animation '" + (e.state != null ? e.state.name : "") + "' has no receiver! Are you missing a component?");
        }

        static MethodInfo FindEventMethod(Type type, string name)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters)
                        return m;
                }
            }
            return null;
        }

        static object EventArgument(Type type, AnimationEvent e)
        {
            if (type == typeof(AnimationEvent))
                return e;
            if (type == typeof(string))
                return e.stringParameter;
            if (type == typeof(float))
                return e.floatParameter;
            if (type == typeof(int))
                return e.intParameter;
            if (type.IsEnum)
                return Enum.ToObject(type, e.intParameter);
            if (type.IsInstanceOfType(e.objectReferenceParameter))
                return e.objectReferenceParameter;
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }
    }
}
