using UnityEngine.Events;
using UnityEngine.UI;

namespace DRASALOR.Core
{
    /// <summary>
    /// 判断按钮：isCorrect says whether it is the right answer; a click shows its "Correct" or its
    /// "Wrong" child by that and raises onBtnClick. Init(isOn) makes the button usable, with its
    /// mark shown (true) or hidden (false) at the start.
    /// </summary>
    public class TIToggle : MonoBase
    {
        public UnityEvent onBtnClick = new UnityEvent();

        protected Button m_Btn;
        private bool _IsCorrect;
        private bool _IsOn;

        public bool isCorrect
        {
            get { return _IsCorrect; }
            set
            {
                _IsCorrect = value;
                ShowMark(_IsOn);
            }
        }

        public void Init(bool isOn = false)
        {
            if (!m_Btn)
            {
                m_Btn = GetT<Button>(false);
                if (m_Btn) m_Btn.onClick.AddListener(Click);
            }
            if (m_Btn) m_Btn.interactable = true;
            ShowMark(isOn);
        }

        protected void Click()
        {
            ShowMark(true);
            onBtnClick.Invoke();
        }

        protected void ShowMark(bool isOn)
        {
            _IsOn = isOn;
            SetObjActive(GetAssignChild("Correct"), isOn && _IsCorrect);
            SetObjActive(GetAssignChild("Wrong"), isOn && !_IsCorrect);
        }
    }
}
