using UnityEngine;
using UnityEngine.UI;
using DRASALOR.Core;

namespace DRASALOR.App
{
    /// <summary>
    /// 拆解面板 (UIPanelName.PackPanel) of a pack lesson (CommonCharacterPackBase), the App twin of
    /// LegacyAgainShowAndPlayAnimPackPanel. It is up while the take-apart clip plays: PlayBtn
    /// pauses the clip and plays it on again, NextBtn goes on to assembling. The ids are the ones
    /// CommonCharacterPackBase binds, in place of the Legacy ones (6027, 6026, 6025, 6035). The
    /// lesson closes this panel itself when it opens the assemble panel (PackStart).
    /// </summary>
    public class CommonPackPanel : CommonShowUIBase
    {
        private const ushort PAUSE_PACK_ANIM = 6031;   // the clip holds on its frame (speed 0)
        private const ushort PLAY_PACK_ANIM = 6030;    // the clip plays on, in the way it last ran
        private const ushort FAST_PACK_ANIM = 6029;    // the clip runs back fast, then assembling starts
        private const ushort PACK_START = 6039;        // assembling starts at once

        [TextArea]
        public string[] detailStrArr;
        public string[] tipStrArr;
        public string[] btnStrArr;
        [Tooltip("下一步是否先快速倒放拆解动画")]
        public bool isBack = true;

        private bool _IsPlaying = true;
        private Text _NextTxt;
        private Text _PlayTxt;
        private Text _DetailTxt;

        #region 重写
        /// <summary>
        /// Playback starts in the playing state, so the play button offers pause.
        /// </summary>
        public override void InitPanel(params object[] objs)
        {
            _IsPlaying = true;
            SetText(_PlayTxt, "暂停动画");
            SetText(_NextTxt, btnStrArr, 0);
            SetText(_DetailTxt, detailStrArr, 0);
            SetText(m_TipTxt, tipStrArr, 0);
        }

        protected override void OnStart()
        {
            _PlayTxt = this.GetAssignChildT<Text>("PlayTxt");
            _NextTxt = this.GetAssignChildT<Text>("NextTxt");
            _DetailTxt = this.GetAssignChildT<Text>("DetailsTxt");
            SetStrArrFirstLine(detailStrArr);
            // Toggles pause and resume; the label always shows the action the next click performs.
            AddBtnClickEvent("PlayBtn", () =>
            {
                _IsPlaying = !_IsPlaying;
                SendMsg(_IsPlaying ? PLAY_PACK_ANIM : PAUSE_PACK_ANIM);
                SetText(_PlayTxt, _IsPlaying ? "暂停动画" : "播放动画");
            });
            // With isBack set the clip first runs back to the assembled model, whose start opens
            // the assemble stage; without it the stage opens at once.
            AddBtnClickEvent("NextBtn", () =>
            {
                _IsPlaying = true;
                SetText(_PlayTxt, "暂停动画");
                SendMsg(isBack ? FAST_PACK_ANIM : PACK_START);
            });
            SetActive(false);
        }
        #endregion
    }
}
