/*
 * Drives a pulley panel made of a "xuan" toggle button whose BG child grows and shrinks with a
 * scale tween, two mutually exclusive L1/L2 option buttons, and the dong and ding sliders. OnStart
 * looks up the child widgets and wires every handler, then hides the sliders and the panel.
 * InitPanel later resets the three flags, icons, sliders and tween to that starting look. Button
 * clicks send bool messages. Slider press, drag and release are forwarded to the controller, while
 * the panel hides or shows _Btn1 around each drag.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DRASALOR.Core;

namespace DRASALOR.App
{
    public class CharacteristicsOfPulleyOperatePanel : PhysicsUIBase {
        [Foldout("OperatePanel", true)] public Sprite normal;  // 正常的icon
        public             Sprite replace;       // 换头的icon
        public             Slider dong;
        public             Slider ding;

        /// <summary>
        /// True while BG is expanded. Each _Btn1 click flips it, and pressing either slider clears
        /// it.
        /// </summary>
        private bool _Btn1Flag;
        /// <summary>
        /// At most one of _IsL1 and _IsL2 is true, because each L button clears the other's flag.
        /// </summary>
        private bool _IsL1;
        private bool _IsL2;
        private Button _Btn1;
        private Button _L1;
        private Button _L2;
        private Image _L1Img;
        private Image _L2Img;
        private Text _L1Txt;
        private Text _L2Txt;
        private Transform _Btn1Bg;
        private CharacteristicsOfPulleyController _Character;

        /// <summary> 展开动滑轮 </summary>
        public void ShowDong() {
            SetObjActive(dong, true);
        }

        /// <summary>  展开定滑轮 </summary>
        public void ShowDing() {
            SetObjActive(ding, true);
        }
        
        public void Show() {
            SetObjActive(_Btn1, true);
        }

        /// <summary> 初始化(UI中需要需求)</summary>
        /// <param name="objs"></param>
        public override void InitPanel(params object[] objs) {
            // The running tween is killed first so that an unfinished scale tween cannot overwrite
            // the zero scale set below.
            DOKill(_Btn1Bg);
            _IsL1 = false;
            _IsL2 = false;
            _Btn1Flag = false;
            SetScale(_Btn1Bg, Vector3.zero);
            SetImg(_L1Img, normal);
            SetImg(_L2Img, normal);
            SetSlider(dong, 0f);
            SetSlider(ding, 0f);
            SetObjActive(dong, false);
            SetObjActive(ding, false);
            SetObjActive(_Btn1, true);
        }

        protected override void OnStart() {
            _Character = GetCharacterT<CharacteristicsOfPulleyController>(CharacterName.Character);
            _Btn1      = GetAssignChildT<Button>("xuan");
            // The children are looked up only when "xuan" exists; otherwise the L fields and BG
            // stay null.
            if (_Btn1) {
                _Btn1Bg  = _Btn1.transform.GetAssignChild("BG");
                _L1      = _Btn1.transform.GetAssignChildT<Button>("L1");
                _L2      = _Btn1.transform.GetAssignChildT<Button>("L2");
                _L1Img   = _Btn1.transform.GetAssignChildT<Image>("L1Img");
                _L2Img   = _Btn1.transform.GetAssignChildT<Image>("L2Img");
                _L1Txt      = _Btn1.transform.GetAssignChildT<Text>("L1Txt");
                _L2Txt      = _Btn1.transform.GetAssignChildT<Text>("L2Txt");
                SetText(_L1Txt, PhysicsTextData.Instance.OtherTxtArr[0]);
                SetText(_L2Txt, PhysicsTextData.Instance.OtherTxtArr[1]);
            }
            AddBtnClickEvent(_Btn1, () => {
                // Example: the first click flips false to true and scales BG from 0 to 1 over 0.4
                // s with OutBack overshoot. The next click shrinks it back to 0 with InBack.
                _Btn1Flag = !_Btn1Flag;
                DOKill(_Btn1Bg);
                if (_Btn1Flag) {
                    SetScale(_Btn1Bg, Vector3.zero);
                    DOScale(_Btn1Bg, 1f, 0.4f)?.SetEase(Ease.OutBack);
                }
                else {
                    DOScale(_Btn1Bg, 0f, 0.4f)?.SetEase(Ease.InBack);
                }

                // Every click sends the new expanded state, true or false.
                SendBoolMsg(6073, _Btn1Flag);
            });
            AddBtnClickEvent(_L1, () => {
                // Example: with L2 on, clicking L1 gives _IsL1 true and _IsL2 false, so the icons
                // become replace and normal.
                _IsL1 = !_IsL1;
                _IsL2 = false;
                if (_IsL1) {
                    SetImg(_L1Img, replace);
                    SetImg(_L2Img, normal);
                }
                else {
                    SetImg(_L1Img, normal);
                    SetImg(_L2Img, normal);
                }

                // Any L choice returns both sliders to 0 and hides them along with _Btn1.
                // ShowDong, ShowDing and Show bring them back.
                SetSlider(dong, 0f);
                SetSlider(ding, 0f);
                SetObjActive(dong, false);
                SetObjActive(ding, false);
                SendBoolMsg(6078, _IsL1);
                SetObjActive(_Btn1, false);
            });
            AddBtnClickEvent(_L2, () => {
                _IsL2 = !_IsL2;
                _IsL1 = false;
                if (_IsL2) {
                    SetImg(_L1Img, normal);
                    SetImg(_L2Img, replace);
                }
                else {
                    SetImg(_L2Img, normal);
                    SetImg(_L1Img, normal);
                }
                SetSlider(dong, 0f);
                SetSlider(ding, 0f);
                SetObjActive(dong, false);
                SetObjActive(ding, false);
                SendBoolMsg(6079, _IsL2);
                SetObjActive(_Btn1, false);
            });
            // Slider handlers are registered only when the controller and both sliders exist,
            // since they call the controller directly.
            if (_Character&&ding&&dong) {
                AddPointerDownEvent(ding.transform, (e) => {
                    // Pressing a slider collapses an open BG. Here the flag is cleared without
                    // sending message 6073.
                    if (_Btn1Flag) {
                        _Btn1Flag = false;
                        DOKill(_Btn1Bg);
                        DOScale(_Btn1Bg, 0f, 0.4f)?.SetEase(Ease.InBack);
                    }
                    _Character.DingDown(e);
                    SetObjActive(_Btn1, false);
                });
                // Value changes go straight to the controller with no panel-side state.
                AddSliderChangedEvent(ding, _Character.DingSlider);
                AddPointerUpEvent(ding.transform, (e) => {
                    // On release, _Btn1 is shown again after being hidden on press.
                    _Character.DingUp(e);
                    SetObjActive(_Btn1, true);
                }); 
                AddPointerDownEvent(dong.transform, (e) => {
                    if (_Btn1Flag) {
                        _Btn1Flag = false;
                        DOKill(_Btn1Bg);
                        DOScale(_Btn1Bg, 0f, 0.4f)?.SetEase(Ease.InBack);
                    }
                    _Character.DongDown(e);
                    SetObjActive(_Btn1, false);
                });
                AddSliderChangedEvent(dong, _Character.DongSlider);
                AddPointerUpEvent(dong.transform, (e) => {
                    _Character.DongUp(e);
                    SetObjActive(_Btn1, true);
                });
            }
            SetObjActive(dong, false);
            SetObjActive(ding, false);
            // The panel starts hidden, with both sliders already inactive.
            SetActive(false);
        }
    }
}
