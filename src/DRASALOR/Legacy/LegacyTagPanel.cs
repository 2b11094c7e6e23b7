using System.Collections.Generic;

namespace DRASALOR.Legacy
{
    /// <summary>
    /// 标签面板：of its tag items (LegacyTagItem children) shows the one whose id comes with 3010
    /// (a step on, LegacyCharacterBase.SwitchTagSeq) or 3011 (a step back) and hides the others;
    /// -1 hides them all
    /// </summary>
    public class LegacyTagPanel : LegacyUIBase
    {
        private const ushort SwitchTagSeqMsgId = 3010;
        private const ushort SwitchTagBackMsgId = 3011;

        protected LegacyTagItem[] m_TagItems;

        protected override void OnAwake()
        {
            m_MsgIds = new List<ushort> { SwitchTagSeqMsgId, SwitchTagBackMsgId };
            RegistSelf(this, m_MsgIds);
        }

        public override void ProcessEvent(LegacyMsgBase msg)
        {
            switch (msg.MsgId)
            {
                case SwitchTagSeqMsgId:
                case SwitchTagBackMsgId:
                    SwitchTag(((LegacyMsgInt)msg).Value);
                    break;
            }
        }

        protected virtual void SwitchTag(int tagId)
        {
            if (m_TagItems != null)
            {
                for (int i = 0; i < m_TagItems.Length; i++)
                {
                    SetObjActive(m_TagItems[i], m_TagItems[i].id == tagId);
                }
            }
        }

        /// <summary>
        /// A closed panel shows no tag when it opens again.
        /// </summary>
        protected override void ResetPanel()
        {
            SwitchTag(-1);
        }

        protected override void OnStart()
        {
            m_TagItems = this.GetAllChildT<LegacyTagItem>(false);
            SetActive(false);
        }
    }
}
