/*
 * Drives a lesson scene on triangle sides through left and right button presses. In the concept
 * stage, the progress index picks which pair of the nine animation objects is passed to
 * CommonProgress. The introduce, concept and app entries each begin with InitCharacter, which
 * stops coroutines and tweens and hides every object. In the app stage, each of six toggles plays
 * a named clip, writes a value into t and opens a tip panel, then the coroutine SSS waits 16
 * seconds and calls App to reset everything. ClickApp also runs a timed highlight pass over the
 * six toggle labels, which Kill cancels and restores; Kill reads the labels that OnStart caches,
 * so OnStart must run first.
 */
using System.Collections;
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class TriangleSidesController : MathCharacterBase
    {
        /// <summary>
        /// anim1 to anim9 form the step sequence: the introduce entry shows anim1, the concept
        /// entry shows anim2, and the concept buttons step through anim2 to anim9.
        /// </summary>
        [Foldout("对象", true)] public GameObject anim1;

        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject anim6;
        public GameObject anim7;
        public GameObject anim8;
        public GameObject anim9;
        /// <summary>
        /// OnStart takes this object's Animation component into m_Animation; App shows it, while
        /// InitCharacter and OnStart hide it.
        /// </summary>
        public GameObject app;

        [Foldout("App", true)] public TextMesh t;

        /// <summary>
        /// Six option toggles; OnStart attaches a click handler to each one that is assigned, and
        /// App returns each to Init(false).
        /// </summary>
        public MIIIToggle toggle1;
        public MIIIToggle toggle2;
        public MIIIToggle toggle3;
        public MIIIToggle toggle4;
        public MIIIToggle toggle5;
        public MIIIToggle toggle6;

        /// <summary>
        /// At most one of these flags is true, since each toggle press sets its own and clears the
        /// other five, and App clears all six.
        /// </summary>
        private bool _T1;
        private bool _T2;
        private bool _T3;
        private bool _T4;
        private bool _T5;
        private bool _T6;

        /// <summary>
        /// Each label is found under its toggle in OnStart and read directly by ClickApp's
        /// highlight pass and by Kill, so it must be set before either runs.
        /// </summary>
        private Text txt1;
        private Text txt2;
        private Text txt3;
        private Text txt4;
        private Text txt5;
        private Text txt6;

        /// <summary>
        /// In the Concept stage, progress p passes anim(p+3) and anim(p+2) to CommonProgress, so p
        /// = 0 gives (anim3, anim2). This mirrors the right button, which passes anim(p+1) and
        /// anim(p+2). Values outside 0 to 7 do nothing, and stages other than Introduce and Concept
        /// are ignored.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    // SwitchTagBack runs before the progress switch, so it is called even when no
                    // case matches.
                    SwitchTagBack();
                    switch (progress)
                    {
                        case 0:
                            CommonProgress(anim3, anim2);
                            break;
                        case 1:
                            CommonProgress(anim4, anim3);
                            break;
                        case 2:
                            CommonProgress(anim5, anim4);
                            break;
                        case 3:
                            CommonProgress(anim6, anim5);
                            break;
                        case 4:
                            CommonProgress(anim7, anim6);
                            break;
                        case 5:
                            CommonProgress(anim8, anim7);
                            break;
                        case 6:
                            CommonProgress(anim9, anim8);
                            break;
                        case 7:
                            {
                                // Progress 7 rebuilds the scene from scratch instead of stepping:
                                // after the full reset only anim9 is active, and DOShowCharacter
                                // is called with explicit arguments, unlike the default call in
                                // the other entries.
                                InitCharacter();
                                SetObjActive(anim9);
                                DOShowCharacter(1f, 0.5f, true);

                                break;
                            }
                        default:
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// In the Concept stage, progress p calls CommonProgress(anim(p+1), anim(p+2)), so p = 7
        /// gives (anim8, anim9). The App stage goes to ClickApp, and other stages, including
        /// Introduce, do nothing here.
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
                            CommonProgress(anim1, anim2);
                            break;
                        case 1:
                            CommonProgress(anim2, anim3);
                            break;
                        case 2:
                            CommonProgress(anim3, anim4);
                            break;
                        case 3:
                            CommonProgress(anim4, anim5);
                            break;
                        case 4:
                            CommonProgress(anim5, anim6);
                            break;
                        case 5:
                            CommonProgress(anim6, anim7);
                            break;
                        case 6:
                            CommonProgress(anim7, anim8);
                            break;
                        case 7:
                            CommonProgress(anim8, anim9);
                            break;
                        default:
                            break;
                    }

                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Common reset used before every entry. Stopping coroutines cancels any pending SSS reset,
        /// and DOKill(false) stops the tweens on m_Character without jumping them to their end
        /// values. All nine anim objects and app are hidden, so each entry can then activate only
        /// the ones it needs.
        /// </summary>
        public override void InitCharacter()
        {
            StopAllCoroutines();
            m_Character.DOKill(false);
            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(anim7, false);
            SetObjActive(anim8, false);
            SetObjActive(anim9, false);
            SetObjActive(app, false);
            SwitchTagSeq();

            // Both panels opened by the app stage are closed, so none stays open after leaving it.
            CloseUIViews(UIPanelName.OperatePanel, UIPanelName.TipPanel);
        }

        /// <summary>
        /// The introduce and concept entries differ only in which first object they activate after
        /// the reset.
        /// </summary>
        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim1);
            DOShowCharacter();
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2);
            DOShowCharacter();
        }

        /// <summary>
        /// App resets the toggles and shows app before the character tween starts. Everything after
        /// that is attached to the tween's completion, so if DOShowCharacter returns null, nothing
        /// below runs, not even opening OperatePanel.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            App();
            var tween = DOShowCharacter();
            tween?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);

                // In the colour pass, each label in turn goes to full alpha over 0.5 s and back to
                // the dim alpha 0.5882353 over 0.5 s. The next label starts only when the previous
                // one finishes, so label n peaks at n - 0.5 s and the chain takes 6 s.
                // DOKill(false) in Kill removes a running step without firing its OnComplete,
                // which ends the chain there.
                txt1.DOColor(new Color(0, 1, 1, 1f), 0.5f).OnComplete(() =>
                {
                    txt1.DOColor(new Color(0, 1, 1, 0.5882353f), 0.5f).OnComplete(() =>
                    {
                        txt2.DOColor(new Color(0, 1, 1, 1), 0.5f).OnComplete(() =>
                        {
                            txt2.DOColor(new Color(0, 1, 1, 0.5882353f), 0.5f).OnComplete(() =>
                            {
                                txt3.DOColor(new Color(0, 1, 1, 1), 0.5f).OnComplete(() =>
                                {
                                    txt3.DOColor(new Color(0, 1, 1, 0.5882353f), 0.5f).OnComplete(() =>
                                    {
                                        txt4.DOColor(new Color(0, 1, 1, 1), 0.5f).OnComplete(() =>
                                        {
                                            txt4.DOColor(new Color(0, 1, 1, 0.5882353f), 0.5f)
                                                .OnComplete(() =>
                                                {
                                                    txt5.DOColor(new Color(0, 1, 1, 1), 0.5f)
                                                        .OnComplete(() =>
                                                        {
                                                            txt5.DOColor(new Color(0, 1, 1, 0.5882353f),
                                                                0.5f).OnComplete(() =>
                                                                {
                                                                    txt6.DOColor(new Color(0, 1, 1, 1), 0.5f).OnComplete(
                                                                        () => { txt6.DOColor(new Color(0, 1, 1, 0.5882353f), 0.5f); });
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

                // The scale pass runs alongside the colour pass with the same 0.5 s steps, growing
                // each label to 1.2 and back to 1, so size and brightness peak together on the
                // same label.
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
                                                    txt5.transform.DOScale(1f, 0.5f).OnComplete(() =>
                                                    {
                                                        txt6.transform.DOScale(1.2f, 0.5f).OnComplete(() =>
                                                        {
                                                            txt6.transform.DOScale(1f, 0.5f);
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
                });
            });
        }

        protected override void OpenAnimEnd()
        {
            OpenUIView(UIPanelName.TagPanel);
        }

        /// <summary>
        /// A missing toggle is skipped, leaving its label unset. Only anim2 to anim9 and app are
        /// hidden at the end; anim1 keeps the state it has in the scene.
        /// </summary>
        protected override void OnStart()
        {
            if (app)
            {
                // m_Animation is assigned only when app is set; otherwise it keeps whatever it
                // already held.
                m_Animation = app.GetComponent<Animation>();
            }

            // The six toggle blocks differ only in their flag, clip, text and tip index: 1 uses
            // a1, "c=1cm", 0; 2 uses a3, "c=3cm", 1; 3 uses a5, "c=5cm", 2; 4 uses a6, "c=6cm", 2;
            // 5 uses a10, "c=10cm", 1; 6 uses a11, "c=11cm", 0.
            if (toggle1)
            {
                txt1 = toggle1.GetComponentInChildren<Text>();
                toggle1.onBtnClick.AddListener(() =>
                {
                    // Every option does the same: stop the highlight pass and any pending reset,
                    // close both panels, then flip its own flag and clear the others. A second
                    // press of the same option only closes things and plays nothing.
                    Kill();
                    StopAllCoroutines();
                    CloseUIViews(UIPanelName.TipPanel, UIPanelName.OperatePanel);
                    _T1 = !_T1;
                    _T2 = _T3 = _T4 = _T5 = _T6 = false;
                    if (_T1)
                    {
                        CloseUIView(UIPanelName.OperatePanel);
                        PlayAnim("a1");

                        OpenUIView(UIPanelName.TipPanel, 0);
                        if (t)
                        {
                            t.text = "c=1cm";
                        }

                        // SSS is started by name, so the StopAllCoroutines calls in every handler
                        // and in InitCharacter can cancel it before its 16 s wait ends. Only the
                        // latest press that plays a clip keeps a reset pending.
                        StartCoroutine("SSS");
                    }
                });
            }

            if (toggle2)
            {
                txt2 = toggle2.GetComponentInChildren<Text>();
                toggle2.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();
                    CloseUIViews(UIPanelName.TipPanel, UIPanelName.OperatePanel);
                    // Each option flips its own flag and clears the others, so one press of another
                    // option after this one still plays that option's clip.
                    _T2 = !_T2;
                    _T1 = _T3 = _T4 = _T5 = _T6 = false;
                    if (_T2)
                    {
                        CloseUIView(UIPanelName.OperatePanel);
                        PlayAnim("a3");
                        if (t)
                        {
                            t.text = "c=3cm";
                        }

                        OpenUIView(UIPanelName.TipPanel, 1);
                        StartCoroutine("SSS");
                    }
                });
            }

            if (toggle3)
            {
                txt3 = toggle3.GetComponentInChildren<Text>();
                toggle3.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();
                    CloseUIViews(UIPanelName.TipPanel, UIPanelName.OperatePanel);
                    _T3 = !_T3;
                    _T1 = _T2 = _T4 = _T5 = _T6 = false;
                    if (_T3)
                    {
                        CloseUIView(UIPanelName.OperatePanel);
                        PlayAnim("a5");
                        if (t)
                        {
                            t.text = "c=5cm";
                        }

                        OpenUIView(UIPanelName.TipPanel, 2);
                        StartCoroutine("SSS");
                    }
                });
            }

            if (toggle4)
            {
                txt4 = toggle4.GetComponentInChildren<Text>();
                toggle4.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();
                    CloseUIViews(UIPanelName.TipPanel, UIPanelName.OperatePanel);
                    _T4 = !_T4;
                    _T1 = _T2 = _T3 = _T5 = _T6 = false;
                    if (_T4)
                    {
                        CloseUIView(UIPanelName.OperatePanel);
                        PlayAnim("a6");
                        if (t)
                        {
                            t.text = "c=6cm";
                        }

                        OpenUIView(UIPanelName.TipPanel, 2);

                        StartCoroutine("SSS");
                    }
                });
            }

            if (toggle5)
            {
                txt5 = toggle5.GetComponentInChildren<Text>();
                toggle5.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();
                    CloseUIViews(UIPanelName.TipPanel, UIPanelName.OperatePanel);
                    _T5 = !_T5;
                    _T1 = _T2 = _T3 = _T4 = _T6 = false;
                    if (_T5)
                    {
                        CloseUIView(UIPanelName.OperatePanel);
                        PlayAnim("a10");
                        if (t)
                        {
                            t.text = "c=10cm";
                        }

                        OpenUIView(UIPanelName.TipPanel, 1);

                        StartCoroutine("SSS");
                    }
                });
            }

            if (toggle6)
            {
                txt6 = toggle6.GetComponentInChildren<Text>();
                toggle6.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();
                    CloseUIViews(UIPanelName.TipPanel, UIPanelName.OperatePanel);
                    _T6 = !_T6;
                    _T1 = _T2 = _T3 = _T4 = _T5 = false;
                    if (_T6)
                    {
                        CloseUIView(UIPanelName.OperatePanel);
                        PlayAnim("a11");
                        if (t)
                        {
                            t.text = "c=11cm";
                        }

                        OpenUIView(UIPanelName.TipPanel, 0);

                        StartCoroutine("SSS");
                    }
                });
            }

            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(anim7, false);
            SetObjActive(anim8, false);
            SetObjActive(anim9, false);
            SetObjActive(app, false);
        }

        /// <summary>
        /// Sixteen seconds after a clip starts, App clears the flags and toggles and shows app
        /// again. OperatePanel, which the pressing handler closed, is then reopened. A later toggle
        /// press or InitCharacter stops this first.
        /// </summary>
        private IEnumerator SSS()
        {
            yield return new WaitForSeconds(16);
            App();
            OpenUIView(UIPanelName.OperatePanel);
        }

        /// <summary>
        /// Returns the app stage to its resting state: it ends the highlight pass, clears every
        /// flag, puts "c" into t, calls Init(false) on each assigned toggle, shows app and resets
        /// the animation to idle. Called by ClickApp and by SSS.
        /// </summary>
        private void App()
        {
            // Kill runs before the Init(false) calls below, so it sets each label colour from the
            // toggle's IsOn as it stands at this moment.
            Kill();
            _T1 = false;
            _T2 = false;
            _T3 = false;
            _T4 = false;
            _T5 = false;
            _T6 = false;
            if (t)
            {
                t.text = "c";
            }

            if (toggle1)
            {
                toggle1.Init(false);
            }

            if (toggle2)
            {
                toggle2.Init(false);
            }

            if (toggle3)
            {
                toggle3.Init(false);
            }

            if (toggle4)
            {
                toggle4.Init(false);
            }

            if (toggle5)
            {
                toggle5.Init(false);
            }

            if (toggle6)
            {
                toggle6.Init(false);
            }

            SetObjActive(app);

            //需要执行停止所有动作并resetAnim
            StopAllAnim();
            ResetAnim("idle");
        }

        /// <summary>
        /// Stops both highlight passes at whatever step they reached and snaps the labels to a
        /// resting look. A label gets full alpha if its toggle's IsOn is true and the dim alpha
        /// otherwise, and every label gets scale 1. Without the snap, a label stopped mid-step
        /// would keep its in-between colour and size.
        /// </summary>
        private void Kill()
        {
            txt1.DOKill(false);
            txt2.DOKill(false);
            txt3.DOKill(false);
            txt4.DOKill(false);
            txt5.DOKill(false);
            txt6.DOKill(false);

            txt1.transform.DOKill(false);
            txt2.transform.DOKill(false);
            txt3.transform.DOKill(false);
            txt4.transform.DOKill(false);
            txt5.transform.DOKill(false);
            txt6.transform.DOKill(false);

            txt1.color = toggle1.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt2.color = toggle2.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt3.color = toggle3.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt4.color = toggle4.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt5.color = toggle5.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt6.color = toggle6.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);

            txt1.transform.localScale = Vector3.one;
            txt2.transform.localScale = Vector3.one;
            txt3.transform.localScale = Vector3.one;
            txt4.transform.localScale = Vector3.one;
            txt5.transform.localScale = Vector3.one;
            txt6.transform.localScale = Vector3.one;
        }
    }
}
