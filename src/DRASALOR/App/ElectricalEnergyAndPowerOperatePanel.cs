/*
 * Runs a timed progress bar: a linear DOTween tween moves Value from 0 to 1 over time seconds. The
 * Value setter writes each step into slider, and the slider's changed event copies it into img's
 * fill. Pressing the slider stops the tweens so the user can drag, and releasing it resumes from
 * the dragged value for the remaining part of time. A single toggle button with a popping BG sends
 * its flag under id 6073.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class ElectricalEnergyAndPowerOperatePanel : PhysicsUIBase
    {
        public Image img;

        /// <summary>
        /// Full duration in seconds of the 0-to-1 run.
        /// </summary>
        public float time = 180f;

        public Slider slider;

        bool _Btn1Flag;
        Button _Btn1;
        Transform _Btn1Bg;
        Tweener _VT;

        float _Value;
        /// <summary>
        /// Keeps the backing field and slider in step, so slider must be assigned before any set.
        /// </summary>
        public float Value
        {
            get => _Value;
            set
            {
                _Value = value;
                slider.value = _Value;
            }
        }

        /// <summary>
        /// Restarts the run from 0 and shows _Btn1. Only the value tween is recreated; img's own
        /// fill tween is killed and not restarted.
        /// </summary>
        public void Time()
        {
            _VT.Kill(false);
            if (img) img.DOKill(false);
            DOKill(_Btn1Bg, false);
            _Btn1Flag = false;
            SetScale(_Btn1Bg, Vector3.zero);
            SetObjActive(_Btn1, true);
            Value = 0;
            _VT = DOTween.To(() => Value, k => Value = k, 1f, time).SetEase(Ease.Linear);
        }

        /// <summary>
        /// Unlike Time, this also restarts img's fill from 0 over the full time and hides _Btn1.
        /// </summary>
        public override void InitPanel(params object[] objs)
        {
            _VT.Kill(false);
            Value = 0;
            DOKill(_Btn1Bg, false);
            _Btn1Flag = false;
            SetScale(_Btn1Bg, Vector3.zero);
            if (img)
            {
                img.DOKill(false);
                img.fillAmount = 0f;
                img.DOFillAmount(1f, time);
            }
            _VT = DOTween.To(() => Value, k => Value = k, 1f, time).SetEase(Ease.Linear);
            SetObjActive(_Btn1, false);
        }

        protected override void OnStart()
        {
            _Btn1 = GetAssignChildT<Button>("Btn1", true);
            if (_Btn1) _Btn1Bg = _Btn1.transform.GetAssignChild("BG");

            AddBtnClickEvent(_Btn1, () =>
            {
                _Btn1Flag = !_Btn1Flag;
                DOKill(_Btn1Bg, false);
                if (_Btn1Flag)
                {
                    SetScale(_Btn1Bg, Vector3.zero);
                    DOScale(_Btn1Bg, 1f, 0.4f).SetEase(Ease.OutBack);
                }
                else
                {
                    DOScale(_Btn1Bg, 0f, 0.4f).SetEase(Ease.InBack);
                }

                SendBoolMsg(6073, _Btn1Flag);
            });

            // Killing both tweens on press lets the drag set the slider without a tween
            // overwriting it.
            AddPointerDownEvent(slider.transform, (e) =>
            {
                if (img) img.DOKill(false);

                Value = slider.value;

                _VT.Kill(false);
            });

            // The remaining duration (1 - value) * time keeps the rate at 1/time per second. For
            // example, with time 180 and a release at 0.25, the tween takes 0.75 * 180 = 135 s.
            AddPointerUpEvent(slider.transform, (e) =>
            {
                Value = slider.value;
                img.DOFillAmount(1f, (1f - slider.value) * time);
                _VT = DOTween.To(() => Value, k => Value = k, 1f, (1f - slider.value) * time).SetEase(Ease.Linear);
            });

            AddSliderChangedEvent(slider, (f) =>
            {
                img.fillAmount = f;
            });

            SetActive(false);
        }
    }
}
