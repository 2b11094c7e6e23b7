/*
 * Counts a UI Text from startValue to endValue. Each step is shown as prefix, then the number
 * formatted with format, then unit. AnimEnable caches the Text and shows the start value.
 * AnimUpdate creates the ease driver on first use and writes the blended value.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.Core
{
    public class AnimationText : AnimationTemplate
    {
        public float endValue = 1f;
        public string format = "f1";
        public string prefix = "";
        public string unit = "g";

        [Foldout("Anim Fade Params", true)]
        public float startValue;

        private Text _Text;

        protected override void AnimEnable()
        {
            _Text = GetComponent<Text>();
            AnimReset();
        }

        protected override bool AnimUpdate(float time)
        {
            if (m_EaseDrive == null)
                m_EaseDrive = new EaseAnimationDrive(1, 0, 1, easetype);

            if (_Text)
            {
                var progress = m_EaseDrive.GetProgress(time);
                // Blends linearly by the eased progress. With start 0, end 1 and progress 0.5 this
                // gives 0.5, shown as "0.5g" with the default format and unit.
                var value = startValue + (endValue - startValue) * progress;
                _Text.text = prefix + value.ToString(format) + unit;
                return true;
            }

            return false;
        }

        public override void AnimReset()
        {
            if (_Text) _Text.text = prefix + startValue.ToString(format) + unit;
        }
    }
}
