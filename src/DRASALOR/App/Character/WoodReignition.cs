/*
 * Runs a multi-stage interactive sequence driven by one Animation component: buttons trigger
 * clips, and sliders scrub clips by setting each clip's time to the slider value. Clip-end
 * callbacks registered in OnStart reveal the next control, and slider completion handlers either
 * start the next clip or open the next slider, so control alternates between user input and
 * finished animations. Two counters are shared across handlers: shuaiCount counts how often a
 * shake slider reaches its end, and repeatCount limits how many times the later reinsertion loop
 * runs. bShowResult holds back the result panel until onAudioPlayEnd is called.
 */
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App.Character
{
    public class WoodReignition : CharacterCurrencyController
    {
        [Foldout("酒精灯点击按钮", true)]
        public Button _jiujingdengtn;
        [Foldout("火才盒点击按钮", true)]
        public Button _huocaihetn;
        [Foldout("重新插入按钮", true)]
        public Button _resreshBtn;
        [Foldout("酒精灯点燃滑动条", true)]
        public Slider _jiujingdengSlider;
        [Foldout("木条点燃滑动条", true)]
        public Slider _mutiaoSlider;
        [Foldout("木条熄灭滑动条", true)]
        public Slider _mutiaoximieSlider;
        [Foldout("木条从氧气瓶移除熄灭滑动条", true)]
        public Slider _mutiaoximieSlider2;
        [Foldout("集气瓶盖子滑动条", true)]
        public Slider _jiqipingSlider;
        [Foldout("木条复燃滑动条", true)]
        public Slider _mutiaofuranSlider;
        [Foldout("木条复燃滑动条2", true)]
        public Slider _mutiaofuranSlider2;
        [Foldout("木条火焰", true)]
        public GameObject _mutiaoFire;
        [Foldout("刷新重置按钮", true)]
        public Button _refreshBtn;
        [Foldout("木条烟", true)]
        public GameObject _mutiaoSmoke;

        /// <summary>
        /// Number of accepted _resreshBtn clicks. Clicks are accepted while the count is 0, 1 or 2,
        /// so the loop runs three times and the value 3 ends it.
        /// </summary>
        private int repeatCount = 0;
        /// <summary>
        /// Counts how many times the current shake slider reaches maxValue, and reaching 2
        /// completes that step. It is reset to 0 whenever a shake slider is opened.
        /// </summary>
        private int shuaiCount = 0;
        /// <summary>
        /// Set when the last loop finishes and consumed once by onAudioPlayEnd.
        /// </summary>
        private bool bShowResult = false;

        protected override void OnStart()
        {
            base.OnStart();

            // Each listener is wired only when its field is assigned, since a missing Unity object
            // tests false.
            if (_jiujingdengtn)
            {
                _jiujingdengtn.onClick.AddListener(() =>
                {
                    this.SetObjActive(_jiujingdengtn.gameObject, false);
                    this.PlayAnim("jjdmdown", 0.5f);
                });
            }

            if (_huocaihetn)
            {
                _huocaihetn.onClick.AddListener(() =>
                {
                    this.SetObjActive(_huocaihetn.gameObject, false);
                    this.PlayAnim("hcdianran", 0.5f);
                });
            }

            // Entry to the reinsertion loop. Once repeatCount exceeds 2, a click only reopens tip
            // 0. Otherwise the click resets shuaiCount, starts mtout2 (whose end opens the second
            // shake slider) and counts the run.
            if (_resreshBtn)
            {
                _resreshBtn.onClick.AddListener(() =>
                {
                    if (repeatCount > 2)
                    {
                        OpenUIView(UIPanelName.TipPanel, 0);
                        return;
                    }

                    SwitchAppTxt(4);
                    shuaiCount = 0;
                    PlayAnim("mtout2", 0.5f);
                    repeatCount++;
                    this.SetObjActive(_resreshBtn.gameObject, false);
                });
            }

            // Full restart from the finished state: clears the loop counter and reruns ClickApp
            // through repeatApp.
            if (_refreshBtn)
            {
                _refreshBtn.onClick.AddListener(() =>
                {
                    repeatCount = 0;
                    SetObjActive(_refreshBtn.gameObject, false);
                    repeatApp();
                });
            }

            if (_jiqipingSlider)
            {
                // Scrubs jjpgmove. At the end it opens the next slider with maxValue set to the
                // mtfuran clip length, so slider units match clip time.
                _jiqipingSlider.onValueChanged.AddListener((float value) =>
                {
                    var anim = PlayAnim("jjpgmove", 0);

                    SetAnimTime("jjpgmove", value);
                    anim.Sample();

                    if (value == _jiqipingSlider.maxValue)
                    {
                        SetObjActive(_jiqipingSlider.gameObject.transform.parent.gameObject, false);
                        SwitchAppTxt(3);
                        _mutiaofuranSlider.value = 0;
                        _mutiaofuranSlider.maxValue = GetAnimLength("mtfuran");
                        SetObjActive(_mutiaofuranSlider.gameObject.transform.parent.gameObject, true);
                    }
                });
            }

            //点燃操作
            if (_jiujingdengSlider)
            {
                // Every slider here uses the same scrub pattern: start the clip with 0 as the
                // second argument, set its time to the slider value, then Sample so the pose
                // updates while dragging. The completion test uses exact equality, which holds
                // because the slider clamps its value at maxValue.
                _jiujingdengSlider.onValueChanged.AddListener((float value) =>
                {
                    var anim = PlayAnim("jjddianran", 0);

                    SetAnimTime("jjddianran", value);
                    anim.Sample();

                    if (value == _jiujingdengSlider.maxValue)
                    {
                        SetObjActive(_jiujingdengSlider.gameObject.transform.parent.gameObject, false);
                        PlayAnim("hchback", 0.5f);
                    }
                });
            }
            if (_mutiaoSlider)
            {
                _mutiaoSlider.onValueChanged.AddListener((float value) =>
                {
                    var anim = PlayAnim("mtdianran", 0);

                    SetAnimTime("mtdianran", value);
                    anim.Sample();

                    if (value == _mutiaoSlider.maxValue)
                    {
                        SetObjActive(_mutiaoSlider.gameObject.transform.parent.gameObject, false);
                        PlayAnim("mtximie1", 0.5f);
                    }
                });
            }


            //木条熄灭
            if (_mutiaoximieSlider)
            {
                // This step needs two hits on maxValue. onValueChanged fires only when the value
                // changes, so the user has to drag away from the end and back. Example: drag to
                // the end (count 1), back to the middle, then to the end again (count 2), and the
                // step completes.
                _mutiaoximieSlider.onValueChanged.AddListener((float value) =>
                {
                    var anim = PlayAnim("mtmie2", 0);

                    SetAnimTime("mtmie2", value);
                    anim.Sample();

                    if (value == _mutiaoximieSlider.maxValue)
                    {
                        shuaiCount++;
                    }

                    // This check runs on every value change, not only at the end; once it
                    // completes, the slider's parent is hidden so no further drags arrive.
                    if (shuaiCount == 2)
                    {
                        SetObjActive(_mutiaoFire, false);
                        SetObjActive(_mutiaoSmoke, true);
                        SetObjActive(_mutiaoximieSlider.gameObject.transform.parent.gameObject, false);
                        PlayAnim("jjpmove", 0.5f);
                        SwitchExtendTxt(2);
                    }
                });
            }
            if (_mutiaofuranSlider)
            {
                _mutiaofuranSlider.onValueChanged.AddListener((float value) =>
                {
                    var anim = PlayAnim("mtfuran", 0);

                    SetAnimTime("mtfuran", value);
                    anim.Sample();

                    if (value == _mutiaofuranSlider.maxValue)
                    {
                        SetObjActive(_mutiaofuranSlider.gameObject.transform.parent.gameObject, false);
                        SetObjActive(_resreshBtn.gameObject, true);
                    }
                });
            }
            // Same two-hit shake as _mutiaoximieSlider, sharing shuaiCount, which the mtout2
            // callback resets. Completion here starts mtmove instead of jjpmove and leaves the
            // extend text alone.
            if (_mutiaoximieSlider2)
            {
                _mutiaoximieSlider2.onValueChanged.AddListener((float value) =>
                {
                    var anim = PlayAnim("mtmie3", 0);

                    SetAnimTime("mtmie3", value);
                    anim.Sample();

                    if (value == _mutiaoximieSlider2.maxValue)
                    {
                        shuaiCount++;
                    }

                    if (shuaiCount == 2)
                    {
                        SetObjActive(_mutiaoFire, false);
                        SetObjActive(_mutiaoSmoke, true);
                        SetObjActive(_mutiaoximieSlider2.gameObject.transform.parent.gameObject, false);
                        PlayAnim("mtmove", 0.5f);
                    }
                });
            }
            if (_mutiaofuranSlider2)
            {
                _mutiaofuranSlider2.onValueChanged.AddListener((float value) =>
                {
                    var anim = PlayAnim("mtdown", 0);

                    SetAnimTime("mtdown", value);
                    anim.Sample();

                    // Loop decision. With repeatCount at 2 or less, the flame comes back and
                    // _resreshBtn is offered again. After the third accepted click (repeatCount
                    // 3), it shows tip 0 and text 5, sets bShowResult for onAudioPlayEnd, and
                    // swaps _resreshBtn for _refreshBtn.
                    if (value == _mutiaofuranSlider2.maxValue)
                    {
                        if (repeatCount <= 2)
                        {
                            SetObjActive(_mutiaoFire, true);
                            SetObjActive(_resreshBtn.gameObject, true);
                        }
                        else
                        {
                            OpenUIView(UIPanelName.TipPanel, 0);
                            SwitchAppTxt(5);
                            bShowResult = true;
                            SetObjActive(_refreshBtn.gameObject, true);
                            SetObjActive(_resreshBtn.gameObject, false);
                        }
                        SetObjActive(_mutiaofuranSlider2.gameObject.transform.parent.gameObject, false);
                    }
                });
            }

            // Clip-end chain in order: jjdout shows a button that starts jjdmdown, then hchout
            // shows a button that starts hcdianran, whose end opens a slider leading to hchback
            // and mtdianout. That opens the mtdianran slider, then mtximie1 opens the first shake
            // slider, and jjpmove opens the jjpgmove slider. The mtout2 and mtmove callbacks drive
            // the reinsertion loop.
            AnimationEx.AddClipEndCallback(m_Animation, "jjdout", () =>
            {
                SetObjActive(_jiujingdengtn.gameObject, true);
            }).AddClipEndCallback("jjdmdown", () =>
            {
                PlayAnim("hchout", 0.5f);
            }).AddClipEndCallback("hchout", () =>
            {
                SwitchAppTxt(1);
                SetObjActive(_huocaihetn.gameObject, true);
            }).AddClipEndCallback("mtdianout", () =>
            {
                SwitchAppTxt(2);
                _mutiaoSlider.value = 0;
                _mutiaoSlider.maxValue = GetAnimLength("mtdianran");
                SetObjActive(_mutiaoSlider.gameObject.transform.parent.gameObject, true);
            }).AddClipEndCallback("mtximie1",() =>
            {
                // shuaiCount is zeroed before the slider value is reset. Assigning value raises
                // onValueChanged when it changes, and the listener would otherwise see a stale
                // count of 2 and complete at once.
                shuaiCount = 0;
                _mutiaoximieSlider.value = 0;
                _mutiaoximieSlider.maxValue = GetAnimLength("mtmie2");
                SetObjActive(_mutiaoximieSlider.gameObject.transform.parent.gameObject, true);
            }).AddClipEndCallback("jjpmove", () =>
            {
                SetObjActive(_jiqipingSlider.gameObject.transform.parent.gameObject, true);
                _jiqipingSlider.value = 0;
                _jiqipingSlider.maxValue = GetAnimLength("jjpgmove");
            }).AddClipEndCallback("jjpgmove", () =>
            {
            }).AddClipEndCallback("hchback", () =>
            {
                PlayAnim("mtdianout",0.5f);
            }).AddClipEndCallback("hcdianran", () =>
            {
                _jiujingdengSlider.value = 0;
                _jiujingdengSlider.maxValue = GetAnimLength("jjddianran");
                SetObjActive(_jiujingdengSlider.gameObject.transform.parent.gameObject, true);
            }).AddClipEndCallback("mtout2",()=>
            {
                shuaiCount = 0;
                _mutiaoximieSlider2.value = 0;
                _mutiaoximieSlider2.maxValue = GetAnimLength("mtmie3");
                SetObjActive(_mutiaoximieSlider2.gameObject.transform.parent.gameObject, true);
            }).AddClipEndCallback("mtmove", () =>
            {
                _mutiaofuranSlider2.value = 0;
                _mutiaofuranSlider2.maxValue = GetAnimLength("mtdown");
                // Text 3 is shown only while further loops remain; on the final loop the
                // completion handler switches to text 5 instead.
                if (repeatCount <= 2)
                {
                    SwitchAppTxt(3);
                }
                SetObjActive(_mutiaofuranSlider2.gameObject.transform.parent.gameObject, true);
            });
        }

        /// <summary>
        /// audioName is ignored. The flag is cleared before showing, so the result panel opens only
        /// once per finished run.
        /// </summary>
        public void onAudioPlayEnd(string audioName)
        {
            if (bShowResult)
            {
                bShowResult = false;
                showResult();
            }
        }

        protected override void OpenAnimEnd()
        {
            PlayAnim("yindao", 0.5f);
        }
        


        private void showResult()
        {
            OpenUIView(UIPanelName.ShowPanel);
        }
       

        public void repeatApp()
        {
            CloseUIView(UIPanelName.ShowPanel);
            ClickApp();
            
        }
        /// <summary>
        /// Entering App mode resets the loop counter and starts jjdout, whose end reveals the first
        /// button. shuaiCount is not reset here, because the mtximie1 and mtout2 callbacks clear it
        /// before it is used.
        /// </summary>
        protected override void ClickApp()
        {
            base.ClickApp();
            SwitchAppTxt(0);
            repeatCount = 0;
            SetRigthButton(false);
            PlayAnim("jjdout", 0.5f);
        }
        protected override void ClickConcept()
        {
            base.ClickConcept();
        }
        protected override void ClickIntroduce()
        {
            base.ClickIntroduce();
        }
        protected override void ShowOrHiddenGameObject(GameObject[] hiddenObjects, GameObject[] aloneObjects = null)
        {
            base.ShowOrHiddenGameObject(hiddenObjects, aloneObjects);
        }
        protected override void OnAppButtonClick(AnimalInfo ani)
        {
            base.OnAppButtonClick(ani);
        }
        /// <summary>
        /// In App mode the right button is hidden, and at progress 0 jjdout is replayed to start
        /// the sequence again.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            base.ClickBtnRight(btnState, progress);
            if (btnState == BtnState.App)
            {
                SetRigthButton(false);
                switch (progress)
                {
                    case 0:
                        PlayAnim("jjdout", 0.5f);
                        break;

                }
            }
        }

        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            base.ClickBtnLeft(btnState, progress);
            if (btnState == BtnState.App)
            {
                SetRigthButton(false);
            }
        }
    }
}
