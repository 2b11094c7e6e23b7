/*
 * Runs one interactive sequence in which clicks on three buttons and drags on one arc slider move
 * through the animation clips caozuo1 to caozuo7, with each clip's end callback showing the next
 * control. The dijia button has to be pressed three times before caozuo7 plays and the liquid
 * object's color fade restarts. In Concept mode, progress 4 on either arrow button starts a
 * demonstration chain: yanshi3_1 calls showError, and a two-second pause showing errorObj comes
 * before each of yanshi3_2, yanshi3_3 and yanshi3_4. isLastMusic is set only at the final step and
 * cleared by the mode switches, so showPanel opens ShowPanel only after that step.
 */
using UnityEngine;
using UnityEngine.UI;
using DRASALOR.Core;

namespace DRASALOR.App.Character
{
    public class LiquidDrugsAccess : CharacterCurrencyController
    {
        [Foldout("错误提示", true)]
        public GameObject errorObj;
        [Foldout("石灰水点击按钮", true)]
        public Button shihuishuiBtn;
        [Foldout("倒水滑动条", true)]
        public ArcSlider daoSlider;
        [Foldout("酚酞点击按钮", true)]
        public Button fentaiBtn;
        [Foldout("滴加点击按钮", true)]
        public Button dijiaBtn;
        [Foldout("液体试管", true)]
        public FadeColor2 yetiObj;
        public GameObject step1xijieFrame;

        /// <summary>
        /// Counts presses of dijiaBtn in the current pass; it goes back to 0 each time caozuo5
        /// ends, so every pass needs three fresh presses.
        /// </summary>
        int dijiacount = 0;
        /// <summary>
        /// Set when the third dijia press starts caozuo7; showPanel reads it and clears it, and
        /// ClickApp, ClickConcept and ClickBtnLeft clear it too.
        /// </summary>
        bool isLastMusic = false;



        protected override void OnStart()
        {
            base.OnStart();
            // Puts yanshi1 at time 0 before every clip is reset, so the introduction starts from
            // its first frame.
            SetAnimTime("yanshi1", 0f);

            ResetAllAnim();

            if (shihuishuiBtn)
            {
                // Hides the button as soon as it is clicked, so caozuo1 can't be started twice;
                // the slider shows up only when caozuo1 ends.
                shihuishuiBtn.onClick.AddListener(() =>
                {
                    SetObjActive(shihuishuiBtn.gameObject, false);
                    PlayAnim("caozuo1", 0.5f);
                });
            }
            if (fentaiBtn)
            {
                fentaiBtn.onClick.AddListener(() =>
                {
                    SetObjActive(fentaiBtn.gameObject, false);
                    PlayAnim("caozuo5", 0.5f);
                });
            }
            if (dijiaBtn)
            {
                dijiaBtn.onClick.AddListener(() =>
                {
                    // Each press replays caozuo6. Presses one and two do nothing more, and the
                    // third also ends this step.
                    PlayAnim("caozuo6", 0.2f);
                    dijiacount++;
                    if(dijiacount == 3)
                    {
                        // If caozuo6 is still running from this same press, it is moved to time -1
                        // and sampled so its pose is applied before caozuo7 starts.
                        if (IsPlaying("caozuo6"))
                        {
                            SetAnimTime("caozuo6", -1).Sample();
                        }
                        SetObjActive(dijiaBtn.gameObject, false);
                        SwitchAppTxt(3);
                        isLastMusic = true;
                        PlayAnim("caozuo7", 0.5f);
                        // Restarts the liquid's color fade 0.5 s later, the same value that is
                        // passed to PlayAnim for caozuo7.
                        Invoke("ChangeColor", 0.5f);
                    }
                });
            }

            if (daoSlider)
            {
                daoSlider.onValueChanged.AddListener(value =>
                {
                    // Scrubs caozuo2 from the slider value instead of letting it play. Time is (1
                    // - value) * length, so value 1 gives time 0, and value 0.25 on a 4 s clip
                    // gives 3 s.
                    Animation a = PlayAnim("caozuo2", 0);
                    var alen = GetAnimLength("caozuo2");
                    SetAnimTime("caozuo2", (1 - value) * alen);
                    a.Sample();
                    // Counts as poured at 0.01 or below. It hides the slider's parent, plays
                    // caozuo3 and switches the text to step 2.
                    if(value <= 0.01)
                    {
                        SetObjActive(daoSlider.GameObject.transform.parent.gameObject, false);
                        PlayAnim("caozuo3",0.5f);
                        SwitchAppTxt(2);
                    }
                });
            }


            m_Animation.AddClipEndCallback("caozuo1", () =>
            {
                // Resets the slider to angle 150 and progress 1 before showing it, so dragging
                // always starts at the beginning of caozuo2.
                daoSlider.initAngle = 150;
                daoSlider.Progress = 1;
                SwitchAppTxt(1);
                SetObjActive(daoSlider.GameObject.transform.parent.gameObject, true);
            });
            // caozuo3 runs straight into caozuo4, and only when caozuo4 ends does the fentai
            // button appear.
            m_Animation.AddClipEndCallback("caozuo3", () =>
            {
                PlayAnim("caozuo4", 0.5f);
            });
            m_Animation.AddClipEndCallback("caozuo4", () =>
            {
                SetObjActive(fentaiBtn.gameObject, true);
            });
            m_Animation.AddClipEndCallback("caozuo5", () =>
            {
                // Shows the dijia button and resets the press counter, so the three-press count
                // starts fresh.
                SetObjActive(dijiaBtn.gameObject, true);
                dijiacount = 0;
            });
            m_Animation.AddClipEndCallback("caozuo7", () =>
            {
              
            });
            // Each step of the error chain shows errorObj when its clip ends, then starts the next
            // step two seconds later, which hides errorObj again.
            m_Animation.AddClipEndCallback("yanshi3_2", () =>
            {
                SetObjActive(errorObj, true);
                Invoke("doYanshi3_3", 2);
            });
            m_Animation.AddClipEndCallback("yanshi3_3", () =>
            {
                SetObjActive(errorObj, true);
                Invoke("doYanshi3_4", 2);
            });
            m_Animation.AddClipEndCallback("yanshi1", () =>
            {
                SetObjActive(step1xijieFrame, false);
                OpenUIView(UIPanelName.TagPanel);
            });

        }

