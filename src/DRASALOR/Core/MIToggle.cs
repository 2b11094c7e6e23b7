using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DRASALOR.Core
{
    /// <summary>
    /// 加减切换组件：add, sub, confirm and cancel buttons ("AddBtn", "SubBtn", "ConfirmBtn", "CancelBtn"), each raising its event.
    /// </summary>
    public class MIToggle : MonoBase
    {
        public UnityEvent onAddHandler = new UnityEvent();
        public UnityEvent onSubHandler = new UnityEvent();
        public UnityEvent onConfirmHandler = new UnityEvent();
        public UnityEvent onCancelHandler = new UnityEvent();

        protected Button m_AddBtn;
        protected Button m_SubBtn;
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
                m_AddBtn = AddBtnEvent("AddBtn", onAddHandler);
                m_SubBtn = AddBtnEvent("SubBtn", onSubHandler);
                m_ConfirmBtn = AddBtnEvent("ConfirmBtn", onConfirmHandler);
                m_CancelBtn = AddBtnEvent("CancelBtn", onCancelHandler);
            }
            SetBtnsEnabled(true);
            ActiveConfirm();
        }

        public void EnableAddBtn() { if (m_AddBtn) m_AddBtn.interactable = true; }
        public void DisableAddBtn() { if (m_AddBtn) m_AddBtn.interactable = false; }

        public void EnableSubBtn() { if (m_SubBtn) m_SubBtn.interactable = true; }
        public void DisableSubBtn() { if (m_SubBtn) m_SubBtn.interactable = false; }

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
            if (m_AddBtn) m_AddBtn.interactable = isEnabled;
            if (m_SubBtn) m_SubBtn.interactable = isEnabled;
            if (m_ConfirmBtn) m_ConfirmBtn.interactable = isEnabled;
            if (m_CancelBtn) m_CancelBtn.interactable = isEnabled;
        }
    }
}
