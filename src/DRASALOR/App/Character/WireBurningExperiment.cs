/*
 * Runs an animation-led experiment: _jiujingdengBtn plays yanshi1, and in app mode its end offers
 * _tiesi1Btn, whose slider scrubs tiesi1_dianran1. Completing that slider plays tiesi1_dianran2,
 * which leads to _tiesi2Btn and tiesi2_dianran. A once-per-second timer then counts while the user
 * scrubs tiesi2_down: finishing before 3 counts, or passing 5 counts with at most a third done,
 * shows an error and refreshBtn, which restarts only that step. On success the gongshi object
 * appears, and Update polls two ChemistryItemCheck selectors until both hold the expected strings,
 * then fills rightImg and opens the result panel. inAppFlag separates the app run from concept and
 * introduce playback, where yanshi1 continues into yanshi2.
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
    public class WireBurningExperiment : CharacterCurrencyController
    {
        [Foldout("酒精灯按钮", true)]
        public Button _jiujingdengBtn;

        [Foldout("灯泡按钮", true)]
        public Button _dengpaoBtn;

        [Foldout("铁丝1拖动燃烧进度条", true)]
        public Slider _tiesi1Slider;

        [Foldout("铁丝2拖动燃烧进度条", true)]
        public Slider _tiesi2DownSlider;

        [Foldout("表达式显示", true)]
        public GameObject _xijieBiaodashi;

        [Foldout("灯泡显示", true)]
        public GameObject _xijieDengpao;

        [Foldout("铁丝1按钮", true)]
        public Button _tiesi1Btn;

        [Foldout("铁丝2按钮", true)]
        public Button _tiesi2Btn;

        [Foldout("定时器", true)]
        public Text _timeText;

        [Foldout("铁丝火焰1", true)]
        public GameObject _fire1;
        [Foldout("铁丝火焰2", true)]
        public GameObject _fire2;
        [Foldout("铁丝火焰3", true)]
        public GameObject _fire3;
        [Foldout("错误提示1", true)]
        public GameObject _errorInfo1;
        [Foldout("错误提示2", true)]
        public GameObject _errorInfo2;
        [Foldout("重置按钮", true)]
        public Button refreshBtn;

        public GameObject gongshi;
        public ChemistryItemCheck check1;
        public ChemistryItemCheck check2;
        public Image rightImg;
        public GameObject[] hands;
        /// <summary>
        /// Set only by the _jiujingdengBtn click and cleared by ClickConcept and ClickIntroduce; it
        /// chooses the branch at the end of yanshi1.
        /// </summary>
        private bool inAppFlag;
        /// <summary>
        /// Ticks counted by timerDeg since the timed step began; reset to 0 each time that step
        /// starts.
        /// </summary>
        private int timecount;
        /// <summary>
        /// Latches once both selectors match, so Update acts only once per run; ClickApp clears it.
        /// </summary>
        private bool mgongshiFlag;

        protected override void OnStart()
        {
            base.OnStart();
            _dengpaoBtn.onClick.AddListener(() =>
            {
                SetObjActive(_xijieDengpao, true);
                Invoke("hideDengpao", 3.0f);
            });

            _jiujingdengBtn.onClick.AddListener(() =>
            {
                SetObjActive(_jiujingdengBtn.gameObject, false);
                inAppFlag = true;
                PlayAnim("yanshi1", 0.5f, PlayMode.StopAll);
            });

            // Repeats the timed-step setup from the tiesi2_dianran end callback after clearing
            // both errors and rewinding tiesi2_down, so the two blocks must stay in step.
            refreshBtn.onClick.AddListener(() =>
            {
                SetObjActive(refreshBtn.gameObject, false);
                SetObjActive(_errorInfo2, false);
                SetObjActive(_errorInfo1, false);
                ResetAnim("tiesi2_down");
                _timeText.text = "0s";
                timecount = 0;
                SetObjActive(_timeText.transform.parent.gameObject, true);
                // First tick after 1 s, then every second until a CancelInvoke call.
                InvokeRepeating("timerDeg", 1.0f, 1.0f);
                _tiesi2DownSlider.value = 0;
                _tiesi2DownSlider.maxValue = GetAnimLength("tiesi2_down");
                SetObjActive(_tiesi2DownSlider.transform.parent.gameObject, true);
            });

            _tiesi1Btn.onClick.AddListener(() =>
            {
                SetObjActive(_tiesi1Btn.gameObject, false);
                _tiesi1Slider.value = 0;
                _tiesi1Slider.maxValue = GetAnimLength("tiesi1_dianran1");
                SetObjActive(_tiesi1Slider.gameObject.transform.parent.gameObject, true);
            });

            _tiesi2Btn.onClick.AddListener(() =>
            {
                SetObjActive(_tiesi2Btn.gameObject, false);
                PlayAnim("tiesi2_dianran", 0.5f, PlayMode.StopAll);
                SwitchAppTxt(2);
            });

            // Same scrub pattern as tiesi2_down: speed 0, time set to the slider value in seconds,
            // Sample to apply the pose, and the follow-up clip once the slider reaches maxValue.
            _tiesi1Slider.onValueChanged.AddListener((float value) =>
            {
                Animation anim=PlayAnim("tiesi1_dianran1", 0, PlayMode.StopAll);
                SetAnimTime("tiesi1_dianran1", value);
                anim.Sample();
                if (value == _tiesi1Slider.maxValue)
                {
                    SetObjActive(_tiesi1Slider.gameObject.transform.parent.gameObject, false);
                    PlayAnim("tiesi1_dianran2", 0.5f, PlayMode.StopAll);
                }
            });
            _tiesi2DownSlider.onValueChanged.AddListener((float value) =>
            {
                Animation anim=PlayAnim("tiesi2_down", 0, PlayMode.StopAll);
                SetAnimTime("tiesi2_down", value);
                anim.Sample();
                if (value == _tiesi2DownSlider.maxValue)
                {
                    // Stops the timer. This CancelInvoke also drops any pending hideDengpao.
                    CancelInvoke();
                    SetObjActive(_tiesi2DownSlider.gameObject.transform.parent.gameObject, false);
                    SetObjActive(_timeText.transform.parent.gameObject, false);
                    // Judged by ticks at the moment the slider reaches its end: finishing at 2 s
                    // gives error 1 and a retry, while 3 s or later succeeds.
                    if (timecount < 3)
                    {
                        SetObjActive(_errorInfo1, true);
                        SetObjActive(refreshBtn.gameObject, true);
                    }
                    else
                    {
                        SwitchAppTxt(3);
                        SetObjActive(gongshi,true);
                        // Hands are shown now and again by showhand 0.1 s later; hands needs at
                        // least two entries because indices 0 and 1 are used.
                        Invoke("showhand",0.1f);
                        SetObjsActive(hands,true);
                        SetObjActive(hands[1],true);
                        SetObjActive(hands[0],true);
                    }
                }
            });

            m_Animation.AddClipEndCallback("yanshi1", () =>
            {
                // In the app run yanshi1 hands over to the first interactive step; otherwise it
                // continues into yanshi2.
                if (inAppFlag)
                {
                    SetObjActive(_tiesi1Btn.gameObject, true);
                    SwitchAppTxt(1);
                }
                else
                {
                    PlayAnim("yanshi2", 0.5f, PlayMode.StopAll);
                }
            }).AddClipEndCallback("tiesi1_dianran2", () =>
            {
                SetObjActive(_tiesi2Btn.gameObject, true);
            }).AddClipEndCallback("tiesi2_dianran", () =>
            {
                _timeText.text = "0s";
                timecount = 0;
                SetObjActive(_timeText.transform.parent.gameObject, true);
                InvokeRepeating("timerDeg", 1.0f, 1.0f);
                _tiesi2DownSlider.value = 0;
                _tiesi2DownSlider.maxValue = GetAnimLength("tiesi2_down");
                SetObjActive(_tiesi2DownSlider.transform.parent.gameObject, true);
            });
        }

        void timerDeg()
        {
            // Fails the step once more than 5 ticks have passed and the slider is still at or
            // below a third of the clip. For example, with a 6 s clip the limit is 2 s, so a value
            // of 1.5 at tick 6 fails. CancelInvoke ends this repeating call.
            timecount++;
            _timeText.text = timecount.ToString() + "s";
            if (timecount > 5 && _tiesi2DownSlider.value <= GetAnimLength("tiesi2_down") / 3)
            {
                SetObjActive(_tiesi2DownSlider.transform.parent.gameObject, false);
                CancelInvoke();
                // _fire1 is scaled to zero as well as deactivated.
                _fire1.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
                SetObjActive(_fire1, false);
                SetObjActive(_fire2, false);
                SetObjActive(_fire3, false);
                SetObjActive(_timeText.transform.parent.gameObject, false);
                SetObjActive(_errorInfo2, true);
                SetObjActive(refreshBtn.gameObject, true);
            }
        }
        private void hideDengpao()
        {
            SetObjActive(_xijieDengpao, false);
        }

        private void showResult()
        {
            OpenUIView(UIPanelName.ShowPanel);
        }

        /// <summary>
        /// After the opening animation the view starts in introduce mode.
        /// </summary>
        protected override void OpenAnimEnd()
        {
            ClickIntroduce();
        }

        public void repeatApp()
        {
            CloseUIView(UIPanelName.ShowPanel);
            ClickApp();
        }

        protected override void ClickApp()
        {
            base.ClickApp();
            SetRigthButton(false);
            CancelInvoke();
            ResetAnim("yanshi_init");
            // Re-enables the scrolling that a correct answer disabled, then moves both selectors
            // off the correct value before the run starts.
            check1.GetComponent<ScrollRect>().enabled = true;
            check2.GetComponent<ScrollRect>().enabled = true;
            resetcheck1();
            resetcheck2();
            mgongshiFlag = false;
            rightImg.fillAmount = 0;
            SetObjActive(_jiujingdengBtn.gameObject, true);
        }
        /// <summary>
        /// Keeps calling resetValue while the expected value is selected, so the loop ends only
        /// once resetValue leaves a different selection.
        /// </summary>
        void resetcheck1()
        {
            while (check1.CurSelected == "铁")
            {
                check1.resetValue();
            }
        }
        void resetcheck2()
        {
            while (check2.CurSelected == "四氧化三铁")
            {
                check2.resetValue();
            }
        }
        protected override void ClickConcept()
        {
            base.ClickConcept();
            inAppFlag = false;
            CancelInvoke();
            ResetAnim("yanshi_init");
            SetRigthButton(true);
        }

        protected override void ClickIntroduce()
        {
            base.ClickIntroduce();
            inAppFlag = false;
            CancelInvoke();
            ResetAnim("yanshi_init");
            PlayAnim("yindao", 0.5f, PlayMode.StopAll);
            SetRigthButton(true);
        }

        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            SetRigthButton(true);
            base.ClickBtnRight(btnState, progress);
            // Concept page 4 starts yanshi3 at speed 0.4 from 0.7631579 of its length, for example
            // about 2.9 s into a 3.8 s clip.
            if (btnState == BtnState.Concept && progress == 4)
            {
                PlayAnim("yanshi3", 0.4f, PlayMode.StopAll);
                SetAnimTime("yanshi3", 0.7631579f * GetAnimLength("yanshi3"));
            }
            if (btnState == BtnState.App)
            {
                SetRigthButton(false);
                ClickApp();
            }
        }
        private void showhand()
        {
            SetObjsActive(hands, true);
            SetObjActive(hands[1],true);
            SetObjActive(hands[0],true);
        }

        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            SetRigthButton(true);
            base.ClickBtnLeft(btnState, progress);
            if (btnState == BtnState.Concept && progress == 4)
            {
                PlayAnim("yanshi3", 0.4f, PlayMode.StopAll);
                SetAnimTime("yanshi3", 0.7631579f * GetAnimLength("yanshi3"));
            }
            if (btnState == BtnState.App)
            {
                SetRigthButton(false);
                ClickApp();
            }
        }

        public void onUIAudioPlayProgressChange(string audioName, float value)
        {
            // Starts yanshi0 while Concept0 playback is strictly between 7.5 and 9.0; the
            // IsPlaying check stops each progress event inside that window from restarting it.
            if (audioName == "Concept0" && value > 7.5 && value < 9.0f && IsPlaying("yanshi0") == false)
            {
                PlayAnim("yanshi0", 0.2f, PlayMode.StopAll);
            }
        }
        private void setAnimationEnd(string aniName)
        {
            Animation anim = PlayAnim(aniName, 0, PlayMode.StopAll);
            SetAnimTime(aniName, -1);
            anim.Sample();
        }

        /// <summary>
        /// Polls the selectors every frame only while gongshi is active and no match has latched.
        /// On a match it locks scrolling, tweens rightImg's fill to 1 over 0.5 s and opens the
        /// result panel 3 s later through over.
        /// </summary>
        private void Update()
        {
            if (gongshi.activeSelf && !mgongshiFlag)
            {
                if (check1.CurSelected == "铁" && check2.CurSelected == "四氧化三铁")
                {
                    mgongshiFlag = true;
                    check1.GetComponent<ScrollRect>().enabled = false;
                    check2.GetComponent<ScrollRect>().enabled = false;
                    rightImg.DOFillAmount(1, 0.5f);
                    Invoke("over", 3.0f);
                }
            }
        }
        private void over()
        {
            OpenUIView(UIPanelName.ShowPanel);
        }
    }
} // End Scope
