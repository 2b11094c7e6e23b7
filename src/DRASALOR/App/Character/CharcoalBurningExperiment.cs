/*
 * Drives a guided, step-by-step interactive sequence on one Animation component, where buttons
 * start clips and sliders scrub other clips frame by frame. Progress is chained through clip-end
 * callbacks registered in OnStart, so each finished clip reveals the next control: a click, a
 * scrub, a click, two clips in a row, a second scrub, then a timed final clip whose end opens the
 * result panel. Delayed steps use MonoBehaviour.Invoke by method name, and ClickApp, ClickConcept
 * and ClickIntroduce each call CancelInvoke so a pending hideMsg or lastStep cannot fire into a
 * restarted sequence. ClickApp has to restore every control's starting visibility, because the
 * step handlers only hide and reveal controls going forward.
 */
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App.Character
{
    public class CharcoalBurningExperiment : CharacterCurrencyController
    {
        [Foldout("木炭按钮", true)]
        public Button _mutanBtn;
        [Foldout("酒精灯按钮", true)]
        public Button _jiujingdengBtn;
        [Foldout("灯泡按钮", true)]
        public Button _dengpaoBtn;
        [Foldout("灯泡提示", true)]
        public GameObject _dengpaoMsg;
        [Foldout("取木炭进度条", true)]
        public Slider _qumutanSlider;
        [Foldout("木炭进入氧气瓶进度条", true)]
        public Slider _mutanjinruSlider;
        [Foldout("表达式显示", true)]
        public GameObject _xijieBiaodashi;

        /// <summary>
        /// Registers every listener once. The order of the steps comes entirely from which control
        /// or callback each handler reveals next.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();

            //设置默认播放动画
            ResetAnim("yindao_r");

            // First step: the button hides itself so caozuo1 cannot be restarted, and the caozuo1
            // clip-end callback then reveals the first slider.
            _mutanBtn.onClick.AddListener(() =>
            {
                SetObjActive(_mutanBtn.gameObject, false);
                
                PlayAnim("caozuo1", 0.5f);
            });

            _jiujingdengBtn.onClick.AddListener(() =>
            {
                SetObjActive(_jiujingdengBtn.gameObject, false);
                PlayAnim("caozuo3", 0.5f);
            });

            // Shows the hint and schedules hideMsg by name after 4 seconds, so renaming hideMsg
            // breaks this with no compile error. Each click schedules another hide.
            _dengpaoBtn.onClick.AddListener(() =>
            {
                SetObjActive(_dengpaoMsg, true);
                Invoke("hideMsg", 4f);
            });

            // Scrubs caozuo2 with the slider. The clip is started with 0 as the second argument,
            // its time is set to the slider value, and it is sampled so the pose follows the drag.
            // The caozuo1 callback sets maxValue to the clip length, so slider units are clip
            // seconds.
            _qumutanSlider.onValueChanged.AddListener((float value) =>
            {
                var anim = PlayAnim("caozuo2", 0);

                SetAnimTime("caozuo2", value);
                anim.Sample();

                // Exact float comparison works because the slider clamps its value at maxValue, so
                // a full drag lands on it exactly. Hiding the slider's parent ends this step and
                // reveals the next button.
                if (value == _qumutanSlider.maxValue)
                {
                    SetObjActive(_qumutanSlider.gameObject.transform.parent.gameObject, false);
                    SwitchAppTxt(1);
                    SetObjActive(_jiujingdengBtn.gameObject, true);
                }
            }
           );

            _mutanjinruSlider.onValueChanged.AddListener((float value) =>
            {
                var anim = PlayAnim("caozuo5", 0);

                SetAnimTime("caozuo5", value);
                anim.Sample();

                // At the end the expression object is shown, and lastStep runs 7 seconds later
                // unless a mode switch calls CancelInvoke first.
                if (value == _mutanjinruSlider.maxValue)
                {
                    SetObjActive(_mutanjinruSlider.gameObject.transform.parent.gameObject, false);
                    SetObjActive(_xijieBiaodashi, true);
                    Invoke("lastStep", 7f);
                }
            }
          );
            // The clip-end callbacks chain the sequence: caozuo1 opens the first slider, caozuo3
            // leads into caozuo4, caozuo4 opens the second slider and tip 0, and caozuo6 (started
            // by lastStep) opens the result panel. Each slider gets value 0 before its new
            // maxValue, so the step starts at the clip's beginning.
            AnimationEx.AddClipEndCallback(m_Animation, "caozuo1", () =>
             {
                 _qumutanSlider.value = 0;
                 _qumutanSlider.maxValue = GetAnimLength("caozuo2");
                 SetObjActive(_qumutanSlider.gameObject.transform.parent.gameObject, true);
             }).AddClipEndCallback("caozuo3", () =>
              {
                  PlayAnim("caozuo4", 0.5f);
              }).AddClipEndCallback("caozuo4", () =>
              {
                  SwitchAppTxt(2);
                  _mutanjinruSlider.value = 0;
                  _mutanjinruSlider.maxValue = GetAnimLength("caozuo5");
                  SetObjActive(_mutanjinruSlider.gameObject.transform.parent.gameObject, true);
                  OpenUIView(UIPanelName.TipPanel, 0);
              })
                .AddClipEndCallback("caozuo6", () =>
                {
                    showResult();
                });
        }
        private void hideMsg()
        {
            SetObjActive(_dengpaoMsg, false);
        }

        /// <summary>
        /// Final timed step. CancelInvoke here also drops any hideMsg still pending from
        /// _dengpaoBtn clicks, so _dengpaoMsg keeps its current state.
        /// </summary>
        private void lastStep()
        {
            OpenUIView(UIPanelName.TipPanel, 1);
            PlayAnim("caozuo6", 0.5f);
            CancelInvoke();
        }
        private void showResult()
        {
            OpenUIView(UIPanelName.ShowPanel);
        }

        /// <summary>
        /// Public restart: closes the result panel and then runs the same reset as choosing App
        /// mode.
        /// </summary>
        public void repeatApp()
        {
            CloseUIView(UIPanelName.ShowPanel);
            ClickApp();

        }
        /// <summary>
        /// Restores the starting state of the interactive steps. Pending invokes are cancelled so a
        /// 7-second lastStep cannot fire after a restart, every later control is hidden, and only
        /// the first button is shown.
        /// </summary>
        protected override void ClickApp()
        {
            base.ClickApp();
            CancelInvoke();
            ResetAnim("yanshi1_r");
            SetObjActive(_xijieBiaodashi, false);
            SetObjActive(_dengpaoMsg, false);
            SetObjActive(_jiujingdengBtn.gameObject, false);
            SetObjActive(_qumutanSlider.gameObject.transform.parent.gameObject, false);
            SetObjActive(_mutanjinruSlider.gameObject.transform.parent.gameObject, false);
            SetObjActive(_mutanBtn.gameObject, true);
            SetRigthButton(false);
        }
        protected override void ClickConcept()
        {
            base.ClickConcept();
            CancelInvoke();
            setAnimationEnd("yindao");
            SetRigthButton(true);
        }

        protected override void ClickIntroduce()
        {
            base.ClickIntroduce();
            CancelInvoke();
            SetRigthButton(true);
        }
        /// <summary>
        /// Concept-mode paging: each progress index first snaps an earlier clip with
        /// setAnimationEnd and then blends into the next clip, so jumping ahead still starts from a
        /// sampled pose. In App mode it restarts the interactive sequence.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            SetRigthButton(true);
            base.ClickBtnRight(btnState, progress);
            if (btnState == BtnState.Concept)
            {
                switch (progress)
                {
                    case 0:
                        ResetAnim("yinshi1_r");
                        break;
                    case 1:
                        CancelInvoke();
                        setAnimationEnd("yanshi0");
                        PlayAnim("yanshi1", 0.5f);
                        break;
                    case 2:
                        setAnimationEnd("yanshi1");
                        PlayAnim("yanshi2", 0.5f);
                        break;
                    case 3:
                        setAnimationEnd("yanshi2");
                        PlayAnim("yanshi3", 0.5f);
                        break;
                    case 4:
                        setAnimationEnd("yanshi1");
                        PlayAnim("yanshi4", 0.5f);
                        break;
                }
            }
            if (btnState == BtnState.App)
            {
                SetRigthButton(false);
                ClickApp();
            }
        }

        /// <summary>
        /// Same as ClickBtnRight, except that progress 1 also resets to yinshi1_r before snapping
        /// and blending.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            SetRigthButton(true);
            base.ClickBtnLeft(btnState, progress);
            if (btnState == BtnState.Concept)
            {
                switch (progress)
                {
                    case 0:
                        ResetAnim("yinshi1_r");
                        break;
                    case 1:
                        ResetAnim("yinshi1_r");
                        setAnimationEnd("yanshi0");
                        PlayAnim("yanshi1", 0.5f);
                        break;
                    case 2:
                        setAnimationEnd("yanshi1");
                        PlayAnim("yanshi2", 0.5f);
                        break;
                    case 3:
                        setAnimationEnd("yanshi2");
                        PlayAnim("yanshi3", 0.5f);
                        break;
                    case 4:
                        setAnimationEnd("yanshi1");
                        PlayAnim("yanshi4", 0.5f);
                        break;
                }
            }
            if (btnState == BtnState.App)
            {
                SetRigthButton(false);
                ClickApp();
            }
        }

        /// <summary>
        /// While Concept0 reports a value between 6 and 8, this starts yanshi0. Without the
        /// IsPlaying check, any repeated report inside that window would restart the clip.
        /// </summary>
        public void onUIAudioPlayProgressChange(string audioName, float value)
        {
            if (audioName == "Concept0")
            {
                if(value> 6f && value < 8f&&!IsPlaying("yanshi0"))
                {
                    PlayAnim("yanshi0",0.2f);
                }
            }
        }
        
        /// <summary>
        /// Moves a clip straight to time -1 and samples it with no blend, so its pose is applied at
        /// once before the next clip is played.
        /// </summary>
        private void setAnimationEnd(string aniName)
        {
            var anim = PlayAnim(aniName, 0);

            SetAnimTime(aniName, -1);
            anim.Sample();
        }
    }

}
