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

        public bool IsOn
        {
            get { return isOn; }
            set { SetIsOnWithoutNotify(value); }
        }

        protected override void Awake()
        {
            base.Awake();
            onValueChanged.AddListener(onValueChange.Invoke);
        }

        public void Init(bool isOn = false)
        {
            SetIsOnWithoutNotify(isOn);
            SetEnable();
        }

        public void SetEnable() { interactable = true; }

        public void SetDisable() { interactable = false; }
    }
}
