/*
 * Steps through eight scene objects, anim1 to anim8, with the left and right buttons. In App mode
 * a slider scrubs the "app" clip and picks a tip when released. Each concept step hides one object
 * and shows its neighbour directly, then replays the show tween. InitCharacter is the common reset
 * run by each Click entry method. OnStart hooks the slider's value and pointer-up events once and
 * hides every object except anim1.
 */
using DG.Tweening;

using DRASALOR.Core;


using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class CCTSuperficialAreaController : MathCharacterBase
    {
        [Foldout("对象", true)]
        public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject anim6;
        public GameObject anim7;
        public GameObject anim8;
        public GameObject app;

        /// <summary>
        /// Its value is used directly as normalized clip time and compared with 0 and 1 on release,
        /// so the code relies on the slider's 0 to 1 range.
        /// </summary>
        public Slider s;

        /// <summary>
        /// Backward step: at progress p it hides anim(p+3) and shows anim(p+2), so progress 0 goes
        /// from anim3 back to anim2.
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
                                SetObjActive(anim6, false);
                                SetObjActive(anim5, true);     DOShowCharacter(1f, 0.5f, true);
                                break;
                            }
                        case 4:
                            {
                                SetObjActive(anim7, false);
                                SetObjActive(anim6, true);     DOShowCharacter(1f, 0.5f, true);
                                break;
                            }
                        case 5:
                            {
                                SetObjActive(anim8, false);
                                SetObjActive(anim7, true);     DOShowCharacter(1f, 0.5f, true);
                                break;
                            }
                        case 6:
                            {
                                // Progress 6 does not swap a pair: it clears the whole scene and
                                // shows only anim8.
                                InitCharacter();
                                SetObjActive(anim8, true);     DOShowCharacter(1f, 0.5f, true);
                                break;
                            }
                    }

                    break;
            }
        }

        /// <summary>
        /// Forward step: at progress p it hides anim(p+1) and shows anim(p+2), so progress 0 moves
        /// anim1 to anim2 and progress 6 ends on anim8.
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
                        case 4:
                            {
                                SetObjActive(anim5, false);
                                SetObjActive(anim6, true);      DOShowCharacter(1f, 0.5f, true);
                                break;
                            }
                        case 5:
                            {
                                SetObjActive(anim6, false);
                                SetObjActive(anim7, true);      DOShowCharacter(1f, 0.5f, true);
                                break;
                            }
                        case 6:
                            {
                                SetObjActive(anim7, false);
                                SetObjActive(anim8, true);      DOShowCharacter(1f, 0.5f, true);
                                break;
                            }
                    }

                    break;
                case BtnState.App: ClickApp(); break;
            }
        }

        /// <summary>
        /// Stops tweens on m_Character, hides all eight step objects and app, and closes
        /// OperatePanel and TipPanel, so the caller can then show just one view.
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
            SetObjActive(anim8, false);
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
            // Rewinds explicitly because setting s.value to 0 raises onValueChanged only if the
            // value actually changed. That call also happens before app is made active.
            PlayAnim("app"); SetAnimNormalizedTime("app", 0f);
            // OperatePanel opens only after the show tween completes, and not if DOShowCharacter
            // returns null.
            DOShowCharacter(1f, 0.5f, false)?.OnComplete(() => { OpenUIView(UIPanelName.OperatePanel); });
        }

        protected override void OnStart()
        {
            if (app) m_Animation = app.GetComponent<Animation>();

            if (s)
            {
                // The slider value goes straight through as normalized time, so 0.3 puts the "app"
                // clip 30% of the way in.
                s.onValueChanged.AddListener(f =>
                {
                    PlayAnim("app"); SetAnimNormalizedTime("app", f);
                });

                var ut = UIEventTrigger.Get(s.transform);
                // On release the value picks a tip: at or below 0 gives tip 0, at or above 1 gives
                // tip 1, and anything between, say 0.4, gives tip 2. Dragging alone never opens a
                // tip.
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

            // anim1 is not hidden here, so it is the view left showing at start.
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(anim7, false);
            SetObjActive(anim8, false);
            SetObjActive(app, false);

        }
    }
}
