/*
 * Runs a three-mode lesson screen for one character: Introduce shows a single object, Concept
 * steps through seven animation objects with the left and right buttons, and App lets the user
 * switch five line segments on and off. Every mode entry first calls InitCharacter, which hides
 * all objects and closes the operate and tip panels, so modes never overlap. In App mode, toggle
 * listeners flip private flags, show the matching segment and call Check, which picks a tip panel
 * page and an animation clip from how many segments are on. Kill resets the label highlight tweens
 * started by ClickApp and runs at the start of every toggle click.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
namespace DRASALOR.App
{
    public class TriangleStabilityController : MathCharacterBase
    {
        /// <summary>
        /// Step objects: anim1 is what Introduce shows and anim2 what Concept opens with; the
        /// Concept cases of both buttons pass them in pairs to CommonProgress.
        /// </summary>
        [Foldout("对象", true)]
        public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject anim6;
        public GameObject anim7;

        /// <summary>
        /// Root of the App-mode scene; OnStart stores its Animation component in m_Animation before
        /// ClickApp or Check asks for any clip by name.
        /// </summary>
        public GameObject app;
        [Foldout("app", true)]
        public GameObject AC;
        public GameObject AD;
        public GameObject BD;
        public GameObject BE;
        public GameObject CE;
        public MIIIToggle toggle1;
        public MIIIToggle toggle2;
        public MIIIToggle toggle3;
        public MIIIToggle toggle4;
        public MIIIToggle toggle5;

        /// <summary>
        /// Selection flags for toggle1 to toggle5, flipped by the listeners set in OnStart and read
        /// by Check; they are kept here rather than read back from the toggles, and ClickApp clears
        /// both sides together so they start in step.
        /// </summary>
        private bool _T1 = false;
        private bool _T2 = false;
        private bool _T3 = false;
        private bool _T4 = false;
        private bool _T5 = false;

        /// <summary>
        /// Label texts found under each toggle in OnStart. Kill reads all five texts and all five
        /// toggles directly, so every toggle must be assigned and have a child Text once App mode
        /// is used.
        /// </summary>
        Text txt1;
        Text txt2;
        Text txt3;
        Text txt4;
        Text txt5;

        /// <summary>
        /// Handles the back button. In Concept mode each case reverses a forward step of
        /// ClickBtnRight with the pair swapped: left case k mirrors right case k+1, e.g. left 0
        /// passes (anim3, anim2) where right 1 passes (anim2, anim3). In Introduce it restarts the
        /// introduction; in App it does nothing.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            CommonProgress(anim3, anim2, true);
                            break;
                        case 1:
                            CommonProgress(anim4, anim3, true);
                            break;
                        case 2:
                            CommonProgress(anim5, anim4, true);
                            break;
                        case 3:
                            CommonProgress(anim6, anim5, true);
                            // Right case 4 hides anim4, so this mirrored back step turns anim4 on
                            // again.
                            SetObjActive(anim4, true);
                            break;
                        case 4:
                            CommonProgress(anim7, anim6, true);
                            break;
                        case 5:
                            // Unlike the other back steps, this one hides everything through
                            // InitCharacter and then shows anim7 alone before fading the character
                            // in.
                            InitCharacter();
                            SetObjActive(anim7, true);
                            DOShowCharacter(1f, 0.5f, true);
                            break;
                    }
                    break;
                case BtnState.App:
                    break;
            }
        }

        /// <summary>
        /// Handles the forward button: in Concept mode each progress value hands CommonProgress a
        /// pair of step objects, with extra SetObjActive calls where a step adds or drops a third
        /// object; in App mode it restarts the app scene, and in Introduce it does nothing.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    break;
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            CommonProgress(anim1, anim2, true);
                            break;
                        case 1:
                            CommonProgress(anim2, anim3, true);
                            break;
                        case 2:
                            CommonProgress(anim3, anim4, true);
                            break;
                        // Passes the same pair as case 2 and also turns anim5 on; case 4 then
                        // hides anim4 before moving from anim5 to anim6.
                        case 3:
                            CommonProgress(anim3, anim4, true);
                            SetObjActive(anim5, true);
                            break;
                        case 4:
                            SetObjActive(anim4, false);
                            CommonProgress(anim5, anim6, true);
                            break;
                        case 5:
                            CommonProgress(anim6, anim7, true);
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Common reset called at the start of every mode: stops tweens on m_Character, hides all
        /// seven step objects and the app root, and closes the operate and tip panels so no panel
        /// from a previous mode stays open.
        /// </summary>
        public override void InitCharacter()
        {
            DOKill(m_Character);
            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(anim7, false);
            SetObjActive(app, false);
            CloseUIViews(new[] { UIPanelName.OperatePanel, UIPanelName.TipPanel });
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim1, true);
            DOShowCharacter(1f, 0.5f);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2, true);
            DOShowCharacter(1f, 0.5f);
        }

        /// <summary>
        /// Enters App mode with nothing selected. InitCharacter hides everything, Kill stops label
        /// tweens left from a previous run, then flags and toggles are cleared and all five
        /// segments hidden, so the scene matches the empty-selection state Check handles.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            Kill();
            _T1 = _T2 = _T3 = _T4 = _T5 = false;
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
            SetObjActive(app, true);
            SetObjActive(AC, false);
            SetObjActive(AD, false);
            SetObjActive(BD, false);
            SetObjActive(BE, false);
            SetObjActive(CE, false);
            // Stops whatever clip was playing, resets to "idle" and starts "kong", the same clip
            // Check plays when no toggle is on.
            StopAllAnim();
            ResetAnim("idle");
            PlayAnim("kong", 0.5f, PlayMode.StopSameLayer);
            // Because of the null-conditional, if DOShowCharacter returns no tween, neither the
            // operate panel nor the label highlight opens. When it completes, two chains run side
            // by side: the colour chain raises each label to full alpha and back, and the scale
            // chain grows it to 1.2 and back to 1, each half taking 0.5 s. So txt1 is lit during
            // 0–1 s, txt2 during 1–2 s, and txt5 during 4–5 s, about 5 s in all.
            DOShowCharacter(1f, 0.5f)?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
                txt1.DOColor(new Color(0, 1, 1, 1), 0.5f).OnComplete(() =>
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
                                            txt4.DOColor(new Color(0, 1, 1, 0.5882353f), 0.5f).OnComplete(() =>
                                            {
                                                txt5.DOColor(new Color(0, 1, 1, 1), 0.5f).OnComplete(() =>
                                                {
                                                    txt5.DOColor(new Color(0, 1, 1, 0.5882353f), 0.5f);
                                                });
                                            });
                                        });
                                    });
                                });
                            });
                        });
                    });
                });
                // Starts in the same callback as the colour chain with the same 0.5 s steps, so
                // each label grows while it brightens; Kill stops both chains, one on the Text and
                // one on its transform.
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
        /// <summary>
        /// Setup before any mode: caches the app Animation, collects each toggle's label and wires
        /// each toggle's click.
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
                // Every click first runs Kill so an unfinished highlight chain stops and the
                // labels settle on their toggle states, then flips the flag, shows or hides AC to
                // match, and lets Check choose the feedback. The other four listeners follow the
                // same steps for their own flag and segment.
                toggle1.onBtnClick.AddListener(() =>
                {
                    Kill();
                    _T1 = !_T1;
                    SetObjActive(AC, _T1);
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
                    SetObjActive(AD, _T2);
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
                    SetObjActive(BD, _T3);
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
                    SetObjActive(BE, _T4);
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
                    SetObjActive(CE, _T5);
                    Check();
                });
            }
            // Hides every step object and the app root but leaves anim1 on, so anim1 is what shows
            // before any button is pressed.
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(anim7, false);
            SetObjActive(app, false);
        }
        /// <summary>
        /// Chooses the tip panel page and clip from how many of the five flags are on. None gives
        /// page 0 with "kong". Exactly one gives page 0 with that segment's own clip, e.g. only _T3
        /// gives "bd". Three or more, the sixteen listed combinations, give page 2 with "wen". The
        /// final else is left with exactly two on, ten combinations, giving page 1, also with
        /// "wen".
        /// </summary>
        private void Check()
        {
            if (!_T1 && !_T2 && !_T3 && !_T4 && !_T5)
            {
                OpenUIView(UIPanelName.TipPanel, 0);
                // The IsPlaying guard keeps a clip that is already running from restarting; e.g.
                // going from two segments on to three keeps "wen" playing while the page changes
                // from 1 to 2. Every branch below uses the same guard.
                if (!IsPlaying("kong"))
                {
                    StopAllAnim();
                    ResetAnim("idle");
                    PlayAnim("kong", 0.5f, PlayMode.StopSameLayer);
                }
            }
            else if (_T1 && !_T2 && !_T3 && !_T4 && !_T5)
            {
                // Single-toggle branches show page 0, like the empty case, but each plays the clip
                // named after its segment.
                OpenUIView(UIPanelName.TipPanel, 0);
                if (!IsPlaying("ac"))
                {
                    StopAllAnim();
                    ResetAnim("idle");
                    PlayAnim("ac", 0.5f, PlayMode.StopSameLayer);
                }
            }
            else if (!_T1 && _T2 && !_T3 && !_T4 && !_T5)
            {
                OpenUIView(UIPanelName.TipPanel, 0);
                if (!IsPlaying("ad"))
                {
                    StopAllAnim();
                    ResetAnim("idle");
                    PlayAnim("ad", 0.5f, PlayMode.StopSameLayer);
                }
            }
            else if (!_T1 && !_T2 && _T3 && !_T4 && !_T5)
            {
                OpenUIView(UIPanelName.TipPanel, 0);
                if (!IsPlaying("bd"))
                {
                    StopAllAnim();
                    ResetAnim("idle");
                    PlayAnim("bd", 0.5f, PlayMode.StopSameLayer);
                }
            }
            else if (!_T1 && !_T2 && !_T3 && _T4 && !_T5)
            {
                OpenUIView(UIPanelName.TipPanel, 0);
                if (!IsPlaying("be"))
                {
                    StopAllAnim();
                    ResetAnim("idle");
                    PlayAnim("be", 0.5f, PlayMode.StopSameLayer);
                }
            }
            else if (!_T1 && !_T2 && !_T3 && !_T4 && _T5)
            {
                OpenUIView(UIPanelName.TipPanel, 0);
                if (!IsPlaying("ce"))
                {
                    StopAllAnim();
                    ResetAnim("idle");
                    PlayAnim("ce", 0.5f, PlayMode.StopSameLayer);
                }
            }
            else
            if (_T1 && _T2 && _T3 && _T4 && _T5 ||
                !_T1 && _T2 && _T3 && _T4 && _T5 ||
                _T1 && !_T2 && _T3 && _T4 && _T5 ||
                _T1 && _T2 && !_T3 && _T4 && _T5 ||
                _T1 && _T2 && _T3 && !_T4 && _T5 ||
                _T1 && _T2 && _T3 && _T4 && !_T5 ||
                _T1 && _T2 && _T3 && !_T4 && !_T5 ||
                _T1 && _T2 && !_T3 && _T4 && !_T5 ||
                _T1 && _T2 && !_T3 && !_T4 && _T5 ||
                _T1 && !_T2 && _T3 && _T4 && !_T5 ||
                _T1 && !_T2 && _T3 && !_T4 && _T5 ||
                _T1 && !_T2 && !_T3 && _T4 && _T5 ||
                !_T1 && _T2 && _T3 && _T4 && !_T5 ||
                !_T1 && _T2 && _T3 && !_T4 && _T5 ||
                !_T1 && _T2 && !_T3 && _T4 && _T5 ||
                !_T1 && !_T2 && _T3 && _T4 && _T5
                )
            {
                // Reached for any combination with at least three flags on: the five-on case, five
                // four-on cases and ten three-on cases.
                OpenUIView(UIPanelName.TipPanel, 2);
                if (!IsPlaying("wen"))
                {
                    StopAllAnim();
                    ResetAnim("idle");
                    PlayAnim("wen", 0.5f, PlayMode.StopSameLayer);
                }
            }
            else
            {
                // Only selections with exactly two flags on reach here.
                OpenUIView(UIPanelName.TipPanel, 1);
                if (!IsPlaying("wen"))
                {
                    StopAllAnim();
                    ResetAnim("idle");
                    PlayAnim("wen", 0.5f, PlayMode.StopSameLayer);
                }
            }
        }
        /// <summary>
        /// Stops every colour and scale tween on the five labels and snaps them to their resting
        /// look at once, whatever point the ClickApp chain had reached.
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
            // Rest colour follows each toggle's IsOn: full alpha when on, the same dimmed alpha
            // the highlight chain returns to when off.
            txt1.color = toggle1.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt2.color = toggle2.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt3.color = toggle3.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt4.color = toggle4.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt5.color = toggle5.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            // A chain stopped mid-grow would leave a label enlarged, so the scale is forced back
            // to 1.
            txt1.transform.localScale = Vector3.one;
            txt2.transform.localScale = Vector3.one;
            txt3.transform.localScale = Vector3.one;
            txt4.transform.localScale = Vector3.one;
            txt5.transform.localScale = Vector3.one;
        }
    }
}
