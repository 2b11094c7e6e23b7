/*
 * Wraps AnimClipEx so callbacks can be bound by clip name on a legacy Animation component, with
 * that component's own GameObject holding the AnimEventReceiver. Start callbacks use time 0, and
 * end callbacks pass the sentinel -1, which becomes a time just before the clip ends. The remove
 * methods must get the same clip name, time and delegate as the add call to reach the same key.
 */
using UnityEngine;

namespace DRASALOR.Core
{
    public static class AnimationEx
    {
        /// <summary>
        /// 在指定动画开始播放时添加事件回调。
        /// 需要在AnimationClip上面继续添加一个AnimationEvent来响应回调事件（方法名 "EventMethodName", 参数 "{clipName}-{time}"）。
        /// 当动画来回播放、回放、播放暂停等不连续播放的特殊情况下，添加回调可能会失败而导致回调事件的响应出现问题。
        /// 不推荐使用。
        /// </summary>
        public static Animation AddClipStartCallback(this Animation anim, string clipName, System.Action callback)
        {
            if (anim)
            {
                AddClipCallback(anim, clipName, 0, callback);
            }
            return anim;
        }

        /// <summary>
        /// 在指定动画结束播放时添加事件回调。
        /// 需要在AnimationClip上面继续添加一个AnimationEvent来响应回调事件（方法名 "EventMethodName", 参数 "{clipName}-{time}"）。
        /// 当动画来回播放、回放、播放暂停等不连续播放的特殊情况下，添加回调可能会失败而导致回调事件的响应出现问题。
        /// 不推荐使用。
        /// </summary>
        public static Animation AddClipEndCallback(this Animation anim, string clipName, System.Action callback)
        {
            if (anim)
            {
                AddClipCallback(anim, clipName, -1, callback);
            }
            return anim;
        }

        /// <summary>
        /// 在指定动画指定时刻添加事件回调。
        /// 需要在AnimationClip上面继续添加一个AnimationEvent来响应回调事件（方法名 "EventMethodName", 参数 "{clipName}-{time}"）。
        /// 也可通过AnimClipEx.BindCallback。
        /// 当动画来回播放、回放、播放暂停等不连续播放的特殊情况下，添加回调可能会失败而导致回调事件的响应出现问题。
        /// 不推荐使用。
        /// </summary>
        public static Animation AddClipCallback(this Animation anim, string clipName, float atPosition, System.Action callback)
        {
            if (!anim)
            {
                return null;
            }
            // An unknown clip name leaves the component unchanged.
            var clip = anim.GetClip(clipName);
            if (clip == null)
            {
                return anim;
            }
            // The cast truncates toward zero, so any value above -2 and up to -1, such as -1.5,
            // selects the end, while -0.5 passes the check as 0 and is then rejected as negative.
            // For a 2.0 clip the end time is 1.99, giving the key name-1.99. A clip shorter than
            // 0.01 gets a negative time, so nothing is bound.
            clip.BindCallback(anim.gameObject,
                (int)atPosition == -1 ? clip.length - 0.01f: atPosition, callback);
            return anim;
        }

        /// <summary>
        /// 在指定动画开始播放时移除事件回调。
        /// </summary>
        public static Animation RemoveClipStartCallback(this Animation anim, string clipName, System.Action callback)
        {
            if (anim)
            {
                RemoveClipCallback(anim, clipName, 0, callback);
            }
            return anim;
        }

        /// <summary>
        /// 在指定动画结束播放时移除事件回调。
        /// </summary>
        public static Animation RemoveClipEndCallback(this Animation anim, string clipName, System.Action callback)
        {
            if (anim)
            {
                RemoveClipCallback(anim, clipName, -1, callback);
            }
            return anim;
        }

        /// <summary>
        /// 在指定动画指定时刻移除事件回调。
        /// </summary>
        public static Animation RemoveClipCallback(this Animation anim, string clipName, float atPosition, System.Action callback)
        {
            if (!anim)
            {
                return null;
            }
            var clip = anim.GetClip(clipName);
            if (clip == null)
            {
                return anim;
            }
            // Uses the same conversion as AddClipCallback, so the end sentinel gives the same time
            // and key.
            clip.UnbindCallback(anim.gameObject,
                (int)atPosition == -1 ? clip.length - 0.01f : atPosition, callback);
            return anim;
        }


        /// <summary>
        /// 移除指定动画片段所有事件回调。
        /// </summary>
        public static Animation RemoveClipAllCallback(this Animation anim, string clipName)
        {
            if (!anim)
            {
                return null;
            }
            var clip = anim.GetClip(clipName);
            if (clip == null)
            {
                return anim;
            }
            // Clears the whole event list of the clip, not only the events bound through these
            // methods.
            clip.RemoveAllEvent();
            return anim;
        }

        /// <summary>
        /// 移除所有动画片段所有事件回调。
        /// </summary>
        public static Animation RemoveAnimAllCallback(this Animation anim)
        {
            if (!anim)
            {
                return null;
            }
            // Enumerating an Animation yields one AnimationState per clip it holds, so every clip
            // loses all its events.
            foreach (AnimationState state in anim)
            {
                state.clip.RemoveAllEvent();
            }
            return anim;
        }

        /// <summary>
        /// 移除除了指定动画片段外所有动画片段所有事件回调。
        /// </summary>
        public static Animation RemoveAnimAllCallback(this Animation anim, params string[] excludeAnimName)
        {
            if (!anim)
            {
                return null;
            }
            foreach (AnimationState state in anim)
            {
                // Exclusion is tested against the state name. A call with no arguments binds to
                // the parameterless overload, because C# prefers a method that applies without
                // expanding params.
                if (!excludeAnimName.Contain(state.name))
                    state.clip.RemoveAllEvent();
            }
            return anim;
        }


    }
}
