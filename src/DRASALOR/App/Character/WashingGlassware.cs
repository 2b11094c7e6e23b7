/*
 * Runs an introduction, a Concept demonstration and an App exercise, with the yindao clip shown
 * between them. In Concept mode the arrow buttons map a progress number to a yanshi clip, and
 * several of those clips freeze partway for _delayTimes before DoYanshiAniContine resumes them. In
 * App mode each caozuo clip's end callback shows the next button or slider, and slider listeners
 * scrub a clip by setting its time from the value, moving on once the value reaches an end. The
 * exercise runs twice: m_bRepeat is cleared when caozuo2_2 ends and set when caozuo6 ends. It
 * chooses the drain clip, what appears after caozuo3_3, and whether closing the detail view leads
 * to the result panel. _strokeArmed is shared by the shake slider and the up-down slider.
 */
using DRASALOR.Core;
using System;
using UnityEngine;
using UnityEngine.UI;
using HighlightPlus;

namespace DRASALOR.App.Character
{
    public class WashingGlassware : CharacterCurrencyController
    {
        [Foldout("烧杯点击按钮", true)]
        public Button _shaobeiBtn;
        [Foldout("蒸馏水瓶点击按钮", true)]
        public Button _zhengliushuiBtn;
        [Foldout("试管水倒入烧杯滑动条", true)]
        public ArcSlider _shaobeiSlider;
        [Foldout("试管倒入水槽滑动条", true)]
        public ArcSlider _shiguandaoshuicaoSlider;
        [Foldout("试管点击按钮", true)]
        public Button _shiguanBtn;
        [Foldout("试管内细节", true)]
        public GameObject _xijieShiguan1;
        [Foldout("试管内细节图1", true)]
        public GameObject _xijieShiguanTu1;
        [Foldout("试管内细节图2", true)]
        public GameObject _xijieShiguanTu2;
        [Foldout("试管内脏物体", true)]
        public GameObject _xijieShiguanZangWuti;
        [Foldout("试管内细节对比", true)]
        public GameObject _xijieShiguan2;
        [Foldout("细节图点击按钮1", true)]
        public Button _xijietuBtn;
        [Foldout("细节对比图点击按钮", true)]
        public Button _xijietuBtn1;
        [Foldout("试管刷点击按钮", true)]
        public Button _shiguanshuaBtn;
        [Foldout("试管上下滑动条", true)]
        public CircleSlider _shiguanupdownSlider;
        [Foldout("试管6用于细节对比", true)]
        public GameObject _xijieShiguan6;
        [Foldout("试管摇晃滑动条", true)]
        public Slider _yaohuangSlider;
        [Foldout("水槽点击按钮", true)]
        public Button _shuicaoBtn;
        [Foldout("再来一次按钮", true)]
        public Button _repeatBtn;
        [Foldout("结果报告", true)]
        public GameObject _reportGameobj;
        /// <summary>
        /// Pause length in seconds for the frozen demonstration clips and the drain step; 0 or less
        /// turns every pause off.
        /// </summary>
        [Foldout("倒水停留时间", true)]
        public float _delayTimes = 1;
        [Foldout("水槽高亮对象", true)]
        public HighlightEffect shuicaoEffect;

        /// <summary>
        /// Holds the progress value from the last arrow-button press.
        /// </summary>
        int m_currentProgress = 0;
        bool m_bRepeat = false;
        /// <summary>
        /// The clip paused most recently. Only one name is held, so a newer pause replaces it
        /// before DoYanshiAniContine runs.
        /// </summary>
        string _aniName;

        /// <summary>
        /// Counts full strokes of the shake slider; it is reset to 0 when caozuo2_4 ends.
        /// </summary>
        int _yaohuangCount = 0;

        /// <summary>
        /// Set when a stroke slider drops to 0.1 or below and cleared once a stroke is counted, so
        /// a value held at the top counts only one stroke.
        /// </summary>
        bool _strokeArmed=true;

