using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace DRASALOR.Legacy.App
{
    /// <summary>
    /// UI panel that controls the machine gun model with a joystick and a fire button.
    /// </summary>
    public class VinciMachineGunOperatePanel : LegacyUIBase
    {
        /// <summary>
        /// Gates both button handlers. Only message 3019 sets it and the button's release clears
        /// it, so a press before 3019 does nothing.
        /// </summary>
        private bool _IsCanClick;
        public string[] detailArr;
        private Text _DetailsTxt;
        private ETCJoystick _Joystick;
        private Button _ClickRBtn;

        public override void OpenPanel()
        {
            base.OpenPanel();

            _IsCanClick = false;
            SetText(_DetailsTxt, detailArr, 0);
            SetInteractable(_ClickRBtn, false);
            SetETCActive(_Joystick, false);

            PlayEffectMusic1(LegacyAudioClipName.GuideVoice35);
        }

        protected override void OnAwake()
        {
            m_MsgV2 = new LegacyMsgVector2();
            // Only id 3019 is subscribed, and ProcessEvent ignores any other id.
            m_MsgIds = new List<ushort>() { 3019 };
            RegistSelf(this, m_MsgIds);
        }

        public override void ProcessEvent(LegacyMsgBase msg)
        {
            switch (msg.MsgId)
            {
                case 3019:
                    _IsCanClick = true;
                    SetInteractable(_ClickRBtn, true);
                    SetETCActive(_Joystick, true);
                    break;
            }
        }

        protected override void OnStart()
        {
            _DetailsTxt = this.GetChildT<Text>("DetailsTxt", true);
            _Joystick = this.GetChildT<ETCJoystick>("Joystick", true);
            _ClickRBtn = this.GetChildT<Button>("ClickRBtn", true);

            SetStrArrFirstLine(detailArr);

            AddJoystickTouchStartEvent(_Joystick, () =>
            {
                PlayEffectMusic1(LegacyAudioClipName.GuideVoice36);

                SendMsg(6019);
            });
            AddJoystickTouchUpEvent(_Joystick, () =>
            {
                StopEffectMusic1();

                SendMsg(6018);
            });
            AddJoystickMoveStartEvent(_Joystick, () =>
            {
                SetText(_DetailsTxt, detailArr, 1);

                SendMsg(6003);
            });
            AddJoystickMoveEvent(_Joystick, (p) =>
            {
                SendV2Msg(6001, p);
            });
            AddJoystickMoveEndEvent(_Joystick, () =>
            {
                SetText(_DetailsTxt, detailArr, 0);

                SendMsg(6002);
            });
            // Firing is hooked to pointer down and up on the button's transform, so it starts on
            // press and ends on release. Both handlers check _IsCanClick instead of relying on
            // SetInteractable alone.
            AddPointerDownEvent(_ClickRBtn.transform, (e) =>
            {
                if (_IsCanClick)
                {
                    SetText(_DetailsTxt, detailArr, 2);

                    SendMsg(6040);
                    PlayEffectMusic1(LegacyAudioClipName.GuideVoice37);
                }
            });
            AddPointerUpEvent(_ClickRBtn.transform, (e) =>
            {
                if (_IsCanClick)
                {
                    StopEffectMusic1();

                    _IsCanClick = false;
                    SetETCActive(_Joystick, false);
                    SetInteractable(_ClickRBtn, false);
                    SetText(_DetailsTxt, detailArr, 0);

                    SendMsg(6039);
                }
            });

            // The panel is hidden once wiring is done, and OpenPanel resets the controls each time
            // it is opened.
            SetActive(false);
        }
    }
}
