using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DRASALOR.Core
{
    /// <summary>
    /// 单选按钮：a click turns it on (and the group's previous one off), or, outside a group, turns it
    /// on or off, and raises onBtnClick; the "On" child shows while it is on.
    /// </summary>
    public class MIIIToggle : MonoBase
    {
        public MIIIToggleGroup group;
        public UnityEvent onBtnClick = new UnityEvent();

        private bool _IsOn;
        private bool _IsInit;

        public bool IsOn
        {
            get { return _IsOn; }
            set
            {
                _IsOn = value;
                if (group)
                {
                    if (value) { if (group.toggle && group.toggle != this) group.toggle.IsOn = false; group.toggle = this; }
                    else if (group.toggle == this) group.toggle = null;
                }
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
            IsOn = group || !IsOn;
            onBtnClick.Invoke();
        }
    }
}
