/*
 * Base class for UI panels that links each panel to UIMgr.Instance, when that instance exists, and
 * supplies helpers for wiring and updating child controls. On Awake a panel registers with UIMgr
 * under its GameObject name; on OnDestroy it removes itself and unregisters any message ids it
 * collected. Message ids accumulate in m_MsgIds through Bind and are sent to UIMgr by
 * BindAndRegist, and outgoing messages are routed through UIMgr. Most helpers null-check a
 * component, attach a listener or set one property, and return the same component so the result
 * can be stored or chained. The animation helpers use DOTween and kill any running tween on the
 * target first, so a repeated call restarts the animation instead of stacking a second one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

namespace DRASALOR.Core
{
    /// <summary>
    /// UI的基类
    /// </summary>
    public abstract class UIBase : ModuleBase
    {
        /// <summary>
        /// 是否已固定，不能销毁（其他同名的面板只为覆盖当前面板）
        /// </summary>
        public bool IsFixed
        {
            // Only UIBase and its subclasses can set this. Nothing in UIBase reads or writes it,
            // so it stays false unless a subclass sets it.
            get;
            protected set;
        }

        /// <summary>
        /// 重写父类方法
        /// <param name="objs">面板所需传入参数，交于子类实现释放，而不是通过父类的此方法</param>
        /// </summary>
        public virtual void OpenPanel(params object[] objs) { }
        /// <summary>
        /// 重写父类方法
        /// <param name="objs">面板所需传入参数，交于子类实现释放，而不是通过父类的此方法</param>
        /// </summary>
        public virtual void ClosePanel(params object[] objs) { }

        /// <summary>
        /// 重写父类方法
        /// <param name="objs">面板所需传入参数，交于子类实现释放，而不是通过父类的此方法</param>
        /// </summary>
        public virtual void InitPanel(params object[] objs) { }

        /// <summary>
        /// 重写父类方法
        /// <param name="objs">面板所需传入参数，交于子类实现释放，而不是通过父类的此方法</param>
        /// </summary>
        public virtual void HidePanel(params object[] objs) { }

        /// <summary>
        /// 重写父类方法
        /// <param name="objs">面板所需传入参数，交于子类实现释放，而不是通过父类的此方法</param>
        /// </summary>
        public virtual void ShowPanel(params object[] objs) { }

        /// <summary>
        /// 重写父类方法
        /// <param name="objs">面板所需传入参数，交于子类实现释放，而不是通过父类的此方法</param>
        /// </summary>
        public virtual void DisablePanel(params object[] objs) { }

        /// <summary>
        /// 重写父类方法
        /// <param name="objs">面板所需传入参数，交于子类实现释放，而不是通过父类的此方法</param>
        /// </summary>
        public virtual void EnablePanel(params object[] objs) { }

        /// <summary>
        /// 注册UI消息（通过添加到消息列表）
        ///  其他模块发送后，对应消息后，接受该消息的所有 句柄处理
        /// <param name="msgs"> 消息列表 </param> 
        /// </summary>
        protected void Bind(params ushort[] msgs)
        {
            // Null or empty input returns before anything is allocated.
            if (ArrayEx.IsNullOrEmpty(msgs))
                return;

            // The list is created on the first non-empty call and sized to that first batch. Later
            // calls grow it as needed.
            int len = msgs.Length;
            if (m_MsgIds == null)
                m_MsgIds = new List<ushort>(len);

            for (int i = 0; i < len; i++)
            {
                // Contains keeps ids unique across calls and within one call. Bind(1, 2) followed
                // by Bind(2, 2, 3) leaves [1, 2, 3]. Each check is a linear scan over the ids
                // already bound.
                if (!m_MsgIds.Contains(msgs[i]))
                    m_MsgIds.Add(msgs[i]);
            }
        }

        /// <summary>
        /// 注册UI消息（通过UIMgr注册）
        /// </summary>
        protected void BindAndRegist(params ushort[] msgs)
        {
            // Bind runs first so that the list holds the new ids. The whole accumulated list, not
            // just this call's msgs, is then passed on, so ids bound earlier through Bind alone
            // are registered here too.
            Bind(msgs);
            RegistSelf(this, m_MsgIds);
        }

        /// <summary>
        /// Copies the list into an array for UIMgr.RegistMsg. With no UIMgr instance the call does
        /// nothing, and the registration is not kept for later.
        /// </summary>
        protected void RegistSelf(MonoBase mono,List<ushort> msgs)
        {
            if(UIMgr.Instance)
                UIMgr.Instance.RegistMsg(mono, msgs.ToArray());
        }

        /// <summary>
        /// Mirrors RegistSelf. It takes the MonoBase as a parameter, but within this class it is
        /// only ever called with this.
        /// </summary>
        protected void UnRegistSelf(MonoBase mono, List<ushort> msgs)
        {
            if (UIMgr.Instance)
                UIMgr.Instance.UnRegistMsg(mono, msgs.ToArray());
        }

        /// <summary>
        /// 发送消息（当对应panel打开时，才有这个消息）
        /// </summary>
        protected override void SendMsg(MsgBase msg)
        {
            // Sends panel messages through UIMgr instead of the base route. With no UIMgr instance
            // the message is dropped.
            if (UIMgr.Instance)
                UIMgr.Instance.SendMsg(msg);
        }

        /// <summary>
        /// UI模块的awake，需要在awake中添加此模块”
        /// </summary>
        protected virtual void OnAwake()
        {

        }

        /// <summary>
        /// UI模块的destroy，需要在OnDestroy调用此方法
        /// </summary>
        protected virtual void Destroy()
        {

        }

        /// <summary>
        /// The panel is keyed by its GameObject name, so two panels with the same name use the same
        /// key in UIMgr.
        /// </summary>
        protected virtual void Awake()
        {
            if (UIMgr.Instance)
                UIMgr.Instance.AddPanel(name, this);
            // OnAwake runs after AddPanel, so a subclass hook can count on the panel already being
            // added when a UIMgr exists.
            OnAwake();//特殊情况（需要UI事件在BaseUI的awake前执行，子类需要重写OnAwake方法）
        }

        protected virtual void OnDestroy()
        {
            // The subclass teardown hook runs before the panel is removed from UIMgr and before
            // its ids are unregistered.
            Destroy();
            if (UIMgr.Instance)
            {
                // Removal uses the current GameObject name. If the name changed after Awake, this
                // key differs from the one passed to AddPanel.
                UIMgr.Instance.RemovePanel(name);
                // Every id in m_MsgIds is unregistered, including ids that were only added by Bind
                // and never passed to RegistSelf. This step is skipped entirely when no UIMgr
                // instance exists.
                if(!ListEx.IsNullOrEmpty(m_MsgIds))
                    UnRegistSelf(this, m_MsgIds);
            }
        }

        #region 添加事件

        /// <summary>
        /// 根据对象名获取UI并添加事件
        /// </summary>
        protected Toggle AddToggleChangedEvent(string name, UnityAction<bool> action) { return AddToggleChangedEvent(this.GetAssignChildT<Toggle>(name, true), action); }
        /// <summary>
        /// 根据对象名获取UI并添加事件
        /// </summary>
        protected Slider AddSliderChangedEvent(string name, UnityAction<float> action) { return AddSliderChangedEvent(this.GetAssignChildT<Slider>(name, true), action); }
        /// <summary>
        /// 根据对象名获取UI并添加事件
        /// </summary>
        protected Button AddBtnClickEvent(string name, UnityAction action) { return AddBtnClickEvent(this.GetAssignChildT<Button>(name, true), action); }

        /// <summary>
        /// Each component-based Add*Event helper attaches only when both the target and the action
        /// are non-null. It returns the target either way, so a missing control gives the caller
        /// null back instead of throwing. Unity's == on UnityEngine.Object also treats a destroyed
        /// component as null here.
        /// </summary>
        protected Toggle AddToggleChangedEvent(Toggle toggle, UnityAction<bool> action)
        {
            if (toggle != null && action != null)
            {
                // Each call adds another listener and nothing in this class removes them, so
                // wiring the same action twice makes it run twice per change.
                toggle.onValueChanged.AddListener(action);
            }
            return toggle;
        }

        protected Slider AddSliderChangedEvent(Slider slider, UnityAction<float> action)
        {
            if (slider != null && action != null)
            {
                // Slider.onValueChanged passes the slider's actual value within its minValue to
                // maxValue range, not a normalized value.
                slider.onValueChanged.AddListener(action);
            }
            return slider;
        }

        protected Button AddBtnClickEvent(Button btn, UnityAction action)
        {
            // Button.onClick fires after a press and release on the same button while it is
            // interactable.
            if (btn != null && action != null)
                btn.onClick.AddListener(action);
            return btn;
        }
        /// <summary>
        /// The ETCJoystick and ETCButton helpers below follow the same pattern, each binding one
        /// event field. The joystick has move start, move, move end, four Down* events, four Press*
        /// events, touch start and touch up; the button has onDown, onUp and onPressed.
        /// </summary>
        protected ETCJoystick AddJoystickMoveStartEvent(ETCJoystick joystick, UnityAction action)
        {
            if (joystick != null && action != null)
                joystick.onMoveStart.AddListener(action);
            return joystick;
        }
        protected ETCJoystick AddJoystickMoveEvent(ETCJoystick joystick, UnityAction<Vector2> action)
        {
            // Only the move event carries data, a Vector2. Every other joystick and button helper
            // in this class takes a parameterless UnityAction.
            if (joystick != null && action != null)
                joystick.onMove.AddListener(action);
            return joystick;
        }
        protected ETCJoystick AddJoystickMoveEndEvent(ETCJoystick joystick, UnityAction action)
        {
            if (joystick != null && action != null)
                joystick.onMoveEnd.AddListener(action);
            return joystick;
        }
        protected ETCJoystick AddJoystickDownDownEvent(ETCJoystick joystick, UnityAction action)
        {
            if (joystick != null && action != null)
                joystick.OnDownDown.AddListener(action);
            return joystick;
        }
        protected ETCJoystick AddJoystickDownUpEvent(ETCJoystick joystick, UnityAction action)
        {
            if (joystick != null && action != null)
                joystick.OnDownUp.AddListener(action);
            return joystick;
        }
        protected ETCJoystick AddJoystickDownLeftEvent(ETCJoystick joystick, UnityAction action)
        {
            if (joystick != null && action != null)
                joystick.OnDownLeft.AddListener(action);
            return joystick;
        }
        protected ETCJoystick AddJoystickDownRightEvent(ETCJoystick joystick, UnityAction action)
        {
            if (joystick != null && action != null)
                joystick.OnDownRight.AddListener(action);
            return joystick;
        }
        protected ETCJoystick AddJoystickPressDownEvent(ETCJoystick joystick, UnityAction action)
        {
            if (joystick != null && action != null)
                joystick.OnPressDown.AddListener(action);
            return joystick;
        }
        protected ETCJoystick AddJoystickPressUpEvent(ETCJoystick joystick, UnityAction action)
        {
            if (joystick != null && action != null)
                joystick.OnPressUp.AddListener(action);
            return joystick;
        }
        protected ETCJoystick AddJoystickPressLeftEvent(ETCJoystick joystick, UnityAction action)
        {
            if (joystick != null && action != null)
                joystick.OnPressLeft.AddListener(action);
            return joystick;
        }
        protected ETCJoystick AddJoystickPressRightEvent(ETCJoystick joystick, UnityAction action)
        {
            if (joystick != null && action != null)
                joystick.OnPressRight.AddListener(action);
            return joystick;
        }
        protected ETCJoystick AddJoystickTouchStartEvent(ETCJoystick joystick, UnityAction action) 
        {
            if (joystick != null && action != null)
                joystick.onTouchStart.AddListener(action);
            return joystick;
        }
        protected ETCJoystick AddJoystickTouchUpEvent(ETCJoystick joystick, UnityAction action)
        {
            if (joystick != null && action != null)
                joystick.onTouchUp.AddListener(action);
            return joystick;
        }
        protected ETCButton AddButtonDownEvent(ETCButton btn, UnityAction action)
        {
            if (btn != null && action != null)
                btn.onDown.AddListener(action);
            return btn;
        }
        protected ETCButton AddButtonUpEvent(ETCButton btn, UnityAction action)
        {
            if (btn != null && action != null)
                btn.onUp.AddListener(action);
            return btn;
        }
        protected ETCButton AddButtonPressEvent(ETCButton btn, UnityAction action)
        {
            if (btn != null && action != null)
                btn.onPressed.AddListener(action);
            return btn;
        }
        /// <summary>
        /// The name-based overloads look up the child with GetAssignChildT&lt;T&gt;(name, true) and
        /// pass it to the component overloads. If the lookup returns null, nothing is attached and
        /// null is returned.
        /// </summary>
        protected ETCJoystick AddJoystickTouchUpEvent(string name, UnityAction action) { return AddJoystickTouchUpEvent(this.GetAssignChildT<ETCJoystick>(name, true), action); }
        protected ETCJoystick AddJoystickTouchStartEvent(string name, UnityAction action) { return AddJoystickTouchStartEvent(this.GetAssignChildT<ETCJoystick>(name, true), action); }
        protected ETCJoystick AddJoystickPressDownEvent(string name, UnityAction action) { return AddJoystickPressDownEvent(this.GetAssignChildT<ETCJoystick>(name, true), action); }
        protected ETCJoystick AddJoystickPressUpEvent(string name, UnityAction action) { return AddJoystickPressUpEvent(this.GetAssignChildT<ETCJoystick>(name, true), action); }
        protected ETCJoystick AddJoystickPressLeftEvent(string name, UnityAction action) { return AddJoystickPressLeftEvent(this.GetAssignChildT<ETCJoystick>(name, true), action); }
        protected ETCJoystick AddJoystickPressRightEvent(string name, UnityAction action) { return AddJoystickPressRightEvent(this.GetAssignChildT<ETCJoystick>(name, true), action); }
        protected ETCJoystick AddJoystickDownDownEvent(string name, UnityAction action) { return AddJoystickDownDownEvent(this.GetAssignChildT<ETCJoystick>(name, true), action); }
        protected ETCJoystick AddJoystickDownUpEvent(string name, UnityAction action) { return AddJoystickDownUpEvent(this.GetAssignChildT<ETCJoystick>(name, true), action); }
        protected ETCJoystick AddJoystickDownLeftEvent(string name, UnityAction action) { return AddJoystickDownLeftEvent(this.GetAssignChildT<ETCJoystick>(name, true), action); }
        protected ETCJoystick AddJoystickDownRightEvent(string name, UnityAction action) { return AddJoystickDownRightEvent(this.GetAssignChildT<ETCJoystick>(name, true), action); }
        protected ETCJoystick AddJoystickMoveStartEvent(string name, UnityAction action) { return AddJoystickMoveStartEvent(this.GetAssignChildT<ETCJoystick>(name, true), action); }
        protected ETCJoystick AddJoystickMoveEndEvent(string name, UnityAction action) { return AddJoystickMoveEndEvent(this.GetAssignChildT<ETCJoystick>(name, true), action); }
        protected ETCJoystick AddJoystickMoveEvent(string name, UnityAction<Vector2> action) { return AddJoystickMoveEvent(this.GetAssignChildT<ETCJoystick>(name, true), action); }
        protected ETCButton AddButtonDownEvent(string name, UnityAction action) { return AddButtonDownEvent(this.GetAssignChildT<ETCButton>(name, true), action); }
        protected ETCButton AddButtonUpEvent(string name, UnityAction action) { return AddButtonUpEvent(this.GetAssignChildT<ETCButton>(name, true), action); }
        protected ETCButton AddButtonPressEvent(string name, UnityAction action) { return AddButtonPressEvent(this.GetAssignChildT<ETCButton>(name, true), action); }
        
        #region 封装EventTrigger添加事件
        /// <summary>
        /// 添加指针事件
        /// </summary>
        protected Transform AddPointerDownEvent(Transform ui, UnityAction<PointerEventData> action)
        {
            // UIEventTrigger.Get(ui) provides the trigger for this transform, and the action is
            // combined onto its delegate with +=. Combining the same action twice makes it run
            // twice, and none of these helpers ever unhooks it.
            if (ui != null && action != null)
            {
                UIEventTrigger uiEventTrigger = UIEventTrigger.Get(ui);
                uiEventTrigger.onPointerDown += action;
            }
            return ui;
        }
        /// <summary>
        /// 添加指针抬起事件
        /// </summary>
        protected Transform AddPointerUpEvent(Transform ui, UnityAction<PointerEventData> action)
        {
            if (ui != null && action != null)
            {
                UIEventTrigger uiEventTrigger = UIEventTrigger.Get(ui);
                // In Unity's EventSystem, pointer-up is delivered to the object that received the
                // pointer-down, even if the pointer has moved off it.
                uiEventTrigger.onPointerUp += action;
            }
            return ui;
        }

        /// <summary>
        /// 添加指针点击事件
        /// </summary>
        protected Transform AddPointerClickEvent(Transform ui, UnityAction<PointerEventData> action)
        {
            if (ui != null && action != null)
            {
                UIEventTrigger uiEventTrigger = UIEventTrigger.Get(ui);
                // A click is sent only when press and release happen on the same object.
                uiEventTrigger.onPointerClick += action;
            }
            return ui;
        }
        /// <summary>
        /// 添加指针进入事件
        /// </summary>
        protected Transform AddPointerEnterEvent(Transform ui, UnityAction<PointerEventData> action)
        {
            if (ui != null && action != null)
            {
                UIEventTrigger uiEventTrigger = UIEventTrigger.Get(ui);
                // Enter and exit track hovering. On touch devices they follow the touch as it goes
                // down and up.
                uiEventTrigger.onPointerEnter += action;
            }
            return ui;
        }
        /// <summary>
        /// 添加指针离开事件
        /// </summary>
        protected Transform AddPointerExitEvent(Transform ui, UnityAction<PointerEventData> action)
        {
            if (ui != null && action != null)
            {
                UIEventTrigger uiEventTrigger = UIEventTrigger.Get(ui);
                uiEventTrigger.onPointerExit += action;
            }
            return ui;
        }
        /// <summary>
        /// 添加开始拖曳事件
        /// </summary>
        protected Transform AddBeginDragEvent(Transform ui, UnityAction<PointerEventData> action)
        {
            if (ui != null && action != null)
            {
                UIEventTrigger uiEventTrigger = UIEventTrigger.Get(ui);
                // Begin-drag fires once the pointer has moved past the EventSystem's drag
                // threshold after a press.
                uiEventTrigger.onBeginDrag += action;
            }
            return ui;
        }
        /// <summary>
        /// 添加停止拖曳事件
        /// </summary>
        protected Transform AddEndDragEvent(Transform ui, UnityAction<PointerEventData> action)
        {
            if (ui != null && action != null)
            {
                UIEventTrigger uiEventTrigger = UIEventTrigger.Get(ui);
                // End-drag goes to the object that was dragged. Drop, below, goes to the object
                // under the pointer at release.
                uiEventTrigger.onEndDrag += action;
            }
            return ui;
        }
        /// <summary>
        /// 添加拖曳事件
        /// </summary>
        protected Transform AddDragEvent(Transform ui, UnityAction<PointerEventData> action)
        {
            if (ui != null && action != null)
            {
                UIEventTrigger uiEventTrigger = UIEventTrigger.Get(ui);
                uiEventTrigger.onDrag += action;
            }
            return ui;
        }
        /// <summary>
        /// 添加取消事件
        /// </summary>
        protected Transform AddCancelEvent(Transform ui, UnityAction<BaseEventData> action)
        {
            if (ui != null && action != null)
            {
                UIEventTrigger uiEventTrigger = UIEventTrigger.Get(ui);
                // Cancel, deselect, select, submit and update-selected carry BaseEventData rather
                // than PointerEventData, because they come from the EventSystem's selection and
                // navigation input, not from a pointer.
                uiEventTrigger.onCancel += action;
            }
            return ui;
        }
        /// <summary>
        /// 添加取消选择事件
        /// </summary>
        protected Transform AddDeselectEvent(Transform ui, UnityAction<BaseEventData> action)
        {
            if (ui != null && action != null)
            {
                UIEventTrigger uiEventTrigger = UIEventTrigger.Get(ui);
                uiEventTrigger.onDeselect += action;
            }
            return ui;
        }
        /// <summary>
        /// 添加拖放事件
        /// </summary>
        protected Transform AddDropEvent(Transform ui, UnityAction<PointerEventData> action)
        {
            if (ui != null && action != null)
            {
                UIEventTrigger uiEventTrigger = UIEventTrigger.Get(ui);
                uiEventTrigger.onDrop += action;
            }
            return ui;
        }
        /// <summary>
        /// 添加拖拽的初始化电位事件
        /// </summary>
        protected Transform AddInitializePotentialDragEvent(Transform ui, UnityAction<PointerEventData> action)
        {
            if (ui != null && action != null)
            {
                UIEventTrigger uiEventTrigger = UIEventTrigger.Get(ui);
                // Fires as soon as a draggable press is found, before the drag threshold is
                // crossed. This is the hook for resetting drag state early.
                uiEventTrigger.onInitializePotentialDrag += action;
            }
            return ui;
        }
        /// <summary>
        /// 添加移动事件
        /// </summary>
        protected Transform AddMoveEvent(Transform ui, UnityAction<AxisEventData> action)
        {
            if (ui != null && action != null)
            {
                UIEventTrigger uiEventTrigger = UIEventTrigger.Get(ui);
                // Move carries AxisEventData, whose moveDir gives the navigation direction from
                // the input axes.
                uiEventTrigger.onMove += action;
            }
            return ui;
        }
        /// <summary>
        /// 添加滚动事件
        /// </summary>
        protected Transform AddScrollEvent(Transform ui, UnityAction<PointerEventData> action)
        {
            if (ui != null && action != null)
            {
                UIEventTrigger uiEventTrigger = UIEventTrigger.Get(ui);
                // The scroll amount arrives in PointerEventData.scrollDelta.
                uiEventTrigger.onScroll += action;
            }
            return ui;
        }
        /// <summary>
        /// 添加选择事件
        /// </summary>
        protected Transform AddSelectEvent(Transform ui, UnityAction<BaseEventData> action)
        {
            if (ui != null && action != null)
            {
                UIEventTrigger uiEventTrigger = UIEventTrigger.Get(ui);
                uiEventTrigger.onSelect += action;
            }
            return ui;
        }
        /// <summary>
        /// 添加提交或者确定事件
        /// </summary>
        protected Transform AddSubmitEvent(Transform ui, UnityAction<BaseEventData> action)
        {
            if (ui != null && action != null)
            {
                UIEventTrigger uiEventTrigger = UIEventTrigger.Get(ui);
                uiEventTrigger.onSubmit += action;
            }
            return ui;
        }
        /// <summary>
        /// 添加实时获取当前选中物体事件
        /// </summary>
        protected Transform AddUpdateSelectedEvent(Transform ui, UnityAction<BaseEventData> action)
        {
            if (ui != null && action != null)
            {
                UIEventTrigger uiEventTrigger = UIEventTrigger.Get(ui);
                // Update-selected is sent on every EventSystem update to whichever object is
                // currently selected, so the handler runs each frame while this object stays
                // selected.
                uiEventTrigger.onUpdateSelected += action;
            }
            return ui;
        }

        protected Transform AddUpdateSelectedEvent(string uiName, UnityAction<BaseEventData> action)
        {
            // The string overloads use the Transform lookup GetAssignChild(uiName), since a
            // trigger only needs a transform and not a typed component.
            return AddUpdateSelectedEvent(GetAssignChild(uiName), action);
        }

        protected Transform AddSubmitEvent(string uiName, UnityAction<BaseEventData> action)
        {
            return AddSubmitEvent(GetAssignChild(uiName), action);
        }

        protected Transform AddSelectEvent(string uiName, UnityAction<BaseEventData> action)
        {
            return AddSelectEvent(GetAssignChild(uiName), action);
        }

        protected Transform AddScrollEvent(string uiName, UnityAction<PointerEventData> action)
        {
            return AddScrollEvent(GetAssignChild(uiName), action);
        }

        protected Transform AddMoveEvent(string uiName, UnityAction<AxisEventData> action)
        {
            return AddMoveEvent(GetAssignChild(uiName), action);
        }

        protected Transform AddInitializePotentialDragEvent(string uiName, UnityAction<PointerEventData> action)
        {
            return AddInitializePotentialDragEvent(GetAssignChild(uiName), action);
        }

        protected Transform AddDropEvent(string uiName, UnityAction<PointerEventData> action)
        {
            return AddDropEvent(GetAssignChild(uiName), action);
        }

        protected Transform AddDeselectEvent(string uiName, UnityAction<BaseEventData> action)
        {
            return AddDeselectEvent(GetAssignChild(uiName), action);
        }

        protected Transform AddCancelEvent(string uiName, UnityAction<BaseEventData> action)
        {
            return AddCancelEvent(GetAssignChild(uiName), action);
        }
        
        protected Transform AddPointerDownEvent(string uiName, UnityAction<PointerEventData> action)
        {
            return AddPointerDownEvent(GetAssignChild(uiName), action);
        }

        protected Transform AddPointerUpEvent(string uiName, UnityAction<PointerEventData> action)
        {
            return AddPointerUpEvent(GetAssignChild(uiName), action);
        }

        protected Transform AddPointerClickEvent(string uiName, UnityAction<PointerEventData> action)
        {
            return AddPointerClickEvent(GetAssignChild(uiName), action);
        }

        protected Transform AddPointerEnterEvent(string uiName, UnityAction<PointerEventData> action)
        {
            return AddPointerEnterEvent(GetAssignChild(uiName), action);
        }

        protected Transform AddPointerExitEvent(string uiName, UnityAction<PointerEventData> action)
        {
            return AddPointerExitEvent(GetAssignChild(uiName), action);
        }

        protected Transform AddBeginDragEvent(string uiName, UnityAction<PointerEventData> action)
        {
            return AddBeginDragEvent(GetAssignChild(uiName), action);
        }

        protected Transform AddEndDragEvent(string uiName, UnityAction<PointerEventData> action)
        {
            return AddEndDragEvent(GetAssignChild(uiName), action);
        }

        protected Transform AddDragEvent(string uiName, UnityAction<PointerEventData> action)
        {
            return AddDragEvent(GetAssignChild(uiName), action);
        }
        #endregion
        #endregion

        #region UI函数
        #region 设置属性
        /// <summary>
        /// 设置图形射线接收器状态
        /// </summary>
        protected Graphic SetGraphicRaycastTarget(Graphic graphic, bool raycastTarget = true)
        {
            // Writes only when the value differs. The implicit bool test on Graphic treats null or
            // destroyed components as absent.
            if (graphic && graphic.raycastTarget != raycastTarget)
            {
                graphic.raycastTarget = raycastTarget;
            }
            return graphic;
        }

        /// <summary>
        /// 设置图形层的图形射线接收器状态
        /// </summary>
        protected void SetGraphicsRaycastTarget(Graphic[] graphics, bool raycastTarget = true)
        {
            // Each array helper loops and delegates to the single-item setter. A null entry inside
            // the array is skipped by that setter, and the loop moves on to the next element.
            if (!ArrayEx.IsNullOrEmpty(graphics))
                for (int i = 0, max = graphics.Length; i < max; i++)
                {
                    SetGraphicRaycastTarget(graphics[i], raycastTarget);
                }
        }

        /// <summary>
        /// 设置Img颜色
        /// </summary>
        protected Image SetImgColor(Image img, bool isInteractable = true)
        {
            if (img)
            {
                // Interactable gives opaque white; otherwise the colour is white with alpha
                // 0.5882353. Either way, any colour set on the image earlier is overwritten.
                img.color = isInteractable ? new Color(1f, 1f, 1f, 1f) : new Color(1f, 1f, 1f, 0.5882353f);
            }
            return img;
        }

        /// <summary>
        /// 设置Imgs颜色
        /// </summary>
        protected void SetImgsColor(Image[] imgs, bool isInteractable = true)
        {
            if (!ArrayEx.IsNullOrEmpty(imgs))
                for (int i = 0, max = imgs.Length; i < max; i++)
                {
                    SetImgColor(imgs[i], isInteractable);
                }
        }

        /// <summary>
        /// 设置开关isOn属性
        /// </summary>
        /// <param name="isOn">默认false</param>
        protected Toggle SetToggleIsOn(Toggle toggle, bool isOn = false)
        {
            // Toggle raises onValueChanged when isOn actually changes, so listeners added through
            // AddToggleChangedEvent run. Calling without the argument turns the toggle off.
            if (toggle)
            {
                toggle.isOn = isOn;
            }
            return toggle;
        }

        /// <summary>
        /// 设置多个开关isOn属性
        /// </summary>
        /// <param name="isOn">默认false</param>
        protected void SetTogglesIsOn(Toggle[] toggles, bool isOn = false)
        {
            if (!ArrayEx.IsNullOrEmpty(toggles))
                for (int i = 0, max = toggles.Length; i < max; i++)
                {
                    SetToggleIsOn(toggles[i], isOn);
                }
        }

        /// <summary>
        /// 设置interactable属性
        /// </summary>
        /// <param name="isInteractable">默认true</param>
        protected Selectable SetInteractable(Selectable ui, bool isInteractable = true)
        {
            // Uses the same write-on-change guard as SetGraphicRaycastTarget.
            if (ui && ui.interactable != isInteractable)
            {
                ui.interactable = isInteractable;
            }
            return ui;
        }

        /// <summary>
        /// 设置多个interactable属性
        /// </summary>
        /// <param name="isInteractable">默认true</param>
        protected void SetInteractables(Selectable[] ui, bool isInteractable = true)
        {
            if (!ArrayEx.IsNullOrEmpty(ui))
                for (int i = 0, max = ui.Length; i < max; i++)
                {
                    SetInteractable(ui[i], isInteractable);
                }
        }

        /// <summary>
        /// 设置ETCBase活跃属性
        /// </summary>
        /// <param name="isActive">默认true</param>
        protected ETCBase SetETCActive(ETCBase etc, bool isActive = true)
        {
            // Assigns activated on every call, with no change check.
            if (etc)
            {
                etc.activated = isActive;
            }
            return etc;
        }
        /// <summary>
        /// 设置按钮和文本的interactable属性
        /// </summary>
        /// <param name="isInteractable">默认true</param>
        protected Button SetBtnAndTxtInteractable(Button btn, Text txt = null, bool isInteractable = true)
        {
            // The whole body, text colour included, is skipped when the button already has the
            // requested state. Disabling a button that is already disabled therefore leaves its
            // label colour as it is.
            if (btn && btn.interactable != isInteractable)
            {
                btn.interactable = isInteractable;
                if (!txt)
                {
                    // Without an explicit Text, the first Text on the button or its children is
                    // used, inactive ones included because of the true argument.
                    txt = btn.GetComponentInChildren<Text>(true);
                }
                if (txt)
                {
                    // Uses the same white and 0.5882353-alpha scheme as SetImgColor, applied to
                    // the label.
                    txt.color = isInteractable ? new Color(1f, 1f, 1f, 1f) : new Color(1f, 1f, 1f, 0.5882353f);
                }

            }
            return btn;
        }
        /// <summary>
        /// 设置按钮和文本的interactable属性
        /// </summary>
        /// <param name="isInteractable">默认true</param>
        protected Button SetBtnAndTxtInteractable(Button btn, Color color, Text txt = null, bool isInteractable = true)
        {
            // Follows the same flow and guard as the overload above, but the caller chooses the
            // colour, and that colour is applied whether the button is being enabled or disabled.
            if (btn && btn.interactable != isInteractable)
            {
                btn.interactable = isInteractable;
                if (!txt)
                {
                    txt = btn.GetComponentInChildren<Text>(true);
                }
                if (txt)
                {
                    txt.color = color;
                }

            }
            return btn;
        }
        /// <summary>
        /// 设置图片精灵
        /// </summary>
        protected Image SetImg(Image img, Sprite sprite)
        {
            // A null sprite is ignored here, so this cannot clear an image. SetOverrideImg accepts
            // null.
            if (img && sprite)
            {
                img.sprite = sprite;
            }
            return img;
        }

        /// <summary>
        /// 设置图片精灵
        /// </summary>
        protected void SetImgs(Image[] imgs, Sprite sprite)
        {
            if (!ArrayEx.IsNullOrEmpty(imgs))
                for (int i = 0, max = imgs.Length; i < max; i++)
                {
                    SetImg(imgs[i], sprite);
                }
        }

        /// <summary>
        /// 设置覆盖图片
        /// </summary>
        protected Image SetOverrideImg(Image img, Sprite sprite = null)
        {
            if (img)
            {
                // When drawn, overrideSprite takes precedence over sprite. Passing the default
                // null clears it, and the base sprite shows again.
                img.overrideSprite = sprite;
            }
            return img;
        }

        /// <summary>
        /// 设置覆盖图片
        /// </summary>
        protected void SetOverrideImgs(Image[] imgs, Sprite sprite = null)
        {
            if (!ArrayEx.IsNullOrEmpty(imgs))
                for (int i = 0, max = imgs.Length; i < max; i++)
                {
                    SetOverrideImg(imgs[i], sprite);
                }
        }
        /// <summary>
        /// 设置滑动条的value属性(该value为0-1,而非百分比)
        /// </summary>
        /// <param name="value">要赋值的值，默认是0</param>
        /// <returns></returns>
        protected Slider SetSlider(Slider slider, float value = 0)
        {
            // Slider clamps the assigned value to its minValue to maxValue range. Assigning a
            // different value raises onValueChanged, so listeners from AddSliderChangedEvent run.
            if (slider)
            {
                slider.value = value;
            }
            return slider;
        }

        /// <summary>
        /// 设置多个滑动条的value属性(该value为0-1,而非百分比)
        /// </summary>
        /// <param name="value">要赋值的值，默认是0</param>
        /// <returns></returns>
        protected void SetSliders(Slider[] sliders, float value = 0)
        {
            if (!ArrayEx.IsNullOrEmpty(sliders))
                for (int i = 0, max = sliders.Length; i < max; i++)
                {
                    SetSlider(sliders[i], value);
                }
        }

        /// <summary>
        /// 设置Image组件的fillAmount属性,该值为0-1
        /// </summary>
        /// <param name="value">要赋值的值，默认是0</param>
        /// <returns></returns>
        protected Image SetImgFillAmount(Image img, float value = 0)
        {
            if (img)
            {
                // Image clamps fillAmount to the 0 to 1 range, and the value is only visible on
                // images whose type is Filled.
                img.fillAmount = value;
            }
            return img;
        }
        /// <summary>
        /// 设置多个Image组件的fillAmount属性,该值为0-1
        /// </summary>
        /// <param name="value">要赋值的值，默认是0</param>
        /// <returns></returns>
        protected void SetImgsFillAmount(Image[] imgs, float value = 0)
        {
            if (!ArrayEx.IsNullOrEmpty(imgs))
                for (int i = 0, max = imgs.Length; i < max; i++)
                {
                    SetImgFillAmount(imgs[i], value);
                }
        }
        /// <summary>
        /// 设置CanvasGroup的alpha属性
        /// </summary>
        /// <param name="value">要赋值的值，默认是0</param>
        /// <returns></returns>
        protected CanvasGroup SetCanvasGroupAlpha(CanvasGroup group, float value = 0)
        {
            if (group)
            {
                // CanvasGroup alpha multiplies into every graphic under the group. The default of
                // 0 hides them visually but does not turn off raycasts or interactability.
                group.alpha = value;
            }
            return group;
        }

        /// <summary>
        /// 设置多个CanvasGroup的alpha属性
        /// </summary>
        /// <param name="value">要赋值的值，默认是0</param>
        /// <returns></returns>
        protected void SetCanvasGroupsAlpha(CanvasGroup[] groups, float value = 0)
        {
            if (!ArrayEx.IsNullOrEmpty(groups))
                for (int i = 0, max = groups.Length; i < max; i++)
                {
                    SetCanvasGroupAlpha(groups[i], value);
                }
        }

        /// <summary>
        /// 设置文本为string.Empty
        /// </summary>
        protected void SetTextEmpty(Text txt)
        {
            if (txt)
            {
                // This is how to clear a label, since SetText ignores empty strings.
                txt.text = string.Empty;
            }
        }

        /// <summary>
        /// 设置文本为 str
        /// </summary>
        protected Text SetText(Text txt, string str)
        {
            // A string that StringEx.IsNullOrEmpty rejects leaves the current text in place
            // instead of clearing it.
            if (txt && !StringEx.IsNullOrEmpty(str))
            {
                txt.text = str;
            }
            return txt;
        }

        /// <summary>
        /// 设置多个文本为 str
        /// </summary>
        protected void SetTexts(Text[] txts, string str)
        {
            if (!ArrayEx.IsNullOrEmpty(txts))
                for (int i = 0, max = txts.Length; i < max; i++)
                {
                    SetText(txts[i], str);
                }
        }

        /// <summary>
        /// 设置文本 strArr 在 index的值 若数组为空则不处理
        /// </summary>
        /// <param name="index">为-1默认为strArr.length-1</param>
        /// <returns></returns>
        protected Text SetText(Text txt, string[] strArr, int index = 0)
        {
            if (!ArrayEx.IsNullOrEmpty(strArr))
            {
                int indexFinal = 0;
                // Index -1 selects the last element, and any other index that
                // ArrayEx.IsIndexOutOfBounds rejects falls back to 0. With a three-element array,
                // index 1 selects element 1, -1 selects element 2, and 7 selects element 0.
                if (index == -1)
                {
                    indexFinal = strArr.Length - 1;
                }
                else if (!ArrayEx.IsIndexOutOfBounds(strArr, index))
                {
                    indexFinal = index;
                }

                // The chosen entry still goes through SetText, so an empty string in the array
                // leaves the label unchanged.
                SetText(txt, strArr[indexFinal]);
            }
            return txt;
        }
        #endregion
        #region 设置动画
        /// <summary>
        /// 设置文本打印动画
        /// </summary>
        protected Text SetTextDOText(Text txt, string str,float duration = 0.4f, bool isRich = false)
        {
            if (txt && !StringEx.IsNullOrEmpty(str))
            {
                // Killing the Text's tweens first makes a call during an ongoing typing effect
                // restart it. Emptying the text next makes DOText type from a blank label.
                txt.DOKill();
                txt.text = "";
                // DOText reveals str progressively over duration seconds, and isRich is passed as
                // DOTween's rich-text flag.
                txt.DOText(str, duration,isRich);
            }
            return txt;
        }

        /// <summary>
        /// 设置文本放大动画
        /// </summary>
        protected Transform SetTextDOScale(Transform tran, Text txt, string str, float duration = 0.4f)
        {
            if (tran)
            {
                // Stops any scale tween on the transform and collapses it to zero, so the text
                // swap below happens while it is invisible.
                tran.DOKill();
                tran.localScale = Vector3.zero;
                // SetText skips a null or empty str, so the pop can replay with the old text still
                // shown.
                SetText(txt, str);
                // Grows the transform back to scale 1 over duration using the DOScale helper.
                var dot = DOScale(tran, 1, duration);
                // If DOScale returns no tween, the method returns without setting an ease.
                if (dot == null)
                    return tran;
                // OutBack overshoots past scale 1 and then settles back, which gives a pop effect.
                dot.SetEase(Ease.OutBack);
            }
            return tran;
        }

        /// <summary>
        /// 设置文本放大动画
        /// </summary>
        protected Transform SetTextDOScale(Transform tran, Text txt, string[] strArr, int index = 0, float duration = 0.4f)
        {
            // Unlike SetText(txt, strArr, index), -1 is not mapped to the last element and there
            // is no fallback to 0. An index that ArrayEx.IsIndexOutOfBounds rejects skips
            // everything, including the kill and the reset to zero scale.
            if (tran && !ArrayEx.IsIndexOutOfBounds(strArr, index))
            {
                tran.DOKill();
                tran.localScale = Vector3.zero;
                SetText(txt, strArr[index]);
                var dot = DOScale(tran, 1, duration);
                if (dot == null)
                    return tran;
                dot.SetEase(Ease.OutBack);
            }
            return tran;
        }

        /// <summary>
        /// 设置文本淡入动画
        /// </summary>
        protected CanvasGroup SetTextDOFade(CanvasGroup CG,Text txt, string str, float duration = 0.4f)
        {
            if (CG )
            {
                // Stops any running fade on the group before resetting alpha to 0, so a call
                // during a fade starts again from transparent.
                CG.DOKill();
                CG.alpha = 0;
                // The text is changed while the group is fully transparent. As with the other
                // overloads, an empty str keeps the old text.
                SetText(txt, str);
                // DOFade tweens CanvasGroup.alpha to 1, so everything under the group fades in,
                // not just txt.
                CG.DOFade(1, duration);
            }
            return CG;
        }

        /// <summary>
        /// 设置文本淡入动画
        /// </summary>
        protected CanvasGroup SetTextDOFade(CanvasGroup CG, Text txt, string[] strArr, int index = 0, float duration = 0.4f)
        {
            // Uses the same guard as the array overload of SetTextDOScale: a rejected index leaves
            // the group's alpha and the text untouched.
            if (CG && !ArrayEx.IsIndexOutOfBounds(strArr, index))
            {
                CG.DOKill();
                CG.alpha = 0;
                SetText(txt, strArr[index]);
                CG.DOFade(1, duration);
            }
            return CG;
        }
        #endregion
        #endregion

    }
}
