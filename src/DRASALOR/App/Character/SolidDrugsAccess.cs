/*
 * Runs a step-by-step solid-drug demonstration by chaining animation clips: each clip's end
 * callback, registered once in OnStart, starts the next clip, so one PlayAnim call runs a whole
 * sequence. The isInApp flag decides whether a chain runs straight through (concept and introduce
 * views) or pauses at set clips to wait for button clicks and for three sliders that scrub clips
 * by hand. In App mode the user finishes a powder route and a block route; showResult opens the
 * result panel once both completion flags are set.
 */
using DRASALOR.Core;
using DRASALOR.Manager;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Playables;
using HighlightPlus;

namespace DRASALOR.App.Character
{
    /// <summary> 固体药品的取用 </summary>
    public class SolidDrugsAccess : CharacterCurrencyController
    {

        #region Inspector按钮

        /// <summary>
        /// The two buttons below start the two App routes: fenmoBtn plays 1_1 and sets isFenmo,
        /// while kuaiBtn plays 2_1 and clears it.
        /// </summary>
        [Foldout("粉末药品点击按钮", true)]
        public Button fenmoBtn;
        [Foldout("块状固体药品点击按钮", true)]
        public Button kuaiBtn;

        /// <summary>
        /// These three tool buttons appear when 1_2 or 2_2 ends in App mode; which one is accepted
        /// depends on isFenmo, and the others open a tip panel.
        /// </summary>
        [Foldout("镊子点击按钮", true)]
        public Button nieziBtn;
        [Foldout("药试点击按钮", true)]
        public Button yaoshiBtn;
        [Foldout("纸片点击按钮", true)]
        public Button zhitiaoBtn;

        /// <summary>
        /// shiguanSlider and shiguanUpSlider are driven through their Progress, and their parent
        /// object is what gets shown and hidden; yaoshiSlider is a plain Slider whose range is set
        /// in seconds.
        /// </summary>
        [Foldout("试管倒滑动条", true)]
        public ArcSlider shiguanSlider;
        [Foldout("药试倒动条", true)]
        public Slider yaoshiSlider;
        [Foldout("试管up滑动条", true)]
        public ArcSlider shiguanUpSlider;

        /// <summary>
        /// Both highlights are switched off on each mode change; fenmoEffect is turned on when the
        /// concept view opens at its first step, and gutiEffect when clip 1_0 ends.
        /// </summary>
        [Foldout("粉末药品高亮对象", true)]
        public HighlightEffect fenmoEffect;
        [Foldout("固体药品高亮对象", true)]
        public HighlightEffect gutiEffect;
        #endregion

        // 是否在应用中
        private bool isInApp;
        // 是否是粉末
        private bool isFenmo;
        // 粉末完成
        private bool isFenmoComplete;
        // 块状完成
        private bool isKuaiComplete;

        // 应用中实际的动画名称
        private string aniCurrentName;
        // 应用中实际的下一个动画名称
        private string aniNextName;
		
        /// <summary>
        /// Every clip-end handler and button listener is added once here; the mode methods below
        /// only reset flags and play the first clip of a chain.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();
            setGuTiFenMoStep1();
            setGuTiFenMoStep2();
            setGuTiKuaiStep1();
            setGuTiKuaiStep2();
            setAppUIController();
        }


        // 重新应用
        public void repeatApp()
        {
            // Closing ShowPanel first removes the result panel that showResult opened after both
            // routes finished, before ClickApp resets the App state.
            CloseUIView(UIPanelName.ShowPanel);
            ClickApp();
            // 解决应用文本右下角箭头显示
            SetObjActive(fenmoBtn.gameObject, true);
            // ClickApp only re-enables the two route buttons; a route's click handler or
            // completion step may have deactivated them, so both are activated again here.
            SetObjActive(kuaiBtn.gameObject, true);
        }

