/*
 * Runs a lesson in three modes on one shared character: an intro that shows anim1, a concept walk
 * through anim2 to anim7 paged by the left and right buttons, and an App mode where the user picks
 * two of the points A to D with four toggles. A pick goes from a toggle listener into T, which
 * collects letters in _Match. Once two are held, RotAndPos turns the pair into a pose for qi and
 * an animation name, and the Wait coroutine plays that animation and its follow-up before
 * reopening the selection. InitCharacter is the shared reset that each mode entry calls first.
 * OnStart must run before Kill, because Kill reads the label Text fields that OnStart fills.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using DRASALOR.Core;

namespace DRASALOR.App
{
    /// <summary>
    /// 圆柱结构特征(带组件)
    /// </summary>
    public class CylinderlStructuralFeaturesIController : MathCharacterBase
    {
        [Foldout("对象", true)]
        public GameObject anim1;
        public GameObject anim2, anim3, anim4, anim5, anim6, anim7;
        public GameObject app;

        [Foldout("App", true)]
        public MIIIToggle toggle1;
        public MIIIToggle toggle2, toggle3, toggle4;
        /// <summary>
        /// qi is the piece that is moved and turned into each pair's pose; zhuan is only ever
        /// turned back to zero rotation, over the same three seconds.
        /// </summary>
        public Transform qi, zhuan;
        public GameObject[] abcd;
        /// <summary>
        /// Target local position and Euler rotation of qi for each point pair; RotAndPos reads only
        /// the pair that matches _Match.
        /// </summary>
        public Vector3 abPos, abRot, bcPos, bcRot, cdPos, cdRot, adPos, adRot, acPos, acRot, bdPos, bdRot;

        /// <summary>
        /// Name of the pair qi was last posed for. ClickApp sets it to AB and resets the AB
        /// animation, so picking A and B first skips the move and goes straight to Wait.
        /// </summary>
        private string _AnimName = "AB";
        /// <summary>
        /// Letters of the picked points with no duplicates, since T checks Contains before adding;
        /// it is cleared after each pair is used.
        /// </summary>
        private List<string> _Match = new List<string>(2);

        /// <summary>
        /// Flip state of each toggle as seen by its listener; each click inverts it and passes the
        /// new value to T, so the first click selects and the second deselects.
        /// </summary>
        private bool _T1, _T2, _T3, _T4;
        private Text txt1, txt2, txt3, txt4;

        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            // In both button handlers progress is the step being moved to, and each case shows the
            // anim at progress plus two. For example, progress 3 shows anim5 and hides the
            // neighbouring step it came from.
            switch (btnState)
            {
                case BtnState.Introduce: ClickIntroduce(); break;
                case BtnState.Concept:
                    SwitchTagBack(-1);
                    switch (progress)
                    {
                        case 0:
                            SetObjActive(anim3, false);
                            SetObjActive(anim2, true);
                            DOShowCharacter(1f, 0.5f, true);
                            break;
                        case 1:
                            SetObjActive(anim4, false);
                            SetObjActive(anim3, true);
                            DOShowCharacter(1f, 0.5f, true);
                            break;
                        case 2:
                            SetObjActive(anim5, false);
                            SetObjActive(anim4, true);
                            DOShowCharacter(1f, 0.5f, true);
                            break;
                        case 3:
                            SetObjActive(anim6, false);
                            SetObjActive(anim5, true);
                            DOShowCharacter(1f, 0.5f, true);
                            break;
                        case 4:
                            SetObjActive(anim7, false);
                            SetObjActive(anim6, true);
                            DOShowCharacter(1f, 0.5f, true);
                            break;
                        case 5:
                            // Stepping back to the last step calls InitCharacter instead of hiding
                            // one object, which clears every anim object and app before anim7 is
                            // shown again.
                            InitCharacter();
                            SetObjActive(anim7, true);
                            DOShowCharacter(1f, 0.5f, true);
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
                    SwitchTagSeq(-1);
                    switch (progress)
                    {
                        case 0:
                            SetObjActive(anim1, false);
                            SetObjActive(anim2, true);
                            DOShowCharacter(1f, 0.5f, true);
                            break;
                        case 1:
                            SetObjActive(anim2, false);
                            SetObjActive(anim3, true);
                            DOShowCharacter(1f, 0.5f, true);
                            break;
                        case 2:
                            SetObjActive(anim3, false);
                            SetObjActive(anim4, true);
                            DOShowCharacter(1f, 0.5f, true);
                            break;
                        case 3:
                            SetObjActive(anim4, false);
                            SetObjActive(anim5, true);
                            DOShowCharacter(1f, 0.5f, true);
                            break;
                        case 4:
                            SetObjActive(anim5, false);
                            SetObjActive(anim6, true);
                            DOShowCharacter(1f, 0.5f, true);
                            break;
                        case 5:
                            SetObjActive(anim6, false);
                            SetObjActive(anim7, true);
                            DOShowCharacter(1f, 0.5f, true);
                            break;
                    }
                    break;
                case BtnState.App: ClickApp(); break;
            }
        }

        public override void InitCharacter()
        {
            // Stops Wait and kills the tweens on the character, qi and zhuan without completing
            // them, so no pending OnComplete reopens panels or plays animations after a mode
            // change.
            StopAllCoroutines();
            m_Character.DOKill(false);
            if (qi) qi.DOKill();
            if (zhuan) zhuan.DOKill();
            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(anim7, false);
            SetObjActive(app, false);
            SwitchTagSeq(-1);
            CloseUIViews(UIPanelName.TipPanel, UIPanelName.OperatePanel);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim1, true);
            DOShowCharacter(1f, 0.5f, false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2, true);
            DOShowCharacter(1f, 0.5f, false);
        }

        protected override void ClickApp()
        {
            InitCharacter();

            // Kill runs after InitCharacter and reads txt1 to txt4 and the toggles, so OnStart
            // must already have found them.
            Kill();

            _T1 = false;
            _T2 = false;
            _T3 = false;
            _T4 = false;
            _AnimName = "AB";
            _Match.Clear();
            // Init clears the toggles, so all four start unselected, in step with the flags
            // cleared above.
            Init();

            SetObjActive(app, true);
            SetObjsActive(abcd, true);

            StopAllAnim();
            ResetAnim("idle");
            // The pose is reset to AB, which matches _AnimName, so a first pick of A and B needs
            // no move.
            ResetAnim("AB");
            // The null-conditional covers a null return from DOShowCharacter; in that case the
            // operate panel and the hint pulses never start.
            DOShowCharacter(1f, 0.5f, false)
                ?.OnComplete(() =>
                {
                    OpenUIView(UIPanelName.OperatePanel);

                    //圆动画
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

                    // A scale pulse to 1.2 and back runs alongside the colour chain on the same
                    // timing, so each label swells while it brightens.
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

        protected override void OpenAnimEnd()
        {
            OpenUIView(UIPanelName.TagPanel);
        }

        protected override void OnStart()
        {
            if (app) m_Animation = app.GetComponent<Animation>();
            if (toggle1)
            {
                txt1 = toggle1.GetComponentInChildren<Text>();
                // Every toggle listener stops the label pulses and pose tweens, stops Wait, and
                // closes the tip before flipping its flag, so a click during a running sequence
                // cancels it.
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
        /// Adds or removes the letter s according to the new toggle state t. Example: clicking A
        /// gives _Match [A] and shows the tip panel, then clicking C gives [A, C], which reaches
        /// RotAndPos. Clicking A twice instead gives [A] and then [].
        /// </summary>
        private void T(bool t, string s)
        {
            if (t)
            {
                if (!_Match.Contains(s)) _Match.Add(s);
                // Reached when two points are picked. The points are hidden and the operate panel
                // is closed, so no third point can be picked while the shape moves. The toggles
                // are cleared, and so are _T1.._T4 and _Match once RotAndPos has read the pair,
                // so a point picked while the shape turns starts a new selection.
                if (_Match.Count >= 2)
                {
                    StopAllAnim();
                    ResetAnim("idle");
                    SetObjsActive(abcd, false);
                    CloseUIView(UIPanelName.OperatePanel);
                    Init();
                    RotAndPos();
                    _T1 = false;
                    _T2 = false;
                    _T3 = false;
                    _T4 = false;
                    _Match.Clear();
                }
                else if (_Match.Count == 1)
                {
                    // The tip asks for one more point while only one letter is held.
                    OpenUIView(UIPanelName.TipPanel, "请再选一个点");
                }
            }
            else
            {
                if (_Match.Contains(s))
                {
                    _Match.Remove(s);
                }
            }
        }

        //旋转和移动
        void RotAndPos()
        {
            // Without qi nothing moves and Wait never starts.
            if (qi)
            {

                //初始化位置
                qi.DOKill();
                zhuan.DOKill();
                // Two distinct letters out of four form one of exactly six pairs, and each branch
                // below covers one of them, so animName is never left empty and the order of
                // letters in _Match does not matter.
                Vector3 pos = Vector3.zero, rot = Vector3.zero;
                string animName = "";
                if (_Match.Contains("A") && _Match.Contains("B"))
                {
                    animName = "AB";
                    pos = abPos;
                    rot = abRot;
                }
                else if (_Match.Contains("B") && _Match.Contains("C"))
                {
                    animName = "BC";
                    pos = bcPos;
                    rot = bcRot;
                }
                else if (_Match.Contains("C") && _Match.Contains("D"))
                {
                    animName = "CD";
                    pos = cdPos;
                    rot = cdRot;
                }
                else if (_Match.Contains("A") && _Match.Contains("D"))
                {
                    animName = "AD";
                    pos = adPos;
                    rot = adRot;
                }
                else if (_Match.Contains("A") && _Match.Contains("C"))
                {
                    animName = "AC";
                    pos = acPos;
                    rot = acRot;
                }
                else if (_Match.Contains("B") && _Match.Contains("D"))
                {
                    animName = "BD";
                    pos = bdPos;
                    rot = bdRot;
                }

                // For the same pair as the current pose, qi is already in place, so the animation
                // is reset and Wait starts at once without the three-second move.
                if (_AnimName == animName)
                {
                    ResetAnim(_AnimName);
                    SetObjsActive(abcd, true);
                    StartCoroutine("Wait");
                }
                else
                {
                    _AnimName = animName;
                    // Only the move's OnComplete starts Wait, and the two rotations run alongside
                    // it for the same 3 s. If Kill stops the move first, Wait does not start.
                    qi.DOLocalMove(pos, 3)?.OnComplete(() =>
                    {
                        ResetAnim(_AnimName);
                        SetObjsActive(abcd, true);
                        StartCoroutine("Wait");
                    });
                    // RotateMode.Fast turns by the shortest path rather than spinning through full
                    // turns.
                    qi.DOLocalRotate(rot, 3, RotateMode.Fast);
                    zhuan.DOLocalRotate(Vector3.zero, 3, RotateMode.Fast);
                }
            }
        }

        /// <summary>
        /// Sets all four toggles to off without touching the _T flags, so callers clear those
        /// themselves.
        /// </summary>
        private void Init()
        {
            if (toggle1) toggle1.Init(false);
            if (toggle2) toggle2.Init(false);
            if (toggle3) toggle3.Init(false);
            if (toggle4) toggle4.Init(false);
        }

        /// <summary>
        /// Stops every tween this class starts and snaps the labels to their resting look: full
        /// alpha if the toggle is on, the dimmer alpha if it is off, and scale one.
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
        /// Started by name, so StopAllCoroutines in InitCharacter or a toggle listener cancels it
        /// midway. AC and BD are named as diagonals in the bubble text and the other pairs as
        /// edges. Timeline: bubble, 3 s, animation, 4 s, then the second bubble and the follow-up
        /// animation with a 2 suffix, for example BD then BD2.
        /// </summary>
        private IEnumerator Wait()
        {
            bool isDui = _AnimName == "AC" || _AnimName == "BD";
            OpenUIView(UIPanelName.BubbleTextPanel, isDui ? "以对角线" + _AnimName + "为旋转轴" : "以边长" + _AnimName + "为旋转轴");
            yield return new WaitForSeconds(3);
            PlayAnim(_AnimName);
            yield return new WaitForSeconds(4);
            OpenUIView(UIPanelName.BubbleTextPanel, isDui ? "以对角线为旋转轴，形成两个圆锥的组合体" : "以边长为旋转轴，形成圆柱体");
            PlayAnim(_AnimName + "2");
            // Clears the selection and reopens the operate panel. The points were shown again
            // before Wait started, so a new pair can be picked straight away.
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
