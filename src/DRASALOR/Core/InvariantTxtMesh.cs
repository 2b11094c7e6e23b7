/*
 * Pops a TextMesh object in and out by tweening its scale between zero and the x scale it had at
 * Awake. Forward uses an OutBack ease after delay. Back shrinks to zero with no delay. Reset kills
 * the tween and snaps the scale to zero.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.Core
{
    [RequireComponent(typeof(TextMesh))]
    public class InvariantTxtMesh : ApplicationBase
    {
        [Foldout("Line Params", true)] public float duration = 0.3f;

        public float delay;
        private float _EndValue;

        private Tweener _Tweener;

        public void DoTextForward()
        {
            if (_Tweener != null)
            {
                _Tweener.Kill(true);
                _Tweener = null;
            }

            _Tweener = DOScale(_EndValue, duration, delay).SetEase(Ease.OutBack);
        }

        public void DoTextBack()
        {
            if (_Tweener != null)
            {
                _Tweener.Kill(true);
                _Tweener = null;
            }

            _Tweener = DOScale(0, duration, 0);
        }

        public void ResetTxt()
        {
            if (_Tweener != null)
            {
                _Tweener.Kill(true);
                _Tweener = null;
            }

            SetScale(Vector3.zero);
        }

        private void Awake()
        {
            // Only the x component is recorded, so every forward tween targets that single number.
            _EndValue = Transform.localScale.x;
        }
    }
}
