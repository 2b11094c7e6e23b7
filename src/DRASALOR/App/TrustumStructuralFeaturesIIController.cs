/*
 * Runs a stepped lesson about a frustum through stage objects anim1 to anim10, plus an app mode
 * where the learner picks four points on an upper and a lower ring. The cursor is given by _Index
 * (0..6) and _IsUp, and moves with Left, Right and UpOrDown; OnStart wires these to the toggle's
 * events together with Cancel and QueDing. Selected names are kept in _Match with their
 * highlights. On the fourth pick, QueDing checks whether they are O, O' and one lettered pair X',
 * X. A match shows gao, plays the named clip and runs R, which highlights the picks, shows a tip
 * and later resets; any other set shows a failure tip, and A resets after three seconds.
 */
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;

using HighlightPlus;

using DRASALOR.Core;

using UnityEngine;

namespace DRASALOR.App
{
    /// <summary>
    /// 棱台几何特性II
    /// </summary>
    public class TrustumStructuralFeaturesIIController : MathCharacterBase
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

        public GameObject anim9;

        public GameObject anim10;

        public GameObject app;

        [Foldout("App", true)]
        public MIIToggle toggle;

        /// <summary>
        /// Highlights for the upper-ring points, parallel by index to up. D and QueDing read the
        /// same index from both arrays.
        /// </summary>
        public HighlightEffect[] upE;

        public HighlightEffect[] downE;

        /// <summary>
        /// Shown together with a successful match and hidden again by every reset.
        /// </summary>
        public GameObject gao;

        /// <summary>
        /// Upper-ring point objects. Because _Index wraps over 0..6, up, down, upE and downE each
        /// need at least seven entries.
        /// </summary>
        public GameObject[] up;

        public GameObject[] down;

        /// <summary>
        /// Cursor position on the current ring, in 0..6; it is kept when the ring is switched.
        /// </summary>
        private int _Index = 0;

        /// <summary>
        /// Which ring the cursor is on: true for up, false for down.
        /// </summary>
        private bool _IsUp = true;

        /// <summary>
        /// Maps selected point names to their highlights. R enables each of these highlights, and
        /// Hide keeps selected points visible.
        /// </summary>
        private Dictionary<string, HighlightEffect> _Match = new Dictionary<string, HighlightEffect>(4);

        public void Left()
        {
            // Steps left with wrap-around from 0 to 6.
            _Index--;

            if (_Index < 0)
            {
                _Index = 6;
            }

            // Hide runs before D so the old cursor point is hidden, if unselected, before D shows
            // the new one; in the reverse order, D's new point could be hidden again.
            Hide();
            D();
        }

        public void Right()
        {
            _Index++;

            if (_Index > 6)
            {
                _Index = 0;
            }

            Hide();
            D();
        }

        public void UpOrDown()
        {
            // Both the up and down events flip the ring. The index stays the same, so up index 3
            // becomes down index 3.
            _IsUp = !_IsUp;

            Hide();
            D();
        }

        /// <summary>
        /// Removes the cursor point from the selection; a name not in _Match leaves it unchanged,
        /// since Dictionary.Remove then just returns false. The marker stays shown until the cursor
        /// moves and Hide runs.
        /// </summary>
        public void Cancel()
        {
            if (_IsUp)
            {
                _Match.Remove(up[_Index].name);
            }
            else
            {
                _Match.Remove(down[_Index].name);
            }

            toggle.ActiveConfirm();

            OpenUIView(UIPanelName.TipPanel, "取消了点" + (_IsUp ? up[_Index].name : down[_Index].name));
        }

