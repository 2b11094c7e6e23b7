/*
 * Drives a control panel with three mutually exclusive toggle buttons, an open/close button pair
 * and a two-way L1/L2 choice, and reports each user action as a numbered message. OnStart looks up
 * the child controls by name and wires their click and slider handlers, then hides the panel.
 * InitPanel returns every control to its starting state, with no toggle expanded and L1 selected.
 * The three toggle flags are shared by all the toggle handlers, and each handler clears the other
 * two flags when it sets its own.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class GenerateHeatResistanceOperatePanel : PhysicsUIBase
    {
        [Foldout("OperatePanel", true)] public Slider    slider;
        public                                 Color     nColor;
        public                                 Color     rColor;
        public                                 Sprite    normal;
        public                                 Sprite    replace;
        /// <summary>
        /// True while the BG child of the matching button is expanded. Across the three flags, at
        /// most one is true at a time.
        /// </summary>
        private                                bool      _Btn1Flag;
        private                                bool      _Btn2Flag;
        private                                bool      _Btn3Flag;
        private                                Button    _Btn1;
        private                                Button    _Btn2;
        private                                Button    _Btn3;
        private                                Button    _OpenBtn;
        private                                Button    _CloseBtn;
        private                                Transform _Btn1Bg;
        private                                Transform _Btn2Bg;
        private                                Transform _Btn3Bg;
        private                                Button    _L1;
        private                                Button    _L2;
        private                                Image     _L1Img;
        private                                Image     _L2Img;
        private                                Text      _L1Txt;
        private                                Text      _L2Txt;

        /// <summary>
        /// Only Btn2 and Btn3 are shown again here, because the open and close handlers both hide
        /// them.
        /// </summary>
        public void Show()
        {
            SetObjActive(_Btn2, true);
            SetObjActive(_Btn3, true);
        }

        /// <summary>
        /// Every tween on the BG children is killed before their scale is set to zero, so an
        /// animation still running cannot grow a background again after the reset. The L1/L2 setup
        /// here matches the L1 click handler, so L1 starts as the chosen option.
        /// </summary>
        public override void InitPanel(params object[] objs)
        {
            _Btn1Flag = false;
            _Btn2Flag = false;
            _Btn3Flag = false;
            DOKill(_Btn1Bg);
            DOKill(_Btn2Bg);
            DOKill(_Btn3Bg);
            SetScale(_Btn1Bg, Vector3.zero);
            SetScale(_Btn2Bg, Vector3.zero);
            SetScale(_Btn3Bg, Vector3.zero);
            SetObjActive(_OpenBtn, true);
            SetObjActive(_CloseBtn, false);
            SetImg(_L1Img, replace);
            SetImg(_L2Img, normal);
            SetBtnAndTxtInteractable(_L1, rColor, _L1Txt, false);
            SetBtnAndTxtInteractable(_L2, nColor, _L2Txt, true);
            SetSlider(slider, 0);
            SetObjActive(_Btn1, true);
            SetObjActive(_Btn2, true);
            SetObjActive(_Btn3, true);
        }

        protected override void OnStart()
        {
            // The lookups of the other children are guarded by null checks on these three buttons,
            // so a missing button leaves its dependent fields null.
            _Btn1 = GetAssignChildT<Button>("Btn1", true);
            _Btn2 = GetAssignChildT<Button>("Btn2", true);
            _Btn3 = GetAssignChildT<Button>("xuan", true);

            if (_Btn1)
            {
                _Btn1Bg    = _Btn1.transform.GetAssignChild("BG");
                _CloseBtn  = _Btn1.transform.GetAssignChildT<Button>("CloseBtn", true);
                _OpenBtn   = _Btn1.transform.GetAssignChildT<Button>("OpenBtn",  true);
            }
            if (_Btn2)
            {
                _Btn2Bg = _Btn2.transform.GetAssignChild("BG");
            }
            if (_Btn3)
            {
                _Btn3Bg = _Btn3.transform.GetAssignChild("BG");
                _L1     = _Btn3.transform.GetAssignChildT<Button>("L1", true);
                _L2     = _Btn3.transform.GetAssignChildT<Button>("L2", true);
                _L1Img  = _Btn3.transform.GetAssignChildT<Image>("L1Img", true);
                _L2Img  = _Btn3.transform.GetAssignChildT<Image>("L2Img", true);
                _L1Txt  = _Btn3.transform.GetAssignChildT<Text>("L1Txt", true);
                _L2Txt  = _Btn3.transform.GetAssignChildT<Text>("L2Txt", true);
            }
            
            // Example: with Btn2 expanded, a click on Btn1 sets _Btn1Flag to true, scales _Btn1Bg
            // from zero up to 1 over 0.4 s, clears _Btn2Flag and shrinks _Btn2Bg to zero, then
            // sends 6073 with true. A second click shrinks _Btn1Bg and sends 6073 with false.
            AddBtnClickEvent(_Btn1, () =>
            {
                _Btn1Flag = !_Btn1Flag;
                // The running tween is killed before the new one starts, so fast repeated clicks
                // cannot leave two scale tweens fighting over the same transform.
                DOKill(_Btn1Bg);
                if (_Btn1Flag)
                {
                    // The scale is forced to zero first, so the grow tween always starts from
                    // zero, even if a shrink was cut off halfway.
                    SetScale(_Btn1Bg, Vector3.zero);
                    DOScale(_Btn1Bg, 1f, 0.4f)?.SetEase(Ease.OutBack);
                    if (_Btn2Flag)
                    {
                        _Btn2Flag = false;
                        DOKill(_Btn2Bg);
                        DOScale(_Btn2Bg, 0, 0.4f)?.SetEase(Ease.InBack);
                    }
                    if (_Btn3Flag)
                    {
                        _Btn3Flag = false;
                        DOKill(_Btn3Bg);
                        DOScale(_Btn3Bg, 0, 0.4f)?.SetEase(Ease.InBack);
                    }
                }
                else
                    DOScale(_Btn1Bg, 0, 0.4f)?.SetEase(Ease.InBack);
                // The message always carries the new flag value. Turning off a toggle that another
                // toggle pushed aside sends nothing.
                SendBoolMsg(6073, _Btn1Flag);
            });
            // Same logic as the Btn1 handler, with Btn2 as the one that expands.
            AddBtnClickEvent(_Btn2, () =>
            {
                _Btn2Flag = !_Btn2Flag;
                DOKill(_Btn2Bg);
                if (_Btn2Flag)
                {
                    SetScale(_Btn2Bg, Vector3.zero);
                    DOScale(_Btn2Bg, 1f, 0.4f)?.SetEase(Ease.OutBack);
                    if (_Btn1Flag)
                    {
                        _Btn1Flag = false;
                        DOKill(_Btn1Bg);
                        DOScale(_Btn1Bg, 0, 0.4f)?.SetEase(Ease.InBack);
                    }
                    if (_Btn3Flag)
                    {
                        _Btn3Flag = false;
                        DOKill(_Btn3Bg);
                        DOScale(_Btn3Bg, 0, 0.4f)?.SetEase(Ease.InBack);
                    }
                }
                else
                    DOScale(_Btn2Bg, 0, 0.4f)?.SetEase(Ease.InBack);
                SendBoolMsg(6074, _Btn2Flag);
            });
            // Same logic again, for the button found under the child name "xuan".
            AddBtnClickEvent(_Btn3, () =>
            {
                _Btn3Flag = !_Btn3Flag;
                DOKill(_Btn3Bg);
                if (_Btn3Flag)
                {
                    SetScale(_Btn3Bg, Vector3.zero);
                    DOScale(_Btn3Bg, 1f, 0.4f)?.SetEase(Ease.OutBack);
                    if (_Btn1Flag)
                    {
                        _Btn1Flag = false;
                        DOKill(_Btn1Bg);
                        DOScale(_Btn1Bg, 0, 0.4f)?.SetEase(Ease.InBack);
                    }
                    if (_Btn2Flag)
                    {
                        _Btn2Flag = false;
                        DOKill(_Btn2Bg);
                        DOScale(_Btn2Bg, 0, 0.4f)?.SetEase(Ease.InBack);
                    }
                }
                else
                    DOScale(_Btn3Bg, 0, 0.4f)?.SetEase(Ease.InBack);
                SendBoolMsg(6075, _Btn3Flag);
            });
            // Opening swaps which of the open and close buttons is visible and hides Btn2 and
            // Btn3. Their flags and backgrounds are left as they are.
            AddBtnClickEvent(_OpenBtn, () =>
            {
                SetObjActive(_CloseBtn, true);
                SetObjActive(_OpenBtn,  false);
                SetObjActive(_Btn2,     false);
                SetObjActive(_Btn3,     false);
                SendMsg(6071);
            });
            // Closing also keeps Btn2 and Btn3 hidden. Only Show or InitPanel makes them visible
            // again.
            AddBtnClickEvent(_CloseBtn, () =>
            {
                SetObjActive(_OpenBtn,  true);
                SetObjActive(_CloseBtn, false);
                SetObjActive(_Btn2,     false);
                SetObjActive(_Btn3,     false);
                SendMsg(6072);
            });
            // Every change of the slider value is passed on in the message as it is.
            AddSliderChangedEvent(slider, f =>
            {
                SendFloatMsg(6080, f);
            });
            // L1 and L2 behave as a pair of radio buttons. The chosen one gets the replace sprite
            // and rColor and is made non-interactable, so choosing it again is impossible until
            // the other is chosen.
            AddBtnClickEvent(_L1, () =>
            {
                SetImg(_L1Img, replace);
                SetImg(_L2Img, normal);
                SetBtnAndTxtInteractable(_L1, rColor, _L1Txt, false);
                SetBtnAndTxtInteractable(_L2, nColor, _L2Txt, true);
                SendMsg(6078);
            });
            AddBtnClickEvent(_L2, () =>
            {
                SetImg(_L2Img, replace);
                SetImg(_L1Img, normal);
                SetBtnAndTxtInteractable(_L1, nColor, _L1Txt, true);
                SetBtnAndTxtInteractable(_L2, rColor, _L2Txt, false);
                SendMsg(6079);
            });
            // The panel hides itself only after all handlers are wired, so it starts hidden until
            // something activates it.
            SetActive(false);
        }
    }
}
