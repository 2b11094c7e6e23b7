/*
 * Drives an interactive demonstration made of three independent step sequences, each begun by its
 * own start button, which hides all three start buttons, switches the app text and plays that
 * sequence's first clip. Inside a sequence, clip-end callbacks registered on m_Animation in
 * OnStart chain clips together and reveal the next control, either a button or a slider. Sliders
 * scrub a clip by setting its time from the slider value and sampling it, and reaching the end
 * value hides the slider's parent and moves to the next step. Each sequence's last clip shows the
 * reset button and schedules showResult three seconds later. The bX1Ok, bX2Ok and bX3Ok flags
 * record which sequences were started, so repeatApp re-offers only the others, and the navigation
 * overrides clear them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DRASALOR.Core;

namespace DRASALOR.App.Character
{
    public class ImproveOxygenContent : CharacterCurrencyController
    {
        [Foldout("箱子1按钮", true)] public Button _xiangzi1Btn;
        [Foldout("放大镜滑动条", true)] public Slider _fangdajingSlider;
        [Foldout("夹子滑动条", true)] public Slider _jiaziSlider;
        
        [Foldout("箱子2按钮", true)] public Button _xiangzi2Btn;
        [Foldout("重置按钮", true)] public Button refreshBtn;
        [Foldout("钟罩按钮", true)] public Button zhongzhaoBtn;
        [Foldout("取红磷滑动条", true)] public ArcSlider quHongLinSlider;
        [Foldout("酒精灯点击按钮", true)] public Button jiujingdengBtn;
        [Foldout("点燃滑动条", true)] public Slider _honglindianranSlider;
        [Foldout("红磷燃烧火焰", true)] public GameObject _hlRanShaoFire;
        [Foldout("红磷下拉到集气瓶进度条", true)] public Slider _honglinDownSlider;
        
        [Foldout("箱子3按钮", true)] public Button _xiangzi3Btn;
        [Foldout("箱子3 酒精灯按钮", true)] public Button _x3jiujingdengBtn;
        [Foldout("结果3细节图", true)] public GameObject _resultXijieObj3;
        [Foldout("箱子3 酒精灯冒按钮", true)] public Button _jingdengmaoBtn;
        [Foldout("箱子3 tag", true)] public GameObject xiangzi3tag;

        /// <summary>
        /// Set when a sequence's start button is clicked, not when its last clip ends; cleared by
        /// showResult and by the concept, introduce, left and right handlers.
        /// </summary>
        private bool bX1Ok = false;
        private bool bX2Ok = false;
        private bool bX3Ok = false;
        
        protected override void OnStart()
        {
            base.OnStart();
            setXiangzi1Controller();
            setXiangzi2Controller();
            setXiangzi3Controller();
        }

        /// <summary>
        /// Third sequence: x3_c1 chains into x3_c2, which reveals _x3jiujingdengBtn; that button
        /// plays x3_c3 then x3_c4, which reveals _jingdengmaoBtn; that button plays jingdengmie,
        /// which shows the detail object and tag and plays x3_c5 to finish.
        /// </summary>
        private void setXiangzi3Controller()
        {
            if(_xiangzi3Btn)
            {
                _xiangzi3Btn.onClick.AddListener(() =>
                {
                    SetObjActive(_xiangzi3Btn.gameObject,false);
                    SetObjActive(_xiangzi1Btn.gameObject,false);
                    SetObjActive(_xiangzi2Btn.gameObject,false);
                    SwitchAppTxt(3);
                    PlayAnim("x3_c1");
                    bX3Ok = true;
                });
            }

            if(_x3jiujingdengBtn)
            {
                _x3jiujingdengBtn.onClick.AddListener(() =>
                {
                    SetObjActive(_x3jiujingdengBtn.gameObject,false);
                    PlayAnim("x3_c3");
                });
            }

            if(_jingdengmaoBtn)
            {
                _jingdengmaoBtn.onClick.AddListener(() =>
                {
                    SetObjActive(_jingdengmaoBtn.gameObject,false);
                    PlayAnim("jingdengmie");
                });
            }
            
            
            m_Animation.AddClipEndCallback("x3_c1", () =>
            {
                PlayAnim("x3_c2");
            }).AddClipEndCallback("x3_c2", () =>
            {
                SetObjActive(_x3jiujingdengBtn.gameObject,true);
            }).AddClipEndCallback("x3_c3", () =>
            {
                PlayAnim("x3_c4");
            }).AddClipEndCallback("jingdengmie", () =>
            {
                SetObjActive(_resultXijieObj3,true);
                SetObjActive(xiangzi3tag,true);
                
                PlayAnim("x3_c5");
            }).AddClipEndCallback("x3_c4", () =>
            {
                SetObjActive(_jingdengmaoBtn.gameObject,true);
            }).AddClipEndCallback("x3_c5", () =>
            {
                // The reset button appears only while at least one sequence has not been started;
                // if all three flags are true it stays hidden.
                SetObjActive(refreshBtn.gameObject,!bX1Ok || !bX2Ok || !bX3Ok);
                bneedShow = true;
                // Invoke looks the method up by its name string, so renaming showResult would stop
                // the result panel from ever opening.
                Invoke("showResult", 3f);
            });
        }


        /// <summary>
        /// Runs three seconds after a sequence's last clip ends and opens the result panel only if
        /// bneedShow is still set at that moment.
        /// </summary>
        void showResult()
        {
            if (bneedShow)
            {
                OpenUIView(UIPanelName.ShowPanel);
            }
            // The flags are cleared even when the panel is skipped, for example when the reset
            // button was clicked during the three-second wait and cleared bneedShow.
            bneedShow = false;
            bX1Ok = false;
            bX2Ok = false;
            bX3Ok = false;
        }
        /// <summary>
        /// Second sequence: the bell-jar button, an arc slider, the lamp button, the ignition
        /// slider and the lowering slider each gate the next clip, ending at x2_c10.
        /// </summary>
        private void setXiangzi2Controller()
        {
            if(_xiangzi2Btn)
            {
                _xiangzi2Btn.onClick.AddListener(() =>
                {
                    SetObjActive(_xiangzi2Btn.gameObject,false);
                    SetObjActive(_xiangzi1Btn.gameObject,false);
                    SetObjActive(_xiangzi3Btn.gameObject,false);
                    SwitchAppTxt(2);
                    PlayAnim("x2_c1");
                    bX2Ok = true;
                });
            }
            
            if(zhongzhaoBtn)
            {
                zhongzhaoBtn.onClick.AddListener(() =>
                {
                    SetObjActive(zhongzhaoBtn.gameObject,false);
                    PlayAnim("x2_c3");
                });
            }

            if(jiujingdengBtn)
            {
                jiujingdengBtn.onClick.AddListener(() =>
                {
                    SetObjActive(jiujingdengBtn.gameObject,false);
                    PlayAnim("x2_c7");
                });
            }
            
            if(quHongLinSlider)
            {
                quHongLinSlider.onValueChanged.AddListener((value) =>
                {
                    // The arc slider runs from 1 down to 0 and is mapped in reverse onto x2_c5,
                    // then sampled so the pose follows the drag.
                    var animation = PlayAnim("x2_c5", 0f);
                    var length = GetAnimLength("x2_c5");
                    
                    // With a clip length of 2 s, a value of 0.25 gives (1 − 0.25) × 2 = 1.5 s.
                    SetAnimTime("x2_c5",(1 - value) * length);
                    animation.Sample();

                    if (value == 0)
                    {
                        SetObjActive(quHongLinSlider.GameObject.transform.parent.gameObject,false);
                        PlayAnim("x2_c6");
                    }
                });
            }
            
            if(_honglindianranSlider)
            {
                _honglindianranSlider.onValueChanged.AddListener((value) =>
                {
                    var animation = PlayAnim("x2_c8", 0f);
                    var length = GetAnimLength("x2_c8");
                    float seconds = 0;
                    bool isover = false;
                    // The 0–100 slider covers the first half of x2_c8 while _hlRanShaoFire is
                    // inactive, and the second half in reverse once it is active. With a length of
                    // 4 s and a value of 50: inactive gives 2 × 0.5 = 1 s, active gives 2 + 2 ×
                    // 0.5 = 3 s.
                    if (!(_hlRanShaoFire.activeInHierarchy))
                    {
                        seconds  = length/2 * value/100;
                    }
                    else
                    {
                        // The step ends only when the slider is dragged back to 0 during the
                        // second half; 0 during the first half just shows the clip start.
                        isover = (value == 0);
                        seconds = length/2 + length/2 *(100-value)/100;
                    }
                    SetAnimTime("x2_c8",seconds);
                    animation.Sample();
                    
                    if (isover)
                    {
                        SetObjActive(_honglindianranSlider.gameObject.transform.parent.gameObject,false);
                        SetObjActive(_honglinDownSlider.gameObject.transform.parent.gameObject,true);

                        // Setting the maximum to the clip length makes the lowering slider's value
                        // equal seconds into x2_c9.
                        _honglinDownSlider.maxValue = GetAnimLength("x2_c9");
                        _honglinDownSlider.value = 0;
                    }
                });
            }

            if(_honglinDownSlider)
            {
                _honglinDownSlider.onValueChanged.AddListener((value) =>
                {
                    var animation = PlayAnim("x2_c9", 0f);
                    
                    SetAnimTime("x2_c9",value);
                    animation.Sample();
                    // Slider clamps its value to maxValue, so a drag to the end produces an exact
                    // match with maxValue.
                    if (value == _honglinDownSlider.maxValue)
                    {
                        SetObjActive(_honglinDownSlider.gameObject.transform.parent.gameObject,false);
                        PlayAnim("x2_c10");
                    }
                });
            }
            
            m_Animation.AddClipEndCallback("x2_c1", () =>
            {
                PlayAnim("x2_c2");
            }).AddClipEndCallback("x2_c2", () =>
            {
                SetObjActive(zhongzhaoBtn.gameObject,true);
            }).AddClipEndCallback("x2_c3", () =>
            {
                PlayAnim("x2_c4");
            }).AddClipEndCallback("x2_c4", () =>
            {
                SetObjActive(quHongLinSlider.GameObject.transform.parent.gameObject,true);
                // Progress 1 maps to time 0 in the x2_c5 formula, so the clip starts at its first
                // frame.
                quHongLinSlider.Progress = 1;
                quHongLinSlider.initAngle = 150;
            }).AddClipEndCallback("x2_c6",() =>
            {
                SetObjActive(jiujingdengBtn.gameObject,true);
            }).AddClipEndCallback("x2_c7",() =>
            {
                SetObjActive(_honglindianranSlider.gameObject.transform.parent.gameObject,true);
                _honglindianranSlider.value = 0;
                _honglindianranSlider.maxValue = 100;
            }).AddClipEndCallback("x2_c10",()=>
            {
                SetObjActive(refreshBtn.gameObject,true);
                bneedShow = true;
                Invoke("showResult", 3f);
            });
        }
        
        /// <summary>
        /// First sequence plus the shared reset button: x1_c1 and x1_c2 reveal the magnifier
        /// slider, which scrubs x1_c3, then x1_c4 reveals the clip slider, which scrubs x1_c5 in
        /// reverse and ends with x1_c6.
        /// </summary>
        private void setXiangzi1Controller()
        {
            if(_xiangzi1Btn)
            {
                _xiangzi1Btn.onClick.AddListener(() =>
                {
                    SetObjActive(_xiangzi1Btn.gameObject,false);
                    SetObjActive(_xiangzi2Btn.gameObject,false);
                    SetObjActive(_xiangzi3Btn.gameObject,false);
                    SwitchAppTxt(1);
                    PlayAnim("x1_c1");
                    bX1Ok = true;
                });
            }

            if(refreshBtn)
            {
                refreshBtn.onClick.AddListener(() =>
                {
                    SetObjActive(refreshBtn.gameObject,false);
                    // Clearing bneedShow stops a pending showResult from opening the panel after
                    // the restart.
                    bneedShow = false;
                    repeatApp();
                });
            }

            if(_fangdajingSlider)
            {
                _fangdajingSlider.onValueChanged.AddListener((value) =>
                {
                    var anim = PlayAnim("x1_c3", 0f);
                    // The slider's maximum is set to the length of x1_c3 in the x1_c2 callback, so
                    // the value is seconds into the clip.
                    SetAnimTime("x1_c3",value);
                    anim.Sample();

                    if (value == _fangdajingSlider.maxValue)
                    {
                        SetObjActive(_fangdajingSlider.gameObject.transform.parent.gameObject,false);
                        PlayAnim("x1_c4");
                    }
                });
            }

            if(_jiaziSlider)
            {
                _jiaziSlider.onValueChanged.AddListener((value) =>
                {
                    var animation = PlayAnim("x1_c5", 0f);
                    
                    var animlength = GetAnimLength("x1_c5");
                    // The slider starts at 100 and is dragged toward 0. With a clip length of 2 s,
                    // a value of 75 gives 25 / 100 × 2 = 0.5 s.
                    SetAnimTime("x1_c5", (100 - value) / 100 * animlength);
                    animation.Sample();
                    if (value == 0)
                    {
                        SetObjActive(_jiaziSlider.gameObject.transform.parent.gameObject,false);
                        PlayAnim("x1_c6");
                    }
                });
            }


            // The time within yanshi1 at which the callback below fires, 84/255 of the clip's
            // length.
            var length = GetAnimLength("yanshi1") * 84/255;

            
            
            m_Animation.AddClipEndCallback("x1_c1", () =>
            {
               PlayAnim("x1_c2");
            }).AddClipEndCallback("x1_c2", () =>
            {
                SetObjActive(_fangdajingSlider.gameObject.transform.parent.gameObject,true);
                _fangdajingSlider.value = 0;
                _fangdajingSlider.maxValue = GetAnimLength("x1_c3");
            }).AddClipEndCallback("x1_c4",() =>
            {
                SetObjActive(_jiaziSlider.gameObject.transform.parent.gameObject,true);
                // The maximum must be raised before the value is set, because Slider clamps the
                // value to the current range and 100 would otherwise be cut down.
                _jiaziSlider.maxValue = 100;
                _jiaziSlider.value = 100;
            }).AddClipEndCallback("x1_c6",() =>
            {
                SetObjActive(refreshBtn.gameObject,true);
                bneedShow = true;
                Invoke("showResult", 3f);
            }).AddClipCallback("yanshi1",length,()=>
            {
                // Three seconds after yanshi1 passes that point, Animation1Continue restarts it
                // slightly later, at 85/255 of its length.
                Invoke("Animation1Continue",3f);
            });
        }

        #region concept

        protected override void ClickApp()
        {
            base.ClickApp();
            
            SwitchAppTxt(0);
            
            ResetAnim("x3_c1");
            
            isInApp = true;
            SetRigthButton(false);
        }

        /// <summary>
        /// Closes the result panel, re-enters app mode and shows start buttons only for sequences
        /// whose flags are false. Because showResult clears all flags, after the panel has opened
        /// all three buttons return.
        /// </summary>
        public void repeatApp()
        {
            CloseUIView(UIPanelName.ShowPanel);
            ClickApp();
            SetObjActive(_xiangzi3Btn.gameObject,!bX3Ok);
            SetObjActive(_xiangzi1Btn.gameObject,!bX1Ok);
            SetObjActive(_xiangzi2Btn.gameObject,!bX2Ok);
        }
        
        private void setAppUiController()
        {
            
        }

        protected override void ClickConcept()
        {
            base.ClickConcept();
            SetRigthButton(true);
            bX1Ok = false;
            bX2Ok = false;
            bX3Ok = false;
        }

        protected override void OnDestroy()
        {
            RemoveAnimAllEvent();
        }

        /// <summary>
        /// Leaves app mode, clears the sequence flags and starts the yindao clip.
        /// </summary>
        protected override void ClickIntroduce()
        {
            base.ClickIntroduce();
            SetRigthButton(true);
            isInApp = false;
            bX1Ok = false;
            bX2Ok = false;
            bX3Ok = false;
            PlayAnim("yindao");
        }

        protected override void OpenAnimEnd()
        {
            PlayAnim("yindao");
        }

        private void setConceptUIController()
        {
            
        }

        bool isInApp = false;
        bool bneedShow = false;
        void setAnimationEnd(string aniName)
        {
            var animation = PlayAnim(aniName, 0f);
            SetAnimTime(aniName,-1);
            animation.Sample();
        }
        /// <summary>
        /// In app state, ClickApp runs after SetRigthButton(true) and hides the right button again.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            base.ClickBtnRight(btnState,progress);
            bX1Ok = false;
            bX2Ok = false;bX3Ok = false;
            isInApp = false;
            SetRigthButton(true);

            if (btnState == BtnState.App)
            {
                isInApp = true;
                ClickApp();
            }
        }

        /// <summary>
        /// Stops every clip, then jumps yanshi1 to 85/255 of its length and samples it so the pose
        /// shows at once.
        /// </summary>
        protected void Animation1Continue()
        {
            StopAllAnim();
            var animation = PlayAnim("yanshi1");
            var length = GetAnimLength("yanshi1") * 85/255;
            SetAnimTime("yanshi1",length);
            animation.Sample();
        }
        
        /// <summary>
        /// isInApp is cleared before the base call. Unlike ClickBtnRight, the app state only sets
        /// isInApp and hides the right button, without calling ClickApp.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState,int progress)
        {
            isInApp = false;
            base.ClickBtnLeft(btnState,progress);
            bX1Ok = false;
            bX2Ok = false;bX3Ok = false;
            SetRigthButton(true);

            if (btnState == BtnState.App)
            {
                isInApp = true;
                SetRigthButton(false);
            }
        }

        #endregion
        string currentAniName = "";
    }
}
