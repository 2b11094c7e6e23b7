/*
 * Drives a Slider as a line that grows to 1 and shrinks to 0 through DOTween tweens on Num.
 * Starting either direction first completes and kills the opposite tween, so the new one starts
 * from that tween's end value. ResetLine completes both and sets Num to 0.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.Legacy
{
    public class LegacyImaginaryLine : LegacyApplicationBase
    {
        public float duration = 0.3f;
        public float delay;

        private float _Num;
        private Slider _Slider;

        private Tweener _Forward;
        private Tweener _Back;
        /// <summary>
        /// Setting Num copies it to the slider found in Awake and keeps the object active only
        /// while the value is above 0.
        /// </summary>
        public float Num
        {
            get
            {
                return _Num;
            }
            set
            {
                _Num = value;
                if (_Slider)
                {
                    _Slider.value = _Num;
                }
                SetActive(_Num > 0);
            }
        }

        public void DoLineForward()
        {
            if (_Back != null)
            {
                _Back.Kill(true);
                _Back = null;
            }
            // Tweens from the current Num to 1 over duration seconds after delay; the backward
            // tween has no delay.
            _Forward = DOTween.To(() => { return Num; },
               x => { Num = x; },
               1, duration).SetDelay(delay);
        }

        public void DoLineBack()
        {
            if (_Forward != null)
            {
                _Forward.Kill(true);
                _Forward = null;
            }
            _Back = DOTween.To(() => { return Num; },
               x => { Num = x; },
               0, duration);
        }

        public void ResetLine()
        {
            if (_Forward != null)
            {
                _Forward.Kill(true);
                _Forward = null;
            }
            if (_Back != null)
            {
                _Back.Kill(true);
                _Back = null;
            }
            Num = 0;
        }

        private void Awake()
        {
            _Slider = GetT<Slider>(true);
        }
    }
}
