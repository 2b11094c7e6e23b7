/*
 * Runs a panel of three toggle buttons whose BG children pop in and out with scale tweens. It also
 * has an open/close pair, a slider, and two choice buttons, L1 and L2. OnStart finds the child
 * controls by name and wires each click, slider-change and pointer-up handler to a SendMsg or
 * SendFloatMsg call with a fixed number, then hides the panel. InitPanel restores the starting
 * visibility, sprites, colours and slider value. The three flags form a group in which at most one
 * BG is expanded: opening one collapses any other that is open.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DRASALOR.Core;

namespace DRASALOR.App
{
    /// <summary>
    /// 电流的功的操作面板
    /// </summary>
    public class CurrentWorkOperatePanel : PhysicsUIBase
    {
        [Foldout("OperatePanel", true)]
        public Slider slider;
        /// <summary>
        /// nColor and normal style whichever of L1/L2 can still be clicked, while rColor and
        /// replace style the one already chosen and disabled.
        /// </summary>
        public Color nColor;
        public Color rColor;
        public Sprite normal;
        public Sprite replace;

        /// <summary>
        /// Open state of each button's BG. The click handlers and InitPanel keep at most one of
        /// these true.
        /// </summary>
        private bool _Btn1Flag = false;
        private bool _Btn2Flag = false;
        private bool _Btn3Flag = false;

        private Button _Btn1, _Btn2, _Btn3, _OpenBtn, _CloseBtn;
        private Transform _Btn1Bg, _Btn2Bg, _Btn3Bg;

        private Button _L1,_L2;
        private Image _L1Img, _L2Img;
        private Text _L1Txt, _L2Txt;

        //重写方法
        public override void InitPanel(params object[] objs)
        {
            // Flags are cleared first, so the next click on any button opens its BG instead of
            // closing it.
            _Btn1Flag = false;
            _Btn2Flag = false;
            _Btn3Flag = false;

            // Running tweens are killed before the zero scale is set; a tween still in flight
            // would otherwise keep overwriting it.
            DOKill(_Btn1Bg);
            DOKill(_Btn2Bg);
            DOKill(_Btn3Bg);

            SetScale(_Btn1Bg, Vector3.zero);
            SetScale(_Btn2Bg, Vector3.zero);
            SetScale(_Btn3Bg, Vector3.zero);

            SetObjActive(_OpenBtn, true);
            SetObjActive(_CloseBtn, false);

            // L1 starts as the chosen option (replace sprite, rColor, not interactable) and L2
            // stays clickable. This is the same state the L1 handler produces, but without sending
            // its message.
            SetImg(_L1Img, replace);
            SetImg(_L2Img, normal);
            SetBtnAndTxtInteractable(_L1, rColor, _L1Txt, false);
            SetBtnAndTxtInteractable(_L2, nColor, _L2Txt, true);

            SetSlider(slider, 0);

            // Btn2 starts hidden while Btn1 and Btn3 are shown.
            SetObjActive(_Btn1, true);
            SetObjActive(_Btn2, false);
            SetObjActive(_Btn3, true);
        }
        protected override void OnStart()
        {
            _Btn1 = GetAssignChildT<Button>("Btn1", true);
            _Btn2 = GetAssignChildT<Button>("Btn2", true);
            _Btn3 = GetAssignChildT<Button>("xuan", true);

            // The nested lookups run only when the parent button was found, because each is
            // searched under that button's transform.
            if (_Btn1)
            {
                _Btn1Bg = _Btn1.transform.GetAssignChild("BG");
                _CloseBtn = _Btn1.transform.GetAssignChildT<Button>("CloseBtn", true);
                _OpenBtn = _Btn1.transform.GetAssignChildT<Button>("OpenBtn", true);
            }

            if (_Btn2)
            {
                _Btn2Bg = _Btn2.transform.GetAssignChild("BG");
            }

            if (_Btn3)
            {
                _Btn3Bg = _Btn3.transform.GetAssignChild("BG");
                // L1, L2 and their image and text are all looked up under _Btn3, which is bound to
                // the child named "xuan".
                _L1 = _Btn3.transform.GetAssignChildT<Button>("L1", true);
                _L2 = _Btn3.transform.GetAssignChildT<Button>("L2", true);
                _L1Img = _Btn3.transform.GetAssignChildT<Image>("L1Img", true);
                _L2Img = _Btn3.transform.GetAssignChildT<Image>("L2Img", true);
                _L1Txt = _Btn3.transform.GetAssignChildT<Text>("L1Txt", true);
                _L2Txt = _Btn3.transform.GetAssignChildT<Text>("L2Txt", true);
            }

            // Toggle pattern shared by all three buttons: flip the flag, kill the BG tween, then
            // either grow this BG or shrink it. Example: Btn2 open, Btn1 clicked gives _Btn1Flag
            // true and _Btn2Flag false, with BG1 growing while BG2 shrinks over the same 0.4.
            AddBtnClickEvent(_Btn1, () =>
            {
                _Btn1Flag = !_Btn1Flag;
                DOKill(_Btn1Bg);
                if (_Btn1Flag)
                {
                    // Scale is reset to zero so the OutBack pop-in always starts from nothing,
                    // even if a shrink was cut off halfway.
                    SetScale(_Btn1Bg, Vector3.zero);
                    // The ?. sets the ease only when DOScale returns a tween.
                    DOScale(_Btn1Bg, 1, 0.4f, 0)?.SetEase(Ease.OutBack);
                    if (_Btn2Flag)
                    {
                        _Btn2Flag = false;
                        DOKill(_Btn2Bg);
                        DOScale(_Btn2Bg, 0, 0.4f, 0)?.SetEase(Ease.InBack);
                    }
                    if (_Btn3Flag)
                    {
                        _Btn3Flag = false;
                        DOKill(_Btn3Bg);
                        DOScale(_Btn3Bg, 0, 0.4f, 0)?.SetEase(Ease.InBack);
                    }
                }
                else
                {
                    DOScale(_Btn1Bg, 0, 0.4f, 0)?.SetEase(Ease.InBack);
                }
            });

            // Same toggle as Btn1, with Btn1 and Btn3 as the ones to collapse.
            AddBtnClickEvent(_Btn2, () =>
            {
                _Btn2Flag = !_Btn2Flag;
                DOKill(_Btn2Bg);
                if (_Btn2Flag)
                {
                    SetScale(_Btn2Bg, Vector3.zero);
                    DOScale(_Btn2Bg, 1, 0.4f, 0)?.SetEase(Ease.OutBack);
                    if (_Btn1Flag)
                    {
                        _Btn1Flag = false;
                        DOKill(_Btn1Bg);
                        DOScale(_Btn1Bg, 0, 0.4f, 0)?.SetEase(Ease.InBack);
                    }
                    if (_Btn3Flag)
                    {
                        _Btn3Flag = false;
                        DOKill(_Btn3Bg);
                        DOScale(_Btn3Bg, 0, 0.4f, 0)?.SetEase(Ease.InBack);
                    }
                }
                else
                {
                    DOScale(_Btn2Bg, 0, 0.4f, 0)?.SetEase(Ease.InBack);
                }
            });

            // Same toggle as Btn1, with Btn1 and Btn2 as the ones to collapse.
            AddBtnClickEvent(_Btn3, () =>
            {
                _Btn3Flag = !_Btn3Flag;
                DOKill(_Btn3Bg);
                if (_Btn3Flag)
                {
                    SetScale(_Btn3Bg, Vector3.zero);
                    DOScale(_Btn3Bg, 1, 0.4f, 0)?.SetEase(Ease.OutBack);
                    if (_Btn1Flag)
                    {
                        _Btn1Flag = false;
                        DOKill(_Btn1Bg);
                        DOScale(_Btn1Bg, 0, 0.4f, 0)?.SetEase(Ease.InBack);
                    }
                    if (_Btn2Flag)
                    {
                        _Btn2Flag = false;
                        DOKill(_Btn2Bg);
                        DOScale(_Btn2Bg, 0, 0.4f, 0)?.SetEase(Ease.InBack);
                    }
                }
                else
                {
                    DOScale(_Btn3Bg, 0, 0.4f, 0)?.SetEase(Ease.InBack);
                }
            });

            // Open and Close swap which of the pair is visible, and both hide Btn2 and Btn3 before
            // sending their message.
            AddBtnClickEvent(_OpenBtn, () =>
            {
                SetObjActive(_CloseBtn, true);
                SetObjActive(_OpenBtn, false);
                SetObjActive(_Btn2, false);
                SetObjActive(_Btn3, false);
                SendMsg(6071);
            });

            AddBtnClickEvent(_CloseBtn, () =>
            {
                SetObjActive(_OpenBtn, true);
                SetObjActive(_CloseBtn, false);
                SetObjActive(_Btn2, false);
                SetObjActive(_Btn3, false);
                SendMsg(6072);
            });

            // Each slider change is forwarded with its current value f.
            AddSliderChangedEvent(slider, (float f) =>
            {
                SendFloatMsg(6080, f);
            });

            AddPointerUpEvent(slider.transform,(PointerEventData e)=>
            {
                // The message goes out on release only when the slider has reached 1 or more;
                // releasing below 1 sends nothing.
                if(slider.value >= 1)
                {
                    SendMsg(6082);
                }

            });

            // Choosing L1 or L2 hides Btn1 and Btn2 and swaps sprites and colours. The chosen
            // button is made non-interactable, so it cannot send its message twice in a row; only
            // the other choice stays clickable.
            AddBtnClickEvent(_L1, () =>
            {
                SetObjActive(_Btn1, false);
                SetObjActive(_Btn2, false);
                SetImg(_L1Img, replace);
                SetImg(_L2Img, normal);
                SetBtnAndTxtInteractable(_L1, rColor, _L1Txt, false);
                SetBtnAndTxtInteractable(_L2, nColor, _L2Txt, true);
                SendMsg(6078);
            });

            AddBtnClickEvent(_L2, () =>
            {
                SetObjActive(_Btn1, false);
                SetObjActive(_Btn2, false);
                SetImg(_L2Img, replace);
                SetImg(_L1Img, normal);
                SetBtnAndTxtInteractable(_L1, nColor, _L1Txt, true);
                SetBtnAndTxtInteractable(_L2, rColor, _L2Txt, false);
                SendMsg(6079);
            });

            SetActive(false);
        }

        /// <summary>
        /// 显示操作面板按钮1
        /// </summary>
        /// <param name="isShow"></param>
        public void Show1(bool isShow = true) 
        {
            SetObjActive(_Btn1, isShow);
        }

        /// <summary>
        /// 显示操作面板按钮2
        /// </summary>
        /// <param name="isShow"></param>
        public void Show2(bool isShow = true)
        {
            SetObjActive(_Btn2, isShow);
        }

        /// <summary>
        /// 显示操作面板按钮3
        /// </summary>
        /// <param name="isShow"></param>
        public void Show3(bool isShow = true)
        {
            // The slider goes back to 0 whenever Btn3 is shown or hidden through this method.
            SetSlider(slider, 0);
            SetObjActive(_Btn3, isShow);
        }
    }
}
