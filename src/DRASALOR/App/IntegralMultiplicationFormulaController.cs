/*
 * Runs a matching exercise. The user clicks pieces two at a time, and the controller draws a green
 * line when the pair is listed in _Match or a red line when it is not. Each
 * IntegralMultiplicationFormulaDrag reports its clicks to Select or Cancel. Select pairs the
 * clicked pieces, toggles a line in the success or failure list, shows a tip and resets both
 * pieces. While the app section is active, Update moves each line's ends to its anchor transforms
 * every frame. InitCharacter and Destroy tear down all lines, and OnStart must run before
 * InitCharacter so that _Drags is filled.
 */
using System.Collections.Generic;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Rendering;

namespace DRASALOR.App
{
    public class IntegralMultiplicationFormulaController : PhysicsCharacterBase
    {
        /// <summary>
        /// Each entry holds the names of pieces that belong together. IsMatch tests them by
        /// substring search, so pieces named l1 and m3, for example, would match the first entry
        /// because both names appear inside it.
        /// </summary>
        string[] _Match = new string[6]
        {
            "l1m3",
            "l2zhengfangxing_2",
            "l3zhengfangxing_1",
            "r1m3",
            "r2zhengfangxing_1",
            "r3zhengfangxing_2"
        };

        [Foldout("对象", true)]
        public Material mat;

        public GameObject anim1,
            anim2,
            anim3,
            anim4,
            anim5,
            app;

        /// <summary>
        /// Set only by ClickApp and cleared by InitCharacter; it gates the per-frame line updates
        /// in Update.
        /// </summary>
        bool _IsExcute;

        /// <summary>
        /// Pieces clicked but not yet paired; Select judges the pair and clears this list once two
        /// entries are present.
        /// </summary>
        List<IntegralMultiplicationFormulaDrag> _CurrentDrags =
            new List<IntegralMultiplicationFormulaDrag>(2);

        /// <summary>
        /// Green lines for matching pairs; Select treats six of them, with no red line remaining,
        /// as the finished state.
        /// </summary>
        List<LineProp> _SuccessList = new List<LineProp>();

        /// <summary>
        /// Red lines for pairs that are not in _Match.
        /// </summary>
        List<LineProp> _FailureList = new List<LineProp>();

        /// <summary>
        /// Every piece found under this object in OnStart; InitCharacter resets each of them.
        /// </summary>
        IntegralMultiplicationFormulaDrag[] _Drags;

        /// <summary>
        /// Called by a piece when it becomes selected. Clicking the same pair a second time removes
        /// its existing line instead of drawing another, because IsExist finds the line by name in
        /// either click order.
        /// </summary>
        public void Select(IntegralMultiplicationFormulaDrag drag)
        {
            if (!_CurrentDrags.Contains(drag))
            {
                _CurrentDrags.Add(drag);
            }

            // The Unity null checks skip pairing while either entry has been destroyed.
            if (_CurrentDrags.Count >= 2 && _CurrentDrags[0] && _CurrentDrags[1])
            {
                CloseUIView(UIPanelName.TipPanel);
                if (IsMatch(_CurrentDrags[0].name, _CurrentDrags[1].name))
                {
                    if (IsExist(_CurrentDrags[0].name, _CurrentDrags[1].name,
                            _SuccessList, out var line))
                    {
                        // Re-selecting a matched pair that already has a green line undoes that
                        // line, and no tip opens in this case.
                        _SuccessList.Remove(line);
                        line.line.DestroyGameObject();
                    }
                    else
                    {
                        DrawLine(_CurrentDrags[0], _CurrentDrags[1], Color.green,
                            _SuccessList);
                        // Shows tip 2 when six green lines exist and no red ones, otherwise tip 0.
                        // Tip 0 also opens when DrawLine added nothing because neither piece, or
                        // both, had two anchors.
                        if (_SuccessList.Count >= 6 && _FailureList.Count <= 0)
                        {
                            OpenUIView(UIPanelName.TipPanel, 2);
                        }
                        else
                        {
                            OpenUIView(UIPanelName.TipPanel, 0);
                        }
                    }
                }
                else
                {
                    if (IsExist(_CurrentDrags[0].name, _CurrentDrags[1].name,
                            _FailureList, out var line))
                    {
                        _FailureList.Remove(line);
                        line.line.DestroyGameObject();
                        // Removing the last red line can complete the exercise if all six green
                        // lines are already in place.
                        if (_SuccessList.Count >= 6 && _FailureList.Count <= 0)
                        {
                            OpenUIView(UIPanelName.TipPanel, 2);
                        }
                    }
                    else
                    {
                        DrawLine(_CurrentDrags[0], _CurrentDrags[1], Color.red,
                            _FailureList);
                        OpenUIView(UIPanelName.TipPanel, 1);
                    }
                }

                // Both pieces lose their highlight and click state, so the next click on either
                // one starts a new selection.
                _CurrentDrags[0].Init();
                _CurrentDrags[1].Init();
                _CurrentDrags.Clear();
            }
        }

