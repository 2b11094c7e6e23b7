/*
 * Drives a stepped lesson about a cuboid, plus an app mode where the learner picks pairs of its
 * vertices. The left and right buttons walk through the stage objects anim0 to anim5. ClickApp
 * resets the app state and shows the first vertex. In app mode, Sub and Add move a cursor over the
 * vertex markers, and QueDing toggles the cursor vertex in a selection of at most two names. Once
 * two names are held, QueDing looks the pair up by name as an edge, a body diagonal or a face
 * diagonal, then shows the matching object and a tip. Each entry point starts by calling
 * InitCharacter, which hides everything.
 */
using System.Collections.Generic;

using DG.Tweening;

using HighlightPlus;

using DRASALOR.Core;

using UnityEngine;

namespace DRASALOR.App
{
    /// <summary>
    /// 空间几何体
    /// </summary>
    public class SpatialGeometryController : MathCharacterBase
    {
        [Foldout("对象", true)]
        public GameObject anim0;

        public GameObject anim1;

        public GameObject anim2;

        public GameObject anim3;

        public GameObject anim4;

        public GameObject anim5;

        public GameObject app;

        [Foldout("app", true)]
        public MIToggle toggle;

        /// <summary>
        /// Vertex highlights. The cursor name is read from dianE[i], while Hide checks
        /// dian[i].name, so the two arrays are expected to share names index by index.
        /// </summary>
        public HighlightEffect[] dianE;

        /// <summary>
        /// Edge highlights, each named by its two vertex letters in either order (for example "AB"
        /// or "BA"), as matched by Leng.
        /// </summary>
        public HighlightEffect[] lengE;

        public GameObject[] dian;

        /// <summary>
        /// Face-diagonal objects, named from their two vertex letters like the edges and found with
        /// MianOrTi.
        /// </summary>
        public GameObject[] mian;

        /// <summary>
        /// Body-diagonal objects; IsTi reports when all of them are active.
        /// </summary>
        public GameObject[] ti;

        /// <summary>
        /// Cursor position over dian and dianE, kept in 0..7 by Sub and Add.
        /// </summary>
        private int _Index = 0;
        /// <summary>
        /// Name of the vertex under the cursor. ClickApp sets it to "A" alongside _Index 0 instead
        /// of reading dianE[0].name, so the first vertex is expected to be named "A".
        /// </summary>
        private string _Current = "A";
        /// <summary>
        /// Selected vertex names in the order they were picked, at most two; QueDing drops the
        /// older one when a third is picked.
        /// </summary>
        private List<string> _Match = new List<string>(2);

        public void Sub()
        {
            // Steps back with wrap-around from 0 to 7, so dian and dianE need at least eight
            // entries.
            _Index--;

            if (_Index < 0)
            {
                _Index = 7;
            }

            // Hide clears every highlight and hides unselected markers before the new cursor
            // marker is shown, so selected vertices stay visible while the others disappear.
            Hide();
            SetObjActive(dian[_Index], true);
            SetMonoEnabled(dianE[_Index], true);
            _Current = dianE[_Index].name;

            // The toggle offers cancel for a vertex that is already selected, and confirm
            // otherwise.
            if (_Match.Contains(_Current))
            {
                toggle.ActiveCancel();
            }
            else
            {
                toggle.ActiveConfirm();
            }
        }

