/*
 * Operate panel for the pulley scene. Btn1 toggles its BG open or shut and sends bool message
 * 6073. Its OpenBtn and CloseBtn children, _Jia and _Jian, reset the slider and send 6078 and
 * 6079. The slider's pointer-down, value changes and pointer-up go to the controller's Down,
 * Slider and Up. The controller calls the Enable/Disable methods to keep these buttons in step
 * with its count.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using DRASALOR.Core;

namespace DRASALOR.App
{
    public class MechanicalEfficiencyPulleyOperatePanel : PhysicsUIBase
    {
        [Foldout("OperatePanel", true)]
        public Slider slider;

        bool _Btn1Flag = false;
        Button _Btn1, _Jia, _Jian;
        Transform _Btn1Bg;
        MechanicalEfficiencyPulleyController _Character;

        public void DisableJia()
        {
            SetInteractable(_Jia, false);
        }

        public void DisableJian()
        {
            SetInteractable(_Jian, false);
        }

        public void EnableJia()
        {
            SetInteractable(_Jia, true);
        }

        public void EnableJian()
        {
            SetInteractable(_Jian, true);
        }

        /// <summary>
        /// Closed BG, slider at 0, _Jia enabled and _Jian disabled, matching the controller's
        /// starting count of 2.
        /// </summary>
        public override void InitPanel(params object[] objs)
        {
            DOKill(_Btn1Bg, false);
            _Btn1Flag = false;
            SetScale(_Btn1Bg, Vector3.zero);
            SetSlider(slider, 0);

            SetInteractable(_Jia, true);
            SetInteractable(_Jian, false);
            SetObjActive(_Btn1, true);
        }

        protected override void OnStart()
        {
            _Character = this.GetCharacterT<MechanicalEfficiencyPulleyController>(CharacterName.Character);

            _Btn1 = this.GetAssignChildT<Button>("Btn1");

            if(_Btn1)
            {
                _Btn1Bg = _Btn1.transform.GetAssignChild("BG");
                _Jian = _Btn1.transform.GetAssignChildT<Button>("CloseBtn");
                _Jia = _Btn1.transform.GetAssignChildT<Button>("OpenBtn");
            }


            AddBtnClickEvent(_Btn1, () =>
            {
                _Btn1Flag = !_Btn1Flag;

                // Killing the running tween lets a second click reverse mid-way. Opening restarts
                // from zero scale.
                DOKill(_Btn1Bg, false);

                if(_Btn1Flag)
                {
                    SetScale(_Btn1Bg, Vector3.zero);
                    DOScale(_Btn1Bg, 1f, 0.4f, 0f)?.SetEase(Ease.OutBack);
                }
                else
                {
                    DOScale(_Btn1Bg, 0f, 0.4f, 0f)?.SetEase(Ease.InBack);
                }

                SendBoolMsg(6073, _Btn1Flag);
            });

            AddBtnClickEvent(_Jia, () =>
            {
                // Before the count-change message goes out, the slider returns to 0 and
                // SwitchAppTxt(1) runs.
                SetSlider(slider, 0);
                SwitchAppTxt(1);
                SendMsg(6078);
            });

            AddBtnClickEvent(_Jian, () =>
            {
                SetSlider(slider, 0);
                SwitchAppTxt(1);
                SendMsg(6079);
            });

            // The drag hooks are added only when both the controller and the slider exist. Btn1 is
            // hidden while the slider is held and shown again on release.
            if(_Character && slider)
            {
                AddPointerDownEvent(slider.transform, (PointerEventData e) =>
                {
                    SetObjActive(_Btn1, false);
                    _Character.Down(e);
                });

                AddSliderChangedEvent(slider, _Character.Slider);
                AddPointerUpEvent(slider.transform, (PointerEventData e) =>
                {
                    SetObjActive(_Btn1, true);
                    _Character.Up(e);
                });
            }
            SetActive(false);
        }
    }
}
