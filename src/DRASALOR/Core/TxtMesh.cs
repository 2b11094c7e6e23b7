/*
 * Counts a TextMesh's number from its current value to the inspector value and back with DOTween,
 * appending a unit. Awake stores the inspector num as the forward target. Every tween step goes
 * through the Num setter, which writes the formatted text or clears it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.Core
{
    [RequireComponent(typeof(TextMesh))]
    public class TxtMesh : ApplicationBase
    {
        [Foldout("Txt Params", true)] public float duration = 0.3f;

        public float delay;
        public float num;
        public string format = "f2";
        public string unit = "米";

        private float _EndValue;

        private TextMesh _TxtMesh;

        private Tweener _Tweener;

        public float Num
        {
            set
            {
                num = value;
                // Values below 1 blank the text, so a count from 0 only appears once it reaches 1.
                // With num 12.5 and format f2, the final text is "12.50" followed by the unit.
                if (num < 1)
                    SetTextNull(_TxtMesh);
                else
                    SetText(_TxtMesh, num.ToString(format) + unit);
            }
            get => num;
        }

        public void DoTextForward()
        {
            if (_Tweener != null)
            {
                _Tweener.Kill(true);
                _Tweener = null;
            }

            _Tweener = DOTween.To(() => Num, x => Num = x, _EndValue, duration * 1).SetDelay(delay * 1);
        }

        public void DoTextBack()
        {
            if (_Tweener != null)
            {
                _Tweener.Kill(true);
                _Tweener = null;
            }

            _Tweener = DOTween.To(() => Num, x => Num = x, 0, duration * 1);
        }

        public void ResetTxt()
        {
            if (_Tweener != null)
            {
                _Tweener.Kill(true);
                _Tweener = null;
            }

            Num = 0;
        }

        private void Awake()
        {
            // This is read before any tween changes num, so it keeps the inspector value as the
            // forward target.
            _EndValue = num;
            _TxtMesh = GetT<TextMesh>(true);
        }
    }
}
