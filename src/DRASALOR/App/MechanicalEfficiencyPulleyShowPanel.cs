/*
 * Shows a results table for a pulley mechanical-efficiency experiment as an animated popup that
 * accepts up to ten rows of eight values. OnStart caches child widgets and the authored content
 * position and background height, and builds one TextData per detail row. OpenPanel resets the
 * visuals and plays a sequence that fades the panel in, slides the side pieces apart, then unfolds
 * the background before revealing the table. SetString fills the next free row, and a click on the
 * mask plays the reverse sequence and hides the panel. InitPanel clears all rows and the counter,
 * and ClosePanel calls it to close at once.
 */
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;
using DRASALOR.Core;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using DRASALOR.Manager;

namespace DRASALOR.App
{
    public class MechanicalEfficiencyPulleyShowPanel : PhysicsUIBase
    {
        [Foldout("ShowPanel Params", true)]
        public GameObject jei;
        /// <summary>
        /// Authored local position of Content, captured in OnStart and restored on every open.
        /// </summary>
        protected Vector3 m_LocalPos;
        public Transform[] details;

        private bool _IsCanClick;
        private int _Count;
        /// <summary>
        /// Authored background height, captured in OnStart because the open and close animations
        /// collapse the background to zero and need the full height to grow back to.
        /// </summary>
        private float _BGHeight;
        protected Text _TitleTxt;
        protected RectTransform m_Content;
        private RectTransform _Mask, _BG, _Left, _Right, _Line;
        private Transform _ScrollView;
        private Sequence _OpenSeq, _CloseSeq;
        private List<TextData> _Data;
        protected CanvasGroup m_ScrollViewCG;

        #region SetString
        public void SetString(string t1, string t2, string t3, string t4, string t5, string t6, string t7, string t8)
        {
            // Accepts at most ten rows until InitPanel resets the counter, so an eleventh call is
            // ignored and sends no message.
            if (_Count < 10)
            {
                _Count++;

                if (!_Data.IsNullOrEmpty())
                {
                    // Writes to the first row whose isFull is false, so rows fill top to bottom in
                    // call order.
                    for (int i = 0; i < _Data.Count; i++)
                    {
                        if (_Data[i].isFull == false)
                        {
                            _Data[i].SetText(t1, t2, t3, t4, t5, t6, t7, t8);
                            break;
                        }
                    }
                }

                // The jei object is shown only on the call that reaches exactly ten.
                if (_Count == 10)
                {
                    SetObjActive(jei, true);
                }

                SendMsg(3031);
            }
        }
        #endregion

        #region OpenPanel
        public override void OpenPanel(params object[] objs)
        {
            // Kills any running open or close sequence before building a new one, so two sequences
            // never tween the same rects at once.
            _OpenSeq?.Kill();
            _CloseSeq?.Kill();
            _OpenSeq = null;
            _CloseSeq = null;

            _IsCanClick = false;
            SetObjActive(_TitleTxt, false);
            SetObjActive(_ScrollView, false);
            SetObjActive(_Line, true);

            SetActive(true);
            if (m_Content) m_Content.localPosition = m_LocalPos;

            // The animation plays only when all of these references exist; otherwise the panel
            // simply becomes active with its title and scroll view still hidden.
            if (m_CanvasGroup && _Line && _Left && _Right && _BG)
            {
                _Left.anchoredPosition3D = Vector3.zero;
                _Right.anchoredPosition3D = Vector3.zero;
                _Line.anchoredPosition3D = Vector3.zero;
                _BG.SetSizeDeltaY(0);
                _Line.SetSizeDeltaX(0);
                m_CanvasGroup.alpha = 0;

                // Sizes are read when the sequence is built. With a background 800 wide, the fade
                // runs 0 to 0.5 s, then Left moves to -400 while Right moves to 400 and Line grows
                // to 800 by 7, from 0.5 to 1.0 s. Line hides at 1.0 s, and the background grows
                // back to its stored height from 1.0 to 1.5 s.
                _OpenSeq = DOTween.Sequence()
                    .Append(m_CanvasGroup.DOFade(1, 0.5f))
                    .Append(_Left.DOAnchorPos3DX(-_BG.sizeDelta.x / 2, 0.5f).SetEase(Ease.OutQuart))
                    .Insert(0.5f, _Right.DOAnchorPos3DX(_BG.sizeDelta.x / 2, 0.5f).SetEase(Ease.OutQuart))
                    .Insert(0.5f, _Line.DOSizeDelta(new Vector2(_BG.sizeDelta.x, 7), 0.5f).SetEase(Ease.OutQuart))
                    .InsertCallback(1f, delegate
                    {
                        SetObjActive(_Line, false);
                    })
                    .Append(_BG.DOSizeDelta(new Vector2(_BG.sizeDelta.x, _BGHeight), 0.5f).SetEase(Ease.OutQuart))
                    .OnComplete(delegate
                    {
                        // Title and scroll view appear only after the background has fully
                        // unfolded, and clicks are allowed only after the scroll view fades in,
                        // about two seconds after opening.
                        SetObjActive(_TitleTxt, true);
                        SetObjActive(_ScrollView, true);
                        if (m_ScrollViewCG)
                        {
                            m_ScrollViewCG.alpha = 0;
                            m_ScrollViewCG.DOFade(1, 0.5f).OnComplete(delegate
                            {
                                _IsCanClick = true;
                            });
                        }
                    });
            }

            // UI effect volume is muted while the panel is open and restored to 1 on close.
            SetUIEffectVolume(0);
            StopUIEffectMusic();
            PlayOtherEffectMusic("PhysicsShowPanelOpen");
            m_OnOpenPanel?.Invoke();
            SendMsg(MC.physics_mecha_pully_ShowOpenSuccess);
        }
        #endregion

