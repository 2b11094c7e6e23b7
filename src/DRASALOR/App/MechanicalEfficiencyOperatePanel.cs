/*
 * Drives a panel with one toggle button, Btn2, whose BG child scales open or shut with a
 * 0.4-second tween, and each toggle sends the new state as bool message 6074. Its OpenBtn and
 * CloseBtn children, held as _Jia and _Jian, send messages 6078 and 6079. The public
 * Enable/Disable methods let other code gate those two buttons, and message 3027 makes Btn2
 * visible again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DRASALOR.Core;

namespace DRASALOR.App
{
    public class MechanicalEfficiencyOperatePanel : PhysicsUIBase
    {
        bool _Btn2Flag = false;
        Button _Btn2, _Jia, _Jian;
        Transform _Btn2Bg;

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
        /// Returns the panel to its closed state. The BG tween is killed first so it cannot later
        /// overwrite the zero scale. _Jia starts enabled and _Jian disabled.
        /// </summary>
        public override void InitPanel(params object[] objs)
        {
            DOKill(_Btn2Bg, false);
            _Btn2Flag = false;
            SetScale(_Btn2Bg, Vector3.zero);
            SetObjActive(_Btn2, true);
            SetInteractable(_Jia, true);
            SetInteractable(_Jian, false);
        }

        protected override void OnAwake()
        {
            BindAndRegist(3027);
        }

        public override void ProcessEvent(MsgBase msg)
        {
            switch(msg.MsgId)
            {
                case 3027:
                    SetObjActive(_Btn2, true);
                    break;
            }
        }

        protected override void OnStart()
        {
            _Btn2 = this.GetAssignChildT<Button>("Btn2");

            if(_Btn2)
            {
                _Btn2Bg = _Btn2.transform.GetAssignChild("BG");
                _Jian = _Btn2.transform.GetAssignChildT<Button>("CloseBtn");
                _Jia = _Btn2.transform.GetAssignChildT<Button>("OpenBtn");
            }

            AddBtnClickEvent(_Btn2, () =>
            {
                _Btn2Flag = !_Btn2Flag;

                // Killing the running tween lets a quick second click reverse the motion. Opening
                // always restarts from scale zero, while closing shrinks from whatever scale the
                // BG has at that moment.
                DOKill(_Btn2Bg, false);

                if(_Btn2Flag)
                {
                    SetScale(_Btn2Bg, Vector3.zero);
                    DOScale(_Btn2Bg, 1f, 0.4f, 0f)?.SetEase(Ease.OutBack);
                }
                else
                {
                    DOScale(_Btn2Bg, 0f, 0.4f, 0f)?.SetEase(Ease.InBack);
                }

                SendBoolMsg(6074, _Btn2Flag);
            });

            AddBtnClickEvent(_Jia, () =>
            {
                SendMsg(6078);
            });

            AddBtnClickEvent(_Jian, () =>
            {
                SendMsg(6079);
            });
            // The panel hides itself once its buttons are wired.
            SetActive(false);
        }
    }
}
