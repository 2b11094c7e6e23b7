/*
 * Operate panel for the app mode of the experiment. Btn1 and Btn2 are exclusive toggles that grow
 * or shrink their BG and send their state as bool messages. Btn1 holds the Open/Close pair and
 * Btn2 holds the power switch. Pressing Switch hides Btn1, and Open or Close hides Btn2. They come
 * back only when messages 3028 and 3027 arrive from the controller's anim-end callbacks. Open also
 * compares the current power state with the one at the previous open to choose the text and the
 * int it sends.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App {
    public class OsterExperimentsOperatePanel : PhysicsUIBase {
        /// <summary>
        /// 3027 and 3028 are received; the 60xx ids are only sent from this panel.
        /// </summary>
        private const ushort OsterExperimentsCloseAnimEnd = 3027;

        private const ushort OsterExperimentsCZanimEnd = 3028;

        private const ushort OsterExperimentsSwitch = 6069;

        private const ushort OsterExperimentsOpenAnim = 6071;

        private const ushort OsterExperimentsCloseAnim = 6072;

        private const ushort OsterExperimentsBtn1 = 6073;

        private const ushort OsterExperimentsBtn2 = 6074;

        private const ushort OsterExperimentsChangeTxt = 6082;

        /// <summary>
        /// Horizontal offset of the left/right markers; their signs swap with `_IsPower`. With the
        /// default 40, power on puts left at -40 and right at 40.
        /// </summary>
        [Foldout("OperatePanel Params", true)]
        public float posX = 40f;

        private Button _Btn1;

        private Button _Btn2;

        private Button _SwitchBtn;

        private Button _OpenBtn;

        private Button _CloseBtn;

        private RectTransform _Left;

        private RectTransform _Right;

        private Transform _Btn1Bg;

        private Transform _Btn2Bg;

        /// <summary>
        /// Power state recorded at the most recent Open press, compared on the next one.
        /// </summary>
        private bool _IsChange;

        private bool _Btn1Flag;

        private bool _Btn2Flag;

        /// <summary>
        /// True until the first Open after `InitPanel`; that first open has no earlier state to
        /// compare against.
        /// </summary>
        private bool _IsFirst = true;

        private bool _IsPower = true;

        /// <summary>
        /// Kills BG tweens before zeroing their scale so a running tween cannot regrow them. It
        /// then restores the power-on layout with Open visible and Close hidden.
        /// </summary>
        public override void InitPanel(params object[] objs) {
            DOKill(_Btn1Bg);
            DOKill(_Btn2Bg);
            _IsChange = false;
            _IsFirst = true;        
            _IsPower = true;
            _Btn1Flag = false;
            _Btn2Flag = false;
            SetScale(_Btn1Bg, Vector3.zero);
            SetScale(_Btn2Bg, Vector3.zero);
            SetObjActive(_OpenBtn, true);
            SetObjActive(_CloseBtn, false);
            if (_Left) {
                _Left.anchoredPosition = new Vector2(-posX, 0);
            }
            if (_Right) {
                _Right.anchoredPosition = new Vector2(posX, 0);
            }
            SetObjActive(_Btn1, true);
            SetObjActive(_Btn2, true);
        }

        /// <summary>
        /// Registers only the two anim-end ids, so `ProcessEvent` handles nothing else.
        /// </summary>
        protected override void OnAwake() {
            BindAndRegist(new ushort[] {
                OsterExperimentsCZanimEnd,
                OsterExperimentsCloseAnimEnd
            });
        }

        /// <summary>
        /// Re-shows the button that was hidden while its animation ran: Btn2 after "close" ends,
        /// Btn1 after "zhen"/"fu" ends.
        /// </summary>
        public override void ProcessEvent(MsgBase msg) {
            switch (msg.MsgId) {
                case OsterExperimentsCloseAnimEnd:
                    SetObjActive(_Btn2, true);
                    break;
                case OsterExperimentsCZanimEnd:
                    SetObjActive(_Btn1, true);
                    break;
            }
        }

        protected override void OnStart() {
            _Btn1 = this.GetAssignChildT<Button>("Btn1");
            _Btn2 = this.GetAssignChildT<Button>("Btn2");
            if (_Btn1) {
                _Btn1Bg = _Btn1.transform.GetAssignChild("BG");
                _CloseBtn = _Btn1.transform.GetAssignChildT<Button>("CloseBtn");
                _OpenBtn = _Btn1.transform.GetAssignChildT<Button>("OpenBtn");
            }

            if (_Btn2) {
                _Btn2Bg = _Btn2.transform.GetAssignChild("BG");
                _SwitchBtn = _Btn2.transform.GetAssignChildT<Button>("SwitchBtn");
                _Left = _Btn2.transform.GetAssignChildT<RectTransform>("left");
                _Right = _Btn2.transform.GetAssignChildT<RectTransform>("right");
            }

            // Selecting Btn1 collapses Btn2 if it was selected, so at most one BG is expanded.
            // Only Btn1's own state is sent.
            AddBtnClickEvent(_Btn1, () => {
                _Btn1Flag = !_Btn1Flag;
                DOKill(_Btn1Bg);
                if (_Btn1Flag) {
                    SetScale(_Btn1Bg, Vector3.zero);
                    DOScale(_Btn1Bg, 1, 0.4f, 0)?.SetEase(Ease.OutBack);

                    if (_Btn2Flag) {
                        _Btn2Flag = false;
                        DOKill(_Btn2Bg);
                        DOScale(_Btn2Bg, 0, 0.4f, 0)?.SetEase(Ease.InBack);
                    }
                }
                else {
                    DOScale(_Btn1Bg, 0, 0.4f, 0)?.SetEase(Ease.InBack);
                }
                SendBoolMsg(OsterExperimentsBtn1, _Btn1Flag);
            });

            AddBtnClickEvent(_Btn2, () => {
                _Btn2Flag = !_Btn2Flag;
                DOKill(_Btn2Bg);
                if (_Btn2Flag) {
                    SetScale(_Btn2Bg, Vector3.zero);
                    DOScale(_Btn2Bg, 1, 0.4f, 0)?.SetEase(Ease.OutBack);
                    if (_Btn1Flag) {
                        _Btn1Flag = false;
                        DOKill(_Btn1Bg);
                        DOScale(_Btn1Bg, 0, 0.4f, 0)?.SetEase(Ease.InBack);
                    }
                }
                else {
                    DOScale(_Btn2Bg, 0, 0.4f, 0)?.SetEase(Ease.InBack);
                }
                SendBoolMsg(OsterExperimentsBtn2, _Btn2Flag);
            });

            // Hides Btn1 until the controller reports the turn clip finished, flips power, and
            // swaps the marker positions.
            AddBtnClickEvent(_SwitchBtn, () => {
                SetObjActive(_Btn1, false);
                _IsPower = !_IsPower;
                if (_Left) {
                    _Left.anchoredPosition = new Vector2(_IsPower ? -posX : posX, 0);
                }
                if (_Right) {
                    _Right.anchoredPosition = new Vector2(_IsPower ? posX : -posX, 0);
                }
                SwitchAppTxt(4);
                SendBoolMsg(OsterExperimentsSwitch, _IsPower);
            });

            // Example: first open with power on records true and sends 0 with text 2. After Close
            // and one Switch, power is false. The next open sees a difference, shows text 5, sends
            // 1 and records false.
            AddBtnClickEvent(_OpenBtn, () => {
                SetObjActive(_CloseBtn, true);
                SetObjActive(_OpenBtn, false);
                SetObjActive(_Btn2, false);
                if (_IsFirst) {
                    _IsFirst = false;
                    _IsChange = _IsPower;
                    SwitchAppTxt(2);
                    SendIntMsg(OsterExperimentsChangeTxt, 0);
                }
                else {
                    SwitchAppTxt(_IsChange == _IsPower ? 2 : 5);
                    SendIntMsg(OsterExperimentsChangeTxt, _IsChange == _IsPower ? 0 : 1);
                    _IsChange = _IsPower;
                }
                SendMsg(OsterExperimentsOpenAnim);
            });

            // Btn2 stays hidden until 3027 reports that "close" has finished.
            AddBtnClickEvent(_CloseBtn, () => {
                SetObjActive(_OpenBtn, true);
                SetObjActive(_CloseBtn, false);
                SetObjActive(_Btn2, false);
                SwitchAppTxt(3);
                SendMsg(OsterExperimentsCloseAnim);
            });

            // The panel starts hidden and is expected to be shown and reset through `InitPanel`.
            SetActive(false);

        }
    }
}
