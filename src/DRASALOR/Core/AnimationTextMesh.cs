/*
 * Runs the same counting animation as the UI Text version, but on a 3D TextMesh, which
 * RequireComponent keeps present on the object. AnimEnable caches the TextMesh and resets it to
 * startValue. Each update maps eased progress onto the start-to-end range and rewrites prefix,
 * number and unit.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.Core
{
    [RequireComponent(typeof(TextMesh))]
    public class AnimationTextMesh : AnimationTemplate
    {
        public float endValue = 1f;
        public string format = "f1";
        public string prefix = "";
        public string unit = "g";

        [Foldout("Anim Fade Params", true)]
        public float startValue;

        private TextMesh _Text;

        protected override void AnimEnable()
        {
            _Text = GetComponent<TextMesh>();
            AnimReset();
        }

        protected override bool AnimUpdate(float time)
        {
            if (m_EaseDrive == null)
                m_EaseDrive = new EaseAnimationDrive(1, 0, 1, easetype);

            if (_Text)
            {
                var progress = m_EaseDrive.GetProgress(time);
                var value = startValue + (endValue - startValue) * progress;
                // ToString(format) uses the current culture, so the decimal separator follows the
                // system locale.
                _Text.text = prefix + value.ToString(format) + unit;
                return true;
            }

            return false;
        }

        public override void AnimReset()
        {
            if (_Text)
                _Text.text = prefix + startValue.ToString(format) + unit;
        }
    }
}
