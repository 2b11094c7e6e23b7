/*
 * Runs a cube lesson in three modes: an introduction that loops nine animation objects on timers,
 * a concept mode stepped by the left and right buttons, and an exercise where the learner picks
 * cube edges with a toggle. Add and Sub move a cursor over the edge objects in xian. QueDing adds
 * or removes the cursor's edge in _Match, whose first slot holds the single chosen vertical edge.
 * Once four edges are held, the matching result object is shown, and coroutine R restarts the
 * exercise about 18 seconds later. InitCharacter hides everything and stops coroutines before each
 * mode starts.
 */
using UnityEngine;
using DG.Tweening;
using DRASALOR.Core;
using HighlightPlus;
using System.Collections.Generic;
using System.Collections;

namespace DRASALOR.App
{
    public class CubeExpansionDiagramIController : MathCharacterBase
    {
        /// <summary>
        /// anim2 to anim10 are the nine steps shared by the introduction loop and concept mode;
        /// concept step k shows anim(k+2).
        /// </summary>
        [Foldout("对象", true)]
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
        public GameObject xiankuang;


        /// <summary>
        /// Sixteen result objects, four per vertical edge, one for each bottom-edge outcome;
        /// QueDing activates one when the fourth edge is picked, and InitCharacter hides them all.
        /// </summary>
        [Foldout("App", true)]
        public GameObject aa_1;
        public GameObject aa_2;
        public GameObject aa_3;
        public GameObject aa_4;
        public GameObject bb_1;
        public GameObject bb_2;
        public GameObject bb_3;
        public GameObject bb_4;
        public GameObject cc_1;
        public GameObject cc_2;
        public GameObject cc_3;
        public GameObject cc_4;
        public GameObject dd_1;
        public GameObject dd_2;
        public GameObject dd_3;
        public GameObject dd_4;

        [Foldout("bian", true)]
        public MIToggle toggle;
        /// <summary>
        /// xianE and xian are indexed together by _Index, so both need the same order and at least
        /// eight entries, since Add and Sub wrap the index at 7.
        /// </summary>
        public HighlightEffect[] xianE;
        public GameObject[] xian;

        /// <summary>
        /// Cursor into xian, kept within 0..7 by wrap-around.
        /// </summary>
        private int _Index;
        /// <summary>
        /// Name of the edge under the cursor; it is compared by name with the four vertical edge
        /// names, so the GameObject names in xian are part of the logic.
        /// </summary>
        private string _Current = "AA'";
        /// <summary>
        /// Selected edge names. Slot 0 is reserved for the vertical edge and QueDing overwrites it
        /// instead of adding, so the list must already hold an entry before any confirm; OnStart
        /// and ClickApp add "AA'" for that.
        /// </summary>
        private List<string> _Match = new List<string>(4);
       
        
        /// <summary>
        /// Moves the cursor back one edge, wrapping 0 to 7, then redraws so only selected edges and
        /// the cursor's edge are visible, with the highlight on the cursor alone. The toggle is put
        /// in cancel state when the edge is already selected and in confirm state otherwise, so it
        /// shows what the next press will do. Vertical edges always show confirm because picking
        /// one replaces slot 0 rather than toggling it.
        /// </summary>
        public void Sub()
        {
            _Index--;
            if (_Index < 0)
                _Index = 7;
            Hide();
            SetObjActive(xian[_Index], true);
            SetMonoEnabled(xianE[_Index], true);
            _Current = xian[_Index].name;
            if (_Current=="AA'"|| _Current == "BB'" || _Current == "CC'" || _Current == "DD'")
            {
                toggle.ActiveConfirm();
                return;
            }
            if (_Match.Contains(_Current))
                toggle.ActiveCancel();
            else
                toggle.ActiveConfirm();
        }

        /// <summary>
        /// Same as Sub but moves forward, wrapping 7 to 0; from index 7 the cursor returns to
        /// xian[0].
        /// </summary>
        public void Add()
        {
            _Index++;
            if (_Index > 7)
                _Index = 0;
            Hide();
            SetObjActive(xian[_Index], true);
            SetMonoEnabled(xianE[_Index], true);
            _Current = xian[_Index].name;
            if (_Current == "AA'" || _Current == "BB'" || _Current == "CC'" || _Current == "DD'" )
            {
                toggle.ActiveConfirm();
                return;
            }
            if (_Match.Contains(_Current))
                toggle.ActiveCancel();
            else
                toggle.ActiveConfirm();
        }

