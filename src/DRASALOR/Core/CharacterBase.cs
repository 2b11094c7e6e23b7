/*
 * Base class for scene characters. In Awake it records the local pose, registers itself by
 * GameObject name with CharacterMgr and subscribes its message ids there; OnDestroy undoes both.
 * Subclasses hook in through OnAwake, Destroy, InitCharacter and the show and hide methods instead
 * of overriding Awake and OnDestroy. The animation helpers wrap a legacy Animation component and
 * do nothing when the component or the named clip is missing. They return the same Animation so
 * calls chain, e.g. SetAnimWrapMode(SetAnimSpeed(anim, S1, 2), S1) sets speed 2 and WrapMode.Once
 * on step1 in one expression.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRASALOR.Core
{
    /// <summary>
    /// 角色基类
    /// <para>Registers with CharacterMgr under its GameObject name and its message ids with the
    /// character manager; the Animation helpers return the Animation so calls can be chained.</para>
    /// </summary>
    public abstract class CharacterBase : ApplicationBase
    {
        #region 动画名
        /// <summary>
        /// These repeat values from AnimNames, such as step1, so both constants name the same clip.
        /// </summary>
        public const string S1 = "step1";
        public const string S2 = "step2";
        public const string S3 = "step3";
        public const string S4 = "step4";
        public const string S5 = "step5";
        public const string S6 = "step6";
        public const string S8 = "step8";
        public const string RESET_S1 = "resetstep1";
        public const string RESET_S2 = "resetstep2";
        public const string RESET_S3 = "resetstep3";
        public const string RESET_S4 = "resetstep4";
        public const string RESET_S5 = "resetstep5";
        public const string RESET_S6 = "resetstep6";
        public const string RESET_S7 = "resetstep7";
        public const string RESET_S8 = "resetstep8";
        public const string AnimNormal = "normal";
        public const string AnimIdle = "idle";
        public const string AnimConcept = "concept";
        #endregion

        /// <summary>
        /// Overwritten from the local transform in Awake before OnAwake runs, so subclasses can
        /// read the real starting pose in OnAwake; the defaults hold only until then.
        /// </summary>
        protected Vector3 m_OriginalPos = Vector3.zero;
        protected Quaternion m_OriginalRot = Quaternion.identity;
        protected Vector3 m_OriginalScale = Vector3.one;

        #region 角色
        public virtual void ShowCharacter()
        {
            SetActive(true);
        }

        public virtual void HideCharacter()
        {
            SetActive(false);
        }

        public virtual void InitCharacter()
        {
        }

        /// <summary>
        /// By default refreshing re-runs InitCharacter, which is empty, so both do nothing unless a
        /// subclass overrides them.
        /// </summary>
        public virtual void RefreshCharacter()
        {
            InitCharacter();
        }
        #endregion

        #region 消息
        /// <summary>
        /// Character ids live in the character manager, which MgrCenter routes the 6000 block to.
        /// </summary>
        protected new void RegistSelf(MonoBase mono, List<ushort> msgs)
        {
            // Skips silently when the manager is absent or the list is null. The ids are copied
            // into an array for the manager call. Because the method is declared with new, it
            // hides the base version only for calls made through CharacterBase or a derived type.
            if (CharacterMgr.Instance && msgs != null)
                CharacterMgr.Instance.RegistMsg(mono, msgs.ToArray());
        }

        protected new void UnRegistSelf(MonoBase mono, List<ushort> msgs)
        {
            // Mirrors registration, with the same null and manager checks.
            if (CharacterMgr.Instance && msgs != null)
                CharacterMgr.Instance.UnRegistMsg(mono, msgs.ToArray());
        }

        /// <summary>
        /// 切换标签（3010）
        /// </summary>
        protected void SwitchTagSeq(int tagId = 0)
        {
            SendIntMsg(3010, tagId);
        }

        /// <summary>
        /// 标签回退（3011）
        /// </summary>
        protected void SwitchTagBack(int tagId = 0)
        {
            SendIntMsg(3011, tagId);
        }
        #endregion

        #region Monobehavior
        protected virtual void OnAwake() { }

        protected virtual void Destroy() { }

        protected virtual void Awake()
        {
            // Registration uses the GameObject name, so when two characters share a name only the
            // first stays in CharacterMgr.
            if (CharacterMgr.Instance)
                CharacterMgr.Instance.AddCharacter(name, this);
            m_OriginalPos = Transform.localPosition;
            m_OriginalRot = Transform.localRotation;
            m_OriginalScale = Transform.localScale;
            // OnAwake runs after the pose is saved but before message registration, so a subclass
            // may fill m_MsgIds there and still be subscribed.
            OnAwake();
            if (!ListEx.IsNullOrEmpty(m_MsgIds))
                RegistSelf(this, m_MsgIds);
        }

        protected virtual void OnDestroy()
        {
            // Destroy runs first, while the character is still registered. Nothing is removed or
            // unsubscribed when CharacterMgr.Instance is already gone.
            Destroy();
            if (CharacterMgr.Instance)
            {
                CharacterMgr.Instance.RemoveCharacter(name);
                if (!ListEx.IsNullOrEmpty(m_MsgIds))
                    UnRegistSelf(this, m_MsgIds);
            }
        }
        #endregion

        #region 动画
        /// <summary>
        /// The getters return 0 when the component or clip is missing, and that result cannot be
        /// told apart from a real zero.
        /// </summary>
        protected float GetAnimLength(Animation anim, string clipName)
        {
            return anim && anim[clipName] ? anim[clipName].length : 0;
        }

        protected float GetAnimTime(Animation anim, string clipName)
        {
            return anim && anim[clipName] ? anim[clipName].time : 0;
        }

        protected float GetAnimNormalizedTime(Animation anim, string clipName)
        {
            return anim && anim[clipName] ? anim[clipName].normalizedTime : 0;
        }

        /// <summary>
        /// Each setter changes only the named clip's AnimationState and returns anim even when
        /// nothing was set, so a chain continues past a missing clip.
        /// </summary>
        protected Animation SetAnimLayer(Animation anim, string clipName, int layer = 1)
        {
            if (anim && anim[clipName]) anim[clipName].layer = layer;
            return anim;
        }

        protected Animation SetAnimWeight(Animation anim, string clipName, int weight = 1)
        {
            if (anim && anim[clipName]) anim[clipName].weight = weight;
            return anim;
        }

        /// <summary>
        /// A time of -1 means the clip end, which pairs with a negative speed to play backwards.
        /// </summary>
        protected Animation SetAnimTime(Animation anim, string clipName, float timer = 0)
        {
            // For example, with a 2 s clip a time of -1 gives 2, while any other value, such as
            // 0.5, is used as given.
            if (anim && anim[clipName]) anim[clipName].time = (timer == -1) ? anim[clipName].length : timer;
            return anim;
        }

        protected Animation SetAnimNormalizedTime(Animation anim, string clipName, float timer = 0)
        {
            if (anim && anim[clipName]) anim[clipName].normalizedTime = timer;
            return anim;
        }

        protected Animation SetAnimSpeed(Animation anim, string clipName, float speed = 0)
        {
            if (anim && anim[clipName]) anim[clipName].speed = speed;
            return anim;
        }

        protected Animation SetAnimBlendMode(Animation anim, string clipName, AnimationBlendMode blendMode = AnimationBlendMode.Additive)
        {
            if (anim && anim[clipName]) anim[clipName].blendMode = blendMode;
            return anim;
        }

        protected Animation SetAnimWrapMode(Animation anim, string clipName, WrapMode wrapMode = WrapMode.Once)
        {
            if (anim && anim[clipName]) anim[clipName].wrapMode = wrapMode;
            return anim;
        }

        protected bool IsPlaying(Animation anim, string clipName)
        {
            // True only when the clip exists and is playing; a missing clip counts as not playing.
            return anim && anim[clipName] && anim.IsPlaying(clipName);
        }

        protected bool IsContain(Animation anim, string clipName, out AnimationState state)
        {
            // The out state is null when the component or the clip is missing, and the bool comes
            // from the implicit existence check on that state.
            state = anim ? anim[clipName] : null;
            return state;
        }

        /// <summary>
        /// The speed is set even while the clip plays; a playing clip is not restarted.
        /// </summary>
        protected Animation PlayAnim(Animation anim, string clipName, float speed = 1, PlayMode playMode = PlayMode.StopSameLayer)
        {
            if (anim && anim[clipName])
            {
                anim[clipName].speed = speed;
                if (!IsPlaying(anim, clipName))
                    anim.Play(clipName, playMode);
            }
            return anim;
        }

        protected Animation PlayAnimSetTime(Animation anim, string clipName, float time = 0, float speed = 1, PlayMode playMode = PlayMode.StopSameLayer)
        {
            if (anim && anim[clipName])
            {
                AnimationState state = anim[clipName];
                // Time and speed are set before Play. With a 3 s clip, a time of -1 and a speed of
                // -1 leave the state at time 3 with speed -1. If the clip is already playing it is
                // not restarted, but its time still jumps to the given value.
                state.time = (time == -1) ? state.length : time;
                state.speed = speed;
                if (!IsPlaying(anim, clipName))
                    anim.Play(clipName, playMode);
            }
            return anim;
        }

        /// <summary>
        /// Works like PlayAnim but fades in over fadeLength seconds, 0.3 by default; a clip that is
        /// already playing only gets the new speed.
        /// </summary>
        protected Animation PlayCrossFade(Animation anim, string clipName, float speed = 1, float fadeLength = 0.3f, PlayMode playMode = PlayMode.StopSameLayer)
        {
            if (anim && anim[clipName])
            {
                anim[clipName].speed = speed;
                if (!IsPlaying(anim, clipName))
                    anim.CrossFade(clipName, fadeLength, playMode);
            }
            return anim;
        }

        /// <summary>
        /// With the default CompleteOthers the clip starts after the other clips finish. The
        /// IsPlaying check means a clip that is already playing is never queued again.
        /// </summary>
        protected Animation PlayCrossFadeQueued(Animation anim, string clipName, float speed = 1, float fadeLength = 0.3f, QueueMode queueMode = QueueMode.CompleteOthers, PlayMode playMode = PlayMode.StopSameLayer)
        {
            if (anim && anim[clipName])
            {
                anim[clipName].speed = speed;
                if (!IsPlaying(anim, clipName))
                    anim.CrossFadeQueued(clipName, fadeLength, queueMode, playMode);
            }
            return anim;
        }

        protected Animation PlayQueued(Animation anim, string clipName, float speed = 1, QueueMode queueMode = QueueMode.CompleteOthers, PlayMode playMode = PlayMode.StopSameLayer)
        {
            if (anim && anim[clipName])
            {
                anim[clipName].speed = speed;
                if (!IsPlaying(anim, clipName))
                    anim.PlayQueued(clipName, queueMode, playMode);
            }
            return anim;
        }

        protected Animation StopAnim(Animation anim, string clipName)
        {
            // Goes through IsPlaying, so this does nothing for missing or stopped clips.
            if (IsPlaying(anim, clipName))
                anim.Stop(clipName);
            return anim;
        }

        /// <summary>
        /// Poses the model at frame zero of the clip and leaves the clip stopped there.
        /// </summary>
        protected Animation ResetAnim(Animation anim, string clipName)
        {
            if (anim && anim[clipName])
            {
                AnimationState state = anim[clipName];
                // Play, then time 0, enable, Sample, disable. Sample writes the frame-zero pose
                // immediately, and disabling the state afterwards keeps the clip from advancing.
                // Under its default mode, Play also stops the other clips on the same layer.
                anim.Play(clipName);
                state.time = 0;
                state.enabled = true;
                anim.Sample();
                state.enabled = false;
            }
            return anim;
        }

        protected Animation StopAllAnim(Animation anim)
        {
            if (anim)
            {
                // Goes through every state and stops the ones currently playing, by name.
                foreach (AnimationState state in anim)
                {
                    if (anim.IsPlaying(state.name))
                        anim.Stop(state.name);
                }
            }
            return anim;
        }

        protected Animation ResetAllAnim(Animation anim)
        {
            if (anim)
            {
                foreach (AnimationState state in anim)
                {
                    // Each clip in turn is sampled alone at time 0, so for properties that several
                    // clips animate, the frame-zero values of the last clip win.
                    anim.Play(state.name);
                    state.time = 0;
                    state.enabled = true;
                    anim.Sample();
                    state.enabled = false;
                }
            }
            return anim;
        }

        /// <summary>
        /// Adds a clip event that calls funcName by name; a time of -1 means just before the end.
        /// </summary>
        protected Animation AddAnimEvent(Animation anim, string clipName, string funcName, float timer = -1)
        {
            return AddAnimEvent(anim, clipName, new AnimationEvent { functionName = funcName }, timer);
        }

        protected Animation AddAnimEvent(Animation anim, string clipName, string funcName, int param, float timer = -1)
        {
            return AddAnimEvent(anim, clipName, new AnimationEvent { functionName = funcName, intParameter = param }, timer);
        }

        protected Animation AddAnimEvent(Animation anim, string clipName, string funcName, float param, float timer = -1)
        {
            return AddAnimEvent(anim, clipName, new AnimationEvent { functionName = funcName, floatParameter = param }, timer);
        }

        private Animation AddAnimEvent(Animation anim, string clipName, AnimationEvent animEvent, float timer)
        {
            // The clip is fetched with GetClip because events belong to the clip rather than to
            // the state. Adding an event changes that clip for every Animation that uses it, and
            // repeated calls add the event again.
            AnimationClip clip = anim ? anim.GetClip(clipName) : null;
            if (clip)
            {
                // A time of -1 places the event 0.01 s before the end, e.g. at 1.99 for a 2 s
                // clip.
                animEvent.time = (timer == -1) ? clip.length - 0.01f : timer;
                clip.AddEvent(animEvent);
            }
            return anim;
        }

        protected Animation AddAnimEvent(Animation anim, string clipName, float timer, System.Action action)
        {
            // The Action overloads delegate to the AddClipCallback family on Animation and hand a
            // null anim straight back.
            return anim ? anim.AddClipCallback(clipName, timer, action) : anim;
        }

        protected Animation AddAnimEndEvent(Animation anim, string clipName, System.Action action)
        {
            return anim ? anim.AddClipEndCallback(clipName, action) : anim;
        }

        protected Animation RemoveAnimEndEvent(Animation anim, string clipName, System.Action action)
        {
            return anim ? anim.RemoveClipEndCallback(clipName, action) : anim;
        }

        protected Animation RemoveAnimAllEvent(Animation anim)
        {
            return anim ? anim.RemoveAnimAllCallback() : anim;
        }
        #endregion
    }
}
