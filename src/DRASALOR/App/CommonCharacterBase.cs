/*
 * Abstract base for a displayed 3D character that turns under swipe gestures, scales under pinch
 * gestures and reacts to bus messages by ID. Awake records the original scale, derives the pinch
 * clamp range, fetches both gesture components, binds its message IDs and registers itself. Start
 * finds the "character" child, snapshots its transform and leaves the object hidden with gestures
 * off. ShowCharacter pops the object from zero scale and turns gestures back on only when that
 * tween completes. The recorded origin pose (m_OriginalPos/m_OriginalRot) is shared by the reset
 * helpers, the tracking handlers and InitCharacter, and is refreshed by RecordPR on placement or
 * the first image-target detection.
 */
using System;
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;

namespace DRASALOR.App
{
    /// <summary>
    /// 通用角色基类
    /// </summary>
    [RequireComponent(typeof(QuickSwipe), typeof(QuickPinch))]
    public abstract class CommonCharacterBase : CharacterBase
    {
        /// <summary>
        /// Tunable durations and factors. The tween helpers fall back to literal defaults (0.5,
        /// 0.6, 0.01) when this is null, but Awake reads its clamp factors directly.
        /// </summary>
        [Foldout("Base Params", true)] [SerializeField]
        protected CommonCharacterBaseAttr m_BaseAttr = new CommonCharacterBaseAttr();

        /// <summary>
        /// Lower and upper bounds for the pinch scale along x, set in Awake as original x scale
        /// times the min and max factors; for example, x = 2 with factors 0.5 and 1.5 gives the
        /// range [1, 3].
        /// </summary>
        protected float m_ClampScaleMin = 0;
        protected float m_ClampScaleMax = 0;

        /// <summary>
        /// Gesture components fetched in Awake; toggled by the Enable/Disable methods and by the
        /// pinch/swipe button messages.
        /// </summary>
        protected QuickSwipe m_Swipe;
        protected QuickPinch m_Pinch;

        /// <summary>
        /// Animation component of the "character" child; it stays null if Start finds no such
        /// child, and the Anim wrappers below pass it through unchanged.
        /// </summary>
        protected Animation m_Animation;
        protected Transform m_Character;
        /// <summary>
        /// Snapshot of the child's transform taken in Start; InitCharacter restores it and
        /// DOShowCharacterOriginal uses its scale as the tween target.
        /// </summary>
        protected TransformRecord m_CharacterPRS;
        /// <summary>
        /// With image targets, the first TrackingFound runs InitImageTarget instead of
        /// OnTrackingFound; after that this flag stays false.
        /// </summary>
        protected bool m_IsFirstShow = true;

        /// <summary>
        /// Called on init and when the open animation completes, so gestures work only once the
        /// character is fully shown.
        /// </summary>
        public void EnableSwipeAndPinch()
        {
            SetMonoEnabled(m_Swipe, true); //允许手势旋转
            SetMonoEnabled(m_Pinch, true); //允许手势放大缩小   
        }

        public void DisableSwipeAndPinch()
        {
            SetMonoEnabled(m_Swipe, false); //禁止手势旋转
            SetMonoEnabled(m_Pinch, false); //禁止手势放大缩小
        }

        /// <summary>
        /// Kills tweens before restoring the pose, so no running tween can keep moving the object
        /// afterwards. It then stops coroutines and effect audio, re-enables gestures, runs the
        /// subclass reset, restores the child's transform, reactivates self and child, and returns
        /// to the recorded origin.
        /// </summary>
        public override void InitCharacter()
        {
            //所有物体还原所有动画 还原位姿
            DOKill();
            StopAllCoroutines();
            StopCharacterEffectMusic();
            EnableSwipeAndPinch();
            ResetCharacter();
            // Null when Start found no "character" child, hence the null-conditional call.
            m_CharacterPRS?.ResetPRS();
            SetActive(true);
            SetObjActive(m_Character);
            SetLocalPos(m_OriginalPos);
        }

