/*
 * Runs a panel whose opening and closing are staged tweens built with DOTween. On open, the panel
 * fades in, the side pieces slide apart while a line widens, then the background grows to its
 * stored height, and finally the title and scroll view fade in. Clicks are enabled only once all
 * of that has finished. A click on the mask plays the reverse sequence and then hides the panel,
 * while ClosePanel resets and hides it at once. OnStart collects rows of Text components from the
 * children of each details entry, and SetString later fills those rows.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class PhysicsReplaceShowPanel : PhysicsUIBase
    {
        /// <summary>
        /// Holds one row of Text components. If it is built from a null or empty array, Text stays
        /// null and Empty and SetText do nothing.
        /// </summary>
        public class TextData
        {
            public Text[] Text { get; private set; }

            public TextData(Text[] texts)
            {
                if (!texts.IsNullOrEmpty())
                {
                    Text = texts;
                }
            }

            public void Empty()
            {
                if (!Text.IsNullOrEmpty())
                {
                    for (int i = 0; i < Text.Length; i++)
                    {
                        Text[i].text = string.Empty;
                    }
                }
            }

            public void SetText(params string[] strs)
            {
                // Writes only when strs has at least as many entries as there are Texts, and extra
                // strings are ignored. With 2 Texts and 3 strings the first two are written; with
                // 3 Texts and 2 strings nothing is written.
                if (!Text.IsNullOrEmpty() && !strs.IsNullOrEmpty() && Text.Length <= strs.Length)
                {
                    for (int i = 0; i < Text.Length; i++)
                    {
                        Text[i].text = strs[i];
                    }
                }
            }
        }

        /// <summary>
        /// Strings picked by index in SetJieLun and shown in _JeiLunTxt.
        /// </summary>
        [Core.Foldout("ShowPanel Params", true)]
        [TextArea]
        public string[] jeiluns;
        /// <summary>
        /// The local position of Content as read in OnStart, restored on every open so the scrolled
        /// content starts from its initial place.
        /// </summary>
        private Vector3 _LocalPos;

        public Transform[] details;

        bool _IsCanClick;

        int _Len;

        /// <summary>
        /// The height of BG from the layout at start. The open tween grows BG from 0 up to this
        /// value, and the close tween shrinks it from this value.
        /// </summary>
        float _BGHeight;

        Text _TitleTxt;

        Text _JeiLunTxt;

        CanvasGroup _ScrollViewCG;

        RectTransform _Content;

        RectTransform _Mask;

        RectTransform _BG, _Left, _Right, _Line;

        Transform _ScrollView;

        Sequence _OpenSeq, _CloseSeq;

        System.Collections.Generic.List<TextData> _Data;

        public void SetString(int index, params string[] strs)
        {
            if (!_Data.IsIndexOutOfBounds(index))
            {
                if (!strs.IsNullOrEmpty())
                {
                    // Only the first two strings are compared with the row's current text. The row
                    // is rewritten and message 3031 sent only when one of them differs, so
                    // repeating an identical call sends nothing.
                    if (_Data[index]?.Text[0].text!=strs[0] || _Data[index]?.Text[1].text != strs[1])
                    {
                        _Data[index].SetText(strs);
                        SendMsg(3031);
                    }
                }
            }
        }

        public void SetJieLun(int index = 0)
        {
            SetText(_JeiLunTxt, jeiluns[index]);
        }

        public override void OpenPanel(params object[] objs)
        {
            // Both sequences are killed first so that a close sequence still running cannot hide
            // the panel after it has been reopened.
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
            {
                _Content.localPosition = _LocalPos;
            }
            // The animation runs only when all of these parts exist. Without them the panel
            // appears without the tween and _IsCanClick stays false, so mask clicks are ignored.
            if (m_CanvasGroup && _Line && _Left && _Right && _BG)
            {
                _Left.anchoredPosition3D = Vector3.zero;
                _Right.anchoredPosition3D = Vector3.zero;
                _Line.anchoredPosition3D = Vector3.zero;
                _BG.SetSizeDeltaY(0);
                _Line.SetSizeDeltaX(0);
                m_CanvasGroup.alpha = 0;
                // The timeline runs as follows. From 0 to 0.5 s the panel fades in. From 0.5 to 1
                // s Left and Right move to minus and plus half the BG width while Line widens to
                // the BG width at height 7. At 1 s Line is hidden. From 1 to 1.5 s BG grows in
                // height with OutBack easing. For example, with a BG width of 800, Left ends at
                // -400 and Right at 400.
                _OpenSeq = DOTween.Sequence().
                       Append(m_CanvasGroup.DOFade(1, 0.5f)).
                       Append(_Left.DOAnchorPos3DX(-_BG.sizeDelta.x / 2, 0.5f)).//0.5
                       Insert(0.5f, _Right.DOAnchorPos3DX(_BG.sizeDelta.x / 2, 0.5f)).
                       Insert(0.5f, _Line.DOSizeDelta(new Vector2(_BG.sizeDelta.x, 7), 0.5f))
                       .InsertCallback(1f, () => SetObjActive(_Line, false))
                       .Append(_BG.DOSizeDelta(new Vector2(_BG.sizeDelta.x, _BGHeight), 0.5f).SetEase(Ease.OutBack))
                       .OnComplete(() =>
                       {
                           SetObjActive(_TitleTxt, true);
                           SetObjActive(_ScrollView, true);
                           if (_ScrollViewCG)
                           {
                               _ScrollViewCG.alpha = 0;
                               // Clicks are allowed only after the scroll view has finished fading
                               // in. If _ScrollViewCG is missing, they never become allowed.
                               _ScrollViewCG.DOFade(1, 0.5f).OnComplete(()=>_IsCanClick=true);
                           }
                       });
            }
            // The UI effect volume is muted while the panel is open and set back to 1 at the end
            // of the close animation in ClickMask, or at once in ClosePanel.
            SetUIEffectVolume(0);
            StopUIEffectMusic();
            PlayOtherEffectMusic("PhysicsShowPanelOpen", false);
            SendMsg(6016);
        }

        public override void ClosePanel(params object[] objs)
        {
            // InitPanel kills both sequences and hides the panel immediately, so this path has no
            // closing animation.
            InitPanel();
            SetUIEffectVolume(1);
            SendMsg(6017);
        }

        public override void InitPanel(params object[] objs)
        {
            _OpenSeq?.Kill();
            _CloseSeq?.Kill();
            _OpenSeq = null;
            _CloseSeq = null;
            _IsCanClick = false;
            SetTextEmpty(_JeiLunTxt);
            if (m_CanvasGroup)
            {
                m_CanvasGroup.alpha = 1;
                m_CanvasGroup.interactable = true;
                m_CanvasGroup.blocksRaycasts = true;
            }
            if (!_Data.IsNullOrEmpty())
            {
                // _Len equals the number of rows built into _Data in OnStart.
                for (int i = 0; i < _Len; i++)
                {
                    _Data[i].Empty();
                }
            }
            SetActive(false);
        }

        protected override void OnStart()
        {
            // Children are looked up by name. _LocalPos and _BGHeight are read below, before any
            // tween changes them, so they hold the layout's own values.
            _Content = this.GetAssignChildT<RectTransform>("Content", true);
            _TitleTxt = this.GetAssignChildT<Text>("TitleTxt", true);
            _JeiLunTxt = this.GetAssignChildT<Text>("JeiLunTxt", true);
            _BG = this.GetAssignChildT<RectTransform>("BG", true);
            _Mask = this.GetAssignChildT<RectTransform>("Mask", true);
            _Left = this.GetAssignChildT<RectTransform>("Left", true);
            _Right = this.GetAssignChildT<RectTransform>("Right", true);
            _Line = this.GetAssignChildT<RectTransform>("Line", true);
            _ScrollView = GetAssignChild("ScrollView");
            if (_ScrollView)
            {
                _ScrollViewCG = _ScrollView.CanvasGroup();
                if (_ScrollViewCG)
                {
                    _ScrollViewCG.alpha = 0;
                    _ScrollViewCG.interactable = true;
                    _ScrollViewCG.blocksRaycasts = true;
                }
            }
            if (_Content)
            {
                _LocalPos = _Content.localPosition;
            }
            if (_BG)
            {
                _BGHeight = _BG.sizeDelta.y;
            }
            if (!details.IsNullOrEmpty())
            {
                _Len = details.Length;
                _Data = new System.Collections.Generic.List<TextData>(_Len);
                // The column count is taken from the first details entry, and every row reads that
                // many children, each through GetComponent<Text>.
                int childCount = details[0].childCount;
                System.Collections.Generic.List<Text> texts = new System.Collections.Generic.List<Text>(childCount);
                for (int i = 0; i < _Len; i++)
                {
                    texts.Clear();
                    for (int j = 0; j < childCount; j++)
                    {
                        texts.Add(details[i].GetChild(j).GetComponent<Text>());
                    }
                    // ToArray copies the reused buffer, so each row gets its own array before the
                    // buffer is cleared for the next one.
                    _Data.Add(new TextData(texts.ToArray()));
                }
            }
            AddPointerClickEvent(_Mask, ClickMask);
            SetObjActive(_TitleTxt, false);
            SetObjActive(_ScrollView, false);
            SetActive(false);
        }

        void ClickMask(PointerEventData e)
        {
            if (_IsCanClick)
            {
                // The flag is cleared at once so that a second click cannot start another close
                // sequence.
                _IsCanClick = false;
                _OpenSeq?.Kill();
                _CloseSeq?.Kill();
                _OpenSeq = null;
                _CloseSeq = null;
                SetObjActive(_TitleTxt, false);
                SetObjActive(_ScrollView, false);
                SetObjActive(_Line, false);
                // Everything is snapped to the fully open layout first, so the close tween always
                // starts from the same state.
                if (_BG && m_CanvasGroup)
                {
                    _Left.anchoredPosition3D = new Vector3(-_BG.sizeDelta.x / 2, 0, 0);
                    _Right.anchoredPosition3D = new Vector3(_BG.sizeDelta.x / 2, 0, 0);
                    _Line.anchoredPosition3D = Vector3.zero;
                    _BG.SetSizeDeltaY(_BGHeight);
                    _Line.SetSizeDeltaX(_BG.sizeDelta.x);
                    m_CanvasGroup.alpha = 1;
                    // The timeline runs as follows. From 0 to 0.5 s BG shrinks to height 0 with
                    // InBack easing. At 0.5 s Line is shown. From 0.5 to 1 s Left and Right return
                    // to 0 while Line narrows to width 0. At 1 s Line is hidden. From 1 to 1.5 s
                    // the panel fades out.
                    _CloseSeq = DOTween.Sequence()
                        .Append(_BG.DOSizeDelta(new Vector2(_BG.sizeDelta.x, 0), 0.5f).SetEase(Ease.InBack))
                        .InsertCallback(0.5f, () => SetObjActive(_Line, true))
                        .Append(_Left.DOAnchorPos3DX(0, 0.5f))//0.5
                        .Insert(0.5f, _Right.DOAnchorPos3DX(0, 0.5f))
                        .Insert(0.5f, _Line.DOSizeDelta(new Vector2(0, 7), 0.5f))
                        .InsertCallback(1f, () => SetObjActive(_Line, false))//1
                        .Append(m_CanvasGroup.DOFade(0, 0.5f))//1.5
                        .OnComplete(() =>
                        {
                            // Work that ClosePanel does at once happens here only after the
                            // fade-out ends, and then the panel is hidden.
                            SetUIEffectVolume(1);
                            SendMsg(6017);
                            SetActive(false);
                        });
                }
                // The close sound plays on every accepted click, even when the animation branch is
                // skipped.
                PlayOtherEffectMusic("PhysicsShowPanelClose", false);
            }
        }
    }
}
