/*
 * Steps through five scene objects, anim1 to anim5, with the left and right buttons. In App mode a
 * slider scrubs the "app" clip and chooses a tip on release. Concept steps hide one object, show
 * the next, and replay the show tween. InitCharacter clears everything before each Click entry
 * method, and OnStart wires the slider once.
 */
using DG.Tweening;

using DRASALOR.Core;


using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class CCTVolumeController : MathCharacterBase
    {
        [Foldout("对象", true)]
        public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject app;

        /// <summary>
        /// Read as a 0 to 1 value: it is passed straight to the clip as normalized time and tested
        /// against 0 and 1 on release.
        /// </summary>
        public Slider s;

        /// <summary>
        /// Backward step: progress p hides anim(p+3) and shows anim(p+2), e.g. progress 2 goes from
        /// anim5 back to anim4.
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
                                SetObjActive(anim3, false);
                                SetObjActive(anim2, true);    DOShowCharacter(1f, 0.5f, true);
                                break;
                            }
                        case 1:
                            {
                                SetObjActive(anim4, false);
                                SetObjActive(anim3, true);     DOShowCharacter(1f, 0.5f, true);
                                break;
                            }
                        case 2:
                            {
                                SetObjActive(anim5, false);
                                SetObjActive(anim4, true);     DOShowCharacter(1f, 0.5f, true);
                                break;
                            }
                        case 3:
                            {
                                // Progress 3 resets the scene and shows anim5 alone instead of
                                // swapping a pair.
                                InitCharacter();
                                SetObjActive(anim5, true);     DOShowCharacter(1f, 0.5f, true);
                                break;
                            }
                    }

                    break;
            }
        }

        /// <summary>
        /// Forward step: progress p hides anim(p+1) and shows anim(p+2), ending on anim5 at
        /// progress 3.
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
                                SetObjActive(anim1, false);
                                SetObjActive(anim2, true);      DOShowCharacter(1f, 0.5f, true);
                                break;
                            }
                        case 1:
                            {
                                SetObjActive(anim2, false);
                                SetObjActive(anim3, true);      DOShowCharacter(1f, 0.5f, true);
                                break;
                            }
                        case 2:
                            {
                                SetObjActive(anim3, false);
                                SetObjActive(anim4, true);      DOShowCharacter(1f, 0.5f, true);
                                break;
                            }
                        case 3:
                            {
                                SetObjActive(anim4, false);
                                SetObjActive(anim5, true);      DOShowCharacter(1f, 0.5f, true);
                                break;
                            }
                    }

                    break;
                case BtnState.App: ClickApp(); break;
            }
        }

        /// <summary>
        /// Stops tweens on m_Character, hides the five step objects and app, and closes
        /// OperatePanel and TipPanel.
        /// </summary>
        public override void InitCharacter()
        { 
            DOKill(m_Character, false);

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
        protected override void ClickApp()
        {
            InitCharacter();
            if (s)
                s.value = 0;
            SetObjActive(app, true);
            // The explicit rewind is needed because the value listener does not fire when the
            // slider was already at 0. OperatePanel opens only once the show tween completes, and
            // never if DOShowCharacter returns null.
            PlayAnim("app"); SetAnimNormalizedTime("app", 0f);
            DOShowCharacter(1f, 0.5f, false)?.OnComplete(() => { OpenUIView(UIPanelName.OperatePanel); });
        }

        protected override void OnStart()
        {
            if (app) m_Animation = app.GetComponent<Animation>();

            if (s)
            {
                s.onValueChanged.AddListener(f =>
                {
                    PlayAnim("app"); SetAnimNormalizedTime("app", f);
                });

                var ut = UIEventTrigger.Get(s.transform);
                // Release handling: a value of 0 or less opens tip 0, 1 or more opens tip 1, and
                // any value between, e.g. 0.6, opens tip 2.
                ut.onPointerUp += e =>
                {
                    if (s.value <= 0)
                        OpenUIView(UIPanelName.TipPanel, 0);
                    else if (s.value >= 1)
                        OpenUIView(UIPanelName.TipPanel, 1);
                    else
                        OpenUIView(UIPanelName.TipPanel, 2);
                };
            }

            // anim1 stays as it is, making it the starting view.
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(app, false);

        }
    }
}
