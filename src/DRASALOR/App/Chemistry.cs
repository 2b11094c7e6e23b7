/*
 * Drives a chemistry lesson UI in Unity with four parts: a main panel that steps through
 * introduction, concept and application pages, a result panel that opens and closes with DOTween
 * sequences, a two-hand timer, and a tip title that expands and collapses. The main panel keeps a
 * page index m_Progress and a section m_BtnState. Its left and right buttons move the index, roll
 * into the neighbouring section at either end, refresh text, slider fills and narration, and
 * report the new state through SendParamMsg. The result panel records its layout in OnStart and
 * replays it in OpenPanel, and ClickMask runs the animation in reverse.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using Sequence = DG.Tweening.Sequence;
using static DG.Tweening.DOTweenModuleUI;
using DRASALOR.Core;
using static DRASALOR.Core.RectTransformEx;

namespace DRASALOR.App
{
    /// <summary>
    /// Page navigator over m_TextData.IntroduceStrArr, ConceptStrArr and AppStrArr. m_Progress is
    /// the page within the current m_BtnState, the active section's slider shows (m_Progress + 1) /
    /// length, and the other sliders are emptied.
    /// </summary>
    public class ChemistryAppMainPanel : PhysicsAppMainPanel
    {
        /// <summary>
        /// Jumps straight to the first concept page from any section and resets the other sections'
        /// sliders to empty.
        /// </summary>
        protected override void ClickConcept()
        {
            StopPlayTitleAndKillHead();
            m_Progress = 0;
            m_BtnState = BtnState.Concept;
            SetConceptStr(0);
            SetConceptBtn();
            SetImgFillAmount(m_IntroduceSliderImg, 0f);
            // With four concept pages the slider starts at 1/4 = 0.25, which matches page 0 as (0
            // + 1) / 4.
            SetImgFillAmount(m_ConceptSliderImg, 1f / m_TextData.ConceptStrArr.Length);
            SetImgFillAmount(m_AppSliderImg, 0f);
            // Both switch buttons stay disabled on the first visit to the scene and are enabled
            // afterwards.
            SetInteractable(m_SwitchLBtn, !IsFirstEnterScene);
            SetInteractable(m_SwitchRBtn, !IsFirstEnterScene);
            // Stops any running tween on the left image before forcing it full, so an unfinished
            // fill cannot overwrite the reset.
            DOKill(m_LeftImg);
            SetImgFillAmount(m_LeftImg, 1f);
            // The narration key is the section name plus the page index, e.g. Concept0, and
            // whatever PlayUIEffectMusic returns is passed to SetRightImgFillAmount.
            SetRightImgFillAmount(PlayUIEffectMusic("Concept" + m_Progress));
            SendMsg(6065);
        }

        protected override void ClickApp()
        {
            StopPlayTitleAndKillHead();
            m_Progress = 0;
            m_BtnState = BtnState.App;
            SetAppStr(0);
            SetAppBtn();
            SetImgFillAmount(m_IntroduceSliderImg, 0f);
            SetImgFillAmount(m_ConceptSliderImg, 0f);
            // A single application page leaves the slider at 0 rather than full: one page gives 0
            // / 1 = 0, while three pages give 1 / 3 for page 0.
            bool hasMultipleApps = m_TextData && m_TextData.AppStrArr.Length > 1 ? true : false;
            SetImgFillAmount(m_AppSliderImg, (hasMultipleApps ? 1 : 0) / (float)m_TextData.AppStrArr.Length);
            // Application pages disable both image buttons instead of animating their fill.
            DisableLeftBtn();
            DisableRightBtn();
            PlayUIEffectMusic("App" + m_Progress);
            SendMsg(6066);
        }

        /// <summary>
        /// Steps one page back. Dropping below page 0 moves to the last page of the previous
        /// section, and the resulting section and page are reported with message 6010.
        /// </summary>
        protected override void ClickLBtn()
        {
            // The right image is reset to full because stepping back always leaves a next page.
            DOKill(m_RightImg);
            SetImgFillAmount(m_RightImg, 1f);
            SetInteractable(m_SwitchRBtn, !IsFirstEnterScene);
            SetInteractable(m_SwitchLBtn, !IsFirstEnterScene);

            // Decremented before the switch, so -1 marks a step past the start of the current
            // section.
            m_Progress--;
            switch (m_BtnState)
            {
                case BtnState.Introduce:
                    SetIntroduceStr(m_Progress);
                    SetImgFillAmount(m_IntroduceSliderImg, (m_Progress + 1) / (float)m_TextData.IntroduceStrArr.Length);
                    // On the first introduction page there is nothing further back, so the left
                    // button is disabled and the right image is driven instead.
                    if (m_Progress == 0)
                    {
                        DisableLeftBtn();
                        SetRightImgFillAmount(PlayUIEffectMusic("Introduce" + m_Progress), false);
                    }
                    else
                    {
                        SetLeftImgFillAmount(PlayUIEffectMusic("Introduce" + m_Progress));
                    }
                    break;
                case BtnState.Concept:
                    // Leaving the concept section backwards lands on the last introduction page,
                    // e.g. index 2 when IntroduceStrArr has three entries.
                    if (m_Progress == -1)
                    {
                        m_Progress = m_TextData.IntroduceStrArr.Length - 1;
                        m_BtnState = BtnState.Introduce;
                        SetIntroduceStr(m_Progress);
                        SetIntroduecBtn();
                        SetImgFillAmount(m_ConceptSliderImg, 0f);
                        // With more than one introduction page the slider is full on the last
                        // page. A single page keeps it at 0 and disables the left button, as page
                        // 0 of the introduction does above.
                        if (m_TextData && m_TextData.IntroduceStrArr.Length > 1)
                        {
                            SetImgFillAmount(m_IntroduceSliderImg, 1f);
                            SetLeftImgFillAmount(PlayUIEffectMusic("Introduce" + m_Progress));
                        }
                        else
                        {
                            DisableLeftBtn();
                            SetImgFillAmount(m_IntroduceSliderImg, 0f);
                            SetRightImgFillAmount(PlayUIEffectMusic("Introduce" + m_Progress), false);
                        }
                    }
                    else
                    {
                        SetConceptStr(m_Progress);
                        SetImgFillAmount(m_ConceptSliderImg, (m_Progress + 1) / (float)m_TextData.ConceptStrArr.Length);
                        SetLeftImgFillAmount(PlayUIEffectMusic("Concept" + m_Progress));
                    }
                    break;
                case BtnState.App:
                    // Going back from the first application page returns to the last concept page
                    // with its slider full.
                    if (m_Progress == -1)
                    {
                        m_Progress = m_TextData.ConceptStrArr.Length - 1;
                        m_BtnState = BtnState.Concept;
                        SetConceptStr(m_Progress);
                        SetConceptBtn();
                        SetImgFillAmount(m_ConceptSliderImg, 1f);
                        SetImgFillAmount(m_AppSliderImg, 0f);
                        SetLeftImgFillAmount(PlayUIEffectMusic("Concept" + m_Progress));
                    }
                    else
                    {
                        SetAppStr(m_Progress);
                        SetImgFillAmount(m_AppSliderImg, (m_TextData && m_TextData.AppStrArr.Length > 1 ? m_Progress + 1 : 0) / (float)m_TextData.AppStrArr.Length);
                        SetLeftImgFillAmount(PlayUIEffectMusic("App" + m_Progress));
                        DisableLeftBtn();
                        DisableRightBtn();
                    }
                    break;
            }
            // Reports the section and page after the move, including any section change made
            // above.
            this.SendParamMsg(m_MsgP, 6010, m_BtnState, m_Progress);
        }

        /// <summary>
        /// Steps one page forward. Reaching the length of the current array rolls into page 0 of
        /// the next section, and the result is reported with message 6011.
        /// </summary>
        protected override void ClickRBtn()
        {
            StopPlayTitleAndKillHead();
            DOKill(m_LeftImg);
            SetImgFillAmount(m_LeftImg, 1f);
            SetInteractable(m_SwitchLBtn, !IsFirstEnterScene);
            SetInteractable(m_SwitchRBtn, !IsFirstEnterScene);

            m_Progress++;
            switch (m_BtnState)
            {
                case BtnState.Introduce:
                    // m_Progress equals the array length only after stepping past the last page,
                    // e.g. 3 for three introduction pages.
                    if (m_Progress == m_TextData.IntroduceStrArr.Length)
                    {
                        m_Progress = 0;
                        m_BtnState = BtnState.Concept;
                        SetConceptStr(0);
                        SetConceptBtn();
                        SetImgFillAmount(m_IntroduceSliderImg, 0f);
                        SetImgFillAmount(m_ConceptSliderImg, 1f / m_TextData.ConceptStrArr.Length);
                        SetRightImgFillAmount(PlayUIEffectMusic("Concept" + m_Progress));
                    }
                    else
                    {
                        SetIntroduceStr(m_Progress);
                        // Same rule as the application slider: a lone introduction page keeps the
                        // slider at 0.
                        SetImgFillAmount(m_IntroduceSliderImg, (m_TextData && m_TextData.IntroduceStrArr.Length > 1 ? m_Progress + 1 : 0) / (float)m_TextData.IntroduceStrArr.Length);
                        SetRightImgFillAmount(PlayUIEffectMusic("Introduce" + m_Progress));
                    }
                    break;
                case BtnState.Concept:
                    if (m_Progress == m_TextData.ConceptStrArr.Length)
                    {
                        m_Progress = 0;
                        m_BtnState = BtnState.App;
                        SetAppStr(0);
                        SetAppBtn();
                        SetImgFillAmount(m_ConceptSliderImg, 0f);
                        PlayUIEffectMusic("App" + m_Progress);
                        // Entering the application section shows 1 / n for n > 1 pages and 0 for a
                        // single page, matching ClickApp.
                        if (m_TextData && m_TextData.AppStrArr.Length > 1)
                            SetImgFillAmount(m_AppSliderImg, 1f / m_TextData.AppStrArr.Length);
                        else
                            SetImgFillAmount(m_AppSliderImg, 0f);
                        DisableLeftBtn();
                        DisableRightBtn();
                    }
                    else
                    {
                        SetConceptStr(m_Progress);
                        SetImgFillAmount(m_ConceptSliderImg, (m_Progress + 1) / (float)m_TextData.ConceptStrArr.Length);
                        SetRightImgFillAmount(PlayUIEffectMusic("Concept" + m_Progress));
                    }
                    break;
                // The application section has no forward rollover, so the index simply advances.
                case BtnState.App:
                    SetAppStr(m_Progress);
                    SetImgFillAmount(m_AppSliderImg, (m_Progress + 1) / (float)m_TextData.AppStrArr.Length);
                    PlayUIEffectMusic("App" + m_Progress);
                    DisableLeftBtn();
                    DisableRightBtn();
                    break;
            }
            this.SendParamMsg(m_MsgP, 6011, m_BtnState, m_Progress);
        }
    }

    /// <summary>
    /// Result panel whose opening fades in, slides Left and Right apart while a line stretches
    /// between them, then grows BG to its design height before revealing the title, scroll view and
    /// buttons.
    /// </summary>
    public class ChemistryDisplayPanel : PhysicsUIBase
    {
        /// <summary>
        /// Guards ClickMask. It is set only after the scroll view finishes fading in, and cleared
        /// whenever an animation starts or the panel is reset.
        /// </summary>
        protected bool m_IsCanClick = false;

        /// <summary>
        /// Design height of BG, captured in OnStart. OpenPanel collapses BG to 0 and tweens it back
        /// to this value.
        /// </summary>
        protected float m_BGHeight;
        /// <summary>
        /// Local position of Content, captured in OnStart and restored on each open so a previous
        /// scroll does not carry over.
        /// </summary>
        protected Vector3 m_LocalPos;

        protected Text m_TitleTxt;
        protected Button m_AgainBtn;
        protected Button m_CancelBtn;
        /// <summary>
        /// Holds whichever sequence is running. ClickMask also stores its reverse sequence here, so
        /// the kill calls in OpenPanel and InitPanel stop either one.
        /// </summary>
        protected Sequence m_OpenSeq;
        protected Sequence m_CloseSeq;
        protected Transform m_ScrollView;
        protected CanvasGroup m_ScrollViewCG;
        protected RectTransform m_BG;
        protected RectTransform m_Line;
        protected RectTransform m_Mask;
        protected RectTransform m_SumUp;
        protected RectTransform m_Content;
        protected RectTransform m_Left;
        protected RectTransform m_Right;

        /// <summary>
        /// Both sequences are killed first so that reopening during an animation starts from a
        /// clean layout.
        /// </summary>
        public override void OpenPanel(params object[] objs)
        {
            m_OpenSeq?.Kill();
            m_CloseSeq?.Kill();
            m_OpenSeq = null;
            m_CloseSeq = null;
            m_IsCanClick = false;

            SetObjActive(m_TitleTxt, false);
            SetObjActive(m_ScrollView, false);
            SetObjActive(m_AgainBtn, false);
            SetObjActive(m_CancelBtn, false);
            SetObjActive(m_Line, true);
            SetActive(true);

            if (m_Content)
                m_Content.localPosition = m_LocalPos;
            // The animation runs only when all five parts it moves are present.
            if (m_CanvasGroup && m_Line && m_Left && m_Right && m_BG)
            {
                // Left, Right and Line begin centred, with BG at height 0 and Line at width 0,
                // which is the state the close sequence ends in.
                m_Left.anchoredPosition3D = Vector3.zero;
                m_Right.anchoredPosition3D = Vector3.zero;
                m_Line.anchoredPosition3D = Vector3.zero;
                m_BG.SetSizeDeltaY(0f);
                m_Line.SetSizeDeltaX(0f);
                m_CanvasGroup.alpha = 0f;
                // Timeline: the fade runs from 0 to 0.5 s, Left slides out from 0.5 to 1 s while
                // Right and Line are inserted over the same span, Line hides at 1 s, and BG grows
                // from 1 to 1.5 s because Append starts after the inserted tweens end. With BG 800
                // wide, Left ends at -400 and Right at 400.
                m_OpenSeq = DOTween.Sequence()
                    .Append(m_CanvasGroup.DOFade(1f, 0.5f))
                    .Append(m_Left.DOAnchorPos3DX(-m_BG.sizeDelta.x / 2, 0.5f))
                    .Insert(0.5f, m_Right.DOAnchorPos3DX(m_BG.sizeDelta.x / 2, 0.5f))
                    .Insert(0.5f, m_Line.DOSizeDelta(new Vector2(m_BG.sizeDelta.x, 7f), 0.5f))
                    .InsertCallback(1f, () =>
                    {
                        SetObjActive(m_Line, false);
                    })
                    .Append(m_BG.DOSizeDelta(new Vector2(m_BG.sizeDelta.x, m_BGHeight), 0.5f).SetEase(Ease.InSine))
                    .OnComplete(() =>
                    {
                        SetObjActive(m_TitleTxt, true);
                        SetObjActive(m_ScrollView, true);
                        SetObjActive(m_AgainBtn, true);
                        SetObjActive(m_CancelBtn, true);
                        // Clicks are enabled only after this half-second fade ends, so ClickMask
                        // cannot interrupt the opening.
                        if (m_ScrollViewCG)
                        {
                            m_ScrollViewCG.alpha = 0f;
                            m_ScrollViewCG.DOFade(1f, 0.5f)
                           .OnComplete(() =>
                           {
                               m_IsCanClick = true;
                           });
                        }
                    });
            }
            // Narration is muted and stopped while the panel is open, and ClosePanel and ClickMask
            // raise the volume back to 1.
            SetUIEffectVolume(0f);
            StopUIEffectMusic();
            PlayOtherEffectMusic("PhysicsShowPanelOpen");
            SendMsg(6016);
        }

        public override void ClosePanel(params object[] objs)
        {
            // Closing from outside skips the animation, resets and hides the panel, then restores
            // narration and sends the close message.
            bool wasOpen = gameObject.activeSelf;
            // The open state is read before this call because InitPanel ends with
            // SetActive(false). A panel that was already hidden gets no volume change and no 6017
            // message.
            InitPanel();
            if (wasOpen)
            {
                SetUIEffectVolume(1f);
                SendMsg(6017);
            }
        }

        /// <summary>
        /// Stops any animation and hides the panel without playing the close sequence. The canvas
        /// group is left visible and interactive, and the next OpenPanel sets its alpha to 0
        /// itself.
        /// </summary>
        public override void InitPanel(params object[] objs)
        {
            m_OpenSeq?.Kill();
            m_CloseSeq?.Kill();
            m_OpenSeq = null;
            m_CloseSeq = null;
            m_IsCanClick = false;
            if (m_CanvasGroup)
            {
                m_CanvasGroup.alpha = 1f;
                m_CanvasGroup.interactable = true;
                m_CanvasGroup.blocksRaycasts = true;
            }
            SetActive(false);
        }

        /// <summary>
        /// Must run before OpenPanel because it records the design values that OpenPanel animates
        /// to. The scroll view's canvas group starts transparent and the revealed parts start
        /// hidden.
        /// </summary>
        protected override void OnStart()
        {
            m_TitleTxt = this.GetAssignChildT<Text>("TitleTxt");
            m_AgainBtn = this.GetAssignChildT<Button>("AgainBtn");
            m_CancelBtn = this.GetAssignChildT<Button>("CancelBtn");
            m_Content = this.GetAssignChildT<RectTransform>("Content");
            m_BG = this.GetAssignChildT<RectTransform>("BG");
            m_Mask = this.GetAssignChildT<RectTransform>("Mask");
            m_Left = this.GetAssignChildT<RectTransform>("Left");
            m_Right = this.GetAssignChildT<RectTransform>("Right");
            m_Line = this.GetAssignChildT<RectTransform>("Line");
            m_ScrollView = GetAssignChild("ScrollView");
            if (m_ScrollView)
            {
                m_ScrollViewCG = m_ScrollView.CanvasGroup();
                if (m_ScrollViewCG)
                {
                    m_ScrollViewCG.alpha = 0f;
                    m_ScrollViewCG.interactable = true;
                    m_ScrollViewCG.blocksRaycasts = true;
                }
            }
            if (m_Content)
                m_LocalPos = m_Content.localPosition;
            if (m_BG)
                m_BGHeight = m_BG.sizeDelta.y;

            // Again sends message 3035 without closing, while Cancel runs the close animation
            // through ClickMask.
            AddBtnClickEvent(m_AgainBtn, delegate
            {
                SendMsg(3035);
            });
            AddBtnClickEvent(m_CancelBtn, ClickMask);

            SetObjActive(m_TitleTxt, false);
            SetObjActive(m_ScrollView, false);
            SetObjActive(m_AgainBtn, false);
            SetObjActive(m_CancelBtn, false);
            SetActive(false);
        }

        /// <summary>
        /// Reverses the opening: BG shrinks to 0 from 0 to 0.5 s, Line appears at 0.5 s, Left,
        /// Right and Line close in from 0.5 to 1 s, Line hides at 1 s, and the panel fades from 1
        /// to 1.5 s before restoring volume, sending 6017 and hiding.
        /// </summary>
        protected virtual void ClickMask()
        {
            if (m_IsCanClick)
            {
                // Cleared at once so that repeated clicks during the animation are ignored.
                m_IsCanClick = false;
                m_OpenSeq?.Kill();
                m_CloseSeq?.Kill();
                m_OpenSeq = null;
                m_CloseSeq = null;

                SetObjActive(m_TitleTxt, false);
                SetObjActive(m_ScrollView, false);
                SetObjActive(m_AgainBtn, false);
                SetObjActive(m_CancelBtn, false);
                SetObjActive(m_Line, false);

                if (m_BG && m_CanvasGroup)
                {
                    // Parts are snapped to their fully open layout first, so the reverse always
                    // starts from the same positions whatever state the opening was left in.
                    m_Left.anchoredPosition3D = new Vector3(-m_BG.sizeDelta.x / 2, 0f, 0f);
                    m_Right.anchoredPosition3D = new Vector3(m_BG.sizeDelta.x / 2, 0f, 0f);
                    m_Line.anchoredPosition3D = Vector3.zero;
                    m_BG.SetSizeDeltaY(m_BGHeight);
                    m_Line.SetSizeDeltaX(m_BG.sizeDelta.x);
                    m_CanvasGroup.alpha = 1f;
                    m_OpenSeq = DOTween.Sequence()
                        .Append(m_BG.DOSizeDelta(new Vector2(m_BG.sizeDelta.x, 0), 0.5f).SetEase(Ease.OutSine))
                        .InsertCallback(0.5f, () =>
                        {
                            SetObjActive(m_Line, true);
                        })
                        .Append(m_Left.DOAnchorPos3DX(0f, 0.5f))
                        .Insert(0.5f, m_Right.DOAnchorPos3DX(0f, 0.5f))
                        .Insert(0.5f, m_Line.DOSizeDelta(new Vector2(0, 7), 0.5f))
                        .InsertCallback(1f, () =>
                        {
                            SetObjActive(m_Line, false);
                        })
                        .Append(m_CanvasGroup.DOFade(0f, 0.5f))
                        .OnComplete(() =>
                        {
                            SetUIEffectVolume(1f);
                            SendMsg(6017);
                            SetActive(false);
                        });
                }
                PlayOtherEffectMusic("PhysicsShowPanelClose");
            }

        }
    }

    /// <summary>
    /// Turns two hands as _Time rises by speed units per real second until it reaches _Timer. _Fen
    /// turns 0.1 degrees and _Miao 6 degrees per unit.
    /// </summary>
    public class ChemistryTimePanel : PhysicsUIBase
    {
        [Foldout("Time", true)]
        public int second = 300;
        /// <summary>
        /// Units of _Time per real second; Update treats values below 1 as 1.
        /// </summary>
        public float speed = 60f;
        private bool _IsRotate = false;
        private int _Timer;
        private float _Time;
        private Transform _Miao;
        private Transform _Fen;
        /// <summary>
        /// Restarts the sweep from 0. An argument in objs[0] overrides the target; otherwise second
        /// is used.
        /// </summary>
        public override void InitPanel(params object[] objs)
        {
            _IsRotate = true;
            _Time = 0f;
            _Timer = !objs.IsNullOrEmpty() ? objs[0].ChangeType<int>() : second;
        }

        protected override void OnStart()
        {
            _Timer = second;
            _Fen = GetAssignChild("Fen");
            _Miao = GetAssignChild("Miao");
            SetActive(false);
        }

        /// <summary>
        /// With second = 300 and speed = 60 the sweep lasts 5 s, leaving _Fen at 30 degrees and
        /// _Miao at 1800 degrees, which is five full turns.
        /// </summary>
        private void Update()
        {
            if (_IsRotate)
            {
                if (_Time < _Timer)
                {
                    _Time += (Time.deltaTime * Mathf.Max(1f, speed));
                    // Clamping to _Timer makes the last frame land on the exact final angles
                    // instead of overshooting.
                    _Time = Mathf.Min(_Time, _Timer);
                    _Fen.rotation = Quaternion.AngleAxis(0.1f * _Time, Vector3.back);
                    _Miao.rotation = Quaternion.AngleAxis(6 * _Time, Vector3.back);
                }
                else
                {
                    // When the sweep finishes, _Time resets to 0 but the hands keep their final
                    // rotation until the next InitPanel starts a new sweep.
                    _IsRotate = false;
                    _Time = 0f;
                }
            }
        }
    }

    /// <summary>
    /// Tip panel whose button toggles BG between scale 0 and 1 over 0.4 s; InitPanel closes it and
    /// can load new tip text.
    /// </summary>
    public class ChemistryTitlePanel : PhysicsUIBase
    {
        private bool _IsOpen = false;
        private Text _TipTxt;
        private Button _TipBtn;
        private Transform _Bg;

        public override void InitPanel(params object[] objs)
        {
            // Resets to closed so that the next button press opens BG. The scale is set directly,
            // with no tween.
            _IsOpen = false;
            if (_Bg)
            {
                _Bg.DOKill();
                _Bg.localScale = Vector3.zero;
            }
            // objs[0] is converted to an int and passed with TitleDetailTxtArr to SetText. With no
            // argument the text is left as it was.
            if (!objs.IsNullOrEmpty())
                SetText(_TipTxt,
                    m_TextData.TitleDetailTxtArr,
                    objs[0].ChangeType<int>());
        }

        protected override void OnStart()
        {
            _Bg = GetAssignChild("BG");
            _TipTxt = this.GetAssignChildT<Text>("TipTxt");
            _TipBtn = this.GetAssignChildT<Button>("TipBtn");
            if (_TipBtn)
            {
                _TipBtn.onClick.AddListener(delegate
                {
                    _IsOpen = !_IsOpen;
                    if (_Bg)
                    {
                        // Killing the running scale tween first lets a quick second press reverse
                        // the animation from the current scale.
                        _Bg.DOKill();
                        if (_IsOpen)
                        {
                            _Bg.DOScale(1, 0.4f);
                        }
                        else
                        {
                            _Bg.DOScale(0, 0.4f);
                        }
                    }
                });
            }
            SetActive(false);
        }
    }
}
