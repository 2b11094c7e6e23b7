/*
 * Runs a matching exercise: clicking two EnergyUtilzaztionDrag children pairs them, and the pair
 * is checked against the _Match table. A matching pair draws or removes a green line, and a
 * non-matching pair draws or removes a red line. A TipPanel index reports progress, with index 0
 * once 11 green lines exist and no red ones remain. Lines are LineRenderer objects parented to
 * this transform and are repositioned every frame while _IsExcute is set, which only ClickApp
 * does. The buttons step through a sequence of GameObjects by progress index, and InitCharacter
 * resets every object, line and drag.
 */
using DG.Tweening;
using DRASALOR.Core;
using System.Collections.Generic;
using UnityEngine;

namespace DRASALOR.App
{
    public class EnergyUtilizationController : PhysicsCharacterBase
    {
        /// <summary>
        /// Each entry is two drag names concatenated. IsMatch accepts a pair when both names appear
        /// inside one entry; for example, drags named l1 and m2 both sit in l1m2. IsMatch reads
        /// only the first 11 entries.
        /// </summary>
        private string[] _Match =
        {
            "l1m2","l2m2","l3m2","l4m2","l3m1","l4m1","r1m3","r2m1","r2m2","r3m2","r4m2"
        };
        /// <summary>
        /// Holds the drags selected so far. Select evaluates the pair and empties this list once it
        /// reaches two.
        /// </summary>
        private List<EnergyUtilzaztionDrag> _CurrentDrags = new List<EnergyUtilzaztionDrag>(2);
        /// <summary>
        /// Green lines for matched pairs and red lines for unmatched ones. A pair gets no second
        /// line in the same list, because selecting it again removes the existing line instead of
        /// adding another.
        /// </summary>
        private List<LineProp> _SuccessList = new List<LineProp>();
        private List<LineProp> _FailureList = new List<LineProp>();

        /// <summary>
        /// Binds one line to its two end transforms. Its name is the concatenation of the two drag
        /// names, which IsExist matches in either order.
        /// </summary>
        public class LineProp
        {
            public string name;
            public LineRenderer line;
            public Transform p1;
            public Transform p2;

            /// <summary>
            /// The width is 0.0035 times the given scale, so a controller localScale.x of 2 gives
            /// 0.007. The ends follow the world positions of p1 and p2.
            /// </summary>
            public void SetPos(float scale)
            {
                line.startWidth = scale * 0.0035f;
                line.endWidth = scale * 0.0035f;
                line.SetPosition(0, p1.position);
                line.SetPosition(1, p2.position);
            }
        }


        [Foldout("对象", true)]
        public Material mat;
        public GameObject huo;
        public GameObject mu;
        public GameObject zheng;
        public GameObject you1;
        public GameObject you2;
        public GameObject wei;
        public GameObject neng;
        public GameObject kapian;

        /// <summary>
        /// Gates the per-frame line updates in Update.
        /// </summary>
        private bool _IsExcute;
        /// <summary>
        /// All child drags, collected in OnStart and reset in InitCharacter.
        /// </summary>
        private EnergyUtilzaztionDrag[] _Drags;

        /// <summary>
        /// Called by a drag when it is clicked on. A repeated selection of the same drag is
        /// ignored, and nothing is evaluated until two distinct drags are held.
        /// </summary>
        public void Select(EnergyUtilzaztionDrag drag)
        {
            if (!_CurrentDrags.Contains(drag))
            {
                _CurrentDrags.Add(drag);
            }

            if (_CurrentDrags.Count >= 2)
            {
                if (_CurrentDrags[0] && _CurrentDrags[1])
                {
                    // Any earlier tip is closed before this pair's outcome may open a new one.
                    CloseUIView(UIPanelName.TipPanel);
                    if (IsMatch(_CurrentDrags[0].name, _CurrentDrags[1].name))
                    {
                        // Selecting an already connected matching pair toggles it off: its green
                        // line is destroyed and no tip is shown.
                        if (IsExist(_CurrentDrags[0].name, _CurrentDrags[1].name, _SuccessList, out LineProp line))
                        {
                            _SuccessList.Remove(line);
                            line.line.DestroyGameObject();
                        }
                        else
                        {
                            DrawLine(_CurrentDrags[0], _CurrentDrags[1], Color.green, _SuccessList);
                            // 11 is the number of _Match entries. Index 0 appears only with at
                            // least 11 green lines and no red line; otherwise index 1 is shown.
                            if (_SuccessList.Count >= 11 && _FailureList.Count <= 0)
                            {
                                OpenUIView(UIPanelName.TipPanel, 0);
                            }
                            else
                            {
                                OpenUIView(UIPanelName.TipPanel, 1);
                            }

                        }
                    }
                    else
                    {
                        // A mismatched pair that already has a red line has that line removed. If
                        // it was the last red line and the green lines are complete, the
                        // completion tip opens.
                        if (IsExist(_CurrentDrags[0].name, _CurrentDrags[1].name, _FailureList, out LineProp line))
                        {
                            _FailureList.Remove(line);
                            line.line.DestroyGameObject();

                            if (_SuccessList.Count >= 11 && _FailureList.Count <= 0)
                            {
                                OpenUIView(UIPanelName.TipPanel, 0);
                            }
                        }
                        else
                        {
                            // A new wrong pair draws a red line and shows tip index 2.
                            DrawLine(_CurrentDrags[0], _CurrentDrags[1], Color.red, _FailureList);
                            OpenUIView(UIPanelName.TipPanel, 2);
                        }
                    }

                    // Both drags are reset (selection flag and highlight off), and the selection
                    // is emptied so the next two clicks start a new pair.
                    _CurrentDrags[0].Init();
                    _CurrentDrags[1].Init();
                    _CurrentDrags.Clear();
                }

            }
        }

