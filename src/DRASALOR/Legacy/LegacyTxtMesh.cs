/*
 * Shows a number on a TextMesh and tweens it with DOTween between zero and the value set in the
 * inspector, which Awake captures as the target. Each direction completes the opposite tween
 * before starting its own.
 */
using DG.Tweening;
using UnityEngine;

namespace DRASALOR.Legacy
{
    [RequireComponent(typeof(TextMesh))]
    public class LegacyTxtMesh : LegacyApplicationBase
    {
        public float duration = 0.3f;
        public string format = "f2";
        public string unit = "米";

        public float delay;
        public float num;
        private float _EndValue;
        
        private TextMesh _TxtMesh;
        private Tweener _Forward;
        private Tweener _Back;

        public float Num
        {
            get { return num;}
            set
            {
                num = value;
                // Every tween step rewrites the text. Values below 1 show nothing; 12.345 with f2
                // shows 12.35 followed by the unit.
                SetText(_TxtMesh, num < 1 ? "" : num.ToString(format)+unit);
            }
        }

        public void DoTextForward()
        {
            if (_Back != null)
            {
                // Kill(true) first jumps the back tween to its end value, 0, so the forward tween
                // starts from there.
                _Back.Kill(true);
                _Back = null;
            }
            _Forward = DOTween.To(()=>Num,(x)=>Num = x,_EndValue,duration).SetDelay(delay);
        }
        
        public void DoTextBack()
        {
            if (_Forward != null)
            {
                _Forward.Kill(true);
                _Forward = null;
            }
            _Back = DOTween.To(()=>Num,(x)=>Num = x,0,duration);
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
            Num = 0;
        }
        private void Awake()
        {
            // The inspector value becomes the forward target, so later changes to Num do not move
            // it.
            _EndValue = num;
            _TxtMesh = this.GetT<TextMesh>();
        }


    }
}
