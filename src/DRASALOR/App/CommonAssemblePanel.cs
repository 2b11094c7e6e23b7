using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DRASALOR.Core;

namespace DRASALOR.App
{
    /// <summary>
    /// 拼装面板 (UIPanelName.AssemblePanel) of a pack lesson (CommonCharacterPackBase), the App twin
    /// of LegacyAssemblePanel: one drag item (an Image under DragItem) per part of the model, named
    /// as the part. Beginning a drag on an item sends 6022 with its name (the part follows the touch),
    /// ending it sends 6023 (the part is let go). A part put in its place sends 3018 with its name,
    /// and its item turns gray and takes no more drags.
    /// </summary>
    public class CommonAssemblePanel : CommonUIBase
    {
        private const ushort MATCH_ITEM = 3018;   // DragItemByTrigger/ByRay: a part is in its place
        private const ushort START_DRAG = 6022;
        private const ushort END_DRAG = 6023;

        protected List<string> m_MatchItem = new List<string>();
        protected Image[] m_DragItems;

        #region 重写
        /// <summary>
        /// Clears the matches and makes every item white and draggable again.
        /// </summary>
        public override void InitPanel(params object[] objs)
        {
            m_MatchItem.Clear();
            if (!m_DragItems.IsNullOrEmpty())
            {
                for (int i = 0; i < m_DragItems.Length; i++)
                {
                    m_DragItems[i].raycastTarget = true;
                    m_DragItems[i].color = Color.white;
                }
            }
        }

        protected override void OnAwake()
        {
            BindAndRegist(MATCH_ITEM);
        }

        public override void ProcessEvent(MsgBase msg)
        {
            if (msg.MsgId == MATCH_ITEM)
            {
                string itemName = ((MsgString)msg).Value;
                m_MatchItem.Add(itemName);
                if (!m_DragItems.IsNullOrEmpty())
                {
                    for (int i = 0; i < m_DragItems.Length; i++)
                    {
                        if (itemName == m_DragItems[i].name)
                        {
                            m_DragItems[i].raycastTarget = false;
                            m_DragItems[i].color = Color.gray;
                        }
                    }
                }
            }
        }

        protected override void OnStart()
        {
            // The drag items are the children of DragItem, with an Image added where missing.
            m_DragItems = GetLinealChildT<Image>(GetAssignChild("DragItem"));
            if (!m_DragItems.IsNullOrEmpty())
            {
                for (int i = 0; i < m_DragItems.Length; i++)
                {
                    Transform tran = m_DragItems[i].transform;
                    AddBeginDragEvent(tran, (e) =>
                    {
                        // All items stop taking raycasts during a drag, so one part moves at a time.
                        for (int j = 0; j < m_DragItems.Length; j++)
                        {
                            m_DragItems[j].raycastTarget = false;
                        }
                        SendStringMsg(START_DRAG, tran.name);
                    });
                    AddEndDragEvent(tran, (e) =>
                    {
                        // Only the items not yet matched take drags again.
                        for (int j = 0; j < m_DragItems.Length; j++)
                        {
                            if (!m_MatchItem.Contains(m_DragItems[j].name))
                            {
                                m_DragItems[j].raycastTarget = true;
                            }
                        }
                        SendStringMsg(END_DRAG, tran.name);
                    });
                }
            }
            SetActive(false);
        }
        #endregion
    }
}