        /// <summary>
        /// Called when a drag is clicked again to deselect it before a pair forms.
        /// </summary>
        public void Cancel(EnergyUtilzaztionDrag drag)
        {
            if (_CurrentDrags.Contains(drag))
            {
                _CurrentDrags.Remove(drag);
            }
        }

        /// <summary>
        /// Exactly one of the two drags must have both an l and an r child. The other drag
        /// contributes whichever single side it has, joined to the opposite side of the two-sided
        /// drag. If both or neither drag is two-sided, or an end is missing, no line is drawn and
        /// list is unchanged. Example: d1 has l and r and d2 has only l, so the line runs from
        /// d2.left to d1.right.
        /// </summary>
        private void DrawLine(EnergyUtilzaztionDrag d1, EnergyUtilzaztionDrag d2, Color color, List<LineProp> list)
        {
            /* 
             * left right
             * left left
             * right right
             * right left
             */
            Transform t1 = null;
            Transform t2 = null;

            if (d1.left && d1.right)
            {
                if (d2.left && d2.right) return;
                if (d2.left)
                {
                    t1 = d2.left;
                    t2 = d1.right;
                }
                else if (d2.right)
                {
                    t1 = d2.right;
                    t2 = d1.left;
                }
            }
            else if (d2.left && d2.right)
            {
                if (d1.left && d1.right) return;
                if (d1.left)
                {
                    t1 = d1.left;
                    t2 = d2.right;
                }
                else if (d1.right)
                {
                    t1 = d1.right;
                    t2 = d2.left;
                }
            }
            else return;

            if (t1 == null || t2 == null) return;

            // The name is d1.name followed by d2.name, which IsExist later matches in either
            // order. DontSave keeps the object out of saved scenes.
            GameObject go = new GameObject($"{d1.name}{d2.name}")
            {
                hideFlags = HideFlags.DontSave
            };
            // Positions are not set here; Update fills them in each frame through SetPos while
            // _IsExcute is true.
            LineRenderer line = go.AddComponent<LineRenderer>();
            line.transform.parent = Transform;
            line.material = mat;
            line.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            line.receiveShadows = false;


            line.startColor = color;
            line.endColor = color;
            line.startWidth = 0.0035f;
            line.endWidth = 0.0035f;

            list.Add(new LineProp()
            {
                line = line,
                name = go.name,
                p1 = t1,
                p2 = t2
            });

        }

