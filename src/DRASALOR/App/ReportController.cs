/*
 * Runs a report panel that opens with a staged DOTween animation and closes with a matching
 * collapse when the mask is clicked. OnStart caches the child references, the content position and
 * the background's designed height, which OpenPanel and ClickMask later animate toward or from.
 * Message 3030 carrying an int goes through LabReport, which reveals that many data rows and
 * switches the result and info objects. The open and close sequences are stored so each open, mask
 * close or reset kills the running one first, and m_IsCanClick blocks the mask until opening
 * finishes.
 */
using UnityEngine;
using DRASALOR.Core;
using Object = UnityEngine.Object;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using System.Collections.Generic;

namespace DRASALOR.App
{
    public class ReportController : PhysicsUIBase
    {
        [Foldout("ShowPanel Params", true)]
        public bool isHasSummary = true;
        /// <summary>
        /// Content's local position captured in OnStart and restored at every open.
        /// </summary>
        protected Vector3 m_LocalPos;
        public float expItemHeight = 420f;
        public GameObject expItem;
        /// <summary>
        /// Becomes true only when the open sequence completes, and is cleared on reopen, reset and
        /// mask click, so the mask cannot start a close mid-opening or run it twice.
        /// </summary>
        protected bool m_IsCanClick;

        /// <summary>
        /// Last value passed to LabReport; InitPanel puts it back to zero.
        /// </summary>
        protected int m_Count;
        /// <summary>
        /// Length of m_TextData.ShowStrArr, set in OnStart; it bounds both the item reset loop in
        /// InitPanel and the row loop in LabReport.
        /// </summary>
        protected int m_ItemLen;
        /// <summary>
        /// Designed background height, read in OnStart before any animation sets it to zero; the
        /// open sequence grows the background back to it and ClickMask restores it before
        /// collapsing.
        /// </summary>
        protected float m_BGHeight;
        protected Text m_HeadTxt;
        protected Text m_SummaryTxt;
        protected Text m_TitleTxt;

        protected RectTransform m_Mask;
        protected RectTransform m_BG;
        protected RectTransform m_Left;
        protected RectTransform m_Right;
        protected RectTransform m_Line;
        protected RectTransform m_SumUp;
        protected RectTransform m_Content;

        protected Sequence m_OpenSeq;
        protected Sequence m_CloseSeq;

        protected List<PhysicsExpItem> m_Items = new List<PhysicsExpItem>();

        public override void OpenPanel(params object[] objs)
        {
            // Killing any running sequence keeps two tweens from driving the same rects when the
            // panel is reopened mid-animation.
            if (m_OpenSeq != null) m_OpenSeq.Kill();
            if (m_CloseSeq != null) m_CloseSeq.Kill();
            m_OpenSeq = null;
            m_CloseSeq = null;

            m_IsCanClick = false;
            SetObjActive(m_TitleTxt, false);
            SetObjActive(m_Line, true);
            SetActive(true);

            SetObjActive(m_Content, false);
            if (m_Content)
                m_Content.localPosition = m_LocalPos;

            // The animation needs all five references; without them the panel just appears and
            // m_IsCanClick stays false, so the mask cannot close it.
            if (m_CanvasGroup && m_Line && m_Left && m_Right && m_BG)
            {
                m_Left.anchoredPosition3D = Vector3.zero;
                m_Right.anchoredPosition3D = Vector3.zero;
                m_Line.anchoredPosition3D = Vector3.zero;

                m_BG.SetSizeDeltaY(0);
                m_Line.SetSizeDeltaX(0);
                m_CanvasGroup.alpha = 0;

                // Timeline: 0 to 0.5s fade in; 0.5 to 1s Left and Right slide to minus and plus
                // half the background width while Line widens to full width at height 7; at 1s
                // Line is hidden; 1 to 1.5s the background grows linearly from 0 to m_BGHeight.
                // With a width of 800, Left ends at -400 and Right at 400.
                m_OpenSeq = DOTween.Sequence()
                    .Append(m_CanvasGroup.DOFade(1, 0.5F))
                    .Append(m_Left.DOAnchorPos3DX(-m_BG.sizeDelta.x / 2, 0.5F))
                    .Insert(0.5f, m_Right.DOAnchorPos3DX(m_BG.sizeDelta.x / 2, 0.5F))
                    .Insert(0.5f, m_Line.DOSizeDelta(new Vector2(m_BG.sizeDelta.x, 7), 0.5f))
                    .InsertCallback(1f, () => { SetObjActive(m_Line, false); })
                    .Append(m_BG.DOSizeDelta(new Vector2(m_BG.sizeDelta.x, m_BGHeight), 0.5f).SetEase(Ease.Linear))
                    .OnComplete(() =>
                    {
                        // Title and content are shown only once the background has fully grown.
                        SetObjActive(m_TitleTxt, true);
                        SetObjActive(m_Content, true);
                        m_IsCanClick = true;
                    });
            }

            PlayUIEffectMusic("PhysicsShowPanelOpen");
            m_OnOpenPanel?.Invoke();
            SendMsg(6016);
        }

