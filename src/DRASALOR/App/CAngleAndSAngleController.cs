/*
 * Runs a two-mode lesson scene. In Concept mode the left and right buttons swap between the step
 * objects anim1 to anim5, and the progress index passed in chooses which pair is swapped. In App
 * mode a circular slider scrubs the "app" clip, and Check turns the z rotation of t1 into two
 * labels that add up to 360°. InitCharacter is the shared reset that each entry method calls
 * first, and OnStart attaches the slider callbacks once.
 */
using DG.Tweening;

using DRASALOR.Core;


using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class CAngleAndSAngleController : MathCharacterBase
    {
        [Foldout("对象", true)]
        public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject app;

        [Foldout("App", true)]
        public CircleSlider s;

        public TextMesh txt1;
        public TextMesh txt2;

        /// <summary>
        /// Its local z angle, rounded, is the value Check reports and Up tests.
        /// </summary>
        public Transform t1;

        /// <summary>
        /// Backward step: progress p goes from anim(p+3) to anim(p+2), so progress 0 returns from
        /// anim3 to anim2. Progress 3 instead runs the full reset and shows anim5 alone.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce: ClickIntroduce(); break;
                case BtnState.Concept:

                    switch (progress)
                    {
                        case 0:
                            {
                                CommonProgress(anim3, anim2, true);
                                break;
                            }
                        case 1:
                            {
                                // ShadowPlane is off only while anim4 is showing, whichever
                                // direction the step came from. InitCharacter turns it back on,
                                // which suits the progress 3 case.
                                SetObjActive(ShadowPlane, true);
                                CommonProgress(anim4, anim3, true);
                                break;
                            }
                        case 2:
                            {
                                SetObjActive(ShadowPlane, false);
                                CommonProgress(anim5, anim4, true);
                                break;
                            }
                        case 3:
                            {
                                InitCharacter(); SetObjActive(anim5, true); DOShowCharacter(1f, 0.5f, true);
                                break;
                            }
                    }

                    break;
            }
        }

        /// <summary>
        /// Forward step: progress p goes from anim(p+1) to anim(p+2), so progress 3 ends on anim5.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:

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
                                SetObjActive(ShadowPlane, false);
                                CommonProgress(anim3, anim4, true);
                                break;
                            }
                        case 3:
                            {
                                SetObjActive(ShadowPlane, true);
                                CommonProgress(anim4, anim5, true);
                                break;
                            }
                    }

                    break;
                case BtnState.App: ClickApp(); break;
            }
        }

        public override void InitCharacter()
        {
            DOKill(m_Character, false);
            SetObjActive(ShadowPlane, true);

            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(app, false);

            //UI
            CloseUIViews(UIPanelName.OperatePanel, UIPanelName.TipPanel);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter(); SetObjActive(anim1, true); DOShowCharacter(1f, 0.5f, false);
        }
        protected override void ClickConcept()
        {
            InitCharacter(); SetObjActive(anim2, true); DOShowCharacter(1f, 0.5f, false);
        }
        /// <summary>
        /// Resets the labels to 0° and 360°, calls s.Init and rewinds the "app" clip to time 0
        /// before showing app. OperatePanel opens only when the show tween completes, and not at
        /// all if DOShowCharacter returns null.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            if (s) s.Init();
            if (txt1) txt1.text = "0°";
            if (txt2) txt2.text = "360°";

            SetObjActive(app, true);
            PlayAnim("app");
            SetAnimNormalizedTime("app", 0);

            DOShowCharacter(1f, 0.5f, false)?.OnComplete(() => { OpenUIView(UIPanelName.OperatePanel); });
        }

        protected override void OnStart()
        {
            if (app) m_Animation = app.GetComponent<Animation>();

            if (s)
            {
                // Added here once rather than in ClickApp, so re-entering App mode does not stack
                // duplicate callbacks.
                s.onValueChanged.AddListener(S);
                s.onPointerUp.AddListener(Up);
            }

            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(app, false);
        }

        /// <summary>
        /// The slider value is inverted: f = 0 puts the clip at its end, f = 1 at its start, and f
        /// = 0.25 gives time 0.75.
        /// </summary>
        private void S(float f)
        {
            PlayAnim("app");
            SetAnimNormalizedTime("app", 1 - f);
            Check();
        }

        /// <summary>
        /// Example: a z of 29.6 rounds to 30, so txt1 shows 30° and txt2 shows 330°. The clamp
        /// keeps min within 0 to 360.
        /// </summary>
        private int Check()
        {
            var min = Mathf.RoundToInt(Mathf.Clamp(t1.localEulerAngles.z, 0, 360));
            if (txt1) txt1.text = min + "°";
            if (txt2) txt2.text = (360 - min) + "°";
            return min;
        }

        /// <summary>
        /// Called on slider release. The rounded angle must hit a listed value exactly: 30 or 330
        /// opens tip 0, and 120 or 240 opens tip 1. Each pair is one angle read from either side of
        /// the 360° split. Any other angle opens nothing.
        /// </summary>
        private void Up()
        {
            var int0 = Check();

            if (int0 == 30 || int0 == 330)
            {
                OpenUIView(UIPanelName.TipPanel, 0);
            }
            else if (int0 == 120 || int0 == 240)
            {
                OpenUIView(UIPanelName.TipPanel, 1);
            }
        }
    }
}
