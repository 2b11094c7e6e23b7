/*
 * Runs a triangular-prism net lesson. The introduction cycles through anim2..anim10 on a timer,
 * the concept stage steps through the same objects, and in the app stage the user picks three
 * edges to cut. Add/Sub move a highlight over the six edge objects in xian. QueDing adds the
 * current edge to _Match or removes it, and once three edges are chosen it maps the set to a clip
 * name. If the set matches a listed combination, coroutine R plays the unfolding clip and restarts
 * the exercise; otherwise the selection is cleared. Hide, the toggle's confirm/cancel state and
 * the tip texts all follow _Match.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;

namespace DRASALOR.App
{
    public class TriangularPrismExpansionDiagramController : MathCharacterBase
    {
        /// <summary>
        /// Name of the unfolding clip chosen by QueDing. It stays empty until a valid three-edge
        /// set is found, which is what the IsNullOrEmpty check relies on.
        /// </summary>
        private string _AnimName = "";
        /// <summary>
        /// Name of the edge under the cursor, taken from the current xian object's name.
        /// </summary>
        private string _Current = "AA'";
        /// <summary>
        /// The edge names the user has selected to cut. It holds at most three between checks,
        /// because reaching three either starts R or clears the list.
        /// </summary>
        private List<string> _Match = new List<string>(3);

        [Foldout("对象", true)] public GameObject anim2;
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


        [Foldout("bian", true)] public MIToggle toggle;
        /// <summary>
        /// xianE[i] highlights xian[i], so both arrays need at least six entries in the same order
        /// for the 0..5 wrap in Add/Sub.
        /// </summary>
        public HighlightPlus.HighlightEffect[] xianE;
        public GameObject[] xian;
        int _Index;

        /// <summary>
        /// Moves the cursor back (wrapping 0 → 5). Selected edges stay visible through Hide, and
        /// the new current edge is shown and highlighted.
        /// </summary>
        public void Sub()
        {
            _Index--;
            if (_Index < 0)
            {
                _Index = 5;
            }

            Hide();
            SetObjActive(xian[_Index], true);
            SetMonoEnabled(xianE[_Index], true);
            _Current = xian[_Index].name;
            // If the current edge is already selected, the toggle offers cancel; otherwise it
            // offers confirm. This matches what QueDing will do on the next press.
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
        /// Forward counterpart of Sub, wrapping 5 → 0.
        /// </summary>
        public void Add()
        {
            _Index++;
            if (_Index > 5)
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
        /// Bound to both cancel and confirm, so one press toggles the current edge: it is removed
        /// if present and added if not, the toggle flips to the opposite action, and a tip names
        /// the edge.
        /// </summary>
        public void QueDing()
        {
            if (_Match.Contains(_Current))
            {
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

            // The check only runs once three edges are selected. Each branch tests set membership,
            // so selection order does not matter: picking B'C', AA', A'B' in any order gives
            // "AA'A'B'B'C'", with the names joined in the branch's fixed order.
            if (_Match.Count >= 3)
            {
                if (_Match.Contains("AA'") && _Match.Contains("A'B'") && _Match.Contains("B'C'"))
                {
                    _AnimName = "AA'A'B'B'C'";
                }
                else if (_Match.Contains("AA'") && _Match.Contains("A'C'") && _Match.Contains("A'B'"))
                {
                    _AnimName = "AA'A'C'A'B'";
                }
                else if (_Match.Contains("AA'") && _Match.Contains("A'C'") && _Match.Contains("B'C'"))
                {
                    _AnimName = "AA'A'C'B'C'";
                }
                else if (_Match.Contains("AA'") && _Match.Contains("BB'") && _Match.Contains("A'C'"))
                {
                    _AnimName = "AA'BB'A'C'";
                }
                else if (_Match.Contains("AA'") && _Match.Contains("BB'") && _Match.Contains("B'C'"))
                {
                    _AnimName = "AA'BB'B'C'";
                }
                else if (_Match.Contains("AA'") && _Match.Contains("BB'") && _Match.Contains("CC'"))
                {
                    _AnimName = "AA'BB'CC'";
                }
                else if (_Match.Contains("AA'") && _Match.Contains("CC'") && _Match.Contains("A'B'"))
                {
                    _AnimName = "AA'CC'A'B'";
                }
                else if (_Match.Contains("AA'") && _Match.Contains("CC'") && _Match.Contains("B'C'"))
                {
                    _AnimName = "AA'CC'B'C'";
                }
                else if (_Match.Contains("BB'") && _Match.Contains("A'B'") && _Match.Contains("B'C'"))
                {
                    _AnimName = "BB'A'B'B'C'";
                }
                else if (_Match.Contains("BB'") && _Match.Contains("A'C'") && _Match.Contains("A'B'"))
                {
                    _AnimName = "BB'A'C'A'B'";
                }
                else if (_Match.Contains("BB'") && _Match.Contains("A'C'") && _Match.Contains("B'C'"))
                {
                    _AnimName = "BB'A'C'B'C'";
                }
                else if (_Match.Contains("CC'") && _Match.Contains("A'B'") && _Match.Contains("B'C'"))
                {
                    _AnimName = "CC'A'B'B'C'";
                }
                else if (_Match.Contains("CC'") && _Match.Contains("A'C'") && _Match.Contains("A'B'"))
                {
                    _AnimName = "CC'A'C'A'B'";
                }
                else if (_Match.Contains("CC'") && _Match.Contains("A'C'") && _Match.Contains("B'C'"))
                {
                    _AnimName = "CC'A'C'B'C'";
                }
                else if (_Match.Contains("CC'") && _Match.Contains("BB'") && _Match.Contains("A'B'"))
                {
                    _AnimName = "CC'BB'A'B'";
                }
                else if (_Match.Contains("CC'") && _Match.Contains("BB'") && _Match.Contains("A'C'"))
                {
                    _AnimName = "CC'BB'A'C'";
                }

                // An empty name means none of the sixteen combinations matched. A match hides the
                // edge frame, starts the unfolding, shows the cutting tip and removes the operate
                // panel so no further picks arrive during playback.
                if (!string.IsNullOrEmpty(_AnimName))
                {
                    SetObjActive(xiankuang, false);
                    StartCoroutine(nameof(R));
                    OpenUIView(UIPanelName.TipPanel, "正在裁剪");
                    CloseUIView(UIPanelName.OperatePanel);
                }
                else
                {
                    // On a non-unfolding set, the selection is dropped entirely: all edges are
                    // hidden, only the cursor edge is shown and highlighted, the toggle returns to
                    // confirm, and a tip says the prism cannot be fully unfolded.
                    _AnimName = "";
                    _Current = xian[_Index].name;
                    _Match.Clear();
                    SetObjsActive(xian, false);
                    SetMonosEnabled(xianE, false);
                    SetObjActive(xian[_Index], true);
                    SetMonoEnabled(xianE[_Index], true);
                    toggle.ActiveConfirm();
                    OpenUIView(UIPanelName.TipPanel, "不能将三棱柱完全展开");
                }
            }
        }


        /// <summary>
        /// Waits for the chosen clip's full length from GetAnimLength, shows the "net of the prism"
        /// tip for 8 s, then restarts the app stage.
        /// </summary>
        IEnumerator R()
        {
            PlayAnim(_AnimName);
            yield return new WaitForSeconds(GetAnimLength(_AnimName));
            OpenUIView(UIPanelName.TipPanel, "这是三棱柱的展开图");
            yield return new WaitForSeconds(8f);
            // ClickApp calls InitCharacter, whose StopAllCoroutines also ends this coroutine; that
            // is harmless because this is its last step.
            ClickApp();
        }


        /// <summary>
        /// Going back with progress k hides anim(k+3) and shows anim(k+2); the final case resets
        /// everything before showing anim10.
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
                            SetObjActive(anim8, false);
                            SetObjActive(anim7, true);
                            DOShowCharacter(1f, 0.5f, true);

                            break;
                        case 6:
                            SetObjActive(anim9, false);
                            SetObjActive(anim8, true);
                            DOShowCharacter(1f, 0.5f, true);

                            break;
                        case 7:
                            SetObjActive(anim10, false);
                            SetObjActive(anim9, true);
                            DOShowCharacter(1f, 0.5f, true);

                            break;
                        case 8:
                            InitCharacter();
                            SetObjActive(anim10, true);
                            DOShowCharacter(1f, 0.5f, true);

                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// Going forward with progress k hides anim(k+1) and shows anim(k+2).
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            // The first concept step stops the Introduce loop and hides every
                            // animation object, because the loop may have left any of them
                            // visible.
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
                        case 6:
                            SetObjActive(anim7, false);
                            SetObjActive(anim8, true);
                            DOShowCharacter(1f, 0.5f, true);

                            break;
                        case 7:
                            SetObjActive(anim8, false);
                            SetObjActive(anim9, true);
                            DOShowCharacter(1f, 0.5f, true);

                            break;
                        case 8:
                            SetObjActive(anim9, false);
                            SetObjActive(anim10, true);
                            DOShowCharacter(1f, 0.5f, true);

                            break;
                    }

                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Endless timed slideshow: anim2 shows for 20 s, anim3..anim9 show for 25 s each, and
        /// anim10 shows for 15 s, a 210 s cycle. Only StopAllCoroutines ends it.
        /// </summary>
        IEnumerator Introduce()
        {
            while (true)
            {
                SetObjActive(anim2, true);
                yield return new WaitForSeconds(20f);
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
                yield return new WaitForSeconds(25f);
                SetObjActive(anim6, false);
                SetObjActive(anim7, true);
                yield return new WaitForSeconds(25f);
                SetObjActive(anim7, false);
                SetObjActive(anim8, true);
                yield return new WaitForSeconds(25f);
                SetObjActive(anim8, false);
                SetObjActive(anim9, true);
                yield return new WaitForSeconds(25f);
                SetObjActive(anim9, false);
                SetObjActive(anim10, true);
                yield return new WaitForSeconds(15f);
                SetObjActive(anim10, false);
            }
            // ReSharper disable once IteratorNeverReturns
        }

        /// <summary>
        /// Full reset: stops the Introduce loop and R, kills tweens on m_Character, hides all
        /// animation and edge objects and their highlights, and closes the tip and operate panels.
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
            SetObjsActive(xian, false);
            SetMonosEnabled(xianE, false);
            SetObjActive(xiankuang, false);
            CloseUIViews(UIPanelName.TipPanel, UIPanelName.OperatePanel);
        }

        /// <summary>
        /// Resets, then starts the Introduce loop by name at the same time as the show tween.
        /// </summary>
        protected override void ClickIntroduce()
        {
            InitCharacter();
            StartCoroutine(nameof(Introduce));
            DOShowCharacter(1, 0.5f);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2, true);
            DOShowCharacter(1, 0.5f);
        }

        /// <summary>
        /// Restarts the edge exercise with the cursor on edge 0, named "AA'", highlighted, and an
        /// empty selection. It is called from the App button and at the end of R.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            _Index = 0;
            _Current = "AA'";
            _AnimName = "";
            // This clears the "AA'" entry that OnStart puts into _Match, so every app run starts
            // with no edge selected.
            _Match.Clear();
            toggle.Init();
            SetObjActive(app, true);
            SetObjActive(xiankuang, true);
            SetObjActive(xian[0], true);
            SetMonoEnabled(xianE[0], true);
            StopAllAnim();
            // Stops any running clip and sets "idle" before the next unfolding can be chosen.
            ResetAnim("idle");
            DOShowCharacter(1, 0.5f)
                ?.OnComplete(() =>
                {
                    OpenUIView(UIPanelName.OperatePanel);
                });
        }

        /// <summary>
        /// Starts the Introduce loop once the opening animation finishes.
        /// </summary>
        protected override void OpenAnimEnd()
        {
            StartCoroutine(nameof(Introduce));
        }

        /// <summary>
        /// Caches the app root's Animation component and routes the toggle's sub/add to Sub/Add,
        /// and both its cancel and confirm to QueDing, which decides the action from _Match.
        /// </summary>
        protected override void OnStart()
        {
            if (app)
            {
                m_Animation = app.GetComponent<Animation>();
            }

            if (toggle)
            {
                toggle.onSubHandler.AddListener(Sub);
                toggle.onAddHandler.AddListener(Add);
                toggle.onCancelHandler.AddListener(QueDing);
                toggle.onConfirmHandler.AddListener(QueDing);
            }

            _Match.Add("AA'");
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
            SetObjsActive(xian, false);
            SetMonosEnabled(xianE, false);
            SetObjActive(xiankuang, false);
        }

        /// <summary>
        /// Turns off every highlight and hides only the edges that are not selected, so chosen
        /// edges stay visible while the cursor moves; the callers then show and highlight the
        /// cursor edge.
        /// </summary>
        void Hide()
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
    }
}
