using UnityEngine.Events;
using UnityEngine.UI;

namespace DRASALOR.Core
{
    /// <summary>
    /// 开关：a Toggle whose IsOn sets the state without raising events, while a user click raises
    /// onValueChange with the new state.
    /// </summary>
    public class CToggle : Toggle
    {
        public UnityEvent<bool> onValueChange = new UnityEvent<bool>();

        private bool _IsInit;

        public bool IsOn
        {
            get { return isOn; }
            set { SetIsOnWithoutNotify(value); }
        }

        public void Init(bool isOn = false)
        {
            if (!_IsInit)
            {
                _IsInit = true;
                onValueChanged.AddListener(onValueChange.Invoke);
            }
            SetIsOnWithoutNotify(isOn);
            SetEnable();
        }

        public void SetEnable() { interactable = true; }

        public void SetDisable() { interactable = false; }
    }
}
