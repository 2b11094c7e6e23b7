/*
 * Operate panel with three mutually exclusive toggle buttons and two two-position switches; each
 * click becomes a bool or plain message for the rest of the app. Clicking a toggle flips its flag,
 * grows its background with an OutBack scale tween, shrinks any other toggle that was on and sends
 * only its own flag. The switches swap two handle rects between +posX and -posX and send the new
 * position, and the open/close pair inside Btn1 swaps which one is visible. Incoming click
 * messages re-show a hidden button, and InitPanel returns every flag, tween, handle and button to
 * its starting state.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class SimpleMotorOperatePanel : PhysicsUIBase
    {
        /// <summary>
        /// Position of the first switch, flipped by _SwitchBtn2 and reset to false by InitPanel.
        /// </summary>
        bool _IsPower;
        /// <summary>
        /// Position of the second switch, flipped by _SwitchBtn3; InitPanel resets it to false
        /// along with the handles.
        /// </summary>
        bool _IsN;

        /// <summary>
        /// On/off state of the three toggles; at most one is true, since turning one on clears the
        /// other two and InitPanel clears all.
        /// </summary>
        bool _Btn1Flag;
        bool _Btn2Flag;
        bool _Btn3Flag;

        /// <summary>
        /// Horizontal anchored offset of the switch handles; with the default 40, a handle sits at
        /// either (40, 0) or (-40, 0).
        /// </summary>
        [Foldout("OperatePanel Params", true)]
        public float posX = 40;

        Button _Btn1;
        Button _Btn2;
        Button _Btn3;
        Button _SwitchBtn2;
        Button _SwitchBtn3;
        Button _OpenBtn;
        Button _CloseBtn;
        RectTransform _Up;
        RectTransform _Down;
        RectTransform _Left;
        RectTransform _Right;
        Transform _Btn1Bg;
        Transform _Btn2Bg;
        Transform _Btn3Bg;

        /// <summary>
        /// Resets without sending any message. Running scale tweens are killed before the
        /// backgrounds are zeroed, so a late tween cannot regrow them. _Up and _Left go to +posX
        /// and _Down and _Right to -posX, the positions the switch handlers use when their flag is
        /// false.
        /// </summary>
        public override void InitPanel(params object[] objs)
        {
            _IsPower = false;
            _IsN = false;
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
            if (_Up) _Up.anchoredPosition = new Vector2(posX, 0);
            if (_Down) _Down.anchoredPosition = new Vector2(-posX, 0);
            if (_Left) _Left.anchoredPosition = new Vector2(posX, 0);
            if (_Right) _Right.anchoredPosition = new Vector2(-posX, 0);
            SetObjActive(_Btn1, true);
            SetObjActive(_Btn2, true);
            SetObjActive(_Btn3, true);
        }

        protected override void OnAwake()
        {
            // Subscribes to the three click messages handled in ProcessEvent.
            BindAndRegist((ushort)PhysicsMsgId.SimpleMotorClickPowerSupply, (ushort)PhysicsMsgId.SimpleMotorClickSwitch, (ushort)PhysicsMsgId.SimpleMotorClickSwitch2);
        }

        /// <summary>
        /// Each click message re-shows the matching button, undoing the hiding done by the open,
        /// close and switch handlers.
        /// </summary>
        public override void ProcessEvent(MsgBase msg)
        {
            switch (msg.MsgId)
            {
                case (ushort)PhysicsMsgId.SimpleMotorClickPowerSupply:
                    SetObjActive(_Btn1, true);
                    break;
                case (ushort)PhysicsMsgId.SimpleMotorClickSwitch:
                    SetObjActive(_Btn2, true);
                    break;
                case (ushort)PhysicsMsgId.SimpleMotorClickSwitch2:
                    SetObjActive(_Btn3, true);
                    break;
            }
        }

        /// <summary>
        /// Children are found by name under each button, so a missing button leaves its children
        /// null; the if checks on the handles guard those uses.
        /// </summary>
        protected override void OnStart()
        {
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
                // This switch's handles come from children named left and right but are stored as
                // _Up and _Down.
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
            // Example: with Btn2 on, clicking Btn1 sets _Btn1Flag, grows Btn1's BG from 0 to 1
            // over 0.4s, shrinks Btn2's BG to 0 and sends SimpleMotorControlPowerSupply true. No
            // false is sent for Btn2, even though its flag is cleared.
            AddBtnClickEvent(_Btn1, () =>
            {
                _Btn1Flag = !_Btn1Flag;
                // Killing first lets a quick second click reverse a tween still in progress
                // instead of competing with it.
                DOKill(_Btn1Bg);
                if (_Btn1Flag)
                {
                    // Starts from zero so the grow always plays in full, even if an interrupted
                    // shrink left the scale partway.
                    SetScale(_Btn1Bg, Vector3.zero);
                    DOScale(_Btn1Bg, 1, 0.4f)?.SetEase(Ease.OutBack);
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
                {
                    DOScale(_Btn1Bg, 0, 0.4f)?.SetEase(Ease.InBack);
                }
                SendBoolMsg((ushort)PhysicsMsgId.SimpleMotorControlPowerSupply, _Btn1Flag);
            });
            // Same exclusion pattern as Btn1, sending SimpleMotorControlSwitch.
            AddBtnClickEvent(_Btn2, () =>
            {
                _Btn2Flag = !_Btn2Flag;
                DOKill(_Btn2Bg);
                if (_Btn2Flag)
                {
                    SetScale(_Btn2Bg, Vector3.zero);
                    DOScale(_Btn2Bg, 1, 0.4f)?.SetEase(Ease.OutBack);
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
                {
                    DOScale(_Btn2Bg, 0, 0.4f)?.SetEase(Ease.InBack);
                }
                SendBoolMsg((ushort)PhysicsMsgId.SimpleMotorControlSwitch, _Btn2Flag);
            });
            // Same again for Btn3, sending SimpleMotorControlSwitch2.
            AddBtnClickEvent(_Btn3, () =>
            {
                _Btn3Flag = !_Btn3Flag;
                DOKill(_Btn3Bg);
                if (_Btn3Flag)
                {
                    SetScale(_Btn3Bg, Vector3.zero);
                    DOScale(_Btn3Bg, 1, 0.4f)?.SetEase(Ease.OutBack);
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
                {
                    DOScale(_Btn3Bg, 0, 0.4f)?.SetEase(Ease.InBack);
                }
                SendBoolMsg((ushort)PhysicsMsgId.SimpleMotorControlSwitch2, _Btn3Flag);
            });
            // Each click hides Btn1 and swaps the two handles: with posX 40, turning _IsPower on
            // moves _Up to -40 and _Down to 40. The new state is sent as
            // SimpleMotorControlSwitchPosition.
            AddBtnClickEvent(_SwitchBtn2, () =>
            {
                SetObjActive(_Btn1, false);
                _IsPower = !_IsPower;
                if (_Up) _Up.anchoredPosition = new Vector2(_IsPower ? -posX : posX, 0);
                if (_Down) _Down.anchoredPosition = new Vector2(_IsPower ? posX : -posX, 0);
                SendBoolMsg((ushort)PhysicsMsgId.SimpleMotorControlSwitchPosition, _IsPower);
            });
            // Same as the first switch, using _Left/_Right and _IsN and sending
            // SimpleMotorControlSwitch2Position.
            AddBtnClickEvent(_SwitchBtn3, () =>
            {
                SetObjActive(_Btn1, false);
                _IsN = !_IsN;
                if (_Left) _Left.anchoredPosition = new Vector2(_IsN ? -posX : posX, 0);
                if (_Right) _Right.anchoredPosition = new Vector2(_IsN ? posX : -posX, 0);
                SendBoolMsg((ushort)PhysicsMsgId.SimpleMotorControlSwitch2Position, _IsN);
            });
            // Open and close only swap which of the pair is visible and hide Btn2 and Btn3 until
            // their click messages re-show them; the toggle flags are untouched.
            AddBtnClickEvent(_OpenBtn, () =>
            {
                SetObjActive(_CloseBtn, true);
                SetObjActive(_OpenBtn, false);
                SetObjActive(_Btn2, false);
                SetObjActive(_Btn3, false);
                SendMsg((ushort)PhysicsMsgId.SimpleMotorClickOpen);
            });
            AddBtnClickEvent(_CloseBtn, () =>
            {
                SetObjActive(_OpenBtn, true);
                SetObjActive(_CloseBtn, false);
                SetObjActive(_Btn2, false);
                SetObjActive(_Btn3, false);
                SendMsg((ushort)PhysicsMsgId.SimpleMotorClickClose);
            });
            // The panel starts hidden once its handlers are wired.
            SetActive(false);
        }
    }
}