        /// <summary>
        /// Gestures were switched off in Start and are re-enabled only by the OnComplete callback
        /// of OpenAnim.
        /// </summary>
        public override void ShowCharacter()
        {
            SetActive(true);
            OpenAnim();
        }

        public override void HideCharacter()
        {
            SetActive(false);
        }

        /// <summary>
        /// 重置角色
        /// </summary>
        protected virtual void ResetCharacter()
        {
        }

        /// <summary>
        /// 首次展示角色位姿完成后回调
        /// </summary>
        protected virtual void OpenAnimEnd()
        {
        }

        /// <summary>
        /// 播放展示动画
        /// </summary>
        protected virtual void OpenAnim()
        {
            SetScale(Vector3.zero);
            // Grows from zero to the Awake scale with an OutBack overshoot (default 0.5 s).
            // Gestures and OpenAnimEnd wait for completion, so a pinch cannot fight the tween.
            DOScale(m_OriginalScale, m_BaseAttr?.OpenAnimDuration ?? 0.5f)?.SetEase(Ease.OutBack)?.OnComplete(() =>
            {
                EnableSwipeAndPinch();
                OpenAnimEnd();
            });
        }

        /// <summary>
        /// 检测屏幕平面Placed后回调
        /// </summary>
        protected virtual void OnPlacedCallBack()
        {
            RecordPR();
        }

        /// <summary>
        /// 检测AR状态回调
        /// </summary>
        protected virtual void OnCheckARCallBack(bool isAR, Camera camera)
        {
            if (isAR)
            {
                //AR
                ARRotateAndScale();
            }
            else
            {
                //非AR
                RecordPR();
                NOARRotateAndScale();
            }
        }

        protected virtual void ARRotateAndScale()
        {
            AddRotateLocalYEvent();
            AddScaleEvent();
        }

        protected virtual void NOARRotateAndScale()
        {
            AddRotateLocalYEvent();
            AddScaleEvent();
        }

        /// <summary>
        /// Captures position and rotation only; the origin scale stays fixed at the value read in
        /// Awake.
        /// </summary>
        protected void RecordPR()
        {
            m_OriginalPos = Transform.localPosition;
            m_OriginalRot = Transform.localRotation;
        }

        /// <summary>
        /// Pops the child from zero back to the scale recorded in m_CharacterPRS; it needs Start to
        /// have found the "character" child.
        /// </summary>
        protected Tweener DOShowCharacterOriginal(float duration = 0.5f)
        {
            DOKill(m_Character, false);
            SetScale(m_Character, Vector3.zero);
            return DOScale(m_Character, m_CharacterPRS.LocalScale, duration)?.SetEase(Ease.OutBack);
        }

        /// <summary>
        /// Pops the child from zero to a uniform scale. Passing isKill = false leaves tweens
        /// already running on the child, such as a rotation, untouched.
        /// </summary>
        protected Tweener DOShowCharacter(float scale = 1.0f, float duration = 0.5f, bool isKill = true)
        {
            if (isKill)
                DOKill(m_Character, false);
            SetScale(m_Character, Vector3.zero);
            return DOScale(m_Character, scale, duration)?.SetEase(Ease.OutBack);
        }

        /// <summary>
        /// Same pop-in as above, but for any transform.
        /// </summary>
        protected Tweener DOShowCharacter(Transform tran, float scale = 1, float duration = 0.5f, bool isKill = true)
        {
            if (isKill)
                DOKill(tran, false);
            SetScale(tran, Vector3.zero);
            return DOScale(tran, scale, duration)?.SetEase(Ease.OutBack);
        }

        /// <summary>
        /// Image-target path for the first detection. It records the pose and attaches the swipe
        /// and pinch handlers here, because Start does not subscribe to the AR/placement callbacks
        /// when image targets are used.
        /// </summary>
        protected virtual void InitImageTarget()
        {
            RecordPR();
            AddRotateLocalYEvent();
            AddScaleEvent();

            if (SceneMgr.Instance)
                SceneMgr.Instance.InitImageTarget();
        }

