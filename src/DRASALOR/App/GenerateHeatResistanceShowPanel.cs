/*
 * Plays opening and closing animations for a panel and reveals its detail objects one at a time
 * when foldout messages arrive. OnStart caches child references, Content's position and BG's
 * height, then hides everything. OpenPanel fades the panel in, spreads Left, Right and Line apart,
 * and grows BG back to the cached height before the title and scroll view appear. Mask clicks are
 * ignored until the scroll view has faded in; after that, a click plays the reverse sequence and
 * deactivates the panel. OpenPanel, InitPanel and ClickMask each reset the shared state:
 * _IsCanClick, _Count and the sequence fields.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DRASALOR.App
{
    /// <summary>
    /// 电阻生热展示面板
    /// </summary>
    public class GenerateHeatResistanceShowPanel : PhysicsUIBase
    {
        #region 参数
        [Foldout("ShowPanel Params", true)]
        public GameObject        jei;
        /// <summary>
        /// Content's local position as captured in OnStart; OpenPanel restores it so each opening
        /// starts with Content in its original place.
        /// </summary>
        protected Vector3 m_LocalPos;
        /// <summary>
        /// Indexed by the integer in a ClickBtnFoldout message; OnStart and InitPanel hide every
        /// entry.
        /// </summary>
        public GameObject[]      details;

        protected Text           _TitleTxt;
        protected RectTransform  m_Content;
        protected CanvasGroup    m_ScrollViewCG;

        private RectTransform    _Mask;
        private RectTransform    _BG;
        private RectTransform    _Left;
        private RectTransform    _Right;
        private RectTransform    _Line;
        private Transform        _ScrollView;

        /// <summary>
        /// Gates ClickMask; it becomes true only when the scroll view fade at the end of the
        /// opening sequence completes.
        /// </summary>
        private bool             _IsCanClick;
        /// <summary>
        /// Number of details entries shown since the last InitPanel; with three details, the third
        /// distinct foldout turns jei on.
        /// </summary>
        private int              _Count;
        /// <summary>
        /// BG's authored height; the open sequence grows BG to it and ClickMask starts its collapse
        /// from it.
        /// </summary>
        private float            _BGHeight;
        private Sequence         _OpenSeq;
        private Sequence         _CloseSeq;
        #endregion

        #region Msg
        protected override void OnAwake()
        {
            // Subscribes to ClickBtnFoldout so ProcessEvent receives those messages.
            BindAndRegist(new ushort[]
            {
                (ushort)MsgHeatResistanceId.ClickBtnFoldout
            });
        }
        public override void ProcessEvent(MsgBase msg)
        {
            ushort type = msg.MsgId;
            switch (type)
            {
                case (ushort)MsgHeatResistanceId.ClickBtnFoldout:
                    MsgInt msgInt = msg as MsgInt;
                    if (msgInt != null)
                    {
                        // Value is used directly as the index, so it must lie in
                        // 0..details.Length-1 or the array access throws.
                        GameObject go = details[msgInt.Value];
                        // Entries that are already active are skipped, so a repeated foldout
                        // neither recounts nor resends ChageContent.
                        if (!go.activeSelf)
                        {
                            _Count++;
                            // Equality is enough because _Count rises by one per newly shown entry
                            // and only InitPanel resets it.
                            if (_Count == details.Length)
                                SetObjActive(jei, true);
                            SetObjActive(go, true);
                            SendMsg((ushort)MsgHeatResistanceId.ChageContent);
                        }
                    }
                    break;
            }
        }
        #endregion

        #region 操作
        public override void OpenPanel(params object[] objs)
        {
            // Killing running sequences first stops an in-flight close from fading out or
            // deactivating the panel after this opening begins.
            _OpenSeq?.Kill();
            _CloseSeq?.Kill();
            _OpenSeq = null;
            _CloseSeq = null;
            _IsCanClick = false;
            SetObjActive(_TitleTxt, false);
            SetObjActive(_ScrollView, false);
            SetObjActive(_Line, true);

            SetActive(true);
            if (m_Content)
                m_Content.localPosition = m_LocalPos;
            if (m_CanvasGroup && _Line && _Left && _Right && _BG)
            {
                // Collapsed start: Left, Right and Line centred, BG at zero height, Line at zero
                // width.
                _Left.anchoredPosition3D = Vector3.zero;
                _Right.anchoredPosition3D = Vector3.zero;
                _Line.anchoredPosition3D = Vector3.zero;
                _BG.SetSizeDeltaY(0);
                _Line.SetSizeDeltaX(0);

                m_CanvasGroup.alpha = 0;
                // Timeline: 0–0.5s fade in; 0.5–1s Left and Right move to minus and plus half of
                // BG's width while Line widens to BG's width at height 7; at 1s Line hides; 1–1.5s
                // BG grows to _BGHeight. With BG 800 wide, Left ends at x −400 and Right at +400.
                _OpenSeq = DOTween.Sequence()
                .Append(m_CanvasGroup.DOFade(1f, 0.5f))
                .Append(_Left.DOAnchorPos3DX(-_BG.sizeDelta.x/2,0.5f,false))
                .Insert(0.5f, _Right.DOAnchorPos3DX(_BG.sizeDelta.x / 2, 0.5f, false))
                .Insert(0.5f, _Line.DOSizeDelta(new Vector2(_BG.sizeDelta.x, 7), 0.5f, false))
                .InsertCallback(1, () =>
                {
                    SetObjActive(_Line, false);
                })
                .Append(_BG.DOSizeDelta(new Vector2(_BG.sizeDelta.x, _BGHeight), 0.5f, false).SetEase(Ease.OutSine))
                .OnComplete(() =>
                {
                    SetObjActive(_TitleTxt, true);
                    SetObjActive(_ScrollView, true);

                    // Clicks are enabled only by this fade's completion, so without a scroll-view
                    // CanvasGroup the mask stays inert for this opening.
                    if (m_ScrollViewCG)
                {
                        m_ScrollViewCG.alpha = 0;
                        m_ScrollViewCG.DOFade(1f, 0.5f).OnComplete(() =>
                        {
                            _IsCanClick = true;
                        });
                    }
                });
            }

            // Effect volume stays at 0 while open; ClosePanel and the end of the ClickMask
            // sequence set it back to 1.
            SetUIEffectVolume(0);
            StopUIEffectMusic();
            PlayOtherEffectMusic("PhysicsShowPanelOpen", false);
            m_OnOpenPanel?.Invoke();

            SendMsg((ushort)MsgHeatResistanceId.OpenHeatResistanceShowPanel);
        }
        public override void ClosePanel(params object[] objs)
        {
            // Read before InitPanel, which kills and clears _CloseSeq.
            bool closing = _CloseSeq != null && _CloseSeq.IsActive();
            InitPanel();
            SetUIEffectVolume(1);
            if (closing)
                SendMsg((ushort)MsgHeatResistanceId.CloseHeatResistanceShowPanel);
            m_OnClosePanel?.Invoke();
        }
        public override void InitPanel(params object[] objs)
        {
            _OpenSeq?.Kill();
            _CloseSeq?.Kill();
            _OpenSeq = null;
            _CloseSeq = null;
            _IsCanClick = false;
            // Resetting _Count while hiding every details entry keeps the count matched to the
            // active entries.
            _Count = 0;

            if (m_CanvasGroup)
            {
                m_CanvasGroup.alpha = 1;
                m_CanvasGroup.interactable = true;
                m_CanvasGroup.blocksRaycasts = true;
            }
            SetObjActive(jei, false);
            SetObjsActive(details, false);
            SetActive(false);
        }
        protected override void OnStart()
        {
            m_Content = this.GetAssignChildT<RectTransform>("Content");
            _TitleTxt = this.GetAssignChildT<Text>("TitleTxt");
            _BG = this.GetAssignChildT<RectTransform>("BG");
            _Mask = this.GetAssignChildT<RectTransform>("Mask");
            _Left = this.GetAssignChildT<RectTransform>("Left");
            _Right = this.GetAssignChildT<RectTransform>("Right");
            _Line = this.GetAssignChildT<RectTransform>("Line");
            _ScrollView = GetAssignChild("ScrollView");

            if (_ScrollView)
            {
                m_ScrollViewCG = _ScrollView.CanvasGroup();
                if (m_ScrollViewCG)
                {
                    m_ScrollViewCG.alpha = 0;
                    m_ScrollViewCG.interactable = true;
                    m_ScrollViewCG.blocksRaycasts = true;
                }
            }
            if (m_Content)
                m_LocalPos = m_Content.localPosition;
            if (_BG)
                _BGHeight = _BG.sizeDelta.y;
            AddPointerClickEvent(_Mask, ClickMask);
            SetObjActive(jei, false);
            SetObjsActive(details, false);
            SetObjActive(_TitleTxt, false);
            SetObjActive(_ScrollView, false);
            SetActive(false);
        }
        private void ClickMask(PointerEventData e)
        {
            if (_IsCanClick)
            {
                _IsCanClick = false;

                _OpenSeq?.Kill();
                _CloseSeq?.Kill();
                _OpenSeq = null;
                _CloseSeq = null;
                SetObjActive(_TitleTxt, false);
                SetObjActive(_ScrollView, false);
                SetObjActive(_Line, false);

                if (_BG && m_CanvasGroup)
                {
                    // Sets the expanded state the opening leaves behind, so the close starts
                    // correctly even if that sequence was killed midway.
                    _Left.anchoredPosition3D = new Vector3( -_BG.sizeDelta.x / 2, 0, 0);
                    _Right.anchoredPosition3D = new Vector3(_BG.sizeDelta.x / 2, 0, 0);
                    _Line.anchoredPosition3D = Vector3.zero;
                    _BG.SetSizeDeltaY(_BGHeight);
                    _Line.SetSizeDeltaX(_BG.sizeDelta.x);

                    m_CanvasGroup.alpha = 1;
                    // Reverse timeline: 0–0.5s BG shrinks to 0; at 0.5s Line shows; 0.5–1s Left,
                    // Right and Line converge; at 1s Line hides; 1–1.5s the panel fades out, then
                    // volume is restored, the close message is sent and the panel deactivates.
                    _OpenSeq = DOTween.Sequence()
                    .Append(_BG.DOSizeDelta(new Vector2(_BG.sizeDelta.x, 0), 0.5f, false).SetEase(Ease.InSine))
                    .InsertCallback(0.5f, () =>
                    {
                        SetObjActive(_Line, true);
                    })
                    .Append(_Left.DOAnchorPos3DX(0, 0.5f, false))
                    .Insert(0.5f, _Right.DOAnchorPos3DX(0, 0.5f, false))
                    .Insert(0.5f, _Line.DOSizeDelta(new Vector2(0, 7), 0.5f, false))
                    .InsertCallback(1, () =>
                    {
                        SetObjActive(_Line, false);
                    })
                    .Append(m_CanvasGroup.DOFade(0, 0.5f))
                    .OnComplete(() =>
                    {
                        SetUIEffectVolume(1);
                        SendMsg((ushort)MsgHeatResistanceId.CloseHeatResistanceShowPanel);
                        SetActive(false);
                    });
                }
                PlayOtherEffectMusic("PhysicsShowPanelClose", false);
                // Fires as soon as the close begins, not when the fade-out completes.
                m_OnClosePanel?.Invoke();
            }
        }
        #endregion
    }
}
