/*
 * Runs an angle lesson. In Concept mode the left and right buttons step through anim1 to anim7. In
 * App mode two arc sliders each scrub one clip, "up" or "down", and Check adds the rotations of t1
 * and t2 into ∠AOB. The SwitchTag calls get -1 from InitCharacter and at each concept step, and 1
 * only on the step that lands on anim4. Both sliders share Up, which opens a tip when released at
 * 180° or 360°.
 */
using DG.Tweening;

using DRASALOR.Core;


using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class KnowAngleController : MathCharacterBase
    {
        [Foldout("对象", true)]
        public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject anim6;
        public GameObject anim7;
        public GameObject app;

        /// <summary>
        /// UI is hidden by InitCharacter and becomes visible only after the App show tween
        /// completes.
        /// </summary>
        [Foldout("App", true)]
        public GameObject UI;

        public ArcSlider s1;
        public ArcSlider s2;
        public TextMesh txt;

        /// <summary>
        /// t1 and t2 are the two rotations that Check sums, each z angle clamped to 0..180 first.
        /// </summary>
        public Transform t1;
        public Transform t2;

        /// <summary>
        /// Backward step: progress p goes from anim(p+3) to anim(p+2). Progress 5 instead resets
        /// the scene and shows anim7 alone.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce: ClickIntroduce(); break;
                case BtnState.Concept:
                    // Each backward step first passes -1. Progress 2, which lands on anim4, then
                    // overrides this with 1.
                    SwitchTagBack(-1);

                    switch (progress)
                    {
                        case 0:
                            {
                                CommonProgress(anim3, anim2, true);
                                break;
                            }
                        case 1:
                            {
                                CommonProgress(anim4, anim3, true);
                                break;
                            }
                        case 2:
                            {
                                SwitchTagBack(1);
                                CommonProgress(anim5, anim4, true);
                                break;
                            }
                        case 3:
                            {
                                CommonProgress(anim6, anim5, true);
                                break;
                            }
                        case 4:
                            {
                                CommonProgress(anim7, anim6, true);
                                break;
                            }
                        case 5:
                            {
                                InitCharacter();

                                SetObjActive(anim7, true);
                                DOShowCharacter(1f, 0.5f, true);
                                break;
                            }
                    }

                    break;
            }
        }

        /// <summary>
        /// Forward step: progress p goes from anim(p+1) to anim(p+2), so progress 5 ends on anim7.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    SwitchTagSeq(-1);

                    switch (progress)
                    {
                        case 0:
                            {
                                CommonProgress(anim1, anim2, true);
                                break;
                            }
                        case 1:
                            {
                                CommonProgress(anim2, anim3, true);
                                break;
                            }
                        case 2:
                            {
                                // Forward into anim4 is the one forward step given 1, matching the
                                // backward step into anim4.
                                SwitchTagSeq(1);
                                CommonProgress(anim3, anim4, true);
                                break;
                            }
                        case 3:
                            {
                                CommonProgress(anim4, anim5, true); 
                                break;
                            }
                        case 4:
                            {
                                CommonProgress(anim5, anim6, true);
                                break;
                            }
                        case 5:
                            {
                                CommonProgress(anim6, anim7, true);
                                break;
                            }
                    }

                    break;
                case BtnState.App: ClickApp(); break;
            }
        }

        /// <summary>
        /// Also hides UI and passes -1 to SwitchTagSeq. Only TipPanel is closed here.
        /// </summary>
        public override void InitCharacter()
        { 
            DOKill(m_Character, false);

            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(anim7, false);
            SetObjActive(UI, false);
            SetObjActive(app, false);

            SwitchTagSeq(-1);

            //UI
            CloseUIViews(UIPanelName.TipPanel);

             
        }

        protected override void ClickIntroduce()
        {
            InitCharacter(); SetObjActive(anim1, true); DOShowCharacter(1f, 0.5f, false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2, true);
            DOShowCharacter(1f, 0.5f, false);
        }

        protected override void ClickApp()
        { 
            InitCharacter();

            SetObjActive(app, true);
            if(s1)
                s1.Init();
            if (s2)
                s2.Init();
            if (txt)
                txt.text = "∠AOB=0°";
            StopAllAnim(); 
            ResetAnim("up");
            ResetAnim("down");
            // If DOShowCharacter returns null, UI stays hidden.
            DOShowCharacter(1f, 0.5f, false)?.OnComplete(() => { SetObjActive(UI, true);    });
        }

        protected override void OpenAnimEnd() { OpenUIView(UIPanelName.TagPanel); }

        protected override void OnStart()
        {  
            if (app) m_Animation = app.GetComponent<Animation>();

            // Both sliders report to the same Up, so releasing either one tests the combined
            // angle.
            if (s2)
            {
                s2.onValueChanged.AddListener(S2);
                s2.onPointerUp.AddListener(Up);
            }

            if (s1)
            {
                s1.onValueChanged.AddListener(S1);
                s1.onPointerUp.AddListener(Up);
            }

            // Both clips are put on layer 1 once, before any slider callback plays them.
            SetAnimLayer("up", 1);
            SetAnimLayer("down", 1);  
            SetObjActive(UI, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(anim7, false);
            SetObjActive(app, false);
        }

        /// <summary>
        /// s1 runs "up" in reverse, so f = 0.2 sets normalized time 0.8. s2 passes f straight to
        /// "down".
        /// </summary>
        private void S1(float f)
        {
            PlayAnim("up"); SetAnimNormalizedTime("up", 1 - f);
            Check();
        }

        private void S2(float f)
        {
            PlayAnim("down"); SetAnimNormalizedTime("down", f);
            Check();
        }

        /// <summary>
        /// Sums the two clamped z angles and rounds, e.g. 90.4 and 89.8 give 180. A z past 180,
        /// such as 270, counts as 180. If t1 or t2 is unassigned, the result stays 0 and the label
        /// reads 0°.
        /// </summary>
        private int Check()
        {
            int result = 0;
            if (t1 && t2)
            {
                var y1 = Mathf.Clamp(t1.localEulerAngles.z, 0, 180);
                var y2 = Mathf.Clamp(t2.localEulerAngles.z, 0, 180);
                result = Mathf.RoundToInt(y2 + y1);
            }
            if(txt)
                txt.text = $"∠AOB={result}°";
            return result;
        }

        /// <summary>
        /// Only exact sums open a tip: 360 opens tip 1 and 180 opens tip 0. Any other angle opens
        /// nothing. Reaching 360 needs a raw sum of at least 359.5, so both clamped angles must be
        /// close to 180.
        /// </summary>
        private void Up()
        {
            var angle = Check();

            if(angle == 360)
            {
                OpenUIView(UIPanelName.TipPanel, 1);
            }
            else if (angle == 180)
            {
                OpenUIView(UIPanelName.TipPanel, 0);
            }

        } 
    }
}
