// Stand-in for Unity's coroutine types (engine stand-in): Coroutine, YieldInstruction, WaitForSeconds,
// WaitForSecondsRealtime, WaitForEndOfFrame, WaitForFixedUpdate, WaitUntil, WaitWhile,
// CustomYieldInstruction, AsyncOperation and ResourceRequest. The stepping is done by EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Seconds, Routine, Async, EndOfFrame, Fixed }

        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool finished;
        internal Wait wait;
        internal double until;
        internal int yieldFrame;
        internal object waitOn;

        internal Coroutine(MonoBehaviour owner, IEnumerator root, string methodName)
        {
            this.owner = owner;
            this.root = root;
            this.methodName = methodName;
            stack.Push(root);
        }

        internal bool Ready(Wait phase)
        {
            switch (wait)
            {
                case Wait.Frame:
                    return phase == Wait.Frame && EngineLoop.frame > yieldFrame;
                case Wait.Seconds:
                    return phase == Wait.Frame && EngineLoop.frame > yieldFrame && Time.timeAsDouble + 1e-5 >= until;
                case Wait.Routine:
                    return phase == Wait.Frame && ((Coroutine)waitOn).finished;
                case Wait.Async:
                    return phase == Wait.Frame && ((AsyncOperation)waitOn).isDone;
                default:
                    return phase == wait;
            }
        }

        internal void Advance()
        {
            while (!finished)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    finished = true;
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0)
                        finished = true;
                    continue;
                }
                object y = top.Current;
                yieldFrame = EngineLoop.frame;
                waitOn = y;
                switch (y)
                {
                    case null:
                        wait = Wait.Frame;
                        return;
                    case WaitForSeconds s:
                        wait = Wait.Seconds;
                        until = Time.timeAsDouble + s.seconds;
                        return;
                    case WaitForEndOfFrame _:
                        wait = Wait.EndOfFrame;
                        return;
                    case WaitForFixedUpdate _:
                        wait = Wait.Fixed;
                        return;
                    case Coroutine c:
                        if (c.finished)
                            continue;
                        wait = Wait.Routine;
                        return;
                    case AsyncOperation op:
                        if (op.isDone)
                            continue;
                        wait = Wait.Async;
                        return;
                    case IEnumerator nested:
                        stack.Push(nested);
                        continue;
                    default:
                        wait = Wait.Frame;
                        return;
                }
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        double waitUntil = -1;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public float waitTime { get; set; }

        public override bool keepWaiting
        {
            get
            {
                if (waitUntil < 0)
                    waitUntil = Time.realtimeSinceStartupAsDouble + waitTime;
                // The 1e-5 margin lets the wait end just short of waitTime on the double-precision
                // clock, unlike Unity, whose WaitForSecondsRealtime compares realtimeSinceStartup
                // with the end time exactly.
                if (Time.realtimeSinceStartupAsDouble + 1e-5 < waitUntil)
                    return true;
                waitUntil = -1;
                return false;
            }
        }

        public override void Reset()
        {
            waitUntil = -1;
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !predicate(); }
        }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return predicate(); }
        }
    }

    // Engine code completes an operation with Complete(); a poll function, if set, is asked every frame.
    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        internal float progressValue;
        internal Func<bool> poll;
        Action<AsyncOperation> completedHandlers;

        public bool isDone
        {
            get
            {
                if (!done && poll != null && poll())
                    Complete();
                return done;
            }
        }

        public float progress
        {
            get { return isDone ? 1f : progressValue; }
        }

        public int priority { get; set; }

        public bool allowSceneActivation { get; set; } = true;

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (done)
                    value(this);
                else
                    completedHandlers += value;
            }
            remove { completedHandlers -= value; }
        }

        internal void Complete()
        {
            if (done)
                return;
            done = true;
            progressValue = 1f;
            Action<AsyncOperation> h = completedHandlers;
            completedHandlers = null;
            if (h != null)
            {
                try
                {
                    h(this);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object assetValue;

        /// <summary>
        /// This stub returns the stored value without waiting for the request to finish, unlike
        /// Unity, where reading asset before isDone is true stalls until the load completes.
        /// </summary>
        public Object asset
        {
            get { return assetValue; }
        }
    }
}