        protected override void ClickApp()
        {
            base.ClickApp();
            // Going back to Take 001 clears any pose left by an earlier chain before the route
            // buttons are offered again.
            ResetAnim("Take 001");
            // With isInApp set, the chains stop at 1_2, 2_2, 1_6, 1_16 and 2_7 for user input
            // instead of running through.
            isInApp = true;
            fenmoBtn.enabled = true;
            kuaiBtn.enabled = true;
            // Both completion flags are cleared, so showResult waits for both routes to be done
            // again.
            isKuaiComplete = false;
            isFenmoComplete = false;

            gutiEffect.enabled = false;
            gutiEffect.highlighted = false;

            fenmoEffect.enabled = false;
            fenmoEffect.highlighted = false;
            SwitchAppTxt(0);
            SetRigthButton(false);

        }
        protected override void ClickConcept()
        {
            // isInApp is cleared so that any chain played in this view runs on without waiting for
            // buttons or sliders.
            isInApp = false;
            base.ClickConcept();
            // The reset clip is taken from the first concept entry only when the array has one,
            // which avoids an index error on an empty array.
            if (_ConceptArr.Length != 0)
            {
                ResetAnim(_ConceptArr[0].resetAnimaName);
            }

            fenmoEffect.enabled = true;
            fenmoEffect.highlighted = true;

            gutiEffect.enabled = false;
            gutiEffect.highlighted = false;
			// When 1_0 ends, it highlights gutiEffect and plays 1_0_1, whose end clears both
			// highlights.
			PlayAnim("1_0",0.5f,PlayMode.StopAll);
            SetRigthButton(true);

        }
        protected override void OnDestroy()
        {
            RemoveAnimAllEvent();
        }

        protected override void ClickIntroduce()
        {
            // Like the concept view, the introduce view clears isInApp and both highlights, then
            // plays yindao1; the yindao1 to yindao4 chain it starts is registered in
            // playYinDaoAnis.
            isInApp = false;
            base.ClickIntroduce();
            gutiEffect.enabled = false;
            gutiEffect.highlighted = false;

            fenmoEffect.enabled = false;
            fenmoEffect.highlighted = false;

            ResetAnim("Take 001");
            PlayAnim("yindao1", 0.5f, PlayMode.StopAll);
            SetRigthButton(true);
        }

        protected override void OpenAnimEnd()
        {
            // Each time the opening animation ends, the guide clips restart from yindao1 and their
            // callbacks are added again.
            playYinDaoAnis();
        }




        #region Methods