        public void Cancel(IntegralMultiplicationFormulaDrag drag)
        {
            if (_CurrentDrags.Contains(drag))
            {
                _CurrentDrags.Remove(drag);
            }
        }

        /// <summary>
        /// Joins one anchor from each piece. Exactly one piece must have both l and r children, and
        /// the other piece's single anchor is joined to the opposite side of it; for example, a
        /// piece with only l is joined to the full piece's r. If both pieces, or neither, have both
        /// anchors, nothing is drawn. End points are not set here, because Update sets them every
        /// frame.
        /// </summary>
        private void DrawLine(IntegralMultiplicationFormulaDrag d1,
            IntegralMultiplicationFormulaDrag d2, Color color, List<LineProp> list)
        {
            Transform a = null;
            Transform b = null;
            if (d1.left && d1.right)
            {
                if (d2.left && d2.right)
                {
                    return;
                }

                if (d2.left)
                {
                    a = d2.left;
                    b = d1.right;
                }
                else if (d2.right)
                {
                    a = d2.right;
                    b = d1.left;
                }
            }
            else if (d2.left && d2.right)
            {
                if (d1.left && d1.right)
                {
                    return;
                }

                if (d1.left)
                {
                    a = d1.left;
                    b = d2.right;
                }
                else if (d1.right)
                {
                    a = d1.right;
                    b = d2.left;
                }
            }
            else
            {
                return;
            }

            if (a == null || b == null)
            {
                return;
            }

            // The object is named with both piece names joined, which IsExist later searches.
            // DontSave keeps the generated object out of saved scenes.
            var gameObject = new GameObject(d1.name + d2.name)
            {
                hideFlags = HideFlags.DontSave
            };
            var lineRenderer = gameObject.AddComponent<LineRenderer>();
            // Parented to the controller's transform, so destroying the controller also destroys
            // its lines.
            lineRenderer.transform.parent = Transform;
            lineRenderer.material = mat;
            lineRenderer.shadowCastingMode = ShadowCastingMode.Off;
            lineRenderer.receiveShadows = false;
            lineRenderer.startColor = color;
            lineRenderer.endColor = color;
            // This is the base width; SetPos multiplies it by the controller's x scale every
            // frame.
            lineRenderer.startWidth = 0.0035f;
            lineRenderer.endWidth = 0.0035f;
            list.Add(new LineProp
            {
                line = lineRenderer,
                name = gameObject.name,
                p1 = a,
                p2 = b
            });
        }

