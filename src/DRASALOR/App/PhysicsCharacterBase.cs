/*
 * Provides the shared behaviour for a character that is scaled open, rotated by swipe and scaled
 * by pinch, in both AR placement and image-target modes. Awake records the starting scale, derives
 * the pinch clamp range, finds the gesture components and subscribes to a fixed set of message
 * ids. ProcessEvent then sends each message to gesture toggles, transform resets or overridable
 * hooks; ids it does not know go to HandleEvent. Start finds the "character" and "desk" children,
 * disables gestures and hides the object. ShowCharacter's opening tween is what turns gestures
 * back on, and the gesture handlers are only attached once AR is checked or an image target is
 * first found.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;
using DRASALOR.Core;
using DG.Tweening;

namespace DRASALOR.App
{
    [RequireComponent(typeof(QuickSwipe), typeof(QuickPinch))]
    public abstract class PhysicsCharacterBase : CharacterBase
    {
        /// <summary>
        /// Lower bound for pinch scaling, set in Awake to the starting x scale times
        /// ScaleClampMinFactor.
        /// </summary>
        protected float m_ClampScaleMin;
        /// <summary>
        /// Upper bound for pinch scaling outside AR and image-target mode, set in Awake to the
        /// starting x scale times ScaleClampMaxFactor.
        /// </summary>
        protected float m_ClampScaleMax;
        protected QuickSwipe m_Swipe;
        protected QuickPinch m_Pinch;
        protected Animation m_Animation;
        protected Transform m_Character;
        protected Transform m_Desk;
        /// <summary>
        /// Snapshot of the "character" child's transform, taken in Start; DOShowCharacterOriginal
        /// scales back to its LocalScale.
        /// </summary>
        protected TransformRecord m_CharacterPRS;
        /// <summary>
        /// Created on first use and reused by SwitchExtendTxt and SwitchAppTxt for every
        /// button-text message they send.
        /// </summary>
        protected MsgParam<BtnState, int> m_MsgP;

        [SerializeField, Foldout("Base Params", true)]
        protected PhysicsCharacterBaseAttr m_BaseAttr = new PhysicsCharacterBaseAttr();

        /// <summary>
        /// Cleared on the first tracking-found event in image-target mode, so InitImageTarget runs
        /// only that once.
        /// </summary>
        protected bool m_IsFirstShow = true;

        #region Interface

        protected abstract void ClickBtnLeft(BtnState btnState, int progress);
        protected abstract void ClickBtnRight(BtnState btnState, int progress);
        protected abstract void ClickIntroduce();
        protected abstract void ClickConcept();
        protected abstract void ClickApp();       

        #endregion

        #region Swipe and Pinch
        public void EnableSwipeAndPinch()
        {
            // Enabling or disabling the QuickSwipe and QuickPinch components is what turns rotate
            // and scale gestures on or off; the handlers attached to them stay in place.
            SetMonoEnabled(m_Swipe, true);
            SetMonoEnabled(m_Pinch, true);
        }

        public void DisableSwipeAndPinch()
        {
            SetMonoEnabled(m_Swipe, false);
            SetMonoEnabled(m_Pinch, false);
        }
        #endregion

        #region Open, Show, Hide

        //打开人物
        public override void ShowCharacter()
        {
            // The object is made active before OpenAnim starts, so the scale tween runs on a
            // visible object.
            SetActive(true);
            OpenAnim();
        }

        //隐藏人物
        public override void HideCharacter()
        {
            SetActive(false);
        }

        protected virtual void OpenAnimEnd() { }

        protected virtual void OpenAnim()
        {
            // Starts from zero scale, and gestures stay off until OnComplete, so the user cannot
            // pinch or swipe during the opening. With OutBack easing the scale overshoots
            // m_OriginalScale slightly before it settles there.
            SetScale(Vector3.zero);
            // Falls back to a 0.5 second duration when m_BaseAttr is null; the null-conditional
            // calls below skip easing and completion if no tween is returned.
            var t = DOScale(m_OriginalScale, m_BaseAttr != null ? m_BaseAttr.OpenAnimDuration : 0.5f);
            t?.SetEase(Ease.OutBack)?.OnComplete(() =>
            {
                EnableSwipeAndPinch();
                OpenAnimEnd();
            });
        }
        #endregion

        #region Callback
        /// <summary>
        /// Once the model is placed, its local position and rotation become the values the reset
        /// methods and OnTrackingFound restore.
        /// </summary>
        protected virtual void OnPlacedCallBack() => RecordPR();

        /// <summary>
        /// AR mode only attaches the rotate and scale gestures. Non-AR mode first records the
        /// current pose as the reset target and then attaches the same gestures.
        /// </summary>
        protected virtual void OnCheckARCallBack(bool isAR, Camera camera)
        {
            if (isAR)
            {
                ARRotateAndScale();
            }
            else
            {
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

        #endregion      

        #region Sth
        /// <summary>
        /// Only position and rotation are recorded; m_OriginalScale is fixed in Awake and never
        /// updated here.
        /// </summary>
        protected void RecordPR()
        {
            m_OriginalPos = Transform.localPosition;
            m_OriginalRot = Transform.localRotation;
        }

        protected Tweener DOShowCharacterOriginal(float duration = 0.5f)
        {
            // Running tweens on the character are killed first, so a half-finished scale cannot
            // fight the new one.
            DOKill(m_Character, false);
            SetScale(m_Character, Vector3.zero);
            // Scales back to the size captured in Start, so Start must have found a "character"
            // child, or m_CharacterPRS is still null.
            var t = DOScale(m_Character, m_CharacterPRS.LocalScale, duration);
            return t?.SetEase(Ease.OutBack);
        }

        /// <summary>
        /// Pops the "character" child from zero to a uniform scale, for example scale 1 gives
        /// Vector3.one. isKill false lets earlier tweens on it keep running.
        /// </summary>
        protected Tweener DOShowCharacter(float scale = 1, float duration = 0.5f, bool isKill = true)
        {
            if (isKill) DOKill(m_Character, false);
            SetScale(m_Character, Vector3.zero);
            var t = DOScale(m_Character, scale, duration);
            return t?.SetEase(Ease.OutBack);
        }

        /// <summary>
        /// Same pop-in as the overload above, applied to any given transform.
        /// </summary>
        protected Tweener DOShowCharacter(Transform tran, float scale = 1, float duration = 0.5f, bool isKill = true)
        {
            if (isKill) DOKill(tran, false);
            SetScale(tran, Vector3.zero);
            var t = DOScale(tran, scale, duration);
            return t?.SetEase(Ease.OutBack);
        }

        protected void SwitchExtendTxt(int index = 0)
        {
            if (m_MsgP == null)
                m_MsgP = new MsgParam<BtnState, int>();
            // Sends a BtnEvent message with the Extend state and the given index; SwitchAppTxt
            // does the same with the App state.
            this.SendParamMsg(m_MsgP, MsgIdAppUI.BtnEvent, BtnState.Extend, index);
        }

        protected void SwitchAppTxt(int index = 0)
        {
            if (m_MsgP == null)
                m_MsgP = new MsgParam<BtnState, int>();
            this.SendParamMsg(m_MsgP, MsgIdAppUI.BtnEvent, BtnState.App, index);
        }

        /// <summary>
        /// Used in image-target mode instead of the AR callbacks: it records the tracked pose,
        /// attaches the gestures and lets SceneMgr finish its image-target setup if a SceneMgr
        /// exists.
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
        /// Moves the model 9999 units along each local axis to hide it while tracking is lost; the
        /// object stays active.
        /// </summary>
        protected virtual void OnTrackingLost() => SetLocalPos(Vector3.one * 9999f);

        /// <summary>
        /// Puts the model back at the recorded position when tracking returns.
        /// </summary>
        protected virtual void OnTrackingFound() => SetLocalPos(m_OriginalPos);

        /// <summary>
        /// The first found event in image-target mode sets things up. Every later one, and every
        /// one outside image-target mode, only restores the position.
        /// </summary>
        protected void TrackingFound()
        {
            if (IsUseImageTarget && m_IsFirstShow)
            {
                m_IsFirstShow = false;
                InitImageTarget();
            }
            else OnTrackingFound();
        }

        #endregion       

        #region UnityCallback
        protected override void Awake()
        {
            // Registers under the GameObject's name with CharacterMgr when one exists.
            if (CharacterMgr.Instance) CharacterMgr.Instance.AddCharacter(name, this);
            m_OriginalScale = Transform.localScale;
            // Both bounds come from the x component alone. For example, an x scale of 2 with
            // factors 0.5 and 3 gives a clamp range of 1 to 6.
            m_ClampScaleMax = m_OriginalScale.x * m_BaseAttr.ScaleClampMaxFactor;
            m_ClampScaleMin = m_OriginalScale.x * m_BaseAttr.ScaleClampMinFactor;
            m_Pinch = this.GetT<QuickPinch>();
            m_Swipe = this.GetT<QuickSwipe>();
            // Each id listed here is handled by a case in ProcessEvent; ids a subclass binds later
            // reach HandleEvent through the default case.
            Bind
            (
                MsgIdARModel.OperateState, MsgIdARModel.MoveState,
                MsgIdARModel.RotateState, MsgIdARModel.MaxScale,
                MsgIdARModel.OriGin, MsgIdARModel.WorldSpace,
                MsgIdApp.RotateLocalY, MsgIdApp.ResetScale,
                MsgIdApp.ResetRotate, MsgIdApp.TrackingFound,
                MsgIdApp.TrackingLost, MsgIdAppUI.ClickIntro,
                MsgIdAppUI.ClickConcept, MsgIdAppUI.ClickApp,
                MsgIdAppUI.BtnLeft, MsgIdAppUI.BtnRight,
                MsgIdAppUI.ClickRefresh, MsgIdAppUI.ClickShow,
                MsgIdAppUI.BtnPower,
                MsgIdAppUI.BtnNS, MsgIdAppUI.ClickOpen,
                MsgIdAppUI.ClickClose, MsgIdAppUI.IS,
                MsgIdAppUI.IIS, MsgIdAppUI.IIIS,
                MsgIdAppUI.IVS, MsgIdAppUI.VS,
                MsgIdAppUI.MsIBtn, MsgIdAppUI.MsIIBtn,
                MsgIdAppUI.MsIIIBtn, MsgIdAppUI.MsIVBtn,
                MsgIdAppUI.MsVBtn
            );
            // OnAwake runs before RegistSelf, so a subclass that binds extra ids there, as
            // PhysicsEXPCharacterBase does, has them in m_MsgIds before registration.
            OnAwake();
            RegistSelf(this, m_MsgIds);
        }

        public override void ProcessEvent(MsgBase msg)
        {
            // A case that expects a typed payload does nothing if the message is of another type.
            switch (msg.MsgId)
            {
                // Operate state turns off both gestures and move state turns both back on. Rotate
                // and max-scale states toggle only pinch; origin and world-space states toggle
                // only swipe.
                case MsgIdARModel.OperateState:
                    DisableSwipeAndPinch();
                    break;
                case MsgIdARModel.MoveState:
                    EnableSwipeAndPinch();
                    break;
                case MsgIdARModel.RotateState:
                    SetMonoEnabled(m_Pinch, false);
                    break;
                case MsgIdARModel.MaxScale:
                    SetMonoEnabled(m_Pinch, true);
                    break;
                case MsgIdARModel.OriGin:
                    SetMonoEnabled(m_Swipe, false);
                    break;
                case MsgIdARModel.WorldSpace:
                    SetMonoEnabled(m_Swipe, true);
                    break;
                case MsgIdApp.RotateLocalY:
                    {
                        // Adds the message value in degrees around local Y, tweened over
                        // TagRotateCharacterDuration or 0.3 seconds, instead of setting an
                        // absolute angle.
                        if (msg is MsgFloat m)
                            Transform.DOLocalRotate(new Vector3(0, m.Value, 0), m_BaseAttr?.TagRotateCharacterDuration ?? 0.3f, RotateMode.LocalAxisAdd);
                    }
                    break;
                case MsgIdApp.ResetScale:
                    // Scale and rotation resets apply at once, with no tween.
                    SetScale(m_OriginalScale);
                    break;
                case MsgIdApp.ResetRotate:
                    SetLocalRotate(m_OriginalRot);
                    break;
                case MsgIdApp.TrackingFound:
                    TrackingFound();
                    break;
                case MsgIdApp.TrackingLost:
                    OnTrackingLost();
                    break;
                case MsgIdAppUI.ClickIntro:
                    ClickIntroduce();
                    break;
                case MsgIdAppUI.ClickConcept:
                    ClickConcept();
                    break;
                case MsgIdAppUI.ClickApp:
                    ClickApp();
                    break;
                case MsgIdAppUI.ClickRefresh:
                    ClickRefresh();
                    break;
                case MsgIdAppUI.ClickShow:
                    ClickShow();
                    break;
                case MsgIdAppUI.BtnLeft:
                    {
                        if (msg is MsgParam<BtnState, int> m)
                            ClickBtnLeft(m.Value1, m.Value2);
                    }
                    break;
                case MsgIdAppUI.BtnRight:
                    {
                        if (msg is MsgParam<BtnState, int> m)
                            ClickBtnRight(m.Value1, m.Value2);
                    }
                    break;
                case MsgIdAppUI.BtnPower:
                    {
                        if (msg is MsgBool m)
                            SwitchPower(m.Value);
                    }
                    break;
                case MsgIdAppUI.BtnNS:
                    {
                        if (msg is MsgBool m)
                            SwitchNS(m.Value);
                    }
                    break;
                case MsgIdAppUI.ClickOpen:
                    ClickOpen();
                    break;
                case MsgIdAppUI.ClickClose:
                    ClickClose();
                    break;
                case MsgIdAppUI.IS:
                    {
                        if (msg is MsgBool m)
                            ClickBtnI(m.Value);
                    }
                    break;
                case MsgIdAppUI.IIS:
                    {
                        if (msg is MsgBool m)
                            ClickBtnII(m.Value);
                    }
                    break;
                case MsgIdAppUI.IIIS:
                    {
                        if (msg is MsgBool m)
                            ClickBtnIII(m.Value);
                    }
                    break;
                case MsgIdAppUI.IVS:
                    {
                        if (msg is MsgBool m)
                            ClickBtnIV(m.Value);
                    }
                    break;
                case MsgIdAppUI.VS:
                    {
                        if (msg is MsgBool m)
                            ClickBtnV(m.Value);
                    }
                    break;
                case MsgIdAppUI.MsIBtn:
                    EvvetoIEvent(msg);
                    break;
                case MsgIdAppUI.MsIIBtn:
                    EvvetoIIEvent(msg);
                    break;
                case MsgIdAppUI.MsIIIBtn:
                    EvvetoIIIEvent(msg);
                    break;
                case MsgIdAppUI.MsIVBtn:
                    EvvetoIVEvent(msg);
                    break;
                case MsgIdAppUI.MsVBtn:
                    EvvetoVEvent(msg);
                    break;
                default:
                    HandleEvent(msg.MsgId, msg);
                    break;
            }
        }

        /// <summary>
        /// Receives every bound id that ProcessEvent has no case for; the base version ignores
        /// them.
        /// </summary>
        protected virtual void HandleEvent(ushort msgId, MsgBase msg) { }

        protected virtual void EvvetoIEvent(MsgBase msg) { }

        protected virtual void EvvetoIIEvent(MsgBase msg) { }

        protected virtual void EvvetoIIIEvent(MsgBase msg) { }

        protected virtual void EvvetoIVEvent(MsgBase msg) { }

        protected virtual void EvvetoVEvent(MsgBase msg) { }

        protected virtual void ClickBtnI(bool b) { }

        protected virtual void ClickBtnII(bool b) { }

        protected virtual void ClickBtnIII(bool b) { }

        protected virtual void ClickBtnIV(bool b) { }

        protected virtual void ClickBtnV(bool b) { }

        protected virtual void ClickClose() { }

        protected virtual void ClickOpen() { }

        protected virtual void SwitchPower(bool b) { }

        protected virtual void SwitchNS(bool b) { }

        protected virtual void ClickShow() { }

        /// <summary>
        /// 基础刷新
        /// </summary>
        protected virtual void ClickRefresh() => ClickApp();

        protected virtual void OnStart() { }

        protected virtual void Start()
        {
            // Child lookups happen in Start, after every Awake, so the animation helpers and
            // DOShow methods depend on Start having run.
            m_Character = GetAssignChild("character");
            m_Desk = GetAssignChild("desk");
            if (m_Character)
            {
                m_CharacterPRS = new TransformRecord(m_Character);
                m_Animation = m_Character.GetComponent<Animation>();
            }

            // The AR check and placement callbacks are only subscribed outside image-target mode;
            // image-target mode is driven by the tracking messages.
            if (!IsUseImageTarget && SceneMgr.Instance)
            {
                SceneMgr.Instance.onCheckARCallBack.AddListener(OnCheckARCallBack);
                SceneMgr.Instance.onPlacedCallBack.AddListener(OnPlacedCallBack);
            }
            OnStart();
            // Gestures stay off and the object stays hidden until ShowCharacter runs and its
            // opening tween completes.
            DisableSwipeAndPinch();
            SetActive(false);
        }
        #endregion

        #region Event
        /// <summary>
        /// Each pinch update scales the given transform, or this object's Transform when none is
        /// given, by the pinch delta. Each call adds another handler to m_Pinch through
        /// AddPinchEvent.
        /// </summary>
        protected virtual void AddScaleEvent(Transform tran = null)
            => AddPinchEvent(m_Pinch, gesture =>
            {
                if (gesture != null)
                {
                    if (tran)
                        ScaleCharacter(tran, gesture.deltaPinch);
                    else
                        ScaleCharacter(gesture.deltaPinch);
                }
            });

        /// <summary>
        /// The swipe axis with the larger movement wins. A delta of (10, 3) gives -10, so a
        /// rightward swipe turns by a negative angle; a delta of (2, 8) gives 8.
        /// </summary>
        protected virtual void AddRotateLocalYEvent(Transform tran = null)
            => AddSwipeEvent(m_Swipe, gesture =>
            {
                if (gesture != null)
                {
                    var delta = gesture.deltaPosition;
                    if (tran)
                        RotateCharacterLocalY(tran, Mathf.Abs(delta.x) > Mathf.Abs(delta.y) ? -delta.x : delta.y);
                    else
                        RotateCharacterLocalY(Mathf.Abs(delta.x) > Mathf.Abs(delta.y) ? -delta.x : delta.y);
                }
            });

        /// <summary>
        /// Uses the same axis choice as AddRotateLocalYEvent but rotates around the world Y axis
        /// through RotateCharacterY.
        /// </summary>
        protected virtual void AddRotateYEvent(Transform tran = null)
            => AddSwipeEvent(m_Swipe, gesture =>
            {
                if (gesture != null)
                {
                    var delta = gesture.deltaPosition;
                    if (tran)
                        RotateCharacterY(tran, Mathf.Abs(delta.x) > Mathf.Abs(delta.y) ? -delta.x : delta.y);
                    else
                        RotateCharacterY(Mathf.Abs(delta.x) > Mathf.Abs(delta.y) ? -delta.x : delta.y);
                }
            });
        #endregion

        #region Anim
        #region Get
        /// <summary>
        /// These helpers all act on the Animation found on the "character" child in Start, and are
        /// only usable once it exists.
        /// </summary>
        protected float GetAnimLength(string clipName) => GetAnimLength(m_Animation, clipName);

        protected float GetAnimTime(string clipName) => GetAnimTime(m_Animation, clipName);

        protected float GetAnimNormalizedTime(string clipName) => GetAnimNormalizedTime(m_Animation, clipName);
        #endregion

        #region Set
        protected Animation SetAnimLayer(string clipName, int layer = 1) => SetAnimLayer(m_Animation, clipName, layer);

        protected Animation SetAnimNormalizedTime(string clipName, float timer = 0) =>
            SetAnimNormalizedTime(m_Animation, clipName, timer);

        protected Animation SetAnimTime(string clipName, float timer = 0) => SetAnimTime(m_Animation, clipName, timer);

        protected Animation SetAnimSpeed(string clipName, float speed = 0) => SetAnimSpeed(m_Animation, clipName, speed);

        protected Animation SetAnimWeight(string clipName, int weight = 1) => SetAnimWeight(m_Animation, clipName, weight);

        protected Animation SetAnimBlendMode(string clipName, AnimationBlendMode blendMode = AnimationBlendMode.Additive) =>
            SetAnimBlendMode(m_Animation, clipName, blendMode);
        #endregion

        /// <summary>
        /// 动画播放-WrapMode.Once 在动画播放播放完毕后回到第0秒
        /// WrapMode.Default 动画默认播放方式与WrapMode.Once一样
        /// WrapMode.Loop 循环播放
        /// WrapMode.PingPong来回摆动播放
        /// WrapMode.ClampForever 播放完毕后最后一秒一直播放
        /// </summary>
        protected Animation SetAnimWrapMode(string clipName, WrapMode wrapMode = WrapMode.Once) =>
            SetAnimWrapMode(m_Animation, clipName, wrapMode);

        /// <summary>
        /// Cross-fades into the clip over fadeLength seconds, 0.3 by default, at the given speed.
        /// </summary>
        protected Animation PlayCrossFade(string clipName, float speed = 1, float fadeLength = 0.3f,
            PlayMode playMode = PlayMode.StopSameLayer) =>
            PlayCrossFade(m_Animation, clipName, speed, fadeLength, playMode);

        protected Animation PlayCrossFadeQueued(string clipName, float speed = 1, float fadeLength = 0.3f,
            QueueMode queueMode = QueueMode.CompleteOthers, PlayMode playMode = PlayMode.StopSameLayer) =>
            PlayCrossFadeQueued(m_Animation, clipName, speed, fadeLength, queueMode, playMode);

        protected Animation PlayQueued(string clipName, float speed = 1, QueueMode queueMode = QueueMode.CompleteOthers,
            PlayMode playMode = PlayMode.StopSameLayer) => PlayQueued(m_Animation, clipName, speed, queueMode, playMode);

        /// <summary>
        /// 固定某时刻播放
        /// </summary>
        protected Animation PlayAnimSetTime(string clipName, float time = 0, float speed = 1,
            PlayMode playMode = PlayMode.StopSameLayer) =>
            PlayAnimSetTime(m_Animation, clipName, time, speed, playMode);

        protected Animation PlayAnim(string clipName, float speed = 1,
            PlayMode playMode = PlayMode.StopSameLayer) => PlayAnim(m_Animation, clipName, speed, playMode);

        /// <summary>
        /// Chooses between stopping every clip and stopping only clips on the same layer.
        /// </summary>
        protected Animation PlayAnim(string clipName, float speed, bool stopAll) =>
            PlayAnim(clipName, speed, stopAll ? PlayMode.StopAll : PlayMode.StopSameLayer);

        /// <summary>
        /// Same as PlayAnimSetTime but with a default speed of -1, so by default the clip plays in
        /// reverse.
        /// </summary>
        protected Animation PlayAnimBackRunSetTime(string clipName, float time = -1, float speed = -1,
            PlayMode playMode = PlayMode.StopSameLayer) =>
            PlayAnimSetTime(m_Animation, clipName, time, speed, playMode);

        /// <summary>
        /// A speed of -1 plays the clip in reverse.
        /// </summary>
        protected Animation PlayAnimBackRun(string clipName, float speed = -1,
            PlayMode playMode = PlayMode.StopSameLayer) => PlayAnim(m_Animation, clipName, speed, playMode);


        protected Animation StopAnim(string clipName) => StopAnim(m_Animation, clipName);

        protected Animation ResetAnim(string clipName) => ResetAnim(m_Animation, clipName);

        protected Animation StopAllAnim() => StopAllAnim(m_Animation);

        protected Animation ResetAllAnim() => ResetAllAnim(m_Animation);

        protected bool IsPlaying(string clipName) => IsPlaying(m_Animation, clipName);

        protected bool IsContain(string clipName, out AnimationState state) =>
            IsContain(m_Animation, clipName, out state);

        /// <summary>
        /// Unlike the wrappers above, the callback helpers call m_Animation's methods directly.
        /// </summary>
        protected Animation AddAnimEvent(string clipName, float timer, System.Action action) =>
            m_Animation.AddClipCallback(clipName, timer, action);

        protected Animation AddAnimStartEvent(string clipName, System.Action action) =>
            m_Animation.AddClipStartCallback(clipName, action);

        protected Animation AddAnimEndEvent(string clipName, System.Action action) =>
            m_Animation.AddClipEndCallback(clipName, action);

        protected Animation RemoveAnimEvent(string clipName, float timer, System.Action action) =>
            m_Animation.RemoveClipCallback(clipName, timer, action);

        protected Animation RemoveAnimStartEvent(string clipName, System.Action action) =>
            m_Animation.RemoveClipStartCallback(clipName, action);

        protected Animation RemoveAnimEndEvent(string clipName, System.Action action) =>
            m_Animation.RemoveClipEndCallback(clipName, action);

        protected Animation RemoveAnimClipAllEvent(string clipName) => m_Animation.RemoveClipAllCallback(clipName);

        protected Animation RemoveAnimAllEvent() => m_Animation.RemoveAnimAllCallback();

        protected Animation RemoveAnimAllEvent(params string[] excludeAnimName) =>
            m_Animation.RemoveAnimAllCallback(excludeAnimName);

        /// <summary>
        /// These overloads register a named function for an animation event on the clip, with an
        /// optional float or int parameter; timer defaults to -1.
        /// </summary>
        protected Animation AddAnimEvent(string clipName, string funcName,float param,float timer = -1) =>
            AddAnimEvent(m_Animation,clipName,funcName,param,timer);

        protected Animation AddAnimEvent(string clipName, string funcName,int param,float timer = -1) =>
            AddAnimEvent(m_Animation,clipName,funcName,param,timer);

        protected Animation AddAnimEvent(string clipName, string funcName,float timer = -1) =>
            AddAnimEvent(m_Animation, clipName, funcName, timer);
        #endregion

        #region Reset

        /// <summary>
        /// Restores the recorded local pose and the Awake scale at once, with no tween, and returns
        /// Transform so calls can be chained; the next three variants restore only the parts their
        /// names list.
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

        #region RSP

        /// <summary>
        /// These overloads act on this object's own Transform.
        /// </summary>
        protected Tweener RotateCharacterLocalY(float angle) => RotateCharacterLocalY(Transform, angle);

        protected Tweener RotateCharacterY(float angle) => RotateCharacterY(Transform, angle);

        protected Transform ScaleCharacter(float zoom) => ScaleCharacter(Transform, zoom);

        #endregion

        #region RSP@Tran

        /// <summary>
        /// The angle is multiplied by RotateYFactor (0.5 if m_BaseAttr is null) and added around
        /// local Y over RotateYDuration (0.6). For example, a swipe value of -10 turns by -5
        /// degrees.
        /// </summary>
        protected Tweener RotateCharacterLocalY(Transform tran, float angle) =>
            DOLocalRotate(tran, new Vector3(0, angle * (m_BaseAttr?.RotateYFactor ?? 0.5f), 0),
            m_BaseAttr?.RotateYDuration ?? 0.6f,
            0, RotateMode.LocalAxisAdd);

        /// <summary>
        /// Same scaling and timing as RotateCharacterLocalY, but the turn is added around the world
        /// axis.
        /// </summary>
        protected Tweener RotateCharacterY(Transform tran, float angle) =>
            DOLocalRotate(tran, new Vector3(0, angle * (m_BaseAttr?.RotateYFactor ?? 0.5f), 0),
                m_BaseAttr?.RotateYDuration ?? 0.6f,
            0, RotateMode.WorldAxisAdd);

        protected Transform ScaleCharacter(Transform tran, float zoom)
        {
            if (tran)
            {
                // New size = x scale + zoom × ScaleFactor (0.01 if m_BaseAttr is null). In AR or
                // image-target mode the upper bound is ARScaleFactor itself, not a multiple of the
                // starting scale. For example, x 1 and a pinch delta of 20 give 1.2 before
                // clamping.
                var zoomVec = Mathf.Clamp(
                tran.localScale.x + zoom * (m_BaseAttr?.ScaleFactor ?? 0.01f),
                m_ClampScaleMin,
                (IsARMode || IsUseImageTarget) && m_BaseAttr != null ? m_BaseAttr.ARScaleFactor : m_ClampScaleMax);
                // Scales tran uniformly, the transform whose x value was clamped.
                DOScale(tran, Vector3.one * zoomVec, m_BaseAttr?.ScaleDuration ?? 0.6f);
            }
            // A null tran is returned unchanged and not scaled.
            return tran;
        }
        #endregion
    }
}
