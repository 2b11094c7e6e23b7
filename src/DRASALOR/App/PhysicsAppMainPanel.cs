/*
 * Runs a three-section narrated lesson panel (Introduce, Concept, App), with each section paging
 * through an array in m_TextData. The left and right arrows move m_Progress within the current
 * section and cross into the next or previous section at either end. Each page change plays a
 * narration clip named after the section and page, such as "Concept2", and refills one arrow image
 * over the clip's length. When IsFirstEnterScene is set, the arrows stay locked until that refill
 * completes. Opening the panel first scales in a header and waits out the title narration, and a
 * coroutine then starts the first Introduce page. External messages can jump to pages, lock or
 * unlock the arrows, or pause the current refill.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine.EventSystems;

namespace DRASALOR.App
{
    /// <summary>
    /// 主面板
    /// </summary>
    public class PhysicsAppMainPanel : PhysicsUIBase
    {
        /// <summary>
        /// Tuning values for the opening animation. headAudioTime is extra waiting time added to
        /// the title clip's length, and btnMoveDistance is the local X offset the three section
        /// buttons slide in from.
        /// </summary>
        [Foldout("MainPanel Params", true)]
        [Tooltip("标题语音时长")]
        public float headAudioTime = 1.5f;
        [Tooltip("标题缩放时长")]
        public float headScaleDuration = 0.4f;
        [Tooltip("按钮移动时长")]
        public float btnMoveDuration = 0.8f;
        [Tooltip("按钮移动延时")]
        public float btnMoveDelay = 0.05f;
        [Tooltip("按钮移除距离")]
        public float btnMoveDistance = -1500;

        /// <summary>
        /// 是否计时
        /// </summary>
        protected bool m_IsTimer;
        /// <summary>
        /// 是否播放完标题了
        /// </summary>
        protected bool m_IsPlayedTitle;
        /// <summary>
        /// 进度(当前播到第几个)
        /// </summary>
        protected int m_Progress;
        /// <summary>
        /// 用于头部出场计时
        /// </summary>
        protected float m_Timer;
        /// <summary>
        /// 按钮状态
        /// </summary>
        protected BtnState m_BtnState;
        /// <summary>
        /// 标题
        /// </summary>
        protected Text m_TitleTxt;
        /// <summary>
        /// 详情
        /// </summary>
        protected Text m_DetailsTxt;
        /// <summary>
        /// 头部文字
        /// </summary>
        protected Text m_HeadTxt;
        /// <summary>
        /// 左箭头
        /// </summary>
        protected Image m_LeftImg;
        /// <summary>
        /// 右箭头
        /// </summary>
        protected Image m_RightImg;
        /// <summary>
        /// 介绍
        /// </summary>
        protected Image m_IntroduceSliderImg;
        /// <summary>
        /// 概念
        /// </summary>
        protected Image m_ConceptSliderImg;
        /// <summary>
        /// 应用
        /// </summary>
        protected Image m_AppSliderImg;
        /// <summary>
        /// 左箭头按钮
        /// </summary>
        protected Button m_SwitchLBtn;
        /// <summary>
        /// 右箭头按钮
        /// </summary>
        protected Button m_SwitchRBtn;
        /// <summary>
        /// 介绍按钮
        /// </summary>
        protected Button m_IntroduceBtn;
        /// <summary>
        /// 概念按钮
        /// </summary>
        protected Button m_ConceptBtn;
        /// <summary>
        /// 应用按钮
        /// </summary>
        protected Button m_AppBtn;
        /// <summary>
        /// Fades the details text when a page changes, and is created on the details text in Start.
        /// </summary>
        protected CanvasGroup m_DetailTxtCG;
        /// <summary>
        /// Shown or hidden from each page's isPoint flag.
        /// </summary>
        protected Transform m_Point;
        /// <summary>
        /// Rotated to 0 or 90 degrees about Z when the details area is folded or unfolded, and
        /// reset to 0 on open.
        /// </summary>
        protected Transform m_Flex;
        /// <summary>
        /// 详情Image的RectTransform
        /// </summary>
        protected RectTransform m_DetailRect;
        /// <summary>
        /// 用于停止图片动画
        /// </summary>
        protected Tweener m_ImgTweener = null;
        /// <summary>
        /// 详情是否展开
        /// </summary>
        protected bool m_IsUnfold = true;

        #region 继承父类
        /// <summary>
        /// Resets the panel to Introduce page 0 in an unfolded state. Any tween still running from
        /// a previous opening is killed first, so a reopened panel does not inherit a half-finished
        /// fold or fill.
        /// </summary>
        public override void OpenPanel(params object[] objs)
        {
            SetActive(true);
            m_IsPlayedTitle = false;
            m_IsUnfold = true;
            m_Progress = 0;
            m_BtnState = BtnState.Introduce;
            m_ImgTweener = null;
            if (m_Flex)
            {
                m_Flex.DOKill();
                m_Flex.localEulerAngles = Vector3.zero;
            }
            if (m_DetailRect)
            {
                m_DetailRect.DOKill();
                m_DetailRect.SetSizeDeltaY(230);
                m_DetailRect.gameObject.SetActive(true);
            }
            if (m_HeadTxt)
            {
                m_HeadTxt.Show();
                m_HeadTxt.transform.localScale = Vector3.zero;
                // The title clip starts only after the header has finished scaling in. m_Timer is
                // then both the coroutine's wait and the countdown Update uses to scale the header
                // out, so both start from the same value.
                m_HeadTxt.transform.DOScale(1, headScaleDuration).SetEase(Ease.OutBack).OnComplete(() =>
                {
                    m_IsTimer = true;
                    m_Timer = headAudioTime + PlayUIEffectMusic("Title");
                    // Started by name, so StopPlayTitle can stop it with StopCoroutine("Play").
                    StartCoroutine("Play");
                });
            }
            // Shows the first Introduce page now, but its narration is held back until the Play
            // coroutine has waited out the title.
            SetIntroduceStr(0);
            SetIntroduecBtn();
            // The slider shows one page done out of the total when Introduce has more than one
            // page, and empty otherwise. With 4 pages: 1 / 4 = 0.25. With 1 page: 0 / 1 = 0.
            SetImgFillAmount(m_IntroduceSliderImg, ((m_TextData && m_TextData.IntroduceStrArr.Length > 1) ? 1 : 0) / (float)m_TextData.IntroduceStrArr.Length);
            SetImgFillAmount(m_ConceptSliderImg, 0);
            SetImgFillAmount(m_AppSliderImg, 0);
            DisableLeftBtn();
            m_RightImg.DOKill();
            // On a first visit, the right arrow starts empty and locked. Play later refills it
            // over the Introduce0 clip, and the refill unlocks it. On later visits it is full and
            // usable at once.
            SetImgFillAmount(m_RightImg, IsFirstEnterScene ? 0 : 1);
            SetInteractable(m_SwitchRBtn, !IsFirstEnterScene);
            if (m_IntroduceBtn && m_ConceptBtn && m_AppBtn)
            {
                // From() makes each button start at btnMoveDistance and ease back to where it was
                // placed. The App button starts btnMoveDelay * 2 after the first, giving a
                // staggered entrance.
                m_IntroduceBtn.transform.DOLocalMoveX(btnMoveDistance, btnMoveDuration).From().SetEase(Ease.OutBack);
                m_ConceptBtn.transform.DOLocalMoveX(btnMoveDistance, btnMoveDuration).From().SetEase(Ease.OutBack).SetDelay(btnMoveDelay);
                m_AppBtn.transform.DOLocalMoveX(btnMoveDistance, btnMoveDuration).From().SetEase(Ease.OutBack).SetDelay(btnMoveDelay * 2);
            }
        }

        /// <summary>
        /// Waits for the value m_Timer had when the coroutine started. Update lowers m_Timer at the
        /// same time, but WaitForSeconds does not see those changes. The coroutine then starts
        /// Introduce0 narration and refills the right arrow with isActiveLeft false, so the left
        /// arrow stays locked on page 0.
        /// </summary>
        protected System.Collections.IEnumerator Play()
        {
            yield return new WaitForSeconds(m_Timer);
            SetRightImgFillAmount(PlayUIEffectMusic(BtnState.Introduce + "0"), false);
            m_IsPlayedTitle = true;
        }

        /// <summary>
        /// Subscribes to these message ids, and ProcessEvent receives them. A message id missing
        /// from this list is never delivered, even if ProcessEvent has a case for it.
        /// </summary>
        protected override void OnAwake()
        {
            BindAndRegist(new ushort[]
            {
                (ushort)PhysicsUIEvent.IntroduceEvent,
                (ushort)PhysicsUIEvent.ConceptEvent,
                (ushort)PhysicsUIEvent.AppEvent,
                (ushort)PhysicsUIEvent.SwitchBtnState,
                (ushort)PhysicsUIEvent.ShowTipImg,
                (ushort)PhysicsUIEvent.SwitchBtnState2,
                (ushort)PhysicsUIEvent.EnableLeftBtn,
                (ushort)PhysicsUIEvent.EnableRightBtn,
                (ushort)PhysicsUIEvent.EnableAllBtn,
                (ushort)PhysicsUIEvent.PauseBtnImgPlay,
                (ushort)PhysicsUIEvent.PlayBtnImgPlay
            });
        }

        /// <summary>
        /// Routes each subscribed message id. The three section events act like clicks on the
        /// section buttons, and the enable and disable events set the arrows directly.
        /// </summary>
        public override void ProcessEvent(MsgBase msg)
        {
            switch (msg.MsgId)
            {
                case (ushort)PhysicsUIEvent.IntroduceEvent:
                    ClickIntroduce();
                    break;
                case (ushort)PhysicsUIEvent.ConceptEvent:
                    ClickConcept();
                    break;
                case (ushort)PhysicsUIEvent.AppEvent:
                    ClickApp();
                    break;
                case (ushort)PhysicsUIEvent.ShowTipImg:
                    ShowTipImg();
                    break;
                case (ushort)PhysicsUIEvent.PauseBtnImgPlay:
                    // m_ImgTweener holds the latest arrow refill. Pausing it also holds back the
                    // unlock that runs when the refill completes.
                    m_ImgTweener?.Pause();
                    break;
                case (ushort)PhysicsUIEvent.PlayBtnImgPlay:
                    m_ImgTweener?.Play();
                    break;
                case (ushort)PhysicsUIEvent.EnableLeftBtn:
                    EnableLeftBtn();
                    break;
                case (ushort)PhysicsUIEvent.EnableRightBtn:
                    // The right arrow stays disabled on the last App page, because ClickRBtn has
                    // no page after it.
                    if (m_BtnState == BtnState.App && m_TextData && m_TextData.AppStrArr.Length - 1 == m_Progress)
                    {
                        DisableRightBtn();
                    }
                    else
                    {
                        EnableRightBtn();
                    }
                    break;
                case (ushort)PhysicsUIEvent.EnableAllBtn:
                    EnableLeftBtn();
                    if (m_BtnState == BtnState.App && m_TextData && m_TextData.AppStrArr.Length - 1 == m_Progress)
                    {
                        DisableRightBtn();
                    }
                    else
                    {
                        EnableRightBtn();
                    }
                    break;
                case (ushort)PhysicsUIEvent.SwitchBtnState:
                    // Carries a section and a page index. It shows that page's text and plays its
                    // clip ("Section" + index), but leaves m_BtnState, m_Progress, the sliders and
                    // the arrows unchanged.
                    if (msg is MsgParam<BtnState, int> btnP)
                    {
                        switch (btnP.Value1)
                        {
                            case BtnState.Introduce:
                                SetIntroduceStr(btnP.Value2);
                                PlayUIEffectMusic(BtnState.Introduce + "" + btnP.Value2);
                                break;
                            case BtnState.Concept:
                                SetConceptStr(btnP.Value2);
                                PlayUIEffectMusic(BtnState.Concept + "" + btnP.Value2);
                                break;
                            case BtnState.App:
                                SetAppStr(btnP.Value2);
                                PlayUIEffectMusic(BtnState.App + "" + btnP.Value2);
                                break;
                            case BtnState.Extend:
                                SetExtendStr(btnP.Value2);
                                PlayUIEffectMusic(BtnState.Extend + "" + btnP.Value2);
                                break;
                        }
                    }
                    break;
                case (ushort)PhysicsUIEvent.SwitchBtnState2:
                    // Carries a ready-made TextData and a clip name. Both arrows are first set
                    // from the current section and m_Progress, with the left arrow empty on
                    // Introduce page 0 and the right arrow empty on the last App page. The given
                    // text and clip are then shown instead of a page from the arrays.
                    if (msg is MsgParam<TextData, string> btn2P)
                    {
                        m_LeftImg.DOKill();
                        m_RightImg.DOKill();
                        switch (m_BtnState)
                        {
                            case BtnState.Introduce:
                                SetImgFillAmount(m_RightImg, 1);
                                SetInteractable(m_SwitchRBtn, true);
                                bool isZero = m_Progress == 0;
                                SetImgFillAmount(m_LeftImg, isZero ? 0 : 1);
                                SetInteractable(m_SwitchLBtn, !isZero);
                                break;
                            case BtnState.Concept:
                                SetImgFillAmount(m_LeftImg, 1);
                                SetImgFillAmount(m_RightImg, 1);
                                SetInteractable(m_SwitchLBtn, true);
                                SetInteractable(m_SwitchRBtn, true);
                                break;
                            case BtnState.App:
                                SetImgFillAmount(m_LeftImg, 1);
                                SetInteractable(m_SwitchLBtn, true);
                                bool isEqul = m_Progress == m_TextData.AppStrArr.Length - 1;
                                SetImgFillAmount(m_RightImg, isEqul ? 0 : 1);
                                SetInteractable(m_SwitchRBtn, !isEqul);
                                break;
                        }
                        SetDataStr(btn2P.Value1);
                        PlayUIEffectMusic(btn2P.Value2);
                    }
                    break;
            }
        }
        /// <summary>
        /// 显示提示图片
        /// </summary>
        protected virtual void ShowTipImg() { }

        /// <summary>
        /// Finds the named child widgets, labels the three section buttons from MainBtnArr entries
        /// 0, 1 and 2, and wires the click handlers. It then runs the OnStart hook for subclasses
        /// and hides the panel until OpenPanel is called.
        /// </summary>
        protected override void Start()
        {
            IsFixed = true;
            m_MsgP = new MsgParam<BtnState, int>();
            m_TitleTxt = this.GetAssignChildT<Text>("TitleTxt");
            m_DetailsTxt = this.GetAssignChildT<Text>("DetailsTxt");
            m_HeadTxt = this.GetAssignChildT<Text>("HeadTxt");
            m_LeftImg = this.GetAssignChildT<Image>("LeftImg");
            m_RightImg = this.GetAssignChildT<Image>("RightImg");
            m_SwitchLBtn = this.GetAssignChildT<Button>("SwitchLBtn");
            m_SwitchRBtn = this.GetAssignChildT<Button>("SwitchRBtn");
            m_IntroduceBtn = this.GetAssignChildT<Button>("IntroduceBtn");
            m_ConceptBtn = this.GetAssignChildT<Button>("ConceptBtn");
            m_AppBtn = this.GetAssignChildT<Button>("AppBtn");
            m_Point = GetAssignChild("Point");
            m_Flex = GetAssignChild("Flex");
            // Each slider is a child named "SliderImg" under its section button, so these lookups
            // need the section buttons found above.
            m_IntroduceSliderImg = this.GetAssignChildT<Image>(m_IntroduceBtn.transform, "SliderImg");
            m_ConceptSliderImg = this.GetAssignChildT<Image>(m_ConceptBtn.transform, "SliderImg");
            m_AppSliderImg = this.GetAssignChildT<Image>(m_AppBtn.transform, "SliderImg");
            if (m_DetailsTxt)
            {
                m_DetailTxtCG = m_DetailsTxt.transform.CanvasGroup(true);
                m_DetailRect = m_DetailsTxt.rectTransform;
            }
            if (m_HeadTxt && m_TextData)
            {
                m_HeadTxt.text = m_TextData.HeadStr;
            }
            if (m_IntroduceBtn)
            {
                SetText(m_IntroduceBtn.GetComponentInChildren<Text>(true), m_TextData.MainBtnArr, 0);
            }
            if (m_ConceptBtn)
            {
                SetText(m_ConceptBtn.GetComponentInChildren<Text>(true), m_TextData.MainBtnArr, 1);
            }
            if (m_AppBtn)
            {
                SetText(m_AppBtn.GetComponentInChildren<Text>(true), m_TextData.MainBtnArr, 2);
            }
            if (m_SwitchLBtn)
            {
                m_SwitchLBtn.transition = Selectable.Transition.ColorTint;
            }
            if (m_SwitchRBtn)
            {
                m_SwitchRBtn.transition = Selectable.Transition.ColorTint;
            }
            // Clicking the title text folds or unfolds the details area through ClickTitleTxt.
            AddPointerClickEvent(m_TitleTxt.transform, ClickTitleTxt);
            AddBtnClickEvent(m_SwitchLBtn, ClickLBtn);
            AddBtnClickEvent(m_SwitchRBtn, ClickRBtn);
            AddBtnClickEvent(m_IntroduceBtn, ClickIntroduce);
            AddBtnClickEvent(m_ConceptBtn, ClickConcept);
            AddBtnClickEvent(m_AppBtn, ClickApp);

            OnStart();

            SetActive(false);
        }

        /// <summary>
        /// Counts m_Timer down after the header has appeared. At zero it scales the header out and
        /// then deactivates it. Clearing m_IsTimer first makes the exit animation start only once.
        /// </summary>
        protected virtual void Update()
        {
            if (m_IsTimer)
            {
                m_Timer -= Time.deltaTime;
                if (m_Timer <= 0)
                {
                    m_IsTimer = false;
                    if (m_HeadTxt)
                    {
                        m_HeadTxt.transform.DOScale(0, headScaleDuration).SetEase(Ease.InBack).OnComplete(() =>
                        {
                            SetObjActive(m_HeadTxt, false);
                        });
                    }
                }
            }
        }
        #endregion
        #region 点击处理
        /// <summary>
        /// 点击介绍
        /// </summary>
        protected virtual void ClickIntroduce()
        {
            // Jumps to Introduce page 0. Unlike ClickConcept and ClickApp, this path does not call
            // StopPlayTitle.
            m_Progress = 0;
            m_BtnState = BtnState.Introduce;
            SetIntroduceStr(0);
            SetIntroduecBtn();
            SetImgFillAmount(m_IntroduceSliderImg, ((m_TextData && m_TextData.IntroduceStrArr.Length > 1) ? 1 : 0) / (float)m_TextData.IntroduceStrArr.Length);
            SetImgFillAmount(m_ConceptSliderImg, 0);
            SetImgFillAmount(m_AppSliderImg, 0);
            DisableLeftBtn();
            // On a first visit this locks the right arrow until the Introduce0 refill completes.
            // The false argument below keeps the left arrow locked on page 0.
            SetInteractable(m_SwitchRBtn, !IsFirstEnterScene);
            SetRightImgFillAmount(PlayUIEffectMusic(BtnState.Introduce + "0"), false);
            SendMsg((ushort)PhysicsUIEvent.ClickIntroduce);
        }
        /// <summary>
        /// 点击概念
        /// </summary>
        protected virtual void ClickConcept()
        {
            // Stops any pending title coroutine, so its delayed Introduce0 narration cannot start
            // after this jump.
            StopPlayTitle();
            m_Progress = 0;
            m_BtnState = BtnState.Concept;
            SetConceptStr(0);
            SetConceptBtn();
            SetImgFillAmount(m_IntroduceSliderImg, 0);
            // Concept page 0 counts as one page done. With 5 Concept pages the slider shows 1 / 5
            // = 0.2.
            SetImgFillAmount(m_ConceptSliderImg, 1f / m_TextData.ConceptStrArr.Length);
            SetImgFillAmount(m_AppSliderImg, 0);
            SetInteractable(m_SwitchLBtn, !IsFirstEnterScene);
            SetInteractable(m_SwitchRBtn, !IsFirstEnterScene);
            m_LeftImg.DOKill();
            // The left arrow is full here because Concept page 0 can step back to the last
            // Introduce page.
            SetImgFillAmount(m_LeftImg, 1);
            SetRightImgFillAmount(PlayUIEffectMusic(BtnState.Concept + "" + 0), true);
            SendMsg((ushort)PhysicsUIEvent.ClickConcept);
        }
        /// <summary>
        /// 点击应用
        /// </summary>
        protected virtual void ClickApp()
        {
            StopPlayTitle();
            m_Progress = 0;
            m_BtnState = BtnState.App;
            SetAppStr(0);
            SetAppBtn();
            SetImgFillAmount(m_IntroduceSliderImg, 0);
            SetImgFillAmount(m_ConceptSliderImg, 0);
            // A single-page App section has no next page. In that case the right arrow is
            // disabled, and the left arrow's refill carries the narration and unlocks only the
            // left arrow.
            bool isActive = m_TextData && m_TextData.AppStrArr.Length > 1;
            // With 3 App pages the slider shows 1 / 3, and with 1 page it shows 0.
            SetImgFillAmount(m_AppSliderImg, (isActive ? 1 : 0) / (float)m_TextData.AppStrArr.Length);
            if (isActive)
            {
                SetInteractable(m_SwitchLBtn, !IsFirstEnterScene);
                SetInteractable(m_SwitchRBtn, !IsFirstEnterScene);
                m_LeftImg.DOKill();
                SetImgFillAmount(m_LeftImg, 1);
                SetRightImgFillAmount(PlayUIEffectMusic(BtnState.App + "" + 0), true);
            }
            else
            {
                DisableRightBtn();
                SetInteractable(m_SwitchLBtn, !IsFirstEnterScene);
                SetLeftImgFillAmount(PlayUIEffectMusic(BtnState.App + "" + 0), false);
            }
            SendMsg((ushort)PhysicsUIEvent.ClickApp);
        }
        /// <summary>
        /// 点击标题
        /// </summary>
        /// <param name="e"></param>
        protected virtual void ClickTitleTxt(PointerEventData e)
        {
            // Toggles the details area between a height of 230 and 0 over 0.4 s, and turns m_Flex
            // to 0 or 90 degrees to match. The running size tween is killed first, so quick
            // repeated clicks reverse from the current height.
            m_IsUnfold = !m_IsUnfold;
            if (m_DetailRect && m_Flex)
            {
                m_DetailRect.DOKill();
                if (m_IsUnfold)
                {
                    m_DetailRect.gameObject.SetActive(true);
                    m_DetailRect.DOSizeDelta(new Vector2(m_DetailRect.sizeDelta.x, 230), 0.4f);
                    m_Flex.DOLocalRotate(Vector3.zero, 0.4f);
                }
                else
                {
                    m_Flex.DOLocalRotate(Vector3.zero, 0.4f);
                    // When folding, the rect is deactivated only after the shrink completes, so
                    // the collapse stays visible. Unfolding activates it before it grows.
                    m_DetailRect.DOSizeDelta(new Vector2(m_DetailRect.sizeDelta.x, 0), 0.4f).OnComplete(() =>
                    {
                        m_DetailRect.gameObject.SetActive(false);
                    }).SetEase(Ease.InExpo);
                    m_Flex.DOLocalRotate(Vector3.forward * 90, 0.4f);
                }
            }
        }
        /// <summary>
        /// 点击左箭头按钮
        /// </summary>
        protected virtual void ClickLBtn()
        {
            // The right arrow is refilled and unlocked at once, because stepping back always
            // leaves a page ahead. On a first visit both arrows are then locked until the left
            // refill below completes.
            m_RightImg.DOKill();
            SetImgFillAmount(m_RightImg, 1);
            SetInteractable(m_SwitchRBtn, !IsFirstEnterScene);
            SetInteractable(m_SwitchLBtn, !IsFirstEnterScene);
            // A -1 after this step means the user stepped back past the first page, and the
            // branches below move to the previous section.
            m_Progress--;
            switch (m_BtnState)
            {
                case BtnState.Introduce:
                    SetIntroduceStr(m_Progress);
                    // Page index p shows (p + 1) pages done. Stepping from Introduce page 2 to
                    // page 1 with 4 pages gives 2 / 4 = 0.5.
                    SetImgFillAmount(m_IntroduceSliderImg, (m_Progress + 1) / (float)m_TextData.IntroduceStrArr.Length);
                    if (m_Progress == 0)
                    {
                        DisableLeftBtn();
                        // Back on page 0, the narration refill moves to the right arrow with
                        // isActiveLeft false, so the left arrow stays locked.
                        SetRightImgFillAmount(PlayUIEffectMusic(BtnState.Introduce + "" + m_Progress), false);
                    }
                    else
                    {
                        SetLeftImgFillAmount(PlayUIEffectMusic(BtnState.Introduce + "" + m_Progress));
                    }
                    break;
                case BtnState.Concept:
                    if (m_Progress == -1)
                    {
                        // Steps from Concept page 0 to the last Introduce page. With 3 Introduce
                        // pages, m_Progress becomes 2 and the Introduce slider is full.
                        m_Progress = m_TextData.IntroduceStrArr.Length - 1;
                        m_BtnState = BtnState.Introduce;
                        SetIntroduceStr(m_Progress);
                        SetIntroduecBtn();
                        SetImgFillAmount(m_ConceptSliderImg, 0);
                        if (m_TextData && m_TextData.IntroduceStrArr.Length > 1)
                        {
                            SetImgFillAmount(m_IntroduceSliderImg, 1);
                            SetLeftImgFillAmount(PlayUIEffectMusic(BtnState.Introduce + "" + m_Progress));
                        }
                        else
                        {
                            // A single-page Introduce section has nothing further back, so the
                            // left arrow is disabled and the right arrow carries the refill.
                            DisableLeftBtn();
                            SetImgFillAmount(m_IntroduceSliderImg, 0);
                            SetRightImgFillAmount(PlayUIEffectMusic(BtnState.Introduce + "" + m_Progress), false);
                        }
                    }
                    else
                    {
                        SetConceptStr(m_Progress);
                        SetImgFillAmount(m_ConceptSliderImg, (m_Progress + 1) / (float)m_TextData.ConceptStrArr.Length);
                        SetLeftImgFillAmount(PlayUIEffectMusic(BtnState.Concept + "" + m_Progress));
                    }
                    break;
                case BtnState.App:
                    if (m_Progress == -1)
                    {
                        // Steps from App page 0 to the last Concept page, with the Concept slider
                        // full.
                        m_Progress = m_TextData.ConceptStrArr.Length - 1;
                        m_BtnState = BtnState.Concept;
                        SetConceptStr(m_Progress);
                        SetConceptBtn();
                        SetImgFillAmount(m_ConceptSliderImg, 1);
                        SetImgFillAmount(m_AppSliderImg, 0);
                        SetLeftImgFillAmount(PlayUIEffectMusic(BtnState.Concept + "" + m_Progress));
                    }
                    else
                    {
                        SetAppStr(m_Progress);
                        // With more than one App page the slider shows (p + 1) / length. With a
                        // single page it stays 0, matching ClickApp.
                        SetImgFillAmount(m_AppSliderImg, ((m_TextData && m_TextData.AppStrArr.Length > 1) ? m_Progress + 1 : 0) / (float)m_TextData.AppStrArr.Length);
                        SetLeftImgFillAmount(PlayUIEffectMusic(BtnState.App + "" + m_Progress));
                    }
                    break;
            }
            // Sends the page the panel ended on, after any section change. Stepping back from
            // Concept page 0 with 3 Introduce pages reports Introduce and 2.
            this.SendParamMsg(m_MsgP, (ushort)PhysicsUIEvent.ClickLeftBtn, m_BtnState, m_Progress);
        }
        /// <summary>
        /// 点击右箭头按钮
        /// </summary>
        protected virtual void ClickRBtn()
        {
            // Mirrors ClickLBtn. The left arrow is refilled and unlocked at once, m_Progress moves
            // forward, and the right arrow's refill carries the narration.
            StopPlayTitle();
            m_LeftImg.DOKill();
            SetImgFillAmount(m_LeftImg, 1);
            SetInteractable(m_SwitchLBtn, !IsFirstEnterScene);
            SetInteractable(m_SwitchRBtn, !IsFirstEnterScene);
            m_Progress++;
            switch (m_BtnState)
            {
                case BtnState.Introduce:
                    // Stepping past the last Introduce page (m_Progress equal to the array length)
                    // opens Concept page 0. With 3 Introduce pages, going forward from page 2
                    // gives 3, which moves to Concept 0.
                    if (m_Progress == m_TextData.IntroduceStrArr.Length)
                    {
                        m_Progress = 0;
                        m_BtnState = BtnState.Concept;
                        SetConceptStr(0);
                        SetConceptBtn();
                        SetImgFillAmount(m_IntroduceSliderImg, 0);
                        SetImgFillAmount(m_ConceptSliderImg, 1f / m_TextData.ConceptStrArr.Length);
                        SetRightImgFillAmount(PlayUIEffectMusic(BtnState.Concept + "" + m_Progress));
                    }
                    else
                    {
                        SetIntroduceStr(m_Progress);
                        SetImgFillAmount(m_IntroduceSliderImg, ((m_TextData && m_TextData.IntroduceStrArr.Length > 1) ? m_Progress + 1 : 0) / (float)m_TextData.IntroduceStrArr.Length);
                        SetRightImgFillAmount(PlayUIEffectMusic(BtnState.Introduce + "" + m_Progress));
                    }
                    break;
                case BtnState.Concept:
                    if (m_Progress == m_TextData.ConceptStrArr.Length)
                    {
                        m_Progress = 0;
                        m_BtnState = BtnState.App;
                        SetAppStr(0);
                        SetAppBtn();
                        SetImgFillAmount(m_ConceptSliderImg, 0);
                        // A single-page App section is also its last page, so the right arrow is
                        // disabled and the left arrow carries the refill.
                        if (m_TextData && m_TextData.AppStrArr.Length > 1)
                        {
                            SetImgFillAmount(m_AppSliderImg, 1f / m_TextData.AppStrArr.Length);
                            SetRightImgFillAmount(PlayUIEffectMusic(BtnState.App + "" + m_Progress));
                        }
                        else
                        {
                            DisableRightBtn();
                            SetImgFillAmount(m_AppSliderImg, 0);
                            SetLeftImgFillAmount(PlayUIEffectMusic(BtnState.App + "" + m_Progress), false);
                        }
                    }
                    else
                    {
                        SetConceptStr(m_Progress);
                        SetImgFillAmount(m_ConceptSliderImg, (m_Progress + 1) / (float)m_TextData.ConceptStrArr.Length);
                        SetRightImgFillAmount(PlayUIEffectMusic(BtnState.Concept + "" + m_Progress));
                    }
                    break;
                case BtnState.App:
                    // No section follows App. Reaching the last App page disables the right arrow,
                    // and EnableRightBtn events keep it that way.
                    SetAppStr(m_Progress);
                    SetImgFillAmount(m_AppSliderImg, (m_Progress + 1) / (float)m_TextData.AppStrArr.Length);
                    if (m_Progress == m_TextData.AppStrArr.Length - 1)
                    {
                        DisableRightBtn();
                        SetLeftImgFillAmount(PlayUIEffectMusic(BtnState.App + "" + m_Progress), false);
                    }
                    else
                    {
                        SetRightImgFillAmount(PlayUIEffectMusic(BtnState.App + "" + m_Progress));
                    }
                    break;
            }
            // Reports the section and page the panel ended on, the same way as ClickLBtn.
            this.SendParamMsg(m_MsgP, (ushort)PhysicsUIEvent.ClickRightBtn, m_BtnState, m_Progress);
        }
        #endregion
        #region 公共
        /// <summary>
        /// Shows one Introduce page. The details text fades through m_DetailTxtCG, the title is
        /// animated with DOText, and m_Point follows the page's isPoint flag. Nothing changes when
        /// the data or array is missing or empty, and callers must keep index within the array. The
        /// three methods below follow the same pattern for their own arrays.
        /// </summary>
        protected void SetIntroduceStr(int index = 0)
        {
            if (m_TextData && !m_TextData.IntroduceStrArr.IsNullOrEmpty())
            {
                SetTextDOFade(m_DetailTxtCG, m_DetailsTxt, m_TextData.IntroduceStrArr[index].detailTxt);
                SetTextDOText(m_TitleTxt, m_TextData.IntroduceStrArr[index].titleTxt);
                SetObjActive(m_Point, m_TextData.IntroduceStrArr[index].isPoint);
            }
        }
        protected void SetAppStr(int index = 0)
        {
            if (m_TextData && !m_TextData.AppStrArr.IsNullOrEmpty())
            {
                SetTextDOFade(m_DetailTxtCG, m_DetailsTxt, m_TextData.AppStrArr[index].detailTxt);
                SetTextDOText(m_TitleTxt, m_TextData.AppStrArr[index].titleTxt);
                SetObjActive(m_Point, m_TextData.AppStrArr[index].isPoint);
            }
        }
        protected void SetConceptStr(int index = 0)
        {
            if (m_TextData && !m_TextData.ConceptStrArr.IsNullOrEmpty())
            {
                SetTextDOFade(m_DetailTxtCG, m_DetailsTxt, m_TextData.ConceptStrArr[index].detailTxt);
                SetTextDOText(m_TitleTxt, m_TextData.ConceptStrArr[index].titleTxt);
                SetObjActive(m_Point, m_TextData.ConceptStrArr[index].isPoint);
            }
        }
        protected void SetExtendStr(int index = 0)
        {
            if (m_TextData && !m_TextData.ExtendStrArr.IsNullOrEmpty())
            {
                SetTextDOFade(m_DetailTxtCG, m_DetailsTxt, m_TextData.ExtendStrArr[index].detailTxt);
                SetTextDOText(m_TitleTxt, m_TextData.ExtendStrArr[index].titleTxt);
                SetObjActive(m_Point, m_TextData.ExtendStrArr[index].isPoint);
            }
        }
        /// <summary>
        /// Shows a TextData passed in directly, as used by the SwitchBtnState2 message. A null
        /// argument leaves the page unchanged.
        /// </summary>
        protected void SetDataStr(TextData textData)
        {
            if (textData != null)
            {
                SetTextDOFade(m_DetailTxtCG, m_DetailsTxt, textData.detailTxt);
                SetTextDOText(m_TitleTxt, textData.titleTxt);
                SetObjActive(m_Point, textData.isPoint);
            }
        }
        /// <summary>
        /// 设置介绍按钮
        /// </summary>
        protected void SetIntroduecBtn()
        {
            // The current section's button is called without the third argument, and the other two
            // section buttons are called with true. SetConceptBtn and SetAppBtn follow the same
            // pattern for their own sections.
            SetBtnAndTxtInteractable(m_IntroduceBtn, null);
            SetBtnAndTxtInteractable(m_ConceptBtn, null, true);
            SetBtnAndTxtInteractable(m_AppBtn, null, true);
        }
        /// <summary>
        /// 设置概念按钮
        /// </summary>
        protected void SetConceptBtn()
        {
            SetBtnAndTxtInteractable(m_IntroduceBtn, null, true);
            SetBtnAndTxtInteractable(m_ConceptBtn, null);
            SetBtnAndTxtInteractable(m_AppBtn, null, true);
        }
        /// <summary>
        /// 设置应用按钮
        /// </summary>
        protected void SetAppBtn()
        {
            SetBtnAndTxtInteractable(m_IntroduceBtn, null, true);
            SetBtnAndTxtInteractable(m_ConceptBtn, null, true);
            SetBtnAndTxtInteractable(m_AppBtn, null);
        }
        /// <summary>
        /// 禁用右按钮
        /// </summary>
        protected void DisableRightBtn()
        {
            // The DOKill comes first so a running refill cannot complete later and re-enable the
            // arrow. EnableRightBtn, DisableLeftBtn and EnableLeftBtn do the same.
            m_RightImg.DOKill();
            SetImgFillAmount(m_RightImg, 0);
            SetInteractable(m_SwitchRBtn, false);
        }
        /// <summary>
        /// 禁用左按钮
        /// </summary>
        protected void DisableLeftBtn()
        {
            m_LeftImg.DOKill();
            SetImgFillAmount(m_LeftImg, 0);
            SetInteractable(m_SwitchLBtn, false);
        }
        /// <summary>
        /// 启用右按钮
        /// </summary>
        protected void EnableRightBtn()
        {
            m_RightImg.DOKill();
            SetImgFillAmount(m_RightImg, 1);
            SetInteractable(m_SwitchRBtn, true);
        }
        /// <summary>
        /// 启用左按钮
        /// </summary>
        protected void EnableLeftBtn()
        {
            m_LeftImg.DOKill();
            SetImgFillAmount(m_LeftImg, 1);
            SetInteractable(m_SwitchLBtn, true);
        }
        /// <summary>
        /// 设置右图片
        /// </summary>
        protected void SetRightImgFillAmount(float len, bool isActiveLeft = true)
        {
            // Empties the right arrow, then refills it linearly over len seconds, usually the
            // length of the clip just started. A len of -1 gives a zero-length refill. The tween
            // is kept in m_ImgTweener for pause and resume. On completion, and only on a first
            // visit, it unlocks the right arrow and, if isActiveLeft is set, the left arrow as
            // well.
            if (m_RightImg)
            {
                m_RightImg.DOKill();
                m_RightImg.fillAmount = 0;
                m_ImgTweener = m_RightImg.DOFillAmount(1, (len != -1) ? len : 0).SetEase(Ease.Linear).OnComplete(() =>
                {
                    if (IsFirstEnterScene)
                    {
                        SetInteractable(m_SwitchRBtn, true);
                        if (isActiveLeft)
                        {
                            SetInteractable(m_SwitchLBtn, true);
                        }
                    }
                });
            }
        }
        /// <summary>
        /// 设置左图片
        /// </summary>
        protected void SetLeftImgFillAmount(float len, bool isActiveRight = true)
        {
            // The same as SetRightImgFillAmount with the arrows swapped. The left arrow refills,
            // and on completion of a first visit it unlocks the left arrow and, if isActiveRight
            // is set, the right arrow.
            if (m_LeftImg)
            {
                m_LeftImg.DOKill();
                m_LeftImg.fillAmount = 0;
                m_ImgTweener = m_LeftImg.DOFillAmount(1, (len != -1) ? len : 0).SetEase(Ease.Linear).OnComplete(() =>
                {
                    if (IsFirstEnterScene)
                    {
                        SetInteractable(m_SwitchLBtn, true);
                        if (isActiveRight)
                        {
                            SetInteractable(m_SwitchRBtn, true);
                        }
                    }
                });
            }
        }
        /// <summary>
        /// 停止协程
        /// </summary>
        protected void StopPlayTitle()
        {
            // Does nothing once the title has played, either because Play finished or because this
            // already ran, so a later call cannot stop a newer coroutine.
            if (!m_IsPlayedTitle)
            {
                StopCoroutine("Play");
                m_IsPlayedTitle = true;
            }
        }
        /// <summary>
        /// 停止协程
        /// </summary>
        protected void StopPlayTitleAndKillHead()
        {
            // Works like StopPlayTitle, but also stops the header's scale tween and hides the
            // header at zero scale straight away. Once the title has played, the header is left to
            // Update's own exit animation.
            if (!m_IsPlayedTitle)
            {
                StopCoroutine("Play");
                m_IsPlayedTitle = true;
                if (m_HeadTxt)
                {
                    m_HeadTxt.transform.DOKill();
                    m_HeadTxt.transform.localScale = Vector3.zero;
                    m_HeadTxt.Hide();
                }
            }
        }
        #endregion
    }
}
