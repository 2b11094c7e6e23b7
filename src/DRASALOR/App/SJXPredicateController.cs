/*
 * Drives a character scene in three modes: the introduce and concept steps play numbered animation
 * clips, and the app step lets the user pick labelled toggles. ClickBtnLeft and ClickBtnRight
 * route by button state and progress. ClickApp clears the five flags, the toggles and the
 * selection list, then opens the operate panel and pulses the labels one after another. Each
 * toggle click stops tweens and coroutines, flips its flag, updates the list and calls Check; a
 * recognised pair starts coroutine S, which plays a clip and then calls ClickApp again. The label
 * Text references used by Kill and the pulses are assigned only in OnStart.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DRASALOR.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace DRASALOR.App
{
    public class SJXPredicateController : MathCharacterBase
    {
        [Foldout("对象", true)]
        public GameObject anim;
        /// <summary>
        /// Clip "animN" always plays at speed[N-1]: anim1 uses speed[0], anim2 uses speed[1], and
        /// step clips use speed[progress + 1]. Six entries cover anim1 through anim6, so progress
        /// may reach at most 4.
        /// </summary>
        public float[] speed = new float[6];

        public MIIIToggle toggle1;
        public MIIIToggle toggle2;
        public MIIIToggle toggle3;
        public MIIIToggle toggle4;
        public MIIIToggle toggle5;

        /// <summary>
        /// Selection flags, one per toggle. Check reads them to find which pair is chosen, while
        /// _List only supplies the count.
        /// </summary>
        private bool _T1;
        private bool _T2;
        private bool _T3;
        private bool _T4;
        private bool _T5;

        private Text txt1;
        private Text txt2;
        private Text txt3;
        private Text txt4;
        private Text txt5;

        /// <summary>
        /// Holds the names of the toggles that are currently on; it is added to and removed from in
        /// step with the flags. The 2 is only the initial capacity, not a limit.
        /// </summary>
        private List<string> _List = new List<string>(2);


        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;

                case BtnState.Concept:
                    // At progress 4 the scene is reset first, which stops coroutines, kills
                    // character tweens and closes the operate and tip panels, before the step clip
                    // plays.
                    if (progress == 4)
                    {
                        InitCharacter();
                    }
                    // Example: a left click at progress 2 plays "anim4" at speed[3].
                    PlayAnim("anim" + (progress + 2), speed[progress + 1], PlayMode.StopSameLayer);
                    DOShowCharacter(1f, 0.5f, true);
                    break;
            }
        }

        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    // Progress 0 hands off to ClickConcept, which plays anim2 with speed[1].
                    // Otherwise, progress 1 plays "anim3" at speed[2].
                    if (progress == 0)
                    {
                        ClickConcept();
                        return;
                    }
                    PlayAnim("anim" + (progress + 2), speed[progress + 1], PlayMode.StopSameLayer);
                    DOShowCharacter(1f, 0.5f, true);
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Common reset used by every mode. StopAllCoroutines also cancels a pending S, so its
        /// delayed ClickApp never fires.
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
            PlayAnim("anim1", speed[0], PlayMode.StopSameLayer);
            DOShowCharacter(1f, 0.5f, false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            PlayAnim("anim2", speed[1], PlayMode.StopSameLayer);
            DOShowCharacter(1f, 0.5f, false);
        }

        protected override void ClickApp()
        {
            InitCharacter();
            // Stops any label pulses still running and snaps the labels back to scale 1 before the
            // toggles are cleared below.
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
            _List.Clear();
            PlayAnim("idle", 1f, PlayMode.StopSameLayer);
            // The conditional access means that if DOShowCharacter returns null, neither the
            // operate panel nor the label pulses start.
            DOShowCharacter(1f, 0.5f, false)?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);

                // Colour chain: each label brightens to alpha 1 over 0.5 s, then dims back to
                // 0.5882353, the same dimmed alpha Kill uses for toggles that are off. Only then
                // does the next label start. Ten 0.5 s steps take 5 s in all.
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

                // Scale chain running alongside the colour chain. Each label grows to 1.2 and
                // shrinks back to 1 in the same one-second window as its colour pulse.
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
        /// Starts anim1 before the base open logic runs.
        /// </summary>
        protected override void OpenAnim()
        {
            PlayAnim("anim1", speed[0], PlayMode.StopSameLayer);
            base.OpenAnim();
        }

        protected override void OnStart()
        {
            // The Animation component on the anim object becomes m_Animation.
            if (anim)
            {
                m_Animation = anim.GetComponent<Animation>();
            }
            // Each toggle's first child Text becomes its label. The five listeners below differ
            // only in the toggle, flag and label they use.
            if (toggle1)
            {
                txt1 = toggle1.GetComponentInChildren<Text>();
                // Kill runs first so a click cancels the running pulse and resets each label from
                // the toggle's IsOn state. StopAllCoroutines cancels a pending S, so a reset from
                // an earlier match does not arrive mid-selection.
                toggle1.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();
                    PlayAnim("idle", 1f, PlayMode.StopSameLayer);
                    // Flag and list change together, so the list count matches the number of flags
                    // set.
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
                toggle2.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();
                    PlayAnim("idle", 1f, PlayMode.StopSameLayer);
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
                toggle3.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();
                    PlayAnim("idle", 1f, PlayMode.StopSameLayer);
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
                toggle4.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();
                    PlayAnim("idle", 1f, PlayMode.StopSameLayer);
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
                toggle5.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();
                    PlayAnim("idle", 1f, PlayMode.StopSameLayer);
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

        private void Check()
        {
            // The tip panel is closed on every click. With fewer than two selections, nothing else
            // happens.
            CloseUIView(UIPanelName.TipPanel);
            // Pairs are tested in a fixed order, so if more than two flags were set the first
            // match wins. For example, toggles 1, 2 and 4 give "ab", not "jiaob".
            if (_List.Count >= 2)
            {
                if (_T1 && _T2)
                {
                    CloseUIView(UIPanelName.OperatePanel);
                    // The index passed to the tip panel is 0 for ab, ac and bc; 2 for jiaob and
                    // jiaoa; 1 for jiaoabc; and 3 when no pair matches.
                    OpenUIView(UIPanelName.TipPanel, 0);
                    // S is started by name with the clip name as its argument. The operate panel
                    // stays closed until S calls ClickApp, which reopens it.
                    StartCoroutine("S", "ab");
                }
                else if (_T1 && _T3)
                {
                    CloseUIView(UIPanelName.OperatePanel);
                    OpenUIView(UIPanelName.TipPanel, 0);
                    StartCoroutine("S", "ac");
                }
                else if (_T2 && _T3)
                {
                    CloseUIView(UIPanelName.OperatePanel);
                    OpenUIView(UIPanelName.TipPanel, 0);
                    StartCoroutine("S", "bc");
                }
                else if (_T2 && _T4)
                {
                    CloseUIView(UIPanelName.OperatePanel);
                    OpenUIView(UIPanelName.TipPanel, 2);
                    StartCoroutine("S", "jiaob");
                }
                else if (_T1 && _T5)
                {
                    CloseUIView(UIPanelName.OperatePanel);
                    OpenUIView(UIPanelName.TipPanel, 2);
                    StartCoroutine("S", "jiaoa");
                }
                else if (_T4 && _T5)
                {
                    CloseUIView(UIPanelName.OperatePanel);
                    OpenUIView(UIPanelName.TipPanel, 1);
                    StartCoroutine("S", "jiaoabc");
                }
                else
                {
                    // An unrecognised pair, such as toggles 1 and 4, clears every flag, toggle and
                    // list entry. Tip 3 is then shown, and the operate panel stays open for
                    // another try.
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
                    _List.Clear();
                    OpenUIView(UIPanelName.TipPanel, 3);
                }
            }
        }


        /// <summary>
        /// Plays the chosen clip at speed 0.8, waits for its scaled length plus 3 s, then restarts
        /// the selection round. Example: a 2 s clip gives 2 / 0.8 + 3 = 5.5 s before ClickApp runs.
        /// </summary>
        IEnumerator S(string name)
        {
            PlayAnim(name, 0.8f, PlayMode.StopSameLayer);
            yield return new WaitForSeconds(GetAnimLength(name) / 0.8f + 3f);
            ClickApp();
        }

        /// <summary>
        /// Stops all colour and scale tweens on the five labels, then sets each label's resting
        /// look. A toggle that is on gets alpha 1, one that is off gets alpha 0.5882353, and every
        /// label gets scale 1. All five labels and toggles are used without checks, so every one
        /// must be assigned.
        /// </summary>
        private void Kill()
        {
            txt1.DOKill(false);
            txt2.DOKill(false);
            txt3.DOKill(false);
            txt4.DOKill(false);
            txt5.DOKill(false);

            txt1.transform.DOKill(false);
            txt2.transform.DOKill(false);
            txt3.transform.DOKill(false);
            txt4.transform.DOKill(false);
            txt5.transform.DOKill(false);

            txt1.color = toggle1.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt2.color = toggle2.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt3.color = toggle3.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt4.color = toggle4.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt5.color = toggle5.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);

            txt1.transform.localScale = Vector3.one;
            txt2.transform.localScale = Vector3.one;
            txt3.transform.localScale = Vector3.one;
            txt4.transform.localScale = Vector3.one;
            txt5.transform.localScale = Vector3.one;
        }
    }
}