        // 设置应用UI事件
        private void setAppUIController()
        {
            // Each listener is added only if its button is assigned, so a missing reference skips
            // that control here instead of throwing.
            if (fenmoBtn)
            {
                fenmoBtn.onClick.AddListener(() =>
                {

                    SetObjActive(fenmoBtn.gameObject, false);
                    SetObjActive(kuaiBtn.gameObject, false);

                    // isFenmo records the chosen route; the tool buttons and the completion steps
                    // both read it.
                    isFenmo = true;

                    PlayAnim("1_1", 0.5f, PlayMode.StopAll);
                    SwitchAppTxt(1);
                });
            }
            if (kuaiBtn)
            {
                kuaiBtn.onClick.AddListener(() =>
                {

                    SetObjActive(kuaiBtn.gameObject, false);
                    SetObjActive(fenmoBtn.gameObject, false);

                    isFenmo = false;

                    PlayAnim("2_1", 0.5f, PlayMode.StopAll);
                    SwitchAppTxt(1);
                });
            }

            if (nieziBtn)
            {
                nieziBtn.onClick.AddListener(() =>
                {
                    // On the powder route, nieziBtn is refused with tip 4 and the tool buttons
                    // stay visible; it only continues the block chain at 2_3.
                    if (isFenmo)
                    {
                        OpenUIView(UIPanelName.TipPanel, 4);
                        return;
                    }
                    SetObjActive(nieziBtn.gameObject, false);
                    SetObjActive(yaoshiBtn.gameObject, false);
                    SetObjActive(zhitiaoBtn.gameObject, false);

                    PlayAnim("2_3", 0.5f, PlayMode.StopAll);
                });
            }
            if (yaoshiBtn)
            {
                yaoshiBtn.onClick.AddListener(() =>
                {
                    // yaoshiBtn and zhitiaoBtn belong to the powder route, so on the block route
                    // they open tip 5 and do nothing else.
                    if (!isFenmo)
                    {
                        OpenUIView(UIPanelName.TipPanel, 5);
                        return;
                    }
                    SetObjActive(nieziBtn.gameObject, false);
                    SetObjActive(yaoshiBtn.gameObject, false);
                    SetObjActive(zhitiaoBtn.gameObject, false);

                    // Starts the powder chain that reaches the shiguanSlider step at 1_6, with 1_7
                    // and 1_8 as its clips.
                    PlayAnim("1_3", 0.5f, PlayMode.StopAll);
                });
            }
            if (zhitiaoBtn)
            {
                zhitiaoBtn.onClick.AddListener(() =>
                {
                    if (!isFenmo)
                    {
                        OpenUIView(UIPanelName.TipPanel, 5);
                        return;
                    }
                    SetObjActive(nieziBtn.gameObject, false);
                    SetObjActive(yaoshiBtn.gameObject, false);
                    SetObjActive(zhitiaoBtn.gameObject, false);
                    // Skips 1_3 to 1_11 and reaches the slider step at 1_16, with 1_17 and 1_18 as
                    // its clips instead.
                    PlayAnim("1_12", 0.5f, PlayMode.StopAll);
                });
            }
            if (shiguanSlider)
            {
                shiguanSlider.onValueChanged.AddListener((value) =>
                {

                    // The slider scrubs aniCurrentName: the clip is played, its time is set to
                    // value times its length, and Sample applies that pose at once. For a 2 s
                    // clip, value 0.25 shows the pose at 0.5 s.
                    Animation animation = PlayAnim(aniCurrentName, 0f, PlayMode.StopAll);

                    float animLength = GetAnimLength(aniCurrentName);
                    SetAnimTime(aniCurrentName, value * animLength);
                    animation.Sample();
					
					// 浮点数比较与零值比较有问题 0.009999999999999998 != 0;
                    if (1f - value <= 0.01)
                    {
                        // At the end, the slider's parent is hidden and yaoshiSlider takes over
                        // aniNextName. Its range is set to that clip's length in seconds, so its
                        // value is used directly as a time.
                        SetObjActive(shiguanSlider.gameObject.transform.parent.gameObject, false);
                        SetObjActive(yaoshiSlider.gameObject, true);

                        aniCurrentName = aniNextName;
                        SwitchAppTxt(3);

                        yaoshiSlider.value = 0;
                        yaoshiSlider.maxValue = GetAnimLength(aniNextName);

                    }
                });
            }
            if (yaoshiSlider)
            {
                yaoshiSlider.onValueChanged.AddListener(value =>
                {
                    // Unlike the other two sliders, the value here is already a time, because
                    // maxValue is the clip length.
                    Animation animation = PlayAnim(aniCurrentName, 0f, PlayMode.StopAll);
                    SetAnimTime(aniCurrentName, value);
                    animation.Sample();
                    // Reaching maxValue exactly is possible because the Slider clamps its value to
                    // that bound.
                    if (yaoshiSlider.value == yaoshiSlider.maxValue)
                    {
                        SetObjActive(yaoshiSlider.gameObject, false);

                        // Progress 1 puts the up slider at its start, which maps to time 0 of the
                        // new current clip.
                        shiguanUpSlider.Progress = 1;
                        SetObjActive(shiguanUpSlider.gameObject.transform.parent.gameObject, true);
                        SwitchAppTxt(4);

                        // The clip just scrubbed picks the next pair: 1_8 leads to 1_9_2 and
                        // 1_10_2, 1_18 to 1_19 and 1_20, and 2_9 to 2_10 and 2_11. Any other name
                        // leaves both unchanged.
                        if (aniCurrentName == "1_8")
                        {
                            aniCurrentName = "1_9_2";
                            aniNextName = "1_10_2";
                        }
                        else if (aniCurrentName == "1_18")
                        {
                            aniCurrentName = "1_19";
                            aniNextName = "1_20";
                        }
                        else if (aniCurrentName == "2_9")
                        {
                            aniCurrentName = "2_10";
                            aniNextName = "2_11";
                        }
                    }
                });
            }
            if (shiguanUpSlider)
            {

                shiguanUpSlider.onValueChanged.AddListener((value) =>
                {
                    Animation animation = PlayAnim(aniCurrentName, 0f, PlayMode.StopAll);
                    float animLength = GetAnimLength(aniCurrentName);
                    // This slider runs backwards: the time is (1 - value) times the length, so
                    // moving from 1 towards 0 plays the clip forward. Value 0.25 on a 2 s clip
                    // gives 1.5 s.
                    SetAnimTime(aniCurrentName, (1 - value) * animLength);
                    animation.Sample();
                    // Near zero the slider is hidden and aniNextName plays on its own; its end
                    // callback continues the chain to 1_22, 1_21 or the block completion.
                    if(value <= 0.01)
                    {
                        SetObjActive(shiguanUpSlider.gameObject.transform.parent.gameObject, false);
                        PlayAnim(aniNextName, 0.5f, PlayMode.StopAll);
                    }
                    
                });
            }

        }

