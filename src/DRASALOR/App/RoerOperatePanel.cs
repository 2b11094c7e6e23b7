/*
 * Aiming and firing panel for the shooting mini-game. It starts with the aim circle hidden and the
 * joystick and fire button disabled. Message 3019 turns all three on. The joystick moves the
 * circle within the screen, and the fire button turns the controls off, returns the circle home
 * and sends message 6036.
 */
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class RoerOperatePanel : CommonShowUIBase
    {
        /// <summary>
        /// Must equal the id RoerController sends when aiming is ready. 6036 is sent on fire.
        /// </summary>
        private const ushort SHOW_ROER_OPERATE_PANEL = 3019;
        private const ushort ROER_OPERATE_BTN_CLICK = 6036;

        /// <summary>
        /// Screen units added per joystick move event for each unit of joystick input.
        /// </summary>
        [TooltipAttribute("瞄准点移动速度")] public float speed = 4.5f;
        [TextArea] public string[] detailArr;

        private Text _DetailsTxt;
        private Vector3 _OriginalPos;

        private Button _OperateBtn;

        private CanvasGroup _DetailCG;

        private ETCJoystick _Joystick;

        private RectTransform _Pos;

        /// <summary>
        /// Called each time the panel opens, and leaves controls disabled until message 3019
        /// arrives.
        /// </summary>
        public override void InitPanel(params object[] objs)
        {
            SetPos(_Pos, _OriginalPos);
            SetText(_DetailsTxt, detailArr);
            SetCanvasGroupAlpha(_DetailCG, 1f);
            SetInteractable(_OperateBtn, false);
            SetETCActive(_Joystick, false);
            SetObjActive(_Pos, false);
            PlayUIEffectMusic(AudioClipName.CLIP_UI60_COMMON);
        }

        protected override void OnAwake()
        {
            BindAndRegist(SHOW_ROER_OPERATE_PANEL);
        }

        public override void ProcessEvent(MsgBase msg)
        {
            switch (msg.MsgId)
            {
                case SHOW_ROER_OPERATE_PANEL:
                    SetObjActive(_Pos, true);
                    SetETCActive(_Joystick, true);
                    SetInteractable(_OperateBtn, true);
                    break;
            }
        }

        protected override void OnStart()
        {
            SetStrArrFirstLine(detailArr);
            _Pos = this.GetAssignChildT<RectTransform>("Circle");
            _DetailsTxt = this.GetAssignChildT<Text>("DetailsTxt");
            _Joystick = this.GetAssignChildT<ETCJoystick>("Joystick");
            _OperateBtn = this.GetAssignChildT<Button>("OperateBtn");

            if (_DetailsTxt)
            {
                _DetailCG = _DetailsTxt.transform.CanvasGroup();
                if (_DetailCG)
                {
                    _DetailCG.blocksRaycasts = false;
                    _DetailCG.interactable = false;
                }
            }

            if (_Pos)
            {
                _OriginalPos = _Pos.position;
            }

            // Half the circle's size, used so the clamp keeps the whole circle on screen instead
            // of just its centre.
            float width = _Pos.rect.width / 2f;
            float height = _Pos.rect.height / 2f;
            AddJoystickMoveEvent(_Joystick, (p) =>
            {
                if (_Pos)
                {
                    _Pos.position +=
                        new Vector3(p.x, p.y, 0) * speed;
                    // The circle is kept inside the screen and at least 300 pixels above the
                    // bottom edge. For example, a 100 px circle on a 1920 px wide screen has x
                    // clamped to 50..1870 and y to at least 350.
                    _Pos.position = new Vector3(
                        Mathf.Clamp(_Pos.position.x, width, Screen.width - width),
                        Mathf.Clamp(_Pos.position.y, 300f + height, Screen.height - height),
                        0);
                }
            });
            // Controls are disabled before the fire message goes out, so one press sends a single
            // 6036 until 3019 re-enables them.
            AddBtnClickEvent(_OperateBtn, () =>
            {
                SetInteractable(_OperateBtn, false);
                SetETCActive(_Joystick, false);
                SetObjActive(_Pos, false);
                SetPos(_Pos, _OriginalPos);
                SendMsg(ROER_OPERATE_BTN_CLICK);
            });

            // The panel starts hidden once its children are looked up and its events are wired.
            SetActive(false);
        }
    }
}
