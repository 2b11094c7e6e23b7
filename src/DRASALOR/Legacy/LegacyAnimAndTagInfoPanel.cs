/*
 * Info panel that steps a progress index through the detail texts and sends it on 3012 or 3013 for
 * animation. It also sends it on 3010 or 3011, filtered by tagId. Only indexes listed in tagId
 * pass through; any other index goes out as -1, and every index does when tagId is null. For
 * example, with tagId {1,3}, index 2 sends -1.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRASALOR.Legacy
{
    public class LegacyAnimAndTagInfoPanel : LegacyTagInfoPanel
    {
        [Tooltip("显示的标签ID")]
        public System.Collections.Generic.List<int> tagId;

        protected override void ClickLBtn()
        {
            m_Progress--;
            if (m_Progress == 0)
            {
                SetInteractable(m_SwitchLBtn, false);
            }
            SendIntMsg(3013, m_Progress);
            SendIntMsg(3011, (tagId != null && tagId.Contains(m_Progress)) ? m_Progress : -1);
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
                // Moving past the last text reports index 0 on 3011, filtered the same way.
                SendIntMsg(3011, (tagId != null && tagId.Contains(0)) ? 0 : -1);
                Init();
            }
            else
            {
                SendIntMsg(3012, m_Progress);
                SendIntMsg(3010, (tagId != null && tagId.Contains(m_Progress)) ? m_Progress : -1);
                SetDetailsTxt(m_Progress);
            }
        }
    }
}
