// Stand-in for Unity's UnityEngine.AnimationClip, AnimationEvent, AnimationCurve and Keyframe (engine stand-in).
// Clips are art that is not in the project, so every clip is a blank placeholder of PlaceholderLength seconds
// with no curves, unless a curve is set on it: it then lasts until the curve's last key (the curve's values
// are not sampled). Its events are real and fire by name while an Animation plays it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationEvent
    {
        public float time { get; set; }
        public string functionName { get; set; } = "";
        public string stringParameter { get; set; } = "";
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
        public SendMessageOptions messageOptions { get; set; } = SendMessageOptions.RequireReceiver;

        internal AnimationState state;

        public AnimationState animationState
        {
            get { return state; }
        }
    }

    public sealed class AnimationClip : Object
    {
        internal const float PlaceholderLength = 1f;

        [NonSerialized] internal List<AnimationEvent> eventList = new List<AnimationEvent>();

        float curveEnd;

        public float length
        {
            get { return curveEnd > 0f ? curveEnd : PlaceholderLength; }
        }

        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            foreach (Keyframe key in curve?.keys ?? new Keyframe[0])
                curveEnd = Math.Max(curveEnd, key.time);
        }

        public float frameRate { get; set; } = 60f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; } = true;

        public AnimationEvent[] events
        {
            get { return eventList.ToArray(); }
            set
            {
                eventList = new List<AnimationEvent>(value ?? new AnimationEvent[0]);
                eventList.Sort((a, b) => a.time.CompareTo(b.time));
            }
        }

        public void AddEvent(AnimationEvent evt)
        {
            if (evt == null)
                throw new ArgumentNullException(nameof(evt));
            int i = eventList.FindLastIndex(e => e.time <= evt.time);
            eventList.Insert(i + 1, evt);
        }

        public void SampleAnimation(GameObject go, float time)
        {
        }
    }

    public struct Keyframe
    {
        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }

        public float time { get; set; }
        public float value { get; set; }
    }

    public class AnimationCurve
    {
        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys ?? new Keyframe[0];
        }

        public Keyframe[] keys { get; set; }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }
    }
}
