/*
 * Analysis panel that reveals one detail object for each int message 3030 and shows jei once every
 * detail is visible. OpenPanel unfolds the frame with a three-stage DOTween sequence and ClickMask
 * folds it back; both kill any running sequence first so only one plays at a time. _IsCanClick
 * turns on only after the opening and the scroll view fade finish. InitPanel, also used by
 * ClosePanel, resets the counter and details and hides the panel without animation.
 */
using DRASALOR.Core;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace DRASALOR.App
{
    /// <summary>
    /// 手持小灯泡功率解析面板
    /// </summary>
    public class SmallBulbPowerShowPanel : PhysicsUIBase
    {
        [Foldout("ShowPanel Params", true)]
        public GameObject jei;
        /// <summary>
        /// Authored position of Content, captured in OnStart and restored on every open.
        /// </summary>
        protected Vector3 m_LocalPos;
        public GameObject[] details;

        private bool _IsCanClick;
        /// <summary>
        /// Count of distinct details shown since the last InitPanel; an already active detail does
        /// not raise it.
        /// </summary>
        private int _Count;
        /// <summary>
        /// BG's authored height, read in OnStart before OpenPanel sets it to 0; the opening grows
        /// BG to it and the closing starts from it.
        /// </summary>
        private float _BGHeight;

        protected Text _TitleTxt;
        protected RectTransform m_Content;
        private RectTransform _Mask, _BG, _Left, _Right, _Line;
        private Transform _ScrollView;
        private Sequence _OpenSeq;
        private Sequence _CloseSeq;
        protected CanvasGroup m_ScrollViewCG;

        protected override void OnAwake()
        {
            BindAndRegist(3030);
        }

        public override void ProcessEvent(MsgBase msg)
        {
            ushort msgId = msg.MsgId;
            if(msgId == 3030)
            {
                MsgInt m;
                if((m = msg as MsgInt) != null)
                {
                    // m.Value is used directly as an index, so it must lie between 0 and
                    // details.Length - 1.
                    GameObject detailObj = details[m.Value];
                    if(!detailObj.activeSelf)
                    {
                        _Count += 1;
                        // With three details, the third distinct index brings _Count to 3 and
                        // shows jei; a repeated index skips this block, including message 3031.
                        if(_Count == details.Length)
                        {
                            SetObjActive(jei, true);
                        }

                        SetObjActive(detailObj, true);
                        SendMsg(3031);
                    }
                }
            }
        }

        public override void OpenPanel(params object[] objs)
        {
            _OpenSeq?.Kill();
            _OpenSeq = null;
            _CloseSeq?.Kill();
            _CloseSeq = null;

            _IsCanClick = false;

            SetObjActive(_TitleTxt, false);
            SetObjActive(_ScrollView, false);
            SetObjActive(_Line, true);

            SetActive(true);

            if(m_Content)
            {
                m_Content.localPosition = m_LocalPos;
            }

            // The animation needs all these parts; if any is missing, the panel appears at once
            // and _IsCanClick stays false.
            if(m_CanvasGroup && _Line && _Left && _Right && _BG)
            {
                _Left.anchoredPosition3D = Vector3.zero;
                _Right.anchoredPosition3D = Vector3.zero;
                _Line.anchoredPosition3D = Vector3.zero;
                _BG.SetSizeDeltaY(0.0f);
                _Line.SetSizeDeltaX(0.0f);
                m_CanvasGroup.alpha = 0.0f;

                // Timeline: 0 to 0.5 s fade in; 0.5 to 1.0 s Left and Right slide to minus and
                // plus half the BG width while the line widens to the full width at height 7; at
                // 1.0 s the line hides; 1.0 to 1.5 s BG grows from 0 to _BGHeight. With BG 800
                // wide, the edges end at -400 and 400.
                _OpenSeq = DOTween.Sequence()
                    .Append(m_CanvasGroup.DOFade(1.0f, 0.5f))
                    .Append(_Left.DOAnchorPos3DX(-_BG.sizeDelta.x / 2.0f, 0.5f))
                    .Insert(0.5f, _Right.DOAnchorPos3DX(_BG.sizeDelta.x / 2.0f, 0.5f))
                    .Insert(0.5f, _Line.DOSizeDelta(new Vector2(_BG.sizeDelta.x, 7.0f), 0.5f))
                    .InsertCallback(1.0f, () =>
                    {
                        SetObjActive(_Line, false);
                    })
                    .Append(_BG.DOSizeDelta(new Vector2(_BG.sizeDelta.x, _BGHeight), 0.5f).SetEase(Ease.InSine))
                    .OnComplete(() =>
                    {
                        SetObjActive(_TitleTxt, true);
                        SetObjActive(_ScrollView, true);

                        // Without m_ScrollViewCG the content still appears, but _IsCanClick stays
                        // false.
                        if(m_ScrollViewCG)
                        {
                            m_ScrollViewCG.alpha = 0.0f;
                            m_ScrollViewCG.DOFade(1.0f, 0.5f).OnComplete(() =>
                            {
                                _IsCanClick = true;
                            });
                        }
                    });
            }

            // UI effect volume is muted while the panel is open; ClosePanel or the end of the
            // closing animation sets it back to 1.
            SetUIEffectVolume(0.0f);
            StopUIEffectMusic();
            PlayOtherEffectMusic("PhysicsShowPanelOpen");
            m_OnOpenPanel?.Invoke();
            SendMsg(6016);
        }

        public override void ClosePanel(params object[] objs)
        {
            // ClosePanel hides the panel at once through InitPanel, with no folding animation.
            InitPanel();
            SetUIEffectVolume(1.0f);
            m_OnClosePanel?.Invoke();
        }

        public override void InitPanel(params object[] objs)
        {

            _OpenSeq?.Kill();
            _OpenSeq = null;
            _CloseSeq?.Kill();
            _CloseSeq = null;

            _IsCanClick = false;
            // _Count is reset together with hiding the details, so jei again needs every detail.
            _Count = 0;
            if(m_CanvasGroup)
            {
                m_CanvasGroup.alpha = 1.0f;
                m_CanvasGroup.interactable = true;
                m_CanvasGroup.blocksRaycasts = true;
            }
            SetObjActive(jei, false);
            SetObjsActive(details, false);

            SetActive(false);
        }

        protected override void OnStart()
        {
            m_Content = this.GetAssignChildT<RectTransform>("Content", true);
            _TitleTxt = this.GetAssignChildT<Text>("TitleTxt", true);
            _BG = this.GetAssignChildT<RectTransform>("BG", true);
            _Mask = this.GetAssignChildT<RectTransform>("Mask", true);
            _Left = this.GetAssignChildT<RectTransform>("Left", true);
            _Right = this.GetAssignChildT<RectTransform>("Right", true);
            _Line = this.GetAssignChildT<RectTransform>("Line", true);
            _ScrollView = GetAssignChild("ScrollView");

            if(_ScrollView)
            {
                m_ScrollViewCG = _ScrollView.CanvasGroup(true);

                if(m_ScrollViewCG)
                {
                    m_ScrollViewCG.alpha = 0.0f;
                    m_ScrollViewCG.interactable = true;
                    m_ScrollViewCG.blocksRaycasts = true;
                }
            }

            if(m_Content)
            {
                m_LocalPos = m_Content.localPosition;
            }

            if(_BG)
            {
                _BGHeight = _BG.sizeDelta.y;
            }

            AddPointerClickEvent(_Mask, ClickMask);

            SetObjActive(jei, false);
            SetObjsActive(details, false);
            SetObjActive(_TitleTxt, false);
            SetObjActive(_ScrollView, false);

            SetActive(false);
        }

        private void ClickMask(PointerEventData e)
        {
            if(_IsCanClick)
            {
                // Cleared first so further clicks during the closing animation are ignored.
                _IsCanClick = false;

                _OpenSeq?.Kill();
                _OpenSeq = null;
                _CloseSeq?.Kill();
                _CloseSeq = null;

                SetObjActive(_TitleTxt, false);
                SetObjActive(_ScrollView, false);
                SetObjActive(_Line, false);

                // The fully open layout is set explicitly so the fold always starts from it.
                if(_BG && m_CanvasGroup)
                {
                    _Left.anchoredPosition3D = new Vector3(-_BG.sizeDelta.x / 2.0f, 0.0f, 0.0f);
                    _Right.anchoredPosition3D = new Vector3(_BG.sizeDelta.x / 2.0f, 0.0f, 0.0f);
                    _Line.anchoredPosition3D = Vector3.zero;
                    _BG.SetSizeDeltaY(_BGHeight);
                    _Line.SetSizeDeltaX(_BG.sizeDelta.x);
                    m_CanvasGroup.alpha = 1.0f;

                    // Reverse timeline, kept in _OpenSeq so a later OpenPanel or InitPanel kills
                    // it: 0 to 0.5 s BG shrinks to zero height; at 0.5 s the full-width line
                    // reappears; 0.5 to 1.0 s the edges slide to the centre while the line shrinks
                    // to zero width; at 1.0 s it hides; 1.0 to 1.5 s the panel fades out.
                    _OpenSeq = DOTween.Sequence()
                        .Append(_BG.DOSizeDelta(new Vector2(_BG.sizeDelta.x, 0.0f), 0.5f).SetEase(Ease.OutSine))
                        .InsertCallback(0.5f, () =>
                        {
                            SetObjActive(_Line, true);
                        })
                        .Append(_Left.DOAnchorPos3DX(0.0f, 0.5f))
                        .Insert(0.5f, _Right.DOAnchorPos3DX(0.0f, 0.5f))
                        .Insert(0.5f, _Line.DOSizeDelta(new Vector2(0.0f, 7.0f), 0.5f))
                        .InsertCallback(1.0f, () =>
                        {
                            SetObjActive(_Line, false);
                        })
                        .Append(m_CanvasGroup.DOFade(0.0f, 0.5f))
                        .OnComplete(() =>
                        {
                            // On this path the effect volume muted on open is restored when this
                            // animation finishes.
                            SetUIEffectVolume(1.0f);
                            // Only after the fade does the panel send 6017 and deactivate itself.
                            SendMsg(6017);
                            SetActive(false);
                        });
                }

                // The close sound and m_OnClosePanel fire on the click, before the animation runs.
                PlayOtherEffectMusic("PhysicsShowPanelClose");
                m_OnClosePanel?.Invoke();
            }
        }
    }
}
