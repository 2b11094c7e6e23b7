/*
 * Drives a triangle exterior-angle lesson, switching between intro, concept and app stages as the
 * base class reports button presses and progress. Each stage entry calls InitCharacter first,
 * which hides every stage object and closes the panels before one stage is shown. In the app
 * stage, five toggles each flip a private flag and a matching highlight. Check then compares the
 * five flags against three exact selections to choose a tip page and a helper object. Any click
 * stops the intro pulse through Kill, so text colour and scale settle before the new state is
 * shown.
 */
using HighlightPlus;

using DG.Tweening;
using DRASALOR.Core;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class TriangleExteriorAngleController : MathCharacterBase
    {
        /// <summary>
        /// Stage objects for the intro and concept steps; only one of anim1 to anim5 is meant to be
        /// visible at a time.
        /// </summary>
        [Foldout("对象", true)]
        public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject app;

        /// <summary>
        /// Toggles for the app stage; OnStart pairs each one with its highlight hN, its flag _TN
        /// and its cached label txtN.
        /// </summary>
        [Foldout("app", true)]
        public MIIIToggle toggle1;
        public MIIIToggle toggle2;
        public MIIIToggle toggle3;
        public MIIIToggle toggle4;
        public MIIIToggle toggle5;

        public HighlightEffect h1;
        public HighlightEffect h2;
        public HighlightEffect h3;
        public HighlightEffect h4;
        public HighlightEffect h5;

        /// <summary>
        /// Helper objects shown by Check; at most one of j4, j56 and j23 is active at once.
        /// </summary>
        public GameObject j4;
        public GameObject j56;
        public GameObject j23;

        /// <summary>
        /// Selection flags flipped by the toggle listeners; Check reads only these, while Kill
        /// reads toggle IsOn to colour the labels.
        /// </summary>
        private bool _T1 = false;
        private bool _T2 = false;
        private bool _T3 = false;
        private bool _T4 = false;
        private bool _T5 = false;

        /// <summary>
        /// Labels cached in OnStart from each toggle's children; Kill dereferences all five without
        /// null checks, so every toggle must be assigned and carry a Text.
        /// </summary>
        private Text txt1;
        private Text txt2;
        private Text txt3;
        private Text txt4;
        private Text txt5;

        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            // Other button states fall through and do nothing on the left button.
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;

                case BtnState.Concept:
                    // Left at progress p reverses the right-button step made at progress p + 1;
                    // for example, progress 0 goes back from anim3 to anim2, undoing right
                    // progress 1.
                    switch (progress)
                    {
                        case 0:
                            // 问题1->三角形的内角 == anim3-- >anim2
                            CommonProgress(anim3, anim2, true);
                            break;

                        case 1:
                            // 问题2->三角形外角的特征 == anim4-- >anim3
                            CommonProgress(anim4, anim3, true);
                            break;

                        case 2:
                            // 问题3->对比并计算 == anim5-- >anim4
                            CommonProgress(anim5, anim4, true);
                            break;

                        case 3:
                            // Progress 3 does not run a transition; it resets everything and shows
                            // anim5 directly, passing true as the third DOShowCharacter argument.
                            InitCharacter();
                            SetObjActive(anim5, true);
                            DOShowCharacter(1.0f, 0.5f, true);
                            break;
                    }
                    break;
            }
        }

        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    // Right at progress p moves stage p + 1 to stage p + 2; for example, progress
                    // 2 goes from anim3 to anim4.
                    switch (progress)
                    {
                        case 0:
                            // 如何画一个三角形== anim1-- >anim2
                            CommonProgress(anim1, anim2, true);
                            break;

                        case 1:
                            // 问题1->三角形的内角 == anim2-- >anim3
                            CommonProgress(anim2, anim3, true);
                            break;

                        case 2:
                            // 问题2->三角形外角的特征 == anim3-- >anim4
                            CommonProgress(anim3, anim4, true);
                            break;

                        case 3:
                            // 问题3->对比并计算 == anim4-- >anim5
                            CommonProgress(anim4, anim5, true);
                            break;
                    }
                    break;

                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Shared reset run before every stage is shown: stops coroutines and tweens on
        /// m_Character, hides all stage objects and the app root, then closes the operate and tip
        /// panels.
        /// </summary>
        public override void InitCharacter()
        {
            StopAllCoroutines();
            m_Character.DOKill();

            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(app, false);

            CloseUIViews(UIPanelName.OperatePanel, UIPanelName.TipPanel);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim1, true);
            DOShowCharacter(1.0f, 0.5f);
        }

        /// <summary>
        /// Concept starts at anim2, which is also where left progress 0 lands after stepping back.
        /// </summary>
        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2, true);
            DOShowCharacter(1.0f, 0.5f);
        }

        protected override void ClickApp()
        {
            InitCharacter();
            // Kill resets the label colours and scales, and the flags are cleared so the first
            // click on any toggle sets its flag true.
            Kill();
            _T1 = false;
            _T2 = false;
            _T3 = false;
            _T4 = false;
            _T5 = false;
            // Each toggle is null-checked here, but Kill above has already dereferenced all of
            // them.
            if (toggle1)
            {
                toggle1.Init();
            }
            if (toggle2)
            {
                toggle2.Init();
            }
            if (toggle3)
            {
                toggle3.Init();
            }
            if (toggle4)
            {
                toggle4.Init();
            }
            if (toggle5)
            {
                toggle5.Init();
            }

            // Helper objects and highlights start hidden so the app opens with nothing selected,
            // matching the cleared flags.
            SetObjActive(app, true);
            SetObjActive(j4, false);
            SetObjActive(j56, false);
            SetObjActive(j23, false);
            H();
            var e = DOShowCharacter(1.0f, 0.5f);
            // Null-conditional: if DOShowCharacter returns no tween, the operate panel does not
            // open and the label pulse does not start.
            e?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
                // Colour pulse runs each label up to alpha 255 and back to 150 over 0.5 s per
                // half, then hands on to the next label; the five labels take 5 s in all.
                txt1.DOColor(new Color32(0, 255, 255, 255), 0.5f).OnComplete(() =>
                {
                    txt1.DOColor(new Color32(0, 255, 255, 150), 0.5f).OnComplete(() =>
                    {
                        txt2.DOColor(new Color32(0, 255, 255, 255), 0.5f).OnComplete(() =>
                        {
                            txt2.DOColor(new Color32(0, 255, 255, 150), 0.5f).OnComplete(() =>
                            {
                                txt3.DOColor(new Color32(0, 255, 255, 255), 0.5f).OnComplete(() =>
                                {
                                    txt3.DOColor(new Color32(0, 255, 255, 150), 0.5f).OnComplete(() =>
                                    {
                                        txt4.DOColor(new Color32(0, 255, 255, 255), 0.5f).OnComplete(() =>
                                        {
                                            txt4.DOColor(new Color32(0, 255, 255, 150), 0.5f).OnComplete(() =>
                                            {
                                                txt5.DOColor(new Color32(0, 255, 255, 255), 0.5f).OnComplete(() =>
                                                {
                                                    txt5.DOColor(new Color32(0, 255, 255, 150), 0.5f);
                                                });
                                            });
                                        });
                                    });
                                });
                            });
                        });
                    });
                });

                // Scale pulse runs alongside the colour pulse with the same timing: 1 to 1.2 and
                // back for each label in turn, so each label brightens and grows together.
                txt1.transform.DOScale(1.2f, 0.5f).OnComplete(() =>
                {
                    txt1.transform.DOScale(1f, 0.5f).OnComplete(() =>
                    {
                        txt2.transform.DOScale(1.2f, 0.5f).OnComplete(() =>
                        {
                            txt2.transform.DOScale(1f, 0.5f).OnComplete(() =>
                            {
                                txt3.transform.DOScale(1.2f, 0.5f).OnComplete(() =>
                                {
                                    txt3.transform.DOScale(1f, 0.5f).OnComplete(() =>
                                    {
                                        txt4.transform.DOScale(1.2f, 0.5f).OnComplete(() =>
                                        {
                                            txt4.transform.DOScale(1f, 0.5f).OnComplete(() =>
                                            {
                                                txt5.transform.DOScale(1.2f, 0.5f).OnComplete(() =>
                                                {
                                                    txt5.transform.DOScale(1f, 0.5f);
                                                });
                                            });
                                        });
                                    });
                                });
                            });
                        });
                    });
                });
            });
        }

        protected override void OnStart()
        {
            // m_Animation is taken from the app object only when app is assigned.
            if (app)
            {
                m_Animation = app.GetComponent<Animation>();
            }
            if (toggle1)
            {
                txt1 = toggle1.GetComponentInChildren<Text>();
                // Listeners are added once here; ClickApp only re-inits the toggles, so repeat
                // visits do not stack listeners.
                toggle1.onBtnClick.AddListener(() =>
                {
                    // Kill first stops any running intro pulse so its callbacks cannot overwrite
                    // the colour set for the new toggle state.
                    Kill();
                    _T1 = !_T1;

                    if (h1)
                    {
                        h1.SetHighlighted(_T1);
                    }

                    Check();
                });
            }

            if (toggle2)
            {
                txt2 = toggle2.GetComponentInChildren<Text>();
                toggle2.onBtnClick.AddListener(() =>
                {
                    Kill();
                    _T2 = !_T2;

                    if (h2)
                    {
                        h2.SetHighlighted(_T2);
                    }

                    Check();
                });
            }

            if (toggle3)
            {
                txt3 = toggle3.GetComponentInChildren<Text>();
                toggle3.onBtnClick.AddListener(() =>
                {
                    Kill();
                    _T3 = !_T3;

                    if (h3)
                    {
                        h3.SetHighlighted(_T3);
                    }

                    Check();
                });
            }

            if (toggle4)
            {
                txt4 = toggle4.GetComponentInChildren<Text>();
                toggle4.onBtnClick.AddListener(() =>
                {
                    Kill();
                    _T4 = !_T4;

                    if (h4)
                    {
                        h4.SetHighlighted(_T4);
                    }

                    Check();
                });
            }

            if (toggle5)
            {
                txt5 = toggle5.GetComponentInChildren<Text>();
                toggle5.onBtnClick.AddListener(() =>
                {
                    Kill();
                    _T5 = !_T5;

                    if (h5)
                    {
                        h5.SetHighlighted(_T5);
                    }

                    Check();
                });
            }

            // anim1 is left as it is; every other stage and the app root start hidden.
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(app, false);
        }

        /// <summary>
        /// Clears all five highlights; unassigned effects are skipped.
        /// </summary>
        private void H()
        {
            if (h1)
            {
                h1.SetHighlighted(false);
            }
            if (h2)
            {
                h2.SetHighlighted(false);
            }
            if (h3)
            {
                h3.SetHighlighted(false);
            }
            if (h4)
            {
                h4.SetHighlighted(false);
            }
            if (h5)
            {
                h5.SetHighlighted(false);
            }
        }

        /// <summary>
        /// Only three exact selections match: toggle 3 alone gives tip page 0 and j4, toggles 4 and
        /// 5 give page 1 and j56, toggles 1 and 2 give page 2 and j23. Any extra or missing toggle
        /// fails all three.
        /// </summary>
        private void Check()
        {
            // Each match activates its own helper object and deactivates the other two, so
            // switching from one correct answer to another leaves only one shown.
            if (_T1 == false && _T2 == false && _T3 == true && _T4 == false && _T5 == false)
            {
                OpenUIView(UIPanelName.TipPanel, 0);
                SetObjActive(j4, true);
                SetObjActive(j56, false);
                SetObjActive(j23, false);
            }
            else if (_T1 == false && _T2 == false && _T3 == false && _T4 == true && _T5 == true)
            {
                OpenUIView(UIPanelName.TipPanel, 1);
                SetObjActive(j56, true);
                SetObjActive(j4, false);
                SetObjActive(j23, false);
            }
            else if (_T1 == true && _T2 == true && _T3 == false && _T4 == false && _T5 == false)
            {
                OpenUIView(UIPanelName.TipPanel, 2);
                SetObjActive(j23, true);
                SetObjActive(j4, false);
                SetObjActive(j56, false);
            }
            else
            {
                // Any other combination, including all off, closes the tip and hides every helper
                // object.
                CloseUIView(UIPanelName.TipPanel);
                SetObjActive(j4, false);
                SetObjActive(j56, false);
                SetObjActive(j23, false);
            }
        }

        /// <summary>
        /// Stops the pulse tweens and puts every label in its resting state, so a pulse cut off
        /// partway leaves no label scaled or half-faded.
        /// </summary>
        private void Kill()
        {
            txt1.DOKill();
            txt2.DOKill();
            txt3.DOKill();
            txt4.DOKill();
            txt5.DOKill();

            txt1.transform.DOKill();
            txt2.transform.DOKill();
            txt3.transform.DOKill();
            txt4.transform.DOKill();
            txt5.transform.DOKill();

            // Resting colour follows the toggle's own IsOn: full alpha 255 when on and 150 when
            // off, the same two values the pulse moves between.
            txt1.color = toggle1.IsOn ? new Color32(0, 255, 255, 255) : new Color32(0, 255, 255, 150);
            txt2.color = toggle2.IsOn ? new Color32(0, 255, 255, 255) : new Color32(0, 255, 255, 150);
            txt3.color = toggle3.IsOn ? new Color32(0, 255, 255, 255) : new Color32(0, 255, 255, 150);
            txt4.color = toggle4.IsOn ? new Color32(0, 255, 255, 255) : new Color32(0, 255, 255, 150);
            txt5.color = toggle5.IsOn ? new Color32(0, 255, 255, 255) : new Color32(0, 255, 255, 150);

            // Scale goes back to 1, the value each pulse step returns to.
            txt1.transform.localScale = Vector3.one;
            txt2.transform.localScale = Vector3.one;
            txt3.transform.localScale = Vector3.one;
            txt4.transform.localScale = Vector3.one;
            txt5.transform.localScale = Vector3.one;
        }
    }
}
