/*
 * Works as a select-only button. Init hooks the Button's click once and sets the starting state. A
 * click turns the state on and raises onBtnClick, and IsOn shows the "On" child exactly while on.
 * Only Init or the setter turns it off.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DRASALOR.Core
{
    /// <summary>
    /// 选择按钮：a click turns it on and raises onBtnClick; the "On" child shows while it is on.
    /// </summary>
    public class SOLVERIAToggle : MonoBase
    {
        public UnityEvent onBtnClick = new UnityEvent();

        private bool _IsOn;
        private bool _IsInit;

        public bool IsOn
        {
            get { return _IsOn; }
            set
            {
                _IsOn = value;
                SetObjActive(GetAssignChild("On"), value);
            }
        }

        public void Init(bool isOn = false)
        {
            if (!_IsInit)
            {
                _IsInit = true;
                Button btn = GetT<Button>(false);
                if (btn) btn.onClick.AddListener(Click);
            }
            IsOn = isOn;
        }

        protected void Click()
        {
            // Set before the event, so listeners already read IsOn as true.
            IsOn = true;
            onBtnClick.Invoke();
        }
    }
}
