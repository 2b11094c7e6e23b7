/*
 * Runs a Unity triangle-congruence lesson whose introduce, concept and app stages are driven by
 * the base class's left and right button callbacks, each of which plays an Animation clip. In the
 * app stage, five toggles each flip a flag and add or remove their name in a list. Once three are
 * chosen, Check matches the flag pattern against six accepted triples and either plays that
 * triple's clip and tip or resets all choices and shows tip 0. Kill is the shared reset for the
 * label tweens, and it is called before any selection state changes. Kill and ClickApp use txt1 to
 * txt5, which only OnStart fills, so OnStart must run first and all five toggles must be assigned.
 */
using DG.Tweening;
using DRASALOR.Core;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class TriangleCongruenceDecisionIIController : MathCharacterBase
    {
        [Foldout("对象", true)]
        public GameObject anim;
        /// <summary>
        /// The five answer choices. Each toggle's GameObject name is what goes into _List, and
        /// OnStart caches its child Text in the matching txt field.
        /// </summary>
        public MIIIToggle toggle1;
        public MIIIToggle toggle2;
        public MIIIToggle toggle3;
        public MIIIToggle toggle4;
        public MIIIToggle toggle5;

        /// <summary>
        /// One selection flag per toggle. Check decides the outcome from the pattern of these five
        /// flags and uses the list only for its count.
        /// </summary>
        bool _T1;
        bool _T2;
        bool _T3;
        bool _T4;
        bool _T5;

        /// <summary>
        /// Clip speeds by clip number: "animk" plays at speed[k-1], so speed[0] is for anim1 and
        /// speed[1] for anim2. In the concept steps, progress p plays anim(p+2) at speed[p+1], so
        /// eight entries cover progress values up to 6 (anim8).
        /// </summary>
        public float[] speed = new float[8];

        Text txt1;
        Text txt2;
        Text txt3;
        Text txt4;
        Text txt5;

        /// <summary>
        /// Names of the toggles that are currently on. Check only looks at Count, so it starts
        /// judging once three are selected.
        /// </summary>
        List<string> _List = new List<string>(3);

        /// <summary>
        /// Left button. In Concept it steps back by replaying the clip for the given progress; for
        /// example, progress 3 plays anim5 at speed[4]. Only at progress 6 are coroutines, tweens
        /// and panels cleared first.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:

                    if (progress == 6)
                    {
                        InitCharacter();
                    }

                    PlayAnim("anim" + (progress + 2), speed[progress + 1], PlayMode.StopAll);
                    DOShowCharacter(1f, 0.5f, true);
                    break;
            }
        }

        /// <summary>
        /// Right button. In Concept, progress 0 starts the stage from anim2 through ClickConcept,
        /// and any other progress plays anim(progress+2); for example, progress 1 plays anim3 at
        /// speed[2]. In App it restarts the exercise.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:

                    if (progress == 0)
                    {
                        ClickConcept();
                    }
                    else
                    {
                        PlayAnim("anim" + (progress + 2), speed[progress + 1], PlayMode.StopAll);
                        DOShowCharacter(1f, 0.5f, true);
                    }

                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Stops a pending S sequence and other coroutines, kills the character's tweens, and
        /// closes both panels so that no stage inherits a running tip or timer.
        /// </summary>
        public override void InitCharacter()
        {
            StopAllCoroutines();

            DOKill(m_Character, false);

            CloseUIViews(UIPanelName.OperatePanel, UIPanelName.TipPanel);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            PlayAnim("anim1", speed[0], PlayMode.StopAll);
            DOShowCharacter(1f, 0.5f, false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            PlayAnim("anim2", speed[1], PlayMode.StopAll);
            DOShowCharacter(1f, 0.5f, false);
        }

        /// <summary>
        /// Starts or restarts the exercise. Kill runs before the flags are cleared so that no
        /// highlight tween from an earlier run keeps writing to the labels.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();

            Kill();

            // Flags and list are cleared together, because Check relies on both describing the
            // same selection.
            _T1 = false; _T2 = false; _T3 = false; _T4 = false; _T5 = false;

            _List.Clear();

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

            PlayAnim("idle", 1f, PlayMode.StopAll);

            // If DOShowCharacter returns null, the callback is never attached, so neither the
            // operate panel nor the label highlights start. Otherwise both begin after the fade-in
            // completes.
            DOShowCharacter(1f, 0.5f, false)?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);

                // Each label turns full-opacity cyan for 0.5 s, then fades back to alpha 1/1.7
                // (about 0.59) for 0.5 s before the next label starts. The five labels take 5 s in
                // all.
                txt1.DOColor(new Color(0f, 1f, 1f, 1f), 0.5f).OnComplete(() =>
                {
                    txt1.DOColor(new Color(0f, 1f, 1f, 1f / 1.7f), 0.5f).OnComplete(() =>
                    {
                        txt2.DOColor(new Color(0f, 1f, 1f, 1f), 0.5f).OnComplete(() =>
                        {
                            txt2.DOColor(new Color(0f, 1f, 1f, 1f / 1.7f), 0.5f).OnComplete(() =>
                            {
                                txt3.DOColor(new Color(0f, 1f, 1f, 1f), 0.5f).OnComplete(() =>
                                {
                                    txt3.DOColor(new Color(0f, 1f, 1f, 1f / 1.7f), 0.5f).OnComplete(() =>
                                    {
                                        txt4.DOColor(new Color(0f, 1f, 1f, 1f), 0.5f).OnComplete(() =>
                                        {
                                            txt4.DOColor(new Color(0f, 1f, 1f, 1f / 1.7f), 0.5f).OnComplete(() =>
                                            {
                                                txt5.DOColor(new Color(0f, 1f, 1f, 1f), 0.5f).OnComplete(() =>
                                                {
                                                    txt5.DOColor(new Color(0f, 1f, 1f, 1f / 1.7f), 0.5f);
                                                });
                                            });
                                        });
                                    });
                                });
                            });
                        });
                    });
                });

                // This scale chain runs alongside the colour chain with the same 0.5 s steps, so
                // each label grows to 1.2 and back while it brightens.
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
        /// Plays the first intro clip before the base opening sequence continues.
        /// </summary>
        protected override void OpenAnim()
        {
            PlayAnim("anim1", speed[0], PlayMode.StopAll);
            base.OpenAnim();
        }

        /// <summary>
        /// Binds the Animation on anim that PlayAnim uses, caches each toggle's label, and wires
        /// the click handlers.
        /// </summary>
        protected override void OnStart()
        {
            if (anim)
            {
                m_Animation = anim.GetComponent<Animation>();
            }

            if (toggle1)
            {
                txt1 = toggle1.GetComponentInChildren<Text>();
                // Each click first cancels the highlight tweens, any running S sequence and the
                // tip panel. It then flips this toggle's flag, adds or removes its name, and lets
                // Check judge the new selection.
                toggle1.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();
                    CloseUIViews(UIPanelName.TipPanel);

                    _T1 = !_T1;

                    if (_T1)
                    {
                        _List.AddT(toggle1.name);
                    }
                    else
                    {
                        _List.RemoveT(toggle1.name);
                    }

                    Check();
                });
            }

            if (toggle2)
            {
                txt2 = toggle2.GetComponentInChildren<Text>();
                // Same handler as toggle1, applied to toggle2's flag and name.
                toggle2.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();
                    CloseUIViews(UIPanelName.TipPanel);

                    _T2 = !_T2;

                    if (_T2)
                    {
                        _List.AddT(toggle2.name);
                    }
                    else
                    {
                        _List.RemoveT(toggle2.name);
                    }

                    Check();
                });
            }

            if (toggle3)
            {
                txt3 = toggle3.GetComponentInChildren<Text>();
                // Same handler as toggle1, applied to toggle3's flag and name.
                toggle3.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();
                    CloseUIViews(UIPanelName.TipPanel);
                    _T3 = !_T3;

                    if (_T3)
                    {
                        _List.AddT(toggle3.name);
                    }
                    else
                    {
                        _List.RemoveT(toggle3.name);
                    }

                    Check();
                });
            }

            if (toggle4)
            {
                txt4 = toggle4.GetComponentInChildren<Text>();
                // Same handler as toggle1, applied to toggle4's flag and name.
                toggle4.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();
                    CloseUIViews(UIPanelName.TipPanel);
                    _T4 = !_T4;

                    if (_T4)
                    {
                        _List.AddT(toggle4.name);
                    }
                    else
                    {
                        _List.RemoveT(toggle4.name);
                    }

                    Check();
                });
            }

            if (toggle5)
            {
                txt5 = toggle5.GetComponentInChildren<Text>();
                // Same handler as toggle1, applied to toggle5's flag and name.
                toggle5.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();
                    CloseUIViews(UIPanelName.TipPanel);
                    _T5 = !_T5;

                    if (_T5)
                    {
                        _List.AddT(toggle5.name);
                    }
                    else
                    {
                        _List.RemoveT(toggle5.name);
                    }

                    Check();
                });
            }
        }

        /// <summary>
        /// With fewer than three selections nothing happens. The accepted triples are 1-2-3 (tip
        /// 1), 1-3-4 and 2-3-5 (tip 2), 1-4-5 and 2-4-5 (tip 3), and 3-4-5 (tip 4). For example,
        /// toggles 1, 3 and 4 on give count 3 and match the second branch, which plays a134 and
        /// then shows tip 2.
        /// </summary>
        void Check()
        {
            // Every branch requires exactly two flags to be false, so four or more selections can
            // only fall through to the reset.
            if (_List.Count >= 3)
            {
                if (_T1 && _T2 && _T3 && !_T4 && !_T5)
                {
                    CloseUIView(UIPanelName.OperatePanel);
                    StartCoroutine(S("a123", 1));
                }
                else if (_T1 && !_T2 && _T3 && _T4 && !_T5)
                {
                    CloseUIView(UIPanelName.OperatePanel);
                    StartCoroutine(S("a134", 2));
                }
                else if (!_T1 && _T2 && _T3 && !_T4 && _T5)
                {
                    CloseUIView(UIPanelName.OperatePanel);
                    StartCoroutine(S("a235", 2));
                }
                else if (_T1 && !_T2 && !_T3 && _T4 && _T5)
                {
                    CloseUIView(UIPanelName.OperatePanel);
                    StartCoroutine(S("a145", 3));
                }
                else if (!_T1 && _T2 && !_T3 && _T4 && _T5)
                {
                    CloseUIView(UIPanelName.OperatePanel);
                    StartCoroutine(S("a245", 3));
                }
                else if (!_T1 && !_T2 && _T3 && _T4 && _T5)
                {
                    CloseUIView(UIPanelName.OperatePanel);
                    StartCoroutine(S("a345", 4));
                }
                else
                {
                    // An unaccepted triple clears all choices as ClickApp does, but without
                    // replaying the label highlights, then shows tip 0.
                    Kill();

                    _T1 = false; _T2 = false; _T3 = false; _T4 = false; _T5 = false;

                    _List.Clear();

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

                    OpenUIView(UIPanelName.TipPanel, 0);
                }
            }
        }

        /// <summary>
        /// The clip plays at speed 2, so waiting half its length from GetAnimLength reaches its
        /// end; for example, a 6 s clip ends after 3 s. The tip then stays for 8 s before ClickApp
        /// restarts the exercise. Any StopAllCoroutines call before then cancels the whole
        /// sequence.
        /// </summary>
        IEnumerator<WaitForSeconds> S(string name, int i)
        {
            PlayAnim(name, 2f, PlayMode.StopAll);

            yield return new WaitForSeconds(GetAnimLength(name) / 2f);

            OpenUIView(UIPanelName.TipPanel, i);

            yield return new WaitForSeconds(8f);

            ClickApp();
        }

        /// <summary>
        /// Killing tweens leaves the labels mid-fade or mid-scale. The lines after the kills
        /// therefore snap each label to its resting state: full alpha if its toggle is on, alpha
        /// 1/1.7 if it is off, and scale 1.
        /// </summary>
        void Kill()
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

            txt1.color = toggle1.IsOn ? new Color(0f, 1f, 1f, 1f) : new Color(0f, 1f, 1f, 1f / 1.7f);
            txt2.color = toggle2.IsOn ? new Color(0f, 1f, 1f, 1f) : new Color(0f, 1f, 1f, 1f / 1.7f);
            txt3.color = toggle3.IsOn ? new Color(0f, 1f, 1f, 1f) : new Color(0f, 1f, 1f, 1f / 1.7f);
            txt4.color = toggle4.IsOn ? new Color(0f, 1f, 1f, 1f) : new Color(0f, 1f, 1f, 1f / 1.7f);
            txt5.color = toggle5.IsOn ? new Color(0f, 1f, 1f, 1f) : new Color(0f, 1f, 1f, 1f / 1.7f);

            txt1.transform.localScale = Vector3.one;
            txt2.transform.localScale = Vector3.one;
            txt3.transform.localScale = Vector3.one;
            txt4.transform.localScale = Vector3.one;
            txt5.transform.localScale = Vector3.one;
        }
    }
}