        /// <summary>
        /// 识别img丢失
        /// </summary>
        protected virtual void OnTrackingLost()
        {
            // Moves the object far away to (9999, 9999, 9999) local instead of deactivating it;
            // OnTrackingFound puts it back at m_OriginalPos.
            SetLocalPos(Vector3.one * 9999);
        }

        /// <summary>
        /// 识别img完成
        /// </summary>
        protected virtual void OnTrackingFound()
        {
            SetLocalPos(m_OriginalPos);
        }

        /// <summary>
        /// Routes the tracking message. Only the first detection with image targets initialises;
        /// every later detection, and any detection without image targets, just restores the
        /// position.
        /// </summary>
        protected void TrackingFound()
        {
            if (IsUseImageTarget && m_IsFirstShow)
            {
                m_IsFirstShow = false;
                InitImageTarget();
            }
            else
            {
                OnTrackingFound();
            }
        }

        #region Override

        /// <summary>
        /// OnAwake runs after Bind and before RegistSelf receives m_MsgIds, so subclass setup
        /// happens before registration.
        /// </summary>
        protected override void Awake()
        {
            if (CharacterMgr.Instance)
                CharacterMgr.Instance.AddCharacter(name, this);
            m_OriginalScale = Transform.localScale;
            // Clamp bounds come from the x component only, so pinch scaling treats the object as
            // uniformly scaled.
            m_ClampScaleMax = m_OriginalScale.x * m_BaseAttr.ScaleClampMaxFactor;
            m_ClampScaleMin = m_OriginalScale.x * m_BaseAttr.ScaleClampMinFactor;
            m_Pinch = this.GetT<QuickPinch>(true);
            m_Swipe = this.GetT<QuickSwipe>(true);
            Bind((ushort) UIEventID.BtnCharacterDisablePinchAndSwipe, (ushort) UIEventID.BtnCharacterEnablePinchAndSwipe,
                (ushort) UIEventID.BtnCharacterDisablePinch, (ushort) UIEventID.BtnCharacterEnablePinch,
                (ushort) UIEventID.BtnCharacterDisableSwipe, (ushort) UIEventID.BtnCharacterEnableSwipe,
                (ushort) UIEventID.CharacterInRotateY, (ushort) UIEventID.CharacterReScale,
                (ushort) UIEventID.TrackingFound, (ushort) UIEventID.TrackingLost,
                (ushort) UIEventID.Video, (ushort) UIEventID.Img3D, (ushort) UIEventID.Res3D,
                (ushort) UIEventID.Play, (ushort) UIEventID.CharacterTrackingFound, (ushort) UIEventID.Img,
                (ushort) UIEventID.CharacterShow, (ushort) UIEventID.CharacterHide);
            OnAwake();
            RegistSelf(this, m_MsgIds);
        }

