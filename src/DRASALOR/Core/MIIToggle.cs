using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DRASALOR.Core
{
    /// <summary>
    /// 方向切换组件：up, down, left, right, confirm and cancel buttons ("UpBtn" ... "CancelBtn"), each raising its event.
    /// </summary>
    public class MIIToggle : MonoBase
    {
        public UnityEvent onUpHandler = new UnityEvent();
        public UnityEvent onDownHandler = new UnityEvent();
        public UnityEvent onLeftHandler = new UnityEvent();
        public UnityEvent onRightHandler = new UnityEvent();
        public UnityEvent onConfirmHandler = new UnityEvent();
        public UnityEvent onCancelHandler = new UnityEvent();

        protected Button m_UpBtn;
        protected Button m_DownBtn;
        protected Button m_LeftBtn;
        protected Button m_RightBtn;
        protected Button m_ConfirmBtn;
        protected Button m_CancelBtn;
        private bool _IsInit;

        // A lesson that never calls Init still gets its buttons wired, when the control first starts.
        private void Start() { if (!_IsInit) Init(); }

        /// <summary>
        /// Finds the buttons once and wires each to its event; every call makes them usable again,
        /// with the confirm button out and cancel in, whatever the flag: a caller, with false or
        /// without it, starts on confirm, which its own listener or its scene's join answers.
        /// </summary>
        public void Init(bool isConfirm = true)
        {
            if (!_IsInit)
            {
                _IsInit = true;
                m_UpBtn = AddBtnEvent("UpBtn", onUpHandler);
                m_DownBtn = AddBtnEvent("DownBtn", onDownHandler);
                m_LeftBtn = AddBtnEvent("LeftBtn", onLeftHandler);
                m_RightBtn = AddBtnEvent("RightBtn", onRightHandler);
                m_ConfirmBtn = AddBtnEvent("ConfirmBtn", onConfirmHandler);
                m_CancelBtn = AddBtnEvent("CancelBtn", onCancelHandler);
            }
            SetBtnsEnabled(true);
            ActiveConfirm();
        }

        public void ActiveConfirm()
        {
            SetObjActive(m_ConfirmBtn, true);
            SetObjActive(m_CancelBtn, false);
        }

        public void ActiveCancel()
        {
            SetObjActive(m_ConfirmBtn, false);
            SetObjActive(m_CancelBtn, true);
        }

        protected Button AddBtnEvent(string btnName, UnityEvent evt)
        {
            Button btn = GetAssignChildT<Button>(btnName, false);
            if (btn) btn.onClick.AddListener(evt.Invoke);
            return btn;
        }

        protected void SetBtnsEnabled(bool isEnabled)
        {
            if (m_UpBtn) m_UpBtn.interactable = isEnabled;
            if (m_DownBtn) m_DownBtn.interactable = isEnabled;
            if (m_LeftBtn) m_LeftBtn.interactable = isEnabled;
            if (m_RightBtn) m_RightBtn.interactable = isEnabled;
            if (m_ConfirmBtn) m_ConfirmBtn.interactable = isEnabled;
            if (m_CancelBtn) m_CancelBtn.interactable = isEnabled;
        }
    }
}
