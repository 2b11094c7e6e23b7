using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DRASALOR.Core
{
    /// <summary>
    /// 点击按钮：raises onBtnClick when its Button is clicked; SetEnable/SetDisable switch the
    /// Button's interactable flag, and the "On" child marks the option chosen at Init.
    /// </summary>
    public class TToggle : MonoBase
    {
        public UnityEvent onBtnClick = new UnityEvent();

        protected Button m_Btn;

        // A lesson that never calls Init still gets its buttons wired, when the control first starts.
        private void Start() { if (!m_Btn) Init(); }

        public void Init(bool isOn = false)
        {
            if (!m_Btn)
            {
                m_Btn = GetT<Button>(false);
                if (m_Btn) m_Btn.onClick.AddListener(onBtnClick.Invoke);
            }
            SetEnable();
            SetObjActive(GetAssignChild("On"), isOn);
        }

        public void SetColor(Color color)
        {
            Image img = GetT<Image>(false);
            if (img) img.color = color;
        }

        public void SetEnable() { if (m_Btn) m_Btn.interactable = true; }

        public void SetDisable() { if (m_Btn) m_Btn.interactable = false; }
    }
}