        /// <summary>
        /// Fixed IDs map to gesture toggles, rotation, rescale, tracking or virtual hooks; any
        /// other ID goes to HandleEvent. The MsgFloat/MsgInt casts throw InvalidCastException if
        /// the sender used another message type.
        /// </summary>
        public override void ProcessEvent(MsgBase msg)
        {
            switch (msg.MsgId)
            {
                case (ushort) UIEventID.BtnCharacterDisablePinchAndSwipe:
                    DisableSwipeAndPinch();
                    break;
                case (ushort) UIEventID.BtnCharacterEnablePinchAndSwipe:
                    EnableSwipeAndPinch();
                    break;
                case (ushort) UIEventID.BtnCharacterDisablePinch:
                    SetMonoEnabled(m_Pinch, false);
                    break;
                case (ushort) UIEventID.BtnCharacterEnablePinch:
                    SetMonoEnabled(m_Pinch, true);
                    break;
                case (ushort) UIEventID.BtnCharacterDisableSwipe:
                    SetMonoEnabled(m_Swipe, false);
                    break;
                case (ushort) UIEventID.BtnCharacterEnableSwipe:
                    SetMonoEnabled(m_Swipe, true);
                    break;
                case (ushort) UIEventID.CharacterInRotateY:
                    var tempRotateY = (MsgFloat) msg;
                    // Adds the received degrees about local Y on top of the current rotation; for
                    // example, 90 turns a further quarter turn over TagRotateCharacterDuration.
                    Transform.DOLocalRotate(new Vector3(0, tempRotateY.Value, 0), m_BaseAttr.TagRotateCharacterDuration,
                        RotateMode.LocalAxisAdd);
                    break;
                case (ushort) UIEventID.CharacterReScale:
                    // Snaps back to the Awake scale instantly, with no tween, leaving position and
                    // rotation as they are.
                    SetScale(m_OriginalScale);
                    break;
                case (ushort) UIEventID.TrackingFound:
                    TrackingFound();
                    break;
                case (ushort) UIEventID.TrackingLost:
                    OnTrackingLost();
                    break;
                // From here on, each ID only forwards to a virtual hook that does nothing in this
                // class.
                case (ushort) UIEventID.Video:
                    ClickStr();
                    break;
                case (ushort) UIEventID.Img3D:
                    ClickBtnLeft(((MsgInt) msg).Value);
                    break;
                case (ushort) UIEventID.Res3D:
                    ClickBtnRight(((MsgInt) msg).Value);
                    break;
                case (ushort) UIEventID.Play:
                    ClickOperate();
                    break;
                case (ushort) UIEventID.Img:
                    ClickPack();
                    break;
                case (ushort) UIEventID.CharacterTrackingFound:
                    ClickFeature();
                    break;
                case (ushort) UIEventID.CharacterShow:
                    FeatureHandle(((MsgInt) msg).Value);
                    break;
                case (ushort) UIEventID.CharacterHide:
                    OperateHandle();
                    break;
                default:
                    HandleEvent(msg.MsgId, msg);
                    break;
            }
        }

        /// <summary>
        /// 处理其他事件
        /// </summary>
        protected virtual void HandleEvent(ushort msgId, MsgBase msg)
        {
        }

        /// <summary>
        /// 公共的操作逻辑 可在Merge中统一实现 CharacterHide
        /// </summary>
        protected virtual void OperateHandle()
        {
        }

        /// <summary>
        /// 不能隐藏模型的特征逻辑处理,  CharacterShow
        /// </summary>
        protected virtual void FeatureHandle(int value)
        {
        }

        /// <summary>
        /// 右侧按钮 Res3D
        /// </summary>
        protected virtual void ClickBtnRight(int value)
        {
        }

        /// <summary>
        /// 左侧按钮  Img3D
        /// </summary>
        /// <param name="value"></param>
        protected virtual void ClickBtnLeft(int value)
        {
        }

        /// <summary>
        /// 举一反三 CharacterTrackingFound
        /// </summary>
        protected virtual void ClickFeature()
        {
        }

        /// <summary>
        /// 趣味小角落   Img
        /// </summary>
        protected virtual void ClickPack()
        {
        }

        /// <summary>
        /// 操作方式   Play
        /// </summary>
        protected virtual void ClickOperate()
        {
        }

        /// <summary>
        /// 扫一扫   Video
        /// </summary>
        protected virtual void ClickStr()
        {
        }

        /// <summary>
        /// 子类前置执行Start方法
        /// </summary>
        protected virtual void OnStart()
        {
        }

        /// <summary>
        /// Looks up the "character" child by name; the animation and reset members depend on
        /// whether it is found.
        /// </summary>
        protected virtual void Start()
        {
            m_Character = GetAssignChild("character");
            if (m_Character)
            {
                m_CharacterPRS = new TransformRecord(m_Character);
                m_Animation = m_Character.GetComponent<Animation>();
            }

            // Scene AR and placement listeners are added only without image targets; with image
            // targets, setup instead happens on the first TrackingFound message.
            if (!IsUseImageTarget)
            {
                if (SceneMgr.Instance)
                {
                    SceneMgr.Instance.onCheckARCallBack.AddListener(OnCheckARCallBack);
                    SceneMgr.Instance.onPlacedCallBack.AddListener(OnPlacedCallBack);
                }
            }

            OnStart();
            // Leaves the object inactive with gestures off until ShowCharacter activates it and
            // the open tween re-enables them.
            DisableSwipeAndPinch();
            SetActive(false);
        }