        /// <summary>
        /// Adds the cursor point with its highlight and, once four are held, tests the set.
        /// </summary>
        public void QueDing()
        {
            toggle.ActiveCancel();

            if (_IsUp)
            {
                _Match.Add(up[_Index].name, upE[_Index]);
            }
            else
            {
                _Match.Add(down[_Index].name, downE[_Index]);
            }

            OpenUIView(UIPanelName.TipPanel, "选择了点" + (_IsUp ? up[_Index].name : down[_Index].name));

            // The set is tested only at four entries; with fewer, only the pick tip is shown.
            if (_Match.Count >= 4)
            {
                List<string> names = new List<string>(_Match.Keys);

                // Each branch needs O and O' plus both forms of one letter; for example, {O, O',
                // B', B} runs the "OO'B'B" clip and tip. The checks go from A to F, and the first
                // match wins.
                if (names.Contains("O") && names.Contains("O'")
                    && names.Contains("A'") && names.Contains("A"))
                {
                    SetObjActive(gao, true);
                    // R receives the quadrilateral label for its tip, and the operate panel stays
                    // closed until R reopens it.
                    StartCoroutine("R", "OO'A'A");
                    PlayAnim("OO'A'A", 0.5f);
                    CloseUIView(UIPanelName.OperatePanel);
                }
                else if (names.Contains("O") && names.Contains("O'")
                    && names.Contains("B'") && names.Contains("B"))
                {
                    SetObjActive(gao, true);
                    StartCoroutine("R", "OO'B'B");
                    PlayAnim("OO'B'B", 0.5f);
                    CloseUIView(UIPanelName.OperatePanel);
                }
                else if (names.Contains("O") && names.Contains("O'")
                    && names.Contains("C'") && names.Contains("C"))
                {
                    SetObjActive(gao, true);
                    StartCoroutine("R", "OO'C'C");
                    PlayAnim("OO'C'C", 0.5f);
                    CloseUIView(UIPanelName.OperatePanel);
                }
                else if (names.Contains("O") && names.Contains("O'")
                    && names.Contains("D'") && names.Contains("D"))
                {
                    SetObjActive(gao, true);
                    StartCoroutine("R", "OO'D'D");
                    PlayAnim("OO'D'D", 0.5f);
                    CloseUIView(UIPanelName.OperatePanel);
                }
                else if (names.Contains("O") && names.Contains("O'")
                    && names.Contains("E'") && names.Contains("E"))
                {
                    SetObjActive(gao, true);
                    StartCoroutine("R", "OO'E'E");
                    PlayAnim("OO'E'E", 0.5f);
                    CloseUIView(UIPanelName.OperatePanel);
                }
                else if (names.Contains("O") && names.Contains("O'")
                    && names.Contains("F'") && names.Contains("F"))
                {
                    SetObjActive(gao, true);
                    StartCoroutine("R", "OO'F'F");
                    PlayAnim("OO'F'F", 0.5f);
                    CloseUIView(UIPanelName.OperatePanel);
                }
                else
                {
                    // The failure tip lists the first four keys in the dictionary's enumeration
                    // order, and A then resets after three seconds.
                    OpenUIView(UIPanelName.TipPanel, "顶点" + names[0] + "、" + names[1] + "、" + names[2] + "、" + names[3] + "不能围成直角梯形");
                    CloseUIView(UIPanelName.OperatePanel);
                    StartCoroutine("A");
                }
            }
        }