        protected override void OnStart()
        {
            base.OnStart();
            // Returns the yindao clip to its start before any mode is chosen.
            ResetAnim("yindao");

            // Freezes yanshi1 at 60% of its length by setting its speed to 0, then resumes it
            // after _delayTimes. On a 10 s clip the freeze comes at 6 s.
            m_Animation.AddClipCallback("yanshi1", GetAnimLength("yanshi1") * 60 / 100, () =>
              {
                  if (_delayTimes > 0)
                  {
                      SetAnimationSpeed("yanshi1", 0f);
                      _aniName = "yanshi1";
                      Invoke("DoYanshiAniContine", _delayTimes);
                  }
              });
            // The yanshi2 clips freeze later, at 185/205 or 190/205 of their length, about 90% and
            // 93%, and wait twice as long, _delayTimes * 2.
            m_Animation.AddClipCallback("yanshi2", GetAnimLength("yanshi2") * 185 / 205, () =>
             {
                 if (_delayTimes > 0)
                 {
                     SetAnimationSpeed("yanshi2", 0f);
                     _aniName = "yanshi2";
                     Invoke("DoYanshiAniContine", _delayTimes * 2);
                 }
             });
            m_Animation.AddClipCallback("yanshi2_1", GetAnimLength("yanshi2_1") * 190 / 205, () =>
            {
                if (_delayTimes > 0)
                {
                    SetAnimationSpeed("yanshi2_1", 0f);
                    _aniName = "yanshi2_1";
                    Invoke("DoYanshiAniContine", _delayTimes * 2);
                }
            });
            m_Animation.AddClipCallback("yanshi2_2", GetAnimLength("yanshi2_2") * 190 / 205, () =>
            {
                if (_delayTimes > 0)
                {
                    SetAnimationSpeed("yanshi2_2", 0f);
                    _aniName = "yanshi2_2";
                    Invoke("DoYanshiAniContine", _delayTimes * 2);
                }
            });

            // Chains yanshi2 into yanshi2_1 into yanshi2_2, and yanshi3 into yanshi4 into yanshi5,
            // so one arrow press can run several clips.
            m_Animation.AddClipEndCallback("yanshi2", () =>
            {
                PlayAnim("yanshi2_1", 0.5f);
            });
            m_Animation.AddClipEndCallback("yanshi2_1", () =>
            {
                PlayAnim("yanshi2_2", 0.5f);
            });
            m_Animation.AddClipEndCallback("yanshi3", () =>
            {
                PlayAnim("yanshi4", 0.5f);
            });
            m_Animation.AddClipEndCallback("yanshi4", () =>
            {
                PlayAnim("yanshi5", 0.5f);
            });
            m_Animation.AddClipEndCallback("yanshi5", () =>
            {
                
            });
            m_Animation.AddClipEndCallback("caozuo1_1", () =>
            {
                if (_shaobeiBtn)
                {
                    SetObjActive(_shaobeiBtn.gameObject, true);
                }
            });
            m_Animation.AddClipEndCallback("caozuo1_2", () =>
            {
                // Shows the beaker slider at progress 0 and angle 30. This slider moves toward 1,
                // the opposite way from the drain slider, which starts at 1.
                SwitchAppTxt(1);
                SetObjActive(_shaobeiSlider.gameObject.transform.parent.gameObject, true);
                _shaobeiSlider.Progress = 0;
                _shaobeiSlider.initAngle = 30;
            });
            m_Animation.AddClipEndCallback("caozuo2_2", () =>
            {
                // The first pass always goes through caozuo2_2, so m_bRepeat is false again before
                // the first rinse.
                m_bRepeat = false;
                SetObjActive(_zhengliushuiBtn.gameObject, true);
            });
            m_Animation.AddClipEndCallback("caozuo2_4", () =>
            {
                // Sets the shake slider's range to 0 to 1 and clears the stroke count before
                // showing it, to match the scrub math below.
                SwitchAppTxt(2);
                _yaohuangCount = 0;
                _yaohuangSlider.minValue = 0;
                _yaohuangSlider.maxValue = 1;
                SetObjActive(_yaohuangSlider.gameObject.transform.parent.gameObject, true);
            });
            m_Animation.AddClipEndCallback("caozuo3_3", () =>
            {
                // On the first pass the brush and water buttons are both offered. On the repeat
                // pass only the test-tube button is, and it leads to the detail view.
                if (!m_bRepeat)
                {
                    SwitchAppTxt(3);
                    SetObjActive(_shiguanshuaBtn.gameObject, true);
                    SetObjActive(_zhengliushuiBtn.gameObject, true);
                }
                else
                {
                    SetObjActive(_shiguanBtn.gameObject, true);
                }
            });
            m_Animation.AddClipEndCallback("caozuo5_1", () =>
            {
                // Disarms the stroke flag, so the up-down slider counts a stroke only after the
                // value has dropped to 0.1 or below.
                _strokeArmed = false;
                SetObjActive(_shiguanupdownSlider.gameObject.transform.parent.gameObject, true);
            });
            m_Animation.AddClipEndCallback("caozuo5_3", () =>
            {
                SetRigthButton(true);
            });
            m_Animation.AddClipEndCallback("caozuo6", () =>
            {
                // Finishing the brushing stroke starts the repeat pass. From here the water button
                // replays caozuo2_3, and the later steps take their repeat branches.
                m_bRepeat = true;
                SetObjActive(_zhengliushuiBtn.gameObject, true);
            });
            m_Animation.AddClipEndCallback("caozuo2_3", () =>
            {
                // caozuo2_3 goes straight into caozuo2_4, whose end shows the shake slider.
                PlayAnim("caozuo2_4",0.5f);
            });

            if (_shaobeiBtn)
            {
                _shaobeiBtn.onClick.AddListener(() =>
                {
                    SetObjActive(_shaobeiBtn.gameObject, false);
                    PlayAnim("caozuo1_2", 0.5f);
                });
            }
            if (_zhengliushuiBtn)
            {
                _zhengliushuiBtn.onClick.AddListener(() =>
                {
                    SetObjActive(_zhengliushuiBtn.gameObject, false);
                    SetObjActive(_shiguanshuaBtn,false);
                    PlayAnim("caozuo2_3", 0.5f);
                });
            }
            if (_repeatBtn)
            {
                // Closes the result panel and restarts App mode from its first clip.
                _repeatBtn.onClick.AddListener(()=>{
                    CloseUIView(UIPanelName.ShowPanel);
                    ClickApp();
                });
            }
            if (_shiguanBtn)
            {
                // Opens the detail view and schedules autoCloseXijieTu 10 s later. On the first
                // pass it shows detail image 2; on the repeat pass it hides image 2 and shows
                // image 1.
                _shiguanBtn.onClick.AddListener(()=>{
                    SetObjActive(_shiguanBtn.gameObject,false);
                    if (_xijieShiguan1)
                    {
                        SetObjActive(_xijieShiguan1, true);
                    }
                    Invoke("autoCloseXijieTu", 10);
                    if (!m_bRepeat)
                    {
                        if (_xijieShiguanTu2)
                        {
                            SetObjActive(_xijieShiguanTu2, true);
                        }
                        SwitchAppTxt(4);
                    }
                    else
                    {
                        if (_xijieShiguanTu2)
                        {
                            SetObjActive(_xijieShiguanTu2, false);
                        }
                        if (_xijieShiguanTu1)
                        {
                            SetObjActive(_xijieShiguanTu1, true);
                        }
                        SwitchAppTxt(4);
                    }
                });
            }
            if (_shiguanshuaBtn)
            {
                _shiguanshuaBtn.onClick.AddListener(()=>{
                    SetObjActive(_shiguanshuaBtn, false);
                    SetObjActive(_zhengliushuiBtn.gameObject, false);
                    PlayAnim("caozuo5_1", 0.5f);
                });
            }
            if (_xijietuBtn)
            {
                _xijietuBtn.onClick.AddListener(()=>{
                    // Cancels the pending auto-close, so its steps don't run a second time after
                    // this click. On the repeat pass the click then plays yanshi6 and opens the
                    // result panel 2 s later.
                    CancelInvoke("autoCloseXijieTu");
                    if (!m_bRepeat)
                    {
                        SetObjActive(_shiguanshuaBtn.gameObject, true);
                        SetObjActive(_zhengliushuiBtn.gameObject, true);
                    }
                    SetObjActive(_xijieShiguan1, false);
                    SetObjActive(_xijietuBtn.gameObject, false);
                    if (m_bRepeat)
                    {
                        PlayAnim("yanshi6", 0.5f);
                        Invoke("showResule", 2);
                    }
                });
            }
          
            if (_xijietuBtn1)
            {
                _xijietuBtn1.onClick.AddListener(()=>{
                    // Hides the comparison view and ends the exercise: yanshi6 plays, and the
                    // result panel opens 2 s later.
                    SetObjActive(_xijietuBtn1.gameObject, false);
                    SetObjActive(_xijieShiguan2, false);
                    SetObjActive(_xijieShiguan6, false);
                    PlayAnim("yanshi6", 0.5f);
                    Invoke("showResule", 2);
                });
            }

            if (_shuicaoBtn)
            {
                _shuicaoBtn.onClick.AddListener(()=>{
                    SetObjActive(_shuicaoBtn.gameObject, false);
                    // Hides the sink button and its highlight, swaps the shake slider for the
                    // drain slider and sets the drain slider to 1, the start of its clip.
                    shuicaoEffect.highlighted = false;
                    SetObjActive(_shiguandaoshuicaoSlider.gameObject.transform.parent.gameObject, true);
                    SetObjActive(_yaohuangSlider.gameObject.transform.parent.gameObject, false);
                    _shiguandaoshuicaoSlider.Progress = 1;
                });
            }
            if (_shaobeiSlider)
            {
                _shaobeiSlider.onValueChanged.AddListener(val =>
                {
                    // Scrubs caozuo2_1 at val * length, so 0.5 shows the middle of the clip. At
                    // 0.99 or above the slider is hidden and caozuo2_2 plays.
                    Animation a = PlayAnim("caozuo2_1", 0);
                    var alen = GetAnimLength("caozuo2_1");
                    SetAnimTime("caozuo2_1", val * alen);
                    a.Sample();
                    if(1-val <= 0.01)
                    {
                        SetObjActive(_shaobeiSlider.gameObject.transform.parent.gameObject, false);
                        PlayAnim("caozuo2_2",0.5f);
                    }
                });
            }
            if (_yaohuangSlider)
            {
                _yaohuangSlider.onValueChanged.AddListener(val => 
                {
                    // Scrubs caozuo3_1 the same way. A stroke counts only when the value reaches
                    // 0.99 or above after it has dropped to 0.1 or below. For example 0.05, then
                    // 1.0 counts one stroke, and 1.0 again right after counts nothing.
                    Animation a = PlayAnim("caozuo3_1", 0);
                    var alen = GetAnimLength("caozuo3_1");
                    SetAnimTime("caozuo3_1", val * alen);
                    a.Sample();
                    if (val <= 0.1)
                    {
                        _strokeArmed = true;
                    }
                    if (1 - val <= 0.01 && _strokeArmed)
                    {
                        _yaohuangCount++;
                        // The count is at least 1 as soon as one stroke is counted, so a single
                        // stroke shows the sink button and turns on its highlight.
                        if (_yaohuangCount >= 1)
                        {
                            SetObjActive(_shuicaoBtn.gameObject, true);
                            shuicaoEffect.highlighted = true;
                        }
                        _strokeArmed = false;
                    }

                });
            }
            if (_shiguandaoshuicaoSlider)
            {
                _shiguandaoshuicaoSlider.onValueChanged.AddListener(val =>
                {
                    // The first pass scrubs caozuo3_2 and the repeat pass scrubs caozuo3_4. Time
                    // is (1 - val) * length, so the slider starts at 1 and is dragged down.
                    string aniname = "caozuo3_2";
                    if (m_bRepeat)
                    {
                        aniname = "caozuo3_4";
                    }
                    Animation a = PlayAnim(aniname, 0);
                    var alen = GetAnimLength(aniname);
                    SetAnimTime(aniname, (1 - val) * alen);
                    a.Sample();
                    // Needs exactly 0, not the 0.01 margins of the other sliders. The clip is then
                    // frozen for _delayTimes before doshuicaoTing plays caozuo3_3, or caozuo3_3
                    // plays at once when there is no delay.
                    if (val == 0)
                    {
                        SetObjActive(_shiguandaoshuicaoSlider.gameObject.transform.parent.gameObject, false);
                        if (_delayTimes > 0)
                        {
                            SetAnimationSpeed(aniname, 0f);
                            Invoke("doshuicaoTing", _delayTimes);
                        }
                        else
                        {
                            PlayAnim("caozuo3_3", 0.5f);
                        }
                    }
                });
            }
            if (_shiguanupdownSlider)
            {
                _shiguanupdownSlider.onValueChanged.AddListener(val =>
                {
                    // Scrubs yanshi4, the same clip that follows yanshi3 in Concept mode, and uses
                    // the same arming rule as the shake slider. One full stroke hides the slider
                    // and plays caozuo6.
                    Animation a = PlayAnim("yanshi4", 0);
                    var alen = GetAnimLength("yanshi4");
                    SetAnimTime("yanshi4", val * alen);
                    a.Sample();
                    if (val <= 0.1)
                    {
                        _strokeArmed = true;
                    }
                    if (1 - val <= 0.01 && _strokeArmed)
                    {
                        SetObjActive(_shiguanupdownSlider.gameObject.transform.parent.gameObject, false);
                        PlayAnim("caozuo6", 0.5f);
                    }

                });
            }

        }

