/*
 * Shows a panel with a DOTween open animation and closes it with the reverse animation when its
 * mask is clicked. Start caches the child references, records the background's authored height,
 * sets the title and hides the panel, so it has to run before OpenPanel. OpenPanel collapses the
 * layout and builds the opening sequence, which enables clicks only once it completes. A mask
 * click plays the closing sequence, then sends a message and deactivates the panel. Both paths
 * kill any running sequence before starting their own, so a stale OnComplete cannot fire.
 */
using UnityEngine;
using DRASALOR.Core;
using DRASALOR.App;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

namespace DRASALOR.EVVETO
{
    /// <summary>
    /// 认知界面
    /// </summary>
    public class congntShowPanel : UIBase
    {
        /// <summary>
        /// 是否可点击
        /// </summary>
        bool _IsCanClick;
        /// <summary>
        /// 初始背景高度
        /// </summary>
        float _BGHeight;

        Text _TitleTxt;
        CanvasGroup _CanvasGroup;
        /// <summary>
        /// Click target for closing; the handler is registered on it in Start.
        /// </summary>
        RectTransform _Mask;
        RectTransform _BG;
        RectTransform _Left;
        RectTransform _Right;
        RectTransform _Line;
        Transform _ScrollView;

        /// <summary>
        /// 打开序列
        /// </summary>
        Sequence _OpenSeq;
        /// <summary>
        /// 关闭序列
        /// </summary>
        Sequence _CloseSeq;

        /// <summary>
        /// 数据
        /// </summary>
        PhysicsTextData _TextData;

        public override void OpenPanel(params object[] objs)
        {
            // Killing a half-played close here stops its OnComplete from later sending ShowShow
            // and hiding the panel that is being reopened.
            _OpenSeq?.Kill();
            _CloseSeq?.Kill();

            _OpenSeq = null;
            _CloseSeq = null;

            // Clicks stay blocked until the opening sequence completes.
            _IsCanClick = false;

            SetObjActive(_TitleTxt, false);
            SetObjActive(_ScrollView, false);
            SetObjActive(_Line, true);

            SetActive(true);

            // If any of these is missing, no sequence is built and _IsCanClick stays false.
            if (_CanvasGroup && _Line && _Left && _Right && _BG)
            {
                _Left.anchoredPosition3D = Vector3.zero;
                _Right.anchoredPosition3D = Vector3.zero;
                _Line.anchoredPosition3D = Vector3.zero;
                _BG.SetSizeDeltaY(0);
                _Line.SetSizeDeltaX(0);
                _CanvasGroup.alpha = 0;

                // Timeline: from 0 to 0.5 s the panel fades in. From 0.5 to 1 s Left and Right
                // move to minus and plus half the BG width while Line grows to full width and 7
                // high. At 1 s Line is hidden. From 1 to 1.5 s the BG height grows from 0 to
                // _BGHeight. For a BG 800 wide, Left ends at -400 and Right at 400.
                _OpenSeq = DOTween.Sequence()
                    .Append(_CanvasGroup.DOFade(1, 0.5f))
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
                        _IsCanClick = true;
                        SetObjActive(_TitleTxt, true);
                        SetObjActive(_ScrollView, true);
                    });
            }

            PlayUIEffectMusic("PhysicsShowPanelOpen");
            // Paired with the ShowShow message sent when the close finishes.
            SendMsg((ushort)EMsg.ShowHide);
        }

        public override void InitPanel(params object[] objs)
        {
            _IsCanClick = false;
        }

        protected virtual void Start()
        {
            //数据管理
            _TextData = MgrSingletonBase<PhysicsTextData>.Instance;

            _CanvasGroup = GetT<CanvasGroup>();
            _TitleTxt = GetAssignChildT<Text>("TitleTxt");
            _BG = GetAssignChildT<RectTransform>("BG");
            _Mask = GetAssignChildT<RectTransform>("Mask");
            _Left = GetAssignChildT<RectTransform>("Left");
            _Right = GetAssignChildT<RectTransform>("Right");
            _Line = GetAssignChildT<RectTransform>("Line");
            _ScrollView = GetAssignChild("ScrollView");

            if (_BG)
            {
                // Read here, before OpenPanel sets the height to 0, so this is the authored height
                // the opening animation grows back to.
                _BGHeight = _BG.sizeDelta.y;
            }

            if (_TextData)
            {
                SetText(_TitleTxt, _TextData.TitleStr);
            }

            // 遮罩点击
            AddPointerClickEvent(_Mask, (PointerEventData e) =>
            {
                // Ignores clicks while opening, and during closing, since the flag is cleared at
                // once.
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
                        // Snaps everything to the fully open state, so the close starts from known
                        // values even if opening was cut short.
                        _Left.anchoredPosition3D = new Vector3(-_BG.sizeDelta.x / 2, 0, 0);
                        _Right.anchoredPosition3D = new Vector3(_BG.sizeDelta.x / 2, 0, 0);
                        _Line.anchoredPosition3D = Vector3.zero;
                        _BG.SetSizeDeltaY(_BGHeight);
                        _Line.SetSizeDeltaX(_BG.sizeDelta.x);
                        _CanvasGroup.alpha = 1;

                        // Reverse timeline: from 0 to 0.5 s the BG height shrinks to 0. At 0.5 s
                        // Line is shown. From 0.5 to 1 s Left and Right return to 0 and Line
                        // shrinks to width 0.
                        _CloseSeq = DOTween.Sequence()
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
                        SendMsg((ushort)EMsg.ShowShow);
                        SetObjActive(_Line, false);
                        // After this the panel stays hidden until OpenPanel is called again.
                        SetActive(false);
                    });
                    }

                    PlayUIEffectMusic("PhysicsShowPanelClose");
                }
            });


            SetObjActive(_TitleTxt, false);
            SetObjActive(_ScrollView, false);
            // The panel starts hidden until OpenPanel shows it.
            SetActive(false);
        }
    }
}
