/*
 * Info panel that steps a progress index through the detail texts, sending it on 6011 or 6012 and,
 * for animation, on 3012 or 3013. tagId lists indexes to leave out. A listed index goes out as -1,
 * and so does every index when tagId is null, because the check requires a list. For example, with
 * tagId {2}, index 2 sends -1 and index 1 sends 1.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRASALOR.Legacy
{
    public class LegacyCharacterAndAnimInfoPanel : LegacyTagInfoPanel
    {
        [Tooltip("不显示的动画ID")]
        public System.Collections.Generic.List<int> tagId;

        protected override void ClickLBtn()
        {
            m_Progress--;
            if (m_Progress == 0)
            {
                SetInteractable(m_SwitchLBtn, false);
            }
            SendIntMsg(3013, (tagId != null && !tagId.Contains(m_Progress)) ? m_Progress : -1);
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
                SendIntMsg(3013, (tagId != null && !tagId.Contains(0)) ? 0 : -1);
                SendIntMsg(6012, 0);
                Init();
            }
            else
            {
                SendIntMsg(3012, (tagId != null && !tagId.Contains(m_Progress)) ? m_Progress : -1);
                SendIntMsg(6012, m_Progress);
                SetDetailsTxt(m_Progress);
            }
        }
    }
}