        /// <summary>
        /// A substring test against each table entry; it returns true as soon as one entry contains
        /// both names.
        /// </summary>
        private bool IsMatch(string name1, string name2)
        {
            for (int i = 0; i < 11; i++)
            {
                if (_Match[i].Contains(name1) && _Match[i].Contains(name2))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Finds the first line whose name contains both drag names, so the result does not depend
        /// on which drag was selected first. o stays null when no line is found.
        /// </summary>
        private bool IsExist(string name1, string name2, List<LineProp> list, out LineProp o)
        {
            o = null;
            for (int i = 0; i < list.Count; i++)
            {
                string name = list[i].name;
                if (name.Contains(name1) && name.Contains(name2))
                {
                    o = list[i];
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Steps backward through the Concept sequence, where each case undoes a later forward
        /// step; for example, case 0 swaps zheng back to mu. Case 5 runs InitCharacter first, which
        /// hides everything and clears lines and drags, and then shows neng.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    {
                        ClickIntroduce();
                    }
                    break;
                case BtnState.Concept:
                    {
                        switch (progress)
                        {
                            case 0:
                                {
                                    zheng.SetObjActive(false);
                                    mu.SetObjActive(true);
                                    DOShowCharacter();
                                }
                                break;
                            case 1:
                                {
                                    you1.SetObjActive(false);
                                    zheng.SetObjActive(true);
                                    DOShowCharacter();
                                }
                                break;
                            case 2:
                                {
                                    you2.SetObjActive(false);
                                    you1.SetObjActive(true);
                                    DOShowCharacter();
                                }
                                break;
                            case 3:
                                {
                                    wei.SetObjActive(false);
                                    you2.SetObjActive(true);
                                    DOShowCharacter();
                                }
                                break;
                            case 4:
                                {
                                    neng.SetObjActive(false);
                                    wei.SetObjActive(true);
                                    DOShowCharacter();
                                }
                                break;
                            case 5:
                                {
                                    InitCharacter();
                                    wei.SetObjActive(false);
                                    neng.SetObjActive(true);
                                    DOShowCharacter();
                                }
                                break;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Each Concept step hides the current object, shows the next one in the order huo, mu,
        /// zheng, you1, you2, wei, neng, and replays the show tween. The App state hands off to
        /// ClickApp.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    {
                        switch (progress)
                        {
                            case 0:
                                {
                                    huo.SetObjActive(false);
                                    mu.SetObjActive(true);
                                    DOShowCharacter();
                                }
                                break;
                            case 1:
                                {
                                    mu.SetObjActive(false);
                                    zheng.SetObjActive(true);
                                    DOShowCharacter();
                                }
                                break;
                            case 2:
                                {
                                    zheng.SetObjActive(false);
                                    you1.SetObjActive(true);
                                    DOShowCharacter();
                                }
                                break;
                            case 3:
                                {
                                    you1.SetObjActive(false);
                                    you2.SetObjActive(true);
                                    DOShowCharacter();
                                }
                                break;
                            case 4:
                                {
                                    you2.SetObjActive(false);
                                    wei.SetObjActive(true);
                                    DOShowCharacter();
                                }
                                break;
                            case 5:
                                {
                                    wei.SetObjActive(false);
                                    neng.SetObjActive(true);
                                    DOShowCharacter();
                                }
                                break;
                        }
                    }
                    break;
                case BtnState.App:
                    {
                        ClickApp();
                    }
                    break;
            }
        }

        /// <summary>
        /// Resets the whole scene. It kills the character tweens, hides every object, stops line
        /// updates, destroys and forgets all lines, deselects every drag and closes the tip. Lines
        /// are destroyed before the lists are cleared so that no LineRenderer object is left
        /// behind.
        /// </summary>
        public override void InitCharacter()
        {
            m_Character.DOKill();
            huo.SetObjActive(false);
            mu.SetObjActive(false);
            zheng.SetObjActive(false);
            you1.SetObjActive(false);
            you2.SetObjActive(false);
            wei.SetObjActive(false);
            neng.SetObjActive(false);
            kapian.SetObjActive(false);
            _IsExcute = false;
            _FailureList.ForEach((o) => o.line.DestroyGameObject());
            _SuccessList.ForEach((o) => o.line.DestroyGameObject());
            _FailureList.Clear();
            _SuccessList.Clear();
            _CurrentDrags.Clear();
            _Drags.ForEach((i,o) => o.Init());
            CloseUIView(UIPanelName.TipPanel);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            huo.SetObjActive(true);
            DOShowCharacter(1, 0.5f, false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            mu.SetObjActive(true);
            DOShowCharacter(1, 0.5f, false);
        }

        /// <summary>
        /// The only method that sets _IsExcute, which lets Update place and size the lines.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            _IsExcute = true;
            kapian.SetObjActive(true);
            DOShowCharacter(1, 0.5f, false);
        }

        /// <summary>
        /// Each child drag receives this controller, so its clicks reach Select and Cancel.
        /// </summary>
        protected override void OnStart()
        {
            _Drags = this.GetChildrenT<EnergyUtilzaztionDrag>();
            _Drags.ForEach((i,p) => p.OnStart(this));
            mu.SetObjActive(false);
            zheng.SetObjActive(false);
            you1.SetObjActive(false);
            you2.SetObjActive(false);
            wei.SetObjActive(false);
            neng.SetObjActive(false);
            kapian.SetObjActive(false);
        }

        /// <summary>
        /// Repositions and resizes every line each frame, so lines follow their end transforms and
        /// the controller's current x scale.
        /// </summary>
        private void Update()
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
        /// Destroys the generated line objects on teardown and empties both lists; the drags
        /// themselves are left alone.
        /// </summary>
        protected override void Destroy()
        {
            _FailureList.ForEach((o) => o.line.DestroyGameObject());
            _SuccessList.ForEach((o) => o.line.DestroyGameObject());
            _FailureList.Clear();
            _SuccessList.Clear();
        }
    }
}
