/*
 * Drives a pop-up panel that fills two tables of up to five rows each, one fed by SetDong and one
 * by SetDing, and animates itself open and closed with DOTween. OnStart must run first: it finds
 * the child parts, records the content position and the background's designed height, and wraps
 * each detail row's first six Text children in a TextData. OpenPanel plays a fade, a widening line
 * and a growing background, and a click on the mask starts the reverse close sequence only once
 * the scroll view has faded in. InitPanel clears both tables and counters and hides the panel at
 * once, and ClosePanel goes through it.
 */
using DG.Tweening;
using DRASALOR.Core;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App
{
    /// <summary>
    /// 定滑轮动滑轮特点交互面板
    /// </summary>
    public class CharacteristicsOfPulleyShowPanel : PhysicsUIBase
    {
        #region Parmas
        /// <summary>
        /// dongJei is shown once five rows have been accepted through SetDong and hidden again by
        /// InitPanel; dingJei below does the same for SetDing.
        /// </summary>
        [Foldout("ShowPanel Params", true)]
        public GameObject dongJei;
        /// <summary>
        /// Content's local position as read in OnStart; OpenPanel moves the content back there on
        /// every open.
        /// </summary>
        protected Vector3 m_LocalPos;
        public GameObject dingJei;
        public Transform dong;
        public Transform ding;
        /// <summary>
        /// Each row needs at least six children carrying Text components, read by child index in
        /// OnStart, so reordering the children changes which value and unit lands in which cell.
        /// </summary>
        public Transform[] dongDetails;
        public Transform[] dingDetails;
        /// <summary>
        /// Gate for ClickMask: set true only when the scroll view's fade-in completes, and cleared
        /// on open, on init and at the start of a mask close.
        /// </summary>
        private bool _IsCanClick = false;
        /// <summary>
        /// Calls accepted so far, capped at 5; they count calls rather than filled rows.
        /// </summary>
        private int _DongCount = 0;
        private int _DingCount = 0;
        /// <summary>
        /// Background height taken from the designed layout in OnStart; the open tween grows the
        /// background from 0 to this, and the close tween snaps back to it before collapsing.
        /// </summary>
        private float _BGHeight = 0;
        protected Text _TitleTxt;
        protected RectTransform m_Content;
        private RectTransform _Mask, _BG, _Left, _Right, _Line;
        private Transform _ScrollView;
        /// <summary>
        /// Every entry point kills both before building a new one, so an old timeline never keeps
        /// driving the same RectTransforms.
        /// </summary>
        private Sequence _OpenSeq, _CloseSeq;
        private List<TextData> _DongData, _DingData;
        protected CanvasGroup m_ScrollViewCG;
        #endregion

        /// <summary>
        /// 设置动滑轮
        /// </summary>
        public void SetDong(string t1, string t2, string t3, string t4, string t5, string t6)
        {
            // A sixth or later call is ignored entirely: no row is written and no sound plays.
            if (_DongCount >= 5)
                return;
            ++_DongCount;
            // The first row whose isFull is false takes the values, so rows fill top-down in call
            // order; if every row is full the count still rises but nothing is written.
            if (!_DongData.IsNullOrEmpty())
            {
                for (int i = 0; i < _DongData.Count; i++)
                {
                    if (!_DongData[i].isFull)
                    {
                        _DongData[i].SetText(t1, t2, t3, t4, t5, t6);
                        break;
                    }
                }
            }
            // Equality rather than >= switches dongJei on exactly once, on the fifth accepted
            // call.
            if (_DongCount == 5)
                SetObjActive(dongJei, true);
            SendMsg(MsgID.msg_sys_sound_ui_effect_music3031);
        }

        /// <summary>
        /// 设置定滑轮
        /// </summary>
        public void SetDing(string t1, string t2, string t3, string t4, string t5, string t6)
        {
            // Same five-call rule as SetDong, applied to the ding table and dingJei.
            if (_DingCount >= 5)
                return;
            ++_DingCount;
            if (!_DingData.IsNullOrEmpty())
            {
                for (int i = 0; i < _DingData.Count; i++)
                {
                    if (!_DingData[i].isFull)
                    {
                        _DingData[i].SetText(t1, t2, t3, t4, t5, t6);
                        break;
                    }
                }
            }
            if (_DingCount == 5)
                SetObjActive(dingJei, true);
            SendMsg(MsgID.msg_sys_sound_ui_effect_music3031);
        }

        /// <summary>
        /// 定滑轮置于顶部
        /// </summary>
        public void SetDingFirst()
        {
            // Moving it to the start of its parent's children makes uGUI draw it first, behind its
            // siblings.
            if (ding)
                ding.SetAsFirstSibling();
        }

        /// <summary>
        /// 动滑轮置于顶部
        /// </summary>
        public void SetDongFirst()
        {
            if (dong)
                dong.SetAsFirstSibling();
        }

        public override void OpenPanel(params object[] objs)
        {
            // Kill(false) stops a running sequence without jumping it to its end, so its
            // OnComplete does not run and a stale close cannot hide the panel or send its message
            // after reopening.
            _OpenSeq?.Kill(false);
            _CloseSeq?.Kill(false);
            _OpenSeq = null;
            _CloseSeq = null;

            // Title and scroll view stay hidden and clicks blocked until the whole opening
            // timeline, scroll fade included, has finished.
            _IsCanClick = false;
            SetObjActive(_TitleTxt, false);
            SetObjActive(_ScrollView, false);
            SetObjActive(_Line, true);
            SetActive(true);
            if (m_Content)
                m_Content.localPosition = m_LocalPos;
            // Without all five references no tween is built: the panel shows in its current layout
            // and _IsCanClick stays false, so the mask does not close it.
            if (m_CanvasGroup && _Line && _Left && _Right && _BG)
            {
                // Starting state: both end pieces centred, background height 0, line width 0,
                // panel transparent.
                _Left.anchoredPosition3D = Vector3.zero;
                _Right.anchoredPosition3D = Vector3.zero;
                _Line.anchoredPosition3D = Vector3.zero;
                _BG.SetSizeDeltaY(0);
                _Line.SetSizeDeltaX(0);
                m_CanvasGroup.alpha = 0;
                // Timeline: 0–0.5 s fade in; 0.5–1.0 s Left and Right slide apart while Line
                // widens to the background width at height 7; at 1.0 s Line hides; 1.0–1.5 s the
                // background grows to _BGHeight with an overshoot. With an 800-wide background,
                // Left ends at x −400 and Right at +400.
                _OpenSeq = DOTween.Sequence()
                .Append(m_CanvasGroup.DOFade(1, 0.5f))
                .Append(_Left.DOAnchorPos3DX(-_BG.sizeDelta.x / 2, 0.5f))
                .Insert(0.5f, _Right.DOAnchorPos3DX(_BG.sizeDelta.x / 2, 0.5f))
                .Insert(0.5f, _Line.DOSizeDelta(new Vector2(_BG.sizeDelta.x, 7), 0.5f))
                .InsertCallback(1f, () => SetObjActive(_Line, false))
                .Append(_BG.DOSizeDelta(new Vector2(_BG.sizeDelta.x, _BGHeight), 0.5f).SetEase(Ease.OutBack))
                .OnComplete(() =>
                {
                    SetObjActive(_TitleTxt, true);
                    SetObjActive(_ScrollView, true);
                    if (m_ScrollViewCG)
                    {
                        // This fade is not stored in _OpenSeq, so the kills elsewhere do not stop
                        // it; the click gate opens on its completion.
                        m_ScrollViewCG.alpha = 0;
                        m_ScrollViewCG.DOFade(1, 0.5f).OnComplete(() => _IsCanClick = true);
                    }
                });
            }
            // UI effect volume stays at 0 while the panel is open; ClosePanel and the end of a
            // mask close set it back to 1.
            SetUIEffectVolume(0);
            StopUIEffectMusic();
            PlayOtherEffectMusic(MusicAlias.PhysicsShowPanelOpen, false);

            m_OnOpenPanel?.Invoke();
            SendMsg(MsgID.msg_sys_ui_event_phy_chara_pulley_open);
        }

        public override void ClosePanel(params object[] objs)
        {
            // Closing through ClosePanel resets the panel at once, with no animation. The close
            // message is sent here only when a running mask-click close is cut short.
            bool closing = _CloseSeq != null && _CloseSeq.IsActive();
            // The running state was read first because InitPanel kills and nulls _CloseSeq, and
            // Kill(false) skips that sequence's OnComplete, which would otherwise have sent the
            // close message.
            InitPanel();
            SetUIEffectVolume(1);
            if (closing)
                SendMsg(MsgID.msg_sys_ui_event_phy_chara_pulley_close);
            m_OnClosePanel?.Invoke();
        }

        public override void InitPanel(params object[] objs)
        {
            // Reset with no animation: both sequences are dropped without completing, both
            // counters return to 0 and the two five-row markers are hidden.
            _OpenSeq?.Kill(false);
            _CloseSeq?.Kill(false);
            _OpenSeq = null;
            _CloseSeq = null;
            _IsCanClick = false;
            _DongCount = 0;
            _DingCount = 0;
            SetObjActive(dongJei, false);
            SetObjActive(dingJei, false);
            // Restores full opacity, which a finished close fade leaves at 0, and turns input back
            // on.
            if (m_CanvasGroup)
            {
                m_CanvasGroup.alpha = 1;
                m_CanvasGroup.interactable = true;
                m_CanvasGroup.blocksRaycasts = true;
            }
            // Empty also clears isFull, so the next SetDong or SetDing writes from the first row
            // again.
            if (!_DongData.IsNullOrEmpty())
            {
                for (int i = 0; i < _DongData.Count; i++)
                {
                    _DongData[i].Empty();
                }
            }
            if (!_DingData.IsNullOrEmpty())
            {
                for (int i = 0; i < _DingData.Count; i++)
                {
                    _DingData[i].Empty();
                }
            }
            SetActive(false);
        }

        #region Internal
        protected override void OnStart()
        {
            // The values recorded below come from the designed layout before any tween changes it;
            // OpenPanel and ClickMask rely on them as the fully open state.
            _TitleTxt = GetAssignChildT<Text>("TitleTxt");
            m_Content = GetAssignChildT<RectTransform>("Content");
            _BG = GetAssignChildT<RectTransform>("BG");
            _Mask = GetAssignChildT<RectTransform>("Mask");
            _Left = GetAssignChildT<RectTransform>("Left");
            _Right = GetAssignChildT<RectTransform>("Right");
            _Line = GetAssignChildT<RectTransform>("Line");
            _ScrollView = GetAssignChild("ScrollView");
            // The scroll view starts at alpha 0 so OpenPanel can fade it in at the end of the
            // timeline.
            if (_ScrollView)
            {
                m_ScrollViewCG = _ScrollView.CanvasGroup(true);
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
            // Each row's six Text children become one TextData; SetText later adds "N" to children
            // 0 and 3, "cm" to 1 and 4, and nothing to 2 and 5.
            if (!dongDetails.IsNullOrEmpty())
            {
                _DongData = new List<TextData>(dongDetails.Length);
                for (int i = 0; i < dongDetails.Length; i++)
                {
                    Text t1 = dongDetails[i].GetChild(0).GetComponent<Text>();
                    Text t2 = dongDetails[i].GetChild(1).GetComponent<Text>();
                    Text t3 = dongDetails[i].GetChild(2).GetComponent<Text>();
                    Text t4 = dongDetails[i].GetChild(3).GetComponent<Text>();
                    Text t5 = dongDetails[i].GetChild(4).GetComponent<Text>();
                    Text t6 = dongDetails[i].GetChild(5).GetComponent<Text>();
                    _DongData.Add(new TextData(t1, t2, t3, t4, t5, t6));
                }
            }
            if (!dingDetails.IsNullOrEmpty())
            {
                _DingData = new List<TextData>(dingDetails.Length);
                for (int i = 0; i < dingDetails.Length; i++)
                {
                    Text t1 = dingDetails[i].GetChild(0).GetComponent<Text>();
                    Text t2 = dingDetails[i].GetChild(1).GetComponent<Text>();
                    Text t3 = dingDetails[i].GetChild(2).GetComponent<Text>();
                    Text t4 = dingDetails[i].GetChild(3).GetComponent<Text>();
                    Text t5 = dingDetails[i].GetChild(4).GetComponent<Text>();
                    Text t6 = dingDetails[i].GetChild(5).GetComponent<Text>();
                    _DingData.Add(new TextData(t1, t2, t3, t4, t5, t6));
                }
            }
            // The mask is the only click target that starts the animated close.
            AddPointerClickEvent(_Mask, ClickMask);
            // Everything, the panel itself included, starts hidden until OpenPanel runs.
            SetObjActive(dongJei, false);
            SetObjActive(dingJei, false);
            SetObjActive(_TitleTxt, false);
            SetObjActive(_ScrollView, false);
            SetActive(false);
        }

        /// <summary>
        /// Before tweening, the layout is snapped to the fully open state so the reverse timeline
        /// always starts from the same values.
        /// </summary>
        private void ClickMask(UnityEngine.EventSystems.PointerEventData e)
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
                if (_BG && m_CanvasGroup)
                {
                    _Left.anchoredPosition3D = new Vector3(-_BG.sizeDelta.x / 2, 0, 0);
                    _Right.anchoredPosition3D = new Vector3(_BG.sizeDelta.x / 2, 0, 0);
                    _Line.anchoredPosition3D = Vector3.zero;
                    _BG.SetSizeDeltaY(_BGHeight);
                    _Line.SetSizeDeltaX(_BG.sizeDelta.x);
                    m_CanvasGroup.alpha = 1;
                    // Reverse timeline: 0–0.5 s the background collapses with InBack; at 0.5 s
                    // Line shows at full width; 0.5–1.0 s Left, Right and Line close to the
                    // centre; at 1.0 s Line hides; 1.0–1.5 s the panel fades out, then volume
                    // returns to 1, the close message goes out and the panel hides.
                    _CloseSeq = DOTween.Sequence()
                    .Append(_BG.DOSizeDelta(new Vector2(_BG.sizeDelta.x, 0), 0.5f).SetEase(Ease.InBack))
                    .InsertCallback(0.5f, () => SetObjActive(_Line, true))
                    .Append(_Left.DOAnchorPos3DX(0, 0.5f))
                    .Insert(0.5f, _Right.DOAnchorPos3DX(0, 0.5f))
                    .Insert(0.5f, _Line.DOSizeDelta(new Vector2(0, 7), 0.5f))
                    .InsertCallback(1f, () => SetObjActive(_Line, false))
                    .Append(m_CanvasGroup.DOFade(0, 0.5f))
                    .OnComplete(() =>
                    {
                        SetUIEffectVolume(1);
                        // 发送消息
                        SendMsg(MsgID.msg_sys_ui_event_phy_chara_pulley_close);
                        SetActive(false);
                    });
                }
                // The sound and m_OnClosePanel fire at the click, before the animation ends; the
                // close message waits for OnComplete.
                PlayOtherEffectMusic(MusicAlias.PhysicsShowPanelClose, false);

                m_OnClosePanel?.Invoke();
            }
        }

        /// <summary>
        /// One table row of six Text cells plus the full flag that SetDong and SetDing use to find
        /// the next free row.
        /// </summary>
        public class TextData
        {
            public bool isFull = false;
            public Text t1, t2, t3, t4, t5, t6;

            public TextData(Text t1, Text t2, Text t3, Text t4, Text t5, Text t6)
            {
                // The cells are kept only if all six exist; otherwise every field stays null and
                // SetText and Empty just flip isFull.
                if (t1 && t2 && t3 && t4 && t5 && t6)
                {
                    this.t1 = t1;
                    this.t2 = t2;
                    this.t3 = t3;
                    this.t4 = t4;
                    this.t5 = t5;
                    this.t6 = t6;
                }
            }

            public void Empty()
            {
                isFull = false;
                if (t1)
                    t1.text = string.Empty;
                if (t2)
                    t2.text = string.Empty;
                if (t3)
                    t3.text = string.Empty;
                if (t4)
                    t4.text = string.Empty;
                if (t5)
                    t5.text = string.Empty;
                if (t6)
                    t6.text = string.Empty;
            }

            public void SetText(string s1, string s2, string s3, string s4, string s5, string s6)
            {
                // isFull is set even when no cell is assigned, so such a row still takes a slot;
                // SetText("5", "10", …) writes "5N" and "10cm" into the first two cells.
                isFull = true;
                if (t1)
                    t1.text = s1 + "N";
                if (t2)
                    t2.text = s2 + "cm";
                if (t3)
                    t3.text = s3;
                if (t4)
                    t4.text = s4 + "N";
                if (t5)
                    t5.text = s5 + "cm";
                if (t6)
                    t6.text = s6;
            }
        }
        #endregion
    }
}