        public override void ClosePanel(params object[] objs)
        {
            // Unlike ClickMask, this resets and hides at once with no closing animation.
            InitPanel();
            m_OnClosePanel?.Invoke();
        }

        public override void InitPanel(params object[] objs)
        {
            if (m_OpenSeq != null) m_OpenSeq.Kill();
            if (m_CloseSeq != null) m_CloseSeq.Kill();
            m_OpenSeq = null;
            m_CloseSeq = null;
            m_IsCanClick = false;

            m_Count = 0;

            if (m_CanvasGroup)
            {
                m_CanvasGroup.alpha = 1;
                m_CanvasGroup.interactable = true;
                m_CanvasGroup.blocksRaycasts = true;
            }

            if (isHasSummary && m_TextData)
            {
                SetText(m_SummaryTxt, m_TextData.EmptyStr);
            }
            // Relies on m_Items holding at least m_ItemLen entries whenever it is not empty.
            if (!m_Items.IsNullOrEmpty())
            {
                for (int i = 0; i < m_ItemLen; i++)
                {
                    m_Items[i].Init();
                }
            }
            SetActive(false);
        }

        protected override void OnAwake()
        {
            // Subscribes to message 3030, which ProcessEvent routes to LabReport.
            BindAndRegist(new ushort[] { 3030 });
        }

        public override void ProcessEvent(MsgBase msg)
        {
            if (msg.MsgId == 3030)
            {
                // A 3030 message that is not a MsgInt is ignored.
                if (msg is MsgInt msgInt)
                {
                    LabReport(msgInt.Value);
                }
            }
        }

        protected override void OnStart()
        {
            m_TitleTxt = this.GetAssignChildT<Text>("TitleTxt");
            m_Content = this.GetAssignChildT<RectTransform>("Content");
            m_BG = this.GetAssignChildT<RectTransform>("BG");

            m_Mask = this.GetAssignChildT<RectTransform>("Mask");
            m_Left = this.GetAssignChildT<RectTransform>("Left");
            m_Right = this.GetAssignChildT<RectTransform>("Right");
            m_Line = this.GetAssignChildT<RectTransform>("Line");

            // Captured here, before any animation moves Content.
            if (m_Content)
                m_LocalPos = m_Content.localPosition;

            if (m_BG)
                m_BGHeight = m_BG.sizeDelta.y;

            if (isHasSummary)
            {
                m_SumUp = this.GetAssignChildT<RectTransform>("SumUp");
                if (m_SumUp)
                {
                    m_HeadTxt = this.GetAssignChildT<Text>(m_SumUp, "HeadTxt");
                    m_SummaryTxt = this.GetAssignChildT<Text>(m_SumUp, "SummaryTxt");
                }
            }

            // Clicking the mask is the animated close path.
            AddPointerClickEvent(m_Mask, ClickMask);

            if (m_TextData)
            {
                SetText(m_TitleTxt, m_TextData.TitleStr);
                if (isHasSummary)
                {
                    SetText(m_HeadTxt, m_TextData.SummaryHeadStr);
                    SetText(m_SummaryTxt, m_TextData.EmptyStr);
                }
                // Without m_TextData, m_ItemLen stays 0 and LabReport toggles no data rows.
                m_ItemLen = m_TextData.ShowStrArr.Length;
            }
            SetObjActive(m_TitleTxt, false);
            SetActive(false);
        }

