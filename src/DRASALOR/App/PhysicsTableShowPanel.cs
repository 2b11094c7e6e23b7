/*
 * Runs an animated reveal panel. Opening fades the panel in, spreads the Left and Right edges
 * outward while a 7-unit line grows between them, then unfolds BG to its stored height before
 * fading in the title and scroll view. Detail objects are switched on one at a time by message
 * 3030, and jeilun appears once every detail has been revealed. A click on Mask, accepted only
 * after the opening fade ends, plays the reverse sequence and sends the closed message. OnStart
 * captures the layout values that OpenPanel and ClickMask return to, and both shared sequences are
 * killed before a new one starts.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

using DRASALOR.Core;

#pragma warning disable CS0436

namespace DRASALOR.App
{
    public class PhysicsTableShowPanel : PhysicsUIBase
    {
        /// <summary>
        /// Received from elsewhere with the index of the detail to reveal; the other three ids are
        /// sent by this panel.
        /// </summary>
        private const ushort OnShowDetailMsgId = 3030;
        private const ushort OnBeginOpenTableShowMsgId = 3031;
        private const ushort OnAppShowOpenedMsgId = 6016;
        private const ushort OnAppShowClosedMsgId = 6017;

        [Foldout("ShowPanel Params", true)]
        public GameObject jeilun;
        /// <summary>
        /// Content position captured in OnStart and put back on every OpenPanel, so any move made
        /// while the panel was open does not carry over.
        /// </summary>
        private Vector3 _LocalPos;
        public GameObject[] details;

        /// <summary>
        /// Gate for ClickMask: false from the start of opening until the scroll view fade ends, and
        /// cleared at the first click so a second click during closing does nothing.
        /// </summary>
        private bool _IsCanClick;
        /// <summary>
        /// Count of distinct details revealed since the last InitPanel; a repeated request for an
        /// already active detail is not counted.
        /// </summary>
        private int _Count;

        /// <summary>
        /// BG height from the layout, captured in OnStart; opening grows BG from 0 to this value
        /// and ClickMask shrinks it back.
        /// </summary>
        private float _BGHeight;

        private Text _TitleTxt;
        private CanvasGroup _ScrollViewCG;
        private RectTransform _Content;
        private RectTransform _Mask;
        private RectTransform _BG;
        private RectTransform _Left;
        private RectTransform _Right;
        private RectTransform _Line;
        private Transform _ScrollView;

        private Sequence _OpenSeq;
        private Sequence _CloseSeq;

        protected override void OnAwake()
        {
            BindAndRegist(new ushort[] { OnShowDetailMsgId });
        }

        public override void ProcessEvent(MsgBase msg)
        {
            var id = msg.MsgId;
            switch (id)
            {
                case OnShowDetailMsgId:
                    // 展示标签显示面板，指定显示内容
                    if (msg is MsgInt msgInt)
                    {
                        // The int value is used directly as an index into details, so senders must
                        // pass 0 to details.Length - 1.
                        var detail = details[msgInt.Value];
                        // Only the first request for each detail counts: with three details,
                        // indices 0, 2, 0, 1 give counts 1, 2, 2, 3, and jeilun turns on at the
                        // fourth message.
                        if (!detail.activeSelf)
                        {
                            _Count++;

                            if (_Count == details.Length)
                            {
                                SetObjActive(jeilun, true);
                            }
                            SetObjActive(detail, true);
                            // Sent only for a newly revealed detail, never for a repeat.
                            SendMsg(OnBeginOpenTableShowMsgId);
                        }
                    }
                    break;
            }
        }

        public override void OpenPanel(params object[] objs)
        {
            // Stops any running open or close so its callbacks, such as the close's
            // SetActive(false), cannot fire after this reopening.
            _OpenSeq?.Kill();
            _CloseSeq?.Kill();
            _OpenSeq = null;
            _CloseSeq = null;
            _IsCanClick = false;
            SetObjActive(_TitleTxt, false);
            SetObjActive(_ScrollView, false);
            SetObjActive(_Line, true);
            SetActive(true);

            if (_Content)
                _Content.localPosition = _LocalPos;

            // Without all five parts the panel appears with no animation and clicks stay off,
            // because only this sequence's completion leads to _IsCanClick being set.
            if (m_CanvasGroup && _Line && _Left && _Right && _BG)
            {
                // Collapsed start state: edges and line centred, BG height 0, line width 0, panel
                // transparent.
                _Left.anchoredPosition3D = Vector3.zero;
                _Right.anchoredPosition3D = Vector3.zero;
                _Line.anchoredPosition3D = Vector3.zero;
                _BG.SetSizeDeltaY(0f);
                _Line.SetSizeDeltaX(0f);
                m_CanvasGroup.alpha = 0f;

                // Timeline: 0 to 0.5 s fade in. From 0.5 to 1 s Left and Right move out by half
                // the BG width while the line widens to the full width, so BG 800 wide gives -400,
                // +400 and an 800 by 7 line. At 1 s the line is hidden. From 1 to 1.5 s BG grows
                // to _BGHeight.
                _OpenSeq = DOTween.Sequence()
                   .Append(m_CanvasGroup.DOFade(1, .5f))
                   .Append(_Left.DOAnchorPos3DX(-_BG.sizeDelta.x / 2f, .5f))
                   .Insert(.5f, _Right.DOAnchorPos3DX(_BG.sizeDelta.x / 2f, .5f))
                   .Insert(.5f, _Line.DOSizeDelta(new Vector2(_BG.sizeDelta.x, 7f), .5f))
                   .InsertCallback(1f, () => SetObjActive(_Line, false))
                   .Append(_BG.DOSizeDelta(new Vector2(_BG.sizeDelta.x, _BGHeight), .5f).SetEase(Ease.InSine))
                   .OnComplete(() =>
                   {
                       // Title and scroll view appear only once BG is at full height.
                       SetObjActive(_TitleTxt, true);
                       SetObjActive(_ScrollView, true);

                       // This 0.5 s fade is not part of _OpenSeq, so killing _OpenSeq does not
                       // stop it. Clicks open only when it ends, about 2 s after opening; with no
                       // CanvasGroup on the scroll view they stay off.
                       if (_ScrollViewCG)
                       {
                           _ScrollViewCG.alpha = 0;
                           _ScrollViewCG.DOFade(1, .5f)
                               .OnComplete(() => _IsCanClick = true);
                       }
                   });
            }

            // Volume is 0 while the panel is open; both close paths set it back to 1.
            SetUIEffectVolume(0);
            StopUIEffectMusic();
            PlayOtherEffectMusic("PhysicsShowPanelOpen", false);

            // Sent at the start of opening, before the animation has run.
            SendMsg(OnAppShowOpenedMsgId);
        }

        /// <summary>
        /// An external close resets immediately, without the close animation. It restores the
        /// volume, and sends the closed message only when it cuts a running close short.
        /// </summary>
        public override void ClosePanel(params object[] objs)
        {
            // Read before InitPanel, which kills and clears _CloseSeq and would make this false.
            bool closing = _CloseSeq != null && _CloseSeq.IsActive();
            InitPanel();
            SetUIEffectVolume(1);
            if (closing)
                SendMsg(OnAppShowClosedMsgId);
        }

        /// <summary>
        /// Full reset: besides stopping tweens it zeroes _Count and hides jeilun and every detail,
        /// so later reveals start from nothing. Content position and edge layout are left for
        /// OpenPanel to set.
        /// </summary>
        public override void InitPanel(params object[] objs)
        {
            _OpenSeq?.Kill();
            _CloseSeq?.Kill();
            _OpenSeq = null;
            _CloseSeq = null;
            _IsCanClick = false;
            _Count = 0;
            // Alpha goes back to 1 so a panel cut off mid-fade is not left transparent for its
            // next use.
            if (m_CanvasGroup)
            {
                m_CanvasGroup.alpha = 1;
                m_CanvasGroup.interactable = true;
                m_CanvasGroup.blocksRaycasts = true;
            }
            SetObjActive(jeilun, false);
            SetObjsActive(details, false);
            SetActive(false);
        }

        protected override void OnStart()
        {
            _Content = GetAssignChildT<RectTransform>("Content", true);
            _TitleTxt = GetAssignChildT<Text>("TitleTxt", true);
            _BG = GetAssignChildT<RectTransform>("BG", true);
            _Mask = GetAssignChildT<RectTransform>("Mask", true);
            _Left = GetAssignChildT<RectTransform>("Left", true);
            _Right = GetAssignChildT<RectTransform>("Right", true);
            _Line = GetAssignChildT<RectTransform>("Line", true);
            _ScrollView = GetAssignChild("ScrollView");
            
            // The scroll view starts transparent; the completion of OpenPanel's sequence fades it
            // in.
            if (_ScrollView)
            {
                _ScrollViewCG = _ScrollView.CanvasGroup(true);
                if (_ScrollViewCG)
                {
                    _ScrollViewCG.alpha = 0;
                    _ScrollViewCG.interactable = true;
                    _ScrollViewCG.blocksRaycasts = true;
                }
            }

            if (_Content)
            {
                // Captured before any animation has changed them, so these are the layout's own
                // values that every opening returns to.
                _LocalPos = _Content.localPosition;
            }

            if (_BG)
            {
                _BGHeight = _BG.sizeDelta.y;
            }

            // A mask click is the only path in this panel that closes it with the animation.
            AddPointerClickEvent(_Mask, ClickMask);

            SetObjActive(jeilun, false);
            SetObjsActive(details, false);
            SetObjActive(_TitleTxt, false);
            SetObjActive(_ScrollView, false);
            SetActive(false);
        }

        /// <summary>
        /// Closing from a mask click. Unlike InitPanel it leaves _Count and the revealed details as
        /// they are, so a later OpenPanel shows them again.
        /// </summary>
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
                // Snaps to the fully open layout before animating, so the reverse sequence always
                // starts from the same values.
                if (_BG && m_CanvasGroup)
                {
                    _Left.anchoredPosition3D = new Vector3(-_BG.sizeDelta.x / 2f, 0f, 0f);
                    _Right.anchoredPosition3D = new Vector3(_BG.sizeDelta.x / 2f, 0f, 0f);
                    _Line.anchoredPosition3D = Vector3.zero;
                    _BG.SetSizeDeltaY(_BGHeight);
                    _Line.SetSizeDeltaX(_BG.sizeDelta.x);
                    m_CanvasGroup.alpha = 1f;
                    // Reverse timeline: 0 to 0.5 s BG shrinks to height 0. At 0.5 s the full-width
                    // line reappears. From 0.5 to 1 s the edges and line close to the centre. At 1
                    // s the line is hidden. From 1 to 1.5 s the panel fades out, then volume is
                    // restored, the closed message is sent and the panel is deactivated.
                    _CloseSeq = DOTween.Sequence()
                        .Append(_BG.DOSizeDelta(new Vector2(_BG.sizeDelta.x, 0f), .5f).SetEase(Ease.OutSine))
                        .InsertCallback(.5f, () => SetObjActive(_Line, true))
                        .Append(_Left.DOAnchorPos3DX(0, .5f))
                        .Insert(.5f, _Right.DOAnchorPos3DX(0, .5f))
                        .Insert(.5f, _Line.DOSizeDelta(new Vector2(0, 7f), .5f))
                        .InsertCallback(1f, () => SetObjActive(_Line, false))
                        .Append(m_CanvasGroup.DOFade(0, .5f))
                        .OnComplete(() =>
                        {
                            SetUIEffectVolume(1);
                            SendMsg(OnAppShowClosedMsgId);
                            SetActive(false);
                        });
                }
                PlayOtherEffectMusic("PhysicsShowPanelClose", false);
            }
        }
    }
}
