using UnityEngine.Events;
using UnityEngine.UI;

namespace DRASALOR.Core
{
    /// <summary>
    /// 判断按钮：raises onBtnClick when clicked; isCorrect shows the "Correct" or the "Wrong" child,
    /// and Init(true) makes the button usable, Init(false) not.
    /// </summary>
    public class TIToggle : MonoBase
    {
        public UnityEvent onBtnClick = new UnityEvent();

        protected Button m_Btn;

        public bool isCorrect
        {
            set
            {
                SetObjActive(GetAssignChild("Correct"), value);
                SetObjActive(GetAssignChild("Wrong"), !value);
            }
        }

        public void Init(bool isEnabled = true)
        {
            if (!m_Btn)
            {
                m_Btn = GetT<Button>(false);
                if (m_Btn) m_Btn.onClick.AddListener(onBtnClick.Invoke);
            }
            if (m_Btn) m_Btn.interactable = isEnabled;
            SetObjActive(GetAssignChild("Correct"), false);
            SetObjActive(GetAssignChild("Wrong"), false);
        }
    }
}
