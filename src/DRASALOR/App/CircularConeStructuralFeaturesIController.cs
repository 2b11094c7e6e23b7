/*
 * Runs a lesson screen with introduce, concept and app modes. The left and right button overrides
 * step through seven concept objects. In app mode the user picks two of four points, A to D, as a
 * rotation axis. Each toggle click flips its own flag and passes a letter to T, which collects
 * letters in _Match. Once two are held, a valid pair tweens qi and zhuan into that axis pose and
 * starts the Wait coroutine, while an invalid pair shows a tip; Wait plays the pair's animations,
 * then clears the selection and reopens the operate panel. OnStart must run first, because it
 * caches the toggle texts that Kill and ClickApp use.
 */
using DG.Tweening;
using DRASALOR.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class CircularConeStructuralFeaturesIController : MathCharacterBase
    {
        /// <summary>
        /// anim1 to anim7 are the introduce and concept steps, and app is the root shown in app
        /// mode; OnStart takes app's Animation component as m_Animation.
        /// </summary>
        [Foldout("对象",true)]
        public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject anim6;
        public GameObject anim7;
        public GameObject app;

        [Foldout("App", true)]
        public MIIIToggle toggle1;
        public MIIIToggle toggle2;
        public MIIIToggle toggle3;
        public MIIIToggle toggle4;
        public Transform qi;
        public Transform zhuan;
        public GameObject[] abcd;
        /// <summary>
        /// Each pos/rot pair is the local position and rotation that qi is tweened to when that
        /// pair of points becomes the axis; zhuan is rotated back to zero at the same time.
        /// </summary>
        public Vector3 abPos, abRot, bcPos, bcRot, cdPos, cdRot, acPos, acRot;

        /// <summary>
        /// Axis whose pose qi currently holds. It starts as "AB" and ClickApp resets it to "AB", so
        /// choosing A and B first replays the animation in place without the 3-second move.
        /// </summary>
        private string _AnimName = "AB";
        /// <summary>
        /// Each flag mirrors one toggle's on state: a click flips it, and every resolved or
        /// rejected selection clears all four.
        /// </summary>
        private bool _T1 = false;
        private bool _T2 = false;
        private bool _T3 = false;
        private bool _T4 = false;

        private Text txt1;
        private Text txt2;
        private Text txt3;
        private Text txt4;

        /// <summary>
        /// Back navigation. In Concept mode each progress value passes two neighbouring steps to
        /// CommonProgress in the reverse order of ClickBtnRight, so the steps are walked toward
        /// anim2.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    {
                        // The tag direction is switched before the step change, while the right
                        // button uses SwitchTagSeq.
                        SwitchTagBack();
                        switch (progress)
                        {
                            // Example: at progress 0 the back button pairs anim3 with anim2,
                            // whereas the forward button at progress 0 pairs anim1 with anim2.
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
                                // The last back step does not use CommonProgress; it resets
                                // everything and shows anim7 directly, passing true as the third
                                // DOShowCharacter argument.
                                InitCharacter();
                                SetObjActive(anim7);
                                DOShowCharacter(1.0f, 0.5f, true);
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Forward navigation. In Concept mode each progress value from 0 to 5 pairs one step with
        /// the next, anim1 to anim2 up to anim6 to anim7; in App mode it restarts the app mode
        /// through ClickApp.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    {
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
                        }
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Shared reset used by every mode entry. Stopping coroutines ends a running Wait, and
        /// killing the tweens on m_Character and qi keeps an old tween from finishing on the new
        /// mode's objects.
        /// </summary>
        public override void InitCharacter()
        {
            StopAllCoroutines();
            DOKill(m_Character);
            if (qi)
            {
                qi.DOKill();
            }
            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(anim7, false);
            SetObjActive(app, false);
            // This leaves the tag direction forward after every reset, whichever button led here.
            SwitchTagSeq();

            // Tip and operate panels are closed so that no hint from the app mode stays on screen
            // in the other modes.
            CloseUIViews(UIPanelName.TipPanel, UIPanelName.OperatePanel);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim1);
            DOShowCharacter(1.0f, 0.5f);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2);
            DOShowCharacter(1.0f, 0.5f);
        }

        /// <summary>
        /// Enters app mode with fresh state. Kill stops the text highlight tweens, the flags and
        /// _Match are cleared, and the toggles are set off. The animation is then reset to the idle
        /// and AB poses before the character is shown.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            Kill();
            _T1 = false;
            _T2 = false;
            _T3 = false;
            _T4 = false;
            _AnimName = "AB";
            // _Match must be emptied together with the flags; otherwise a leftover letter would
            // pair with the user's first pick.
            _Match.Clear();
            Init();
            SetObjActive(app);
            SetObjsActive(abcd);
            StopAllAnim();
            ResetAnim("idle");
            ResetAnim("AB");
            // The null-conditional means that when DOShowCharacter returns null, neither the
            // operate panel nor the highlights start.
            DOShowCharacter(1.0f, 0.5f)?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
                // Highlight chain: each text rises to full alpha and falls back over 0.5 s each,
                // one text after another, which takes 4 s for the four texts.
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
                // Scale pulse to 1.2 and back, running alongside the colour chain with the same
                // timings, so each text pulses in size while its colour peaks.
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

        /// <summary>
        /// The tag panel opens only after the opening animation ends.
        /// </summary>
        protected override void OpenAnimEnd()
        {
            OpenUIView(UIPanelName.TagPanel);
        }

        /// <summary>
        /// Caches the texts, wires the four toggles and hides every step except anim1, which is
        /// left as the scene sets it.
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
                // Every toggle handler first calls Kill to stop the highlight chain and any qi or
                // zhuan move. It then stops a running Wait and closes the current tip before
                // flipping its flag.
                toggle1.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();
                    CloseUIViews(UIPanelName.TipPanel);
                    _T1 = !_T1;
                    T(_T1, "A");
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
                    _T2 = !_T2;
                    T(_T2, "B");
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
                    _T3 = !_T3;
                    T(_T3, "C");
                });
            }
            if (toggle4)
            {
                txt4 = toggle4.GetComponentInChildren<Text>();
                toggle4.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();
                    CloseUIViews(UIPanelName.TipPanel);
                    _T4 = !_T4;
                    T(_T4, "D");
                });
            }
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(anim7, false);
            SetObjActive(app, false);
        }

        /// <summary>
        /// Letters currently picked, in click order. The capacity of 2 matches the rule in T that a
        /// selection is resolved as soon as two letters are present.
        /// </summary>
        private List<string> _Match = new List<string>(2);
        /// <summary>
        /// Handles one toggle change for letter s. When the toggle is turned off, s is only
        /// removed. When it is turned on, s is added, and either a prompt for a second point
        /// appears or the pair is resolved.
        /// </summary>
        private void T(bool t, string s)
        {
            if (t)
            {
                // A repeated letter is not added twice, so the count grows only with distinct
                // points.
                if (!_Match.Contains(s))
                {
                    _Match.Add(s);
                }
                // Every branch below clears _Match, so the count never stays at 2 or more after
                // this block.
                if (_Match.Count >= 2)
                {
                    bool isBar = false;
                    string animName = "";
                    Vector3 pos = Vector3.zero;
                    Vector3 rot = Vector3.zero;
                    // Only four pairs are accepted; the order of the letters does not matter
                    // because Contains is checked. Example: picking C and then B matches the "BC"
                    // branch, while A with D or B with D matches none.
                    if (_Match.Contains("A") && _Match.Contains("B"))
                    {
                        isBar = true;
                        animName = "AB";
                        pos = abPos;
                        rot = abRot;
                    }
                    else if (_Match.Contains("B") && _Match.Contains("C"))
                    {
                        isBar = true;
                        animName = "BC";
                        pos = bcPos;
                        rot = bcRot;
                    }
                    else if (_Match.Contains("C") && _Match.Contains("D"))
                    {
                        isBar = true;
                        animName = "CD";
                        pos = cdPos;
                        rot = cdRot;
                    }
                    else if (_Match.Contains("A") && _Match.Contains("C"))
                    {
                        isBar = true;
                        animName = "AC";
                        pos = acPos;
                        rot = acRot;
                    }
                    // A valid axis hides the points, the operate panel and the selection before
                    // the animation plays, so the user cannot pick again mid-sequence.
                    if (isBar)
                    {
                        StopAllAnim();
                        ResetAnim("idle");
                        SetObjsActive(abcd, false);
                        CloseUIView(UIPanelName.OperatePanel);
                        _T1 = false;
                        _T2 = false;
                        _T3 = false;
                        _T4 = false;
                        _Match.Clear();
                        Init();
                        // When the axis is unchanged, qi is already in that pose, so the animation
                        // resets and Wait starts at once.
                        if (_AnimName == animName)
                        {
                            ResetAnim(_AnimName);
                            SetObjsActive(abcd);
                            StartCoroutine("Wait");
                        }
                        else
                        {
                            // _AnimName is updated before the tween, so the OnComplete below reads
                            // the new axis.
                            _AnimName = animName;
                            qi.DOKill();
                            zhuan.DOKill();
                            // The animation reset, the point display and Wait all run only when
                            // the 3-second move ends. A Kill from a toggle click cancels this
                            // callback, so they do not run then.
                            qi.DOLocalMove(pos, 3.0f).OnComplete(() =>
                            {
                                ResetAnim(_AnimName);
                                SetObjsActive(abcd);
                                StartCoroutine("Wait");
                            });
                            qi.DOLocalRotate(rot, 3.0f);
                            // zhuan is returned to zero rotation in step with qi's move.
                            zhuan.DOLocalRotate(Vector3.zero, 3.0f);
                        }
                    }
                    else
                    {
                        // Rejected pair: the tip is built from the two letters in click order, and
                        // the selection is reset so the user starts over.
                        _T1 = false;
                        _T2 = false;
                        _T3 = false;
                        _T4 = false;
                        OpenUIView(UIPanelName.TipPanel, _Match[0] + _Match[1] + "不能为轴，请重新选择两个点");
                        _Match.Clear();
                        Init();
                    }
                }
                else if (_Match.Count == 1)
                {
                    // With one letter held, the user is prompted to pick a second point.
                    OpenUIView(UIPanelName.TipPanel, "请再选一个点");
                }
            }
            else if (_Match.Contains(s))
            {
                // Turning a toggle off removes its letter, so a later second pick pairs only with
                // the letters still on.
                _Match.Remove(s);
            }
        }

        /// <summary>
        /// Sets all four toggles to off. The flags and _Match are cleared separately, and every
        /// caller clears them as well.
        /// </summary>
        private void Init()
        {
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
        }

        /// <summary>
        /// Cancels all highlight tweens and snaps each text to the resting colour that matches its
        /// toggle's IsOn state, at scale 1. It also kills the qi and zhuan tweens, so a toggle
        /// click always stops a pending axis move.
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
            txt1.color = toggle1.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt2.color = toggle2.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt3.color = toggle3.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt4.color = toggle4.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt1.transform.localScale = Vector3.one;
            txt2.transform.localScale = Vector3.one;
            txt3.transform.localScale = Vector3.one;
            txt4.transform.localScale = Vector3.one;
            qi.DOKill();
            zhuan.DOKill();
        }

        /// <summary>
        /// Scripted sequence for the chosen axis. It shows the axis tip, waits 3 s, plays the axis
        /// animation, waits 4 s, shows the result tip and plays the follow-up animation. Because
        /// StopAllCoroutines in InitCharacter and in the toggle handlers ends it, only a full run
        /// reopens the panel.
        /// </summary>
        private IEnumerator Wait()
        {
            switch (_AnimName)
            {
                case "AB":
                    OpenUIView(UIPanelName.TipPanel, "以斜边AB为旋转轴");
                    break;
                case "AC":
                    OpenUIView(UIPanelName.TipPanel, "以直角边AC为旋转轴");
                    break;
                case "BC":
                    OpenUIView(UIPanelName.TipPanel, "以直角边BC为旋转轴");
                    break;
                case "CD":
                    OpenUIView(UIPanelName.TipPanel, "以三角形斜边上的高CD为旋转轴");
                    break;
            }
            yield return new WaitForSeconds(3.0f);
            PlayAnim(_AnimName);
            // The 4-second wait gives the first animation time to play before the result tip
            // replaces the axis tip.
            yield return new WaitForSeconds(4.0f);
            switch (_AnimName)
            {
                case "AB":
                    OpenUIView(UIPanelName.TipPanel, "以斜边为旋转轴，形成两个圆锥的组合体");
                    break;
                case "AC":
                // AC and BC share one result tip, while AB and CD each have their own.
                case "BC":
                    OpenUIView(UIPanelName.TipPanel, "以直角边为旋转轴，形成圆锥体");
                    break;
                case "CD":
                    OpenUIView(UIPanelName.TipPanel, "以三角形斜边上的高为旋转轴，形成圆锥体");
                    break;
            }
            // Selection state is cleared again here, at the end of the sequence, and the operate
            // panel is only reopened here.
            PlayAnim(_AnimName + 2);
            _T1 = false;
            _T2 = false;
            _T3 = false;
            _T4 = false;
            _Match.Clear();
            Init();
            OpenUIView(UIPanelName.OperatePanel);
        }
    }
}
