/*
 * Runs a control panel with four top-level buttons, a slider, and three sub-buttons nested under
 * the second button. OnStart finds every child by name, wires all the handlers, then hides the
 * panel. InitPanel and R restore the start state: both toggles off, both backgrounds collapsed,
 * the slider at 0 and sub-button 3 selected. Choosing a sub-button, or pressing the third or
 * fourth button, hides all four top-level buttons until Show or R brings them back.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class LiquidInsidePressureOperatePanel : PhysicsUIBase
    {
        /// <summary>
        /// 启停按钮开关
        /// </summary>
        private bool _Btn1Flag;

        /// <summary>
        /// Same role as _Btn1Flag but for _Btn2: false means _Btn2Bg is collapsed to scale zero,
        /// and each click flips it before choosing which scale tween to run.
        /// </summary>
        private bool _Btn2Flag;

        /// <summary>
        /// 启停按钮
        /// </summary>
        private Button _Btn1;

        /// <summary>
        /// 单气尿按钮
        /// </summary>
        private Button _Btn2;

        /// <summary>
        /// 生理盐水按钮
        /// </summary>
        private Button _Btn3;

        /// <summary>
        /// 气尿按钮
        /// </summary>
        private Button _Btn4;

        /// <summary>
        /// 单气尿按钮中的气按钮
        /// </summary>
        private Button _Btn2_Btn1;

        /// <summary>
        /// 单气尿按钮中的尿按钮
        /// </summary>
        private Button _Btn2_Btn2;

        /// <summary>
        /// 单气尿按钮中的盐水按钮
        /// </summary>
        private Button _Btn2_Btn3;

        /// <summary>
        /// 滑动条
        /// </summary>
        private Slider _Slider;

        /// <summary>
        /// 启停按钮背景
        /// </summary>
        private Transform _Btn1Bg;

        /// <summary>
        /// 单气尿按钮背景
        /// </summary>
        private Transform _Btn2Bg;


        /// <summary>
        /// 重置
        /// </summary>
        public void R(bool isShui = true)
        {
            // Running scale tweens are killed first so an unfinished open or close cannot keep
            // writing scale after it is forced to zero below.
            DOKill(_Btn1Bg);
            DOKill(_Btn2Bg);
            _Btn1Flag = false;
            _Btn2Flag = false;
            SetScale(_Btn1Bg, Vector3.zero);
            SetScale(_Btn2Bg, Vector3.zero);
            SetSlider(_Slider, 0);
            // Sub-button 3 starts selected: yellow and not interactable. The other two get colour
            // (2,253,252) out of 255 and stay clickable. Every sub-button handler below keeps
            // exactly one sub-button in the selected state.
            SetBtnAndTxtInteractable(_Btn2_Btn3, Color.yellow, null, false);
            SetBtnAndTxtInteractable(_Btn2_Btn2, new Color(2 / 255f, 253 / 255f, 252 / 255f), null, true);
            SetBtnAndTxtInteractable(_Btn2_Btn1, new Color(2 / 255f, 253 / 255f, 252 / 255f), null, true);

            Show(isShui);
        }

        public void Show(bool isShui = true)
        {
            // When isShui is true, the fourth button is shown and the third hidden; when false,
            // the reverse. Either way, exactly one of the two is visible after each call.
            if (isShui)
            {
                SetObjActive(_Btn3, false);
                SetObjActive(_Btn4, true);
            }
            else
            {
                SetObjActive(_Btn3, true);
                SetObjActive(_Btn4, false);
            }

            SetObjActive(_Btn1, true);
            SetObjActive(_Btn2, true);
        }

        /// <summary>
        /// Same reset as R with isShui fixed to true, written inline rather than calling R, so a
        /// change to one must be copied to the other.
        /// </summary>
        public override void InitPanel(params object[] objs)
        {
            DOKill(_Btn1Bg);
            DOKill(_Btn2Bg);
            _Btn1Flag = false;
            _Btn2Flag = false;
            SetScale(_Btn1Bg, Vector3.zero);
            SetScale(_Btn2Bg, Vector3.zero);
            SetSlider(_Slider, 0);
            SetBtnAndTxtInteractable(_Btn2_Btn3, Color.yellow, null, false);
            SetBtnAndTxtInteractable(_Btn2_Btn2, new Color(2 / 255f, 253 / 255f, 252 / 255f), null, true);
            SetBtnAndTxtInteractable(_Btn2_Btn1, new Color(2 / 255f, 253 / 255f, 252 / 255f), null, true);

            SetObjActive(_Btn3, false);
            SetObjActive(_Btn4, true);
            SetObjActive(_Btn1, true);
            SetObjActive(_Btn2, true);
        }

        protected override void OnStart()
        {
            _Btn1 = this.GetAssignChildT<Button>("Btn1");
            _Btn2 = this.GetAssignChildT<Button>("Btn2");
            _Btn3 = this.GetAssignChildT<Button>("Btn3");
            _Btn4 = this.GetAssignChildT<Button>("Btn4");
            // The background and slider are looked up under _Btn1, and the background and
            // sub-buttons under _Btn2, so a missing top-level button leaves its children null.
            if (_Btn1)
            {
                _Btn1Bg = _Btn1.transform.GetAssignChild("BG");
                _Slider = _Btn1.transform.GetAssignChildT<Slider>("Slider");
            }

            if (_Btn2)
            {
                _Btn2Bg = _Btn2.transform.GetAssignChild("BG");
                _Btn2_Btn1 = _Btn2.transform.GetAssignChildT<Button>("Btn1");
                _Btn2_Btn2 = _Btn2.transform.GetAssignChildT<Button>("Btn2");
                _Btn2_Btn3 = _Btn2.transform.GetAssignChildT<Button>("Btn3");
            }

            // Each click flips _Btn1Flag and tweens _Btn1Bg toward the new state over 0.4 seconds.
            // DOKill first stops any unfinished tween, so fast repeated clicks reverse cleanly
            // instead of stacking.
            AddBtnClickEvent(_Btn1, () =>
            {
                _Btn1Flag = !_Btn1Flag;
                DOKill(_Btn1Bg);
                if (_Btn1Flag)
                {
                    // Opening restarts from scale zero so the OutBack overshoot always grows from
                    // nothing. Closing tweens down from whatever scale is current.
                    SetScale(_Btn1Bg, Vector3.zero);
                    var tweener = DOScale(_Btn1Bg, 1f, 0.4f);
                    // The null-conditional skips easing when DOScale returns no tweener.
                    tweener?.SetEase(Ease.OutBack);
                }
                else
                {
                    var tweener = DOScale(_Btn1Bg, 0, 0.4f);
                    tweener?.SetEase(Ease.InBack);
                }
            });
            AddBtnClickEvent(_Btn2, () =>
            {
                _Btn2Flag = !_Btn2Flag;
                DOKill(_Btn2Bg);
                if (_Btn2Flag)
                {
                    SetScale(_Btn2Bg, Vector3.zero);
                    var tweener = DOScale(_Btn2Bg, 1f, 0.4f);
                    tweener?.SetEase(Ease.OutBack);
                }
                else
                {
                    var tweener = DOScale(_Btn2Bg, 0, 0.4f);
                    tweener?.SetEase(Ease.InBack);
                }
            });
            // Either the third or fourth button hides all four top-level buttons and sends its own
            // message: 6080 here, 6081 for the fourth.
            AddBtnClickEvent(_Btn3, () =>
            {
                SetObjActive(_Btn4, false);
                SetObjActive(_Btn3, false);
                SetObjActive(_Btn2, false);
                SetObjActive(_Btn1, false);
                SendMsg(6080);
            });
            AddBtnClickEvent(_Btn4, () =>
            {
                SetObjActive(_Btn4, false);
                SetObjActive(_Btn3, false);
                SetObjActive(_Btn2, false);
                SetObjActive(_Btn1, false);
                SendMsg(6081);
            });
            // A sub-button click hides the top-level buttons, marks itself selected (yellow, not
            // clickable) and returns the other two to the normal colour and clickable state.
            AddBtnClickEvent(_Btn2_Btn1, () =>
            {
                SetObjActive(_Btn4, false);
                SetObjActive(_Btn3, false);
                SetObjActive(_Btn2, false);
                SetObjActive(_Btn1, false);
                SetBtnAndTxtInteractable(_Btn2_Btn1, Color.yellow, null, false);
                SetBtnAndTxtInteractable(_Btn2_Btn2, new Color(2 / 255f, 253 / 255f, 252 / 255f), null, true);
                SetBtnAndTxtInteractable(_Btn2_Btn3, new Color(2 / 255f, 253 / 255f, 252 / 255f), null, true);
            });
            AddBtnClickEvent(_Btn2_Btn2, () =>
            {
                SetObjActive(_Btn4, false);
                SetObjActive(_Btn3, false);
                SetObjActive(_Btn2, false);
                SetObjActive(_Btn1, false);
                SetBtnAndTxtInteractable(_Btn2_Btn1, new Color(2 / 255f, 253 / 255f, 252 / 255f), null, true);
                SetBtnAndTxtInteractable(_Btn2_Btn2, Color.yellow, null, false);
                SetBtnAndTxtInteractable(_Btn2_Btn3, new Color(2 / 255f, 253 / 255f, 252 / 255f), null, true);
            });
            AddBtnClickEvent(_Btn2_Btn3, () =>
            {
                SetObjActive(_Btn4, false);
                SetObjActive(_Btn3, false);
                SetObjActive(_Btn2, false);
                SetObjActive(_Btn1, false);
                SetBtnAndTxtInteractable(_Btn2_Btn1, new Color(2 / 255f, 253 / 255f, 252 / 255f), null, true);
                SetBtnAndTxtInteractable(_Btn2_Btn2, new Color(2 / 255f, 253 / 255f, 252 / 255f), null, true);
                SetBtnAndTxtInteractable(_Btn2_Btn3, Color.yellow, null, false);
            });
            // Every slider change is forwarded as float message 6078 carrying the new value.
            AddSliderChangedEvent(_Slider, f => { SendFloatMsg(6078, f); });
            SetActive(false);
        }
    }
}
