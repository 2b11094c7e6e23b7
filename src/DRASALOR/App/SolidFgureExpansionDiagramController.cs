/*
 * Runs a lesson scene with an introduce step (anim0), a concept sequence over anim1–anim5 driven
 * by the progress value of ClickBtnLeft and ClickBtnRight, and an app view where the user picks
 * three edges named AB, AC, AD, BC, BD and CD. Sub and Add move a highlight through the xian
 * objects, QueDing adds or removes the highlighted edge in _Match, and toggle switches between
 * confirm and cancel to match. When three edges are chosen, the set is compared against fifteen
 * fixed triples. A match shows the matching net object and starts coroutine R, which restarts the
 * app view after eleven seconds; no match drops an entry and shows a tip. InitCharacter, called by
 * every entry point, stops that coroutine and hides every object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using HighlightPlus;
using DRASALOR.Core;
using UnityEngine;
using Behaviour = UnityEngine.Behaviour;

namespace DRASALOR.App
{
    /// <summary>
    /// Overrides the step hooks of MathCharacterBase, and also switches the tag panel state while
    /// stepping through concepts.
    /// </summary>
    public class SolidFgureExpansionDiagramController : MathCharacterBase
    {
        [Foldout("对象", true)]
        public GameObject anim0;

        public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject app;

        /// <summary>
        /// other is visible while edges are being chosen and is hidden once a valid triple shows
        /// its net.
        /// </summary>
        [Foldout("App", true)]
        public GameObject other;

        /// <summary>
        /// Each of these fifteen objects is shown by the QueDing branch whose three edge names it
        /// is named after.
        /// </summary>
        public GameObject ABACAD;
        public GameObject ABACBD;
        public GameObject ABACCD;
        public GameObject ABADBC;
        public GameObject ABADCD;
        public GameObject ABBCCD;
        public GameObject ACADBC;
        public GameObject ACADBD;
        public GameObject ACBCBD;
        public GameObject ACBDCD;
        public GameObject ACCDBC;
        public GameObject ADBCBD;
        public GameObject ADBCCD;
        public GameObject ADBDCD;
        public GameObject CDBDAB;

        [Foldout("bian", true)]
        public MIToggle toggle;

        /// <summary>
        /// xianE[i] is the highlight for xian[i]; both arrays need at least six entries, because
        /// _Index wraps within 0–5.
        /// </summary>
        public HighlightEffect[] xianE;
        public GameObject[] xian;
        /// <summary>
        /// Position of the highlighted edge, wrapping within 0–5.
        /// </summary>
        private int _Index;

        /// <summary>
        /// Name of the highlighted edge, which is the one QueDing adds or removes.
        /// </summary>
        private string _Current = "AD";
        /// <summary>
        /// Names of the chosen edges; QueDing adds a name only when it is absent, so entries are
        /// always distinct.
        /// </summary>
        private readonly List<string> _Match = new List<string>(3);

        /// <summary>
        /// Moves the highlight one edge back, wrapping 0 → 5.
        /// </summary>
        public void Sub()
        {
            _Index--;
            if (_Index < 0)
                _Index = 5;

            // Hide runs first so that only the chosen edges stay visible, plus the newly
            // highlighted one.
            Hide();
            SetObjActive(xian[_Index]);
            SetMonoEnabled(xianE[_Index], true);

            // The object's name is the edge key, so it must match the strings QueDing tests, such
            // as "AB".
            _Current = xian[_Index].name;
            // The toggle offers cancel for an edge that is already chosen and confirm for one that
            // is not.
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
        /// Moves the highlight one edge forward, wrapping 5 → 0; otherwise the same as Sub.
        /// </summary>
        public void Add()
        {
            _Index++;
            if (_Index > 5)
                _Index = 0;

            Hide();
            SetObjActive(xian[_Index]);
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
        /// Flips the highlighted edge in or out of _Match, shows a tip naming it, and checks the
        /// set once it holds three edges.
        /// </summary>
        public void QueDing()
        {
            if (_Match.Contains(_Current))
            {
                toggle.ActiveConfirm();
                _Match.Remove(_Current);
                // The tip text names the edge that was removed; the branch below uses the same
                // form for an added edge.
                OpenUIView(UIPanelName.TipPanel, "取消了" + _Current + "边");
            }
            else
            {
                toggle.ActiveCancel();
                _Match.Add(_Current);
                OpenUIView(UIPanelName.TipPanel, "选中了" + _Current + "边");
            }

            // With three distinct names, at most one of the triples below can match, so the order
            // of the branches does not change which net is shown.
            if (_Match.Count >= 3)
            {
                bool closed = true;
                if (_Match.Contains("AB") && _Match.Contains("AC") && _Match.Contains("AD"))
                {
                    SetObjActive(ABACAD);
                }
                else if (_Match.Contains("AB") && _Match.Contains("AC") && _Match.Contains("BD"))
                {
                    SetObjActive(ABACBD);
                }
                else if (_Match.Contains("AB") && _Match.Contains("AC") && _Match.Contains("CD"))
                {
                    SetObjActive(ABACCD);
                }
                else if (_Match.Contains("AB") && _Match.Contains("AD") && _Match.Contains("BC"))
                {
                    SetObjActive(ABADBC);
                }
                else if (_Match.Contains("AB") && _Match.Contains("AD") && _Match.Contains("CD"))
                {
                    SetObjActive(ABADCD);
                }
                else if (_Match.Contains("AB") && _Match.Contains("BC") && _Match.Contains("CD"))
                {
                    SetObjActive(ABBCCD);
                }
                else if (_Match.Contains("AC") && _Match.Contains("AD") && _Match.Contains("BC"))
                {
                    SetObjActive(ACADBC);
                }
                else if (_Match.Contains("AC") && _Match.Contains("AD") && _Match.Contains("BD"))
                {
                    SetObjActive(ACADBD);
                }
                else if (_Match.Contains("AC") && _Match.Contains("BC") && _Match.Contains("BD"))
                {
                    SetObjActive(ACBCBD);
                }
                else if (_Match.Contains("AC") && _Match.Contains("BD") && _Match.Contains("CD"))
                {
                    SetObjActive(ACBDCD);
                }
                else if (_Match.Contains("AC") && _Match.Contains("CD") && _Match.Contains("BC"))
                {
                    SetObjActive(ACCDBC);
                }
                else if (_Match.Contains("AD") && _Match.Contains("BC") && _Match.Contains("BD"))
                {
                    SetObjActive(ADBCBD);
                }
                else if (_Match.Contains("AD") && _Match.Contains("BC") && _Match.Contains("CD"))
                {
                    SetObjActive(ADBCCD);
                }
                else if (_Match.Contains("AD") && _Match.Contains("BD") && _Match.Contains("CD"))
                {
                    SetObjActive(ADBDCD);
                }
                else if (_Match.Contains("CD") && _Match.Contains("BD") && _Match.Contains("AB"))
                {
                    SetObjActive(CDBDAB);
                }
                else
                {
                    // A set such as AB, AC, BC matches no branch, so the entry is dropped and the
                    // toggle goes back to confirm.
                    closed = false;
                    _Match.RemoveLast();
                    toggle.ActiveConfirm();
                    OpenUIView(UIPanelName.TipPanel, "不能将三棱锥完全展开");
                }

                if (closed)
                {
                    SetObjActive(other, false);
                    // R is started by name; InitCharacter's StopAllCoroutines stops it if the user
                    // leaves before it finishes.
                    StartCoroutine(nameof(R));
                    OpenUIView(UIPanelName.TipPanel, "正在裁剪");
                    // OperatePanel is closed, so no further input comes in until R's ClickApp
                    // reopens it.
                    CloseUIView(UIPanelName.OperatePanel);
                }
            }
        }

        /// <summary>
        /// For a concept step going back with progress p, anim(p+2) is hidden and anim(p+1) is
        /// shown, after SwitchTagBack.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;

                case BtnState.Concept:
                    SwitchTagBack();
                    switch (progress)
                    {
                        case 0:
                            SetObjActive(anim2, false);
                            SetObjActive(anim1);
                            DOShowCharacter();
                            break;

                        case 1:
                            SetObjActive(anim3, false);
                            SetObjActive(anim2);
                            DOShowCharacter();
                            break;

                        case 2:
                            SetObjActive(anim4, false);
                            SetObjActive(anim3);
                            DOShowCharacter();
                            break;

                        case 3:
                            SetObjActive(anim5, false);
                            SetObjActive(anim4);
                            DOShowCharacter();
                            break;

                        case 4:
                            // Progress 4 resets the whole scene and then plays anim5 with the show
                            // tween.
                            InitCharacter();
                            SetObjActive(anim5);
                            DOShowCharacter();
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// For a concept step going forward with progress p, anim(p) is hidden and anim(p+1) is
        /// shown, after SwitchTagSeq.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    SwitchTagSeq();
                    switch (progress)
                    {
                        case 0:
                            SetObjActive(anim0, false);
                            SetObjActive(anim1);
                            DOShowCharacter();
                            break;

                        case 1:
                            SetObjActive(anim1, false);
                            SetObjActive(anim2);
                            DOShowCharacter();
                            break;

                        case 2:
                            SetObjActive(anim2, false);
                            SetObjActive(anim3);
                            DOShowCharacter();
                            break;

                        case 3:
                            SetObjActive(anim3, false);
                            SetObjActive(anim4);
                            DOShowCharacter();
                            break;

                        case 4:
                            SetObjActive(anim4, false);
                            SetObjActive(anim5);
                            DOShowCharacter();
                            break;
                    }

                    break;

                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Returns the scene to a blank state: stops R and the character tween, hides every anim,
        /// net and edge, disables all highlights, and closes both panels.
        /// </summary>
        public override void InitCharacter()
        {
            StopAllCoroutines();
            DOKill(m_Character, false);
            SetObjActive(anim0, false);
            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(app, false);
            SetObjActive(other, false);
            SetObjActive(ABACAD, false);
            SetObjActive(ABACBD, false);
            SetObjActive(ABACCD, false);
            SetObjActive(ABADBC, false);
            SetObjActive(ABADCD, false);
            SetObjActive(ABBCCD, false);
            SetObjActive(ACADBC, false);
            SetObjActive(ACADBD, false);
            SetObjActive(ACBCBD, false);
            SetObjActive(ACBDCD, false);
            SetObjActive(ACCDBC, false);
            SetObjActive(ADBCBD, false);
            SetObjActive(ADBCCD, false);
            SetObjActive(ADBDCD, false);
            SetObjActive(CDBDAB, false);
            SetObjsActive(xian, false);
            SetMonosEnabled(xianE, false);
            SwitchTagSeq();
            CloseUIViews(UIPanelName.TipPanel, UIPanelName.OperatePanel);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim0);
            DOShowCharacter(1, 0.5f);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim1);
            DOShowCharacter(1, 0.5f);
        }

        /// <summary>
        /// Starts a fresh selection: no edges chosen, the first edge shown and highlighted, and the
        /// panel opened after the show tween.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            _Index = 0;
            // Until Sub or Add reads a name from xian, QueDing acts on "AD".
            _Current = "AD";
            _Match.Clear();
            toggle.Init(false);
            SetObjActive(app);
            SetObjActive(other);
            SetObjActive(xian[0]);
            SetMonoEnabled(xianE[0], true);
            // If DOShowCharacter returns null, OperatePanel is not opened.
            DOShowCharacter(1, 0.5f)?.OnComplete(() => { OpenUIView(UIPanelName.OperatePanel); });
        }

        /// <summary>
        /// Opens the tag panel once the opening animation ends.
        /// </summary>
        protected override void OpenAnimEnd()
        {
            OpenUIView(UIPanelName.TagPanel);
        }

        /// <summary>
        /// Hides every step, net and edge object at start, except anim0.
        /// </summary>
        protected override void OnStart()
        {
            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(app, false);
            SetObjActive(other, false);
            SetObjActive(ABACAD, false);
            SetObjActive(ABACBD, false);
            SetObjActive(ABACCD, false);
            SetObjActive(ABADBC, false);
            SetObjActive(ABADCD, false);
            SetObjActive(ABBCCD, false);
            SetObjActive(ACADBC, false);
            SetObjActive(ACADBD, false);
            SetObjActive(ACBCBD, false);
            SetObjActive(ACBDCD, false);
            SetObjActive(ACCDBC, false);
            SetObjActive(ADBCBD, false);
            SetObjActive(ADBCCD, false);
            SetObjActive(ADBDCD, false);
            SetObjActive(CDBDAB, false);
            SetObjsActive(xian, false);
            SetMonosEnabled(xianE, false);
        }

        /// <summary>
        /// Turns off every highlight and hides each edge not in _Match, so the edges already chosen
        /// stay on screen.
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
        /// Shows the net for 6 seconds, then shows a tip naming it, then restarts the app view
        /// after 5 more seconds.
        /// </summary>
        private IEnumerator R()
        {
            yield return new WaitForSeconds(6f);
            OpenUIView(UIPanelName.TipPanel, "这是三棱锥的展开图");
            yield return new WaitForSeconds(5f);
            ClickApp();
        }
    }
}