        /// <summary>
        /// True when some _Match entry contains both names as substrings; the loop reads exactly
        /// six entries.
        /// </summary>
        private bool IsMatch(string name1, string name2)
        {
            for (int i = 0; i < 6; i++)
            {
                if (_Match[i].Contains(name1) && _Match[i].Contains(name2))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the first line whose name contains both names, whichever piece was clicked
        /// first; o stays null when no line is found.
        /// </summary>
        private bool IsExist(string name1, string name2, List<LineProp> list, out LineProp o)
        {
            o = null;
            for (int i = 0; i < list.Count; i++)
            {
                var str = list[i].name;
                if (str.Contains(name1) && str.Contains(name2))
                {
                    o = list[i];
                    return true;
                }
            }

            return false;
        }

        #region 父类方法

        /// <summary>
        /// Concept back step: progress k hides anim(k+3) and shows anim(k+2), so at progress 1
        /// anim4 is hidden and anim3 is shown. At progress 3 the whole scene is reset before anim5
        /// is shown.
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
                            SetObjActive(anim2);
                            DOShowCharacter(1f, 0.5f);
                            break;
                        case 1:
                            SetObjActive(anim4, false);
                            SetObjActive(anim3);
                            DOShowCharacter(1f, 0.5f);
                            break;
                        case 2:
                            SetObjActive(anim5, false);
                            SetObjActive(anim4);
                            DOShowCharacter(1f, 0.5f);
                            break;
                        case 3:
                            InitCharacter();
                            SetObjActive(anim5);
                            DOShowCharacter(1f, 0.5f);
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// Concept forward step: progress k hides anim(k+1) and shows anim(k+2), so progress 0
        /// swaps anim1 for anim2. In the App state this enters the exercise.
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
                            SetObjActive(anim2);
                            DOShowCharacter(1f, 0.5f);
                            break;
                        case 1:
                            SetObjActive(anim2, false);
                            SetObjActive(anim3);
                            DOShowCharacter(1f, 0.5f);
                            break;
                        case 2:
                            SetObjActive(anim3, false);
                            SetObjActive(anim4);
                            DOShowCharacter(1f, 0.5f);
                            break;
                        case 3:
                            SetObjActive(anim4, false);
                            SetObjActive(anim5);
                            DOShowCharacter(1f, 0.5f);
                            break;
                    }

                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Returns the scene to a blank state. It hides every animation and the exercise, stops
        /// line updates, destroys and forgets all lines, and resets every piece; _Drags must
        /// already have been filled by OnStart.
        /// </summary>
        public override void InitCharacter()
        {
            DOKill(m_Character);
            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(app, false);
            _IsExcute = false;
            // Line objects are destroyed before the lists are cleared, so no LineRenderer is left
            // in the scene without a reference.
            _FailureList.ForEach(x => { x.line.DestroyGameObject(); });
            _SuccessList.ForEach(x => { x.line.DestroyGameObject(); });
            _FailureList.Clear();
            _SuccessList.Clear();
            _CurrentDrags.Clear();
            _Drags.ForEach((int index, IntegralMultiplicationFormulaDrag o) => { o.Init(); });
            CloseUIView(UIPanelName.TipPanel);
        }

        #endregion

        /// <summary>
        /// Each entry point calls InitCharacter first, so switching sections clears lines and hides
        /// the other animations.
        /// </summary>
        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim1);
            DOShowCharacter(1f, 0.5f, false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2);
            DOShowCharacter(1f, 0.5f, false);
        }

        /// <summary>
        /// After InitCharacter clears _IsExcute, this is the only place that sets it, so lines
        /// follow their anchors only in this section.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            _IsExcute = true;
            SetObjActive(app);
            DOShowCharacter(1f, 0.5f, false);
        }

        /// <summary>
        /// Gives each piece a reference to this controller so that its clicks reach Select and
        /// Cancel.
        /// </summary>
        protected override void OnStart()
        {
            _Drags = this.GetChildrenT<IntegralMultiplicationFormulaDrag>(false);
            _Drags.ForEach((int i, IntegralMultiplicationFormulaDrag p) =>
            {
                p.OnStart(this);
            });
        }

        /// <summary>
        /// While the app section is active, every line's ends are moved to its anchors and its
        /// width is scaled each frame, so lines follow moving or scaled pieces.
        /// </summary>
        void Update()
        {
            if (_IsExcute)
            {
                if (!_SuccessList.IsNullOrEmpty())
                {
                    for (int i = 0; i < _SuccessList.Count; i++)
                    {
                        _SuccessList[i].SetPos(Transform.localScale.x);
                    }
                }

                if (!_FailureList.IsNullOrEmpty())
                {
                    for (int i = 0; i < _FailureList.Count; i++)
                    {
                        _FailureList[i].SetPos(Transform.localScale.x);
                    }
                }
            }
        }

        /// <summary>
        /// One drawn line: its generated object name, which IsExist searches, its renderer and the
        /// two anchor transforms it joins.
        /// </summary>
        public class LineProp
        {
            public string name;

            public LineRenderer line;

            public Transform p1;

            public Transform p2;

            /// <summary>
            /// The width follows the given scale; for example, a scale of 2 gives 0.007.
            /// </summary>
            public void SetPos(float scale)
            {
                line.startWidth = scale * 0.0035f;
                line.endWidth = scale * 0.0035f;
                line.SetPosition(0, p1.position);
                line.SetPosition(1, p2.position);
            }
        }

        /// <summary>
        /// Destroys the line objects when the controller goes away; the pieces are not reset here.
        /// </summary>
        protected override void Destroy()
        {
            _FailureList.ForEach(x => { x.line.DestroyGameObject(); });
            _SuccessList.ForEach(x => { x.line.DestroyGameObject(); });
            _FailureList.Clear();
            _SuccessList.Clear();
        }
    }
}
