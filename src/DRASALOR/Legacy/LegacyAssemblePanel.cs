/*
 * Drag-and-drop assembly panel whose draggable parts are the Image children of DragItem. InitPanel
 * pushes the panel one screen width to the right and resets every part. OpenPanel slides it back
 * to the X recorded in Start, then opens the guide once and shakes each part. Drags only broadcast
 * the part name on 6022 and 6023. A part becomes matched when message 3018 names it, which greys
 * it and keeps its raycast off until the next InitPanel.
 */
using DG.Tweening;

using System.Collections.Generic;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DRASALOR.Legacy
{
    public class LegacyAssemblePanel : LegacyUIBase
    {
        public float moveDuration = 0.2f;
        public float shakeDuration = 0.5f;
        /// <summary>
        /// Each part shakes along X with a strength picked per part by Random.Range between the min
        /// and the max, for example 85 for 80 and 90.
        /// </summary>
        public float shakeStrengthMin = 80f;
        public float shakeStrengthMax = 90f;

        /// <summary>
        /// True while the guide panel is open. The first completed slide-in sets it, and the first
        /// drag or InitPanel clears it.
        /// </summary>
        protected bool m_IsShowGuide = false;
        /// <summary>
        /// Names of matched parts, whose raycast EndDrag leaves off. Duplicates are kept, but only
        /// membership is ever checked.
        /// </summary>
        protected System.Collections.Generic.List<string> m_MatchItem = new System.Collections.Generic.List<string>();
        protected int m_Len = 0;
        protected float m_OriginalPosX = 0;
        protected Vector3 m_OriginalDragItemPos;
        protected Transform m_DragItem = null;
        protected Image[] m_DragItems = null;
        protected Tweener m_Tweener = null;

        #region 重写


        public override void InitPanel()
        {
            // Kills an unfinished slide-in without completing it, so its OnComplete cannot open
            // the guide or shake parts after the reset.
            if(m_Tweener != null)
            {
                m_Tweener.Kill(false);
                m_Tweener = null;
            }
            if(m_MatchItem != null)
            {
                m_MatchItem.Clear();
            }
            if (m_DragItems != null && m_Len > 0)
            {
                for (int i = 0; i < m_Len; i++)
                {
                    m_DragItems[i].raycastTarget = true;
                    m_DragItems[i].color = Color.white;
                }
            }
            m_IsShowGuide = false;
            SetLocalPos(m_DragItem, m_OriginalDragItemPos);
            // Offsets the panel one screen width to the right so that OpenPanel can slide it back
            // to m_OriginalPosX.
            SetLocalPos(new Vector3(transform.localPosition.x + Screen.width, transform.localPosition.y, 0));
        }

        public override void OpenPanel()
        {
            SetActive(true);
            // Stored so that InitPanel can kill it; the guide and the shakes start only when the
            // slide completes.
            m_Tweener = transform.DOLocalMoveX(m_OriginalPosX, moveDuration, false).OnComplete(() =>
            {
                if (!m_IsShowGuide)
                {
                    m_IsShowGuide = true;
                    OpenPanel(LegacyUIPanelName.GuidePanel);
                }
                if (m_DragItems != null && m_Len > 0)
                {
                    for (int i = 0; i < m_Len; i++)
                    {
                        // The arguments are duration, strength, vibrato 10, randomness 90, no
                        // snapping and fade out, so each part jitters horizontally and then
                        // settles.
                        m_DragItems[i].transform.DOShakePosition(shakeDuration,
                            new Vector3(Random.Range(shakeStrengthMin, shakeStrengthMax), 0, 0), 10, 90, false, true)
                            .SetEase(Ease.OutBack);
                    }
                }
            });
        }

        protected override void OnAwake()
        {
            m_MsgIds = new System.Collections.Generic.List<ushort>(1) { LegacyMsgId.MSGID_3018 };
            RegistSelf(this, m_MsgIds);
        }

        public override void ProcessEvent(LegacyMsgBase msg)
        {
            ushort msgId = msg.MsgId;
            if (msgId == LegacyMsgId.MSGID_3018)
            {
                string itemName = ((LegacyMsgString)msg).Value;
                // Recorded before greying, so a drag in progress that ends afterwards re-enables
                // every part except this one.
                m_MatchItem.Add(itemName);
                if (m_DragItems != null && m_Len > 0)
                {
                    for (int i = 0; i < m_Len; i++)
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

        protected override void Start()
        {
            m_DragItem = GetChild("DragItem");
            m_DragItems = this.GetAllChildT<Image>(m_DragItem, true);
            // The resting X captured at Start, which OpenPanel always tweens back to.
            m_OriginalPosX = transform.localPosition.x;
            if (LegacySceneMgr.Instance)
            {
                m_IsFirstEnter = LegacySceneMgr.Instance.IsFirstEnter;
            }
            if (m_DragItem)
            {
                m_OriginalDragItemPos = m_DragItem.localPosition;
            }
            if (m_DragItems != null && m_DragItems.Length > 0)
            {
                m_Len = m_DragItems.Length;
                for (int i = 0; i < m_Len; i++)
                {
                    Transform tran = m_DragItems[i].transform;
                    AddPointerDownEvent(tran, (e) =>
                    {
                        SendMsg(6016);
                    });
                    AddPointerUpEvent(tran, (e) =>
                    {
                        SendMsg(6017);
                    });
                    AddBeginDragEvent(tran, (e) =>
                    {
                        if (m_IsShowGuide)
                        {
                            m_IsShowGuide = false;
                            ClosePanel(LegacyUIPanelName.GuidePanel);
                        }
                        if (m_DragItems != null && m_Len > 0)
                        {
                            // Turns off raycasts on every part, the dragged one included, so no
                            // second part can be grabbed during the drag.
                            for (int j = 0; j < m_Len; j++)
                            {
                                m_DragItems[j].raycastTarget = false;
                            }
                        }
                        SendStringMsg(6022, tran.name);
                    });
                    AddEndDragEvent(tran, (e) =>
                    {
                        if (m_DragItems != null && m_Len > 0)
                        {
                            for (int j = 0; j < m_Len; j++)
                            {
                                // Only unmatched parts become clickable again; matched ones stay
                                // off until InitPanel.
                                if (!m_MatchItem.Contains(m_DragItems[j].name))
                                {
                                    m_DragItems[j].raycastTarget = true;
                                }
                            }
                        }
                        SendStringMsg(6023, tran.name);
                    });
                }
            }
            SetActive(false);
        }
        #endregion
    }
}
