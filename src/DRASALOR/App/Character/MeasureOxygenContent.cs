/*
 * Runs a step-by-step animated experiment in two modes, chosen by isInApp: concept mode chains
 * clips automatically, and app mode stops after each step and reveals a button or slider the user
 * must operate. Clip-end callbacks registered in setConceptUIController decide, per clip, whether
 * to play the next clip or show the next control. Slider handlers in setAppUiController scrub a
 * clip's time directly, and the slider reaching its end hides the control and plays the next clip.
 * ClickBtnRight and ClickBtnLeft jump to numbered steps by snapping earlier clips to their final
 * pose and playing the step's clip.
 */
using HighlightPlus;
using DRASALOR.App;
using DRASALOR.Core;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DRASALOR.App.Character
{
    public class MeasureOxygenContent : CharacterCurrencyController
    {
        /// <summary>
        /// Starts false, so clip-end callbacks follow the concept chain until ClickApp or an
        /// App-state button sets it true.
        /// </summary>
        bool isInApp=false;
        [Foldout("集气瓶按钮" ,true)]public Button _jqpButton;
        [Foldout("夹子按钮" ,true)]public Slider _jiaziSlider;
        [Foldout("红磷按钮", true)]public Button _honglinButton;
        [Foldout("酒精灯按钮", true)]public Button _jiujingdengButton;
        [Foldout("取红磷进度条", true)]public ArcSlider _honglinSlider;
        [Foldout("点红磷进度条", true)]public Slider _dianHonglinSlider;
        [Foldout("红磷点燃火焰", true)]public GameObject _hlFire;
        [Foldout("红磷下拉到集气瓶进度条", true)]public Slider _honglinDownSlider;
        [Foldout("右倒水滑动条", true)]public ArcSlider _rightDownSlider;
        [Foldout("左倒水滑动条", true)]public ArcSlider _leftDownSlider;
        [Foldout("夹子发光", true)]public HighlightEffect jiaziEffect;
        /// <summary>
        /// Set to "1_5" or "1_12" just before the shared _jiaziSlider is shown; the slider handler
        /// reads it to choose both the clip and the direction of the mapping.
        /// </summary>
        string currentAniName;//用来控制夹子松开的动画名称

        protected override void OnStart()
        {
            base.OnStart();
            setConceptUIController();
            setAppUiController();
            // The callback fires at 69/120 of the clip's length (for a 4 s clip, at 2.3 s); it
            // freezes the clip and resumes it one second later at half speed. The callback on
            // "1_1" does the same at 89/152 of that clip's length.
            m_Animation.AddClipCallback("1_4", GetAnimLength("1_4") * 69 / 120, () =>
            {
                SetAnimationSpeed("1_4", 0);
                _aniName = "1_4";
                Invoke("DoYanshiAniContine",1);
            }).AddClipCallback("1_1", GetAnimLength("1_1") * 89 / 152, () =>
            {
                SetAnimationSpeed("1_1", 0);
                _aniName = "1_1";
                Invoke("DoYanshiAniContine", 1);
            });
        }

        /// <summary>
        /// Shared by both pause callbacks so the single delayed method knows which clip to resume;
        /// the last callback to fire wins.
        /// </summary>
        private string _aniName;
        /// <summary>
        /// Called only through Invoke by its name string, so renaming it breaks the resume
        /// silently.
        /// </summary>
        void DoYanshiAniContine()
        {
            SetAnimationSpeed(_aniName, 0.5f);
        }

        /// <summary>
        /// Enters app mode by snapping "yindao" to its end and starting "1_1_c1", whose end
        /// callback reveals the right pour slider. It hides the right button so the user cannot
        /// skip steps.
        /// </summary>
        protected override void ClickApp()
        {
            base.ClickApp();
            isInApp = true;
            setAnimationEnd("yindao");
            PlayAnim("1_1_c1",0.5f);
            SwitchAppTxt(0);
            SetRigthButton(false);
        }

        /// <summary>
        /// Closes the result panel opened after "1_13" and restarts app mode from its first step.
        /// </summary>
        public void repeatApp()
        {
            CloseUIView(UIPanelName.ShowPanel);
            ClickApp();

        }

        /// <summary>
        /// Wires every control once at start. Each slider handler follows the same pattern: play
        /// the clip with 0 as the second argument, set its time from the slider value, and sample
        /// it so the pose follows the drag.
        /// </summary>
        void setAppUiController()
        {
            if (_jqpButton)
            {
                _jqpButton.onClick.AddListener(() =>
                {
                    SetObjActive(_jqpButton.gameObject, false);
                    PlayAnim("1_2",0.5f);
                });
            }

            if (_honglinButton)
            {
                _honglinButton.onClick.AddListener(() =>
                {
                     // The button hides itself, so a second click cannot restart the clip;
                     // QuHongLin runs when the partial playback ends.
                     SetObjActive(_honglinButton.gameObject, false);

                    //step1.播放动画
                    PlayAniBeginAndEndCallBack("1_6",0,40, QuHongLin);
                   
                });
            }

            if (_jiujingdengButton)
            {
                _jiujingdengButton.onClick.AddListener(() =>
                {
                    SetObjActive(_jiujingdengButton.gameObject, false);
                    PlayAnim("1_8",0.5f);
                });
            }

            if (_honglinSlider)
            {
                //直接控制红磷进度
                _honglinSlider.onValueChanged.AddListener((value) =>
                {
                    var aniName = "1_6";
                    var state = PlayAnim(aniName, 0);
                    var time = GetAnimLength(aniName);
                    // Maps 0..1 onto the last three sevenths of "1_6". For a 7 s clip, value 0
                    // gives 4 s, 0.5 gives 5.5 s and 1 gives 7 s.
                    SetAnimTime(aniName, time * 4 / 7 + time * 3 / 7 * value);
                    state.Sample();

                    // A tolerance is used because the arc slider's float value may never equal 1
                    // exactly.
                    if (1 - value <= 0.001f)
                    {
                        SetObjActive(_honglinSlider.GameObject.transform.parent.gameObject, false);
                        PlayAnim("1_7",0.5f);
                    }
                });
            }

            if (_jiaziSlider)
            {
                _jiaziSlider.onValueChanged.AddListener(delegate (float value)
                {
                    // The clip name is read on every change, so the same slider drives "1_5"
                    // forward and "1_12" in reverse.
                    var state = PlayAnim(currentAniName, 0);
                    var time=GetAnimLength(currentAniName);
                    if (currentAniName != "1_12")
                    {
                        // maxValue was set to the clip length, so the value is already in seconds
                        // and is used without scaling.
                        SetAnimTime(currentAniName, value);
                        state.Sample();
                        // Exact comparison works because the slider clamps at maxValue when
                        // dragged fully.
                        if (value == _jiaziSlider.maxValue)
                        {
                            SetObjActive(_jiaziSlider.gameObject.transform.parent.gameObject, false);
                            jiaziEffect.highlighted = false;
                            // Shows the next step's button directly, so the user does not have to
                            // wait for a clip-end callback.
                            SetObjActive(_honglinButton.gameObject, true);
                            SwitchAppTxt(2);
                        }

                    }
                    else
                    {
                        // The slider starts at 100 and is dragged down. Value 100 gives time 0 and
                        // value 0 gives the full length, so a 3 s clip is at 1.5 s when the value
                        // is 50.
                        SetAnimTime(currentAniName,(100-value)/100f * time);
                        state.Sample();
                        if (value == 0)
                        {
                            SetObjActive(_jiaziSlider.gameObject.transform.parent.gameObject, false);
                            SwitchAppTxt(5);
                            PlayAnim("1_13",0.2f);

                            jiaziEffect.highlighted = false;

                        }
                    }
                  
                 
                });
            }

            //点燃红磷进度条
            if (_dianHonglinSlider)
            {
                _dianHonglinSlider.onValueChanged.AddListener(delegate (float value)
                {
                    var aniName = "1_9";
                    var state = PlayAnim(aniName, 0);
                    var time = GetAnimLength(aniName);
                    var aniTime = 0f;
                    bool isEnd = false;
                    //第一部分 燃烧启动过程需要耗费
                    if (_hlFire.activeInHierarchy == false)
                    {
                        // Before the flame object is active, 0..100 covers the first half of
                        // "1_9". For a 6 s clip, value 50 gives 1.5 s.
                        aniTime = time / 2 * value /100;
                    }
                    else
                    {
                        // Once the flame is active, the slider is dragged back down: 100 gives the
                        // half-way point and 0 gives the end (3 s to 6 s for a 6 s clip). Only
                        // reaching 0 in this phase ends the step.
                        isEnd = value == 0;
                        aniTime =time / 2 + time / 2 * (100-value)/100;
                    }

                    SetAnimTime(aniName, aniTime);
                    state.Sample();

                    if (isEnd)
                    {
                        SetObjActive(_dianHonglinSlider.gameObject.transform.parent.gameObject, false);
                        SetObjActive(_honglinDownSlider.gameObject.transform.parent.gameObject, true);
                        // Sizes the next slider to the clip length so its value can be used as
                        // seconds; resetting the value to 0 also poses "1_10" at its start.
                        _honglinDownSlider.maxValue = GetAnimLength("1_10");
                        _honglinDownSlider.value = 0;
                    }

                });
            }

            //红磷下到集气瓶中
            if (_honglinDownSlider)
            {
                _honglinDownSlider.onValueChanged.AddListener(delegate (float value)
                {
                    var aniName = "1_10";
                    var state = PlayAnim(aniName, 0);
                    // The value is in seconds because maxValue was set to the clip length when
                    // this slider was shown.
                    SetAnimTime(aniName, value);
                    state.Sample();

                    // Reaching the end advances the step text and plays "1_11", whose end callback
                    // reopens _jiaziSlider in reverse mode.
                    if (value== _honglinDownSlider.maxValue)
                    {
                        SetObjActive(_honglinDownSlider.gameObject.transform.parent.gameObject, false);
                        SwitchAppTxt(4);
                        PlayAnim("1_11",0.5f);
                    }
                });
            }

            if (_rightDownSlider)
            {
                //右倒水控制
                _rightDownSlider.onValueChanged.AddListener((value) =>
                {
                    var aniName = "1_1_c2";
                    var state = PlayAnim(aniName, 0);
                    var time = GetAnimLength(aniName);
                    // Value runs 0..1 and is scaled by the clip length; the end callback of
                    // "1_1_c1" resets Progress to 0 before the user drags.
                    SetAnimTime(aniName, value * time);
                    state.Sample();
                    if (1 == value)
                    {
                        SetObjActive(_rightDownSlider.GameObject.transform.parent.gameObject, false);
                        PlayAnim("1_1_c3",0.5f);
                    }
                });
            }

            if (_leftDownSlider)
            {
                //左倒水控制
                _leftDownSlider.onValueChanged.AddListener((value) =>
                {
                    var aniName = "1_4_c2";
                    var state = PlayAnim(aniName, 0);
                    var time = GetAnimLength(aniName);
                    // Reversed relative to the right slider: Progress starts at 1, so value 1
                    // gives time 0 and dragging to 0 reaches the clip's end.
                    SetAnimTime(aniName, time * (1 - value));
                    state.Sample();
                    if (value == 0)
                    {
                        SetObjActive(_leftDownSlider.GameObject.transform.parent.gameObject, false);
                        PlayAnim("1_4_c3",0.5f);
                    }
                });
            }
        }

        /// <summary>
        /// Ends the partial "1_6" playback, removes its callback so it does not fire again, and
        /// shows the arc slider that plays the rest of that clip.
        /// </summary>
        void QuHongLin()
        {
            StopAnim("1_6");
            PlayAniBeginAndEndCallBackDelete(false);
            SetObjActive(_honglinSlider.gameObject.transform.parent.gameObject, true);
        }
        /// <summary>
        /// Snaps the intro clip to its end and restores the right button. isInApp is left unchanged
        /// here; the mode is set by the other click handlers.
        /// </summary>
        protected override void ClickConcept()
        {
            base.ClickConcept();
            SetRigthButton(true);
            setAnimationEnd("yindao");
        }

        /// <summary>
        /// Clears animation events so the lambdas that capture this component are not called after
        /// it is destroyed.
        /// </summary>
        protected override void OnDestroy()
        {
            RemoveAnimAllEvent();
        }

        protected override void ClickIntroduce()
        {
            base.ClickIntroduce();
            isInApp = false;
            SetRigthButton(true);
        }

        /// <summary>
        /// Plays the intro clip once the opening animation ends; the clip is later snapped to its
        /// end by ClickApp, ClickConcept and the step buttons.
        /// </summary>
        protected override void OpenAnimEnd()
        {
            PlayAnim("yindao", 0.5f);
        }

        /// <summary>
        /// Concept chain: "1_1", "1_2", "1_3", then "1_5" through "1_10", and "1_11" through
        /// "1_12". In app mode most of these callbacks reveal a control instead of playing on.
        /// </summary>
        void setConceptUIController()
        {
            m_Animation.AddClipEndCallback("1_1", () =>
            {
                 if (!isInApp)
                    PlayAnim("1_2",0.5f);
                else if(isInApp)
                    SetObjActive(_jqpButton.gameObject, true);
              
            }).AddClipEndCallback("1_1_c1", () => {
                // Shows the right pour slider after the first app clip and resets it to the start
                // before the user drags.
                SetObjActive(_rightDownSlider.GameObject.transform.parent.gameObject, true);
                _rightDownSlider.Progress = 0;
            }).AddClipEndCallback("1_1_c3", () => {
                SetObjActive(_jqpButton.gameObject, true);
            }).AddClipEndCallback("1_2", () =>
            {
                    PlayAnim("1_3",0.5f);
            }).AddClipEndCallback("1_3",()=> {
                    // Concept mode stops after "1_3"; only app mode continues into the pour
                    // sequence.
                    if (isInApp)
                        PlayAnim("1_4_c1",0.5f);
            }).AddClipEndCallback("1_4_c1",()=> {
                if (isInApp)
                {
                    SwitchAppTxt(1);
                    SetObjActive(_leftDownSlider.GameObject.transform.parent.gameObject, true);
                    // Progress 1 matches the left slider's reversed mapping, posing "1_4_c2" at
                    // time 0.
                    _leftDownSlider.Progress = 1;
                }
            }).AddClipEndCallback("1_4_c3", () => {
                if (isInApp)
                {
                    SetObjActive(_jiaziSlider.gameObject.transform.parent.gameObject, true);
                    jiaziEffect.highlighted = true;
                    // Set before maxValue so the slider handler scrubs the correct clip when the
                    // value is reset to 0.
                    currentAniName = "1_5";
                    _jiaziSlider.maxValue = GetAnimLength(currentAniName);
                    _jiaziSlider.value = 0;
                    
                }
            }).AddClipEndCallback("1_5", () =>
            {
                // In app mode this duplicates the reveal done when _jiaziSlider reaches its
                // maximum, so the button appears either way.
                if (isInApp)
                {
                    SetObjActive(_honglinButton.gameObject, true);
                    
                }
                else
                    PlayAnim("1_6",0.5f);
            }).AddClipEndCallback("1_6", () =>
            {
                if (!isInApp)
                    PlayAnim("1_7",0.5f);
            })
            .AddClipEndCallback("1_7",()=> {
                if (isInApp)
                {
                    SwitchAppTxt(3);
                    SetObjActive(_jiujingdengButton.gameObject, true);
                }
                else
                    PlayAnim("1_8",0.5f);
            }).AddClipEndCallback("1_8",()=> {
                if (isInApp)
                {
                    SetObjActive(_dianHonglinSlider.gameObject.transform.parent.gameObject, true);
                }
                else
                    PlayAnim("1_9",0.5f);
            }).AddClipEndCallback("1_9", () =>
            {
                if (!isInApp)
                    PlayAnim("1_10",0.5f);
            }).AddClipEndCallback("1_11",()=> {
                if (isInApp)
                {
                    SetObjActive(_jiaziSlider.gameObject.transform.parent.gameObject, true);
                    // Switches the shared slider to reverse mode. Setting maxValue before value
                    // keeps 100 from being clamped to the old, length-based maximum.
                    currentAniName = "1_12";
                    _jiaziSlider.maxValue = 100;
                    _jiaziSlider.value = 100;
                    _jiaziSlider.minValue = 0;
                    jiaziEffect.highlighted = true;
                }
                else
                    PlayAnim("1_12",0.5f);
            }).AddClipEndCallback("1_12",()=> {
                if (isInApp)
                 PlayAnim("1_13",0.5f);
            }).AddClipEndCallback("1_13",()=> {
                if(isInApp)
                    OpenUIView(UIPanelName.ShowPanel);
            });
        }

        /// <summary>
        /// Poses a clip without letting it run: plays it with 0, sets its time to -1 and samples
        /// once. The step handlers use it to snap earlier clips into their final state.
        /// </summary>
        void setAnimationEnd(string aniName)
        {
            var clip = PlayAnim(aniName, 0);
            // -1 is the value this class passes when it wants the clip's end pose.
            SetAnimTime(aniName, -1);
            clip.Sample();
        }

        /// <summary>
        /// Each press leaves app mode first and re-enters it only for the App state, so clip-end
        /// callbacks follow the concept chain unless the App branch runs.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            base.ClickBtnRight(btnState, progress);
            isInApp = false;
            SetRigthButton(true);

            // Progress picks the concept step. Cases 2, 3 and 6 snap the previous clip before
            // playing the next one, so no intermediate frames show.
            if (btnState == BtnState.Concept)
            {
                switch (progress)
                {
                    case 0:
                        setAnimationEnd("yindao");
                        break;
                    case 1:
                        PlayAnim("1_1", 0.5f);
                        break;
                    case 2:
                        setAnimationEnd("1_1");
                        PlayAnim("1_4",0.5f);
                        break;
                    case 3:
                        setAnimationEnd("1_4");
                        PlayAnim("1_5",0.5f);
                        break;
                    // Step 4 only poses "1_6" to "1_10" at their ends in that order and plays
                    // nothing, so no end callback chains on.
                    case 4:
                        setAnimationEnd("1_6");
                        setAnimationEnd("1_7");
                        setAnimationEnd("1_8");
                        setAnimationEnd("1_9");
                        setAnimationEnd("1_10");
                        break;
                    case 5:
                        PlayAnim("1_11",0.5f);
                        break;
                    case 6:
                        setAnimationEnd("1_12");
                         PlayAnim("1_13",0.2f);
                        break;
                }
            }
            // Only progress 0 starts the app sequence; other progress values only set the mode and
            // hide the right button.
            if (btnState == BtnState.App)
            {
                isInApp =true;
                SetRigthButton(false);
                if (progress == 0)
                {
                    setAnimationEnd("yindao");
                    PlayAnim("1_1_c1",0.5f);
                }
            }
        }

        /// <summary>
        /// Mirrors ClickBtnRight, except that isInApp is cleared before the base call and step 2
        /// also resets "1_4_begin".
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            isInApp = false;
            base.ClickBtnLeft(btnState, progress);
            SetRigthButton(true);
            if (btnState == BtnState.Concept)
            {
                switch (progress)
                {
                    case 0:
                        setAnimationEnd("yindao");
                        break;
                    case 1:
                        PlayAnim("1_1",0.5f);
                        break;
                    case 2:
                        // Resets that clip before "1_1" is posed and "1_4" plays.
                        ResetAnim("1_4_begin");
                        setAnimationEnd("1_1");
                        PlayAnim("1_4",0.5f);
                        break;
                    case 3:
                        setAnimationEnd("1_4");
                        PlayAnim("1_5",0.5f);
                        break;
                    case 4:
                        setAnimationEnd("1_6");
                        setAnimationEnd("1_7");
                        setAnimationEnd("1_8");
                        setAnimationEnd("1_9");
                        setAnimationEnd("1_10");
                        break;
                    case 5:
                        PlayAnim("1_11",0.5f);
                        break;
                    case 6:
                        setAnimationEnd("1_12");
                        PlayAnim("1_13",0.2f);
                        break;
                }
            }
            if (btnState == BtnState.App)
            {
                isInApp = true;
                SetRigthButton(false);
            }
        }
    }
}
