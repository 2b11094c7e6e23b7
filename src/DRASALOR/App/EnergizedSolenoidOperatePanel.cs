/*
 * Turns clicks on a solenoid panel into game command messages: two mutually exclusive toggle
 * buttons, a power-selection switch, and open and close buttons. OnStart finds the controls under
 * Btn1 and Btn2, binds a handler to each and hides the panel. InitPanel resets every flag,
 * background scale and left/right position, so each showing starts from the same state. The
 * handlers share the flags and the power selection, and the open button compares the current
 * selection with the one saved at the previous open. ProcessEvent shows Btn1 or Btn2 again when
 * its registered command arrives.
 */
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace DRASALOR.App
{
    public class EnergizedSolenoidOperatePanel : PhysicsUIBase
    {
        [Foldout("OperatePanel Params", true)]
        public float posX = 40f;

        /// <summary>
        /// Holds the _IsPower value saved at the last open, so the next open can tell whether the
        /// selection was switched in between.
        /// </summary>
        private bool _IsChange;
        /// <summary>
        /// Stays true until the first open after InitPanel, which sets the baseline instead of
        /// comparing.
        /// </summary>
        private bool _IsFirst = true;
        private bool _Btn1Flag;
        private bool _Btn2Flag;
        private bool _IsPower = true;
        
        private Button _Btn1;
        private Button _Btn2;
        private Button _SwitchBtn;
        private Button _OpenBtn;
        private Button _CloseBtn;
        private RectTransform _Left;
        private RectTransform _Right;
        private Transform _Btn1Bg;
        private Transform _Btn2Bg;
        
        #region 面板初始化
        /// <summary>
        /// Running tweens are killed first, so an unfinished scale tween cannot overwrite the zero
        /// scale set below. Left at +posX and Right at -posX is the layout for _IsPower being true.
        /// </summary>
        public override void InitPanel(params object[] objs)
        {
            DOKill(_Btn1Bg);
            DOKill(_Btn2Bg);
            _IsChange = false;
            _IsFirst = true;
            _IsPower = true;
            _Btn1Flag = false;
            _Btn2Flag = false;
            SetScale(_Btn1Bg, Vector3.zero);
            SetScale(_Btn2Bg, Vector3.zero);
            if (_Left)  _Left.anchoredPosition = new Vector2(posX, 0);
            if (_Right) _Right.anchoredPosition = new Vector2(-posX, 0);
            
            SetObjActive(_Btn1, true);
            SetObjActive(_Btn2, true);
            SetObjActive(_OpenBtn, true);
            SetObjActive(_CloseBtn, false);
        } 
        #endregion

        #region 物理按键处理
        protected override void OnAwake()
        {
            // Registers the two commands that ProcessEvent reacts to.
            BindAndRegist((ushort)EGameCommand.CLICK_PVC_BTN1,(ushort)EGameCommand.CLICK_PVC_BTN2);
        }
        public override void ProcessEvent(MsgBase msg)
        {
            switch (msg.MsgId)
            {
                case (ushort)EGameCommand.CLICK_PVC_BTN1:
                    // Only shows the button again; its flag and background scale are left as they
                    // were.
                    SetObjActive(_Btn1, true);
                    break;
                case (ushort)EGameCommand.CLICK_PVC_BTN2:
                    SetObjActive(_Btn2, true);
                    break;
            }
        }
        #endregion
        
        protected override void OnStart()
        {
            _Btn1 = this.GetAssignChildT<Button>("Btn1");
            _Btn2 = this.GetAssignChildT<Button>("Btn2");

            // If Btn1 or Btn2 is not found, the fields for its children stay null.
            if (_Btn1)
            {
                _Btn1Bg     = _Btn1.transform.GetAssignChild("BG");
                _CloseBtn   = _Btn1.transform.GetAssignChildT<Button>("CloseBtn");
                _OpenBtn    = _Btn1.transform.GetAssignChildT<Button>("OpenBtn");
            }

            if (_Btn2)
            {
                _Btn2Bg     = _Btn2.transform.GetAssignChild("BG");
                _SwitchBtn  = _Btn2.transform.GetAssignChildT<Button>("SwitchBtn");
                _Left       = _Btn2.transform.GetAssignChildT<RectTransform>("left");
                _Right      = _Btn2.transform.GetAssignChildT<RectTransform>("right");
            }

            #region 按键事件

            // Turning Btn1 on resets its background to zero, then scales it to 1 over 0.4 seconds.
            // If Btn2 was on, it is turned off and its background shrinks, so at most one of the
            // two flags is true.
            AddBtnClickEvent(_Btn1, () =>
            {
                _Btn1Flag = !_Btn1Flag;
                DOKill(_Btn1Bg);
                if (_Btn1Flag)
                {
                    SetScale(_Btn1Bg, Vector3.zero);
                    DOScale(_Btn1Bg, 1, 0.4F)?.SetEase(Ease.OutBack);
                    if (_Btn2Flag)
                    {
                        _Btn2Flag = false;
                        DOKill(_Btn2Bg);
                        DOScale(_Btn2Bg, 0, 0.4F)?.SetEase(Ease.InBack);
                    }
                }
                else
                {
                    DOScale(_Btn1Bg, 0, 0.4F)?.SetEase(Ease.InBack);
                }
                // Sends the Btn1 state as it is after the toggle.
                SendBoolMsg((ushort)EGameCommand.SET_LIFT_MOTOR_POWER, _Btn1Flag);
            });

            AddBtnClickEvent(_Btn2, () =>
            {
                _Btn2Flag = !_Btn2Flag;
                DOKill(_Btn2Bg);
                if (_Btn2Flag)
                {
                    SetScale(_Btn2Bg, Vector3.zero);
                    DOScale(_Btn2Bg, 1, 0.4F)?.SetEase(Ease.OutBack);
                    if (_Btn1Flag)
                    {
                        _Btn1Flag = false;
                        DOKill(_Btn1Bg);
                        DOScale(_Btn1Bg, 0, 0.4F)?.SetEase(Ease.InBack);
                    }
                }
                else
                {
                    DOScale(_Btn2Bg, 0, 0.4F)?.SetEase(Ease.InBack);
                }
                SendBoolMsg((ushort)EGameCommand.SET_VOLTAGE, _Btn2Flag);
            });

            AddBtnClickEvent(_SwitchBtn, () =>
            {
                SetObjActive(_Btn1, false);
                // Positions are taken from _IsPower before it flips. With posX 40 and _IsPower
                // true, Left moves to -40 and Right to +40, then _IsPower becomes false. The next
                // click moves them back.
                if (_Left) _Left.anchoredPosition = new Vector2(!_IsPower ? posX : -posX, 0);
                if (_Right) _Right.anchoredPosition = new Vector2(!_IsPower ? -posX : posX, 0);
                _IsPower = !_IsPower;  
                SwitchAppTxt(4);
                // Sends the new selection, after the flip.
                SendBoolMsg((ushort)EGameCommand.SELECT_POWER, _IsPower);
            });

            AddBtnClickEvent(_OpenBtn, () =>
            {
                SetObjActive(_CloseBtn, true);
                SetObjActive(_OpenBtn, false);
                SetObjActive(_Btn2, false);
                // On the first open, state 0 is recorded and the current selection is saved as the
                // baseline.
                if (_IsFirst)
                {
                    _IsFirst = false;
                    _IsChange = _IsPower;
                    SwitchAppTxt(2);
                    SendIntMsg((ushort)EGameCommand.RECORD_POWER_STATE, 0);
                }
                else
                {
                    // Later opens compare with the baseline. For example, open with _IsPower true,
                    // switch once, close, then open again: _IsChange is true and _IsPower is
                    // false, so text 5 is shown and 1 is recorded. The baseline then moves to the
                    // new selection.
                    SwitchAppTxt(_IsChange != _IsPower ? 5 : 2);
                    SendIntMsg((ushort)EGameCommand.RECORD_POWER_STATE, _IsChange == _IsPower ? 0 : 1);
                    _IsChange = _IsPower;
                }
                SendMsg((ushort)EGameCommand.OPEN_SOLENOID);
            });

            AddBtnClickEvent(_CloseBtn, () =>
            {
                SetObjActive(_OpenBtn, true);
                SetObjActive(_CloseBtn, false);
                SetObjActive(_Btn2, false);
                SwitchAppTxt(3);
                SendMsg((ushort)EGameCommand.CLOSE_SOLENOID);
            });
            #endregion
            // The panel is hidden after all handlers are bound.
            SetActive(false);
        }
    }
}