        /// <summary>
        /// Runs when the 10 s timer ends. It does the same as the detail button, except that it
        /// leaves that button's own visibility unchanged.
        /// </summary>
        void autoCloseXijieTu()
        {
            if (!m_bRepeat)
            {
                SetObjActive(_shiguanshuaBtn.gameObject, true);
                SetObjActive(_zhengliushuiBtn.gameObject, true);
            }
            SetObjActive(_xijieShiguan1, false);
            if (m_bRepeat)
            {
                PlayAnim("yanshi6", 0.5f);
                Invoke("showResule", 2);
            }
        }

        void doshuicaoTing()
        {
            PlayAnim("caozuo3_3", 0.5f);
        }

        public void showReportItem()
        {
        }

        void showResule()
        {
            OpenUIView(UIPanelName.ShowPanel);
        }
        /// <summary>
        /// Resumes the paused clip at speed 0.5, not at speed 1.
        /// </summary>
        void DoYanshiAniContine()
        {
            SetAnimationSpeed(_aniName, 0.5f);
        }
        protected override void ClickApp()
        {
            base.ClickApp();
            // Disables the right arrow in App mode; the end of caozuo5_3 enables it again.
            SetRigthButton(false);
            PlayAnim("yindao", 0);
            // Jumps yindao to time -1 and samples it before caozuo1_1 starts. ClickConcept and
            // both arrow handlers use the same step.
            SetAnimTime("yindao", -1).Sample();
            SwitchAppTxt(0);
            PlayAnim("caozuo1_1",0.5f);
        }