        /// <summary>
        /// Handles both the confirm and cancel events and decides by the cursor's edge, not by
        /// which one fired: replace the vertical edge, remove a selected edge, or add a new one.
        /// </summary>
        public void QueDing()
        {
            // A vertical edge replaces slot 0, so only one vertical edge is ever held; Hide then
            // hides the previous vertical edge because it is no longer in _Match.
            if (_Current == "AA'" || _Current == "BB'" || _Current == "CC'" || _Current == "DD'")
            {
                toggle.ActiveConfirm();
                _Match[0] = _Current;
                Hide();
                SetObjActive(xian[_Index], true);
                SetMonoEnabled(xianE[_Index], true);
                OpenUIView(UIPanelName.TipPanel, "选中了" + _Current + "边，请在底面A'B'C'D'中另选三条边");
            }
            else if (_Match.Contains(_Current))
            {
                // An already selected bottom edge is deselected, and the toggle flips back to
                // confirm for the next press.
                toggle.ActiveConfirm();
                _Match.Remove(_Current);
                OpenUIView(UIPanelName.TipPanel, "取消了" + _Current + "边");
            }
            else
            {
                // A new bottom edge is appended, and the toggle flips to cancel because pressing
                // again on this edge would remove it.
                toggle.ActiveCancel();
                _Match.Add(_Current);
                OpenUIView(UIPanelName.TipPanel, "选中了" + _Current + "边");
            }
            // Four entries means the vertical edge plus three bottom edges. Picking order does not
            // matter because every test uses Contains: ["BB'", "C'D'", "A'B'", "B'D'"] fails the
            // first test (no A'C'), passes the second and shows bb_2. Any set failing all three
            // named tests falls through to the _4 object.
            if (_Match.Count >= 4)
            {
                switch (_Match[0])
                {
                    case "AA'":
                        if (_Match.Contains("A'B'") && _Match.Contains("A'C'") && _Match.Contains("B'D'"))
                            SetObjActive(aa_1, true);
                        else if (_Match.Contains("A'B'") && _Match.Contains("B'D'") && _Match.Contains("C'D'"))
                            SetObjActive(aa_2, true);
                        else if (_Match.Contains("A'C'") && _Match.Contains("C'D'") && _Match.Contains("B'D'"))
                            SetObjActive(aa_3, true);
                        else
                            SetObjActive(aa_4, true);
                        break;
                    case "BB'":
                        if (_Match.Contains("A'B'") && _Match.Contains("A'C'") && _Match.Contains("B'D'"))
                            SetObjActive(bb_1, true);
                        else if (_Match.Contains("A'B'") && _Match.Contains("B'D'") && _Match.Contains("C'D'"))
                            SetObjActive(bb_2, true);
                        else if (_Match.Contains("A'C'") && _Match.Contains("C'D'") && _Match.Contains("B'D'"))
                            SetObjActive(bb_3, true);
                        else
                            SetObjActive(bb_4, true);
                        break;
                    case "CC'":
                        if (_Match.Contains("A'B'") && _Match.Contains("A'C'") && _Match.Contains("B'D'"))
                            SetObjActive(cc_1, true);
                        else if (_Match.Contains("A'B'") && _Match.Contains("B'D'") && _Match.Contains("C'D'"))
                            SetObjActive(cc_2, true);
                        else if (_Match.Contains("A'C'") && _Match.Contains("C'D'") && _Match.Contains("B'D'"))
                            SetObjActive(cc_3, true);
                        else
                            SetObjActive(cc_4, true);
                        break;
                    case "DD'":
                        if (_Match.Contains("A'B'") && _Match.Contains("A'C'") && _Match.Contains("B'D'"))
                            SetObjActive(dd_1, true);
                        else if (_Match.Contains("A'B'") && _Match.Contains("B'D'") && _Match.Contains("C'D'"))
                            SetObjActive(dd_2, true);
                        else if (_Match.Contains("A'C'") && _Match.Contains("C'D'") && _Match.Contains("B'D'"))
                            SetObjActive(dd_3, true);
                        else
                            SetObjActive(dd_4, true);
                        break;
                }
                // R is started by its name as a string, so renaming the method breaks this call
                // without a compile error; it runs unless InitCharacter stops all coroutines
                // first.
                StartCoroutine("R");
                SetObjActive(xiankuang, false);
                OpenUIView(UIPanelName.TipPanel, "正在裁剪");
                // Closing the operate panel ends input while the result is shown.
                CloseUIView(UIPanelName.OperatePanel);
            }
        }

