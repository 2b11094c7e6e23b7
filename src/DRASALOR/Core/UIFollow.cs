/*
 * Pins rectTransform each frame to the screen point of Transform.position, using CurrentCam or
 * else Camera.main, and rescales it. In AR mode the scale shrinks as the DistancePow value between
 * MainCharacter and the camera grows, relative to the value recorded in Start. Otherwise it is a
 * fixed factor times the character's x scale. Every result is clamped to its range.
 */
using UnityEngine;

namespace DRASALOR.Core
{
    public class UIFollow : ApplicationBase
    {
        [Foldout("UIFollow Params", true)]
        public float arScaleFactor = .9f;
        public float noarScaleFactor = .8f;
        public float imageScaleFactor = .6f;
        public FloatRange scaleRange = new FloatRange(0.8f, 2f);
        public FloatRange nScaleRange = new FloatRange(0.8f, 1.6f);
        public FloatRange imageScaleRange = new FloatRange(0.8f, 2f);

        public RectTransform rectTransform;

        private float _CurentDistance;
        private float _ARScaleFactor;

        private void Start()
        {
            _CurentDistance = SceneMgr.DistanceFromCharacterToCamera;
            // Initial scale times initial distance, so dividing by an unchanged distance gives the
            // initial scale back. Example: scale 1 at distance 2, then distance 4 gives 0.5 times
            // character scale times 0.9, clamped up to 0.8.
            _ARScaleFactor = rectTransform.localScale.x * _CurentDistance;
        }

        private void Update()
        {
            #region 根据摄像机来
            if (rectTransform)
            {

                rectTransform.position = CurrentCam ? CurrentCam.WorldToScreenPoint(Transform.position) : Camera.main.WorldToScreenPoint(Transform.position);

                if (IsARMode)
                {
                    float tempDis = CurrentCam ? UnityTool.DistancePow(MainCharacter.position, CurrentCam.transform.position) : UnityTool.DistancePow(MainCharacter.position, Camera.main.transform.position);
                    // The stored distance changes only on a difference of at least 0.1, so small
                    // jitter does not rescale the UI.
                    if (Mathf.Abs(_CurentDistance - tempDis) >= 0.1f)
                    {
                        _CurentDistance = tempDis;
                    }
                    rectTransform.localScale = Mathf.Clamp(_ARScaleFactor / _CurentDistance * MainCharacter.localScale.x * arScaleFactor, scaleRange.Min, scaleRange.Max) * Vector3.one;
                }
                else
                {
                    if (IsUseImageTarget)
                    {
                        rectTransform.localScale = Mathf.Clamp(imageScaleFactor * MainCharacter.localScale.x, imageScaleRange.Min, imageScaleRange.Max) * Vector3.one;
                    }
                    else
                    {
                        rectTransform.localScale = Mathf.Clamp(noarScaleFactor * MainCharacter.localScale.x, nScaleRange.Min, nScaleRange.Max) * Vector3.one;
                    }
                    
                }


            }
            #endregion
        }
    }
}
