/*
 * Gives a UI element a response when the pointer is pressed on it. It plays clickSound through
 * audioSource and, when hasClickEffect is on, runs a DOTween punch chosen by type. Start records
 * the local position, scale and rotation. Every press first kills running tweens and snaps back to
 * those values, so rapid presses restart the effect from rest instead of stacking offsets.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace DRASALOR.Legacy
{
    public class LegacyBtnClickHandler : LegacyApplicationBase, IPointerDownHandler
    {
        /// <summary>
        /// 是否有点击效果
        /// </summary>
        public bool hasClickEffect = true;
        public LegacyClickEffectType type;
        public AudioSource audioSource;
        public AudioClip clickSound;
        private Vector3 _DefaultPos;
        private Vector3 _DefaultScale;
        private Vector3 _DefaultEuler;

        public void OnPointerDown(PointerEventData eventData)
        {
            if (Input.touchCount == 1 || eventData.button == PointerEventData.InputButton.Left)
            {
                //播放音效
                if (clickSound && audioSource)
                {
                    // PlayOneShot layers each click over earlier ones instead of restarting the
                    // source.
                    audioSource.PlayOneShot(clickSound);
                }

                if (hasClickEffect)
                {
                    transform.DOKill();
                    transform.localPosition = _DefaultPos;
                    transform.localScale = _DefaultScale;
                    transform.localEulerAngles = _DefaultEuler;
                    switch (type)
                    {
                        case LegacyClickEffectType.Big:
                            // Punches scale by 0.2 on x and y over 0.4 s, with 12 vibrations and
                            // elasticity 0.5, then settles back to the restored scale. Small uses
                            // -0.2 to shrink instead.
                            transform.DOPunchScale(new Vector3(0.2f, 0.2f, 0), 0.4f, 12, 0.5f);
                            break;
                        case LegacyClickEffectType.Small:
                            transform.DOPunchScale(new Vector3(-0.2f, -0.2f, 0), 0.4f, 12, 0.5f);
                            break;
                        case LegacyClickEffectType.Left:
                            // The direction cases push the local position 20 units that way and
                            // add a 0.2 scale punch, both over 0.2 s with 4 vibrations.
                            transform.DOPunchPosition(new Vector3(-20f, 0, 0), 0.2f, 4, 0.5f);
                            transform.DOPunchScale(new Vector3(0.2f, 0.2f, 0), 0.2f, 4, 0.5f);
                            break;
                        case LegacyClickEffectType.Right:
                            transform.DOPunchPosition(new Vector3(20f, 0, 0), 0.2f, 4, 0.5f);
                            transform.DOPunchScale(new Vector3(0.2f, 0.2f, 0), 0.2f, 4, 0.5f);
                            break;
                        case LegacyClickEffectType.Up:
                            transform.DOPunchPosition(new Vector3(0, 20f, 0), 0.2f, 4, 0.5f);
                            transform.DOPunchScale(new Vector3(0.2f, 0.2f, 0), 0.2f, 4, 0.5f);
                            break;
                        case LegacyClickEffectType.Down:
                            transform.DOPunchPosition(new Vector3(0, -20f, 0), 0.2f, 4, 0.5f);
                            transform.DOPunchScale(new Vector3(0.2f, 0.2f, 0), 0.2f, 4, 0.5f);
                            break;
                    }
                }
            }
        }

        private void Start()
        {
            // Defaults are captured only if hasClickEffect is already true at Start. Otherwise the
            // fields keep their zero values, and OnPointerDown would restore those.
            if (hasClickEffect)
            {
                _DefaultPos = transform.localPosition;
                _DefaultScale = transform.localScale;
                _DefaultEuler = transform.localEulerAngles;
            }
        }
    }
}