        #region ClosePanel
        public override void ClosePanel(params object[] objs)
        {
            // Checked before InitPanel, which kills the close sequence so its OnComplete never
            // runs. The close-success message is then sent here instead, but only if a
            // click-triggered close was in progress.
            bool closing = _CloseSeq != null && _CloseSeq.IsActive();
            InitPanel();
            SetUIEffectVolume(1);
            if (closing)
                SendMsg(MC.physics_mecha_pully_ShowCloseSuccess);
            m_OnClosePanel?.Invoke();
        }
        #endregion

        #region InitPanel
        public override void InitPanel(params object[] objs)
        {
            // Returns the panel to its empty, hidden state. Besides ClosePanel, it is the only
            // place that clears the row counter and the row texts.
            _OpenSeq?.Kill();
            _CloseSeq?.Kill();
            _OpenSeq = null;
            _CloseSeq = null;

            _IsCanClick = false;
            _Count = 0;
            SetObjActive(jei, false);

            if (m_CanvasGroup)
            {
                // Restores full opacity and input in case a close fade was cut off partway.
                m_CanvasGroup.alpha = 1;
                m_CanvasGroup.interactable = true;
                m_CanvasGroup.blocksRaycasts = true;
            }

            if (!_Data.IsNullOrEmpty())
            {
                for (int i = 0; i < _Data.Count; i++)
                {
                    _Data[i].Empty();
                }
            }

            SetActive(false);
        }
        #endregion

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

            if (m_Content) m_LocalPos = m_Content.localPosition;
            if (_BG) _BGHeight = _BG.sizeDelta.y;

            if (!details.IsNullOrEmpty())
            {
                _Data = new List<TextData>(details.Length);
                for (int i = 0; i < details.Length; i++)
                {
                    // Each detail transform must have at least eight children, the first eight
                    // each holding a Text, in the column order that SetText fills.
                    Text t1 = details[i].GetChild(0).GetComponent<Text>();
                    Text t2 = details[i].GetChild(1).GetComponent<Text>();
                    Text t3 = details[i].GetChild(2).GetComponent<Text>();
                    Text t4 = details[i].GetChild(3).GetComponent<Text>();
                    Text t5 = details[i].GetChild(4).GetComponent<Text>();
                    Text t6 = details[i].GetChild(5).GetComponent<Text>();
                    Text t7 = details[i].GetChild(6).GetComponent<Text>();
                    Text t8 = details[i].GetChild(7).GetComponent<Text>();
                    _Data.Add(new TextData(t1, t2, t3, t4, t5, t6, t7, t8));
                }
            }

            // The mask is the click target that starts the animated close.
            AddPointerClickEvent(_Mask, ClickMask);
            SetObjActive(jei, false);
            SetObjActive(_TitleTxt, false);
            SetObjActive(_ScrollView, false);
            SetActive(false);
        }