        #endregion

        /// <summary>
        /// Feeds each pinch delta into ScaleCharacter, targeting tran if given, otherwise this
        /// object.
        /// </summary>
        protected virtual void AddScaleEvent(Transform tran = null)
        {
            AddPinchEvent(m_Pinch, gesture =>
            {
                if (gesture != null)
                {
                    if (tran)
                        ScaleCharacter(tran, gesture.deltaPinch);
                    else
                        ScaleCharacter(gesture.deltaPinch);
                }
            });
        }

        /// <summary>
        /// The dominant swipe axis decides the angle: a mostly horizontal drag uses -x, otherwise
        /// y. For example, delta (30, 5) gives -30, which times the default factor 0.5 rotates -15
        /// degrees about local Y; delta (4, -20) gives -20, so -10 degrees.
        /// </summary>
        protected virtual void AddRotateLocalYEvent(Transform tran = null)
        {
            AddSwipeEvent(m_Swipe, gesture =>
            {
                if (gesture != null)
                {
                    var deltaPosition = gesture.deltaPosition;
                    if (tran)
                        RotateCharacterLocalY(tran, Mathf.Abs(deltaPosition.x) > Mathf.Abs(deltaPosition.y)
                            ? -deltaPosition.x
                            : deltaPosition.y);
                    else
                        RotateCharacterLocalY(Mathf.Abs(deltaPosition.x) > Mathf.Abs(deltaPosition.y)
                            ? -deltaPosition.x
                            : deltaPosition.y);
                }
            });
        }

        /// <summary>
        /// Same axis choice as AddRotateLocalYEvent, but the rotation is applied about the world Y
        /// axis.
        /// </summary>
        protected virtual void AddRotateYEvent(Transform tran = null)
        {
            AddSwipeEvent(m_Swipe, gesture =>
            {
                if (gesture != null)
                {
                    var deltaPosition = gesture.deltaPosition;
                    if (tran)
                        RotateCharacterY(tran, Mathf.Abs(deltaPosition.x) > Mathf.Abs(deltaPosition.y)
                            ? -deltaPosition.x
                            : deltaPosition.y);
                    else
                        RotateCharacterY(Mathf.Abs(deltaPosition.x) > Mathf.Abs(deltaPosition.y)
                            ? -deltaPosition.x
                            : deltaPosition.y);
                }
            });
        }

        #region Anim

        /// <summary>
        /// These wrappers forward to the inherited overloads with m_Animation, so subclasses pass
        /// only clip names.
        /// </summary>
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

        protected Animation SetAnimLayer(string clipName, int layer = 1)
        {
            return SetAnimLayer(m_Animation, clipName, layer);
        }

        protected Animation SetAnimNormalizedTime(string clipName, float timer = 0)
        {
            return SetAnimNormalizedTime(m_Animation, clipName, timer);
        }

        protected Animation SetAnimTime(string clipName, float timer = 0)
        {
            return SetAnimTime(m_Animation, clipName, timer);
        }

        protected Animation SetAnimSpeed(string clipName, float speed = 0)
        {
            return SetAnimSpeed(m_Animation, clipName, speed);
        }

        protected Animation SetAnimWeight(string clipName, int weight = 1)
        {
            return SetAnimWeight(m_Animation, clipName, weight);
        }

        protected Animation SetAnimBlendMode(string clipName, AnimationBlendMode blendMode = AnimationBlendMode.Additive)
        {
            return SetAnimBlendMode(m_Animation, clipName, blendMode);
        }

        protected Animation SetAnimWrapMode(string clipName, WrapMode wrapMode = WrapMode.Once)
        {
            return SetAnimWrapMode(m_Animation, clipName, wrapMode);
        }

        protected Animation PlayCrossFade(string clipName, float speed = 1, float fadeLength = 0.3f,
            PlayMode playMode = PlayMode.StopSameLayer)
        {
            return PlayCrossFade(m_Animation, clipName, speed, fadeLength, playMode);
        }


