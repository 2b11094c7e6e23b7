/*
 * Control panel for the voltage experiment, built as two tabs. Btn1 and Btn2 toggle exclusively of
 * each other; each has a BG that scales in or out and sends a bool message (6073 or 6074) with its
 * new state. Btn1 holds the open and close buttons, which swap places, hide Btn2 and send 6071 or
 * 6072. Btn2 holds _Jia and _Jian, which send 6078 and 6079; the controller sets their
 * interactable state through the four public methods. Once hidden, Btn2 stays hidden until message
 * 3027 arrives.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class KnowVoltageOperatePanel : PhysicsUIBase
    {
        private Button _Btn1;
        private Button _Btn2;

        private Button _Jia;
        private Button _Jian;

        private Button _OpenBtn;
        private Button _CloseBtn;

        private Transform _Btn1Bg;
        private Transform _Btn2Bg;

        private bool _Btn1Flag = false;
        private bool _Btn2Flag = false;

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
        /// Reset for each opening of the panel. It stops the BG tweens, closes both tabs instantly,
        /// shows the open button, and makes _Jia interactable and _Jian not. That is the same pair
        /// the controller sets for a battery count of 1.
        /// </summary>
        public override void InitPanel(params object[] objs)
        {
            DOKill(_Btn1Bg);
            DOKill(_Btn2Bg);

            _Btn1Flag = false;
            _Btn2Flag = false;

            SetScale(_Btn1Bg, Vector3.zero);
            SetScale(_Btn2Bg, Vector3.zero);

            SetObjActive(_Btn1, true);
            SetObjActive(_Btn2, true);
            SetObjActive(_OpenBtn, true);
            SetObjActive(_CloseBtn, false);

            SetInteractable(_Jia, true);
            SetInteractable(_Jian, false);
        }

        protected override void OnAwake()
        {
            // Registers for 3027 so that ProcessEvent receives it.
            BindAndRegist(new ushort[] { 3027 });
        }

        public override void ProcessEvent(MsgBase msg)
        {
            switch (msg.MsgId)
            {
                // Shows Btn2 again after an open or close button click hid it.
                case 3027:
                    SetObjActive(_Btn2, true);
                    break;
            }
        }

        protected override void OnStart()
        {
            _Btn1 = this.GetAssignChildT<Button>("Btn1");
            _Btn2 = this.GetAssignChildT<Button>("Btn2");

            if (_Btn1)
            {
                _Btn1Bg = _Btn1.transform.GetAssignChild("BG");
                _CloseBtn = _Btn1.transform.GetAssignChildT<Button>("CloseBtn");
                _OpenBtn = _Btn1.transform.GetAssignChildT<Button>("OpenBtn");
            }

            if (_Btn2)
            {
                _Btn2Bg = _Btn2.transform.GetAssignChild("BG");
                // Btn2's child named "CloseBtn" becomes _Jian and its "OpenBtn" child becomes
                // _Jia. Btn1 uses the same two child names for its own close and open buttons.
                _Jian = _Btn2.transform.GetAssignChildT<Button>("CloseBtn");
                _Jia = _Btn2.transform.GetAssignChildT<Button>("OpenBtn");
            }

            // Turning Btn1 on also turns Btn2 off, but only 6073 is sent; no false 6074 goes out
            // for Btn2. For example, with Btn2 on, a click on Btn1 sets Btn1Flag true and Btn2Flag
            // false, shrinks Btn2Bg and sends 6073 with true.
            AddBtnClickEvent(_Btn1, () =>
            {
                _Btn1Flag = !_Btn1Flag;
                // Killing the running BG tween first lets a quick second click reverse the
                // animation without the old tween still driving the scale.
                DOKill(_Btn1Bg);
                if (_Btn1Flag)
                {
                    SetScale(_Btn1Bg, Vector3.zero);
                    DOScale(_Btn1Bg, 1f, 0.4f)?.SetEase(Ease.OutBack);
                    if (_Btn2Flag)
                    {
                        _Btn2Flag = false;
                        DOKill(_Btn2Bg);
                        DOScale(_Btn2Bg, 0f, 0.4f)?.SetEase(Ease.InBack);
                    }
                }
                else
                    DOScale(_Btn1Bg, 0f, 0.4f)?.SetEase(Ease.InBack);
                SendBoolMsg(6073, _Btn1Flag);
            });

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
                }
                else
                    DOScale(_Btn2Bg, 0f, 0.4f)?.SetEase(Ease.InBack);

                SendBoolMsg(6074, _Btn2Flag);
            });

            AddBtnClickEvent(_OpenBtn, () =>
            {
                // Btn2 stays hidden from here until 3027 comes back from the controller.
                SetObjActive(_Btn2, false);
                SetObjActive(_OpenBtn, false);
                SetObjActive(_CloseBtn, true);

                SendMsg(6071);
            });
            AddBtnClickEvent(_CloseBtn, () =>
            {
                SetObjActive(_Btn2, false);
                SetObjActive(_CloseBtn, false);
                SetObjActive(_OpenBtn, true);

                SendMsg(6072);
            });

            AddBtnClickEvent(_Jia, () => SendMsg(6078));
            AddBtnClickEvent(_Jian, () => SendMsg(6079));

            // The panel starts hidden until it is opened as a UI view.
            SetActive(false);
        }

    }
}
