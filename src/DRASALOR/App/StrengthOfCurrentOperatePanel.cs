/*
 * Runs the operate panel's buttons: two toggles, Btn1 and Btn2, of which at most one is on and
 * whose BG children scale in and out, an open/close pair inside Btn1, and Jia/Jian inside Btn2.
 * Each click becomes a message sent by id, while the controller sets Jia/Jian interactability
 * through the four public methods. Pressing open or close hides Btn2 until MsgCircuitClosed
 * arrives and ProcessEvent shows it again. OnStart wires the buttons and hides the panel, and
 * InitPanel restores the starting state.
 */
using DRASALOR.Core;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class StrengthOfCurrentOperatePanel : PhysicsUIBase
    {
        /// <summary>
        /// Must equal the controller's constant of the same name, which the controller sends when
        /// its close clip ends.
        /// </summary>
        private const ushort MsgCircuitClosed = 3027;
        private const ushort MsgOpen = 6071;
        private const ushort MsgClose = 6072;
        private const ushort MsgBtn1 = 6073;
        private const ushort MsgBtn2 = 6074;
        private const ushort MsgJia = 6078;
        private const ushort MsgJian = 6079;

        /// <summary>
        /// Toggle states of Btn1 and Btn2; the click handlers keep at most one of them true.
        /// </summary>
        private bool _Btn1Flag;
        private bool _Btn2Flag;
        private Button _Btn1;
        private Button _Btn2;
        private Button _Jia;
        private Button _Jian;
        private Button _OpenBtn;
        private Button _CloseBtn;
        private Transform _Btn1Bg;
        private Transform _Btn2Bg;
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
        /// The starting state matches a count of 1: Jia enabled, Jian disabled, open shown, close
        /// hidden, and both toggles off with BG at scale zero. Tweens are killed first so that an
        /// unfinished one cannot rescale a BG after the reset.
        /// </summary>
        public override void InitPanel(params object[] objs)
        {
            DOKill(_Btn1Bg);
            DOKill(_Btn2Bg);
            _Btn1Flag = false;
            _Btn2Flag = false;
            SetScale(_Btn1Bg,Vector3.zero);
            SetScale(_Btn2Bg,Vector3.zero);
                
            SetObjActive(_Btn1,true);
            SetObjActive(_Btn2,true);
            SetObjActive(_OpenBtn,true);
            SetObjActive(_CloseBtn,false);
            SetInteractable(_Jia,true);
            SetInteractable(_Jian, false);
        }

        protected override void OnAwake()
        {
            // Registers for the circuit-closed id so that ProcessEvent receives it.
            BindAndRegist(MsgCircuitClosed);
        }

        public override void ProcessEvent(MsgBase msg)
        {
            if (msg.MsgId == MsgCircuitClosed)
            {
                SetObjActive(_Btn2,true);
            }
        }

        /// <summary>
        /// Jia and Jian are the children of Btn2 named OpenBtn and CloseBtn, while the children of
        /// Btn1 with those names are the open and close buttons; if a toggle is missing, its
        /// children stay null.
        /// </summary>
        protected override void OnStart()
        {
            _Btn1 = GetAssignChildT<Button>("Btn1");
            _Btn2 = GetAssignChildT<Button>("Btn2");
            if (_Btn1)
            {
                _Btn1Bg = _Btn1.transform.GetAssignChild("BG");
                _CloseBtn = _Btn1.transform.GetAssignChildT<Button>("CloseBtn");
                _OpenBtn = _Btn1.transform.GetAssignChildT<Button>("OpenBtn");
            }
            if (_Btn2)
            {
                _Btn2Bg = _Btn2.transform.GetAssignChild("BG");
                _Jian = _Btn2.transform.GetAssignChildT<Button>("CloseBtn");
                _Jia = _Btn2.transform.GetAssignChildT<Button>("OpenBtn");
            }

            AddBtnClickEvent(_Btn1, () =>
            {
                // Killing the BG tween first stops two scale tweens from working against each
                // other, and resetting to zero makes OutBack always grow from 0 to 1. Switching
                // Btn1 on shrinks Btn2's BG and clears its flag, but only MsgBtn1 is sent.
                _Btn1Flag = !_Btn1Flag;
                DOKill(_Btn1Bg);
                if (_Btn1Flag)
                {
                    SetScale(_Btn1Bg, Vector3.zero);
                    DOScale(_Btn1Bg, 1, 0.4f, 0f)?.SetEase(Ease.OutBack);
                    if (_Btn2Flag)
                    {
                        _Btn2Flag = false;
                        DOKill(_Btn2Bg);
                        DOScale(_Btn2Bg, 0, 0.4f, 0f)?.SetEase(Ease.InBack);
                    }
                }
                else
                {
                    DOScale(_Btn1Bg, 0, 0.4f, 0f)?.SetEase(Ease.InBack);
                }
                SendBoolMsg(MsgBtn1,_Btn1Flag);
            });
            AddBtnClickEvent(_Btn2, () =>
            {
                _Btn2Flag = !_Btn2Flag;
                DOKill(_Btn2Bg);
                if (_Btn2Flag)
                {
                    SetScale(_Btn2Bg, Vector3.zero);
                    DOScale(_Btn2Bg, 1, 0.4f, 0f)?.SetEase(Ease.OutBack);
                    if (_Btn1Flag)
                    {
                        _Btn1Flag = false;
                        DOKill(_Btn1Bg);
                        DOScale(_Btn1Bg, 0, 0.4f, 0f)?.SetEase(Ease.InBack);
                    }
                }
                else
                {
                    DOScale(_Btn2Bg, 0, 0.4f, 0f)?.SetEase(Ease.InBack);
                }
                SendBoolMsg(MsgBtn2,_Btn2Flag);
            });
            AddBtnClickEvent(_OpenBtn, () =>
            {
                // Hiding Btn2 removes Jia and Jian while the clips run; ProcessEvent shows Btn2
                // again on MsgCircuitClosed.
                SetObjActive(_Btn2,false);
                SetObjActive(_OpenBtn,false);
                SetObjActive(_CloseBtn,true);
                SendMsg(MsgOpen);
            });
            AddBtnClickEvent(_CloseBtn, () =>
            {
                SetObjActive(_Btn2,false);
                SetObjActive(_CloseBtn,false);
                SetObjActive(_OpenBtn,true);
                SendMsg(MsgClose);
            });
            AddBtnClickEvent(_Jia, () =>
            {
                SendMsg(MsgJia);
            });
            AddBtnClickEvent(_Jian, () =>
            {
                SendMsg(MsgJian);
            });
            // Once wired, the panel starts hidden.
            SetActive(false);
        }
    }
}
