/*
 * Operate panel for App mode. A linear slider and an arc slider each send their live value under
 * one message ID; on pointer release, each hides its button and sends the final value under
 * another ID. Show1 and Show2 reset one slider and set its button's active state (shown by
 * default). Each button toggles a pop-up scale of its BG child, and InitPanel returns everything
 * to the closed state.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class MechanicalEnergyAndTransOperatePanel : PhysicsUIBase
    {
        [Foldout("OperatePanel Params", true)]
        public Slider slider;
        public ArcClickSlider arcSlider;

        /// <summary>
        /// Whether each BG is toggled open; flipped by the toggle methods and cleared by InitPanel.
        /// </summary>
        bool _Btn1Flag, _Btn2Flag;
        Button _Btn1, _Btn2;
        Transform _Btn1Bg, _Btn2Bg;

        public void Show1(bool isActive = true)
        {
            if (slider) slider.value = 0;
            SetObjActive(_Btn1, isActive);
        }

        public void Show2(bool isActive = true)
        {
            if (arcSlider)
                arcSlider.Init();
            SetObjActive(_Btn2, isActive);
        }
        /// <summary>
        /// Running scale tweens are killed before the BGs are set to zero scale, so an unfinished
        /// tween cannot overwrite the reset.
        /// </summary>
        public override void InitPanel(params object[] objs)
        {
            DOKill(_Btn1Bg);
            DOKill(_Btn2Bg);

            if (slider)
                slider.value = 0;
            if (arcSlider)
                arcSlider.Init();
            _Btn1Flag = false;
            _Btn2Flag = false;


            SetScale(_Btn1Bg, Vector3.zero);
            SetScale(_Btn2Bg, Vector3.zero);
            SetObjActive(_Btn1, true);
            SetObjActive(_Btn2, true);
        }

        protected override void OnStart()
        {
            _Btn1 = GetAssignChildT<Button>("Btn1");
            _Btn2 = GetAssignChildT<Button>("Btn2");

            if (_Btn1) _Btn1Bg = _Btn1.transform.GetAssignChild("BG");
            if (_Btn2) _Btn2Bg = _Btn2.transform.GetAssignChild("BG");
            AddBtnClickEvent(_Btn1, () =>
            {
                ToggleBtn1Bg();
            });
            AddBtnClickEvent(_Btn2, () =>
            {
                ToggleBtn2Bg();
            });

            if (slider)
            {
                slider.onValueChanged.AddListener((f) =>
                    {
                        OnSliderValueChanged(f);
                    });

                AddPointerUpEvent(slider.transform, (e) =>
                  {
                      OnSliderPointerUp(e);
                  });
            }

            if (arcSlider)
            {
                arcSlider.onValueChanged.AddListener((f) =>
                {
                    OnArcSliderValueChanged(f);
                });
                arcSlider.onPointerUp.AddListener(() =>
                {
                    OnArcSliderPointerUp();
                });

            }

            SetActive(false);
        }

        /// <summary>
        /// Killing first lets a click interrupt a running pop. Opening always restarts from zero
        /// scale with an OutBack overshoot, while closing shrinks from the current scale with
        /// InBack. The ?. skips easing when DOScale returns no tweener.
        /// </summary>
        void ToggleBtn1Bg()
        {
            _Btn1Flag = !_Btn1Flag;
            DOKill(_Btn1Bg);
            if (_Btn1Flag)
            {
                SetScale(_Btn1Bg, Vector3.zero);
                DOScale(_Btn1Bg, 1, 0.4f, 0)?.SetEase(Ease.OutBack);
            }
            else
            {
                DOScale(_Btn1Bg, 0, 0.4f, 0)?.SetEase(Ease.InBack);
            }
        }

        void ToggleBtn2Bg()
        {
            _Btn2Flag = !_Btn2Flag;
            DOKill(_Btn2Bg);
            if (_Btn2Flag)
            {
                SetScale(_Btn2Bg, Vector3.zero);
                DOScale(_Btn2Bg, 1, 0.4f, 0)?.SetEase(Ease.OutBack);
            }
            else
            {
                DOScale(_Btn2Bg, 0, 0.4f, 0)?.SetEase(Ease.InBack);
            }
        }

        void OnSliderValueChanged(float f)
        {
            SendFloatMsg(6078, f);
        }

        void OnSliderPointerUp(PointerEventData e)
        {
            SetObjActive(_Btn1, false);
            SendFloatMsg(6079, slider.value);
        }

        void OnArcSliderValueChanged(float f)
        {
            SendFloatMsg(6080, f);
        }

        /// <summary>
        /// The final value is read from arcSlider.Progress, not from the last onValueChanged
        /// argument.
        /// </summary>
        void OnArcSliderPointerUp()
        {
            SetObjActive(_Btn2, false);
            SendFloatMsg(6081, arcSlider.Progress);
        }
    }
}
