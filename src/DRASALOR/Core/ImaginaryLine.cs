/*
 * Animates a Slider's value between 0 and 1 with DOTween and shows the object only while that
 * value is above zero. Each call replaces the single stored tween. The Num setter is the one path
 * that pushes values to the slider and sets visibility.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.Core
{
    [RequireComponent(typeof(Slider))]
    public class ImaginaryLine : ApplicationBase
    {
        [Foldout("Line Params", true)] public float duration = 0.3f;

        public float delay;

        private float _Num;
        private Slider _Slider;
        private Tweener _Tweener;

        public float Num
        {
            get => _Num;
            set
            {
                _Num = value;
                if (_Slider) _Slider.value = _Num;
                SetActive(_Num > 0);
            }
        }

        public void DoLineForward()
        {
            if (_Tweener != null)
            {
                // Kill(true) completes the old tween before it is dropped. So if a back tween is
                // interrupted by a forward one, Num first jumps to 0 and then rises to 1.
                _Tweener.Kill(true);
                _Tweener = null;
            }

            _Tweener = DOTween.To(() => Num, x => Num = x, 1, duration * 1).SetDelay(delay * 1);
        }

        public void DoLineBack()
        {
            if (_Tweener != null)
            {
                _Tweener.Kill(true);
                _Tweener = null;
            }

            _Tweener = DOTween.To(() => Num, x => Num = x, 0, duration * 1).SetDelay(delay);
        }

        public void ResetLine()
        {
            if (_Tweener != null)
            {
                _Tweener.Kill(true);
                _Tweener = null;
            }

            // Goes through the setter, so the slider is zeroed and SetActive(false) is called.
            Num = 0;
        }

        private void Awake()
        {
            _Slider = GetT<Slider>(true);
        }
    }
}
