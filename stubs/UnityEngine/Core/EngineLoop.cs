// Stand-in for Unity's player loop (engine stand-in): one Step() is one frame - scene loads, FixedUpdate (with contact messages),
// Start of new behaviours, mouse messages, Update, coroutines, Invoke timers, the Updating event, LateUpdate, posted actions,
// end-of-frame coroutines, the destroy queue; then Time advances by a fixed step.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
    public static class EngineLoop
    {
        class InvokeTimer
        {
            public MonoBehaviour target;
            public string method;
            public double due;
            public float rate;
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<InvokeTimer> invokes = new List<InvokeTimer>();
        static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        internal static int frame;
        static int generation;

        public static event Action Updating;
        // Raised as the player quits (Reset): a plugin drops what it keeps across scenes.
        public static event Action Quitting;

        public static Action<string> Log = Console.WriteLine;

        // Real seconds per frame that RunFrames/RunUntil keep to (0: as fast as possible).
        public static double Pace = 0;

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static void Unregister(GameObject go)
        {
            objects.Remove(go);
        }

        internal static int RootIndex(GameObject go)
        {
            int i = 0;
            foreach (GameObject g in objects)
            {
                if (g == (object)go)
                    return i;
                if (g.transformRef.parentRef == null && g.sceneHandle == go.sceneHandle && !g.destroyed)
                    i++;
            }
            return -1;
        }

        internal static void SetRootIndex(GameObject go, int index)
        {
            var roots = objects.Where(g => g.transformRef.parentRef == null && g.sceneHandle == go.sceneHandle && !g.destroyed && g != (object)go).ToList();
            objects.Remove(go);
            index = Math.Max(0, Math.Min(index, roots.Count));
            objects.Insert(index < roots.Count ? objects.IndexOf(roots[index]) : objects.Count, go);
        }

        internal static IEnumerable<GameObject> AllGameObjects()
        {
            return objects.Where(g => !g.destroyed && !g.transformRef.root.gameObjectRef.isAsset).ToArray();
        }

        public static void Post(Action a)
        {
            if (a != null)
                posted.Enqueue(a);
        }

        // Posts for a reply from another thread to a request sent now: dropped if the loop is reset in between.
        public static Action<Action> Poster()
        {
            int gen = generation;
            return a => Post(() =>
            {
                if (gen == generation)
                    a();
            });
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++)
                PacedStep();
        }

        public static bool RunUntil(Func<bool> done, double realSeconds = 10)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!done())
            {
                if (sw.Elapsed.TotalSeconds > realSeconds)
                    return false;
                PacedStep();
                if (Pace <= 0 && posted.IsEmpty)
                    Thread.Yield();
            }
            return true;
        }

        static void PacedStep()
        {
            long start = Stopwatch.GetTimestamp();
            Step();
            if (Pace > 0)
            {
                double left = Pace - (Stopwatch.GetTimestamp() - start) / (double)Stopwatch.Frequency;
                if (left > 0)
                    Thread.Sleep(TimeSpan.FromSeconds(left));
            }
        }

        public static void Step()
        {
            int gen = generation;
            SceneManagement.SceneManager.ProcessLoads();
            // Fixed steps run before the start queue below, and CallAll skips behaviours that have
            // not started. So a behaviour still waiting for Start misses any FixedUpdate in that
            // frame and first gets FixedUpdate in a later frame. Unity's documented order calls
            // Start before a behaviour's first FixedUpdate.
            FixedPhase();
            foreach (MonoBehaviour mb in startQueue.ToArray())
            {
                if (gen != generation)
                    return;
                startQueue.Remove(mb);
                mb.startQueued = false;
                // As in Unity, a behaviour destroyed before its first frame (say, in its Awake) gets no Start.
                if (mb.destroyed || mb.started || mb.destroyAtFrameEnd || mb.gameObjectRef.destroyAtFrameEnd)
                    continue;
                if (!mb.isActiveAndEnabled)
                    continue;
                mb.started = true;
                object r = Lifecycle.Message(mb, "Start");
                if (r is System.Collections.IEnumerator e && !mb.destroyed)
                    mb.StartCoroutine(e);
            }
            if (gen != generation)
                return;
            PhysicsMessages.Mouse();
            CallAll("Update");
            RunRoutines(Coroutine.Wait.Frame);
            RunInvokes();
            Raise(Updating);
            CallAll("LateUpdate");
            while (posted.TryDequeue(out Action a))
            {
                try
                {
                    a();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            RunRoutines(Coroutine.Wait.EndOfFrame);
            foreach (var pair in destroyQueue.ToArray())
            {
                if (pair.Value <= Time.timeAsDouble + 1e-5)
                {
                    destroyQueue.Remove(pair);
                    DestroyNow(pair.Key);
                }
            }
            Input.EndFrame();
            PlayerPrefs.Flush();
            Time.Advance();
            frame++;
        }

        static void Raise(Action a)
        {
            if (a == null)
                return;
            foreach (Action h in a.GetInvocationList())
            {
                try
                {
                    h();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        static void FixedPhase()
        {
            while (Time.fixedTimeAsDouble + Time.fixedDeltaTime <= Time.timeAsDouble + 1e-6)
            {
                Time.fixedTimeAsDouble += Time.fixedDeltaTime;
                CallAll("FixedUpdate");
                Rigidbody.Move(Time.fixedDeltaTime);
                PhysicsMessages.Contacts();
                RunRoutines(Coroutine.Wait.Fixed);
            }
        }

        static void CallAll(string message)
        {
            int gen = generation;
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (gen != generation)
                    return;
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled)
                {
                    var m = Messages.Find(mb.GetType(), message, 0);
                    if (m != null)
                        Lifecycle.Call(mb, m, null);
                }
            }
            behaviours.RemoveAll(b => b.destroyed);
        }

        internal static void StartRoutine(Coroutine c)
        {
            routines.Add(c);
            c.Advance();
            if (c.finished)
                routines.Remove(c);
        }

        internal static void StopRoutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine c in routines.ToArray())
            {
                if (c.owner == (object)owner && match(c))
                {
                    c.finished = true;
                    routines.Remove(c);
                }
            }
        }

        static void RunRoutines(Coroutine.Wait phase)
        {
            foreach (Coroutine c in routines.ToArray())
            {
                if (c.finished)
                {
                    routines.Remove(c);
                    continue;
                }
                if (c.owner.destroyed || !c.owner.gameObjectRef.activeInHierarchy)
                {
                    c.finished = true;
                    routines.Remove(c);
                    continue;
                }
                if (!c.Ready(phase))
                    continue;
                c.Advance();
                if (c.finished)
                    routines.Remove(c);
            }
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate)
        {
            invokes.Add(new InvokeTimer { target = mb, method = method, due = Time.timeAsDouble + Math.Max(0f, time), rate = rate });
        }

        internal static void CancelInvokes(MonoBehaviour mb, string method)
        {
            invokes.RemoveAll(t => t.target == (object)mb && (method == null || t.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour mb, string method)
        {
            return invokes.Any(t => t.target == (object)mb && (method == null || t.method == method));
        }

        static void RunInvokes()
        {
            foreach (InvokeTimer t in invokes.ToArray())
            {
                if (!invokes.Contains(t))
                    continue;
                if (t.target.destroyed)
                {
                    invokes.Remove(t);
                    continue;
                }
                if (t.due > Time.timeAsDouble + 1e-5)
                    continue;
                if (t.rate > 0)
                    t.due += t.rate;
                else
                    invokes.Remove(t);
                var m = Messages.Find(t.target.GetType(), t.method, 0);
                if (m == null)
                    Debug.LogError("Trying to Invoke method: " + t.target.GetType().Name + "." + t.method + " couldn't be called.");
                else
                    Lifecycle.Call(t.target, m, null);
            }
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            if (obj.destroyQueued && t <= 0)
                return;
            obj.destroyQueued = true;
            obj.destroyAtFrameEnd |= t <= 0;
            destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.timeAsDouble + Math.Max(0f, t)));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed)
                return;
            if (obj is GameObject go)
                Lifecycle.DestroyGameObject(go);
            else if (obj is Component c)
                Lifecycle.DestroyComponent(c);
            else
            {
                obj.OnDestroyInternal();
                obj.destroyed = true;
            }
        }

        public static void Reset()
        {
            // As the player does on quitting, every live object gets OnDisable and OnDestroy first.
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || go.transformRef.parentRef != null)
                    continue;
                try
                {
                    DestroyNow(go);
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            }
            generation++;
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components)
                    c.destroyed = true;
                go.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            startQueue.Clear();
            routines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            while (posted.TryDequeue(out _))
            {
            }
            Lifecycle.held = null;
            frame = 0;
            Time.ResetClock();
            Input.ResetState();
            PhysicsMessages.ResetState();
            SceneManagement.SceneManager.ResetScenes();
            Resources.ResetCache();
            Quitting?.Invoke();
        }
    }
}
