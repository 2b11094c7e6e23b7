/*
 * Runs an atomic-structure lesson by chaining animation clips, numbered tag panels and button
 * handlers. OnStart wires the neutron, proton and electron buttons, the carbon, hydrogen and
 * sodium buttons and the slider, and registers clip callbacks that advance the lesson. A chosen
 * element plays its first clip; a slider then scrubs the second, or for sodium a formula panel
 * opens at once. Update polls the open formula panel and, on a match, schedules a selectover
 * method that records the element. Once all three are done, the next audio end opens the result
 * panel, and ClickApp cancels timers and resets the state.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App.Character
{
    /// <summary>
    /// 原子结构
    /// </summary>
    public class AtomicStructure : CharacterCurrencyController
    {
        #region 介绍

        [Foldout("表格", true)]
        public GameObject _tableObj;
        /// <summary>
        /// Shown with all three rows hidden at concept progress 3 and at the end of yanshi4;
        /// onUIAudioPlayProgressChange then reveals rows 0, 1 and 2 in turn, so at least three
        /// entries are needed.
        /// </summary>
        public GameObject[] _tableLineObj;

        /// <summary>
        /// Each child is a tag addressed by its sibling index through showTag; the indexes 0 to 21
        /// used here must match the child order.
        /// </summary>
        [Foldout("tag 显示对象", true)]
        public GameObject tagPanelObject;

        [Foldout("中子点击按钮", true)]
        public Button zhongziBtn;

        [Foldout("质子点击按钮", true)]
        public Button zhiziBtn;

        [Foldout("电子点击按钮", true)]
        public Button dianziBtn;

        #endregion

        #region 使用

        [Foldout("C按钮", true)]
        public Button cBtn;

        [Foldout("na按钮", true)]
        public Button naBtn;

        [Foldout("h按钮", true)]
        public Button hBtn;

        /// <summary>
        /// Its parent object is what gets shown and hidden, and its maxValue is set to the length
        /// of the clip it scrubs.
        /// </summary>
        [Foldout("滑动条", true)]
        public Slider _slider;
        /// <summary>
        /// Each formula panel needs children named RightImage, ScrollView0 to ScrollView2 (each
        /// with ChemistryItemCheck and ScrollRect) and Hand0 to Hand2, all looked up by name in
        /// resetcheck, showhand and Update.
        /// </summary>
        [Foldout("氢分子选择", true)]
        public GameObject gongshiH;
        [Foldout("碳分子选择", true)]
        public GameObject gongshiC;
        [Foldout("钠分子选择", true)]
        public GameObject gongshiNA;
        #endregion

        /// <summary>
        /// 是否被点击
        /// </summary>
        private bool isDianziClick;
        /// <summary>
        /// Set by the particle buttons; whichever of the three is pressed last, in any order,
        /// schedules caozuo1Step.
        /// </summary>
        private bool isZhongziClick;
        private bool iszhiziClick;
        /// <summary>
        /// Record which elements' formulas are completed; set only by the selectover methods and
        /// cleared by ClickApp.
        /// </summary>
        private bool isCClickOK;
        private bool isHClickOK;
        private bool isNAClickOK;
        /// <summary>
        /// Set once all three elements are done, so the next onUIAudioPlayEnd opens the result
        /// panel a single time and clears it.
        /// </summary>
        private bool bshowResult;
        /// <summary>
        /// Stop Update from re-checking a solved panel: flag 1 is hydrogen, flag 2 sodium, flag 3
        /// carbon; resetcheck clears all three whenever any panel opens.
        /// </summary>
        private bool mgongshiFlag1;
        private bool mgongshiFlag2;
        private bool mgongshiFlag3;
        /// <summary>
        /// 使用页面当前选择的元素
        /// -1 未选择  1 氢  2 钠  3 碳
        /// </summary>        
        private int bCurrentSelect = -1;

        /// <summary>
        /// Registers every handler once; the handlers share the click flags and bCurrentSelect,
        /// which ClickApp resets for each new run.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();
            // 介绍页面和使用页面按钮事件

            // 中子
            zhongziBtn.onClick.AddListener(() =>
            {
                //面板提示语
                showTag(13, false);
                // Hiding the button after its first press makes each particle count once, until
                // ClickApp shows it again.
                isZhongziClick = true;
                SetObjActive(zhongziBtn.gameObject, false);
                if (isDianziClick && isZhongziClick && iszhiziClick)
                {
                    // The 3 s delay leaves the tag on screen; CancelInvoke in ClickApp and the
                    // mode switches drops this call if the user leaves first.
                    Invoke("caozuo1Step", 3f);
                }
            });

            // 质子
            zhiziBtn.onClick.AddListener(() =>
            {
                //面板提示语

                showTag(14, false);
                iszhiziClick = true;
                SetObjActive(zhiziBtn.gameObject, false);
                if (isDianziClick && isZhongziClick && iszhiziClick)
                {
                    Invoke("caozuo1Step", 3f);
                }
            });

            // 电子
            dianziBtn.onClick.AddListener(() =>
            {
                //面板提示语
                showTag(15, false);
                isDianziClick = true;
                SetObjActive(dianziBtn.gameObject, false);
                if (isDianziClick && isZhongziClick && iszhiziClick)
                {
                    Invoke("caozuo1Step", 3f);
                }
            });

            // C
            cBtn.onClick.AddListener(() =>
            {
                showTag(-1);
                // Hiding all three element buttons limits the user to one element at a time; the
                // end callback of caozuoc_1 then shows the slider.
                bCurrentSelect = 3;
                SetObjActive(cBtn.gameObject, false);
                SetObjActive(hBtn.gameObject, false);
                SetObjActive(naBtn.gameObject, false);
                PlayAnim("caozuoc_1");
            });

            // H
            hBtn.onClick.AddListener(() =>
            {
                showTag(-1);
                bCurrentSelect = 1;
                SetObjActive(cBtn.gameObject, false);
                SetObjActive(hBtn.gameObject, false);
                SetObjActive(naBtn.gameObject, false);
                PlayAnim("caozuoh_1");
            });

            // NA
            naBtn.onClick.AddListener(() =>
            {
                showTag(-1);
                bCurrentSelect = 2;
                SetObjActive(cBtn.gameObject, false);
                SetObjActive(hBtn.gameObject, false);
                SetObjActive(naBtn.gameObject, false);
                // Sodium skips the slider: the end callback of caozuona_1 opens its formula panel
                // directly.
                PlayAnim("caozuona_1");
            });

            // slider事件
            if (_slider)
            {
                // Scrubs the second clip: playing it at 0, setting its time to the slider value
                // and sampling applies that pose without the clip running. Any selection other
                // than hydrogen uses caozuoc_2.
                _slider.onValueChanged.AddListener((float value) =>
                {
                    string clipName = "caozuoc_2";
                    if (bCurrentSelect == 1)
                    {
                        clipName = "caozuoh_2";
                    }
                    Animation animation = PlayAnim(clipName, 0f);
                    SetAnimTime(clipName, value);
                    animation.Sample();

                    // 当slider到达最大值时
                    if (value == _slider.maxValue)
                    {
                        //出现下一步操作,并且隐藏滑动条
                        SetObjActive(_slider.gameObject.transform.parent.gameObject, false);
                        // Hiding the slider's parent first means reaching the maximum acts once
                        // per selection; the chosen element's third clip plays and its formula
                        // panel opens after resetcheck.
                        if (bCurrentSelect == 1)
                        {
                            PlayAnim("caozuoh_3");
                            resetcheck(gongshiH, "1", "0", "1");
                            SetObjActive(gongshiH, true);
                        }
                        else if (bCurrentSelect == 3)
                        {
                            PlayAnim("caozuoc_3");
                            resetcheck(gongshiC, "6", "6", "6");
                            SetObjActive(gongshiC, true);
                        }
                    }
                });

            }
            // Lengths are read once so the mid-clip callbacks below can fire at a fixed fraction
            // of each clip.
            var yindaoLength = GetAnimLength("yindao");
            var yanshi1Length = GetAnimLength("yanshi1");
            var yanshi2Length = GetAnimLength("yanshi2");
            var yanshi3Length = GetAnimLength("yanshi3");
            
            // Each AnimationEx call takes the previous call's result as its first argument, with
            // m_Animation at the innermost call, so the registrations run top to bottom as
            // written. Calls with a time argument fire part way into a clip; for yindao it is
            // length × 200 / 230, so a 2.3 s clip fires at 2.0 s.
            AnimationEx.AddClipEndCallback(AnimationEx.AddClipEndCallback(AnimationEx.AddClipEndCallback(AnimationEx.AddClipEndCallback(AnimationEx.AddClipEndCallback(AnimationEx.AddClipEndCallback(AnimationEx.AddClipEndCallback(AnimationEx.AddClipEndCallback(AnimationEx.AddClipEndCallback(AnimationEx.AddClipEndCallback(AnimationEx.AddClipEndCallback(AnimationEx.AddClipEndCallback(AnimationEx.AddClipEndCallback(AnimationEx.AddClipEndCallback(AnimationEx.AddClipCallback(AnimationEx.AddClipEndCallback(AnimationEx.AddClipEndCallback(AnimationEx.AddClipCallback(AnimationEx.AddClipEndCallback(AnimationEx.AddClipCallback(AnimationEx.AddClipCallback(AnimationEx.AddClipStartCallback(AnimationEx.AddClipEndCallback(AnimationEx.AddClipCallback(AnimationEx.AddClipStartCallback(m_Animation, "yindao", () =>
            {
                showTag(0);
            }), "yindao", yindaoLength * 200 / 230, () =>
            {
                // At 200/230 of yindao every tag is hidden; at its end tags 1 to 3 are stacked
                // without hiding one another.
                showTag(-1);
            }), "yindao", () =>
            {
                showTag(1, false);
                showTag(2, false);
                showTag(3, false);
            }), "yanshi1", () =>
            {
                showTag(-1);
            }), "yanshi1", yanshi1Length * 50f / 150f, () =>
            {
                // yanshi1 adds tag 4 at one third and tag 5 at two thirds of its length (50/150
                // and 100/150), then tag 6 at its end, keeping earlier tags visible.
                showTag(4, false);
            }), "yanshi1", yanshi1Length * 100f / 150f, () =>
            {
                showTag(5, false);
            }), "yanshi1", () =>
            {
                showTag(6, false);
            }), "yanshi2", yanshi2Length * 50f / 160f, () =>
            {
                // At 50/160 of yanshi2 the clip is frozen at speed 0, and continueYanshi2 resumes
                // it 3 s later.
                SetAnimSpeed("yanshi2", 0);
                Invoke(nameof(continueYanshi2), 3f);
            }), "yanshi2", () =>
            {
                showTag(-1);
                showTag(7, false);
                showTag(8, false);
            }), "yanshi3", () =>
            {
                showTag(-1);
                showTag(9, false);
                showTag(11, false);
                showTag(12, false);
            }), "yanshi3", yanshi3Length * 30f / 130f, () =>
            {
                showTag(-1);
                // At 30/130 of yanshi3 the tags 9, 11 and 12 set at its start are replaced by tag
                // 10 alone.
                showTag(10, false);
            }), "yanshi4", () =>
            {
                // yanshi4's end starts yanshi5 and shows the table with its rows hidden, the same
                // setup as concept progress 3.
                PlayAnim("yanshi5");
                SetObjActive(_tableObj, true);
                SetObjActive(_tableLineObj[0], false);
                SetObjActive(_tableLineObj[1], false);
                SetObjActive(_tableLineObj[2], false);
            }), "yanshi5", () =>
            {
                // Resetting and replaying on end makes yanshi5 loop; the same pattern loops
                // yanshi6, the three third-stage clips and the three yanshi4 element clips.
                ResetAnim("yanshi5");
                PlayAnim("yanshi5");
            }), "yanshi6", () =>
            {
                ResetAnim("yanshi6");
                PlayAnim("yanshi6");
            }), "caozuo1", () =>
            {
                // caozuo1, started by caozuo1Step, chains into caozuo2, whose end opens the use
                // page with tags 16 to 18, app text 1 and the three element buttons.
                PlayAnim("caozuo2");
            }), "caozuo2", () =>
            {
                showTag(16, false);
                showTag(17, false);
                showTag(18, false);
                SwitchAppTxt(1);
                SetObjActive(cBtn.gameObject, true);
                SetObjActive(hBtn.gameObject, true);
                SetObjActive(naBtn.gameObject, true);
            }), "caozuoc_1", () =>
            {
                //播放完第一段动画, 出现滑动条让用户滑动
                _slider.value = 0;
                // The slider range equals the length of the clip it scrubs, so a slider value maps
                // straight to clip time.
                _slider.maxValue = GetAnimLength("caozuoc_2");
                SetObjActive(_slider.gameObject.transform.parent.gameObject, true);
            }), "caozuoh_1", () =>
            {
                _slider.value = 0;
                _slider.maxValue = GetAnimLength("caozuoh_2");
                SetObjActive(_slider.gameObject.transform.parent.gameObject, true);
            }), "caozuona_1", () =>
            {
                // Sodium's panel opens with targets 11, 12 and 11 passed to resetcheck, while
                // caozuona_2 starts and then loops through its own end callback.
                resetcheck(gongshiNA, "11", "12", "11");
                SetObjActive(gongshiNA, true);
                PlayAnim("caozuona_2");
            }), "caozuoc_3", () =>
            {
                ResetAnim("caozuoc_3");
                PlayAnim("caozuoc_3");
            }), "caozuoh_3", () =>
            {
                ResetAnim("caozuoh_3");
                PlayAnim("caozuoh_3");
            }), "caozuona_2", () =>
            {
                ResetAnim("caozuona_2");
                PlayAnim("caozuona_2");
            }), "yanshi4_h", () =>
            {
                ResetAnim("yanshi4_h");
                PlayAnim("yanshi4_h");
            }), "yanshi4_c", () =>
            {
                ResetAnim("yanshi4_c");
                PlayAnim("yanshi4_c");
            }), "yanshi4_na", () =>
            {
                ResetAnim("yanshi4_na");
                PlayAnim("yanshi4_na");
            });
        }
        /// <summary>
        /// Turns on the three hint hands of the first active formula panel, checked in carbon,
        /// hydrogen, sodium order; with none active it does nothing. It runs through Invoke 1 s
        /// after resetcheck.
        /// </summary>
        private void showhand()
        {
            if (gongshiC.activeSelf)
            {
                SetObjActive(gongshiC.transform.Find("Hand0").gameObject, true);
                SetObjActive(gongshiC.transform.Find("Hand1").gameObject, true);
                SetObjActive(gongshiC.transform.Find("Hand2").gameObject, true);
            }
            else if (gongshiH.activeSelf)
            {
                SetObjActive(gongshiH.transform.Find("Hand0").gameObject, true);
                SetObjActive(gongshiH.transform.Find("Hand1").gameObject, true);
                SetObjActive(gongshiH.transform.Find("Hand2").gameObject, true);
            }
            else if (gongshiNA.activeSelf)
            {
                SetObjActive(gongshiNA.transform.Find("Hand0").gameObject, true);
                SetObjActive(gongshiNA.transform.Find("Hand1").gameObject, true);
                SetObjActive(gongshiNA.transform.Find("Hand2").gameObject, true);
            }
        }
        /// <summary>
        /// Prepares a formula panel before it shows: clears the RightImage fill, unlocks the three
        /// scroll views and resets any column already on its target, so a panel cannot open solved.
        /// With hydrogen's targets 1, 0, 1, column 0 left on 1 is reset, while column 0 left on 0
        /// is kept. All three solved flags are cleared, whichever panel this is.
        /// </summary>
        private void resetcheck(GameObject obj, string v1, string v2, string v3)
        {
            obj.transform.Find("RightImage").gameObject.GetComponent<Image>().fillAmount = 0;
            ChemistryItemCheck co0 = obj.transform.Find("ScrollView0").gameObject.GetComponent<ChemistryItemCheck>();
            ChemistryItemCheck co1 = obj.transform.Find("ScrollView1").gameObject.GetComponent<ChemistryItemCheck>();
            ChemistryItemCheck co2 = obj.transform.Find("ScrollView2").gameObject.GetComponent<ChemistryItemCheck>();
            co0.GetComponent<ScrollRect>().enabled = true;
            co1.GetComponent<ScrollRect>().enabled = true;
            co2.GetComponent<ScrollRect>().enabled = true;
            if (co0.CurSelected == v1)
            {
                co0.resetValue();
            }
            if (co1.CurSelected == v2)
            {
                co1.resetValue();
            }
            if (co2.CurSelected == v3)
            {
                co2.resetValue();
            }
            mgongshiFlag1 = false;
            mgongshiFlag2 = false;
            mgongshiFlag3 = false;
            Invoke("showhand", 1.0f);
        }

        /// <summary>
        /// 第一个操作步骤
        /// </summary>
        private void caozuo1Step()
        {
            //面板提示语
            showTag(-1);
            // Reached only through Invoke once all three particle buttons are pressed; caozuo1's
            // end callback then plays caozuo2.
            PlayAnim("caozuo1");
        }

        private void continueYanshi2()
        {
            // Resumes yanshi2 after the 3 s pause set by its mid-clip callback.
            PlayAnim("yanshi2", 0.4f);
        }

        /// <summary>
        /// 显示物体拖动中的几个文本面板， 进入几个播放阶段
        /// </summary>
        /// <param name="index"></param>
        private void showTag(int index, bool otherHide = true)
        {
            // The panel is activated even when the index matches no child.
            if (!tagPanelObject.activeSelf)
            {
                SetObjActive(tagPanelObject, true);
            }

            // Index -1 or any index past the last child matches nothing, so with otherHide true
            // every tag is hidden; with otherHide false only the one tag is added, which is how
            // several tags are stacked.
            for (int i = 0; i < tagPanelObject.transform.childCount; i++)
            {
                Transform childTransform = tagPanelObject.transform.GetChild(i);
                if (i == index)
                {
                    SetObjActive(childTransform.gameObject, true);
                }
                else
                {
                    if (otherHide)
                    {
                        SetObjActive(childTransform.gameObject, false);
                    }
                }
            }
        }

        private void showResult()
        {
            OpenUIView(UIPanelName.ShowPanel);
        }
        public void repeatApp()
        {
            // Closes the result panel, restores app text 0 and runs the same reset as entering the
            // app.
            CloseUIView(UIPanelName.ShowPanel);
            SwitchAppTxt(0);
            ClickApp();
        }

        /// <summary>
        /// CancelInvoke drops pending caozuo1Step, showhand and selectover calls so none fire into
        /// the new run; the flags and selection are cleared, the introductory clips reset and the
        /// particle buttons shown again.
        /// </summary>
        protected override void ClickApp()
        {
            base.ClickApp();
            SetRigthButton(false);
            CancelInvoke();

            isDianziClick = false;
            iszhiziClick = false;
            isZhongziClick = false;
            bCurrentSelect = -1;
            isCClickOK = false;
            isHClickOK = false;
            isNAClickOK = false;
            ResetAnim("yanshi_init");
            ResetAnim("caozuo1");

            SetObjActive(zhongziBtn.gameObject, true);
            SetObjActive(dianziBtn.gameObject, true);
            SetObjActive(zhiziBtn.gameObject, true);

            showTag(-1);
        }

        protected override void OpenAnimEnd()
        {
            // Starts the introduction when the opening animation finishes.
            PlayAnim("yindao", 0.8f);
        }
        protected override void ClickConcept()
        {
            base.ClickConcept();
            // Pending Invoke calls are cancelled so a 3 s step scheduled elsewhere cannot fire
            // into concept mode.
            CancelInvoke();
            SetRigthButton(true);
        }
        protected override void ClickIntroduce()
        {
            base.ClickIntroduce();
            CancelInvoke();
            SetRigthButton(true);

            showTag(-1);
            // Replays the introduction from the start with every tag hidden, as the clip callbacks
            // add them again.
            PlayAnim("yindao", 0.8f);

        }

        /// <summary>
        /// In concept mode, progress 3 shows the table with rows hidden and starts the three
        /// yanshi4 element clips, and progress 5 poses yanshi7 through setAnimationEnd before
        /// playing it with -0.32. Entering the app hides the right button again after it was turned
        /// on above.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            SetRigthButton(true);
            base.ClickBtnRight(btnState, progress);
            if (btnState == BtnState.Concept)
            {
                if (progress == 3)
                {
                    SetObjActive(_tableObj, true);
                    SetObjActive(_tableLineObj[0], false);
                    SetObjActive(_tableLineObj[1], false);
                    SetObjActive(_tableLineObj[2], false);
                    // Each element clip gets its own layer, 0, 1 or 2, before it plays; the end
                    // callbacks from OnStart keep each one looping.
                    SetAnimLayer("yanshi4_c", 0);
                    PlayAnim("yanshi4_c");
                    SetAnimLayer("yanshi4_h", 1);
                    PlayAnim("yanshi4_h");
                    SetAnimLayer("yanshi4_na", 2);
                    PlayAnim("yanshi4_na");
                }
                else if (progress == 5)
                {
                    setAnimationEnd("yanshi7");
                    PlayAnim("yanshi7", -0.32f);
                }
            }
            if (btnState == BtnState.App)
            {
                SetRigthButton(false);
                ClickApp();
            }
        }

        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            SetRigthButton(true);
            base.ClickBtnLeft(btnState, progress);
            // Same handling as ClickBtnRight, plus going back to the introduction replays it
            // through ClickIntroduce.
            if (btnState == BtnState.Introduce)
            {
                ClickIntroduce();
            }
            if (btnState == BtnState.Concept)
            {
                if (progress == 3)
                {
                    SetObjActive(_tableObj, true);
                    SetObjActive(_tableLineObj[0], false);
                    SetObjActive(_tableLineObj[1], false);
                    SetObjActive(_tableLineObj[2], false);
                    SetAnimLayer("yanshi4_c", 0);
                    PlayAnim("yanshi4_c");
                    SetAnimLayer("yanshi4_h", 1);
                    PlayAnim("yanshi4_h");
                    SetAnimLayer("yanshi4_na", 2);
                    PlayAnim("yanshi4_na");
                }
                else if (progress == 5)
                {
                    setAnimationEnd("yanshi7");
                    PlayAnim("yanshi7", -0.32f);
                }
            }
            if (btnState == BtnState.App)
            {
                SetRigthButton(false);
                ClickApp();
            }
        }
        public void onUIAudioPlayProgressChange(string audioName, float value)
        {
            // Reveals table rows during the Concept3 audio: row 0 for progress between 10 and 12,
            // row 1 between 17 and 19, row 2 between 26 and 27. These are windows, so a row
            // appears only if a progress report falls inside one, and it stays shown until the
            // table is set up again.
            if (audioName == "Concept3" && value > 10f && value < 12f)
            {
                SetObjActive(_tableLineObj[0], true);
            }
            if (audioName == "Concept3" && value > 17f && value < 19f)
            {
                SetObjActive(_tableLineObj[1], true);
            }
            if (audioName == "Concept3" && value > 26f && value < 27f)
            {
                SetObjActive(_tableLineObj[2], true);
            }
        }
        public void onUIAudioPlayEnd(string audioName)
        {
            // Any audio ending after all three elements are done opens the result panel; clearing
            // the flag makes it open once.
            if (bshowResult)
            {
                showResult();
                bshowResult = false;
            }
        }
        private void setAnimationEnd(string aniName)
        {
            // Playing at 0, setting the time through SetAnimTime(-1) and sampling applies that
            // pose at once without the clip advancing.
            Animation animation = PlayAnim(aniName, 0f);
            SetAnimTime(aniName, -1);
            animation.Sample();
        }
        private void Update()
        {
            // Polls each visible, unsolved formula panel every frame. A match on all three columns
            // sets its flag so checking stops, locks the scroll views, tweens RightImage fill to 1
            // over 0.5 s and schedules that element's selectover 3 s later.
            if (gongshiH.activeSelf && !mgongshiFlag1)
            {
                ChemistryItemCheck co0 = gongshiH.transform.Find("ScrollView0").gameObject.GetComponent<ChemistryItemCheck>();
                ChemistryItemCheck co1 = gongshiH.transform.Find("ScrollView1").gameObject.GetComponent<ChemistryItemCheck>();
                ChemistryItemCheck co2 = gongshiH.transform.Find("ScrollView2").gameObject.GetComponent<ChemistryItemCheck>();
                // Hydrogen is solved at 1, 0, 1, the same targets resetcheck uses; carbon below
                // needs 6, 6, 6 and sodium 11, 12, 11.
                if (co0.CurSelected == "1" && co1.CurSelected == "0" && co2.CurSelected == "1")
                {
                    mgongshiFlag1 = true;
                    co0.GetComponent<ScrollRect>().enabled = false;
                    co1.GetComponent<ScrollRect>().enabled = false;
                    co2.GetComponent<ScrollRect>().enabled = false;
                    gongshiH.transform.Find("RightImage").gameObject.GetComponent<Image>().DOFillAmount(1.0f, 0.5f);
                    Invoke("selectoverH", 3.0f);
                }
            }
            if (gongshiC.activeSelf && !mgongshiFlag3)
            {
                ChemistryItemCheck co0 = gongshiC.transform.Find("ScrollView0").gameObject.GetComponent<ChemistryItemCheck>();
                ChemistryItemCheck co1 = gongshiC.transform.Find("ScrollView1").gameObject.GetComponent<ChemistryItemCheck>();
                ChemistryItemCheck co2 = gongshiC.transform.Find("ScrollView2").gameObject.GetComponent<ChemistryItemCheck>();
                if (co0.CurSelected == "6" && co1.CurSelected == "6" && co2.CurSelected == "6")
                {
                    mgongshiFlag3 = true;
                    co0.GetComponent<ScrollRect>().enabled = false;
                    co1.GetComponent<ScrollRect>().enabled = false;
                    co2.GetComponent<ScrollRect>().enabled = false;
                    gongshiC.transform.Find("RightImage").gameObject.GetComponent<Image>().DOFillAmount(1.0f, 0.5f);
                    Invoke("selectoverC", 3.0f);
                }
            }
            if (gongshiNA.activeSelf && !mgongshiFlag2)
            {
                ChemistryItemCheck co0 = gongshiNA.transform.Find("ScrollView0").gameObject.GetComponent<ChemistryItemCheck>();
                ChemistryItemCheck co1 = gongshiNA.transform.Find("ScrollView1").gameObject.GetComponent<ChemistryItemCheck>();
                ChemistryItemCheck co2 = gongshiNA.transform.Find("ScrollView2").gameObject.GetComponent<ChemistryItemCheck>();
                if (co0.CurSelected == "11" && co1.CurSelected == "12" && co2.CurSelected == "11")
                {
                    mgongshiFlag2 = true;
                    co0.GetComponent<ScrollRect>().enabled = false;
                    co1.GetComponent<ScrollRect>().enabled = false;
                    co2.GetComponent<ScrollRect>().enabled = false;
                    gongshiNA.transform.Find("RightImage").gameObject.GetComponent<Image>().DOFillAmount(1.0f, 0.5f);
                    Invoke("selectoverNA", 3.0f);
                }
            }
        }

        private void selectoverH()
        {
            // Marks hydrogen done, closes its panel and poses caozuo2 through setAnimationEnd.
            // With all three done it shows tags 19 to 21, switches to app text 2 and sets
            // bshowResult; otherwise it shows the tag of each element done so far (19 hydrogen, 20
            // sodium, 21 carbon) and re-shows only the buttons of unfinished elements.
            isHClickOK = true;
            SetObjActive(gongshiH, false);
            ResetAnim("caozuo2");
            setAnimationEnd("caozuo2");
            if (isHClickOK && isCClickOK && isNAClickOK)
            {
                showTag(19, false);
                showTag(20, false);
                showTag(21, false);
                bshowResult = true;
                SwitchAppTxt(2);
            }
            else
            {
                if (isHClickOK)
                {
                    showTag(19, false);
                }
                if (isNAClickOK)
                {
                    showTag(20, false);
                }
                if (isCClickOK)
                {
                    showTag(21, false);
                }
                SetObjActive(cBtn.gameObject, !isCClickOK);
                SetObjActive(hBtn.gameObject, !isHClickOK);
                SetObjActive(naBtn.gameObject, !isNAClickOK);
            }
        }

        private void selectoverC()
        {
            // Same flow as selectoverH, for carbon.
            isCClickOK = true;
            SetObjActive(gongshiC, false);
            ResetAnim("caozuo2");
            setAnimationEnd("caozuo2");
            if (isHClickOK && isCClickOK && isNAClickOK)
            {
                showTag(19, false);
                showTag(20, false);
                showTag(21, false);
                SwitchAppTxt(2);
                bshowResult = true;
            }
            else
            {
                if (isHClickOK)
                {
                    showTag(19, false);
                }
                if (isNAClickOK)
                {
                    showTag(20, false);
                }
                if (isCClickOK)
                {
                    showTag(21, false);
                }
                SetObjActive(cBtn.gameObject, !isCClickOK);
                SetObjActive(hBtn.gameObject, !isHClickOK);
                SetObjActive(naBtn.gameObject, !isNAClickOK);
            }
        }

        private void selectoverNA()
        {
            // Same flow for sodium; the flag is read only after it is set, so hiding the panel
            // first changes nothing.
            SetObjActive(gongshiNA, false);
            isNAClickOK = true;
            ResetAnim("caozuo2");
            setAnimationEnd("caozuo2");
            if (isHClickOK && isCClickOK && isNAClickOK)
            {
                showTag(19, false);
                showTag(20, false);
                showTag(21, false);
                SwitchAppTxt(2);
                bshowResult = true;
            }
            else
            {
                if (isHClickOK)
                {
                    showTag(19, false);
                }
                if (isNAClickOK)
                {
                    showTag(20, false);
                }
                if (isCClickOK)
                {
                    showTag(21, false);
                }
                SetObjActive(cBtn.gameObject, !isCClickOK);
                SetObjActive(hBtn.gameObject, !isHClickOK);
                SetObjActive(naBtn.gameObject, !isNAClickOK);
            }
        }
    }
}
