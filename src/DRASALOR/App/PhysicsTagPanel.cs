/*
 * Shows only the tag items whose id matches a requested tag and hides the rest. Messages 3010 and
 * 3011 drive it, and so does InitPanel, which selects the inspector tagID each time the panel is
 * initialised. OnStart collects the TagItem children, labels the i-th item with the i-th entry of
 * TagDetailTxtArr, and leaves the panel inactive.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

using DRASALOR.Core;

#pragma warning disable CS0436

namespace DRASALOR.App
{
    /// <summary>
    /// 标签面板
    /// </summary>
    public class PhysicsTagPanel : PhysicsUIBase
    {
        private const ushort SwitchTagSeqMsgId = 3010;
        private const ushort SwitchTagBackMsgId = 3011;

        [Foldout("TagPanel Params", true)]
        public int tagID;

        /// <summary>
        /// Filled once in OnStart; both switch methods do nothing while it is null or empty.
        /// </summary>
        protected TagItem[] m_TagItems;

        public override void InitPanel(params object[] objs)
        {
            SwitchTagSeq(tagID);
        }

        protected override void OnAwake()
        {
            BindAndRegist(new ushort[] { SwitchTagSeqMsgId, SwitchTagBackMsgId });
        }

        public override void ProcessEvent(MsgBase msg)
        {
            switch (msg.MsgId)
            {
                case SwitchTagSeqMsgId:
                    if (msg is MsgInt msgIntS)
                    {
                        SwitchTagSeq(msgIntS.Value);
                    }
                    break;
                case SwitchTagBackMsgId:
                    if (msg is MsgInt msgIntB)
                    {
                        SwitchTagBack(msgIntB.Value);
                    }
                    break;
            }
        }

        protected override void OnStart()
        {
            m_TagItems = this.GetLinealChildT<TagItem>(true);

            // 标签文本匹配
            if (!m_TagItems.IsNullOrEmpty() && m_TextData && !m_TextData.TagDetailTxtArr.IsNullOrEmpty())
            {
                for (var i = 0; i < m_TagItems.Length; ++i)
                {
                    // Labels are paired by position, so TagDetailTxtArr needs at least as many
                    // entries as there are tag items.
                    SetText(m_TagItems[i].GetComponentInChildren<Text>(), m_TextData.TagDetailTxtArr[i]);
                }
            }

            SetActive(false);
        }

        /// <summary>
        /// An id that matches no item hides them all; duplicate ids show every matching item.
        /// </summary>
        protected virtual void SwitchTagSeq(int tagId)
        {
            if (!m_TagItems.IsNullOrEmpty())
            {
                for (var i = 0; i < m_TagItems.Length; ++i)
                {
                    SetObjActive(m_TagItems[i], m_TagItems[i].id == tagId);
                }
            }
        }

        protected virtual void SwitchTagBack(int tagId)
        {
            if (!m_TagItems.IsNullOrEmpty())
            {
                // Same end state as SwitchTagSeq; only the toggle order differs, last item first.
                for (var i = m_TagItems.Length - 1; i >= 0; --i)
                {
                    SetObjActive(m_TagItems[i], m_TagItems[i].id == tagId);
                }
            }
        }
    }
}