        /// <summary>
        /// Opens ShowPanel only if the third dijia press has set the flag. The flag is cleared in
        /// every case, so a second call opens nothing.
        /// </summary>
        public void showPanel(string audioName)
        {
            if (isLastMusic)
            {
                OpenUIView(UIPanelName.ShowPanel);
            }
            isLastMusic = false;
            
        }

        /// <summary>
        /// Called by Invoke from the dijia listener; restarts the color fade on the liquid object.
        /// </summary>
        void ChangeColor()
        {
            yetiObj.reStart();
        }

        /// <summary>
        /// Closes both panels before restarting App mode, so neither stays on top of the new pass.
        /// </summary>
        public void repeatApp()
        {
            CloseUIView(UIPanelName.ShowPanel);
            CloseUIView(UIPanelName.TagPanel);
            ClickApp();
        }

        protected override void ClickApp()
        {
            // Clears the completion flag before the base switch, so a showPanel call during the
            // new pass can't open the result panel.
            isLastMusic = false;
            base.ClickApp();
            yetiObj.resetColor();
        }

        protected override void ClickConcept()
        {
            isLastMusic = false;
            base.ClickConcept();
            yetiObj.resetColor();
        }

        protected override void OnDestroy()
        {
            RemoveAnimAllEvent();
        }
        protected override void ClickIntroduce()
        {
            base.ClickIntroduce();

            CloseUIView(UIPanelName.TagPanel);

            yetiObj.resetColor();
        }

        protected override void OpenAnimEnd()
        {
        }
        void setAppUIController()
        {
        }
        void showResult()
        {
            OpenUIView(UIPanelName.ShowPanel);
        }
        /// <summary>
        /// Toggles errorObj. If it is hidden, it is shown and yanshi3_2 starts two seconds later;
        /// if it is already shown, it is only hidden.
        /// </summary>
        void showError()
        {
            PlayAniBeginAndEndCallBackDelete(true);
            if (!errorObj.activeInHierarchy)
            {
                SetObjActive(errorObj, true);
                Invoke("doYanshi3_2", 2);
            }
            else
            {
                SetObjActive(errorObj, false);
            }

        }

        void doYanshi3_2()
        {
            PlayAnim("yanshi3_2", 0.5f);
            SetObjActive(errorObj, false);
        }

        void doYanshi3_3()
        {
            PlayAnim("yanshi3_3", 0.5f);
            SetObjActive(errorObj, false);
        }

        void doYanshi3_4()
        {
            PlayAnim("yanshi3_4", 0.5f);
            SetObjActive(errorObj, false);
        }

        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            // The base call comes first, then the color is reset for every state and progress.
            base.ClickBtnRight(btnState, progress);

            yetiObj.resetColor();


            if (btnState == BtnState.Concept)
            {
                switch (progress)
                {
                    // Concept progress 1 closes the TagPanel that the end of yanshi1 opened.
                    case 1:
                        {
                            CloseUIView(UIPanelName.TagPanel);
                            break;
                        }
                    case 4:
                        {
                            // Plays yanshi3_1 with the arguments 0 and 30, with showError as its
                            // callback, which begins the error chain.
                            PlayAniBeginAndEndCallBack("yanshi3_1", 0, 30, showError);
                            break;
                        }
                }
            }


        }

        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            // Unlike ClickBtnRight, this handles only Concept progress 4, and it also clears the
            // completion flag.
            isLastMusic = false;
            base.ClickBtnLeft(btnState, progress);

            yetiObj.resetColor();
            if (btnState == BtnState.Concept)
            {
                if(progress == 4)
                {
                   
                    PlayAniBeginAndEndCallBack("yanshi3_1", 0, 30, showError);
                }
            }
        }
    }
}
