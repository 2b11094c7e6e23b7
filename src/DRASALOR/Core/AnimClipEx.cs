/*
 * Lets code attach plain C# callbacks to points in time on an AnimationClip. Binding stores the
 * callback in an AnimEventReceiver under a key made of the clip name, a hyphen and the time. It
 * also makes sure the clip carries one AnimationEvent whose function name is EventMethodName and
 * whose string parameter is that key. When Unity fires the event, it calls the receiver method of
 * that name, which looks up the key and runs the callbacks listed under it. Unbinding removes the
 * clip event only once the last callback for that key is gone.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
namespace DRASALOR.Core
{
    public static class AnimClipEx
    {
        /// <summary>
        /// 只能通过子物体上AnimEventReceiver来处理事件，因为是通过函数名找到对应组件对应方法。如果事件在子物体上。
        /// </summary>
        const string EventMethodName = "EventMethodName";

        /// <summary>
        /// 绑定动画事件的回调函数.
        /// 通过添加AEEventMethodName方法到AnimationClie，
        /// funcString参数为clip-atPosition（eg：animname-0.2），即动画对象name-fps。
        /// 在AnimationClip上面继续添加一个AnimationEvent，只有当AnimationClip上面有AnimationEvent才能会触发回调。
        /// 通过参数"AnimationName-Frame"来响应回调事件
        /// </summary>
        public static AnimationClip BindCallback(
            this AnimationClip clip,
            GameObject animEvtReceiverObject,
            float atPosition, System.Action callback)
        {
            // The Unity object bool check is false for both null and destroyed clips; in that case
            // the clip is returned as given.
            if (clip)
            {
                BindOrUnbindCallback(clip, animEvtReceiverObject, atPosition, callback, true);
            }
            return clip;
        }

        /// <summary>
        /// 移除动画事件的回调函数.
        /// 通过添加AEEventMethodName方法到AnimationClie，funcString参数为clip-atPosition（eg：animname-0.2），
        /// 在AnimationClip上面继续添加一个AnimationEvent，只有当AnimationClip上面有AnimationEvent才能会触发回调。
        /// 通过参数"AnimationName-Frame"来响应回调事件
        /// </summary>
        public static AnimationClip UnbindCallback(
        this AnimationClip clip,
            GameObject animEvtReceiverObject,
            float atPosition, System.Action callback)
        {
            if (clip)
            {
                BindOrUnbindCallback(clip, animEvtReceiverObject, atPosition, callback, false);
            }
            return clip;
        }

        /// <summary>
        /// 绑定或移除动画事件的回调函数.
        /// 通过添加AEEventMethodName方法到AnimationClie，funcString参数为clip-atPosition（eg：animname-0.2），
        /// 在AnimationClip上面继续添加一个AnimationEvent，只有当AnimationClip上面有AnimationEvent才能会触发回调。
        /// 通过参数"AnimationName-Frame"来响应回调事件
        /// </summary>
        public static AnimationClip BindOrUnbindCallback(
        this AnimationClip clip,
        GameObject animEvtReceiverObject,
        float atPosition, System.Action callback, bool bind)
        {
            // Only a missing clip yields null; every other guard returns the clip unchanged. Times
            // from 0 up to and including clip.length pass, so a clip 1.2 long accepts 1.2 but
            // rejects 1.25 and -0.5.
            if (!clip)
            {
                return null;
            }
            if (animEvtReceiverObject == null)
            {
                return clip;
            }
            if (callback == null)
            {
                return clip;
            }
            if (atPosition < 0 || atPosition > clip.length)
            {
                return clip;
            }
            // For the event to reach the receiver, animEvtReceiverObject has to be the object
            // whose Animation or Animator plays the clip.
            var receiver = animEvtReceiverObject.GetComponent<AnimEventReceiver>();
            if (bind)
            {
                if (receiver == null)
                {
                    // Created on the first bind only, so all keys on one object share one receiver
                    // and its dictionary.
                    receiver = animEvtReceiverObject.AddComponent<AnimEventReceiver>();
                }
                // Example: a clip named run bound at 0.5 uses the key run-0.5 for both the
                // dictionary and the event parameter, and both must be built identically or
                // EventMethodName misses. Several callbacks on one key share a single clip event.
                receiver.RegisterCallback(clip.name + "-" + atPosition, callback);
                clip.AddEventIfNotExists(EventMethodName, clip.name + "-" + atPosition, atPosition);
            }
            else
            {
                if (receiver == null)
                {
                    return clip;
                }
                // UnregisterCallback returns true only when the removed callback was the last one
                // under the key. With two callbacks at run-0.5, the first unbind keeps the event
                // and the second removes it.
                if (receiver.UnregisterCallback(clip.name + "-" + atPosition, callback))
                {
                    clip.RemoveEvent(EventMethodName, clip.name + "-" + atPosition, atPosition);
                }
            }
            return clip;
        }

        #region AnimationEvent
        /// <summary>
        /// 给动画片段添加动画事件
        /// </summary>
        public static AnimationClip AddEventIfNotExists(this AnimationClip clip, string methodName, string stringParameter, float time)
        {
            if (!clip || string.IsNullOrEmpty(stringParameter))
            {
                return null;
            }
            // A match needs the same function name, an equal non-empty parameter and a time within
            // Mathf.Approximately, so repeating a call with the same arguments adds nothing.
            var animEvent = Array.Find(clip.events, e =>
                e.functionName == methodName
                && ParamEqual(stringParameter, e.stringParameter)
                && Mathf.Approximately(e.time, time));
            if (animEvent == null)
            {
                animEvent = new AnimationEvent()
                {
                    functionName = methodName,
                    stringParameter = stringParameter,
                    time = time
                };
                clip.AddEvent(animEvent);
            }
            return clip;
        }

        /// <summary>
        /// 给动画片段移除动画事件
        /// </summary>
        public static AnimationClip RemoveEvent(this AnimationClip clip, string methodName, string stringParameter, float time)
        {
            // Returns null rather than the clip when the clip is missing or the parameter is null
            // or empty.
            if (!clip || string.IsNullOrEmpty(stringParameter))
            {
                return null;
            }
            var evts = clip.events;
            // Only the first matching event is dropped; the rest are copied in their original
            // order into a new array that is assigned back to clip.events.
            var evtIndex = Array.FindIndex(evts, e =>
                e.functionName == methodName
                && ParamEqual(stringParameter, e.stringParameter)
                && Mathf.Approximately(e.time, time));
            if (evtIndex != -1)
            {
                List<AnimationEvent> events = new List<AnimationEvent>(evts.Length - 1);
                for (int i = 0; i < evts.Length; i++)
                {
                    if (i != evtIndex)
                    {
                        events.Add(evts[i]);
                    }
                }
                clip.events = events.ToArray();
            }
            return clip;
        }

        /// <summary>
        /// 移除动画片段所有动画事件
        /// </summary>
        public static AnimationClip RemoveAllEvent(this AnimationClip clip)
        {
            if (!clip)
            {
                return null;
            }
            // Clears every event on the clip, including ones not made by BindCallback; callbacks
            // in any AnimEventReceiver stay registered.
            clip.events = null;
            return clip;
        }

        /// <summary>
        /// 动画事件参数类型是否相同
        /// </summary>
        static bool ParamEqual(string s1, string s2)
        {
            // Null or empty strings never count as equal, not even to each other.
            return !string.IsNullOrEmpty(s1)
            && !string.IsNullOrEmpty(s2)
            && s1.Equals(s2);
        }
        #endregion
    }

    public class AnimEventReceiver : MonoBehaviour
    {
        /// <summary>
        /// A key exists only while its list is non-empty, because UnregisterCallback deletes the
        /// key when the list empties.
        /// </summary>
        Dictionary<string, List<Action>> _AnimEventCallbacks
        = new Dictionary<string, List<Action>>();

        /// <param name="key">Key.</param>
        /// <param name="callback">Callback.</param>
        public AnimEventReceiver RegisterCallback(string key, Action callback)
        {
            if (callback == null)
            {
                return this;
            }

            // Duplicates are not checked, so the same delegate registered twice runs twice per
            // event and needs two unregistrations.
            if (!_AnimEventCallbacks.ContainsKey(key))
            {
                _AnimEventCallbacks.Add(key, new List<Action>());
            }

            _AnimEventCallbacks[key].Add(callback);

            return this;
        }

        public bool UnregisterCallback(string key, Action callback)
        {
            if (callback == null)
            {
                return false;
            }
            if (!_AnimEventCallbacks.ContainsKey(key))
            {
                return false;
            }
            // List.Remove drops only the first delegate equal to the given one; a delegate built
            // from the same method and target counts as equal.
            var result = _AnimEventCallbacks[key].Remove(callback);
            if (!result)
            {
                return false;
            }
            var lastOne = _AnimEventCallbacks[key].Count == 0;
            if (lastOne)
            {
                _AnimEventCallbacks.Remove(key);
            }
            // False also means callbacks are still left under the key, not only that the callback
            // was absent.
            return lastOne;
        }

        /// <summary>
        /// Unity passes the event's string parameter here; a key with nothing registered, for
        /// example after its last callback was removed, is ignored.
        /// </summary>
        public void EventMethodName(string s)
        {
            if (!_AnimEventCallbacks.ContainsKey(s))
            {
                return;
            }
            EventCallbacks(_AnimEventCallbacks[s]);
        }

        static void EventCallbacks(List<Action> callbacks)
        {
            if (!callbacks.IsNullOrEmpty())
            {
                // A copy is iterated, so callbacks registered during the loop do not run until the
                // next event, and callbacks unregistered during the loop still run this time.
                var snapshot = callbacks.ToArray();
                for (int i = 0, count = snapshot.Length; i < count; i++)
                    snapshot[i]?.Invoke();
            }
        }
    }
}
