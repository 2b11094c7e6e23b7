/*
 * A Unity UI panel that opens and closes with DOTween animations and shows one PhysicsExpItem per
 * entry of the text data's ShowStrArr. OnStart looks up the child objects, builds the items and
 * records the content position and background height that the animations return to. OpenPanel
 * fades the panel in, spreads two edge pieces apart while a line grows, then expands the
 * background and reveals the title and scroll view. Only after that reveal can a click on the mask
 * play the reverse sequence. Message 3030 carries an item index to LabReport, which counts first
 * reports, fills the summary once all are reported, and reorders the items.
 */
using System.Collections.Generic;
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class PhysicsShowPanel : PhysicsUIBase
    {
        /// <summary>
        /// When true, OnStart looks up SumUp and its texts, the content height includes SumUp's
        /// height, and LabReport writes the summary once every item is reported.
        /// </summary>
        [Foldout("ShowPanel Params", true)] public bool isHasSummary = true;
        
        public GameObject expItem;
        /// <summary>
        /// Captured in OnStart so OpenPanel can put the content back at its starting position on
        /// each opening.
        /// </summary>
        protected Vector3 m_LocalPos;
        /// <summary>
        /// Height per generated item; for example, 3 items and a SumUp 200 tall give a content
        /// height of 3*420+200 = 1460.
        /// </summary>
        public float expItemHeight = 420f;
        
        /// <summary>
        /// Stays false until the scroll view has faded in, so mask clicks during the open animation
        /// are ignored; ClickMask clears it at once so the close sequence starts only once.
        /// </summary>
        protected bool m_IsCanClick;
        /// <summary>
        /// Number of items reported for the first time since the last InitPanel; the close
        /// animation does not reset it, so progress survives reopening.
        /// </summary>
        protected int m_Count;
        /// <summary>
        /// Set from ShowStrArr.Length; the loops index m_Items up to this value.
        /// </summary>
        protected int m_ItemLen;
        /// <summary>
        /// Editor-set background height, used as the target of the open animation because OpenPanel
        /// first collapses the background to 0.
        /// </summary>
        protected float m_BGHeight;

        protected List<PhysicsExpItem> m_Items = new List<PhysicsExpItem>();
        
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
        protected Transform m_ScrollView;

        protected Sequence m_OpenSeq;
        protected Sequence m_CloseSeq;
        
        protected CanvasGroup m_ScrollViewCG;

        public override void OpenPanel(params object[] objs)
        {
            // Both sequences are killed first so a reopening during an animation does not leave
            // old tweens moving the same RectTransforms.
            if (m_OpenSeq != null) m_OpenSeq.Kill();
            if (m_CloseSeq != null) m_CloseSeq.Kill();
            m_OpenSeq = null;
            m_CloseSeq = null;

            m_IsCanClick = false;

            SetObjActive(m_TitleTxt, false);
            SetObjActive(m_ScrollView, false);
            SetObjActive(m_Line, true);
            SetActive(true);

            if (m_Content) m_Content.localPosition = m_LocalPos;
            // The animation runs only when all these references exist; otherwise m_IsCanClick is
            // never set true and the mask cannot close the panel.
            if (m_CanvasGroup && m_Line && m_Left && m_Right && m_BG)
            {
                m_Left.anchoredPosition3D = Vector3.zero;
                m_Right.anchoredPosition3D = Vector3.zero;
                m_Line.anchoredPosition3D = Vector3.zero;
                m_BG.SetSizeDeltaY(0f);
                m_Line.SetSizeDeltaX(0f);
                
                m_CanvasGroup.alpha = 0;
                // Timeline: fade 0 to 0.5s, then from 0.5 to 1.0s Left and Right slide apart while
                // the line widens, the line is hidden at 1.0s, and the background grows from 1.0
                // to 1.5s. With a background 800 wide, Left ends at x -400, Right at 400, and the
                // line is 800 by 7.
                m_OpenSeq = DOTween.Sequence()
                    .Append(m_CanvasGroup.DOFade(1, 0.5f))
                    .Append(m_Left.DOAnchorPos3DX(-m_BG.sizeDelta.x / 2f, 0.5f))
                    .Insert(0.5f, m_Right.DOAnchorPos3DX(m_BG.sizeDelta.x / 2f, 0.5f))
                    .Insert(0.5f, m_Line.DOSizeDelta(new Vector2(m_BG.sizeDelta.x, 7f), 0.5f))
                    .InsertCallback(1.0f, () => { SetObjActive(m_Line, false); })
                    .Append(m_BG.DOSizeDelta(new Vector2(m_BG.sizeDelta.x, m_BGHeight), 0.5f).SetEase(Ease.InSine))
                    .OnComplete(() =>
                    {
                        SetObjActive(m_TitleTxt, true);
                        SetObjActive(m_ScrollView, true);

                        // Clicks are enabled only when the scroll view fade completes, so without
                        // a CanvasGroup on the scroll view they are never enabled.
                        if (m_ScrollViewCG)
                        {
                            m_ScrollViewCG.alpha = 0;
                            m_ScrollViewCG.DOFade(1, 0.5f).OnComplete(() => { m_IsCanClick = true; });
                        }
                    });
            }
            
            // Effect sounds are muted while the panel is open and restored when the panel
            // closes.
            SetUIEffectVolume(0);
            StopUIEffectMusic();
            PlayOtherEffectMusic("PhysicsShowPanelOpen", false);
            
            SendMsg(6016);
        }

        public override void ClosePanel(params object[] objs)
        {
            // Closes immediately without animation: restores effect volume, sends 6017 and lets
            // InitPanel reset and hide the panel.
            SetUIEffectVolume(1f);
            SendMsg(6017);
            InitPanel();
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
                // The close sequence leaves alpha at 0, so it is restored here; OpenPanel sets it
                // to 0 again before fading in.
                m_CanvasGroup.alpha = 1;
                m_CanvasGroup.interactable = true;
                m_CanvasGroup.blocksRaycasts = true;
            }

            // Clearing the summary together with m_Count means every item must be reported again
            // before the summary reappears.
            if (isHasSummary && m_TextData) SetText(m_SummaryTxt, m_TextData.EmptyStr);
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
            // Registers message 3030, which ProcessEvent routes to LabReport.
            BindAndRegist(new ushort[] { 3030 });
        }

        public override void ProcessEvent(MsgBase msg)
        {
            switch (msg.MsgId)
            {
                case 3030:
                    // Only an integer message is handled; its Value is used as the item index.
                    if (msg is MsgInt s) LabReport(s.Value);
                    break;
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

            m_ScrollView = GetAssignChild("ScrollView");
            if (m_ScrollView)
            {
                m_ScrollViewCG = m_ScrollView.CanvasGroup();

                if (m_ScrollViewCG)
                {
                    m_ScrollViewCG.alpha = 0;
                    m_ScrollViewCG.interactable = true;
                    m_ScrollViewCG.blocksRaycasts = true;
                }
            }

            // Read before any animation changes these values, so they hold the editor layout.
            if (m_Content) m_LocalPos = m_Content.localPosition;
            if (m_BG) m_BGHeight = m_BG.sizeDelta.y;

            if (isHasSummary)
            {
                m_SumUp = this.GetAssignChildT<RectTransform>("SumUp");
                if (m_SumUp)
                {
                    m_HeadTxt = this.GetAssignChildT<Text>(m_SumUp, "HeadTxt");
                    m_SummaryTxt = this.GetAssignChildT<Text>(m_SumUp, "SummaryTxt");
                }
            }
            
            AddPointerClickEvent(m_Mask, ClickMask);

            if (m_TextData)
            {
                SetText(m_TitleTxt, m_TextData.TitleStr);

                if (isHasSummary)
                {
                    SetText(m_HeadTxt, m_TextData.SummaryHeadStr);
                    SetText(m_SummaryTxt, m_TextData.EmptyStr);
                }

                if (expItem)
                {
                    m_ItemLen = m_TextData.ShowStrArr.Length;
                    // Content height covers every item plus the summary block when present.
                    m_Content.SetSizeDeltaY(m_ItemLen * expItemHeight + (isHasSummary && m_SumUp ? m_SumUp.sizeDelta.y : 0));
                    for (int i = 0; i < m_ItemLen; i++)
                    {
                        // Items are created in ShowStrArr order, so m_Items[i] pairs with
                        // ShowStrArr[i].
                        GameObject go = Instantiate(expItem, m_Content);
                        if (go)
                        {
                            PhysicsExpItem item = go.GetComponent<PhysicsExpItem>();
                            if (item && m_Items != null) m_Items.Add(item);
                        }
                    }

                    // Moves the summary below all generated items.
                    if (isHasSummary && m_SumUp) m_SumUp.SetAsLastSibling();
                    
                    // Items are set up only when every instance carried a PhysicsExpItem, which
                    // keeps the index pairing with ShowStrArr intact.
                    if (!m_Items.IsNullOrEmpty() && m_Items.Count == m_ItemLen)
                    {
                        for (int i = 0; i < m_ItemLen; i++)
                        {
                            m_Items[i].OnStart(m_TextData.ShowStrArr[i], isHasSummary);
                        }
                    }
                }
            }
            
            // The panel starts hidden and is shown by OpenPanel.
            SetObjActive(m_TitleTxt, false);
            SetObjActive(m_ScrollView, false);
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
                SetObjActive(m_ScrollView, false);
                SetObjActive(m_Line, false);

                // The layout is set to the fully open state first so the reverse sequence always
                // starts from the same positions and sizes.
                if (m_BG && m_CanvasGroup)
                {
                    m_Left.anchoredPosition3D = new Vector3(-m_BG.sizeDelta.x / 2f, 0f, 0f);
                    m_Right.anchoredPosition3D = new Vector3(m_BG.sizeDelta.x / 2f, 0f, 0f);
                    m_Line.anchoredPosition3D = Vector3.zero;
                    m_BG.SetSizeDeltaY(m_BGHeight);
                    m_Line.SetSizeDeltaX(m_BG.sizeDelta.x);

                    m_CanvasGroup.alpha = 1;
                    // Timeline: the background shrinks from 0 to 0.5s, the line is shown at 0.5s,
                    // Left, Right and the line move back to the centre until 1.0s, the line is
                    // hidden, then the panel fades out until 1.5s. Volume is restored and 6017
                    // sent only on completion, and InitPanel is not called here.
                    m_CloseSeq = DOTween.Sequence()
                        .Append(m_BG.DOSizeDelta(new Vector2(m_BG.sizeDelta.x, 0f), 0.5f).SetEase(Ease.OutSine))
                        .InsertCallback(0.5f,() => { SetObjActive(m_Line, true); })
                        .Append(m_Left.DOAnchorPos3DX(0, 0.5f))
                        .Insert(0.5f, m_Right.DOAnchorPos3DX(0, 0.5f))
                        .Insert(0.5f, m_Line.DOSizeDelta(new Vector2(0, 7), 0.5f))
                        .InsertCallback(1.0f,() => { SetObjActive(m_Line, false); })
                        .Append(m_CanvasGroup.DOFade(0, 0.5f))
                        .OnComplete(() =>
                        {
                            SetUIEffectVolume(1f);
                            SendMsg(6017);
                            SetActive(false);
                        });
                }
                
                PlayOtherEffectMusic("PhysicsShowPanelClose", false);
            }
        }

        protected virtual void LabReport(int index)
        {
            if (!m_Items.IsNullOrEmpty())
            {
                // The index comes straight from the message and must lie within m_Items.
                PhysicsExpItem item = m_Items[index];
                if (item)
                {
                    // Only a first report counts; with 4 items the summary appears on the fourth
                    // distinct index, and repeated indices add nothing.
                    if (item.IsNew)
                    {
                        m_Count++;
                        if (isHasSummary && m_Count == m_ItemLen) SetText(m_SummaryTxt, m_TextData.SummaryStr);
                        item.ExpOver();

                        // 3031 is sent once per item, on its first report.
                        SendMsg(3031);
                    }
                    
                    // The reported item moves to the top of the list whether new or not, then
                    // SetIndex is called on every item after the reorder.
                    item.transform.SetAsFirstSibling();
                    for (int i = 0; i < m_ItemLen; i++)
                    {
                        m_Items[i].SetIndex();
                    }
                }
            }
        }
    }
}