        #region ClickMask
        private void ClickMask(PointerEventData e)
        {
            // Ignored until the open animation has finished, and cleared at once so repeated
            // clicks cannot start the close twice.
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
                    // Snaps every piece to its fully opened layout first, so the close animates
                    // from the same start even if it interrupts an opening.
                    _Left.anchoredPosition3D = new Vector3(-_BG.sizeDelta.x / 2, 0, 0);
                    _Right.anchoredPosition3D = new Vector3(_BG.sizeDelta.x / 2, 0, 0);
                    _Line.anchoredPosition3D = Vector3.zero;
                    _BG.SetSizeDeltaY(_BGHeight);
                    _Line.SetSizeDeltaX(_BG.sizeDelta.x);
                    m_CanvasGroup.alpha = 1;

                    // Mirrors the open sequence. The background collapses from 0 to 0.5 s with an
                    // InBack ease, and Line shows at 0.5 s. The side pieces and Line shrink to the
                    // centre from 0.5 to 1.0 s, Line hides at 1.0 s, and the panel fades out from
                    // 1.0 to 1.5 s.
                    _CloseSeq = DOTween.Sequence()
                        .Append(_BG.DOSizeDelta(new Vector2(_BG.sizeDelta.x, 0), 0.5f).SetEase(Ease.InBack))
                        .InsertCallback(0.5f, delegate
                        {
                            SetObjActive(_Line, true);
                        })
                        .Append(_Left.DOAnchorPos3DX(0, 0.5f).SetEase(Ease.OutQuart))
                        .Insert(0.5f, _Right.DOAnchorPos3DX(0, 0.5f).SetEase(Ease.OutQuart))
                        .Insert(0.5f, _Line.DOSizeDelta(new Vector2(0, 7), 0.5f).SetEase(Ease.OutQuart))
                        .InsertCallback(1f, delegate
                        {
                            SetObjActive(_Line, false);
                        })
                        .Append(m_CanvasGroup.DOFade(0, 0.5f))
                        .OnComplete(delegate
                        {
                            // The volume restore, close message and deactivation happen only when
                            // the close sequence finishes, so a ClosePanel call that kills it
                            // first takes over these steps.
                            SetUIEffectVolume(1);
                            SendMsg(MC.physics_mecha_pully_ShowCloseSuccess);
                            SetActive(false);
                        });
                }

                PlayOtherEffectMusic("PhysicsShowPanelClose");
                // The close callback is invoked as soon as the close starts, not when the
                // animation ends.
                m_OnClosePanel?.Invoke();
            }
        }
        #endregion

        /// <summary>
        /// Holds the eight Text cells of one table row and tracks whether the row has been filled.
        /// </summary>
        public class TextData
        {
            public bool isFull;
            public Text t1, t2, t3, t4, t5, t6, t7, t8;

            public TextData(Text t1, Text t2, Text t3, Text t4, Text t5, Text t6, Text t7,Text t8)
            {
                // References are stored only when all eight cells exist; otherwise every field
                // stays null and Empty and SetText update no text.
                if (t1 && t2 && t3 && t4 && t5 && t6 && t7 && t8)
                {
                    this.t1 = t1;
                    this.t2 = t2;
                    this.t3 = t3;
                    this.t4 = t4;
                    this.t5 = t5;
                    this.t6 = t6;
                    this.t7 = t7;
                    this.t8 = t8;
                }
            }

            public void Empty()
            {
                isFull = false;
                if (t1) t1.text = string.Empty;
                if (t2) t2.text = string.Empty;
                if (t3) t3.text = string.Empty;
                if (t4) t4.text = string.Empty;
                if (t5) t5.text = string.Empty;
                if (t6) t6.text = string.Empty;
                if (t7) t7.text = string.Empty;
                if (t8) t8.text = string.Empty;
            }

            public void SetText(string s1, string s2, string s3, string s4, string s5, string s6, string s7, string s8)
            {
                // Marks the row as used before writing, so SetString skips it even when no cells
                // are stored.
                isFull = true;
                // Each value gets a fixed unit suffix. For example, s2 "2.5" shows as "2.5N", s3
                // "10" as "10cm", and s8 "80" as "80%". The first column gets a Chinese counting
                // suffix.
                if (t1) t1.text = s1 + "个钩码";
                if (t2) t2.text = s2 + "N";
                if (t3) t3.text = s3 + "cm";
                if (t4) t4.text = s4 + "J";
                if (t5) t5.text = s5 + "N";
                if (t6) t6.text = s6 + "m";
                if (t7) t7.text = s7 + "J";
                if (t8) t8.text = s8 + "%";
            }
        }
    }
}