        protected Animation PlayCrossFadeQueued(string clipName, float speed = 1, float fadeLength = 0.3f,
            QueueMode queueMode = QueueMode.CompleteOthers, PlayMode playMode = PlayMode.StopSameLayer)
        {
            return PlayCrossFadeQueued(m_Animation, clipName, speed, fadeLength, queueMode, playMode);
        }

        protected Animation PlayQueued(string clipName, float speed = 1, QueueMode queueMode = QueueMode.CompleteOthers,
            PlayMode playMode = PlayMode.StopSameLayer)
        {
            return PlayQueued(m_Animation, clipName, speed, queueMode, playMode);
        }

        protected Animation PlayAnimSetTime(string clipName, float time = 0, float speed = 1,
            PlayMode playMode = PlayMode.StopSameLayer)
        {
            return PlayAnimSetTime(m_Animation, clipName, time, speed, playMode);
        }

        protected Animation PlayAnim(string clipName, float speed = 1, PlayMode playMode = PlayMode.StopSameLayer)
        {
            return PlayAnim(m_Animation, clipName, speed, playMode);
        }

        /// <summary>
        /// Backward-play variants default time and speed to -1 and pass them to the same helpers as
        /// the forward versions.
        /// </summary>
        protected Animation PlayAnimBackRunSetTime(string clipName, float time = -1f, float speed = -1f,
            PlayMode playMode = PlayMode.StopSameLayer)
        {
            return PlayAnimSetTime(m_Animation, clipName, time, speed, playMode);
        }

        protected Animation PlayAnimBackRun(string clipName, float speed = -1f,
            PlayMode playMode = PlayMode.StopSameLayer)
        {
            return PlayAnim(m_Animation, clipName, speed, playMode);
        }

        protected Animation StopAnim(string clipName)
        {
            return StopAnim(m_Animation, clipName);
        }

        protected Animation ResetAnim(string clipName)
        {
            return ResetAnim(m_Animation, clipName);
        }

        protected Animation StopAllAnim()
        {
            return StopAllAnim(m_Animation);
        }

        protected Animation ResetAllAnim()
        {
            return ResetAllAnim(m_Animation);
        }

        protected bool IsPlaying(string clipName)
        {
            return IsPlaying(m_Animation, clipName);
        }

        protected bool IsContain(string clipName, out AnimationState state)
        {
            return IsContain(m_Animation, clipName, out state);
        }

        /// <summary>
        /// Clip callbacks are registered through extension methods called directly on m_Animation.
        /// </summary>
        protected Animation AddAnimEvent(string clipName, float timer, Action action)
        {
            return m_Animation.AddClipCallback(clipName, timer, action);
        }

        protected Animation AddAnimStartEvent(string clipName, Action action)
        {
            return m_Animation.AddClipStartCallback(clipName, action);
        }

        protected Animation AddAnimEndEvent(string clipName, Action action)
        {
            return m_Animation.AddClipEndCallback(clipName, action);
        }

        protected Animation RemoveAnimEvent(string clipName, float timer, Action action)
        {
            return m_Animation.RemoveClipCallback(clipName, timer, action);
        }

        protected Animation RemoveAnimStartEvent(string clipName, Action action)
        {
            return m_Animation.RemoveClipStartCallback(clipName, action);
        }


        protected Animation RemoveAnimEndEvent(string clipName, Action action)
        {
            return m_Animation.RemoveClipEndCallback(clipName, action);
        }

        protected Animation RemoveAnimClipAllEvent(string clipName)
        {
            return m_Animation.RemoveClipAllCallback(clipName);
        }

        protected Animation RemoveAnimAllEvent()
        {
            return m_Animation.RemoveAnimAllCallback();
        }

        protected Animation RemoveAnimAllEvent(params string[] excludeAnimName)
        {
            return m_Animation.RemoveAnimAllCallback(excludeAnimName);
        }

