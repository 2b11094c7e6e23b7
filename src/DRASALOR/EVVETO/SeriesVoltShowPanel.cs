/*
 * Drives an intro panel that opens and closes with DOTween timelines: on open it fades in, spreads
 * the Left and Right pieces apart along a growing line, then unfolds BG to its stored height;
 * clicking Mask plays the same steps in reverse and hides the panel. Start caches components and
 * BG's authored height, sets the title text from PhysicsTextData and leaves everything hidden, so
 * OpenPanel must be called to show it. The panel sends one message when it opens and another only
 * after closing finishes. Both directions share the _IsCanClick gate and kill any running sequence
 * before starting their own.
 */
using DG.Tweening;
using DRASALOR.App;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.EVVETO
{
    /// <summary>
    /// 介绍面板
    /// </summary>
    public class SeriesVoltShowPanel : UIBase
    {
        /// <summary>
        /// Message ids passed to SendMsg: 6016 is sent on every OpenPanel call, 6017 only from the
        /// completion callback of the closing sequence.
        /// </summary>
        private const ushort SeriesVoltShowMsg = 6016;
        private const ushort SeriesVoltEndMsg = 6017;

        /// <summary>
        /// Click gate for Mask: false while either animation runs and true only after the opening
        /// sequence completes, so a click mid-animation is ignored and a second click cannot start
        /// a second close.
        /// </summary>
        private bool _IsCanClick;
        /// <summary>
        /// Authored height of BG, read once in Start; the open tween grows BG from 0 back to this
        /// value and the close tween starts from it.
        /// </summary>
        private float _BGHeight;
        private Text _TitleTxt;
        private CanvasGroup _CanvasGroup;
        private RectTransform _Mask;
        private RectTransform _BG;
        private RectTransform _Left;
        private RectTransform _Right;
        private RectTransform _Line;
        private Transform _ScrollView;

        /// <summary>
        /// Handles to the running tweens so either direction can kill the previous one; the close
        /// sequence is also stored in _OpenSeq.
        /// </summary>
        private Sequence _OpenSeq;
        private Sequence _CloseSeq;

        private PhysicsTextData _TextData;

        public override void OpenPanel(params object[] objs)
        {
            // Kill any running tween first, so an old sequence cannot keep moving the same
            // RectTransforms or fire its completion callback (such as hiding the panel) after the
            // reopen.
            _OpenSeq?.Kill();
            _CloseSeq?.Kill();
            _OpenSeq = null;
            _CloseSeq = null;

            _IsCanClick = false;
            SetObjActive(_TitleTxt, false);
            SetObjActive(_ScrollView, false);
            SetObjActive(_Line, true);
            SetActive(true);
            // The timeline is only built when every animated piece exists; otherwise the panel is
            // shown with no tween and _IsCanClick stays false, so Mask clicks do nothing.
            if (_CanvasGroup && _Line && _Left && _Right && _BG)
            {
                // Reset to the collapsed pose: both edges and the line at the centre, zero BG
                // height, zero line width, fully transparent.
                _Left.anchoredPosition3D = Vector3.zero;
                _Right.anchoredPosition3D = Vector3.zero;
                _Line.anchoredPosition3D = Vector3.zero;
                _BG.SetSizeDeltaY(0);
                _Line.SetSizeDeltaX(0);
                _CanvasGroup.alpha = 0;

                // For a BG width of 800: fade in over 0-0.5s; from 0.5s to 1s Left moves to -400,
                // Right to +400 and Line widens to 800x7; at 1s the line is hidden; from 1s to
                // 1.5s BG grows to _BGHeight with InSine easing. The width is read when the
                // sequence is built.
                _OpenSeq = DOTween.Sequence().Append(_CanvasGroup.DOFade(1, 0.5f))
                    .Append(_Left.DOAnchorPos3DX(-_BG.sizeDelta.x / 2, 0.5f))
                    .Insert(0.5f, _Right.DOAnchorPos3DX(_BG.sizeDelta.x / 2, 0.5f))
                    .Insert(0.5f, _Line.DOSizeDelta(new Vector2(_BG.sizeDelta.x, 7), 0.5f))
                    .InsertCallback(1, () =>
                    {
                        SetObjActive(_Line, false);
                    })
                    .Append(_BG.DOSizeDelta(new Vector2(_BG.sizeDelta.x, _BGHeight), 0.5f).SetEase(Ease.InSine))
                    .OnComplete(() =>
                    {
                        // Title, scroll content and clicks become available only after the whole
                        // 1.5s sequence.
                        _IsCanClick = true;
                        SetObjActive(_TitleTxt, true);
                        SetObjActive(_ScrollView, true);
                    });
            }
            PlayUIEffectMusic("PhysicsShowPanelOpen", false);

            //通知引导
            SendMsg(SeriesVoltShowMsg);
        }

        /// <summary>
        /// Only clears the click gate; the layout reset happens in OpenPanel.
        /// </summary>
        public override void InitPanel(params object[] objs)
        {
            _IsCanClick = false;
        }

        protected virtual void Start()
        {
            _TextData = MgrSingletonBase<PhysicsTextData>.Instance;

            // 获取组件
            _CanvasGroup = this.GetT<CanvasGroup>(true);
            _TitleTxt = this.GetAssignChildT<Text>("TitleTxt", true);
            _BG = this.GetAssignChildT<RectTransform>("BG", true);
            _Mask = this.GetAssignChildT<RectTransform>("Mask", true);
            _Left = this.GetAssignChildT<RectTransform>("Left", true);
            _Right = this.GetAssignChildT<RectTransform>("Right", true);
            _Line = this.GetAssignChildT<RectTransform>("Line", true);

            _ScrollView = GetAssignChild("ScrollView");

            if (_BG)
            {
                // Must be read here, while BG still has its authored size, because OpenPanel sets
                // its height to 0 before tweening back to this value.
                _BGHeight = _BG.sizeDelta.y;
            }
            if (_TextData)
            {
                SetText(_TitleTxt,_TextData.TitleStr);
            }
            // A Mask click closes the panel by running the opening steps in reverse.
            AddPointerClickEvent(_Mask, e =>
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
                     if (_BG && _CanvasGroup)
                     {
                         // Snap to the fully open pose first so the close always starts from the
                         // same layout, even if the open tween was killed midway.
                         _Left.anchoredPosition3D = new Vector3(-_BG.sizeDelta.x / 2, 0, 0);
                         _Right.anchoredPosition3D = new Vector3(_BG.sizeDelta.x / 2, 0, 0);
                         _Line.anchoredPosition3D = Vector3.zero;
                         _BG.SetSizeDeltaY(_BGHeight);
                         _Line.SetSizeDeltaX(_BG.sizeDelta.x);
                         _CanvasGroup.alpha = 1;

                         // Close timeline: BG shrinks to height 0 over 0-0.5s with OutSine; at
                         // 0.5s the full-width line reappears; from 0.5s to 1s Left, Right and
                         // Line converge to the centre and the line narrows to 0.
                         _OpenSeq = DOTween.Sequence()
                             .Append(_BG.DOSizeDelta(new Vector2(_BG.sizeDelta.x, 0), 0.5f).SetEase(Ease.OutSine))
                             .InsertCallback(0.5f, () =>
                             {
                                 SetObjActive(_Line, true);
                             })
                             .Append(_Left.DOAnchorPos3DX(0, 0.5f))
                             .Insert(0.5f, _Right.DOAnchorPos3DX(0, 0.5f))
                             .Insert(0.5f, _Line.DOSizeDelta(new Vector2(0, 7), 0.5f))
                             .OnComplete(() =>
                             {
                                 // The end message goes out before the panel deactivates itself.
                                 SendMsg(SeriesVoltEndMsg);
                                 SetObjActive(_Line, false);
                                 SetActive(false);
                             });
                     }
                     PlayUIEffectMusic("PhysicsShowPanelClose", false);
                 }
             });

            // 默认隐藏
            SetObjActive(_TitleTxt, false);
            // Start leaves the panel hidden; it becomes visible only through OpenPanel.
            SetObjActive(_ScrollView, false);
            SetActive(false);
        }
    }
}