        /// <summary>
        /// Steps the concept stages back. Progress 0 to 7 move from anim3..anim10 to the previous
        /// object, and 8 resets and shows anim10.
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
                            SetObjActive(anim3, false);
                            SetObjActive(anim2, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 1:
                            SetObjActive(anim4, false);
                            SetObjActive(anim3, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 2:
                            SetObjActive(anim5, false);
                            SetObjActive(anim4, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 3:
                            SetObjActive(anim6, false);
                            SetObjActive(anim5, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 4:
                            SetObjActive(anim7, false);
                            SetObjActive(anim6, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 5:
                            SetObjActive(anim8, false);
                            SetObjActive(anim7, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 6:
                            SetObjActive(anim9, false);
                            SetObjActive(anim8, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 7:
                            SetObjActive(anim10, false);
                            SetObjActive(anim9, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 8:
                            InitCharacter();

                            SetObjActive(anim10, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Steps the concept stages forward, moving from anim1..anim9 to the next object. The App
        /// state enters app mode.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            SetObjActive(anim1, false);
                            SetObjActive(anim2, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 1:
                            SetObjActive(anim2, false);
                            SetObjActive(anim3, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 2:
                            SetObjActive(anim3, false);
                            SetObjActive(anim4, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 3:
                            SetObjActive(anim4, false);
                            SetObjActive(anim5, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 4:
                            SetObjActive(anim5, false);
                            SetObjActive(anim6, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 5:
                            SetObjActive(anim6, false);
                            SetObjActive(anim7, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 6:
                            SetObjActive(anim7, false);
                            SetObjActive(anim8, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 7:
                            SetObjActive(anim8, false);
                            SetObjActive(anim9, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 8:
                            SetObjActive(anim9, false);
                            SetObjActive(anim10, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        default:
                            break;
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
        /// Stops A and R first so they cannot restore the app view or reopen the operate panel
        /// after leaving it.
        /// </summary>
        public override void InitCharacter()
        {
            StopAllCoroutines();
            DOKill(m_Character);

            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(anim7, false);
            SetObjActive(anim8, false);
            SetObjActive(anim9, false);
            SetObjActive(anim10, false);
            SetObjActive(app, false);

            CloseUIViews(UIPanelName.TipPanel, UIPanelName.OperatePanel);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim1, true);
            DOShowCharacter(1, 0.5f, false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2, true);
            DOShowCharacter(1, 0.5f, false);
        }

        /// <summary>
        /// Sets a fresh app state: the cursor sits on the upper ring at index 0 with nothing
        /// selected, the clip is rewound to "idle", and all markers are off except up[0] and its
        /// highlight.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();

            _Index = 0;
            _IsUp = true;
            _Match.Clear();

            toggle.Init(false);

            SetObjActive(app, true);
            StopAllAnim();
            ResetAnim("idle");
            SetObjActive(gao, false);

            SetObjsActive(up, false);
            SetObjsActive(down, false);
            SetMonosEnabled(upE, false);
            SetMonosEnabled(downE, false);
            SetMonoEnabled(upE[0], true);
            SetObjActive(up[0], true);

            Tween t = DOShowCharacter(1, 0.5f, false);

            if (t != null)
            {
                t.OnComplete(() => OpenUIView(UIPanelName.OperatePanel));
            }
        }

        /// <summary>
        /// Caches the app Animation and subscribes the toggle events. These listeners are added
        /// each time OnStart runs and are not removed in this class.
        /// </summary>
        protected override void OnStart()
        {
            if (app)
            {
                m_Animation = app.GetComponent<Animation>();
            }

            if (toggle)
            {
                toggle.onCancelHandler.AddListener(Cancel);
                toggle.onConfirmHandler.AddListener(QueDing);
                toggle.onUpHandler.AddListener(UpOrDown);
                toggle.onDownHandler.AddListener(UpOrDown);
                toggle.onLeftHandler.AddListener(Left);
                toggle.onRightHandler.AddListener(Right);
            }

            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(anim7, false);
            SetObjActive(anim8, false);
            SetObjActive(anim9, false);
            SetObjActive(anim10, false);
            SetObjActive(app, false);

            SetObjActive(gao, false);
            SetObjsActive(up, false);
            SetObjsActive(down, false);
            SetMonosEnabled(upE, false);
            SetMonosEnabled(downE, false);
        }

        /// <summary>
        /// Failure reset. After three seconds it clears the selection, rewinds to "idle", and hides
        /// gao and all markers. It then restores the cursor point and highlight at the current
        /// _Index and ring, and reopens the operate panel.
        /// </summary>
        private IEnumerator A()
        {
            yield return new WaitForSeconds(3);

            _Match.Clear();
            toggle.Init(false);

            StopAllAnim();
            ResetAnim("idle");
            SetObjActive(gao, false);

            SetObjsActive(up, false);
            SetObjsActive(down, false);
            SetMonosEnabled(upE, false);
            SetMonosEnabled(downE, false);
            SetMonoEnabled(_IsUp ? upE[_Index] : downE[_Index], true);
            SetObjActive(_IsUp ? up[_Index] : down[_Index], true);

            OpenUIView(UIPanelName.OperatePanel);
        }

        /// <summary>
        /// Success sequence. It highlights all four picked points, waits eight seconds, and shows
        /// the tip naming the quadrilateral. After eight more seconds it resets the same way A
        /// does.
        /// </summary>
        private IEnumerator R(string name)
        {
            // Enables the highlights before any wait; the reset after the second wait clears
            // _Match.
            foreach (var pair in _Match)
            {
                SetMonoEnabled(pair.Value, true);
            }

            yield return new WaitForSeconds(8);

            OpenUIView(UIPanelName.TipPanel, "四边形" + name + "是直角梯形");

            yield return new WaitForSeconds(8);

            _Match.Clear();
            toggle.Init(false);

            StopAllAnim();
            ResetAnim("idle");
            SetObjActive(gao, false);

            SetObjsActive(up, false);
            SetObjsActive(down, false);
            SetMonosEnabled(upE, false);
            SetMonosEnabled(downE, false);
            SetMonoEnabled(_IsUp ? upE[_Index] : downE[_Index], true);
            SetObjActive(_IsUp ? up[_Index] : down[_Index], true);

            OpenUIView(UIPanelName.OperatePanel);
        }

        /// <summary>
        /// Hides every point on both rings that is not selected; highlights are left to D.
        /// </summary>
        private void Hide()
        {
            for (int i = 0; i < up.Length; i++)
            {
                if (!_Match.ContainsKey(up[i].name))
                {
                    SetObjActive(up[i], false);
                }
            }

            for (int i = 0; i < down.Length; i++)
            {
                if (!_Match.ContainsKey(down[i].name))
                {
                    SetObjActive(down[i], false);
                }
            }
        }

        /// <summary>
        /// Moves highlighting to the cursor point alone and shows its marker. The toggle is set to
        /// cancel if that point is already selected, or confirm otherwise.
        /// </summary>
        private void D()
        {
            SetMonosEnabled(downE, false);
            SetMonosEnabled(upE, false);

            if (_IsUp)
            {
                SetMonoEnabled(upE[_Index], true);
                SetObjActive(up[_Index], true);

                // The lookup uses the highlight's name while QueDing keys by the marker's name, so
                // up[i] and upE[i] are expected to share a name, as are down[i] and downE[i].
                if (_Match.ContainsKey(upE[_Index].name))
                {
                    toggle.ActiveCancel();
                }
                else
                {
                    toggle.ActiveConfirm();
                }
            }
            else
            {
                SetMonoEnabled(downE[_Index], true);
                SetObjActive(down[_Index], true);

                if (_Match.ContainsKey(downE[_Index].name))
                {
                    toggle.ActiveCancel();
                }
                else
                {
                    toggle.ActiveConfirm();
                }
            }
        }
    }
}
