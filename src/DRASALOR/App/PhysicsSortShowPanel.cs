/*
 * Shows a panel of fixed text rows that are filled one call at a time, with DOTween open and close
 * animations. OnStart caches child references, records the content position and background height,
 * and builds one TextData per details entry. SetString fills the first row not yet full, shows
 * jeilun once every row is filled and sends a message. OpenPanel and a mask click run mirrored
 * sequences, and the click only acts after the open finishes. InitPanel, which ClosePanel also
 * calls, resets rows and hides the panel at once without animating.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using DG.Tweening;
using DRASALOR.Core;
using DRASALOR.Config;

namespace DRASALOR.App
{
    /// <summary>
    /// 排序的面板类
    /// </summary>
    public class PhysicsSortShowPanel : PhysicsUIBase
    {
        #region Field
        [Foldout ("ShowPanel Params", true)]
        public bool isSort = true;                               //是否排序 true 给第一个字符串添加排序编号

        public GameObject jeilun;
        /// <summary>
        /// Content position recorded in OnStart and restored on each open, so the list reopens at
        /// its starting scroll place.
        /// </summary>
        private Vector3 _LocalPos;
        public Transform[] details;
        #endregion;

        #region Other Variable
        /// <summary>
        /// Message ids: the first is sent after each SetString that fills a row, the second when
        /// the close animation completes.
        /// </summary>
        private const ushort SortItemAddedMsg = 3031;
        private const ushort CloseSortPanelMsg = 6017;

        private bool _IsCanClick = false;                         //是否可以点击
        /// <summary>
        /// Number of rows, equal to details.Length; it stays 0 when details is empty, and then
        /// SetString does nothing.
        /// </summary>
        private int _Len = 0;
        /// <summary>
        /// Rows filled since the last InitPanel, from 0 up to _Len.
        /// </summary>
        private int _Count = 0;


        private float _BGHeight;                                  //背景的原始高度

        private Text _TitleTxt;
        private CanvasGroup _ScrollViewCG;
        private RectTransform _Content;
        private RectTransform _Mask;
        private RectTransform _BG;
        private RectTransform _Left;
        private RectTransform _Right;
        private RectTransform _Line;
        private Transform _ScrollView;

        //动画队列
        private Sequence _OpenSeq = null;
        private Sequence _CloseSeq = null;
        #endregion


        #region 设置文本
        //===========  设置文本  ===========
        private List<TextData> _Data;



        /// <summary>
        /// Acts only while _Count &lt; _Len, so calls after every row is filled are ignored. With 3
        /// details, the third call raises _Count to 3 and shows jeilun.
        /// </summary>
        public void SetString (params string[] strs)
        {
            if (_Count < _Len) {
                _Count += 1;

                if (!_Data.IsNullOrEmpty ()) {
                    for (int i = 0; i < _Data.Count; i++) {
                        if (!_Data[i].IsFull) {
                            if (isSort) {
                                // The string inserted at index 0 is this call's 1-based position
                                // since the last reset, e.g. "2" on the second call.
                                _Data[i].SetText (strs.InsertAt (_Count.ToString (), 0));
                            } else {
                                _Data[i].SetText (strs);
                            }
                            break;
                        }
                    }
                }

                if (_Count == _Len) {
                    SetObjActive (jeilun, true);
                }
                SendMsg (SortItemAddedMsg);
            }
        }

        /// <summary>
        /// One row of Text components, plus a flag marking it as used.
        /// </summary>
        public class TextData
        {
            public bool IsFull { get; set; }
            public Text[] Text { get; private set; }

            /// <summary>
            /// With null or empty texts, Text stays null; Empty and SetText both check for that.
            /// </summary>
            public TextData (Text[] texts)
            {
                if (!texts.IsNullOrEmpty ()) {
                    Text = texts;
                }
            }

            public void Empty ()
            {
                IsFull = false;
                if (!Text.IsNullOrEmpty ()) {
                    for (int i = 0; i < Text.Length; i++) {
                        Text[i].text = string.Empty;
                    }
                }
            }

            public void SetText (params string[] strs)
            {
                IsFull = true;
                // Writes only when strs has at least as many entries as Text, e.g. 3 Texts with 2
                // strings writes nothing, yet IsFull is already set, so the row still counts as
                // used.
                if (!Text.IsNullOrEmpty () && !strs.IsNullOrEmpty () && Text.Length <= strs.Length) {
                    for (int i = 0; i < Text.Length; i++) {
                        Text[i].text = strs[i];
                    }
                }
            }

        }
        #endregion


        #region OpenPanel
        //===========  打开面板  ===========
        public override void OpenPanel (params object[] objs)
        {
            // Kill(false) stops a running sequence without completing it, so its OnComplete does
            // not fire; a close interrupted by reopening skips OnCloseComplete.
            _OpenSeq?.Kill (false);
            _CloseSeq?.Kill (false);
            _OpenSeq = null;
            _CloseSeq = null;

            _IsCanClick = false;
            SetObjActive (_TitleTxt, false);
            SetObjActive (_ScrollView, false);
            SetObjActive (_Line, true);
            SetActive (true);
            if (_Content) _Content.localPosition = _LocalPos;
            // The animation runs only when all these exist; otherwise the panel is shown
            // unanimated and _IsCanClick stays false.
            if (m_CanvasGroup && _Line && _Left && _Right && _BG) {
                _Left.anchoredPosition3D = Vector3.zero;
                _Right.anchoredPosition3D = Vector3.zero;
                _Line.anchoredPosition3D = Vector3.zero;

                _BG.SetSizeDeltaY (0);
                _Line.SetSizeDeltaX (0);

                m_CanvasGroup.alpha = 0;
                _OpenSeq = DOTween.Sequence ()
                .Append (m_CanvasGroup.DOFade (1, 0.5f))
                .Append (_Left.DOAnchorPos3DX (-_BG.sizeDelta.x / 2, 0.5f, false))
                .Insert (0.5f, _Right.DOAnchorPos3DX (_BG.sizeDelta.x / 2, 0.5f, false))
                .Insert (0.5f, _Line.DOSizeDelta (new Vector2 (_BG.sizeDelta.x, _BGHeight / 30), 0.5f, false))
                .InsertCallback (1f, OnOpenLineHidden)
                .Append (_BG.DOSizeDelta (new Vector2 (_BG.sizeDelta.x, _BGHeight), 0.5f, false).SetEase (Ease.OutBack))
                .OnComplete (OnOpenComplete);
            }
            // The effect volume stays 0 until OnCloseComplete sets it back to 1.
            SetUIEffectVolume (0);
            StopUIEffectMusic ();
            PlayOtherEffectMusic ("PhysicsShowPanelOpen");

            SendMsg (MessageConfig.SEND_OPEN_SORT_PANEL);
        }
        #endregion


        #region ClosePanel
        //===========  关闭面板  ===========
        public override void ClosePanel (params object[] objs)
        {
            // Resets and hides at once, skipping the close animation.
            InitPanel ();
        }

        #endregion


        #region InitPanel
        //===========  初始化面板  ===========
        public override void InitPanel (params object[] objs)
        {
            _OpenSeq?.Kill (false);
            _CloseSeq?.Kill (false);
            _OpenSeq = null;
            _CloseSeq = null;

            _IsCanClick = false;
            _Count = 0;
            SetObjActive (jeilun, false);
            // Alpha is restored because the close sequence fades the group to 0.
            if (m_CanvasGroup) {
                m_CanvasGroup.alpha = 1;
                m_CanvasGroup.interactable = true;
                m_CanvasGroup.blocksRaycasts = true;
            }

            if (!_Data.IsNullOrEmpty ()) {
                // Loops to _Len, which relies on _Data having been built with exactly _Len entries
                // in OnStart.
                for (int i = 0; i < _Len; i++) {
                    _Data[i].Empty ();
                }
            }

            SetActive (false);
        }
        #endregion


        #region OnStart
        //===========  开始  ===========
        protected override void OnStart ()
        {
            _Content = this.GetAssignChildT<RectTransform> ("Content");
            _TitleTxt = this.GetAssignChildT<Text> ("TitleTxt");
            _BG = this.GetAssignChildT<RectTransform> ("BG");
            _Mask = this.GetAssignChildT<RectTransform> ("Mask");
            _Left = this.GetAssignChildT<RectTransform> ("Left");
            _Right = this.GetAssignChildT<RectTransform> ("Right");
            _Line = this.GetAssignChildT<RectTransform> ("Line");
            _ScrollView = GetAssignChild ("ScrollView");
            if (_ScrollView) {
                _ScrollViewCG = _ScrollView.CanvasGroup ();
                if (_ScrollViewCG) {
                    _ScrollViewCG.alpha = 0;
                    _ScrollViewCG.interactable = true;
                    _ScrollViewCG.blocksRaycasts = true;
                }
            }


            if (_Content) {
                // Captured before any open animation changes sizes; OpenPanel and ClickMask use
                // _BGHeight as the full-height target.
                _LocalPos = _Content.localPosition;
            }
            if (_BG) {
                _BGHeight = _BG.sizeDelta.y;
            }
            if (!details.IsNullOrEmpty ()) {
                _Len = details.Length;
                _Data = new List<TextData> (_Len);
                // The first entry's child count is used for every entry, so each details transform
                // needs at least that many children for GetChild; a child lacking a Text adds a
                // null entry.
                int len = details[0].childCount;
                List<Text> texts = new List<Text> (len);
                for (int i = 0; i < _Len; i++) {
                    // The list is reused across entries; ToArray gives each TextData its own
                    // array.
                    texts.Clear ();
                    for (int j = 0; j < len; j++) {
                        texts.Add (details[i].GetChild (j).GetComponent<Text> ());
                    }
                    _Data.Add (new TextData (texts.ToArray ()));
                }
            }

            AddPointerClickEvent (_Mask, ClickMask);
            SetObjActive (jeilun, false);
            SetObjActive (_TitleTxt, false);
            SetObjActive (_ScrollView, false);
            SetActive (false);
        }
        #endregion

        #region Click
        //===========  按钮点击事件  ===========
        private void ClickMask (PointerEventData e)
        {
            // Cleared at once so repeated clicks during the close are ignored; it becomes true
            // again only after an open finishes its scroll view fade.
            if (_IsCanClick) {
                _IsCanClick = false;
                //停止播放动画
                _OpenSeq?.Kill (false);
                _CloseSeq?.Kill (false);
                _OpenSeq = null;
                _CloseSeq = null;

                SetObjActive (_TitleTxt, false);
                SetObjActive (_ScrollView, false);
                SetObjActive (_Line, false);

                if (_BG && m_CanvasGroup) {
                    // Snaps to the fully open layout before reversing it.
                    _Left.anchoredPosition3D = new Vector3 (-_BG.sizeDelta.x / 2, 0, 0);
                    _Right.anchoredPosition3D = new Vector3 (_BG.sizeDelta.x / 2, 0, 0);
                    _Line.anchoredPosition3D = Vector3.zero;

                    _BG.SetSizeDeltaY (_BGHeight);
                    _Line.SetSizeDeltaX (_BG.sizeDelta.x);

                    m_CanvasGroup.alpha = 1;

                    // Timeline: 0–0.5s background shrinks to zero height; at 0.5s the line shows;
                    // 0.5–1s the sides return to centre while the line shrinks to 0x7; at 1s the
                    // line hides; 1–1.5s fade out, then OnCloseComplete.
                    _CloseSeq = DOTween.Sequence ()
                    .Append (_BG.DOSizeDelta (new Vector2 (_BG.sizeDelta.x, 0), 0.5f, false).SetEase (Ease.InOutBack))
                    .InsertCallback (0.5f, OnCloseLineShown)
                    .Append (_Left.DOAnchorPos3DX (0, 0.5f, false))
                    .Insert (0.5f, _Right.DOAnchorPos3DX (0, 0.5f, false))
                    .Insert (0.5f, _Line.DOSizeDelta (new Vector2 (0, 7), 0.5f, false))
                    .InsertCallback (1f, OnCloseLineHidden)
                    .Append (m_CanvasGroup.DOFade (0, 0.5f))
                    .OnComplete (OnCloseComplete);
                }
                PlayOtherEffectMusic ("PhysicsShowPanelClose");
            }


        }

        private void OnOpenLineHidden ()
        {
            SetObjActive (_Line, false);
        }

        private void OnOpenComplete ()
        {
            SetObjActive (_TitleTxt, true);
            SetObjActive (_ScrollView, true);
            if (_ScrollViewCG) {
                _ScrollViewCG.alpha = 0;
                // Clicks on the mask are enabled only when this fade ends; without _ScrollViewCG
                // they never are.
                _ScrollViewCG.DOFade (1, 0.5f).OnComplete (() =>
                {
                    _IsCanClick = true;
                });
            }
        }

        private void OnCloseLineShown ()
        {
            SetObjActive (_Line, true);
        }

        private void OnCloseLineHidden ()
        {
            SetObjActive (_Line, false);
        }

        /// <summary>
        /// Row texts and _Count are left as they are here; only InitPanel clears them.
        /// </summary>
        private void OnCloseComplete ()
        {
            SetUIEffectVolume (1);
            SendMsg (CloseSortPanelMsg);
            SetActive (false);
        }
        #endregion


    }

}
