// Stand-in for Unity's UnityEngine.MonoBehaviour (engine stand-in): coroutines, Invoke timers and print;
// the lifecycle messages (Awake, OnEnable, Start, Update, ...) are found by reflection and run by Lifecycle.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool enableCalled;
        [NonSerialized] internal bool startQueued;
        [NonSerialized] internal bool started;

        public static void print(object message)
        {
            Debug.Log(message);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // A null routine returns null here and logs nothing, whereas Unity throws a
            // NullReferenceException for a null IEnumerator.
            if (routine == null)
                return null;
            if (gameObjectRef == null || !gameObjectRef.activeInHierarchy || destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine, null);
            EngineLoop.StartRoutine(c);
            return c;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.Find(GetType(), methodName, 1);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator e = (IEnumerator)Lifecycle.Call(this, m, m.GetParameters().Length == 0 ? null : new[] { value });
            if (e == null)
                return null;
            if (gameObjectRef == null || !gameObjectRef.activeInHierarchy || destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, e, methodName);
            EngineLoop.StartRoutine(c);
            return c;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            EngineLoop.StopRoutines(this, c => c.root == routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            EngineLoop.StopRoutines(this, c => c == routine);
        }

        public void StopCoroutine(string methodName)
        {
            EngineLoop.StopRoutines(this, c => c.methodName == methodName);
        }

        public void StopAllCoroutines()
        {
            EngineLoop.StopRoutines(this, c => true);
        }

        public void Invoke(string methodName, float time)
        {
            EngineLoop.AddInvoke(this, methodName, time, -1f);
        }

        /// <summary>
        /// A repeat rate at or below zero gives a single call here, because RunInvokes keeps a
        /// timer only while its rate is above zero. Unity throws a UnityException for a repeat rate
        /// that is nonzero and not above 0.00001.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineLoop.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            EngineLoop.CancelInvokes(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            EngineLoop.CancelInvokes(this, methodName);
        }

        public bool IsInvoking()
        {
            return EngineLoop.IsInvoking(this, null);
        }

        public bool IsInvoking(string methodName)
        {
            return EngineLoop.IsInvoking(this, methodName);
        }
    }
}
