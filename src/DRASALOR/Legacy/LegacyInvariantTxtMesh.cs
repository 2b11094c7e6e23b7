/*
 * Pops a TextMesh in and out by scale. Awake records the x scale as full size; forward tweens to
 * it with an overshooting ease after delay, back tweens to 0, and each direction first completes
 * and kills the other.
 */
using DG.Tweening;
using UnityEngine;

namespace DRASALOR.Legacy
{
    [RequireComponent(typeof(TextMesh))]
    public class LegacyInvariantTxtMesh : LegacyApplicationBase
    {
        public float duration = 0.3f;
        public float delay;

        private float _EndValue;
        private Tweener _Forward;
        private Tweener _Back;

        public void DoTextForward()
        {
            if (_Back != null)
            {
                _Back.Kill(true);
                _Back = null;
            }
            // DOScale with one float sets all three axes to the recorded x value, so an uneven
            // starting scale becomes uniform.
            _Forward = transform.DOScale(_EndValue, duration).SetDelay(delay).SetEase(Ease.OutBack);
        }

        public void DoTextBack()
        {
            if (_Forward != null)
            {
                _Forward.Kill(true);
                _Forward = null;
            }
            _Back = transform.DOScale(0, duration);
        }

        public void ResetTxt()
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
            SetScale(Vector3.zero);
        }

        private void Awake()
        {
            _EndValue = transform.localScale.x;
        }
    }
}
