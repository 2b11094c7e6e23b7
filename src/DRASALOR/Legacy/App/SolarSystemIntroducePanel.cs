/*
 * Introduce panel. Start hides the tip text unless the scene manager reports a first entry.
 * Clicking StruBtn sends the split message and a true mask message, opens the tag and info panels,
 * then closes this panel and leaves it inactive.
 */
using DG.Tweening;
using UnityEngine.UI;

namespace DRASALOR.Legacy.App
{
    public class SolarSystemIntroducePanel : LegacyUIBase
    {
        private const ushort ShowStruMsgId = 6013;
        private const ushort ShowMaskMsgId = 3001;

        public override void OpenPanel()
        {
            base.OpenPanel();
            PlayEffectMusic1(LegacyAudioClipName.SimpleClick, 1f, false);
        }

        protected override void Start()
        {
            if (LegacySceneMgr.Instance)
            {
                m_IsFirstEnter = LegacySceneMgr.Instance.IsFirstEnter;
            }
            m_TipTxt = this.GetChildT<Text>("TipTxt", true);
            if (!m_IsFirstEnter) //不是第一次进入：隐藏文本
            {
                SetObjActive(m_TipTxt, false);
            }

            SetDetailTxtFirstLine();
            AddBtnClickEvent("StruBtn", () =>
            {
                // KillAll(true) completes running tweens, such as OpenAnim's, so their OnComplete
                // callbacks run before the split begins.
                DOTween.KillAll(true);
                SendMsg(ShowStruMsgId);
                SendBoolMsg(ShowMaskMsgId, true);
                OpenPanel(LegacyUIPanelName.TagPanel);
                OpenPanel(LegacyUIPanelName.InfoPanel);
                ClosePanel();
            });
            SetActive(false);
        }
    }
}
