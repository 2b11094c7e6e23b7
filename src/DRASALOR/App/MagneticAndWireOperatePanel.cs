/*
 * Drives a Unity panel of three mutually exclusive toggle buttons, two switch buttons and an
 * open/close pair, reporting every user change as a message. OnAwake registers three message ids,
 * and ProcessEvent re-shows a button when one arrives. OnStart looks up the child controls by
 * name, wires every click handler and then hides the panel. InitPanel restores all flags, scales
 * and slider positions to their starting state. The open button compares the current switch states
 * against the values saved at the previous open and sends a code describing what changed.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class MagneticAndWireOperatePanel : PhysicsUIBase
    {
        [Foldout("OperatePanel Params", true)]
        public float posX = 40f;

        /// <summary>
        /// Value of _IsPower saved at the last open press, used to detect whether that switch
        /// changed since then.
        /// </summary>
        private bool _IsChange1 = false;

        /// <summary>
        /// Value of _IsN saved at the last open press, compared the same way as _IsChange1.
        /// </summary>
        private bool _IsChange2 = false;

        private bool _IsPower;

        private bool _IsN;

        private bool _Btn1Flag;

        private bool _Btn2Flag;

        /// <summary>
        /// At most one of the three button flags is true after any click, because turning one on
        /// clears the other two.
        /// </summary>
        private bool _Btn3Flag;

        /// <summary>
        /// True until the first open press after init; that press only records the baseline.
        /// </summary>
        private bool _IsFirst = true;

        private Button _Btn1;

        private Button _Btn2;

        private Button _Btn3;

        private Button _SwitchBtn2;

        private Button _SwitchBtn3;

        private Button _OpenBtn;

        private Button _CloseBtn;

        private RectTransform _Up;

        private RectTransform _Down;

        private RectTransform _Left;

        private RectTransform _Right;

        private Transform _Btn1Bg;

        private Transform _Btn2Bg;

        private Transform _Btn3Bg;


        public override void InitPanel(params object[] objs)
        {
            _IsPower = false;
            _IsN = false;
            _Btn1Flag = false;
            _Btn2Flag = false;
            _Btn3Flag = false;
            _IsChange1 = false;
            _IsChange2 = false;
            _IsFirst = true;
            // Running tweens are killed before forcing scale to zero so a pending animation cannot
            // regrow a background.
            DOKill(_Btn1Bg);
            DOKill(_Btn2Bg);
            DOKill(_Btn3Bg);
            SetScale(_Btn1Bg, Vector3.zero);
            SetScale(_Btn2Bg, Vector3.zero);
            SetScale(_Btn3Bg, Vector3.zero);
            if (_Up)
            {
                // These positions match the false state of each switch, so with posX 40 _Up sits
                // at x -40 and _Down at x 40, as after an even number of switch presses.
                _Up.anchoredPosition = new Vector2(-posX, 0);
            }

            if (_Down)
            {
                _Down.anchoredPosition = new Vector2(posX, 0);
            }

            if (_Left)
            {
                _Left.anchoredPosition = new Vector2(posX, 0);
            }

            if (_Right)
            {
                _Right.anchoredPosition = new Vector2(-posX, 0);
            }

            SetObjActive(_Btn1);
            SetObjActive(_Btn2);
            SetObjActive(_Btn3);
            SetObjActive(_OpenBtn);
            SetObjActive(_CloseBtn, false);
        }

        protected override void OnAwake()
        {
            // The three ids registered here are the ones ProcessEvent handles.
            BindAndRegist(new ushort[] { 3028, 3027, 3029 });
        }

        public override void ProcessEvent(MsgBase msg)
        {
            // Each registered id re-shows one button: 3028 shows Btn1, 3027 shows Btn2 and 3029
            // shows Btn3. Any other id is ignored.
            switch (msg.MsgId)
            {
                case 3028:
                    SetObjActive(_Btn1);
                    break;
                case 3027:
                    SetObjActive(_Btn2);
                    break;
                case 3029:
                    SetObjActive(_Btn3);
                    break;
            }
        }

        protected override void OnStart()
        {
            // Lookups use child names, so a missing child leaves its field null and the null
            // checks below skip it.
            _Btn1 = GetAssignChildT<Button>("Btn1");
            _Btn2 = GetAssignChildT<Button>("Btn2");
            _Btn3 = GetAssignChildT<Button>("Btn3");
            if (_Btn1)
            {
                _Btn1Bg = _Btn1.transform.GetAssignChild("BG");
                _CloseBtn = _Btn1.transform.GetAssignChildT<Button>("CloseBtn");
                _OpenBtn = _Btn1.transform.GetAssignChildT<Button>("OpenBtn");
            }

            if (_Btn2)
            {
                _Btn2Bg = _Btn2.transform.GetAssignChild("BG");
                _SwitchBtn2 = _Btn2.transform.GetAssignChildT<Button>("SwitchBtn");
                _Up = _Btn2.transform.GetAssignChildT<RectTransform>("left");
                _Down = _Btn2.transform.GetAssignChildT<RectTransform>("right");
            }

            if (_Btn3)
            {
                _Btn3Bg = _Btn3.transform.GetAssignChild("BG");
                _SwitchBtn3 = _Btn3.transform.GetAssignChildT<Button>("SwitchBtn");
                _Left = _Btn3.transform.GetAssignChildT<RectTransform>("left");
                _Right = _Btn3.transform.GetAssignChildT<RectTransform>("right");
            }

            /// Btn1被点击
            AddBtnClickEvent(_Btn1, () =>
            {
                _Btn1Flag = !_Btn1Flag;
                // Killing first stops a half-finished shrink or grow from competing with the new
                // tween.
                DOKill(_Btn1Bg);
                if (_Btn1Flag)
                {
                    // Restarting from zero makes the OutBack grow play in full over 0.4 seconds,
                    // even if the background was mid-shrink.
                    SetScale(_Btn1Bg, Vector3.zero);
                    DOScale(_Btn1Bg, 1f, 0.4f)?.SetEase(Ease.OutBack);
                    if (_Btn2Flag)
                    {
                        // Deselected buttons shrink silently; only this button's own message is
                        // sent, so their off state is not reported.
                        _Btn2Flag = false;
                        DOKill(_Btn2Bg);
                        // The null-conditional call skips SetEase when DOScale returns no tween.
                        DOScale(_Btn2Bg, 0f, 0.4f)?.SetEase(Ease.InBack);
                    }

                    if (_Btn3Flag)
                    {
                        _Btn3Flag = false;
                        DOKill(_Btn3Bg);
                        DOScale(_Btn3Bg, 0f, 0.4f)?.SetEase(Ease.InBack);
                    }
                }
                else
                {
                    DOScale(_Btn1Bg, 0f, 0.4f)?.SetEase(Ease.InBack);
                }

                // Sent on every click, carrying the new on or off state.
                SendBoolMsg(6073, _Btn1Flag);
            });
            
            /// Btn2被点击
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
                        DOScale(_Btn1Bg, 0f, 0.4f)?.SetEase(Ease.InBack);
                    }

                    if (_Btn3Flag)
                    {
                        _Btn3Flag = false;
                        DOKill(_Btn3Bg);
                        DOScale(_Btn3Bg, 0f, 0.4f)?.SetEase(Ease.InBack);
                    }
                }
                else
                {
                    DOScale(_Btn2Bg, 0f, 0.4f)?.SetEase(Ease.InBack);
                }

                SendBoolMsg(6074, _Btn2Flag);
            });
            
            /// Btn3被点击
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
                        DOScale(_Btn1Bg, 0f, 0.4f)?.SetEase(Ease.InBack);
                    }

                    if (_Btn2Flag)
                    {
                        _Btn2Flag = false;
                        DOKill(_Btn2Bg);
                        DOScale(_Btn2Bg, 0f, 0.4f)?.SetEase(Ease.InBack);
                    }
                }
                else
                {
                    DOScale(_Btn3Bg, 0f, 0.4f)?.SetEase(Ease.InBack);
                }

                SendBoolMsg(6075, _Btn3Flag);
            });

            /// Btn2切换按键
            AddBtnClickEvent(_SwitchBtn2, () =>
            {
                // Any switch press hides Btn1; ProcessEvent with 3028 or InitPanel shows it again.
                SetObjActive(_Btn1, false);
                _IsPower = !_IsPower;
                if (_Up)
                {
                    // With posX 40, turning power on moves _Up from x -40 to 40 and _Down from 40
                    // to -40, mirroring the two children.
                    _Up.anchoredPosition = new Vector2(_IsPower ? posX : -posX, 0);
                }

                if (_Down)
                {
                    _Down.anchoredPosition = new Vector2(_IsPower ? -posX : posX, 0);
                }

                SwitchAppTxt(5);
                SendBoolMsg(6069, _IsPower);
            });
            
            /// Btn3切换按键
            AddBtnClickEvent(_SwitchBtn3, () =>
            {
                SetObjActive(_Btn1, false);
                _IsN = !_IsN;
                if (_Left)
                {
                    // Direction is mirrored from the Btn2 switch: when _IsN is true, _Left goes to
                    // -posX and _Right to +posX.
                    _Left.anchoredPosition = new Vector2(_IsN ? -posX : posX, 0);
                }

                if (_Right)
                {
                    _Right.anchoredPosition = new Vector2(_IsN ? posX : -posX, 0);
                }

                SwitchAppTxt(4);
                SendBoolMsg(6070, _IsN);
            });
            
            /// 开启按键
            AddBtnClickEvent(_OpenBtn, () =>
            {
                SetObjActive(_CloseBtn);
                SetObjActive(_OpenBtn, false);
                SetObjActive(_Btn2, false);
                SetObjActive(_Btn3, false);
                // The first open after init sends code 0 and stores both switch states as the
                // baseline.
                if (_IsFirst)
                {
                    _IsFirst = false;
                    _IsChange1 = _IsPower;
                    _IsChange2 = _IsN;
                    SendIntMsg(6082, 0);
                }
                else
                {
                    // The four branches cover every combination of the two comparisons, so exactly
                    // one runs. Only the changed baseline is updated, since the unchanged one
                    // already matches.
                    if (_IsChange1 != _IsPower && _IsChange2 == _IsN)
                    {
                        // Example: baseline power false and N false, then one power switch press:
                        // power changed and N did not, so code 1 is sent and the power baseline
                        // becomes true.
                        SendIntMsg(6082, 1);
                        _IsChange1 = _IsPower;
                    }
                    else if (_IsChange1 == _IsPower && _IsChange2 != _IsN)
                    {
                        SendIntMsg(6082, 2);
                        _IsChange2 = _IsN;
                    }
                    else if (_IsChange1 == _IsPower && _IsChange2 == _IsN)
                    {
                        // Nothing changed since the last open, so no baseline needs updating.
                        SendIntMsg(6082, 0);
                    }
                    else if (_IsChange2 != _IsN && _IsChange1 != _IsPower)
                    {
                        // Both switches changed, so code 0 is sent just as when nothing changed,
                        // and both baselines move to the current values.
                        SendIntMsg(6082, 0);
                        _IsChange1 = _IsPower;
                        _IsChange2 = _IsN;
                    }
                }

                SwitchAppTxt(2);
                // Sent after the code message on every open press.
                SendMsg(6071);
            });
            
            /// 关闭按键
            AddBtnClickEvent(_CloseBtn, () =>
            {
                SetObjActive(_OpenBtn);
                SetObjActive(_CloseBtn, false);
                // Btn2 and Btn3 stay hidden after closing until ProcessEvent receives 3027 or 3029
                // or InitPanel runs.
                SetObjActive(_Btn2, false);
                SetObjActive(_Btn3, false);
                SwitchAppTxt(3);
                SendMsg(6072);
            });
            // Hidden only after every handler is registered, so the panel starts invisible but
            // fully wired.
            SetActive(false);
        }
    }
}
