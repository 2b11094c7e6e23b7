/*
 * Panel with two exclusive toggle buttons, Btn1 and Btn2. Each toggle grows or shrinks its BG
 * child and sends its new state as 6073 or 6074. Btn2 holds the switch button, which mirrors the
 * left and right markers, hides Btn1 and sends 6069. Btn1 holds the open and close buttons, which
 * trade visibility, hide Btn2 and send 6071 or 6072. Btn1 and Btn2 become visible again only
 * through ProcessEvent, when message 3028 or 3027 arrives. InitPanel restores the default layout.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using DRASALOR;
using DRASALOR.Core;
using DRASALOR.App;

namespace DRASALOR.App
{
    public class MagneticFieldOfCurrentOperatePanel : PhysicsUIBase
    {
        /// <summary>
        /// The horizontal offset of the markers. With posX 40 and _IsPower true, left sits at -40
        /// and right at 40; after a switch, left sits at 40 and right at -40.
        /// </summary>
        [Foldout("OperatePanel Params", true)]
        public float posX = 40;
        private bool _IsPower = true;
        /// <summary>
        /// After any Btn1 or Btn2 click, at most one of these flags is true.
        /// </summary>
        private bool _Btn1Flag = false;
        private bool _Btn2Flag = false;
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
        /// Kills the BG tweens before setting their scales to zero, so a tween still running cannot
        /// grow them back.
        /// </summary>
        public override void InitPanel(params object[] objs)
        {
            DOKill(_Btn1Bg);
            DOKill(_Btn2Bg);
            _IsPower = true;
            _Btn1Flag = false;
            _Btn2Flag = false;
            SetScale(_Btn1Bg, Vector3.zero);
            SetScale(_Btn2Bg, Vector3.zero);
            if (_Left)
            {
                _Left.anchoredPosition = new Vector2(-posX, 0);
            }
            if (_Right)
            {
                _Right.anchoredPosition = new Vector2(posX, 0);
            }
            SetObjActive(_OpenBtn, true);
            SetObjActive(_Btn1, true);
            SetObjActive(_Btn2, true);
            SetObjActive(_CloseBtn, false);
        }

        protected override void OnAwake()
        {
            // Subscribes to 3028 and 3027, without which ProcessEvent would never receive them.
            BindAndRegist(new ushort[] { 3028, 3027 });
        }

        /// <summary>
        /// 3027 comes from the end of the controller's "close" animation, and 3028 from the end of
        /// "zhen" or "fu".
        /// </summary>
        public override void ProcessEvent(MsgBase msg)
        {
            switch (msg.MsgId)
            {
                case 3027:
                    SetObjActive(_Btn2, true);
                    break;
                case 3028:
                    SetObjActive(_Btn1, true);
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
                _OpenBtn= _Btn1.transform.GetAssignChildT<Button>("OpenBtn");
            }
            if (_Btn2)
            {
                _Btn2Bg = _Btn2.transform.GetAssignChild("BG");
                _SwitchBtn = _Btn2.transform.GetAssignChildT<Button>("SwitchBtn");
                _Left = _Btn2.transform.GetAssignChildT<RectTransform>("left");
                _Right = _Btn2.transform.GetAssignChildT<RectTransform>("right");
            }
            // Turning Btn1 on grows its BG from zero. If Btn2 was on, that also clears Btn2 and
            // shrinks its BG with InBack. The message carries the new Btn1 flag.
            AddBtnClickEvent(_Btn1, () =>
            {
                _Btn1Flag = !_Btn1Flag;
                DOKill(_Btn1Bg);
                if (_Btn1Flag)
                {
                    SetScale(_Btn1Bg, Vector3.zero);
                    DOScale(_Btn1Bg, 1f, 0.4f, 0).SetEase(Ease.OutBack);
                    if (_Btn2Flag)
                    {
                        _Btn2Flag = false;
                        DOKill(_Btn2Bg);
                        DOScale(_Btn2Bg, 0, 0.4f, 0).SetEase(Ease.InBack);
                    }
                }
                else
                {
                    DOScale(_Btn1Bg, 0, 0.4f, 0).SetEase(Ease.InBack);
                }
                SendBoolMsg(6073, _Btn1Flag);
            });
            // Mirrors the Btn1 handler with the two buttons' roles swapped.
            AddBtnClickEvent(_Btn2, () =>
            {
                _Btn2Flag = !_Btn2Flag;
                DOKill(_Btn2Bg);
                if (_Btn2Flag)
                {
                    SetScale(_Btn2Bg, Vector3.zero);
                    DOScale(_Btn2Bg, 1f, 0.4f, 0).SetEase(Ease.OutBack);
                    if (_Btn1Flag)
                    {
                        _Btn1Flag = false;
                        DOKill(_Btn1Bg);
                        DOScale(_Btn1Bg, 0, 0.4f, 0).SetEase(Ease.InBack);
                    }
                }
                else
                {
                    DOScale(_Btn2Bg, 0, 0.4f, 0).SetEase(Ease.InBack);
                }
                SendBoolMsg(6074, _Btn2Flag);
            });
            // Btn1 stays hidden until 3028 arrives. The flip of _IsPower sets which side each
            // marker takes.
            AddBtnClickEvent(_SwitchBtn, () =>
            {
                SetObjActive(_Btn1, false);
                _IsPower = !_IsPower;
                if (_Left)
                {
                    _Left.anchoredPosition = new Vector2(_IsPower ? -posX : posX, 0);
                }
                if (_Right)
                {
                    _Right.anchoredPosition = new Vector2(_IsPower ? posX : -posX, 0);
                }
                SendBoolMsg(6069, _IsPower);
            });
            // Open and close each hide Btn2, which stays hidden until 3027 arrives.
            AddBtnClickEvent(_OpenBtn, () =>
            {
                SetObjActive(_CloseBtn, true);
                SetObjActive(_OpenBtn, false);
                SetObjActive(_Btn2, false);
                SendMsg(6071);
            });
            AddBtnClickEvent(_CloseBtn, () =>
            {
                SetObjActive(_OpenBtn, true);
                SetObjActive(_CloseBtn, false);
                SetObjActive(_Btn2, false);
                SendMsg(6072);
            });
            // Hides the panel once its references and handlers are set up.
            SetActive(false);
        }
    }
}
