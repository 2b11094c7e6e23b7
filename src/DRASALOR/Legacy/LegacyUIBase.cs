/*
 * Serves as the abstract base for UI panels. Awake registers each panel with LegacyUIMgr under its
 * GameObject name, Start caches its CanvasGroup and tip text, and OnDestroy unregisters it.
 * Visibility runs through the CanvasGroup: OpenPanel fades alpha in with a DOTween tween,
 * ClosePanel, HidePanel and InitPanel drop alpha to 0 and stop raycasts, and ShowPanel snaps alpha
 * to 1. OnDisable calls InitPanel, so a disabled panel comes back transparent and click-through
 * until it is opened or shown. The rest are guarded helpers that attach listeners to named or
 * given controls and write images, texts, sliders and alpha values, most of them skipping null or
 * destroyed targets.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.Legacy
{
    /// <summary>
    /// Subclasses put their setup in OnAwake and OnStart and their teardown in Disable and Destroy.
    /// If a subclass overrides Awake, Start, OnDisable or OnDestroy instead, it must call base, or
    /// it loses manager registration, CanvasGroup caching and the InitPanel reset.
    /// </summary>
    public abstract class LegacyUIBase : LegacyModuleBase
    {
        /// <summary>
        /// 是否固定，不随着视觉转移
        /// </summary>
        protected bool m_IsFixed;
        /// <summary>
        /// Copied from LegacySceneMgr in Start. It stays false when no scene manager exists, and
        /// then the tip text is hidden.
        /// </summary>
        protected bool m_IsFirstEnter;
        /// <summary>
        /// Child Text named "TipTxt", looked up in Start. It may be null when the panel has no such
        /// child.
        /// </summary>
        protected Text m_TipTxt;
        /// <summary>
        /// Null until Start runs. Every visibility method checks it first, so a panel without a
        /// CanvasGroup only has its active state toggled.
        /// </summary>
        protected CanvasGroup m_CanvasGroup;

        /// <summary>
        /// 打开面板动画
        /// </summary>
        protected Tweener m_OpenTweener;
        /// <summary>
        /// 关闭面板动画
        /// </summary>
        protected Tweener m_CloseTweener;

        /// <summary>
        /// The attribute covers both fields of this declaration, so both durations (in seconds) can
        /// be edited in the inspector.
        /// </summary>
        [SerializeField]
        protected float m_OpenDuration = 0.4f, m_CloseDuration = 0.3f;

        public bool IsFixed { get { return m_IsFixed; } }

        /// <summary>
        /// Activates the panel and then fades it in from fully transparent. Before Start has cached
        /// the CanvasGroup, this call only activates the panel.
        /// </summary>
        public virtual void OpenPanel()
        {
            SetActive(true);
            if (m_CanvasGroup)
            {
                // Alpha is reset to 0 so the fade always starts from transparent, even when the
                // panel was already visible. Raycasts are enabled at once, so the panel takes
                // input while the fade is still running.
                m_CanvasGroup.alpha = 0f;
                m_CanvasGroup.blocksRaycasts = true;
                // The tween is stored so that ClosePanel, HidePanel and InitPanel can stop it
                // before they force alpha back to 0.
                m_OpenTweener = m_CanvasGroup.DOFade(1f, m_OpenDuration);
            }
        }
        /// <summary>
        /// Closes instantly, with no fade out. The CanvasGroup is made transparent and
        /// click-through before the panel is deactivated.
        /// </summary>
        public virtual void ClosePanel()
        {
            if (m_CanvasGroup)
            {
                // Kill(false) stops the tweens where they are, without jumping to their end
                // values, and the next lines force alpha to 0. The references are not cleared
                // here.
                m_OpenTweener?.Kill(false);
                m_CloseTweener?.Kill(false);
                m_CanvasGroup.blocksRaycasts = false;
                m_CanvasGroup.alpha = 0f;
            }
            SetActive(false);
        }
        /// <summary>
        /// Brings the panel back to its initial hidden state: no live tweens, alpha 0, raycasts
        /// off. It then lets the subclass reset its own state through ResetPanel.
        /// </summary>
        public virtual void InitPanel()
        {
            if (m_OpenTweener != null)
            {
                // Kill(true) completes the tween before killing it, so an open fade first jumps
                // alpha to 1. That is why alpha is set to 0 only after both kills. Reversing the
                // order would leave the panel visible.
                m_OpenTweener.Kill(true);
                m_OpenTweener = null;
            }
            if (m_CloseTweener != null)
            {
                m_CloseTweener.Kill(true);
                m_CloseTweener = null;
            }
            if (m_CanvasGroup)
            {
                m_CanvasGroup.alpha = 0f;
                m_CanvasGroup.blocksRaycasts = false;
            }
            // Called last, once the tweens and alpha have settled, so subclass resets see the
            // panel already hidden.
            ResetPanel();
        }
        /// <summary>
        /// Hides the panel without deactivating it: the object stays active but is transparent and
        /// lets clicks through. Only the open tween is stopped. The close tween is left as it is.
        /// </summary>
        public virtual void HidePanel()
        {
            if (m_OpenTweener != null)
            {
                // Completing the open fade sets alpha to 1 for a moment. The alpha write below
                // then overrides it, so this order matters.
                m_OpenTweener.Kill(true);
                m_OpenTweener = null;
            }
            if (m_CanvasGroup)
            {
                m_CanvasGroup.alpha = 0f;
                m_CanvasGroup.blocksRaycasts = false;
            }
        }
        /// <summary>
        /// Shows the panel instantly, at full alpha and blocking raycasts, with no fade.
        /// </summary>
        public virtual void ShowPanel()
        {
            if (m_CloseTweener != null)
            {
                // Completing the close tween applies its end values first, so the alpha of 1
                // written below is the final value.
                m_CloseTweener.Kill(true);
                m_CloseTweener = null;
            }
            if (m_CanvasGroup)
            {
                m_CanvasGroup.alpha = 1.0f;
                m_CanvasGroup.blocksRaycasts = true;
            }
        }
        /// <summary>
        /// Hook that runs at the end of InitPanel, and so on every OnDisable.
        /// </summary>
        protected virtual void ResetPanel() { }

        /// <summary>
        /// OnAwake runs after the message objects exist and the panel is registered. OnStart runs
        /// after the CanvasGroup and tip text are cached.
        /// </summary>
        protected virtual void OnAwake() { }
        protected virtual void OnStart() { }
        /// <summary>
        /// Disable runs after InitPanel has reset the panel. Destroy runs before the panel is
        /// removed from the manager and its messages are unregistered.
        /// </summary>
        protected virtual void Disable() { }
        protected virtual void Destroy() { }

        protected virtual void Awake()
        {
            // The message objects are created before OnAwake, so subclass code can fill and send
            // them from its hook.
            m_Msg = new LegacyMsgBase();
            m_MsgB = new LegacyMsgBool();
            m_MsgS = new LegacyMsgString();
            m_MsgF = new LegacyMsgFloat();
            m_MsgI = new LegacyMsgInt();
            // The panel is registered by GameObject name. Without a UI manager the panel is not
            // registered, but OnAwake still runs.
            if (LegacyUIMgr.Instance) { LegacyUIMgr.Instance.AddPanel(name, this); }
            OnAwake();
        }

        protected virtual void Start()
        {
            if (LegacySceneMgr.Instance)
            {
                m_IsFirstEnter = LegacySceneMgr.Instance.IsFirstEnter;
            }
            // Cached in Start rather than Awake. Any OpenPanel, ClosePanel, HidePanel or ShowPanel
            // call made before Start sees a null group and skips all alpha and raycast handling.
            m_CanvasGroup = this.GetT<CanvasGroup>(true);
            // The panel starts fully visible and interactive, whatever values the CanvasGroup held
            // in the scene.
            if (m_CanvasGroup) { m_CanvasGroup.interactable = true; m_CanvasGroup.blocksRaycasts = true; m_CanvasGroup.alpha = 1f; }
            m_TipTxt = this.GetChildT<Text>("TipTxt", true);
            // The tip text is shown only when the scene manager reports a first entry.
            if (!m_IsFirstEnter) { SetObjActive(m_TipTxt, false); }
            OnStart();
        }

        /// <summary>
        /// Unity calls this whenever the component or its object is disabled. Resetting here means
        /// a panel that is re-enabled starts transparent and click-through.
        /// </summary>
        protected virtual void OnDisable()
        {
            InitPanel();
            Disable();
        }
        /// <summary>
        /// The subclass Destroy hook runs while the panel is still registered. Removal and message
        /// unregistration happen only if the UI manager still exists, so when the manager has
        /// already been destroyed both are skipped.
        /// </summary>
        protected virtual void OnDestroy()
        {
            Destroy();
            if (LegacyUIMgr.Instance)
            {
                LegacyUIMgr.Instance.RemovePanel(name);
                // Uses the inherited m_MsgIds list. Messages registered through RegistSelf with a
                // different list are not removed here.
                if (m_MsgIds != null && m_MsgIds.Count > 0) { UnRegistSelf(this, m_MsgIds); }
            }
        }
        /// <summary>
        /// Copies the list to an array for the manager. Nothing happens without a UI manager, so
        /// the message ids are not registered.
        /// </summary>
        protected void RegistSelf(LegacyMonoBase mono, System.Collections.Generic.List<ushort> msgs)
        {
            if (LegacyUIMgr.Instance) { LegacyUIMgr.Instance.RegistMsg(mono, msgs.ToArray()); }
        }
        protected void UnRegistSelf(LegacyMonoBase mono, System.Collections.Generic.List<ushort> msgs)
        {
            if (LegacyUIMgr.Instance) { LegacyUIMgr.Instance.UnRegistMsg(mono, msgs.ToArray()); }
        }
        /// <summary>
        /// Messages are routed through the UI manager instead of being handled locally. With no
        /// manager instance the message is dropped.
        /// </summary>
        protected override void SendMsg(LegacyMsgBase msg)
        {
            if (LegacyUIMgr.Instance) { LegacyUIMgr.Instance.SendMsg(msg); }
        }

        #region UI事件调用
        /// <summary>
        /// The name-based overloads find the child control with GetChildT and pass it to the typed
        /// overload. If no control is found, the guard there skips it, so a mistyped name fails
        /// silently.
        /// </summary>
        protected void AddToggleChangedEvent(string name, UnityEngine.Events.UnityAction<bool> action)
        {
            AddToggleChangedEvent(this.GetChildT<Toggle>(name, true), action);
        }
        protected void AddSliderChangedEvent(string name, UnityEngine.Events.UnityAction<float> action)
        {
            AddSliderChangedEvent(this.GetChildT<Slider>(name, true), action);
        }
        protected void AddBtnClickEvent(string name, UnityEngine.Events.UnityAction action)
        {
            AddBtnClickEvent(this.GetChildT<Button>(name, true), action);
        }
        protected void AddToggleChangedEvent(Toggle toggle, UnityEngine.Events.UnityAction<bool> action)
        {
            // action gets a plain delegate null check; toggle uses Unity's overloaded
            // bool, so destroyed components count as missing. Each call adds another listener, so
            // calling twice fires the action twice.
            if (toggle && action != null)
            {
                toggle.onValueChanged.AddListener(action);
            }
        }
        protected void AddSliderChangedEvent(Slider slider, UnityEngine.Events.UnityAction<float> action)
        {
            if (slider && action != null)
            {
                slider.onValueChanged.AddListener(action);
            }
        }
        protected void AddBtnClickEvent(Button btn, UnityEngine.Events.UnityAction action)
        {
            if (btn && action != null)
            {
                btn.onClick.AddListener(action);
            }
        }
        #endregion

        #region Joystick事件调用
        /// <summary>
        /// The joystick helpers use the same guard as the toggle overload: both the joystick and
        /// the action must be present. Each call adds one more listener, and nothing here removes
        /// listeners.
        /// </summary>
        protected void AddJoystickMoveStartEvent(ETCJoystick joystick, UnityEngine.Events.UnityAction action)
        {
            if (joystick && action != null)
            {
                joystick.onMoveStart.AddListener(action);
            }
        }
        /// <summary>
        /// Move event.
        /// </summary>
        /// <param name="action">Vector2 value is the delta of the move.</param>
        protected void AddJoystickMoveEvent(ETCJoystick joystick, UnityEngine.Events.UnityAction<Vector2> action)
        {
            if (joystick && action != null)
            {
                joystick.onMove.AddListener(action);
            }
        }
        protected void AddJoystickMoveEndEvent(ETCJoystick joystick, UnityEngine.Events.UnityAction action)
        {
            if (joystick && action != null)
            {
                joystick.onMoveEnd.AddListener(action);
            }
        }
        protected void AddJoystickDownDownEvent(ETCJoystick joystick, UnityEngine.Events.UnityAction action)
        {
            if (joystick && action != null)
            {
                joystick.OnDownDown.AddListener(action);
            }
        }
        protected void AddJoystickDownUpEvent(ETCJoystick joystick, UnityEngine.Events.UnityAction action)
        {
            if (joystick && action != null)
            {
                joystick.OnDownUp.AddListener(action);
            }
        }
        protected void AddJoystickDownLeftEvent(ETCJoystick joystick, UnityEngine.Events.UnityAction action)
        {
            if (joystick && action != null)
            {
                joystick.OnDownLeft.AddListener(action);
            }
        }
        protected void AddJoystickDownRightEvent(ETCJoystick joystick, UnityEngine.Events.UnityAction action)
        {
            if (joystick && action != null)
            {
                joystick.OnDownRight.AddListener(action);
            }
        }
        protected void AddJoystickPressDownEvent(ETCJoystick joystick, UnityEngine.Events.UnityAction action)
        {
            if (joystick && action != null)
            {
                joystick.OnPressDown.AddListener(action);
            }
        }
        protected void AddJoystickPressUpEvent(ETCJoystick joystick, UnityEngine.Events.UnityAction action)
        {
            if (joystick && action != null)
            {
                joystick.OnPressUp.AddListener(action);
            }
        }
        protected void AddJoystickPressLeftEvent(ETCJoystick joystick, UnityEngine.Events.UnityAction action)
        {
            if (joystick && action != null)
            {
                joystick.OnPressLeft.AddListener(action);
            }
        }
        protected void AddJoystickPressRightEvent(ETCJoystick joystick, UnityEngine.Events.UnityAction action)
        {
            if (joystick && action != null)
            {
                joystick.OnPressRight.AddListener(action);
            }
        }
        protected void AddJoystickTouchStartEvent(ETCJoystick joystick, UnityEngine.Events.UnityAction action)
        {
            if (joystick && action != null)
            {
                joystick.onTouchStart.AddListener(action);
            }
        }
        protected void AddJoystickTouchUpEvent(ETCJoystick joystick, UnityEngine.Events.UnityAction action)
        {
            if (joystick && action != null)
            {
                joystick.onTouchUp.AddListener(action);
            }
        }
        #endregion

        #region Joystick Button事件调用
        /// <summary>
        /// The ETCButton helpers follow the same pattern: a present button and a non-null action,
        /// with one listener added per call.
        /// </summary>
        protected void AddButtonDownEvent(ETCButton btn, UnityEngine.Events.UnityAction action)
        {
            if (btn && action != null)
            {
                btn.onDown.AddListener(action);
            }
        }
        protected void AddButtonUpEvent(ETCButton btn, UnityEngine.Events.UnityAction action)
        {
            if (btn && action != null)
            {
                btn.onUp.AddListener(action);
            }
        }
        protected void AddButtonPressEvent(ETCButton btn, UnityEngine.Events.UnityAction action)
        {
            if (btn && action != null)
            {
                btn.onPressed.AddListener(action);
            }
        }
        /// <summary>
        /// The joystick and button name overloads look up the ETCJoystick or ETCButton child by
        /// name and pass it to the typed overloads.
        /// </summary>
        protected void AddJoystickTouchUpEvent(string name, UnityEngine.Events.UnityAction action)
        {
            AddJoystickTouchUpEvent(this.GetChildT<ETCJoystick>(name, true), action);
        }
        protected void AddJoystickTouchStartEvent(string name, UnityEngine.Events.UnityAction action)
        {
            AddJoystickTouchStartEvent(this.GetChildT<ETCJoystick>(name, true), action);
        }
        protected void AddJoystickPressDownEvent(string name, UnityEngine.Events.UnityAction action)
        {
            AddJoystickPressDownEvent(this.GetChildT<ETCJoystick>(name, true), action);
        }
        protected void AddJoystickPressUpEvent(string name, UnityEngine.Events.UnityAction action)
        {
            AddJoystickPressUpEvent(this.GetChildT<ETCJoystick>(name, true), action);
        }
        protected void AddJoystickPressLeftEvent(string name, UnityEngine.Events.UnityAction action)
        {
            AddJoystickPressLeftEvent(this.GetChildT<ETCJoystick>(name, true), action);
        }
        protected void AddJoystickPressRightEvent(string name, UnityEngine.Events.UnityAction action)
        {
            AddJoystickPressRightEvent(this.GetChildT<ETCJoystick>(name, true), action);
        }
        protected void AddJoystickDownDownEvent(string name, UnityEngine.Events.UnityAction action)
        {
            AddJoystickDownDownEvent(this.GetChildT<ETCJoystick>(name, true), action);
        }
        protected void AddJoystickDownUpEvent(string name, UnityEngine.Events.UnityAction action)
        {
            AddJoystickDownUpEvent(this.GetChildT<ETCJoystick>(name, true), action);
        }
        protected void AddJoystickDownLeftEvent(string name, UnityEngine.Events.UnityAction action)
        {
            AddJoystickDownLeftEvent(this.GetChildT<ETCJoystick>(name, true), action);
        }
        protected void AddJoystickDownRightEvent(string name, UnityEngine.Events.UnityAction action)
        {
            AddJoystickDownRightEvent(this.GetChildT<ETCJoystick>(name, true), action);
        }
        protected void AddJoystickMoveStartEvent(string name, UnityEngine.Events.UnityAction action)
        {
            AddJoystickMoveStartEvent(this.GetChildT<ETCJoystick>(name, true), action);
        }
        protected void AddJoystickMoveEndEvent(string name, UnityEngine.Events.UnityAction action)
        {
            AddJoystickMoveEndEvent(this.GetChildT<ETCJoystick>(name, true), action);
        }
        /// <summary>
        /// Move event.
        /// </summary>
        /// <param name="action">Vector2 value is the delta of the move.</param>
        protected void AddJoystickMoveEvent(string name, UnityEngine.Events.UnityAction<Vector2> action)
        {
            AddJoystickMoveEvent(this.GetChildT<ETCJoystick>(name, true), action);
        }
        protected void AddButtonDownEvent(string name, UnityEngine.Events.UnityAction action)
        {
            AddButtonDownEvent(this.GetChildT<ETCButton>(name, true), action);
        }
        protected void AddButtonUpEvent(string name, UnityEngine.Events.UnityAction action)
        {
            AddButtonUpEvent(this.GetChildT<ETCButton>(name, true), action);
        }
        protected void AddButtonPressEvent(string name, UnityEngine.Events.UnityAction action)
        {
            AddButtonPressEvent(this.GetChildT<ETCButton>(name, true), action);
        }
        #endregion

        #region Event Trigger
        /// <summary>
        /// The event-trigger helpers get the LegacyUIEventTrigger for the transform through
        /// LegacyUIEventTrigger.Get. They combine the action into its delegate with +=, so
        /// registering the same action twice invokes it twice per event.
        /// </summary>
        protected void AddPointerDownEvent(Transform ui, UnityEngine.Events.UnityAction<UnityEngine.EventSystems.PointerEventData> action)
        {
            if (ui && action != null)
            {
                var et = LegacyUIEventTrigger.Get(ui);
                et.onPointerDown += action;
            }
        }
        protected void AddPointerUpEvent(Transform ui, UnityEngine.Events.UnityAction<UnityEngine.EventSystems.PointerEventData> action)
        {
            if (ui && action != null)
            {
                var et = LegacyUIEventTrigger.Get(ui);
                et.onPointerUp += action;
            }
        }
        protected void AddPointerClickEvent(Transform ui, UnityEngine.Events.UnityAction<UnityEngine.EventSystems.PointerEventData> action)
        {
            if (ui && action != null)
            {
                var et = LegacyUIEventTrigger.Get(ui);
                et.onPointerClick += action;
            }
        }
        protected void AddPointerEnterEvent(Transform ui, UnityEngine.Events.UnityAction<UnityEngine.EventSystems.PointerEventData> action)
        {
            if (ui && action != null)
            {
                var et = LegacyUIEventTrigger.Get(ui);
                et.onPointerEnter += action;
            }
        }
        protected void AddPointerExitEvent(Transform ui, UnityEngine.Events.UnityAction<UnityEngine.EventSystems.PointerEventData> action)
        {
            if (ui && action != null)
            {
                var et = LegacyUIEventTrigger.Get(ui);
                et.onPointerExit += action;
            }
        }
        protected void AddBeginDragEvent(Transform ui, UnityEngine.Events.UnityAction<UnityEngine.EventSystems.PointerEventData> action)
        {
            if (ui && action != null)
            {
                var et = LegacyUIEventTrigger.Get(ui);
                et.onBeginDrag += action;
            }
        }
        protected void AddEndDragEvent(Transform ui, UnityEngine.Events.UnityAction<UnityEngine.EventSystems.PointerEventData> action)
        {
            if (ui && action != null)
            {
                var et = LegacyUIEventTrigger.Get(ui);
                et.onEndDrag += action;
            }
        }
        protected void AddDragEvent(Transform ui, UnityEngine.Events.UnityAction<UnityEngine.EventSystems.PointerEventData> action)
        {
            if (ui && action != null)
            {
                var et = LegacyUIEventTrigger.Get(ui);
                et.onDrag += action;
            }
        }
        /// <summary>
        /// Cancel, Deselect, Select, Submit and UpdateSelected take BaseEventData, and Move takes
        /// AxisEventData. Each action's parameter type must match its event.
        /// </summary>
        protected void AddCancelEvent(Transform ui, UnityEngine.Events.UnityAction<UnityEngine.EventSystems.BaseEventData> action)
        {
            if (ui && action != null)
            {
                var et = LegacyUIEventTrigger.Get(ui);
                et.onCancel += action;
            }
        }
        protected void AddDeselectEvent(Transform ui, UnityEngine.Events.UnityAction<UnityEngine.EventSystems.BaseEventData> action)
        {
            if (ui && action != null)
            {
                var et = LegacyUIEventTrigger.Get(ui);
                et.onDeselect += action;
            }
        }
        protected void AddDropEvent(Transform ui, UnityEngine.Events.UnityAction<UnityEngine.EventSystems.PointerEventData> action)
        {
            if (ui && action != null)
            {
                var et = LegacyUIEventTrigger.Get(ui);
                et.onDrop += action;
            }
        }
        protected void AddInitializePotentialDragEvent(Transform ui, UnityEngine.Events.UnityAction<UnityEngine.EventSystems.PointerEventData> action)
        {
            if (ui && action != null)
            {
                var et = LegacyUIEventTrigger.Get(ui);
                et.onInitializePotentialDrag += action;
            }
        }
        protected void AddMoveEvent(Transform ui, UnityEngine.Events.UnityAction<UnityEngine.EventSystems.AxisEventData> action)
        {
            if (ui && action != null)
            {
                var et = LegacyUIEventTrigger.Get(ui);
                et.onMove += action;
            }
        }
        protected void AddScrollEvent(Transform ui, UnityEngine.Events.UnityAction<UnityEngine.EventSystems.PointerEventData> action)
        {
            if (ui && action != null)
            {
                var et = LegacyUIEventTrigger.Get(ui);
                et.onScroll += action;
            }
        }
        protected void AddSelectEvent(Transform ui, UnityEngine.Events.UnityAction<UnityEngine.EventSystems.BaseEventData> action)
        {
            if (ui && action != null)
            {
                var et = LegacyUIEventTrigger.Get(ui);
                et.onSelect += action;
            }
        }
        protected void AddSubmitEvent(Transform ui, UnityEngine.Events.UnityAction<UnityEngine.EventSystems.BaseEventData> action)
        {
            if (ui && action != null)
            {
                var et = LegacyUIEventTrigger.Get(ui);
                et.onSubmit += action;
            }
        }
        protected void AddUpdateSelectedEvent(Transform ui, UnityEngine.Events.UnityAction<UnityEngine.EventSystems.BaseEventData> action)
        {
            if (ui && action != null)
            {
                var et = LegacyUIEventTrigger.Get(ui);
                et.onUpdateSelected += action;
            }
        }
        /// <summary>
        /// The string overloads resolve the child Transform with GetChild. If that returns null,
        /// the guard in the Transform overload skips registration.
        /// </summary>
        protected void AddUpdateSelectedEvent(string uiName, UnityEngine.Events.UnityAction<UnityEngine.EventSystems.BaseEventData> action)
        {
            AddUpdateSelectedEvent(GetChild(uiName), action);
        }
        protected void AddSubmitEvent(string uiName, UnityEngine.Events.UnityAction<UnityEngine.EventSystems.BaseEventData> action)
        {
            AddSubmitEvent(GetChild(uiName), action);
        }
        protected void AddSelectEvent(string uiName, UnityEngine.Events.UnityAction<UnityEngine.EventSystems.BaseEventData> action)
        {
            AddSelectEvent(GetChild(uiName), action);
        }
        protected void AddScrollEvent(string uiName, UnityEngine.Events.UnityAction<UnityEngine.EventSystems.PointerEventData> action)
        {
            AddScrollEvent(GetChild(uiName), action);
        }
        protected void AddMoveEvent(string uiName, UnityEngine.Events.UnityAction<UnityEngine.EventSystems.AxisEventData> action)
        {
            AddMoveEvent(GetChild(uiName), action);
        }
        protected void AddInitializePotentialDragEvent(string uiName, UnityEngine.Events.UnityAction<UnityEngine.EventSystems.PointerEventData> action)
        {
            AddInitializePotentialDragEvent(GetChild(uiName), action);
        }
        protected void AddDropEvent(string uiName, UnityEngine.Events.UnityAction<UnityEngine.EventSystems.PointerEventData> action)
        {
            AddDropEvent(GetChild(uiName), action);
        }
        protected void AddDeselectEvent(string uiName, UnityEngine.Events.UnityAction<UnityEngine.EventSystems.BaseEventData> action)
        {
            AddDeselectEvent(GetChild(uiName), action);
        }
        protected void AddCancelEvent(string uiName, UnityEngine.Events.UnityAction<UnityEngine.EventSystems.BaseEventData> action)
        {
            AddCancelEvent(GetChild(uiName), action);
        }
        protected void AddPointerDownEvent(string uiName, UnityEngine.Events.UnityAction<UnityEngine.EventSystems.PointerEventData> action)
        {
            AddPointerDownEvent(GetChild(uiName), action);
        }
        protected void AddPointerUpEvent(string uiName, UnityEngine.Events.UnityAction<UnityEngine.EventSystems.PointerEventData> action)
        {
            AddPointerUpEvent(GetChild(uiName), action);
        }
        protected void AddPointerClickEvent(string uiName, UnityEngine.Events.UnityAction<UnityEngine.EventSystems.PointerEventData> action)
        {
            AddPointerClickEvent(GetChild(uiName), action);
        }
        protected void AddPointerEnterEvent(string uiName, UnityEngine.Events.UnityAction<UnityEngine.EventSystems.PointerEventData> action)
        {
            AddPointerEnterEvent(GetChild(uiName), action);
        }
        protected void AddPointerExitEvent(string uiName, UnityEngine.Events.UnityAction<UnityEngine.EventSystems.PointerEventData> action)
        {
            AddPointerExitEvent(GetChild(uiName), action);
        }
        protected void AddBeginDragEvent(string uiName, UnityEngine.Events.UnityAction<UnityEngine.EventSystems.PointerEventData> action)
        {
            AddBeginDragEvent(GetChild(uiName), action);
        }
        protected void AddEndDragEvent(string uiName, UnityEngine.Events.UnityAction<UnityEngine.EventSystems.PointerEventData> action)
        {
            AddEndDragEvent(GetChild(uiName), action);
        }
        protected void AddDragEvent(string uiName, UnityEngine.Events.UnityAction<UnityEngine.EventSystems.PointerEventData> action)
        {
            AddDragEvent(GetChild(uiName), action);
        }
        #endregion

        #region 数据设置
        #region GraphicRaycastTarget
        /// <summary>
        /// The value is written only when it differs from the current one. A null or destroyed
        /// graphic is ignored.
        /// </summary>
        protected void SetGraphicRaycastTarget(Graphic graphic, bool raycastTarget = true)
        {
            if (graphic && graphic.raycastTarget != raycastTarget)
            {
                graphic.raycastTarget = raycastTarget;
            }
        }
        /// <summary>
        /// A null or empty array does nothing, and null elements are skipped by the single-item
        /// method.
        /// </summary>
        protected void SetGraphicsRaycastTarget(Graphic[] graphic, bool raycastTarget = true)
        {
            if (graphic != null && graphic.Length > 0)
            {
                for (int i = 0, len = graphic.Length; i < len; i++)
                {
                    SetGraphicRaycastTarget(graphic[i], raycastTarget);
                }
            }
        }
        #endregion

        #region IMG设置
        /// <summary>
        /// Replaces the whole color: opaque white when interactable, white at alpha 150/255 (about
        /// 0.59) otherwise. Any earlier tint is lost.
        /// </summary>
        protected void SetImgColor(Image img, bool isInteractable = true)
        {
            if (img)
            {
                img.color = (isInteractable ? new Color(1f, 1f, 1f, 1f) : new Color(1f, 1f, 1f, 150f / 255f));
            }
        }
        protected void SetImgsColor(Image[] img, bool isInteractable = true)
        {
            if (img != null && img.Length > 0)
            {
                for (int i = 0, len = img.Length; i < len; i++)
                {
                    SetImgColor(img[i], isInteractable);
                }
            }
        }
        /// <summary>
        /// A null sprite is ignored, so this cannot clear an image. SetOverrideImg handles the null
        /// case.
        /// </summary>
        protected void SetImg(Image img, Sprite sprite)
        {
            if (img && sprite)
            {
                img.sprite = sprite;
            }
        }
        /// <summary>
        /// Passing no sprite sets the override to null, and the Image then shows its normal sprite
        /// again.
        /// </summary>
        protected void SetOverrideImg(Image img, Sprite sprite = null)
        {
            if (img)
            {
                img.overrideSprite = sprite;
            }
        }
        protected void ResetBtnImg(LegacyBtnImage img)
        {
            if (img)
            {
                img.ResetImg();
            }
        }
        /// <summary>
        /// Each element goes to ResetBtnImg, which skips null entries.
        /// </summary>
        protected void ResetBtnImgs(LegacyBtnImage[] img)
        {
            for (int i = 0; i < img.Length; i++)
            {
                ResetBtnImg(img[i]);
            }
        }
        #endregion

        #region UI,Joystick,Button设置
        /// <summary>
        /// Acts only when the state changes. It also switches raycastTarget on an Image on the same
        /// GameObject, so a disabled control stops catching pointer events.
        /// </summary>
        protected void SetInteractable(Selectable ui, bool isInteractable = true)
        {
            if (ui && ui.interactable != isInteractable)
            {
                Image backImg = ui.GetComponent<Image>();
                if (backImg) { backImg.raycastTarget = isInteractable; }
                ui.interactable = isInteractable;
            }
        }
        protected void SetInteractables(Selectable[] ui, bool isInteractable = true)
        {
            if (ui != null && ui.Length > 0)
            {
                for (int i = 0, len = ui.Length; i < len; i++)
                {
                    SetInteractable(ui[i], isInteractable);
                }
            }
        }
        /// <summary>
        /// Writes the activated flag of the ETCBase control and skips a null one.
        /// </summary>
        protected void SetETCActive(ETCBase etc, bool isActive = true)
        {
            if (etc)
            {
                etc.activated = isActive;
            }
        }

        /// <summary>
        /// Unlike SetInteractable, this writes raycastTarget and the text color on every call. When
        /// no Text is given, it uses the first Text found in the button's children, including
        /// inactive ones. Both colors match SetImgColor.
        /// </summary>
        protected void SetBtnAndTxtInteractable(Button btn, Text txt = null, bool isInteractable = true)
        {
            if (btn)
            {
                Image backImg = btn.GetComponent<Image>();
                if (backImg) { backImg.raycastTarget = isInteractable; }
                if (btn.interactable != isInteractable) { btn.interactable = isInteractable; }
                if (!txt) { txt = btn.GetComponentInChildren<Text>(true); }
                if (txt) { txt.color = (isInteractable ? new Color(1f, 1f, 1f, 1f) : new Color(1f, 1f, 1f, 150f / 255f)); }
            }
        }
        #endregion

        #region Txt设置
        protected int SetStrArrFirstLine(string[] strArr)
        {
            int len = 0;
            if (strArr != null && strArr.Length > 0)
            {
                len = strArr.Length;
                for (int i = 0; i < len; i++)
                {
                    strArr[i] = "\u3000\u3000" + strArr[i];
                }
            }
            return len;
        }
        protected int SetStrArrFirstLine(string[] strArr, params int[] index)
        {
            int len = 0;
            if (strArr != null && strArr.Length > 0)
            {
                len = strArr.Length;
                for (int i = 0; i < len; i++)
                {
                    if (IsIntArrContain(index, i))
                    {
                        // "\\n" in C# is a backslash followed by n, not a newline, so escaped line
                        // breaks stored as plain text turn into real ones here.
                        strArr[i] = strArr[i].Replace("\\n", "\n");
                    }
                    else
                    {
                        strArr[i] = "\u3000\u3000" + strArr[i];
                    }
                }
            }
            return len;
        }
        #endregion

        #region 可视化设置
        /// <summary>
        /// Writes the Image fill amount and skips a null image. The array variants below apply one
        /// value to every element and skip null or empty arrays.
        /// </summary>
        protected void SetImgFillAmount(Image img, float value = 0f)
        {
            if (img)
            {
                img.fillAmount = value;
            }
        }
        protected void SetImgsFillAmount(Image[] img, float value = 0f)
        {
            if (img != null && img.Length > 0)
            {
                for (int i = 0, len = img.Length; i < len; i++)
                {
                    SetImgFillAmount(img[i], value);
                }
            }
        }
        /// <summary>
        /// Writes alpha directly, with no tween. Any running fade on the group can overwrite it on
        /// its next update.
        /// </summary>
        protected void SetCanvasGroupAlpha(CanvasGroup group, float value = 0f)
        {
            if (group)
            {
                group.alpha = value;
            }
        }
        protected void SetCanvasGroupsAlpha(CanvasGroup[] group, float value = 0f)
        {
            if (group != null && group.Length > 0)
            {
                for (int i = 0, len = group.Length; i < len; i++)
                {
                    SetCanvasGroupAlpha(group[i], value);
                }
            }
        }
        #endregion

        #region 文本设置
        /// <summary>
        /// The default empty string clears the text. A null or destroyed Text is ignored.
        /// </summary>
        protected void SetText(Text txt, string str = "")
        {
            if (txt)
            {
                txt.text = str;
            }
        }
        protected void SetTexts(Text[] txt, string str = "")
        {
            if (txt != null && txt.Length > 0)
            {
                for (int i = 0, len = txt.Length; i < len; i++)
                {
                    SetText(txt[i], str);
                }
            }
        }
        /// <summary>
        /// Index -1 selects the last element: for a length of 3 it reads element 2. An index at or
        /// past the length leaves the text unchanged.
        /// </summary>
        protected void SetText(Text txt, string[] strArr, int index = 0)
        {
            if (strArr != null && strArr.Length > index)
            {
                SetText(txt, strArr[(index == -1 ? strArr.Length - 1 : index)]);
            }
        }
        /// <summary>
        /// Kills any tweens on the group without completing them, sets alpha to 0 and fades to 1
        /// over the given duration. The text is swapped at once, so the new string fades in. A
        /// progress value at or past the array length changes nothing.
        /// </summary>
        protected void SetTxtDoFade(CanvasGroup CG, Text txt, string[] strs, int progress = 0, float duration = 0.4f)
        {
            if (CG && strs != null && strs.Length > 0 && progress < strs.Length)
            {
                CG.DOKill(false); if (CG) { CG.alpha = 0f; CG.DOFade(1f, duration); }
                SetText(txt, strs[progress]);
            }
        }
        protected void SetDetailTxtFirstLine()
        {
            var txt = this.GetChildT<Text>("DetailsTxt", true);
            // Prepends two ideographic spaces to the child named "DetailsTxt", so each call adds
            // another indent.
            SetText(txt, "\u3000\u3000" + txt.text);
        }
        #endregion

        #region 滑轮条设置
        /// <summary>
        /// Assigning value goes through the Slider setter, which also invokes onValueChanged
        /// listeners, including any added with AddSliderChangedEvent.
        /// </summary>
        protected void SetSlider(Slider slider, float value = 0f)
        {
            if (slider)
            {
                slider.value = value;
            }
        }
        /// <summary>
        /// Applies one value to every slider in the array. A null or empty array does nothing.
        /// </summary>
        protected void SetSliders(Slider[] slider, float value = 0f)
        {
            if (slider != null && slider.Length > 0)
            {
                for (int i = 0, len = slider.Length; i < len; i++)
                {
                    SetSlider(slider[i], value);
                }
            }
        }
        #endregion
        #endregion
    }
}
