/*
 * Runs a four-choice teaching scene on top of MathCharacterBase: an introduction, a stepped
 * concept section driven by numbered animation clips, and an application section where the learner
 * picks two of four toggles. In the application section, OnStart wires each toggle to flip its own
 * flag and name entry in _Match and then call Check. Check plays the clip for the chosen pair,
 * shows a tip, and clears every selection. Kill stops the attention-pulse tweens that ClickApp
 * starts on the toggle labels, so the labels settle before a new choice is handled.
 */
using DG.Tweening;
using DRASALOR.Core;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class PAPParallelDeterminationController : MathCharacterBase
    {
        [Foldout("对象", true)]
        public GameObject anim;

        public MIIIToggle a;
        public MIIIToggle b;
        public MIIIToggle c;
        public MIIIToggle d;

        /// <summary>
        /// Selection flags for toggles a, b, c and d in that order. Check reads them to pick the
        /// pair, and ClickApp and Check clear them together with _Match.
        /// </summary>
        private bool _T1;
        private bool _T2;
        private bool _T3;
        private bool _T4;

        /// <summary>
        /// Names of the toggles that are currently selected. Check acts once this holds two entries
        /// and then empties it, so between clicks it stays below two.
        /// </summary>
        private List<string> _Match = new List<string>(2);

        /// <summary>
        /// Playback speeds by clip: index 0 for anim1 (introduction), index 1 for anim2 (concept
        /// start), and index p+1 for concept step p. Steps up to progress 5 therefore stay within
        /// the seven slots.
        /// </summary>
        public float[] speed = new float[7];

        /// <summary>
        /// Labels found under toggles a to d in OnStart. ClickApp pulses them and Kill restores
        /// them.
        /// </summary>
        private Text txt1;
        private Text txt2;
        private Text txt3;
        private Text txt4;

        #region 按钮回调
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    // Going back to the last concept step resets the character and closes the
                    // panels before the clip replays.
                    if (progress == 5)
                    {
                        InitCharacter();
                    }
                    // Step p maps to clip anim{p+2} at speed[p+1], the same mapping the right
                    // button uses. For example, progress 3 plays "anim5" at speed[4].
                    PlayAnim($"anim{progress + 2}", speed[progress + 1]);
                    DOShowCharacter();
                    break;
                default:
                    break;
            }
        }

        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    // Progress 0 enters the concept section through ClickConcept, which plays
                    // anim2. Later steps play their numbered clip directly.
                    if (progress == 0)
                    {
                        ClickConcept();
                    }
                    else
                    {
                        PlayAnim($"anim{progress + 2}", speed[progress + 1]);
                        DOShowCharacter();
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }
        #endregion

        #region 初始化
        public override void InitCharacter()
        {
            // Stops any running tweens on the character so that a new show tween does not fight an
            // old one. It also closes the tip and operate panels.
            m_Character.DOKill();
            CloseUIViews(UIPanelName.TipPanel, UIPanelName.OperatePanel);
        }
        #endregion

        #region 标题按钮
        protected override void ClickIntroduce()
        {
            InitCharacter();
            PlayAnim("anim1", speed[0]);
            DOShowCharacter(1, 0.5f, false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            PlayAnim("anim2", speed[1]);
            DOShowCharacter(1, 0.5f, false);
        }

        protected override void ClickApp()
        {
            InitCharacter();
            // Stops label pulses left over from an earlier visit and restores label colour and
            // scale before the selection is reset.
            Kill();
            _Match.Clear();
            _T1 = false;
            _T2 = false;
            _T3 = false;
            _T4 = false;
            if (a)
            {
                a.Init(false);
            }
            if (b)
            {
                b.Init(false);
            }
            if (c)
            {
                c.Init(false);
            }
            if (d)
            {
                d.Init(false);
            }
            PlayAnim("idle");
            // The operate panel and the label pulse wait until the character has finished showing.
            // If no tween comes back, neither of them happens.
            var tw = DOShowCharacter(1, 0.5f, false);
            tw?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
                // Highlights each label in turn, a to d: half a second to full alpha, then half a
                // second back to the dimmed alpha. The whole colour chain takes four seconds.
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
                                            txt4.DOColor(new Color(0, 1, 1, 0.5882353f), 0.5f);
                                        });
                                    });
                                });
                            });
                        });
                    });
                });

                // Runs alongside the colour chain with the same timing. Each label grows to 1.2
                // and shrinks back to 1, so the colour and scale pulses stay in step on the same
                // label.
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
                                            txt4.transform.DOScale(1f, 0.5f);
                                        });
                                    });
                                });
                            });
                        });
                    });
                });
            });
        }

        protected override void OpenAnim()
        {
            PlayAnim("anim1", speed[0]);
            base.OpenAnim();
        }
        #endregion

        protected override void OnStart()
        {
            // Caches the Animation that PlayAnim presumably drives.
            if (anim)
            {
                m_Animation = anim.GetComponent<Animation>();
            }
            if (a)
            {
                txt1 = a.GetComponentInChildren<Text>();
                a.onBtnClick.AddListener(() =>
                {
                    // Any click first cancels the label pulse and hides an earlier tip, so the
                    // feedback for the new choice starts from a clean state.
                    Kill();
                    CloseUIViews(UIPanelName.TipPanel);
                    // Flips this toggle's flag and keeps _Match in step with it. A second click on
                    // the same toggle removes its name again, so a single toggle never counts as a
                    // pair.
                    _T1 = !_T1;

                    if (_T1)
                    {
                        _Match.AddT(a.name);
                    }
                    else
                    {
                        _Match.RemoveT(a.name);
                    }
                    // Each toggle handler ends here. Check only acts once two toggles are
                    // selected.
                    Check();
                });
            }
            if (b)
            {
                txt2 = b.GetComponentInChildren<Text>();
                b.onBtnClick.AddListener(() =>
                {
                    Kill();
                    CloseUIViews(UIPanelName.TipPanel);
                    _T2 = !_T2;

                    if (_T2)
                    {
                        _Match.AddT(b.name);
                    }
                    else
                    {
                        _Match.RemoveT(b.name);
                    }
                    Check();
                });
            }
            if (c)
            {
                txt3 = c.GetComponentInChildren<Text>();
                c.onBtnClick.AddListener(() =>
                {
                    Kill();
                    CloseUIViews(UIPanelName.TipPanel);
                    _T3 = !_T3;

                    if (_T3)
                    {
                        _Match.AddT(c.name);
                    }
                    else
                    {
                        _Match.RemoveT(c.name);
                    }
                    Check();
                });
            }

            if (d)
            {
                txt4 = d.GetComponentInChildren<Text>();
                d.onBtnClick.AddListener(() =>
                {
                    Kill();
                    CloseUIViews(UIPanelName.TipPanel);
                    _T4 = !_T4;

                    if (_T4)
                    {
                        _Match.AddT(d.name);
                    }
                    else
                    {
                        _Match.RemoveT(d.name);
                    }
                    Check();
                });
            }
        }

        private void Check()
        {
            // With two selections, the first matching pair in the order below wins. For example,
            // choosing a then c sets _T1 and _T3, which plays "ac" at speed 0.4 and opens tip page
            // 0.
            if (_Match.Count >= 2)
            {
                if (_T1 && _T2)
                {
                    PlayAnim("ab");
                    OpenUIView(UIPanelName.TipPanel, 1);
                }
                else if (_T1 && _T3)
                {
                    // Pairs a–c and b–d share the slower clip speed and tip page 0. The other four
                    // pairs use the default speed and tip page 1.
                    PlayAnim("ac", 0.4f);
                    OpenUIView(UIPanelName.TipPanel, 0);
                }
                else if (_T1 && _T4)
                {
                    PlayAnim("ad");
                    OpenUIView(UIPanelName.TipPanel, 1);
                }
                else if (_T2 && _T3)
                {
                    PlayAnim("bc");
                    OpenUIView(UIPanelName.TipPanel, 1);
                }
                else if (_T2 && _T4)
                {
                    PlayAnim("bd", 0.4f);
                    OpenUIView(UIPanelName.TipPanel, 0);
                }
                else if (_T4 && _T3)
                {
                    PlayAnim("cd");
                    OpenUIView(UIPanelName.TipPanel, 1);
                }

                // After any pair has been judged, all flags, names and toggle visuals are cleared.
                // The next choice therefore starts from nothing selected.
                _Match.Clear();
                _T1 = false;
                _T2 = false;
                _T3 = false;
                _T4 = false;
                if (a)
                {
                    a.Init(false);
                }
                if (b)
                {
                    b.Init(false);
                }
                if (c)
                {
                    c.Init(false);
                }
                if (d)
                {
                    d.Init(false);
                }
            }
        }

        /// <summary>
        /// Stops colour and scale tweens on all four labels. Each label's colour is then set from
        /// its toggle's IsOn, full alpha when on and dimmed when off, and its scale is set back to
        /// 1. This uses all four labels and toggles.
        /// </summary>
        private void Kill()
        {
            txt1.DOKill();
            txt2.DOKill();
            txt3.DOKill();
            txt4.DOKill();
            txt1.transform.DOKill();
            txt2.transform.DOKill();
            txt3.transform.DOKill();
            txt4.transform.DOKill();

            txt1.color = a.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt2.color = b.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt3.color = c.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt4.color = d.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt1.transform.localScale = Vector3.one;
            txt2.transform.localScale = Vector3.one;
            txt3.transform.localScale = Vector3.one;
            txt4.transform.localScale = Vector3.one;
        }
    }
}
