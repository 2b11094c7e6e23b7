/*
 * Runs the operate panel of the app stage. Btn1 and Btn2 each toggle a flag and scale their BG
 * child in or out, and opening one closes the other. Each sends its flag as a bool message: 6073
 * for Btn1, 6074 for Btn2. The SwitchBtn child inside each button closes that button's BG and
 * flips _IsPower or _IsN, sending 6069 or 6070. InitPanel resets all four flags and collapses both
 * backgrounds to scale zero.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class PowerPOperatePanel : PhysicsUIBase
    {
        private bool _IsPower = false;
        private bool _IsN = false;
        private bool _Btn1Flag = false;
        private bool _Btn2Flag = false;
        private Button _Btn1;
        private Button _Btn2;
        private Button SwitchBtn1;
        private Button _SwitchBtn2;
        private Transform _Btn1Bg;
        private Transform _Btn2Bg;

        public override void InitPanel(params object[] objs)
        {
            _IsPower = false;
            _IsN = false;
            _Btn1Flag = false;
            _Btn2Flag = false;
            // Kills running scale tweens first, so a half-finished open or close can't override
            // the zero scale set next.
            DOKill(_Btn1Bg);
            DOKill(_Btn2Bg);
            SetScale(_Btn1Bg, Vector3.zero);
            SetScale(_Btn2Bg, Vector3.zero);
            SetObjActive(_Btn1, true);
            SetObjActive(_Btn2, true);
        }

        protected override void OnStart()
        {
            _Btn1 = this.GetAssignChildT<Button>("Btn1");
            _Btn2 = this.GetAssignChildT<Button>("Btn2");
            // BG and SwitchBtn are looked up only under a button that was found. A missing button
            // leaves its fields null.
            if (_Btn1)
            {
                _Btn1Bg = _Btn1.transform.GetAssignChild("BG");
                SwitchBtn1 = _Btn1.transform.GetAssignChildT<Button>("SwitchBtn");
            }

            if (_Btn2)
            {
                _Btn2Bg = _Btn2.transform.GetAssignChild("BG");
                _SwitchBtn2 = _Btn2.transform.GetAssignChildT<Button>("SwitchBtn");
            }
            
            AddBtnClickEvent(_Btn1, () =>
            {
                _Btn1Flag = !_Btn1Flag;
                // Killing before scaling lets rapid clicks reverse a running animation instead of
                // stacking tweens.
                DOKill(_Btn1Bg);
                if (_Btn1Flag)
                {
                    SetScale(_Btn1Bg, Vector3.zero);
                    // DOScale may return null, and the ?. then skips the ease.
                    DOScale(_Btn1Bg, 1, 0.4f)?.SetEase(Ease.OutBack);
                    // Enforces that at most one BG is open: opening Btn1 closes Btn2's BG and
                    // clears its flag. No 6074 message is sent for that close.
                    if (_Btn2Flag)
                    {
                        _Btn2Flag = false;
                        DOKill(_Btn2Bg);
                        DOScale(_Btn2Bg, 0, 0.4f)?.SetEase(Ease.InBack);
                    }
                }
                else
                {
                    DOScale(_Btn1Bg, 0, 0.4f)?.SetEase(Ease.InBack);
                }
                
                SendBoolMsg(6073, _Btn1Flag);
            });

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
                }
                else
                {
                    DOScale(_Btn2Bg, 0, 0.4f)?.SetEase(Ease.InBack);
                }
                SendBoolMsg(6074, _Btn2Flag);
            });
            
            // Always closes Btn1's BG, then flips _IsPower. After InitPanel the first click sends
            // 6069 with true and the second with false.
            AddBtnClickEvent(SwitchBtn1, () =>
            {
                DOKill(_Btn1Bg);
                _Btn1Flag = false;
                DOScale(_Btn1Bg, 0, 0.4f)?.SetEase(Ease.InBack);
                _IsPower = !_IsPower;
                SendBoolMsg(6069, _IsPower);
            });
            
            AddBtnClickEvent(_SwitchBtn2, () =>
            {
                DOKill(_Btn2Bg);
                _Btn2Flag = false;
                DOScale(_Btn2Bg, 0, 0.4f)?.SetEase(Ease.InBack);
                _IsN = !_IsN;
                SendBoolMsg(6070, _IsN);
            });

            // Hidden after setup until the panel is opened.
            SetActive(false);
        }
    }
}
