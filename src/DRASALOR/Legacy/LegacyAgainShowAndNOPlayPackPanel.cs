/*
 * Panel with a Next button that moves through two stages of detail, tip and button texts, held at
 * index 0 and 1 of the inspector arrays. OpenPanel plays a sound, and any Next press stops it. The
 * first press switches the texts to index 1, sends 6035, opens the assemble panel and hides this
 * one. Later presses re-initialise the character and then do the same. ResetPanel returns to the
 * first stage.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.Legacy
{
    public class LegacyAgainShowAndNOPlayPackPanel : LegacyUIBase
    {
        [TextArea]
        public string[] detailStrArr;
        public string[] tipStrArr;
        public string[] btnStrArr;

        /// <summary>
        /// Stays false until the first Next press, and decides whether a press also re-initialises
        /// the character.
        /// </summary>
        private bool _IsStart = false;
        private Text _NextTxt = null;
        private Text _DetailTxt = null;

        #region 重写
        public override void OpenPanel()
        {
            base.OpenPanel();
            PlayEffectMusic1(LegacyAudioClipName.SB05_D02_打击, 1);
        }

        protected override void ResetPanel()
        {
            _IsStart = false;
            SetText(_NextTxt, btnStrArr, 0);
            SetText(_DetailTxt, detailStrArr, 0);
            SetText(m_TipTxt, tipStrArr, 0);
        }

        protected override void OnStart()
        {
            _NextTxt = this.GetChildT<Text>("NextTxt", true);
            _DetailTxt = this.GetChildT<Text>("DetailsTxt", true);
            SetStrArrFirstLine(detailStrArr);
            AddBtnClickEvent("NextBtn", () =>
            {
                StopEffectMusic1();
                if (!_IsStart)
                {
                    _IsStart = true;
                    SetText(_DetailTxt, detailStrArr, 1);
                    SetText(_NextTxt, btnStrArr, 1);
                    SetText(m_TipTxt, tipStrArr, 1);
                    SendMsg(6035);
                    OpenPanel(LegacyUIPanelName.AssemblePanel);
                    HidePanel();
                }
                else
                {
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
