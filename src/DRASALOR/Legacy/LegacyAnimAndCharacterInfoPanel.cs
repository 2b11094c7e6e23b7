/*
 * Info panel whose left and right buttons step a progress index through the detail texts and
 * broadcast it on the animation and character channels. Pressing right on the last text, for
 * example index 3 of 4, sends 0 on 3013 and 6012 and calls Init instead of showing index 4.
 */
namespace DRASALOR.Legacy
{
    public class LegacyAnimAndCharacterInfoPanel : LegacyTagInfoPanel
    {
        protected override void ClickLBtn()
        {
            m_Progress--;
            if (m_Progress == 0)
            {
                SetInteractable(m_SwitchLBtn, false);
            }
            SendIntMsg(3013, m_Progress);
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
                SendIntMsg(3013, 0);
                SendIntMsg(6012, 0);
                Init();
            }
            else
            {
                SendIntMsg(3012, m_Progress);
                SendIntMsg(6012, m_Progress);
                SetDetailsTxt(m_Progress);
            }
        }
    }
}