        public void Add()
        {
            // Mirrors Sub in the other direction: 7 wraps to 0.
            _Index++;

            if (_Index > 7)
            {
                _Index = 0;
            }

            Hide();
            SetObjActive(dian[_Index], true);
            SetMonoEnabled(dianE[_Index], true);
            _Current = dianE[_Index].name;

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
        /// Toggles the cursor vertex in or out of the selection and, when two names are held,
        /// classifies the pair.
        /// </summary>
        public void QueDing()
        {
            // Edge highlights and face diagonals from the previous pair are cleared on every call.
            // Body-diagonal objects in ti are not, so they build up until InitCharacter runs.
            SetMonosEnabled(lengE, false);
            SetObjsActive(mian, false);

            // Deselecting removes the name and shows a tip, and it skips the pair check, so a
            // remaining vertex stays selected on its own.
            if (_Match.Contains(_Current))
            {
                toggle.ActiveConfirm();
                _Match.Remove(_Current);
                OpenUIView(UIPanelName.TipPanel, "取消了顶点" + _Current);
            }
            else
            {
                toggle.ActiveCancel();
                OpenUIView(UIPanelName.TipPanel, "选中了顶点" + _Current);

                if (_Match.Count < 2)
                {
                    _Match.Add(_Current);
                }
                else if (_Match.Count >= 2)
                {
                    // With two already selected, the older one is dropped: ["A","B"] plus "C"
                    // becomes ["B","C"], and Hide then hides A's marker.
                    _Match[0] = _Match[1];
                    _Match[1] = _Current;
                    Hide();
                }

                // The first pick leaves only one name, so this check runs from the second pick on.
                if (_Match.Count >= 2)
                {
                    // Checks run in the order edge, body diagonal, face diagonal, and the first
                    // name match wins. A pair that matches none of them gets only the selection
                    // tip.
                    if (Leng(_Match[0], _Match[1], out HighlightEffect h))
                    {
                        SetMonoEnabled(h, true);
                        OpenUIView(UIPanelName.TipPanel, _Match[0] + _Match[1] + "是长方体的一条棱");
                    }
                    else if (MianOrTi(ti, _Match[0], _Match[1], out GameObject o0))
                    {
                        SetObjActive(o0, true);

                        // When every body-diagonal object is active, a summary tip replaces the
                        // tip for the single diagonal.
                        if (IsTi())
                        {
                            OpenUIView(UIPanelName.TipPanel, "长方体一共有4条体对角线");
                        }
                        else
                        {
                            OpenUIView(UIPanelName.TipPanel, _Match[0] + _Match[1] + "是长方体的一条体对角线");
                        }
                    }
                    else if (MianOrTi(mian, _Match[0], _Match[1], out GameObject o1))
                    {
                        SetObjActive(o1, true);
                        OpenUIView(UIPanelName.TipPanel, _Match[0] + _Match[1] + "是长方体的一条面对角线");
                    }
                }
            }
        }

        /// <summary>
        /// Steps the concept stages backwards. Progress 0 to 3 each hide one stage object and show
        /// the one before it. Progress 4 resets everything and shows anim5.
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
                            SwitchTagSeq(-1);

                            SetObjActive(anim2, false);
                            SetObjActive(anim1, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 1:
                            SetObjActive(anim3, false);
                            SetObjActive(anim2, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 2:
                            SwitchTagSeq(-1);

                            SetObjActive(anim4, false);
                            SetObjActive(anim3, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 3:
                            SwitchTagBack(-1);

                            SetObjActive(anim5, false);
                            SetObjActive(anim4, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 4:
                            InitCharacter();

                            SetObjActive(anim5, true);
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
        /// Steps the concept stages forward, moving from anim0..anim4 to the next object. The App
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
                            SetObjActive(anim0, false);
                            SetObjActive(anim1, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 1:
                            SetObjActive(anim1, false);
                            SetObjActive(anim2, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 2:
                            SwitchTagSeq(-1);

                            SetObjActive(anim2, false);
                            SetObjActive(anim3, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 3:
                            SwitchTagSeq(-1);

                            SetObjActive(anim3, false);
                            SetObjActive(anim4, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 4:
                            SetObjActive(anim4, false);
                            SetObjActive(anim5, true);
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
        /// Resets the scene: kills tweens on m_Character, hides all stage, app, marker and
        /// highlight objects, and closes the tip and operate panels.
        /// </summary>
        public override void InitCharacter()
        {
            DOKill(m_Character);
            SetObjActive(anim0, false);
            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(app, false);

            SetObjsActive(ti, false);
            SetObjsActive(mian, false);
            SetObjsActive(dian, false);

            SetMonosEnabled(dianE, false);
            SetMonosEnabled(lengE, false);

            SwitchTagSeq(-1);
            CloseUIViews(UIPanelName.TipPanel, UIPanelName.OperatePanel);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim0, true);
            DOShowCharacter(1, 0.5f, false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim1, true);
            DOShowCharacter(1, 0.5f, false);
        }

        /// <summary>
        /// Entering app mode resets the cursor, the selection and the toggle, then shows vertex 0
        /// with its highlight.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();

            _Index = 0;
            _Current = "A";
            _Match.Clear();
            toggle.Init(false);

            SetObjActive(app, true);
            SetObjActive(dian[0], true);
            SetMonoEnabled(dianE[0], true);

            // The operate panel opens only when the show tween completes; if no tween is returned,
            // it is not opened here.
            Tween t = DOShowCharacter(1, 0.5f, false);

            if (t != null)
            {
                t.OnComplete(() => OpenUIView(UIPanelName.OperatePanel));
            }
        }

        protected override void OpenAnimEnd()
        {
            OpenUIView(UIPanelName.TagPanel);
        }

        /// <summary>
        /// Hides the same objects as InitCharacter, but leaves anim0 in its scene state and does
        /// not touch tweens or panels.
        /// </summary>
        protected override void OnStart()
        {
            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(app, false);

            SetObjsActive(ti, false);
            SetObjsActive(mian, false);
            SetObjsActive(dian, false);

            SetMonosEnabled(dianE, false);
            SetMonosEnabled(lengE, false);
        }

        /// <summary>
        /// True when every ti object is active, and also when ti is empty.
        /// </summary>
        private bool IsTi()
        {
            for (int i = 0; i < ti.Length; i++)
            {
                if (!ti[i].activeSelf)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Finds the edge highlight named by the two letters in either order; for example "B","A"
        /// matches "AB". h stays null when nothing matches.
        /// </summary>
        private bool Leng(string s1, string s2, out HighlightEffect h)
        {
            h = null;

            for (int i = 0; i < lengE.Length; i++)
            {
                if (lengE[i].name == s1 + s2 || lengE[i].name == s2 + s1)
                {
                    h = lengE[i];
                    return true;
                }
            }

            return false;
        }

        private void Hide()
        {
            SetMonosEnabled(dianE, false);

            for (int i = 0; i < dian.Length; i++)
            {
                if (!_Match.Contains(dian[i].name))
                {
                    SetObjActive(dian[i], false);
                }
            }
        }

        /// <summary>
        /// Uses the same either-order name lookup as Leng over a given object array, serving both
        /// body and face diagonals.
        /// </summary>
        private bool MianOrTi(GameObject[] os, string s1, string s2, out GameObject o)
        {
            o = null;

            for (int i = 0; i < os.Length; i++)
            {
                if (os[i].name == s1 + s2 || os[i].name == s2 + s1)
                {
                    o = os[i];
                    return true;
                }
            }

            return false;
        }
    }
}
