using UnityEngine.UI;

namespace DRASALOR.Legacy
{
    /// <summary>
    /// 主面板：holds the reset button; a click resets the lesson (ClickInit, per app)
    /// </summary>
    public class LegacyMainPanel : LegacyUIBase
    {
        protected Button m_InitBtn;

        /// <summary>
        /// 重置：closes every panel and resets the character, then opens the introduce panel again.
        /// </summary>
        protected virtual void ClickInit()
        {
            CloseAllPanel();
            InitCharacter(LegacyCharacterName.Character);
            OpenPanel(LegacyUIPanelName.IntroducePanel);
            SetObjActive(m_InitBtn, false);
        }

        protected override void Start()
        {
            base.Start();
            // The main panel stays up when CloseAllPanel closes the lesson's panels.
            m_IsFixed = true;
            m_InitBtn = this.GetChildT<Button>("InitBtn", true);
            AddBtnClickEvent(m_InitBtn, ClickInit);
        }
    }
}
