using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DRASALOR.Core
{
    /// <summary>
    /// 坐标方向切换组件：up, down, left, right and confirm buttons ("UpBtn" ... "ConfirmBtn"), each raising its event.
    /// </summary>
    public class ALMEDEXToggle : MonoBase
    {
        public UnityEvent onUpHandler = new UnityEvent();
        public UnityEvent onDownHandler = new UnityEvent();
        public UnityEvent onLeftHandler = new UnityEvent();
        public UnityEvent onRightHandler = new UnityEvent();
        public UnityEvent onConfirmHandler = new UnityEvent();

        protected Button m_UpBtn;
        protected Button m_DownBtn;
        protected Button m_LeftBtn;
        protected Button m_RightBtn;
        protected Button m_ConfirmBtn;
        private bool _IsInit;

        // A lesson that never calls Init still gets its buttons wired, when the control first starts.
        private void Start() { if (!_IsInit) Init(); }

        /// <summary>
        /// Finds the buttons once and wires each to its event; every call makes them usable again
        /// (or, for false, leaves them all unusable).
        /// </summary>
        public void Init(bool isEnabled = true)
        {
            if (!_IsInit)
            {
                _IsInit = true;
                m_UpBtn = AddBtnEvent("UpBtn", onUpHandler);
                m_DownBtn = AddBtnEvent("DownBtn", onDownHandler);
                m_LeftBtn = AddBtnEvent("LeftBtn", onLeftHandler);
                m_RightBtn = AddBtnEvent("RightBtn", onRightHandler);
                m_ConfirmBtn = AddBtnEvent("ConfirmBtn", onConfirmHandler);
            }
            SetBtnsEnabled(isEnabled);
        }

        public void EnableUpBtn() { if (!_IsInit) Init(); if (m_UpBtn) m_UpBtn.interactable = true; }
        public void DisableUpBtn() { if (!_IsInit) Init(); if (m_UpBtn) m_UpBtn.interactable = false; }

        public void EnableDownBtn() { if (!_IsInit) Init(); if (m_DownBtn) m_DownBtn.interactable = true; }
        public void DisableDownBtn() { if (!_IsInit) Init(); if (m_DownBtn) m_DownBtn.interactable = false; }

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
        }
    }
}