        /// <summary>
        /// progress is the concept step being moved to, where step k shows anim(k+2). Stepping back
        /// hides the following step's object, anim(k+3), and shows anim(k+2); progress 3 hides
        /// anim6 and shows anim5.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    switch(progress)
                    {
                        // Step 0 stops coroutines and clears all nine objects instead of hiding
                        // one neighbour, then shows anim2.
                        case 0:
                            StopAllCoroutines();
                            SetObjActive(anim2, false);
                            SetObjActive(anim3, false);
                            SetObjActive(anim4, false);
                            SetObjActive(anim5, false);
                            SetObjActive(anim6, false);
                            SetObjActive(anim7, false);
                            SetObjActive(anim8, false);
                            SetObjActive(anim9, false);
                            SetObjActive(anim10, false);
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
                            // Step 8 resets through InitCharacter instead of hiding a neighbour,
                            // so whichever step was showing is cleared, panels are closed and
                            // coroutines stopped before anim10 appears.
                            InitCharacter();
                            SetObjActive(anim10, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Moving forward to step k hides anim(k+1) and shows anim(k+2); progress 4 hides anim5 and
        /// shows anim6. The App state starts the exercise.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        // Step 0 hides all nine objects rather than one neighbour, so only anim2
                        // is left whichever step was showing.
                        case 0:
                            StopAllCoroutines();
                            SetObjActive(anim2, false);
                            SetObjActive(anim3, false);
                            SetObjActive(anim4, false);
                            SetObjActive(anim5, false);
                            SetObjActive(anim6, false);
                            SetObjActive(anim7, false);
                            SetObjActive(anim8, false);
                            SetObjActive(anim9, false);
                            SetObjActive(anim10, false);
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
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Stops the introduction loop and any pending R restart, kills tweens on m_Character,
        /// hides all lesson objects, results, edges and highlights, and closes both panels. _Index,
        /// _Current and _Match are left as they are; ClickApp resets them.
        /// </summary>
        public override void InitCharacter()
        {
            StopAllCoroutines();
            DOKill(m_Character);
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
            SetObjActive(xiankuang, false);

            SetObjActive(aa_1, false);
            SetObjActive(aa_2, false);
            SetObjActive(aa_3, false);
            SetObjActive(aa_4, false);

            SetObjActive(bb_1, false);
            SetObjActive(bb_2, false);
            SetObjActive(bb_3, false);
            SetObjActive(bb_4, false);

            SetObjActive(cc_1, false);
            SetObjActive(cc_2, false);
            SetObjActive(cc_3, false);
            SetObjActive(cc_4, false);

            SetObjActive(dd_1, false);
            SetObjActive(dd_2, false);
            SetObjActive(dd_3, false);
            SetObjActive(dd_4, false);

            SetObjsActive(xian, false);
            SetMonosEnabled(xianE, false);
            CloseUIViews(UIPanelName.TipPanel, UIPanelName.OperatePanel);
        }

        protected override void ClickIntroduce()
        {
            // Resetting first stops a running Introduce loop before a new one starts; otherwise
            // two loops would switch the same objects.
            InitCharacter();
            StartCoroutine("Introduce");
            DOShowCharacter(1, 0.5f, false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2, true);
            DOShowCharacter(1, 0.5f, false);
        }

        /// <summary>
        /// Starts or restarts the exercise with the cursor at index 0 and a selection holding only
        /// "AA'" as the vertical edge; R calls this after each finished attempt.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            _Index = 0;
            _Current = "AA'";
            _Match.Clear();
            _Match.Add("AA'");
            toggle.Init();
            SetObjActive(app, true);
            SetObjActive(xiankuang, true);
            SetObjActive(xian[0], true);
            SetMonoEnabled(xianE[0], true);
            // The operate panel opens only when the show tween completes; if DOShowCharacter
            // returns null, the ?. skips the callback and the panel stays closed.
            DOShowCharacter(1, 0.5f, false)?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
        }

        /// <summary>
        /// Starts the looping introduction; unlike ClickIntroduce, it does not reset objects or
        /// stop coroutines first.
        /// </summary>
        protected override void OpenAnimEnd()
        {
            StartCoroutine("Introduce");
        }

        /// <summary>
        /// Confirm and cancel both route to QueDing, which chooses add, remove or replace from the
        /// cursor's edge.
        /// </summary>
        protected override void OnStart()
        {
            if(toggle)
            {
                toggle.onAddHandler.AddListener(Add);
                toggle.onSubHandler.AddListener(Sub);
                toggle.onConfirmHandler.AddListener(QueDing);
                toggle.onCancelHandler.AddListener(QueDing);
            }
            // Seeds slot 0 so QueDing can write _Match[0] even before ClickApp has run.
            _Match.Add("AA'");
            // anim2 keeps its initial state while the other steps, results and edges are hidden.
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(anim7, false);
            SetObjActive(anim8, false);
            SetObjActive(anim9, false);
            SetObjActive(anim10, false);
            SetObjActive(app, false);
            SetObjActive(xiankuang, false);
            SetObjActive(aa_1, false);
            SetObjActive(aa_2, false);
            SetObjActive(aa_3, false);
            SetObjActive(aa_4, false);
            SetObjActive(bb_1, false);
            SetObjActive(bb_2, false);
            SetObjActive(bb_3, false);
            SetObjActive(bb_4, false);
            SetObjActive(cc_1, false);
            SetObjActive(cc_2, false);
            SetObjActive(cc_3, false);
            SetObjActive(cc_4, false);
            SetObjActive(dd_1, false);
            SetObjActive(dd_2, false);
            SetObjActive(dd_3, false);
            SetObjActive(dd_4, false);
            SetObjsActive(xian, false);
            SetMonosEnabled(xianE, false);
        }

        /// <summary>
        /// Removes every highlight and hides the edges that are not selected; selected edges stay
        /// visible so the learner sees the picks so far. Callers then show and highlight the
        /// cursor's edge.
        /// </summary>
        private void Hide()
        {
            SetMonosEnabled(xianE, false);
            for (int i = 0; i < xian.Length; i++)
            {
                if (!_Match.Contains(xian[i].name))
                    SetObjActive(xian[i], false);
            }
        }

        /// <summary>
        /// Waits 10 seconds with the result showing, shows a tip, waits 8 more and calls ClickApp,
        /// so the result stays up about 18 seconds before the exercise restarts.
        /// </summary>
        private IEnumerator R()
        {
            yield return new WaitForSeconds(10);
            OpenUIView(UIPanelName.TipPanel, "这是立方体的展开图");
            yield return new WaitForSeconds(8);
            ClickApp();
        }

        /// <summary>
        /// Loops forever through anim2 to anim10, showing one at a time. Holds are 28.5 seconds,
        /// except 25 for anim7 and anim8 and 29.75 for anim9, so one cycle lasts 6×28.5 + 2×25 +
        /// 29.75 = 250.75 seconds. Only StopAllCoroutines ends it.
        /// </summary>
        private IEnumerator Introduce()
        {
            while(true)
            {
                SetObjActive(anim2, true);
                yield return new WaitForSeconds(28.5f);
                SetObjActive(anim2, false);
                SetObjActive(anim3, true);
                yield return new WaitForSeconds(28.5f);
                SetObjActive(anim3, false);
                SetObjActive(anim4, true);
                yield return new WaitForSeconds(28.5f);
                SetObjActive(anim4, false);
                SetObjActive(anim5, true);
                yield return new WaitForSeconds(28.5f);
                SetObjActive(anim5, false);
                SetObjActive(anim6, true);
                yield return new WaitForSeconds(28.5f);
                SetObjActive(anim6, false);
                SetObjActive(anim7, true);
                yield return new WaitForSeconds(25);
                SetObjActive(anim7, false);
                SetObjActive(anim8, true);
                yield return new WaitForSeconds(25);
                SetObjActive(anim8, false);
                SetObjActive(anim9, true);
                yield return new WaitForSeconds(29.75f);
                SetObjActive(anim9, false);
                SetObjActive(anim10, true);
                yield return new WaitForSeconds(28.5f);
                SetObjActive(anim10, false);
            }
        }
    }
}
