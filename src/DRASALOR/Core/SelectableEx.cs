/*
 * Fluent wrappers for wiring Button click and Slider value-change listeners and for toggling
 * Selectable.interactable. The listener helpers return the component they got and quietly skip a
 * missing component or null action; the interactable helpers return null for a missing one.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DRASALOR.Core
{
    public static class SelectableEx
    {
        public static Button AddListener(this Button btn, UnityAction action)
        {
            if (btn && action != null) btn.onClick.AddListener(action);
            return btn;
        }

        public static Button RemoveListener(this Button btn, UnityAction action)
        {
            // Removal matches by delegate, so pass the same delegate that was added.
            if (btn && action != null) btn.onClick.RemoveListener(action);
            return btn;
        }

        public static Slider AddListener(this Slider slider, UnityAction<float> action)
        {
            // Slider listeners receive the slider's new value as a float.
            if (slider && action != null) slider.onValueChanged.AddListener(action);
            return slider;
        }

        public static Slider RemoveListener(this Slider slider, UnityAction<float> action)
        {
            if (slider && action != null) slider.onValueChanged.RemoveListener(action);
            return slider;
        }

        public static T EnableInteractable<T>(this T selectable) where T : Selectable
        {
            // The generic parameter keeps the concrete type, such as Button or Slider, in the
            // return value for chaining.
            if (!selectable) return null;
            selectable.interactable = true;
            return selectable;
        }

        public static T DisableInteractable<T>(this T selectable) where T : Selectable
        {
            if (!selectable) return null;
            selectable.interactable = false;
            return selectable;
        }
    }
}
