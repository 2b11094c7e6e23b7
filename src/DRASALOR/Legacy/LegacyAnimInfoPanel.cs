/*
 * Info panel that steps a progress index through the detail texts, sending it on 3012 going
 * forward and 3013 going back. The left button is disabled at index 0. Moving right past the last
 * text sends 0 on 3013 and calls Init.
 */
namespace DRASALOR.Legacy
{
    public class LegacyAnimInfoPanel : LegacyTagInfoPanel
    {
        protected override void ClickLBtn()
        {
            m_Progress--;
            if (m_Progress == 0)
            {
                SetInteractable(m_SwitchLBtn, false);
            }
            SendIntMsg(3013, m_Progress);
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
                SendIntMsg(3013, 0);
                Init();
            }
            else
            {
                SendIntMsg(3012, m_Progress);
                SetDetailsTxt(m_Progress);
            }
        }
    }
}
