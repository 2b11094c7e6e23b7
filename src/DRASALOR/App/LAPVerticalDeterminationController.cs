/*
 * Drives a lesson view with three modes. Introduce shows anim1, Concept steps through anim2 to
 * anim6, and App shows the app object with three toggles. The App mode runs a timed highlight over
 * the toggles' labels. Clicking a toggle cancels that highlight, flips a private flag for that
 * toggle and calls CZ. CZ maps the set of flags to an animation clip on app and a TipPanel index.
 * InitCharacter is called at the start of every mode so each mode starts with all step objects
 * hidden and the tip and operate panels closed.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class LAPVerticalDeterminationController : MathCharacterBase
    {
        /// <summary>
        /// anim1 is the Introduce view, anim2 to anim6 are the five Concept steps in order, and app
        /// is the App view; OnStart reads its Animation component.
        /// </summary>
        [Foldout("对象", true)]
        public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject anim6;
        public GameObject app;

        [Foldout("App", true)]
        public MIIIToggle toggle1;
        public MIIIToggle toggle2;
        public MIIIToggle toggle3;
        /// <summary>
        /// These flags are flipped on every click of the matching toggle and kept apart from the
        /// toggle's own IsOn; ClickApp clears all three.
        /// </summary>
        private bool _T1;
        private bool _T2;
        private bool _T3;
        /// <summary>
        /// Each label is filled in OnStart from the first Text found under its toggle, and stays
        /// null if that toggle is unset.
        /// </summary>
        private Text txt1;
        private Text txt2;
        private Text txt3;

        /// <summary>
        /// The Concept case steps back one object, hiding the higher-numbered step and showing the
        /// lower one; for example, at progress 2 anim5 is hidden and anim4 shown.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    // SwitchTagBack runs for every Concept step before the switch, and progress 1
                    // also calls SwitchTagBack(0).
                    SwitchTagBack();
                    switch (progress)
                    {
                        case 0:
                            SetObjActive(anim3, false);
                            SetObjActive(anim2);
                            DOShowCharacter(1f, 0.5f);
                            break;
                        case 1:
                            SwitchTagBack(0);
                            SetObjActive(anim4, false);
                            SetObjActive(anim3);
                            DOShowCharacter(1f, 0.5f);
                            break;
                        case 2:
                            SetObjActive(anim5, false);
                            SetObjActive(anim4);
                            DOShowCharacter(1f, 0.5f);
                            break;
                        case 3:
                            SetObjActive(anim6, false);
                            SetObjActive(anim5);
                            DOShowCharacter(1f, 0.5f);
                            break;
                        case 4:
                            // Progress 4 does not hide a single step; it clears everything through
                            // InitCharacter and then shows only anim6.
                            InitCharacter();
                            SetObjActive(anim6);
                            DOShowCharacter(1f, 0.5f);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// This mirrors ClickBtnLeft moving forward: progress n hides anim(n+1) and shows
        /// anim(n+2), so progress 0 goes from anim1 to anim2 and progress 4 from anim5 to anim6.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    SwitchTagSeq();
                    switch (progress)
                    {
                        case 0:
                            SetObjActive(anim1, false);
                            SetObjActive(anim2);
                            DOShowCharacter(1f, 0.5f);
                            break;
                        case 1:
                            SwitchTagSeq(0);
                            SetObjActive(anim2, false);
                            SetObjActive(anim3);
                            DOShowCharacter(1f, 0.5f);
                            break;
                        case 2:
                            SetObjActive(anim3, false);
                            SetObjActive(anim4);
                            DOShowCharacter(1f, 0.5f);
                            break;
                        case 3:
                            SetObjActive(anim4, false);
                            SetObjActive(anim5);
                            DOShowCharacter(1f, 0.5f);
                            break;
                        case 4:
                            SetObjActive(anim5, false);
                            SetObjActive(anim6);
                            DOShowCharacter(1f, 0.5f);
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        public override void InitCharacter()
        {
            // Coroutines and the character's tweens are stopped first so that no earlier step can
            // re-show an object after it is hidden here.
            StopAllCoroutines();
            DOKill(m_Character);
            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(app, false);
            SwitchTagSeq();
            CloseUIViews(UIPanelName.TipPanel, UIPanelName.OperatePanel);
        }

        /// <summary>
        /// Introduce and Concept each reset first and then show only their first object, anim1 or
        /// anim2.
        /// </summary>
        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim1);
            DOShowCharacter(1f, 0.5f, false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2);
            DOShowCharacter(1f, 0.5f, false);
        }

        protected override void ClickApp()
        {
            InitCharacter();
            // Kill ends any highlight tweens left from an earlier App visit and restores label
            // colour and scale before the flags and toggles are reset.
            Kill();
            _T1 = _T2 = _T3 = false;
            if (toggle1) toggle1.Init();
            if (toggle2) toggle2.Init();
            if (toggle3) toggle3.Init();
            SetObjActive(app);
            StopAllAnim();
            ResetAnim("idle");
            // The '?.' means that if DOShowCharacter returns null, neither the operate panel nor
            // the label highlight runs.
            DOShowCharacter(1f, 0.5f, false)?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);

                // This colour chain brings each label to full alpha and back over one second (0.5s
                // up, 0.5s down), then starts the next label, so the pulse moves from txt1 to txt2
                // to txt3 in about three seconds.
                txt1.DOColor(new Color(0, 1, 1, 1), 0.5f).OnComplete(() =>
                {
                    txt1.DOColor(new Color(0, 1, 1, 0.5882353f), 0.5f)
                        .OnComplete(() =>
                        {
                            txt2.DOColor(new Color(0, 1, 1, 1), 0.5f)
                                .OnComplete(() =>
                                {
                                    txt2.DOColor(new Color(0, 1, 1, 0.5882353f), 0.5f)
                                        .OnComplete(() =>
                                        {
                                            txt3.DOColor(new Color(0, 1, 1, 1), 0.5f)
                                                .OnComplete(() => { txt3.DOColor(new Color(0, 1, 1, 0.5882353f), 0.5f); });
                                        });
                                });
                        });
                });

                // This scale chain runs alongside the colour chain with the same 0.5s steps, so
                // each label grows to 1.2 and shrinks back while its colour pulses.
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
                                    txt3.transform.DOScale(1f, 0.5f);
                                });
                            });
                        });
                    });
                });
            });
        }

        protected override void OpenAnimEnd()
        {
            OpenUIView(UIPanelName.TagPanel);
        }

        /// <summary>
        /// Runs once to find the Animation on app and each toggle's label and to attach the click
        /// handlers; at the end every object except anim1 is hidden.
        /// </summary>
        protected override void OnStart()
        {
            if (app)
            {
                m_Animation = app.GetComponent<Animation>();
            }

            if (toggle1)
            {
                txt1 = toggle1.GetComponentInChildren<Text>();

                toggle1.onBtnClick.AddListener(() =>
                {
                    // A click first stops the highlight, coroutines, any open tip and the playing
                    // clip, so CZ always starts from a stopped animation.
                    Kill();
                    StopAllCoroutines();
                    CloseUIViews(UIPanelName.TipPanel);
                    StopAllAnim();
                    _T1 = !_T1;
                    CZ();
                });
            }

            if (toggle2)
            {
                txt2 = toggle2.GetComponentInChildren<Text>();

                toggle2.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();
                    CloseUIViews(UIPanelName.TipPanel);
                    StopAllAnim();
                    _T2 = !_T2;
                    CZ();
                });
            }

            if (toggle3)
            {
                txt3 = toggle3.GetComponentInChildren<Text>();

                toggle3.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();
                    CloseUIViews(UIPanelName.TipPanel);
                    StopAllAnim();
                    _T3 = !_T3;
                    CZ();
                });
            }

            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(app, false);
        }

        /// <summary>
        /// The pairs are tested before the single flags, so the most specific match wins. With all
        /// three flags set, the clip "ab" and tip 1 are used, the same as with only 1 and 2 set.
        /// With only 1 and 3 set, the clip is "ac" with tip 0.
        /// </summary>
        private void CZ()
        {
            if (_T1 && _T2 && _T3)
            {
                PlayAnim("ab");
                OpenUIView(UIPanelName.TipPanel, 1);
            }
            else if (_T1 && _T2)
            {
                PlayAnim("ab");
                OpenUIView(UIPanelName.TipPanel, 1);
            }
            else if (_T2 && _T3)
            {
                PlayAnim("bc");
                OpenUIView(UIPanelName.TipPanel, 1);
            }
            else if (_T1 && _T3)
            {
                PlayAnim("ac");
                OpenUIView(UIPanelName.TipPanel, 0);
            }
            else if (_T1)
            {
                PlayAnim("a");
                OpenUIView(UIPanelName.TipPanel, 0);
            }
            else if (_T2)
            {
                PlayAnim("b");
                OpenUIView(UIPanelName.TipPanel, 0);
            }
            else if (_T3)
            {
                PlayAnim("c");
                OpenUIView(UIPanelName.TipPanel, 0);
            }
            else
            {
                ResetAnim("idle");
            }
        }

        /// <summary>
        /// Stops colour and scale tweens on all three labels and then sets the final values
        /// directly, because a killed tween leaves a label at whatever colour and scale it had
        /// reached.
        /// </summary>
        private void Kill()
        {
            txt1.DOKill();
            txt2.DOKill();
            txt3.DOKill();
            
            txt1.transform.DOKill();
            txt2.transform.DOKill();
            txt3.transform.DOKill();

            // A label of a toggle that is on gets full alpha, and any other label gets the reduced
            // alpha used at the low end of the highlight pulse.
            txt1.color = toggle1.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt2.color = toggle2.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt3.color = toggle3.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);

            txt1.transform.localScale = txt2.transform.localScale = txt3.transform.localScale = Vector3.one;
        }
    }
}