        protected virtual void ClickMask(PointerEventData e)
        {
            if (m_IsCanClick)
            {
                m_IsCanClick = false;

                if (m_OpenSeq != null) m_OpenSeq.Kill();
                if (m_CloseSeq != null) m_CloseSeq.Kill();
                m_OpenSeq = null;
                m_CloseSeq = null;

                SetObjActive(m_TitleTxt, false);
                SetObjActive(m_Line, false);
                SetObjActive(m_Content, false);

                // Snaps to the fully open layout first so the close sequence always starts from
                // the same state.
                if (m_BG && m_CanvasGroup)
                {
                    m_Left.anchoredPosition3D = new Vector3(-m_BG.sizeDelta.x / 2, 0, 0);
                    m_Right.anchoredPosition3D = new Vector3(m_BG.sizeDelta.x / 2, 0, 0);
                    m_Line.anchoredPosition3D = Vector3.zero;

                    m_BG.SetSizeDeltaY(m_BGHeight);
                    m_Line.SetSizeDeltaX(m_BG.sizeDelta.x);
                    m_CanvasGroup.alpha = 1;

                    // Timeline: 0 to 0.5s the background collapses to height 0 with InExpo; at
                    // 0.5s Line is shown; 0.5 to 1s the bars return to centre while Line shrinks
                    // to zero width; at 1s Line is hidden; 1 to 1.5s fade out, then message 6017
                    // is sent and the panel deactivates.
                    m_CloseSeq = DOTween.Sequence()
                        .Append(m_BG.DOSizeDelta(new Vector2(m_BG.sizeDelta.x, 0), 0.5F).SetEase(Ease.InExpo))
                        .InsertCallback(0.5f, () => { SetObjActive(m_Line, true); })
                        .Append(m_Left.DOAnchorPos3DX(0, 0.5f))
                        .Insert(0.5f, m_Right.DOAnchorPos3DX(0, 0.5f))
                        .Insert(0.5f, m_Line.DOSizeDelta(new Vector2(0, 7), 0.5f))
                        .InsertCallback(1f, () => { SetObjActive(m_Line, false); })
                        .Append(m_CanvasGroup.DOFade(0, 0.5F))
                        .OnComplete(() =>
                        {
                            SendMsg(6017);
                            SetActive(false);
                        });
                }
                PlayUIEffectMusic("PhysicsShowPanelClose");
                // The close callback fires right away, while 6017 is sent only after the animation
                // ends.
                m_OnClosePanel?.Invoke();
            }
        }

        protected virtual void LabReport(int index)
        {
            m_Count = index;
            // Rows are named data1 to dataN, and row i is shown when i is at most index. With
            // m_ItemLen 5 and index 3, rows 1 to 3 show, rows 4 and 5 hide, TextInfo shows, and
            // the curve line and TextResult stay hidden.
            for (int i = 1; i <= m_ItemLen; i++)
            {
                string show_path = "table/data" + i;
                SetObjActive(m_Content.transform.Find(show_path).gameObject, i <= index);
            }
            GameObject line_go = m_Content.transform.Find("quxian/line").gameObject;
            SetObjActive(line_go, index == m_ItemLen);
            GameObject outcome_go = m_Content.transform.Find("tongjiecontent/TextResult").gameObject;
            SetObjActive(outcome_go, index == m_ItemLen);
            GameObject info_go = m_Content.transform.Find("tongjiecontent/TextInfo").gameObject;
            SetObjActive(info_go, index < m_ItemLen);
            // Message 3031 is sent only for a positive index; index 0 just hides every row.
            if (index > 0)
            {
                SendMsg(3031);
            }
        }
    }
}
