/*
 * Lets a character be driven by touch and by legacy Animation clips. Awake caches the pinch and
 * swipe components, derives scale clamp bounds from the starting local scale, records position and
 * rotation when the scene manager reports placement or no-AR mode, and registers with the
 * character manager by GameObject name; OnDestroy reverses that. ShowCharacter pops the character
 * in from zero scale and re-enables gestures when the tween ends. InitCharacter and
 * RefreshCharacter kill tweens and restore the recorded pose. The Add*Event methods turn gesture
 * deltas into additive DOTween rotations or clamped scale tweens, and the clip helpers skip clips
 * the Animation lacks.
 */
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace DRASALOR.Legacy
{
    [RequireComponent(typeof(QuickPinch), typeof(QuickSwipe))]
    public abstract class LegacyCharacterBase : LegacyModuleBase
    {
        /// <summary>
        /// Awake multiplies this by the starting local scale x to get the lowest pinch scale, e.g.
        /// x 2 gives 0.6.
        /// </summary>
        [SerializeField]
        protected float m_ScaleClampMinFactor = 0.3f;
        /// <summary>
        /// Upper pinch bound outside AR mode, also relative to the starting x scale: x 2 gives 6.
        /// </summary>
        [SerializeField]
        protected float m_ScaleClampMaxFactor = 3f;
        /// <summary>
        /// In AR mode ScaleCharacter uses this as an absolute upper scale, not as a multiple of the
        /// starting scale.
        /// </summary>
        [SerializeField]
        protected float m_ARScaleFactor = 6f;
        /// <summary>
        /// World distance moved per MoveController call; joystick magnitude and frame time do not
        /// scale it.
        /// </summary>
        [SerializeField]
        protected float m_MoveSpeedFactor = 0.001f;
        [SerializeField]
        protected float m_OpenAnimDuration = 0.5f;
        [SerializeField]
        protected float m_FastAnimSpeed = 6f;
        [SerializeField]
        protected float m_MoveRotateDuration = 0.3f;
        // 左右拖动旋转
        [SerializeField]
        protected float m_RotateYDuration = 0.6f;
        // 上下左右拖动旋转
        [SerializeField]
        protected float m_RotateXYDuration = 0.6f;
        // 放大缩小
        [SerializeField]
        protected float m_ScaleDuration = 0.6f;
        /// <summary>
        /// Degrees of Y rotation per unit of swipe delta, e.g. a delta of 10 turns 5 degrees.
        /// </summary>
        [SerializeField]
        protected float m_RotateYFactor = 0.5f;
        [SerializeField]
        protected float m_RotateXYFactor = 0.5f;
        /// <summary>
        /// Scale added per unit of pinch delta: a deltaPinch of 20 adds 0.2 before clamping.
        /// </summary>
        [SerializeField]
        protected float m_ScaleFactor = 0.01f;
        [SerializeField]
        protected float m_TagRotateCharacterDuration = 0.3f;

        protected bool m_IsFirstPlay = true;
        /// <summary>
        /// Both bounds are computed once in Awake and compared against localScale.x only.
        /// </summary>
        protected float m_ClampScaleMin;
        protected float m_ClampScaleMax;
        protected QuickSwipe m_Swipe;
        protected QuickPinch m_Pinch;
        protected Animation m_Animation;
        protected Animator m_Animator;
        protected Transform m_Character;
        /// <summary>
        /// Not assigned here; InitCharacter resets it only when a subclass has set it.
        /// </summary>
        protected LegacyRecordPRS m_CharacterPRS;
        /// <summary>
        /// The three m_Original fields are the pose that the reset methods, OnFound and the pop-in
        /// tween return to.
        /// </summary>
        protected Vector3 m_OriginalPos;
        protected Quaternion m_OriginalRot;
        protected Vector3 m_OriginalScale;
        protected Vector3 m_MoveSpeed;
        /// <summary>
        /// MoveController writes only y, so x and z stay zero and the movement rotation is a pure
        /// heading.
        /// </summary>
        protected Vector3 m_MoveDir;

        /// <summary>
        /// These defaults stand until Awake captures the real scale and a placement callback
        /// captures position and rotation.
        /// </summary>
        protected LegacyCharacterBase()
        {
            m_OriginalPos = Vector3.zero;
            // Identity rotation until a placement callback overwrites it; resetting rotation
            // before that assigns this value.
            m_OriginalRot = Quaternion.identity;
            m_OriginalScale = Vector3.one;
            m_MoveSpeed = Vector3.zero;
            m_MoveDir = Vector3.zero;
        }

        /// <summary>
        /// Gestures are not re-enabled here; OpenAnim's completion callback turns them on once the
        /// pop-in finishes.
        /// </summary>
        public virtual void ShowCharacter()
        {
            SetActive(true);
            OpenAnim();
        }

        public virtual void HideCharacter()
        {
            SetActive(false);
        }

        public virtual void InitCharacter()
        {
            StopAllCoroutines();
            // This transform's running pop-in is completed first, so the rewind cannot leave the
            // character at its zero start scale.
            transform.DOKill(true);
            // Rewinds every DOTween tween in the scene, not just this character's, which undoes
            // rotations and scales that earlier gesture tweens applied.
            DOTween.RewindAll();
            StopEffectMusic2();
            SetSwipeActive();
            SetPinchActive();
            // The subclass hook runs after tweens are rewound and before the recorded pose is
            // restored, so anything it moves can be overwritten below.
            ResetCharacter();
            if (m_CharacterPRS != null)
            {
                m_CharacterPRS.ResetPRS();
            }
            SetObjActive(m_Character);
            // Only position is restored; RefreshCharacter adds the rotation and scale reset.
            SetLocalPos(m_OriginalPos);
        }

        /// <summary>
        /// InitCharacter must run first so that no tween or coroutine is still changing the
        /// transform while the pose is restored.
        /// </summary>
        public virtual void RefreshCharacter()
        {
            InitCharacter();
            ResetCharacterPRS();
        }

        protected virtual void ResetCharacter()
        {
        }

        /// <summary>
        /// Starts at zero scale and tweens to the original scale with an OutBack overshoot; pinch
        /// and swipe come back on only when the tween completes.
        /// </summary>
        protected virtual void OpenAnim()
        {
            SetScale(Vector3.zero);
            transform.DOScale(m_OriginalScale, m_OpenAnimDuration).SetEase(Ease.OutBack)?.OnComplete(() =>
            {
                SetPinchActive();
                SetSwipeActive();
            });
        }

        /// <summary>
        /// Steps along the current forward, then tweens toward a heading from Atan2(x, y): (0,1)
        /// gives 0 degrees, (1,0) 90, (0,-1) 180, (-1,0) -90. A zero joystick also gives 0.
        /// </summary>
        protected void MoveController(Vector2 joystick)
        {
            transform.Translate(transform.forward * m_MoveSpeedFactor, Space.World);
            float tmp_AngleZ = Mathf.Atan2(joystick.x, joystick.y);
            m_MoveDir.y = Mathf.Rad2Deg * tmp_AngleZ;
            transform.DORotate(m_MoveDir, m_MoveRotateDuration);
        }

        /// <summary>
        /// 绑定需要的消息
        /// </summary>
        /// <param name="msgs"></param>
        protected void Bind(params ushort[] msgs)
        {
            // Only adds ids to m_MsgIds and skips duplicates, so binding 5 twice keeps one entry.
            // It does nothing when the list was never created, and it does not register with the
            // manager; RegistSelf does that.
            if (m_MsgIds != null && msgs != null && msgs.Length != 0)
            {
                for (int msgIndex = 0; msgIndex < msgs.Length; msgIndex++)
                {
                    if (!m_MsgIds.Contains(msgs[msgIndex]))
                    {
                        m_MsgIds.Add(msgs[msgIndex]);
                    }
                }
            }
        }

        #region Monobehavior
        protected virtual void OnAwake()
        {

        }

        protected virtual void Destroy()
        {

        }

        protected virtual void Awake()
        {
            m_Msg = new LegacyMsgBase();
            m_MsgB = new LegacyMsgBool();
            m_MsgS = new LegacyMsgString();
            m_MsgF = new LegacyMsgFloat();
            m_MsgI = new LegacyMsgInt();

            // RequireComponent on the class makes Unity add QuickPinch and QuickSwipe, so both are
            // present on this GameObject.
            m_Pinch = this.GetT<QuickPinch>();
            m_Swipe = this.GetT<QuickSwipe>();

            // Clamps use only x, and ScaleCharacter tweens all axes to one value, so a non-uniform
            // start scale becomes uniform on the first pinch. A start x of 1.5 gives bounds 0.45
            // to 4.5.
            m_OriginalScale = transform.localScale;
            m_ClampScaleMax = m_OriginalScale.x * m_ScaleClampMaxFactor;
            m_ClampScaleMin = m_OriginalScale.x * m_ScaleClampMinFactor;

            if (LegacySceneMgr.Instance)
            {
                // Both events record the same pose. If neither fires, the reset methods fall back
                // to the constructor defaults for position and rotation.
                LegacySceneMgr.Instance.onPlaced.AddListener(() =>
                {
                    m_OriginalPos = transform.localPosition;
                    m_OriginalRot = transform.localRotation;
                });
                LegacySceneMgr.Instance.noAR.AddListener(() =>
                {
                    m_OriginalPos = transform.localPosition;
                    m_OriginalRot = transform.localRotation;
                });
            }
            if (LegacyCharacterMgr.Instance)
            {
                LegacyCharacterMgr.Instance.AddCharacter(name, this);
            }
            // The subclass hook runs last, so the gestures, clamps and registration are all in
            // place when it runs.
            OnAwake();
        }

        protected virtual void OnDestroy()
        {
            // Runs the subclass cleanup before this object leaves the manager and unregisters its
            // bound message ids.
            Destroy();
            if (LegacyCharacterMgr.Instance)
            {
                LegacyCharacterMgr.Instance.RemoveCharacter(name);
                if (m_MsgIds != null && m_MsgIds.Count > 0)
                {
                    UnRegistSelf(this, m_MsgIds);
                }
            }
        }

        private void OnFound(string name)
        {
            SetLocalPos(m_OriginalPos);
        }

        private void OnLost()
        {
            // Hides the character by moving it far off (9999 on each axis) instead of deactivating
            // it; OnFound restores the recorded position.
            SetLocalPos(Vector3.one * 9999);
        }
        #endregion

        #region 共有API
        protected void SwitchTagSeq(int tagId)
        {
            // Sends a fixed message id with tagId as the int payload; the three methods below
            // follow the same pattern with their own ids.
            SendIntMsg(3010, tagId);
        }

        protected void SwitchTagBack(int tagId)
        {
            SendIntMsg(3011, tagId);
        }

        protected void SwitchAnimSeq(int tagId)
        {
            SendIntMsg(3012, tagId);
        }

        protected void SwitchAnimBack(int tagId)
        {
            SendIntMsg(3013, tagId);
        }

        /// <summary>
        /// Pass timer explicitly: with only an id, overload resolution picks the immediate void
        /// version. The delay only happens when the result is started as a coroutine.
        /// </summary>
        protected IEnumerator SwitchTagSeq(int id, float timer = 1)
        {
            yield return new WaitForSeconds(timer);
            SwitchTagSeq(id);
        }

        protected IEnumerator SwitchTagBack(int id, float timer = 1)
        {
            yield return new WaitForSeconds(timer);
            SwitchTagBack(id);
        }

        /// <summary>
        /// The default of true means that calling it with no argument enables the gesture.
        /// </summary>
        protected void SetPinchActive(bool isActive = true)
        {
            SetMonoEnabled(m_Pinch, isActive);
        }

        protected void SetSwipeActive(bool isActive = true)
        {
            SetMonoEnabled(m_Swipe, isActive);
        }

        protected void AddScaleEvent(Transform tran = null)
        {
            // When tran is null or destroyed, the pinch scales this character's own transform.
            AddPinchEvent(m_Pinch, (gesture) =>
            {
                if (gesture != null)
                {
                    if (tran)
                    {
                        ScaleCharacter(tran, gesture.deltaPinch);
                    }
                    else
                    {
                        ScaleCharacter(gesture.deltaPinch);
                    }

                }
            });
        }

        protected void AddRotateLocalXYEvent(Transform tran = null)
        {
            // Vertical swipe delta becomes X rotation and the negated horizontal delta becomes Y.
            // A drag of (10, 0) with factor 0.5 adds (0, -5, 0) in local axes.
            AddSwipeEvent(m_Swipe, (gesture) =>
            {
                if (gesture != null)
                {
                    if (tran)
                    {
                        RotateCharacterLocalXY(tran, gesture.deltaPosition.y, -gesture.deltaPosition.x);
                    }
                    else
                    {
                        RotateCharacterLocalXY(gesture.deltaPosition.y, -gesture.deltaPosition.x);
                    }

                }
            });
        }

        protected void AddRotateXYEvent(Transform tran = null)
        {
            // Same mapping as the local version, but the angles are added about world axes.
            AddSwipeEvent(m_Swipe, (gesture) =>
            {
                if (gesture != null)
                {
                    if (tran)
                    {
                        RotateCharacterXY(tran, gesture.deltaPosition.y, -gesture.deltaPosition.x);
                    }
                    else
                    {
                        RotateCharacterXY(gesture.deltaPosition.y, -gesture.deltaPosition.x);
                    }

                }
            });
        }

        protected void AddRotateLocalYEvent(Transform tran = null)
        {
            AddSwipeEvent(m_Swipe, (gesture) =>
            {
                // Uses the dominant axis: if |x| > |y| the value is -x, otherwise y, and ties go
                // to y. A delta of (-8, 3) gives 8, or 4 degrees at factor 0.5, while (2, -6)
                // gives -6.
                if (gesture != null)
                {
                    Vector2 forceValue = gesture.deltaPosition;
                    if (tran)
                    {
                        RotateCharacterLocalY(tran, (Mathf.Abs(forceValue.x) > Mathf.Abs(forceValue.y)) ? -forceValue.x : forceValue.y);
                    }
                    else
                    {
                        RotateCharacterLocalY((Mathf.Abs(forceValue.x) > Mathf.Abs(forceValue.y)) ? -forceValue.x : forceValue.y);
                    }

                }
            });
        }

        protected void AddRotateYEvent(Transform tran = null)
        {
            AddSwipeEvent(m_Swipe, (gesture) =>
            {
                // Same dominant-axis choice as AddRotateLocalYEvent, applied about the world Y
                // axis.
                if (gesture != null)
                {
                    Vector2 forceValue = gesture.deltaPosition;
                    if (tran)
                    {
                        RotateCharacterY(tran, (Mathf.Abs(forceValue.x) > Mathf.Abs(forceValue.y)) ? -forceValue.x : forceValue.y);
                    }
                    else
                    {
                        RotateCharacterY((Mathf.Abs(forceValue.x) > Mathf.Abs(forceValue.y)) ? -forceValue.x : forceValue.y);
                    }
                }
            });
        }

        /// <summary>
        /// Returns 0 when the Animation or the clip is missing, so callers cannot tell a missing
        /// clip from one of zero length; the time getters below work the same way.
        /// </summary>
        protected float GetAnimLength(Animation anim, string clipName)
        {
            if (anim && anim[clipName])
            {
                return anim[clipName].length;
            }
            return 0;
        }

        protected float GetAnimTime(Animation anim, string clipName)
        {
            if (anim && anim[clipName])
            {
                return anim[clipName].time;
            }
            return 0;
        }

        protected float GetAnimNormalizedTime(Animation anim, string clipName)
        {
            if (anim && anim[clipName])
            {
                return anim[clipName].normalizedTime;
            }
            return 0;
        }

        protected float GetAnimLength(string clipName)
        {
            return GetAnimLength(m_Animation, clipName);
        }

        protected float GetAnimTime(string clipName)
        {
            return GetAnimTime(m_Animation, clipName);
        }

        protected float GetAnimNormalizedTime(string clipName)
        {
            return GetAnimNormalizedTime(m_Animation, clipName);
        }

        protected void SetAnimTime(Animation anim, string clipName, float timer = 0)
        {
            if (anim && anim[clipName])
            {
                // A timer of -1 means the clip's end, e.g. 2 for a 2-second clip, which is where
                // reverse playback starts.
                anim[clipName].time = (timer == -1) ? anim[clipName].length : timer;
            }
        }

        protected void SetAnimLayer(Animation anim, string clipName, int layer = 1)
        {
            if (anim && anim[clipName])
            {
                anim[clipName].layer = layer;
            }
        }

        /// <summary>
        /// The default speed of 0 freezes the clip at its current time.
        /// </summary>
        protected void SetAnimSpeed(Animation anim, string clipName, float speed = 0)
        {
            if (anim && anim[clipName])
            {
                anim[clipName].speed = speed;
            }
        }

        protected void SetAnimWrapMode(Animation anim, string clipName, WrapMode wrapMode = WrapMode.Once)
        {
            if (anim && anim[clipName])
            {
                anim[clipName].wrapMode = wrapMode;
            }
        }

        protected void SetAnimNormalizedTime(Animation anim, string clipName, float timer = 0)
        {
            if (anim && anim[clipName])
            {
                anim[clipName].normalizedTime = timer;
            }
        }

        protected void SetAnimLayer(string clipName, int layer = 1)
        {
            SetAnimLayer(m_Animation, clipName, layer);
        }

        protected void SetAnimNormalizedTime(string clipName, float timer = 0)
        {
            SetAnimNormalizedTime(m_Animation, clipName, timer);
        }

        protected void SetAnimTime(string clipName, float timer = 0)
        {
            SetAnimTime(m_Animation, clipName, timer);
        }

        protected void SetAnimSpeed(string clipName, float speed = 0)
        {
            SetAnimSpeed(m_Animation, clipName, speed);
        }

        protected void SetAnimWrapMode(string clipName, WrapMode wrapMode = WrapMode.Once)
        {
            SetAnimWrapMode(m_Animation, clipName, wrapMode);
        }

        /// <summary>
        /// The clip check comes first so a missing name returns false instead of reaching
        /// Animation.IsPlaying.
        /// </summary>
        protected bool IsPlaying(Animation anim, string clipName)
        {
            if (anim && anim[clipName])
            {
                return anim.IsPlaying(clipName);
            }
            return false;
        }

        protected void PlayQueued(Animation anim, string clipName, float speed = 1, QueueMode queueMode = QueueMode.CompleteOthers, PlayMode playMode = PlayMode.StopSameLayer)
        {
            if (anim && anim[clipName])
            {
                // Speed is applied even when the clip is already playing; the clip is queued only
                // when it is not playing.
                anim[clipName].speed = speed;
                if (!IsPlaying(anim, clipName))
                {
                    anim.PlayQueued(clipName, queueMode, playMode);
                }
            }
        }

        protected void PlayCrossFade(Animation anim, string clipName, float speed = 1, float fadeLength = 0.3f, PlayMode playMode = PlayMode.StopSameLayer)
        {
            if (anim && anim[clipName])
            {
                // A clip that is already playing is not restarted or faded again; only its speed
                // changes.
                anim[clipName].speed = speed;
                if (!IsPlaying(anim, clipName))
                {
                    anim.CrossFade(clipName, fadeLength, playMode);
                }
            }
        }

        protected void PlayCrossFadeQueued(Animation anim, string clipName, float speed = 1, float fadeLength = 0.3f, QueueMode queueMode = QueueMode.CompleteOthers, PlayMode playMode = PlayMode.StopSameLayer)
        {
            if (anim && anim[clipName])
            {
                anim[clipName].speed = speed;
                if (!IsPlaying(anim, clipName))
                {
                    anim.CrossFadeQueued(clipName, fadeLength, queueMode, playMode);
                }
            }
        }

        protected void PlayAnim(Animation anim, string clipName, float speed = 1, PlayMode playMode = PlayMode.StopSameLayer)
        {
            if (anim && anim[clipName])
            {
                anim[clipName].speed = speed;
                if (!IsPlaying(anim, clipName))
                {
                    anim.Play(clipName, playMode);
                }
            }
        }

        protected void PlayAnimSetTime(Animation anim, string clipName, float time = 0, float speed = 1, PlayMode playMode = PlayMode.StopSameLayer)
        {
            if (anim && anim[clipName])
            {
                AnimationState stateAni = anim[clipName];
                // Time and speed are set even on a running clip, so this also seeks a clip that is
                // playing. A time of -1 seeks to the end.
                stateAni.time = (time == -1) ? anim[clipName].length : time;
                stateAni.speed = speed;
                if (!IsPlaying(anim, clipName))
                {
                    anim.Play(clipName, playMode);
                }
            }
        }

        protected void StopAnim(Animation anim, string clipName)
        {
            if (anim && anim[clipName])
            {
                if (IsPlaying(anim, clipName))
                {
                    anim.Stop(clipName);
                }
            }
        }

        /// <summary>
        /// Plays the clip, moves it to time 0, samples that single frame onto the model, then
        /// disables the state, leaving the pose at the first frame without playback.
        /// </summary>
        protected void ResetAnim(Animation anim, string clipName)
        {
            if (anim && anim[clipName])
            {
                AnimationState stateAni = anim[clipName];
                anim.Play(clipName);
                stateAni.time = 0;
                stateAni.enabled = true;
                anim.Sample();
                stateAni.enabled = false;
            }
        }

        protected void StopAllAnim(Animation anim)
        {
            if (anim)
            {
                // Only states that are playing are stopped.
                foreach (AnimationState state in anim)
                {
                    if (IsPlaying(anim, state.name))
                    {
                        anim.Stop(state.name);
                    }
                }
            }
        }

        protected void ResetAllAnim(Animation anim)
        {
            if (anim)
            {
                // Each state is sampled at time 0 in turn; where clips drive the same properties,
                // the last one enumerated sets the final pose.
                foreach (AnimationState state in anim)
                {
                    anim.Play(state.name);
                    state.time = 0;
                    state.enabled = true;
                    anim.Sample();
                    state.enabled = false;
                }
            }
        }

        protected void PlayCrossFade(string clipName, float speed = 1, float fadeLength = 0.3f, PlayMode playMode = PlayMode.StopSameLayer)
        {
            PlayCrossFade(m_Animation, clipName, speed, fadeLength, playMode);
        }

        protected void PlayCrossFadeQueued(string clipName, float speed = 1, float fadeLength = 0.3f, QueueMode queueMode = QueueMode.CompleteOthers, PlayMode playMode = PlayMode.StopSameLayer)
        {
            PlayCrossFadeQueued(m_Animation, clipName, speed, fadeLength, queueMode, playMode);
        }

        protected void PlayQueued(string clipName, float speed = 1, QueueMode queueMode = QueueMode.CompleteOthers, PlayMode playMode = PlayMode.StopSameLayer)
        {
            PlayQueued(m_Animation, clipName, speed, queueMode, playMode);
        }

        protected void PlayAnimSetTime(string clipName, float time = 0, float speed = 1, PlayMode playMode = PlayMode.StopSameLayer)
        {
            PlayAnimSetTime(m_Animation, clipName, time, speed, playMode);
        }

        protected void PlayAnim(string clipName, float speed = 1, PlayMode playMode = PlayMode.StopSameLayer)
        {
            PlayAnim(m_Animation, clipName, speed, playMode);
        }

        /// <summary>
        /// The defaults of -1 start at the clip's end and play backwards at normal speed.
        /// </summary>
        protected void PlayAnimBackRunSetTime(string clipName, float time = -1, float speed = -1, PlayMode playMode = PlayMode.StopSameLayer)
        {
            PlayAnimSetTime(m_Animation, clipName, time, speed, playMode);
        }

        /// <summary>
        /// Plays backwards from wherever the clip's time already is; use PlayAnimBackRunSetTime to
        /// start from the end.
        /// </summary>
        protected void PlayAnimBackRun(string clipName, float speed = -1, PlayMode playMode = PlayMode.StopSameLayer)
        {
            PlayAnim(m_Animation, clipName, speed, playMode);
        }

        protected void StopAnim(string clipName)
        {
            StopAnim(m_Animation, clipName);
        }

        protected void ResetAnim(string clipName)
        {
            ResetAnim(m_Animation, clipName);
        }

        protected void StopAllAnim()
        {
            StopAllAnim(m_Animation);
        }

        protected void ResetAllAnim()
        {
            ResetAllAnim(m_Animation);
        }

        protected bool IsPlaying(string clipName)
        {
            return IsPlaying(m_Animation, clipName);
        }

        protected void AddAnimEvent(Animation anim, string clipName, string funcName, float timer = -1)
        {
            if (anim)
            {
                // Events are added to the clip asset and build up, so calling this again for the
                // same clip adds another event. Unity calls funcName on components of the
                // GameObject that has the Animation.
                AnimationClip clipHit = anim.GetClip(clipName);
                if (clipHit)
                {
                    AnimationEvent animationEvent = new AnimationEvent()
                    {
                        functionName = funcName,
                        time = (timer == -1) ? clipHit.length - 0.01f : timer
                    };
                    clipHit.AddEvent(animationEvent);
                }
            }
        }

        protected void AddAnimEvent(Animation anim, string clipName, string funcName, int param, float timer = -1)
        {
            if (anim)
            {
                AnimationClip clipHit = anim.GetClip(clipName);
                if (clipHit)
                {
                    AnimationEvent animationEvent = new AnimationEvent()
                    {
                        functionName = funcName,
                        time = (timer == -1) ? clipHit.length - 0.01f : timer,
                        intParameter = param
                    };
                    clipHit.AddEvent(animationEvent);
                }
            }
        }

        protected void AddAnimEvent(Animation anim, string clipName, string funcName, float param, float timer = -1)
        {
            if (anim)
            {
                AnimationClip clipHit = anim.GetClip(clipName);
                if (clipHit)
                {
                    AnimationEvent animationEvent = new AnimationEvent()
                    {
                        functionName = funcName,
                        time = (timer == -1) ? clipHit.length - 0.01f : timer,
                        floatParameter = param
                    };
                    clipHit.AddEvent(animationEvent);
                }
            }
        }

        /// <summary>
        /// Because of overload resolution, an int argument here picks the int-payload version, and
        /// a lone float is taken as the timer.
        /// </summary>
        protected void AddAnimEvent(string clipName, string funcName, float param, float timer = -1)
        {
            AddAnimEvent(m_Animation, clipName, funcName, param, timer);
        }

        protected void AddAnimEvent(string clipName, string funcName, int param, float timer = -1)
        {
            AddAnimEvent(m_Animation, clipName, funcName, param, timer);
        }

        protected void AddAnimEvent(string clipName, string funcName, float timer = -1)
        {
            AddAnimEvent(m_Animation, clipName, funcName, timer);
        }

        protected void RegistSelf(LegacyMonoBase mono, List<ushort> msgs)
        {
            if (LegacyCharacterMgr.Instance)
            {
                // Does nothing when no character manager exists; the list is copied to an array
                // for the call.
                LegacyCharacterMgr.Instance.RegistMsg(mono, msgs.ToArray());
            }
        }

        protected void UnRegistSelf(LegacyMonoBase mono, List<ushort> msgs)
        {
            if (LegacyCharacterMgr.Instance)
            {
                LegacyCharacterMgr.Instance.UnRegistMsg(mono, msgs.ToArray());
            }
        }

        protected override void SendMsg(LegacyMsgBase msg)
        {
            if (LegacyCharacterMgr.Instance)
            {
                // Every message from a character goes through the character manager and is dropped
                // when that manager is absent.
                LegacyCharacterMgr.Instance.SendMsg(msg);
            }
        }

        protected void ResetCharacterPRS()
        {
            ResetCharacterPRS(transform, m_OriginalPos, m_OriginalScale, m_OriginalRot);
        }

        protected void ResetCharacterRS()
        {
            ResetCharacterRS(transform, m_OriginalScale, m_OriginalRot);
        }

        protected void ResetCharacterPS()
        {
            // The overload below takes scale before position, unlike ResetCharacterPR and
            // ResetCharacterPRS.
            ResetCharacterPS(transform, m_OriginalScale, m_OriginalPos);
        }

        protected void ResetCharacterPR()
        {
            ResetCharacterPR(transform, m_OriginalPos, m_OriginalRot);
        }

        protected void ResetCharacterRS(Transform tran, Vector3 scale, Quaternion rot)
        {
            if (tran)
            {
                tran.localScale = scale;
                tran.localRotation = rot;
            }
        }

        protected void ResetCharacterPS(Transform tran, Vector3 scale, Vector3 pos)
        {
            if (tran)
            {
                tran.localScale = scale;
                tran.localPosition = pos;
            }
        }

        protected void ResetCharacterPR(Transform tran, Vector3 pos, Quaternion rot)
        {
            if (tran)
            {
                tran.localPosition = pos;
                tran.localRotation = rot;
            }
        }

        protected void ResetCharacterPRS(Transform tran, Vector3 pos, Vector3 scale, Quaternion rot)
        {
            if (tran)
            {
                tran.localPosition = pos;
                tran.localRotation = rot;
                tran.localScale = scale;
            }
        }

        protected void RotateCharacterLocalY(float angle)
        {
            RotateCharacterLocalY(transform, angle);
        }

        protected void RotateCharacterY(float angle)
        {
            RotateCharacterY(transform, angle);
        }

        protected void RotateCharacterLocalXY(float x, float y)
        {
            RotateCharacterLocalXY(transform, x, y);
        }

        protected void RotateCharacterXY(float x, float y)
        {
            RotateCharacterXY(transform, x, y);
        }

        protected void ScaleCharacter(float zoom)
        {
            ScaleCharacter(transform, zoom);
        }

        protected void RotateCharacterLocalY(Transform tran, float angle)
        {
            if (tran)
            {
                // LocalAxisAdd adds the angle about the transform's own Y axis; each swipe starts
                // another additive tween, so fast swipes accumulate.
                tran.DOLocalRotate(new Vector3(0, angle * m_RotateYFactor, 0), m_RotateYDuration, RotateMode.LocalAxisAdd);
            }
        }

        protected void RotateCharacterY(Transform tran, float angle)
        {
            if (tran)
            {
                // WorldAxisAdd turns about world Y, so tilts from XY rotation do not change the
                // turn axis.
                tran.DOLocalRotate(new Vector3(0, angle * m_RotateYFactor, 0), m_RotateYDuration, RotateMode.WorldAxisAdd);
            }
        }

        protected void RotateCharacterLocalXY(Transform tran, float x, float y)
        {
            if (tran)
            {
                tran.DOLocalRotate(new Vector3(x * m_RotateXYFactor, y * m_RotateXYFactor, 0), m_RotateXYDuration, RotateMode.LocalAxisAdd);
            }
        }

        protected void RotateCharacterXY(Transform tran, float x, float y)
        {
            if (tran)
            {
                tran.DOLocalRotate(new Vector3(x * m_RotateXYFactor, y * m_RotateXYFactor, 0), m_RotateXYDuration, RotateMode.WorldAxisAdd);
            }
        }

        protected void ScaleCharacter(Transform tran, float zoom)
        {
            if (tran)
            {
                // Adds to the current x scale, which may be a value partway through a tween.
                // Starting at x 1, zoom 30 and factor 0.01 give 1.3, clamped to 0.3 to 3, or to
                // m_ARScaleFactor in AR mode.
                float scaleValue = Mathf.Clamp(tran.localScale.x + zoom * m_ScaleFactor, m_ClampScaleMin, (LegacySceneMgr.Instance && LegacySceneMgr.Instance.IsARMode) ? m_ARScaleFactor : m_ClampScaleMax);
                tran.DOScale(Vector3.one * scaleValue, m_ScaleDuration);
            }
        }
        #endregion
    }
}
