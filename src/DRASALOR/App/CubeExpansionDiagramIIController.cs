/*
 * Drives a cube-net lesson with three modes. The intro loops animation objects anim2 to anim6 on a
 * timer. Concept mode is stepped with the left and right buttons. In app mode the user cycles
 * through five edges with Sub and Add and marks them with QueDing. Marked edge names are kept in
 * _Match, and Hide leaves marked edges visible while clearing every highlight, so only the cursor
 * edge is highlighted. Once two edges are marked, QueDing looks the pair up among five accepted
 * pairs, shows the matching net object and starts R, which begins a new round through ClickApp.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HighlightPlus;
using DG.Tweening;
using DRASALOR.Core;

namespace DRASALOR.App
{
    public class CubeExpansionDiagramIIController : MathCharacterBase
    {
        [Foldout("对象", true)]
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject anim6;
        public GameObject app;
        public GameObject xiankuang;

        [Foldout("App", true)]
        public GameObject bdab;
        public GameObject abcd;
        public GameObject bdcd;
        public GameObject ddab;
        public GameObject ddbb;

        [Foldout("bian", true)]
        public MIToggle toggle;

        /// <summary>
        /// Name of the edge under the cursor. It is compared against _Match by string, so it must
        /// equal the GameObject name of the matching xian entry. QueDing also puts it into the tip
        /// text.
        /// </summary>
        private string _Current = "BB'";
        /// <summary>
        /// Names of the edges the user has marked for cutting. QueDing only checks them against the
        /// accepted pairs once two or more are held.
        /// </summary>
        private List<string> _Match = new List<string>(2);
        /// <summary>
        /// xianE and xian are parallel arrays indexed by _Index: entry i of xianE is the highlight
        /// for edge object i of xian. Both need at least five entries, since the index runs from 0
        /// to 4.
        /// </summary>
        public HighlightEffect[] xianE;
        public GameObject[] xian;
        /// <summary>
        /// Cursor into xian and xianE, kept in the range 0 to 4 by Sub and Add.
        /// </summary>
        private int _Index = 0;

        /// <summary>
        /// Moves the cursor back one edge with wrap-around, so 0 goes to 4, then shows and
        /// highlights that edge. The toggle offers cancel when the edge is already marked and
        /// confirm otherwise.
        /// </summary>
        public void Sub()
        {
            --_Index;
            if (_Index < 0)
            {
                _Index = 4;
            }
            // Hide runs before the new edge is shown so the previous highlight is cleared. Marked
            // edges stay visible because Hide skips names found in _Match.
            Hide();
            SetObjActive(xian[_Index], true);
            SetMonoEnabled(xianE[_Index], true);
            _Current = xian[_Index].name;
            if (_Match.Contains(_Current))
            {
                toggle.ActiveCancel();
            }
            else
            {
                toggle.ActiveConfirm();
            }
        }

        /// <summary>
        /// Mirror of Sub: steps forward with wrap-around, so 4 goes to 0, and refreshes the
        /// highlight and toggle the same way.
        /// </summary>
        public void Add()
        {
            ++_Index;
            if (_Index > 4)
            {
                _Index = 0;
            }
            Hide();
            SetObjActive(xian[_Index], true);
            SetMonoEnabled(xianE[_Index], true);
            _Current = xian[_Index].name;
            if (_Match.Contains(_Current))
            {
                toggle.ActiveCancel();
            }
            else
            {
                toggle.ActiveConfirm();
            }
        }

        /// <summary>
        /// Flips the mark on the current edge. Then, with two or more marks, it checks the set
        /// against the accepted pairs.
        /// </summary>
        public void QueDing()
        {
            if (_Match.Contains(_Current))
            {
                // On unmarking, the toggle returns to confirm so the edge can be marked again.
                toggle.ActiveConfirm();
                _Match.Remove(_Current);
                OpenUIView(UIPanelName.TipPanel, "取消了" + _Current + "边");
            }
            else
            {
                toggle.ActiveCancel();
                _Match.Add(_Current);
                OpenUIView(UIPanelName.TipPanel, "选中了" + _Current + "边");
            }
            // The chain tests pairs in order and the first match wins. For example, marks "A'B'"
            // and "DD'" fail the first three tests and activate ddab. Any other pair falls through
            // to the else branch.
            if (_Match.Count >= 2)
            {
                bool b = true;
                if (_Match.Contains("B'D'") && _Match.Contains("C'D'"))
                {
                    SetObjActive(bdcd, true);
                }
                else if (_Match.Contains("A'B'") && _Match.Contains("C'D'"))
                {
                    SetObjActive(abcd, true);
                }
                else if (_Match.Contains("A'B'") && _Match.Contains("B'D'"))
                {
                    SetObjActive(bdab, true);
                }
                else if (_Match.Contains("A'B'") && _Match.Contains("DD'"))
                {
                    SetObjActive(ddab, true);
                }
                else if (_Match.Contains("BB'") && _Match.Contains("DD'"))
                {
                    SetObjActive(ddbb, true);
                }
                else
                {
                    // For a rejected pair, RemoveLast is called on _Match and a tip is shown; the
                    // cutting sequence is skipped.
                    b = false;
                    _Match.RemoveLast();
                    OpenUIView(UIPanelName.TipPanel, "不能将立方体完全展开");
                }
                if (b)
                {
                    // The coroutine is started by name, so R must keep its method name.
                    // StopAllCoroutines in InitCharacter also ends it.
                    StartCoroutine("R");
                    SetObjActive(xiankuang, false);
                    OpenUIView(UIPanelName.TipPanel, "正在裁剪");
                    // The operate panel is closed for the cut. ClickApp, which runs at the end of
                    // R, opens it again once its show tween completes.
                    CloseUIView(UIPanelName.OperatePanel);
                }
            }
        }

        #region 人物

        /// <summary>
        /// Concept back button: progress is the step being returned to, so each case hides the next
        /// animation and shows the one for that step. For example, progress 2 hides anim5 and shows
        /// anim4.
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
                            DOShowCharacter(1f, 0.5f);
                            break;
                        case 1:
                            SetObjActive(anim4, false);
                            SetObjActive(anim3, true);
                            DOShowCharacter(1, 0.5f);
                            break;
                        case 2:
                            SetObjActive(anim5, false);
                            SetObjActive(anim4, true);
                            DOShowCharacter(1f, 0.5f);
                            break;
                        case 3:
                            SetObjActive(anim6, false);
                            SetObjActive(anim5, true);
                            DOShowCharacter(1f, 0.5f);
                            break;
                        // Step 4 does a full InitCharacter reset before showing anim6, which also
                        // stops coroutines and closes the panels.
                        case 4:
                            InitCharacter();
                            SetObjActive(anim6, true);
                            DOShowCharacter(1f, 0.5f);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Concept forward button: each case hides the previous step's animation and shows the one
        /// for progress. App mode is also entered from here.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            // Step 0 stops coroutines, ending an Introduce loop if one is running.
                            // It then hides all five animations, since the loop may have left any
                            // of them visible.
                            StopAllCoroutines();
                            SetObjActive(anim2, false);
                            SetObjActive(anim3, false);
                            SetObjActive(anim4, false);
                            SetObjActive(anim5, false);
                            SetObjActive(anim6, false);
                            SetObjActive(anim2, true);
                            DOShowCharacter(1f, 0.5f);
                            break;
                        case 1:
                            SetObjActive(anim2, false);
                            SetObjActive(anim3, true);
                            DOShowCharacter(1f, 0.5f);
                            break;
                        case 2:
                            SetObjActive(anim3, false);
                            SetObjActive(anim4, true);
                            DOShowCharacter(1f, 0.5f);
                            break;
                        case 3:
                            SetObjActive(anim4, false);
                            SetObjActive(anim5, true);
                            DOShowCharacter(1f, 0.5f);
                            break;
                        case 4:
                            SetObjActive(anim5, false);
                            SetObjActive(anim6, true);
                            DOShowCharacter(1f, 0.5f);
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        #endregion

        #region 重载

        /// <summary>
        /// Shared reset: stops coroutines and the tweens on m_Character, hides every animation, app
        /// and net object, clears edge visibility and highlights, and closes the tip and operate
        /// panels. It does not touch _Match or _Index; ClickApp resets those itself.
        /// </summary>
        public override void InitCharacter()
        {
            StopAllCoroutines();
            DOKill(m_Character, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(app, false);
            SetObjActive(xiankuang, false);
            SetObjActive(bdab, false);
            SetObjActive(bdcd, false);
            SetObjActive(ddab, false);
            SetObjActive(abcd, false);
            SetObjActive(ddbb, false);
            SetObjsActive(xian, false);
            SetObjsActive(xian, false);
            SetMonosEnabled(xianE, false);
            CloseUIViews(UIPanelName.TipPanel, UIPanelName.OperatePanel);
        }

        /// <summary>
        /// InitCharacter first stops any running Introduce, so only one intro loop runs at a time.
        /// </summary>
        protected override void ClickIntroduce()
        {
            InitCharacter();
            StartCoroutine("Introduce");
            DOShowCharacter(1f, 0.5f, false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2, true);
            DOShowCharacter(1f, 0.5f, false);
        }

        /// <summary>
        /// Starts a fresh app round: cursor at edge 0, no marks, toggle reset, and the frame and
        /// first edge shown and highlighted. R calls this again to restart after a cut.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            _Index = 0;
            _Current = "BB'";
            _Match.Clear();
            toggle.Init(false);
            SetObjActive(app, true);
            SetObjActive(xiankuang, true);
            SetObjActive(xian[0], true);
            SetMonoEnabled(xianE[0], true);
            // The operate panel opens only when the show tween completes. If DOShowCharacter
            // returns null, the ?. skips OnComplete and the panel stays closed.
            DOShowCharacter(1f, 0.5f, false)?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
        }

        /// <summary>
        /// Starts the intro loop when the opening animation ends, without the InitCharacter reset
        /// that ClickIntroduce performs.
        /// </summary>
        protected override void OpenAnimEnd()
        {
            StartCoroutine("Introduce");
        }

        /// <summary>
        /// Hides everything at startup. Unlike InitCharacter, it neither stops coroutines nor
        /// closes panels.
        /// </summary>
        protected override void OnStart()
        {
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(app, false);
            SetObjActive(xiankuang, false);
            SetObjActive(bdab, false);
            SetObjActive(bdcd, false);
            SetObjActive(abcd, false);
            SetObjActive(ddab, false);
            SetObjActive(ddbb, false);
            SetObjsActive(xian, false);
            SetMonosEnabled(xianE, false);
        }

        #endregion

        /// <summary>
        /// Clears every edge highlight and hides every unmarked edge, so marked edges stay on
        /// screen as the cursor moves.
        /// </summary>
        private void Hide()
        {
            SetMonosEnabled(xianE, false);
            for (int i = 0; i < xian.Length; i++)
            {
                if (!_Match.Contains(xian[i].name))
                {
                    SetObjActive(xian[i], false);
                }
            }
        }

        /// <summary>
        /// Cut sequence: after 6.5 s a tip is shown, and after 8 s more (14.5 s in total) ClickApp
        /// starts a new round. That new round also hides the net object.
        /// </summary>
        private IEnumerator R()
        {
            yield return new WaitForSeconds(6.5f);
            OpenUIView(UIPanelName.TipPanel, "这是立方体的展开图");
            yield return new WaitForSeconds(8f);
            ClickApp();
        }

        /// <summary>
        /// Endless intro loop: anim2 to anim5 are each shown for 25 s and anim6 for 28 s, so one
        /// cycle takes 4 × 25 + 28 = 128 s. It stops only through StopAllCoroutines.
        /// </summary>
        private IEnumerator Introduce()
        {
            while (true)
            {
                SetObjActive(anim2, true);
                yield return new WaitForSeconds(25f);
                SetObjActive(anim2, false);
                SetObjActive(anim3, true);
                yield return new WaitForSeconds(25f);
                SetObjActive(anim3, false);
                SetObjActive(anim4, true);
                yield return new WaitForSeconds(25f);
                SetObjActive(anim4, false);
                SetObjActive(anim5, true);
                yield return new WaitForSeconds(25f);
                SetObjActive(anim5, false);
                SetObjActive(anim6, true);
                yield return new WaitForSeconds(28f);
                SetObjActive(anim6, false);
            }
        }

    }
}
