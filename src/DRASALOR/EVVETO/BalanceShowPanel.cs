/*
 * Animates a modal panel open and closed with DOTween. Start caches the child references, records
 * the authored BG height and hides the panel. OpenPanel resets the pieces to a collapsed layout,
 * plays the opening sequence and sends ShowBalancePanelMsg. A click on Mask plays the reverse
 * sequence, which sends CloseBalancePanelMsg and deactivates the panel when it ends.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using DRASALOR.Core;

namespace DRASALOR.EVVETO
{
    /// <summary>
    /// 平衡模拟界面
    /// </summary>
    public class BalanceShowPanel : UIBase
    {
        private const ushort ShowBalancePanelMsg = 6016;
        private const ushort CloseBalancePanelMsg = 6017;

        /// <summary>
        /// Gates the Mask click. It becomes true only when the opening sequence completes, and is
        /// cleared at the start of opening and of closing, so clicks during animation are ignored.
        /// </summary>
        private bool _IsCanClick;
        /// <summary>
        /// Full BG height, read in Start before any animation collapses BG. Opening expands to it
        /// and closing starts from it.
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
        private Sequence _OpenSeq;
        private Sequence _CloseSeq;
        private App.PhysicsTextData _TextData;

        public override void OpenPanel(params object[] objs)
        {
            // Kill(false) stops running tweens without jumping to their end. Reopening during a
            // close therefore skips that close's OnComplete, so the panel is not deactivated
            // afterwards.
            _OpenSeq?.Kill(false);
            _CloseSeq?.Kill(false);
            _OpenSeq = null;
            _CloseSeq = null;
            _IsCanClick = false;
            SetObjActive(_TitleTxt, false);
            SetObjActive(_ScrollView, false);
            SetObjActive(_Line, true);
            SetActive(true);
            // Tweens run only when every reference exists. Otherwise the panel shows without
            // animation and _IsCanClick stays false.
            if (_CanvasGroup && _Line && _Left && _Right && _BG)
            {
                _Left.anchoredPosition3D = Vector3.zero;
                _Right.anchoredPosition3D = Vector3.zero;
                _Line.anchoredPosition3D = Vector3.zero;
                _BG.SetSizeDeltaY(0f);
                _Line.SetSizeDeltaX(0f);
                _CanvasGroup.alpha = 0f;
                // Fade runs 0–0.5s. Left, Right and the line run together 0.5–1.0s, the line is
                // hidden at 1.0s, and BG grows 1.0–1.5s. For a BG width of 800, Left ends at x
                // −400 and Right at +400.
                _OpenSeq = DOTween.Sequence()
                        .Append(_CanvasGroup.DOFade(1f, 0.5f))
                        .Append(_Left.DOAnchorPos3DX(-_BG.sizeDelta.x / 2f, 0.5f))
                        .Insert(0.5f, _Right.DOAnchorPos3DX(_BG.sizeDelta.x / 2f, 0.5f))
                        .Insert(0.5f, _Line.DOSizeDelta(new Vector2(_BG.sizeDelta.x, 7f), 0.5f))
                        .InsertCallback(1f, () => SetObjActive(_Line, false))
                        .Append(_BG.DOSizeDelta(new Vector2(_BG.sizeDelta.x, _BGHeight), 0.5f).SetEase(Ease.InSine))
                        .OnComplete(() =>
                        {
                            _IsCanClick = true;
                            SetObjActive(_TitleTxt, true);
                            SetObjActive(_ScrollView, true);
                        });
            }
            this.PlayUIEffectMusic("PhysicsShowPanelOpen", false);
            this.SendMsg(ShowBalancePanelMsg);
        }

        public override void InitPanel(params object[] objs)
        {
            _IsCanClick = false;
        }

        protected virtual void Start()
        {
            // If OpenPanel runs before Start, these fields are still null and no tween is built.
            _TextData = MgrSingletonBase<App.PhysicsTextData>.Instance;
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
                // Read here, before OpenPanel sets BG height to zero.
                _BGHeight = _BG.sizeDelta.y;
            }
            if (_TextData)
            {
                SetText(_TitleTxt, _TextData.TitleStr);
            }
            AddPointerClickEvent(_Mask, e =>
            {
                if (_IsCanClick)
                {
                    _IsCanClick = false;
                    _OpenSeq?.Kill(false);
                    _CloseSeq?.Kill(false);
                    _OpenSeq = null;
                    _CloseSeq = null;
                    SetObjActive(_TitleTxt, false);
                    SetObjActive(_ScrollView, false);
                    SetObjActive(_Line, false);
                    if (_BG && _CanvasGroup)
                    {
                        // Sets the fully open layout explicitly so the reverse tweens start from
                        // known positions.
                        _Left.anchoredPosition3D = new Vector3(-_BG.sizeDelta.x / 2f, 0f, 0f);
                        _Right.anchoredPosition3D = new Vector3(_BG.sizeDelta.x / 2f, 0f, 0f);
                        _Line.anchoredPosition3D = Vector3.zero;
                        _BG.SetSizeDeltaY(_BGHeight);
                        _Line.SetSizeDeltaX(_BG.sizeDelta.x);
                        _CanvasGroup.alpha = 1f;
                        // Reverse timeline: BG collapses 0–0.5s, the line reappears at 0.5s, then
                        // Left, Right and the line shrink back 0.5–1.0s. It is stored in _OpenSeq,
                        // so the kills above also stop it.
                        _OpenSeq = DOTween.Sequence()
                            .Append(_BG.DOSizeDelta(new Vector2(_BG.sizeDelta.x, 0f), 0.5f).SetEase(Ease.OutSine))
                            .InsertCallback(0.5f, () => SetObjActive(_Line, true))
                            .Append(_Left.DOAnchorPos3DX(0f, 0.5f))
                            .Insert(0.5f, _Right.DOAnchorPos3DX(0f, 0.5f))
                            .Insert(0.5f, _Line.DOSizeDelta(new Vector2(0f, 7f), 0.5f))
                        .OnComplete(() =>
                        {
                            // Runs only if this sequence is not killed first.
                            this.SendMsg(CloseBalancePanelMsg);
                            SetObjActive(_Line, false);
                            SetActive(false);
                        });
                    }
                    this.PlayUIEffectMusic("PhysicsShowPanelClose", false);
                }
            });
            // Hides the panel until OpenPanel is called.
            SetObjActive(_TitleTxt, false);
            SetObjActive(_ScrollView, false);
            SetActive(false);
        }
    }
}
