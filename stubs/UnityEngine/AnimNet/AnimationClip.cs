// Stand-in for Unity's UnityEngine.AnimationClip and AnimationEvent (engine stand-in). Clips are art that is
// not in the project, so every clip is a blank placeholder of PlaceholderLength seconds with no curves; its
// events are real and fire by name while an Animation plays it.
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

        public float length
        {
            get { return PlaceholderLength; }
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
}