        /// <summary>
        /// Forwards name-based animation events; timer defaults to -1.
        /// </summary>
        protected Animation AddAnimEvent(string clipName, string funcName, float param, float timer = -1f)
        {
            return AddAnimEvent(m_Animation, clipName, funcName, param, timer);
        }

        protected Animation AddAnimEvent(string clipName, string funcName, int param, float timer = -1f)
        {
            return AddAnimEvent(m_Animation, clipName, funcName, param, timer);
        }

        protected Animation AddAnimEvent(string clipName, string funcName, float timer = -1f)
        {
            return AddAnimEvent(m_Animation, clipName, funcName, timer);
        }

        #endregion

        #region Reset

        /// <summary>
        /// These resets assign the recorded origin values instantly, with no tween, and return
        /// Transform for chaining.
        /// </summary>
        protected Transform ResetCharacterPRS()
        {
            Transform.localPosition = m_OriginalPos;
            Transform.localRotation = m_OriginalRot;
            Transform.localScale = m_OriginalScale;
            return Transform;
        }

        protected Transform ResetCharacterRS()
        {
            Transform.localRotation = m_OriginalRot;
            Transform.localScale = m_OriginalScale;
            return Transform;
        }

        protected Transform ResetCharacterPS()
        {
            Transform.localPosition = m_OriginalPos;
            Transform.localScale = m_OriginalScale;
            return Transform;
        }

        protected Transform ResetCharacterPR()
        {
            Transform.localPosition = m_OriginalPos;
            Transform.localRotation = m_OriginalRot;
            return Transform;
        }

        #endregion

        #region Tween

        /// <summary>
        /// Parameterless overloads act on this object's own Transform.
        /// </summary>
        protected Tweener RotateCharacterLocalY(float angle)
        {
            return RotateCharacterLocalY(Transform, angle);
        }

        protected Tweener RotateCharacterY(float angle)
        {
            return RotateCharacterY(Transform, angle);
        }

        protected Transform ScaleCharacter(float zoom)
        {
            return ScaleCharacter(Transform, zoom);
        }

        /// <summary>
        /// Adds angle times RotateYFactor (default 0.5) about local Y over RotateYDuration (default
        /// 0.6 s), relative to the current rotation.
        /// </summary>
        protected Tweener RotateCharacterLocalY(Transform tran, float angle)
        {
            return DOLocalRotate(tran, new Vector3(0, angle * (m_BaseAttr?.RotateYFactor ?? 0.5f), 0),
                m_BaseAttr?.RotateYDuration ?? 0.6f, 0, RotateMode.LocalAxisAdd);
        }

        /// <summary>
        /// Same as RotateCharacterLocalY, but about the world Y axis (WorldAxisAdd).
        /// </summary>
        protected Tweener RotateCharacterY(Transform tran, float angle)
        {
            return DOLocalRotate(tran, new Vector3(0, angle * (m_BaseAttr?.RotateYFactor ?? 0.5f), 0),
                m_BaseAttr?.RotateYDuration ?? 0.6f, 0, RotateMode.WorldAxisAdd);
        }

        protected Transform ScaleCharacter(Transform tran, float zoom)
        {
            if (tran)
            {
                // New uniform scale is x + zoom × ScaleFactor, clamped. In AR or image-target mode
                // the upper bound is ARScaleFactor used as an absolute scale, otherwise
                // m_ClampScaleMax. For example, x = 1, zoom 20 and factor 0.01 give 1.2; within
                // [0.5, 1.5] that tweens to (1.2, 1.2, 1.2).
                var clampScale = Mathf.Clamp(tran.localScale.x + zoom * (m_BaseAttr?.ScaleFactor ?? 0.01f), m_ClampScaleMin,
                    ((IsARMode || IsUseImageTarget) && (m_BaseAttr != null)) ? m_BaseAttr.ARScaleFactor : m_ClampScaleMax);
                DOScale(tran, Vector3.one * clampScale, m_BaseAttr?.ScaleDuration ?? 0.6f);
            }

            return tran;
        }

        #endregion
    }
}