        protected override void ClickConcept()
        {
            base.ClickConcept();
            PlayAnim("yindao", 0);
            SetAnimTime("yindao", -1).Sample();
            SetRigthButton(true);
            PlayAnim("yanshi1", 0.18f);
        }

        protected override void ClickIntroduce()
        {
            base.ClickIntroduce();
            PlayAnim("yindao", 0);
            // Shows yindao's first frame and stops it; DoBeginAnimation plays it again 4 s later.
            SetAnimTime("yindao", 0).Sample();
            StopAnim("yindao");
            SetRigthButton(true);
            Invoke("DoBeginAnimation", 4);
        }

        protected override void OpenAnimEnd()
        {
            Invoke("DoBeginAnimation", 4);
        }

        void DoBeginAnimation()
        {
            
            PlayAnim("yindao", 0.5f);
        }

        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            // In Concept mode each progress value plays its clip. Most cases first move the
            // earlier clip to -1 and sample it. Case 3 plays yanshi2_1 without that step, and case
            // 4 stops every clip and leaves yanshi2_2 sampled at -1.
            base.ClickBtnRight(btnState, progress);
            m_currentProgress = progress;
            if (btnState == BtnState.Concept)
            {
                switch (progress)
                {
                    case 0:
                        {
                            PlayAnim("yindao", 0);
                            SetAnimTime("yindao", -1).Sample();
                            PlayAnim("yanshi1", 0.18f);
                        }
                        break;
                    case 1:
                        {
                            PlayAnim("yanshi1", 0);
                            SetAnimTime("yanshi1", -1).Sample();
                            PlayAnim("yanshi2", 0.5f);
                        }
                        break;
                    case 2:
                        {
                            PlayAnim("yanshi2_2", 0);
                            SetAnimTime("yanshi2_2", -1).Sample();
                            PlayAnim("yanshi3", 0.5f);
                        }
                        break;
                    case 3:
                        {
                            PlayAnim("yanshi2_1", 0.5f);
                        }
                        break;
                    case 4:
                        {
                            StopAllAnim();
                            PlayAnim("yanshi2_2", 0);
                            SetAnimTime("yanshi2_2", -1).Sample();
                        }
                        break;
                }

            }
        }

        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            // Runs the same Concept table as ClickBtnRight. In App mode it disables the right
            // arrow, and at progress 0 it resets caozuo1_1 and plays it again, which brings the
            // beaker button back when the clip ends.
            base.ClickBtnLeft(btnState, progress);
            SetRigthButton(true);
            m_currentProgress = progress;
            if (btnState == BtnState.Concept)
            {
                switch (progress)
                {
                    case 0:
                        {
                            PlayAnim("yindao", 0);
                            SetAnimTime("yindao", -1).Sample();
                            PlayAnim("yanshi1", 0.18f);
                        }
                        break;
                    case 1:
                        {
                            PlayAnim("yanshi1", 0);
                            SetAnimTime("yanshi1", -1).Sample();
                            PlayAnim("yanshi2", 0.5f);
                        }
                        break;
                    case 2:
                        {
                            PlayAnim("yanshi2_2", 0);
                            SetAnimTime("yanshi2_2", -1).Sample();
                            PlayAnim("yanshi3", 0.5f);
                        }
                        break;
                    case 3:
                        {
                            PlayAnim("yanshi2_1", 0.5f);
                        }
                        break;
                    case 4:
                        {
                            StopAllAnim();
                            PlayAnim("yanshi2_2", 0);
                            SetAnimTime("yanshi2_2", -1).Sample();
                        }
                        break;
                }
            }
            if (btnState == BtnState.App)
            {
                SetRigthButton(false);
                if(progress == 0)
                {
                    ResetAnim("caozuo1_1");
                    PlayAnim("caozuo1_1", 0.5f);
                }
            }
        }
    }
}
