/*
 * Drives a click-and-scrub experiment on CharacterCurrencyController by chaining animation clips:
 * _muutanBtn plays mutanopen, whose end shows _ganguoqianBtn; that leads through mutanget to
 * _jiujingdengBtn, dianjiujingdeng and dianmutan. After dianmutan, three sliders scrub the
 * qitiA_1, qitiB_1 and qitiC_1 clips. A slider pushed to its end plays that path's _2 clip, whose
 * end callback marks the path done and then either re-offers the unfinished sliders or, once all
 * three are done, moves on to ggk_b and a guide panel. Dragging the three labels is then judged in
 * onDragEnd from their CollidersABC flags. When all three are placed, the next audio end opens the
 * result panel. ClickApp returns every flag and clip to the start state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using DRASALOR.Core;
using HighlightPlus;
using NPinyin;
using ZXing;
using UnityEngine.Video;

namespace DRASALOR.App.Character
{
    public class OxygenProperties : CharacterCurrencyController
    {
        [Foldout("灯泡按钮", true)]
        public Button _dengpaoBtn;

        [Foldout("灯泡提示", true)]
        public GameObject _dengpaoMsg;

        [Foldout("酒精灯按钮", true)]
        public Button _jiujingdengBtn;

        [Foldout("木炭", true)]
        public Button _muutanBtn;

        [Foldout("坩埚钳", true)]
        public Button _ganguoqianBtn;

        [Foldout("进度条o2  1", true)]
        public Slider _o21Slider;

        [Foldout("进度条空气  2", true)]
        public Slider _kongqiSlider;

        [Foldout("进度条co2  3", true)]
        public Slider _co2Slider;

        [Foldout("表达式显示", true)]
        public GameObject _xijieBiaodashi;

        [Foldout("气体A 瓶里的标签", true)]
        public GameObject _qitiaBiaoQian;

        [Foldout("气体B 瓶里的标签", true)]
        public GameObject _qitibBiaoQian;

        [Foldout("气体C 瓶里的标签", true)]
        public GameObject _qiticBiaoQian;

        [Foldout("正确标签", true)]
        public GameObject _rightBiaoQian;

        public GameObject _kongqiBiaoQian;

        /// <summary>
        /// Fetched in OnStart from the three label objects; onDragStart, onDragEnd and ClickApp use
        /// these six references without checks, so every label must be assigned and carry both
        /// components.
        /// </summary>
        private HighlightEffect qitiAH;
        private HighlightEffect qitiBH;
        private HighlightEffect qitiCH;

        private CollidersABC qitiAC;
        private CollidersABC qitiBC;
        private CollidersABC qitiCC;

        /// <summary>
        /// Per-path completion flags, set at the end of the matching _2 clip and cleared in
        /// ClickApp; isAllOk is their conjunction.
        /// </summary>
        private bool bQitiAOK;
        private bool bQitiBOK;
        private bool bQitiCOK;

        /// <summary>
        /// Set only when all three labels are placed, consumed and cleared by the next
        /// onAudioPlayEnd.
        /// </summary>
        private bool bShowResult;
        /// <summary>
        /// Holds the clip paused by the yanshi1 callback so DoYanshiAniContine knows which one to
        /// resume.
        /// </summary>
        private string _aniName;

        protected override void OnStart()
        {
            base.OnStart();

            if (_qitiaBiaoQian)
            {
                qitiAH = _qitiaBiaoQian.GetComponent<HighlightEffect>();
                qitiAC = _qitiaBiaoQian.GetComponent<CollidersABC>();
            }

            if (_qitibBiaoQian)
            {
                qitiBH = _qitibBiaoQian.GetComponent<HighlightEffect>();
                qitiBC = _qitibBiaoQian.GetComponent<CollidersABC>();
            }

            if (_qiticBiaoQian)
            {
                qitiCH = _qiticBiaoQian.GetComponent<HighlightEffect>();
                qitiCC = _qiticBiaoQian.GetComponent<CollidersABC>();
            }

            if (_dengpaoBtn)
            {
                _dengpaoBtn.onClick.AddListener(() =>
                {
                    SetObjActive(_dengpaoMsg, true);
                    // Invoke looks the method up by its string name, so renaming hideMsg silently
                    // stops the tip from hiding; ClickApp, ClickConcept and ClickIntroduce cancel
                    // it through CancelInvoke.
                    Invoke("hideMsg", 4.0f);
                });
            }

            // First step of the chain: the button hides itself so it fires once per run, and
            // ClickApp shows it again.
            _muutanBtn.onClick.AddListener(() =>
            {
                SetObjActive(_muutanBtn.gameObject, false);
                PlayAnim("mutanopen", 0.5f, PlayMode.StopAll);
            });

            _ganguoqianBtn.onClick.AddListener(() =>
            {
                SetObjActive(_ganguoqianBtn.gameObject, false);
                PlayAnim("mutanget", 0.5f, PlayMode.StopAll);

            });

            _jiujingdengBtn.onClick.AddListener(() =>
            {
                SetObjActive(_jiujingdengBtn.gameObject, false);
                PlayAnim("dianjiujingdeng", 0.5f, PlayMode.StopAll);
            });

            // Scrubs the clip by hand: PlayAnim at speed 0 holds it still, SetAnimTime moves it to
            // the slider value in seconds (maxValue is set to the clip length), and Sample applies
            // that pose at once. For example, with a 2 s clip a value of 1 shows the midpoint.
            // Touching this slider hides the other two groups, so only one path runs at a time.
            _o21Slider.onValueChanged.AddListener((float value) =>
            {
                Animation anim = PlayAnim("qitiA_1", 0, PlayMode.StopAll);
                SetAnimTime("qitiA_1", value);
                anim.Sample();
                SetObjActive(_kongqiSlider.gameObject.transform.parent.gameObject, false);
                SetObjActive(_co2Slider.gameObject.transform.parent.gameObject, false);
                // Slider clamps its value to maxValue, so dragging fully to the end gives an exact
                // match and triggers the _2 clip once.
                if (value == _o21Slider.maxValue)
                {
                    SetObjActive(_o21Slider.gameObject.transform.parent.gameObject, false);
                    PlayAnim("qitiA_2", 0.5f, PlayMode.StopAll);
                }
            });
            _kongqiSlider.onValueChanged.AddListener((float value) =>
            {
                Animation anim = PlayAnim("qitiB_1", 0, PlayMode.StopAll);
                SetAnimTime("qitiB_1", value);
                anim.Sample();
                SetObjActive(_o21Slider.gameObject.transform.parent.gameObject, false);
                SetObjActive(_co2Slider.gameObject.transform.parent.gameObject, false);
                if (value == _kongqiSlider.maxValue)
                {
                    SetObjActive(_kongqiSlider.gameObject.transform.parent.gameObject, false);
                    PlayAnim("qitiB_2", 0.5f, PlayMode.StopAll);
                }
            });
            _co2Slider.onValueChanged.AddListener((float value) =>
            {
                Animation anim = PlayAnim("qitiC_1", 0, PlayMode.StopAll);
                SetAnimTime("qitiC_1", value);
                anim.Sample();
                SetObjActive(_o21Slider.gameObject.transform.parent.gameObject, false);
                SetObjActive(_kongqiSlider.gameObject.transform.parent.gameObject, false);
                if (value == _co2Slider.maxValue)
                {
                    SetObjActive(_co2Slider.gameObject.transform.parent.gameObject, false);
                    PlayAnim("qitiC_2", 0.5f, PlayMode.StopAll);
                }
            });

            // Each callback is keyed by clip name on the shared m_Animation; end callbacks start
            // the next clip, forming the step sequence.
            m_Animation.AddClipEndCallback("mutanopen", () =>
            {
                SetObjActive(_ganguoqianBtn.gameObject, true);
            }).AddClipStartCallback("yindao", () =>
            {
                OpenUIView(UIPanelName.TagPanel);
            }).AddClipEndCallback("mutanget", () =>
            {
                SetObjActive(_jiujingdengBtn.gameObject, true);
            }).AddClipEndCallback("dianjiujingdeng", () =>
            {
                PlayAnim("dianmutan", 0.5f, PlayMode.StopAll);
            }).AddClipEndCallback("dianmutan", () =>
            {
                SwitchAppTxt(1);
                _o21Slider.value = 0;
                _o21Slider.maxValue = GetAnimLength("qitiA_1");
                _kongqiSlider.value = 0;
                _kongqiSlider.maxValue = GetAnimLength("qitiB_1");

                _co2Slider.value = 0;
                _co2Slider.maxValue = GetAnimLength("qitiC_1");

                SetObjActive(_o21Slider.gameObject.transform.parent.gameObject, true);
                SetObjActive(_kongqiSlider.gameObject.transform.parent.gameObject, true);
                SetObjActive(_co2Slider.gameObject.transform.parent.gameObject, true);
            }).AddClipEndCallback("qitiA_2", () =>
            {
                // Marks path A finished; with all three flags set, qitiA_d leads on to ggk_b,
                // otherwise qitiA_b brings back the remaining sliders.
                bQitiAOK = true;
                if (isAllOk())
                {
                    PlayAnim("qitiA_d", 0.5f, PlayMode.StopAll);
                }
                else
                {
                    PlayAnim("qitiA_b", 0.5f, PlayMode.StopAll);
                }
            }).AddClipEndCallback("qitiA_b", () =>
            {
                // Re-arms the other two sliders but shows only the unfinished ones. For example,
                // if C is already done, only the _kongqiSlider group appears.
                _kongqiSlider.value = 0;
                _kongqiSlider.maxValue = GetAnimLength("qitiB_1");

                _co2Slider.value = 0;
                _co2Slider.maxValue = GetAnimLength("qitiC_1");

                SetObjActive(_kongqiSlider.gameObject.transform.parent.gameObject, !bQitiBOK);
                SetObjActive(_co2Slider.gameObject.transform.parent.gameObject, !bQitiCOK);

            }).AddClipEndCallback("qitiA_d", () =>
            {
                PlayAnim("ggk_b", 0.5f, PlayMode.StopAll);
            }).AddClipEndCallback("qitiC_d", () =>
            {
                PlayAnim("ggk_b", 0.5f, PlayMode.StopAll);
            }).AddClipStartCallback("qitiB_d", () =>
            {
                PlayAnim("ggk_b", 0.5f, PlayMode.StopAll);
            }).AddClipEndCallback("qitiB_2", () =>
            {
                bQitiBOK = true;
                if (isAllOk())
                {
                    // Plays qitiB_d at a negative speed, which runs it backward, and passes -1 to
                    // SetAnimTime as setAnimationEnd does.
                    PlayAnim("qitiB_d", -0.5f, PlayMode.StopAll);
                    SetAnimTime("qitiB_d", -1);
                }
                else
                {
                    PlayAnim("qitiB_b", 0.5f, PlayMode.StopAll);
                }
            }).AddClipEndCallback("qitiB_b", () =>
            {
                _o21Slider.value = 0;
                _o21Slider.maxValue = GetAnimLength("qitiA_1");

                _co2Slider.value = 0;
                _co2Slider.maxValue = GetAnimLength("qitiC_1");

                SetObjActive(_o21Slider.gameObject.transform.parent.gameObject, !bQitiAOK);
                SetObjActive(_co2Slider.gameObject.transform.parent.gameObject, !bQitiCOK);
            }).AddClipEndCallback("qitiC_2", () =>
            {
                bQitiCOK = true;
                if (isAllOk())
                {
                    PlayAnim("qitiC_d", 0.5f, PlayMode.StopAll);
                }
                else
                {
                    PlayAnim("qitiC_b", 0.5f, PlayMode.StopAll);
                }
            }).AddClipEndCallback("qitiC_b", () =>
            {
                _o21Slider.value = 0;
                _o21Slider.maxValue = GetAnimLength("qitiA_1");

                _kongqiSlider.value = 0;
                _kongqiSlider.maxValue = GetAnimLength("qitiB_1");

                SetObjActive(_o21Slider.gameObject.transform.parent.gameObject, !bQitiAOK);
                SetObjActive(_kongqiSlider.gameObject.transform.parent.gameObject, !bQitiBOK);
            }).AddClipEndCallback("ggk_b", () =>
            {
                // Points the guide panel at _kongqiBiaoQian with a (120, -60) offset; onDragStart
                // closes it when the user begins dragging.
                OpenUIView(UIPanelName.GuidePanel, _kongqiBiaoQian.transform, new Vector2(120, -60));
            }).AddClipCallback("yanshi1", GetAnimLength("yanshi1") * 180 / 250, () =>
            {
                SetAnimationSpeed("yanshi1", 0);
                _aniName = "yanshi1";
                Invoke("DoYanshiAniContine", 3.0f);
            });
        }

        private void DoYanshiAniContine()
        {
            // Resumes at 0.5, the speed every PlayAnim call here uses; a CancelInvoke in the Click
            // methods leaves the clip frozen.
            SetAnimationSpeed(_aniName, 0.5f);
        }

        private void hideMsg()
        {
            SetObjActive(_dengpaoMsg, false);
        }

        /// <summary>
        /// Turns off swipe and pinch for the duration of the drag and lights up all three labels;
        /// onDragEnd undoes both.
        /// </summary>
        public void onDragStart()
        {
            CloseUIView(UIPanelName.GuidePanel);
            DisableSwipeAndPinch();
            qitiAH.enabled = true;
            qitiBH.enabled = true;
            qitiCH.enabled = true;
        }

        public void onDragEnd()
        {
            EnableSwipeAndPinch();
            qitiAH.enabled = false;
            qitiBH.enabled = false;
            qitiCH.enabled = false;
            // For each label independently, a placed label jumps its drag_b clip to the end pose
            // and an unplaced one is reset, so the labels can succeed in any combination.
            if (qitiAC.isTrigger)
            {
                setAnimationEnd("qitiA_drag_b");
            }
            else
            {
                ResetAnim("qitiA_drag_b");
            }

            if (qitiBC.isTrigger)
            {
                setAnimationEnd("qitiB_drag_b");
            }
            else
            {
                ResetAnim("qitiB_drag_b");
            }

            if (qitiCC.isTrigger)
            {
                setAnimationEnd("qitiC_drag_b");
            }
            else
            {
                ResetAnim("qitiC_drag_b");
            }

            // Only all three placed together counts as a result; partial placements just keep
            // their poses.
            if (qitiAC.isTrigger && qitiBC.isTrigger && qitiCC.isTrigger)
            {
                SetObjActive(_rightBiaoQian, true);
                SwitchAppTxt(2);
                bShowResult = true;
                PlayAnim("jjd_b", 0.5f, PlayMode.StopAll);
            }
        }

        /// <summary>
        /// Ignores which audio ended: the first end after success opens the result panel, and
        /// clearing the flag on every call stops later audio from reopening it.
        /// </summary>
        public void onAudioPlayEnd(string name)
        {
            if (bShowResult)
            {
                showResult();
            }
            bShowResult = false;
        }

        private bool isAllOk()
        {
            return bQitiAOK && bQitiBOK && bQitiCOK;
        }

        private void showResult()
        {
            OpenUIView(UIPanelName.ShowPanel);
        }

        public void repeatApp()
        {
            CloseUIView(UIPanelName.ShowPanel);
            // Restores the first app text before ClickApp rewinds the scene.
            SwitchAppTxt(0);
            ClickApp();
        }

        protected override void ClickApp()
        {
            base.ClickApp();
            // Stops any pending hideMsg or yanshi1 resume so it cannot act on the reset scene.
            CancelInvoke();
            CloseUIView(UIPanelName.TagPanel);
            SetRigthButton(false);

            bQitiAOK = false;
            bQitiBOK = false;
            bQitiCOK = false;

            // Cleared by hand so a placement from the earlier run is not read by onDragEnd.
            qitiAC.isTrigger = false;
            qitiBC.isTrigger = false;
            qitiCC.isTrigger = false;

            // Rewinds to the app_init pose, then shows the first button again to restart the
            // chain.
            ResetAnim("app_init");

            SetObjActive(_muutanBtn.gameObject, true);
            SetObjActive(_rightBiaoQian, false);
        }

        protected override void ClickConcept()
        {
            base.ClickConcept();
            CancelInvoke();
            CloseUIView(UIPanelName.TagPanel);
            SetRigthButton(true);
        }

        protected override void ClickIntroduce()
        {
            base.ClickIntroduce();
            CancelInvoke();
            SetRigthButton(true);
        }

        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            // The right button is shown before the base handler runs and hidden again only when
            // the new state is App, whose reset ClickApp then performs.
            SetRigthButton(true);
            CloseUIView(UIPanelName.TagPanel);
            base.ClickBtnRight(btnState, progress);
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
            if (btnState == BtnState.App)
            {
                SetRigthButton(false);
                ClickApp();
            }
        }

        /// <summary>
        /// Shows a clip's final pose without playing it: speed 0, time -1 through SetAnimTime, then
        /// Sample to apply the pose immediately.
        /// </summary>
        private void setAnimationEnd(string aniName)
        {
            Animation anim = PlayAnim(aniName, 0, PlayMode.StopAll);
            SetAnimTime(aniName, -1);
            anim.Sample();
        }
    }
} // End Scope