        // 设置固体药品滚动粉末一步 UI 事件处理
        private void setGuTiFenMoStep1()
        {
            /// 点击编辑介绍按钮 -> 高亮固体药品按钮 -> 索引动画 -> 高亮粉末药品按钮
            /// 1_0 -> 1_0_1 -> 1_1
            m_Animation
            .AddClipEndCallback("1_0", () =>
             {
                 // The concept chain highlights gutiEffect during 1_0_1 and clears both highlights
                 // when it ends, so the next step is left to other input.
                 gutiEffect.enabled = true;
                 gutiEffect.highlighted = true;
                 PlayAnim("1_0_1", 0.5f, PlayMode.StopAll);
             })
            .AddClipEndCallback("1_0_1", () =>
            {
                gutiEffect.enabled = false;
                gutiEffect.highlighted = false;
                fenmoEffect.enabled = false;
                fenmoEffect.highlighted = false;
            });
            m_Animation
            .AddClipEndCallback("1_1", () =>
            {
                PlayAnim("1_2", 0.5f, PlayMode.StopAll);
            })
            .AddClipEndCallback("1_2", () =>
            {
                // In App mode the chain halts after 1_2 and waits for one of the three tool
                // buttons; otherwise it goes on to 1_3.
                if (isInApp)
                {
                    SetObjActive(yaoshiBtn.gameObject, true);
                    SetObjActive(nieziBtn.gameObject, true);
                    SetObjActive(zhitiaoBtn.gameObject, true);
                }
                else
                {
                    PlayAnim("1_3", 0.5f, PlayMode.StopAll);
                }
            })
            .AddClipEndCallback("1_3", () =>
            {
                PlayAnim("1_4", 0.5f, PlayMode.StopAll);
            })
            .AddClipEndCallback("1_4", () =>
            {
                PlayAnim("1_5", 0.5f, PlayMode.StopAll);
            })
            .AddClipEndCallback("1_5", () =>
            {
                PlayAnim("1_6", 0.5f, PlayMode.StopAll);
            })
            .AddClipEndCallback("1_6", () =>
            {
                // In App mode the slider replaces clips 1_7 and 1_8: its progress is reset, and
                // the two names are stored for the slider handlers.
                if (isInApp)
                {
                    shiguanSlider.Progress = 0f;
                    SetObjActive(shiguanSlider.gameObject.transform.parent.gameObject, true);
                    aniCurrentName = "1_7";
                    aniNextName = "1_8";
                    SwitchAppTxt(2);
                }
                else
                {
                    PlayAnim("1_7", 0.5f, PlayMode.StopAll);
                }
            })
            .AddClipEndCallback("1_7", () =>
            {
                // 1_7 and 1_8 advance on their own only outside App mode, where 1_8 leads to 1_9
                // rather than the 1_9_2 branch used after the sliders.
                if (!isInApp)
                {
                    PlayAnim("1_8", 0.5f, PlayMode.StopAll);
                }
            })
            .AddClipEndCallback("1_8", () =>
            {
                if (!isInApp)
                {
                    PlayAnim("1_9", 0.5f, PlayMode.StopAll);
                }
            })
            .AddClipEndCallback("1_9", () =>
            {
                PlayAnim("1_10", 0.5f, PlayMode.StopAll);
            })
            .AddClipEndCallback("1_10", () =>
            {
                PlayAnim("1_11", 0.5f, PlayMode.StopAll);
            })
            .AddClipEndCallback("1_11", () =>
            {
                PlayAnim("1_12", 0.5f, PlayMode.StopAll);
            })
            .AddClipEndCallback("1_12", () =>
            {
                PlayAnim("1_13", 0.5f, PlayMode.StopAll);
            })
            .AddClipEndCallback("1_13", () =>
            {
                PlayAnim("1_14", 0.5f, PlayMode.StopAll);
            })
            .AddClipEndCallback("1_14", () =>
            {
                PlayAnim("1_15", 0.5f, PlayMode.StopAll);
            })
            .AddClipEndCallback("1_15", () =>
            {
                PlayAnim("1_16", 0.5f, PlayMode.StopAll);
            })
            .AddClipEndCallback("1_16", () =>
            {
                // This is the second slider stop on the powder chain, reached through zhitiaoBtn;
                // it scrubs 1_17 and then 1_18.
                if (isInApp)
                {
                    shiguanSlider.Progress = 0f;
                    SetObjActive(shiguanSlider.gameObject.transform.parent.gameObject, true);
                    aniCurrentName = "1_17";
                    aniNextName = "1_18";
                    SwitchAppTxt(2);
                }
                else
                {
                    PlayAnim("1_17", 0.5f, PlayMode.StopAll);
                }
            })
            .AddClipEndCallback("1_17", () =>
            {
                if (!isInApp)
                {
                    PlayAnim("1_18", 0.5f, PlayMode.StopAll);
                }
            })
            .AddClipEndCallback("1_18", () =>
            {
                PlayAnim("1_19", 0.5f, PlayMode.StopAll);
            })
            .AddClipEndCallback("1_19", () =>
            {
                PlayAnim("1_20", 0.5f, PlayMode.StopAll);
            })
            .AddClipEndCallback("1_20", () =>
            {
                PlayAnim("1_21", 0.5f, PlayMode.StopAll);
            })
            .AddClipEndCallback("1_21", () =>
            {
                /* 播放完成 */
                if (isInApp)
                {
                    // Marks the powder route done and shows only the other route's button (kuaiBtn
                    // when isFenmo is set). It then resets the pose and asks showResult whether
                    // both routes are finished.
                    isFenmoComplete = true;
                    SetObjActive(fenmoBtn, !isFenmo);
                    SetObjActive(kuaiBtn, isFenmo);
                    SwitchAppTxt(5);
                    ResetAnim("Take 001");
                    showResult();
                }

            });
        }
        // 设置固体药品滚动粉末二步 UI 事件处理
        private void setGuTiFenMoStep2()
        {
            m_Animation
            .AddClipEndCallback("1_7_2", () =>
             {
                 PlayAnim("1_8_2", 0.5f, PlayMode.StopAll);
             })
            .AddClipEndCallback("1_8_2", () =>
            {
                PlayAnim("1_9_2", 0.5f, PlayMode.StopAll);
            })
            .AddClipEndCallback("1_9_2", () =>
            {
                PlayAnim("1_10_2", 0.5f, PlayMode.StopAll);
            })
            .AddClipEndCallback("1_10_2", () =>
            {
                PlayAnim("1_22", 0.5f, PlayMode.StopAll);
            })
            .AddClipEndCallback("1_22", () =>
            {
                /* 播放完成 */
                if (isInApp)
                {
                    // Same completion as at 1_21, for the branch that ends with 1_10_2 and 1_22.
                    isFenmoComplete = true;
                    SetObjActive(fenmoBtn, !isFenmo);
                    SetObjActive(kuaiBtn, isFenmo);
                    SwitchAppTxt(5);
                    ResetAnim("Take 001");
                    showResult();
                }
            });
        }
        // 设置固体药品滚动块状一步 UI 事件处理
        private void setGuTiKuaiStep1()
        {
            /// 点击编辑介绍按钮 -> 高亮固体药品按钮 -> 索引动画 -> 隐藏固体药品按钮
            /// 1_0 -> 1_0_1 -> 2_1
            m_Animation
            .AddClipEndCallback("2_1", () =>
            {
                PlayAnim("2_2", 0.5f, PlayMode.StopAll);
            })
            .AddClipEndCallback("2_2", () =>
            {
                // Block-route counterpart of 1_2: in App mode it waits for nieziBtn; otherwise it
                // continues with 2_3.
                if (isInApp)
                {
                    SetObjActive(yaoshiBtn.gameObject, true);
                    SetObjActive(nieziBtn.gameObject, true);
                    SetObjActive(zhitiaoBtn.gameObject, true);
                }
                else
                {
                    PlayAnim("2_3", 0.5f, PlayMode.StopAll);
                }
            })
            .AddClipEndCallback("2_3", () =>
            {
                PlayAnim("2_4", 0.5f, PlayMode.StopAll);
            })
            .AddClipEndCallback("2_4", () =>
            {
                PlayAnim("2_5", 0.5f, PlayMode.StopAll);
            })
            .AddClipEndCallback("2_5", () =>
            {
                PlayAnim("2_6", 0.5f, PlayMode.StopAll);
            })
            .AddClipEndCallback("2_6", () =>
            {
                PlayAnim("2_7", 0.5f, PlayMode.StopAll);
            })
            .AddClipEndCallback("2_7", () =>
            {
                // Progress is reset to 0 and 2_8 and 2_9 are stored so the sliders scrub them; the
                // yaoshiSlider handler then switches to 2_10 and 2_11.
                if (isInApp)
                {
                    SetObjActive(shiguanSlider.gameObject.transform.parent.gameObject, true);
                    shiguanSlider.Progress = 0f;
                    aniCurrentName = "2_8";
                    aniNextName = "2_9";
                    SwitchAppTxt(2);
                }
                else
                {
                    PlayAnim("2_8", 0.5f, PlayMode.StopAll);
                }
            })
            .AddClipEndCallback("2_8", () =>
            {
                // In App these clips are scrubbed by sliders, as on the powder path, so their end
                // must not start the next clip.
                if (!isInApp)
                {
                    PlayAnim("2_9", 0.5f, PlayMode.StopAll);
                }
            })
            .AddClipEndCallback("2_9", () =>
            {
                if (!isInApp)
                {
                    PlayAnim("2_10", 0.5f, PlayMode.StopAll);
                }
            })
            .AddClipEndCallback("2_10", () =>
            {
                PlayAnim("2_11", 0.5f, PlayMode.StopAll);
            })
            .AddClipEndCallback("2_11", () =>
            {
                /* 播放完成 */
                if (isInApp)
                {
                    // Block-route completion; it mirrors the powder one but sets isKuaiComplete.
                    isKuaiComplete = true;
                    SetObjActive(fenmoBtn, !isFenmo);
                    SetObjActive(kuaiBtn, isFenmo);
                    SwitchAppTxt(5);
                    ResetAnim("Take 001");
                    showResult();

                }

            });
        }
        // 固体药品滚动块状二步 
        private void setGuTiKuaiStep2()
        {
            // A linear chain from 2_8_2 to 2_11_2, with no mode checks and no completion step.
            m_Animation
           .AddClipEndCallback("2_8_2", () =>
           {
               PlayAnim("2_9_2", 0.5f, PlayMode.StopAll);
           })
           .AddClipEndCallback("2_9_2", () =>
           {
               PlayAnim("2_10_2", 0.5f, PlayMode.StopAll);
           })
           .AddClipEndCallback("2_10_2", () =>
           {
               PlayAnim("2_11_2", 0.5f, PlayMode.StopAll);
           });
        }


