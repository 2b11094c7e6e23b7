// Stand-in helper for the per-frame work of Unity's animation and video players (engine stand-in):
// components that need time to pass register here and are ticked once a frame from EngineLoop.Updating.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal interface IFrameTicked
    {
        void Tick(float deltaTime);
    }

    internal static class MediaLoop
    {
        static readonly List<IFrameTicked> items = new List<IFrameTicked>();
        static readonly HashSet<IFrameTicked> known = new HashSet<IFrameTicked>();
        static bool hooked;

        internal static void Register(IFrameTicked item)
        {
            lock (items)
            {
                if (!hooked)
                {
                    EngineLoop.Updating += Tick;
                    hooked = true;
                }
                if (known.Add(item))
                    items.Add(item);
            }
        }

        static void Tick()
        {
            IFrameTicked[] snapshot;
            lock (items)
            {
                items.RemoveAll(i => (i as Object) == null && known.Remove(i));
                snapshot = items.ToArray();
            }
            float dt = Time.deltaTime;
            foreach (IFrameTicked item in snapshot)
            {
                if ((item as Object) == null)
                    continue;
                try
                {
                    item.Tick(dt);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
