/*
 * Info panel that steps a progress index through the detail texts, sending it on 6011 going back
 * and 6012 going forward. Moving right past the last text sends 0 on 6012 and calls Init instead
 * of showing an out-of-range text.
 */
namespace DRASALOR.Legacy
{
    public class LegacyCharacterInfoPanel : LegacyTagInfoPanel
    {
        protected override void ClickLBtn()
        {
            m_Progress--;
            if (m_Progress == 0)
            {
                SetInteractable(m_SwitchLBtn, false);
            }
            SendIntMsg(6011, m_Progress);
            SetDetailsTxt(m_Progress);
        }
        protected override void ClickRBtn()
        {
            if (m_Progress == 0)
            {
                SetInteractable(m_SwitchLBtn, true);
            }
            m_Progress++;
            if (m_Progress == m_DetailsTxtArr.Length)
            {
                SendIntMsg(6012, 0);
                Init();
            }
            else
            {
                SendIntMsg(6012, m_Progress);
                SetDetailsTxt(m_Progress);
            }
        }
    }
}
