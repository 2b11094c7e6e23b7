/*
 * Info panel that steps a progress index through the detail texts, sending it on 6011 or 6012 and,
 * for tags, on 3010 forward or 3011 back. tagId lists indexes to exclude, and those go out as -1,
 * as does every index when tagId is null. Moving right past the last text reports 0 on 3011 and
 * 6012 and calls Init.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRASALOR.Legacy
{
    public class LegacyCharacterAndTagInfoPanel : LegacyTagInfoPanel
    {
        [Tooltip("不显示的标签ID")]
        public System.Collections.Generic.List<int> tagId;

        protected override void ClickLBtn()
        {
            m_Progress--;
            if (m_Progress == 0)
            {
                SetInteractable(m_SwitchLBtn, false);
            }
            SendIntMsg(3011, (tagId != null && !tagId.Contains(m_Progress)) ? m_Progress : -1);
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
                SendIntMsg(3011, (tagId != null && !tagId.Contains(0)) ? 0 : -1);
                SendIntMsg(6012, 0);
                Init();
            }
            else
            {
                SendIntMsg(3010, (tagId != null && !tagId.Contains(m_Progress)) ? m_Progress : -1);
                SendIntMsg(6012, m_Progress);
                SetDetailsTxt(m_Progress);
            }
        }
    }
}
