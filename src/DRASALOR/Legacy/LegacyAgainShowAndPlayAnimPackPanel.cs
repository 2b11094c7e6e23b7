/*
 * Follows the same two-stage Next flow as the non-animated pack panel. It adds a Play button that
 * toggles pause and resume by sending 6027 or 6026 and swapping its label between two literal
 * strings. While isBack is true, Next never advances: it only restores the playing state, sends
 * 6025 and returns. ResetPanel restores the first stage and the playing state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.Legacy
{
    public class LegacyAgainShowAndPlayAnimPackPanel : LegacyUIBase
    {
        [TextArea]
        public string[] detailStrArr;
        public string[] tipStrArr;
        public string[] btnStrArr;
        /// <summary>
        /// When true, Next only sends 6025 and skips the stage change and the panel switch
        /// entirely.
        /// </summary>
        public bool isBack = true;

        private bool _IsStart = false;
        /// <summary>
        /// Starts true, so the first Play press sends 6027 and shows the play label; each later
        /// press flips it.
        /// </summary>
        private bool _IsPlaying = true;
        private Text _NextTxt = null;
        private Text _PlayTxt = null;
        private Text _DetailTxt = null;

        #region 重写
        public override void OpenPanel()
        {
            base.OpenPanel();
            PlayEffectMusic1(LegacyAudioClipName.SB05_D01_变形, 1);
        }

        protected override void ResetPanel()
        {
            _IsStart = false;
            _IsPlaying = true;
            SetText(_PlayTxt, "暂停动画");
            SetText(_NextTxt, btnStrArr, 0);
            SetText(_DetailTxt, detailStrArr, 0);
            SetText(m_TipTxt, tipStrArr, 0);
        }

        protected override void OnStart()
        {
            _PlayTxt = this.GetChildT<Text>("PlayTxt", true);
            _NextTxt = this.GetChildT<Text>("NextTxt", true);
            _DetailTxt = this.GetChildT<Text>("DetailsTxt", true);
            SetStrArrFirstLine(detailStrArr);
            AddBtnClickEvent("PlayBtn", () =>
            {
                if (_IsPlaying)
                {
                    _IsPlaying = false;
                    SendMsg(6027);
                    SetText(_PlayTxt, "播放动画");
                }
                else
                {
                    _IsPlaying = true;
                    SendMsg(6026);
                    SetText(_PlayTxt, "暂停动画");
                }
                
            });
            AddBtnClickEvent("NextBtn", () =>
            {
                StopEffectMusic1();
                if (isBack)
                {
                    // Next also restores the playing flag, keeping the Play label in step with it.
                    _IsPlaying = true;
                    SetText(_PlayTxt, "暂停动画");
                    SendMsg(6025);
                    return;
                }
                if (!_IsStart)
                {
                    _IsStart = true;
                    SetText(_NextTxt, btnStrArr, 1);
                    SetText(_DetailTxt, detailStrArr, 1);
                    SetText(m_TipTxt, tipStrArr, 1);
                    SendMsg(6035);
                    OpenPanel(LegacyUIPanelName.AssemblePanel);
                    HidePanel();
                }
                else
                {
                    // Reached only on the second or a later press, and only when isBack is false.
                    InitCharacter(LegacyCharacterName.Character);
                    SendMsg(6035);
                    OpenPanel(LegacyUIPanelName.AssemblePanel);
                    HidePanel();
                }
            });
            SetActive(false);
        }
        #endregion
    }
}