        // 显示应用中的结果
        private void showResult()
        {
            // Both routes must be finished; after only one, the other route's button is shown and
            // nothing opens.
            if (isKuaiComplete && isFenmoComplete)
            {
                OpenUIView(UIPanelName.ShowPanel);
            }
        }

        // yindao 动画
        private void playYinDaoAnis()
        {
            // All clips are stopped first so the guide starts from yindao1 alone.
            StopAllAnim();
            PlayAnim(("yindao1"), 0.5f, PlayMode.StopAll);
            m_Animation
            .AddClipEndCallback("yindao1", () =>
            {
                PlayAnim(("yindao2"), 0.5f, PlayMode.StopAll);
            })
            .AddClipEndCallback("yindao2", () =>
            {
                PlayAnim(("yindao3"), 0.5f, PlayMode.StopAll);
            })
            .AddClipEndCallback("yindao3", () =>
            {
                // The chain ends after yindao4, whose callback does nothing.
                PlayAnim(("yindao4"), 0.5f, PlayMode.StopAll);
            })
            .AddClipEndCallback("yindao4", () =>
            {

            });
        }

        /// 右下角箭头的点击
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {

            // Every arrow step leaves App state with highlights off, then turns on only what the
            // target step needs: fenmoEffect at concept step 0, or App mode with cleared
            // completion flags and the arrow hidden.
            base.ClickBtnRight(btnState, progress);
            isInApp = false;
            gutiEffect.enabled = false;
            gutiEffect.highlighted = false;

            fenmoEffect.enabled = false;
            fenmoEffect.highlighted = false;
            SetRigthButton(true);
            /* 编辑介绍-第一情况->激活粉末药品高亮 */
            if (btnState == BtnState.Concept && progress == 0)
            {
                fenmoEffect.enabled = true;
                fenmoEffect.highlighted = true;
            }
            if (btnState == BtnState.App)
            {
                isInApp = true;
                SetRigthButton(false);
                fenmoBtn.enabled = true;
                kuaiBtn.enabled = true;
                isKuaiComplete = false;
                isFenmoComplete = false;
            }

        }

        /// 右下角箭头的点击
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            // Same state handling as ClickBtnRight, for stepping backwards.
            base.ClickBtnLeft(btnState, progress);
            isInApp = false;
            gutiEffect.enabled = false;
            gutiEffect.highlighted = false;

            fenmoEffect.enabled = false;
            fenmoEffect.highlighted = false;
            SetRigthButton(true);
            /* 编辑介绍-第一情况-> 激活粉末药品且高亮 */
            if (btnState == BtnState.Concept && progress == 0)
            {
                fenmoEffect.enabled = true;
                fenmoEffect.highlighted = true;
            }
            if (btnState == BtnState.App)
            {
                fenmoBtn.enabled = true;
                kuaiBtn.enabled = true;
                isKuaiComplete = false;
                isFenmoComplete = false;
                isInApp = true;
                SetRigthButton(false);
            }

        }

        #endregion
    }
}
