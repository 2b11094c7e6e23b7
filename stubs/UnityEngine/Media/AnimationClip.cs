// Stand-in for Unity's UnityEngine.AnimationClip, AnimationEvent, AnimationCurve and Keyframe (engine stand-in).
// Clips are art that is not in the project, so every clip is a blank placeholder of PlaceholderLength seconds
// with no curves, unless a curve is set on it: it then lasts until the curve's last key, and an Animation
// playing or sampling it sets the Transform value the curve names (localPosition, localEulerAngles or
// localScale, one axis), the curve read linearly between its keys. Its events are real and fire by name
// while an Animation plays it.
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

        [NonSerialized] readonly List<(string path, string property, AnimationCurve curve)> curves = new List<(string, string, AnimationCurve)>();

        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            foreach (Keyframe key in curve?.keys ?? new Keyframe[0])
                curveEnd = Math.Max(curveEnd, key.time);
            if (curve != null && type == typeof(Transform))
                curves.Add((relativePath, propertyName, curve));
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
            foreach (var (path, property, curve) in curves)
            {
                Transform t = path == "" ? go.transform : go.transform.Find(path);
                int dot = property.LastIndexOf('.');
                int axis = dot < 0 ? -1 : "xyz".IndexOf(property.Substring(dot + 1));
                if (t == null || axis < 0 || property.Length != dot + 2)
                    continue;
                string name = property.Substring(0, dot);
                Vector3 v = name == "localPosition" ? t.localPosition : name == "localEulerAngles" ? t.localEulerAngles : t.localScale;
                v[axis] = curve.Evaluate(time);
                if (name == "localPosition")
                    t.localPosition = v;
                else if (name == "localEulerAngles")
                    t.localEulerAngles = v;
                else if (name == "localScale")
                    t.localScale = v;
            }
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

        // The value at time: linear between the keys around it, the first or last key's outside them.
        public float Evaluate(float time)
        {
            if (keys.Length == 0)
                return 0f;
            for (int i = 1; i < keys.Length; i++)
            {
                if (time < keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    return time <= a.time ? a.value : a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
                }
            }
            return keys[keys.Length - 1].value;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }
    }
}
