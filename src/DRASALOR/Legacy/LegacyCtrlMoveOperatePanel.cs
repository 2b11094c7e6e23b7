/*
 * Joystick panel that turns touch and movement into messages. Touch start and touch up send 6019
 * and 6018, move start and move end send 6003 and 6002, and each move sends 6001 with the stick
 * vector. OpenPanel shows the first detail text and hides the joystick until message 3019 shows it
 * again. During a move the detail text switches to index 1, and it goes back to 0 when the move
 * ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.Legacy
{
    public class LegacyCtrlMoveOperatePanel : LegacyUIBase
    {
        [Tooltip("移动过程中要变换的文字")]
        [TextArea]
        public string[] detailArr;

        /// <summary>
        /// When true, touching the stick plays a slide sound and releasing it stops the effect
        /// sound.
        /// </summary>
        public bool isStop = true;

        protected Text m_DetailsTxt = null;
        protected ETCJoystick m_Joystick = null;

        #region 重写
        public override void OpenPanel()
        {
            base.OpenPanel();
            SetText(m_DetailsTxt, detailArr, 0);
            // Hidden on every open; ProcessEvent shows it again when 3019 arrives.
            SetETCActive(m_Joystick, false);
            PlayEffectMusic1(LegacyAudioClipName.SB36_D16_旋转, 1);
        }

        protected override void OnAwake()
        {
            m_MsgV2 = new LegacyMsgVector2();
            m_MsgIds = new System.Collections.Generic.List<ushort>(1) { LegacyMsgId.MSGID_3019 };
            RegistSelf(this, m_MsgIds);
        }

        public override void ProcessEvent(LegacyMsgBase msg)
        {
            ushort msgId = msg.MsgId;
            if (msgId == LegacyMsgId.MSGID_3019)
            {
                SetETCActive(m_Joystick, true);
            }
        }

        protected override void OnStart()
        {
            // The move start and move end handlers capture this result; when it is 0 they leave
            // the detail text alone.
            int len = SetStrArrFirstLine(detailArr);
            m_DetailsTxt = this.GetChildT<Text>("DetailsTxt", true);
            m_Joystick = this.GetChildT<ETCJoystick>("Joystick", true);
            AddJoystickTouchStartEvent(m_Joystick, () =>
            {
                if (isStop)
                {
                    PlayEffectMusic1(LegacyAudioClipName.SB36_D14_滑动, 1);
                }
                SendMsg(6019);
            });
            AddJoystickTouchUpEvent(m_Joystick, () =>
            {
                if (isStop)
                {
                    StopEffectMusic1();
                }
                SendMsg(6018);
            });
            AddJoystickMoveStartEvent(m_Joystick, () =>
            {
                if (len != 0)
                {
                    SetText(m_DetailsTxt, detailArr, 1);
                }
                SendMsg(6003);
            });
            AddJoystickMoveEvent(m_Joystick, (p) =>
            {
                SendV2Msg(6001, p);
            });
            AddJoystickMoveEndEvent(m_Joystick, () =>
            {
                if (len != 0)
                {
                    SetText(m_DetailsTxt, detailArr, 0);
                }
                SendMsg(6002);
            });
            SetActive(false);
        }
        #endregion
    }
}
