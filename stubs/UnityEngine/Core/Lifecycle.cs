// Part of the engine stand-in's player loop: runs MonoBehaviour messages (Awake, OnEnable, Start, OnDisable,
// OnDestroy) by reflection as Unity does, on activation, enabling, adding and destroying.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    static class Lifecycle
    {
        // While a scene is built, Awake is held back until its serialized fields are filled.
        internal static List<MonoBehaviour> held;

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        internal static object Message(MonoBehaviour mb, string name)
        {
            MethodInfo m = Messages.Find(mb.GetType(), name, 0);
            return m == null ? null : Call(mb, m, null);
        }

        internal static void Added(Component c)
        {
            if (!(c is MonoBehaviour mb))
                return;
            if (held != null)
            {
                held.Add(mb);
                return;
            }
            if (c.gameObjectRef.activeInHierarchy)
                Awake(mb);
        }

        internal static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken || mb.destroyed)
                return;
            mb.awoken = true;
            EngineLoop.behaviours.Add(mb);
            Message(mb, "Awake");
            if (mb.enabledFlag && !mb.destroyed && mb.gameObjectRef.activeInHierarchy)
                Enable(mb);
        }

        static void Enable(MonoBehaviour mb)
        {
            if (mb.enableCalled)
                return;
            mb.enableCalled = true;
            if (!mb.started && !mb.startQueued)
            {
                mb.startQueued = true;
                EngineLoop.startQueue.Add(mb);
            }
            Message(mb, "OnEnable");
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.enableCalled)
                return;
            mb.enableCalled = false;
            Message(mb, "OnDisable");
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !mb.awoken || !mb.gameObjectRef.activeInHierarchy)
                return;
            if (mb.enabledFlag)
                Enable(mb);
            else
                Disable(mb);
        }

        internal static void Activate(GameObject go)
        {
            foreach (Transform t in go.transformRef.SelfAndDescendants())
            {
                GameObject g = t.gameObjectRef;
                if (!g.activeInHierarchy)
                    continue;
                foreach (Component c in g.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.destroyed || !g.activeInHierarchy)
                        continue;
                    if (!mb.awoken)
                    {
                        if (held != null)
                        {
                            if (!held.Contains(mb))
                                held.Add(mb);
                        }
                        else
                            Awake(mb);
                    }
                    else if (mb.enabledFlag)
                        Enable(mb);
                }
            }
        }

        internal static List<MonoBehaviour> Enabled(GameObject go)
        {
            var list = new List<MonoBehaviour>();
            foreach (Transform t in go.transformRef.SelfAndDescendants())
            {
                if (!t.gameObjectRef.activeInHierarchy)
                    continue;
                foreach (Component c in t.gameObjectRef.components)
                {
                    if (c is MonoBehaviour mb && mb.awoken)
                        list.Add(mb);
                }
            }
            return list;
        }

        internal static void Deactivated(List<MonoBehaviour> list)
        {
            foreach (MonoBehaviour mb in list)
            {
                EngineLoop.StopRoutines(mb, c => true);
                if (!mb.destroyed)
                    Disable(mb);
            }
        }

        internal static void DestroyComponent(Component c)
        {
            if (c.destroyed)
                return;
            if (c is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            if (c is MonoBehaviour mb)
            {
                if (mb.enableCalled)
                    Disable(mb);
                if (mb.awoken)
                    Message(mb, "OnDestroy");
                EngineLoop.StopRoutines(mb, r => true);
                EngineLoop.CancelInvokes(mb, null);
            }
            c.OnDestroyInternal();
            c.destroyed = true;
            c.gameObjectRef?.components.Remove(c);
        }

        internal static void DestroyGameObject(GameObject go)
        {
            if (go.destroyed)
                return;
            var all = new List<Transform>(go.transformRef.SelfAndDescendants());
            List<MonoBehaviour> enabled = go.activeInHierarchy ? Enabled(go) : new List<MonoBehaviour>();
            foreach (MonoBehaviour mb in enabled)
            {
                if (!mb.destroyed && mb.enableCalled)
                    Disable(mb);
            }
            foreach (Transform t in all)
            {
                foreach (Component c in t.gameObjectRef.components.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb.destroyed)
                    {
                        if (mb.awoken)
                            Message(mb, "OnDestroy");
                        EngineLoop.StopRoutines(mb, r => true);
                        EngineLoop.CancelInvokes(mb, null);
                    }
                }
            }
            if (go.transformRef.parentRef != null)
                go.transformRef.parentRef.children.Remove(go.transformRef);
            foreach (Transform t in all)
            {
                foreach (Component c in t.gameObjectRef.components)
                {
                    c.OnDestroyInternal();
                    c.destroyed = true;
                }
                t.gameObjectRef.OnDestroyInternal();
                t.gameObjectRef.destroyed = true;
                EngineLoop.Unregister(t.gameObjectRef);
            }
        }
    }
}
