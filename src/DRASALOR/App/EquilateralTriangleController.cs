/*
 * Drives a lesson character through three modes: an introduction clip, a concept sequence that
 * steps between the anim objects, and an exercise on a 12 by 12 grid. In the exercise the learner
 * moves the marker yuangiu between grid points and sets an angle animation. The base class calls
 * ClickBtnLeft, ClickBtnRight and the Click* handlers, and each of those starts with
 * InitCharacter, so earlier objects, tweens, coroutines and panels are cleared first. OnStart
 * wires the on-screen pads to the grid movers, the angle steppers and the confirm check C, and
 * fills _Dians, which SetBiPos reads. C records confirmed targets in _Check and _Type, and after
 * two different targets SS restarts the exercise through ClickApp.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DRASALOR.Core;

namespace DRASALOR.App
{
    public class EquilateralTriangleController : MathCharacterBase
    {
        /// <summary>
        /// Clip objects for the introduction (anim1) and the concept steps (anim2 to anim6);
        /// InitCharacter hides all of them before each mode shows its own.
        /// </summary>
        [Foldout("对象", true)] public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject anim6;
        public GameObject app;
        /// <summary>
        /// bAnim plays the angle clips b0 to b10 chosen by _Index. mZJian is the direction pad,
        /// mBJian is the add and subtract pad, and the two TToggles switch which pad is visible.
        /// </summary>
        [Foldout("App", true)] public Animation bAnim;
        public MIIToggle mZJian;
        public MIToggle mBJian;
        public TToggle tZJian;
        public TToggle tBJian;
        public Transform yuangiu;
        /// <summary>
        /// OnStart maps Row1 to Row12 to keys 0 to 11 in _Dians, and SetBiPos indexes each row by y
        /// up to 11, so every row needs at least 12 entries.
        /// </summary>
        public Transform[] Row1;
        public Transform[] Row2;
        public Transform[] Row3;
        public Transform[] Row4;
        public Transform[] Row5;
        public Transform[] Row6;
        public Transform[] Row7;
        public Transform[] Row8;
        public Transform[] Row9;
        public Transform[] Row10;
        public Transform[] Row11;
        public Transform[] Row12;
        /// <summary>
        /// Becomes true after the first correct confirmation, so the next correct one, at the other
        /// target, runs the ending SS instead of S.
        /// </summary>
        private bool _Type;
        /// <summary>
        /// Picks the b clip shown on bAnim and cycles through 0 to 10; a confirmation only counts
        /// when it is 10.
        /// </summary>
        private int _Index;

        /// <summary>
        /// True while the marker sits on y 0 to 5. It swaps the meaning of the add and subtract
        /// buttons, because on y 6 to 11 the marker is turned 180 degrees.
        /// </summary>
        private bool _IsB = true;
        /// <summary>
        /// Marker grid cell: x is the row key in _Dians and y is the index within that row.
        /// ClickApp resets it to (8, 0).
        /// </summary>
        private RecordPos _Pos = new RecordPos(8, 0);
        /// <summary>
        /// Targets already confirmed; confirming the same target a second time only shows tip 3.
        /// </summary>
        private List<Pos> _Check = new List<Pos>(2);

        private Dictionary<int, Transform[]> _Dians = new Dictionary<int, Transform[]>(12);

        /// <summary>
        /// Back button: in the concept mode each progress step moves back one clip. At progress 4
        /// the last clip is shown again from a clean state.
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
                            CommonProgress(anim3, anim2, true);
                            break;
                        case 1:
                            CommonProgress(anim4, anim3, true);
                            break;
                        case 2:
                            CommonProgress(anim5, anim4, true);
                            break;
                        case 3:
                            CommonProgress(anim6, anim5, true);
                            break;
                        case 4:
                            InitCharacter();
                            SetObjActive(anim6, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// Forward button: progress n moves from clip anim(n+1) to anim(n+2), for example progress
        /// 4 goes from anim5 to anim6. App starts the exercise.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            CommonProgress(anim1, anim2, true);
                            break;
                        case 1:
                            CommonProgress(anim2, anim3, true);
                            break;
                        case 2:
                            CommonProgress(anim3, anim4, true);
                            break;
                        case 3:
                            CommonProgress(anim4, anim5, true);
                            break;
                        case 4:
                            CommonProgress(anim5, anim6, true);
                            break;
                    }

                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Clears everything the modes start: coroutines (including S and SS, which are started by
        /// name), character tweens, every clip object and both panels.
        /// </summary>
        public override void InitCharacter()
        {
            StopAllCoroutines();
            m_Character.DOKill();
            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(app, false);
            CloseUIViews(UIPanelName.OperatePanel, UIPanelName.TipPanel);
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
        /// Resets the whole exercise state before showing it, so it also serves as the restart
        /// after SS. The tip and operate panels open only after the show tween completes; if
        /// DOShowCharacter returns null, they are not opened.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            yuangiu.DOKill();
            SetObjActive(app, true);
            SetObjActive(yuangiu, true);
            StopAllAnim();
            ResetAnim("idle");
            ResetAnim(bAnim, "b0");
            SetAnimLayer("ab", 1);
            SetAnimLayer("ac", 2);
            SetLocalRotate(yuangiu, Vector3.zero);
            _Type = false;
            _Index = 0;
            _Check.Clear();
            tZJian.Init(true);
            tBJian.Init(false);
            SetObjActive(mZJian, true);
            SetObjActive(mBJian, false);
            // SetBiPos must follow the reset so that _IsB and the rotation match the start cell
            // (8, 0), where y 0 gives _IsB true and rotation 0.
            _Pos.SetPos(8,0);
            SetBiPos();
            var tween = DOShowCharacter(1, 0.5f, false);
            if (tween == null) return;
            tween.OnComplete(() =>
            {
                OpenUIView(UIPanelName.TipPanel, 0);
                OpenUIView(UIPanelName.OperatePanel);
            });
        }

        /// <summary>
        /// Runs once before use: it sets the animation layers, hooks up the pads and fills _Dians.
        /// anim1 is left as it is, while the other clips and app are hidden.
        /// </summary>
        protected override void OnStart()
        {
            if (app) m_Animation = app.GetComponent<Animation>();
            SetAnimLayer("ab", 1);
            SetAnimLayer("ac", 2);
            SetAnimLayer("a", 3);
            mZJian.onUpHandler.AddListener(UP);
            mZJian.onDownHandler.AddListener(DOWN);
            mZJian.onLeftHandler.AddListener(LEFT);
            mZJian.onRightHandler.AddListener(RIGHT);
            mZJian.onConfirmHandler.AddListener(C);

            // On cells with y of 6 or more the marker is rotated 180 degrees, so add and subtract
            // swap there. With _IsB false, the add button calls SUB.
            mBJian.onAddHandler.AddListener(() =>
            {
                if (_IsB)
                    ADD();
                else
                    SUB();
            });
            mBJian.onSubHandler.AddListener(() =>
            {
                if (_IsB)
                    SUB();
                else
                    ADD();
            });
            mBJian.onConfirmHandler.AddListener(C);
            
            // These buttons only swap which pad is visible; they do not touch _Pos or _Index.
            tBJian.onBtnClick.AddListener(() =>
            {
                SetObjActive(mBJian, true);
                SetObjActive(mZJian, false);
            });
            tZJian.onBtnClick.AddListener(() =>
            {
                SetObjActive(mBJian, false);
                SetObjActive(mZJian, true);
            });

            // Keys 0 to 11 match the wrap range of _Pos.x in CalPosXAdd and CalPosXSub.
            _Dians.Add(0, Row1);
            _Dians.Add(1, Row2);
            _Dians.Add(2, Row3);
            _Dians.Add(3, Row4);
            _Dians.Add(4, Row5);
            _Dians.Add(5, Row6);
            _Dians.Add(6, Row7);
            _Dians.Add(7, Row8);
            _Dians.Add(8, Row9);
            _Dians.Add(9, Row10);
            _Dians.Add(10, Row11);
            _Dians.Add(11, Row12);

            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(app, false);
        }

        /// <summary>
        /// Runs after the first correct target. It waits 5.5 seconds for the ab or ac clip, then
        /// shows the marker again and reopens the panels with tip 4 for the second target.
        /// </summary>
        private IEnumerator S()
        {
            CloseUIView(UIPanelName.TipPanel);
            yield return new WaitForSeconds(5.5f);
            SetObjActive(yuangiu, true);
            OpenUIView(UIPanelName.OperatePanel);
            OpenUIView(UIPanelName.TipPanel, 4);
        }

        /// <summary>
        /// Runs after the second correct target. After 5.5 seconds it plays clip a, shows tip 5
        /// seven seconds later, and after eight more seconds restarts through ClickApp, about 20.5
        /// seconds in all.
        /// </summary>
        private IEnumerator SS()
        {
            CloseUIView(UIPanelName.TipPanel);
            yield return new WaitForSeconds(5.5f);
            PlayAnim("a", 1, PlayMode.StopAll);
            yield return new WaitForSeconds(7);
            OpenUIView(UIPanelName.TipPanel, 5);
            yield return new WaitForSeconds(8);
            ClickApp();
        }

        /// <summary>
        /// Confirm handler. Only cells (10, 1) and (10, 11) are targets: (10, 1) is B and plays ab,
        /// and (10, 11) is C and plays ac. A target cell with _Index not equal to 10 gives tip 2;
        /// any other cell gives tip 1. Example: a first confirm at (10, 1) with _Index 10 adds B,
        /// sets _Type and starts S. A later confirm at (10, 11) with _Index 10 finds _Type set and
        /// starts SS.
        /// </summary>
        private void C()
        {
            // Rejects a target already in _Check with tip 3. The second distinct target is not
            // added to _Check, and SS then restarts the exercise.
            void Check(Pos p, bool isB)
            {
                if (_Check.Contains(p))
                {
                    OpenUIView(UIPanelName.TipPanel, 3);
                    return;
                }

                if (_Type)
                {
                    C(isB);
                    StartCoroutine("SS");
                    return;
                }
                _Type = true;
                _Check.Add(p);
                C(isB);
                StartCoroutine("S");
            }

            // Local overload used by Check. It raises the chosen clip's layer above the other
            // before playing it, and hides the marker while the clip runs.
            void C(bool isB)
            {
                CloseUIView(UIPanelName.OperatePanel);
                if (isB)
                {
                    SetAnimLayer("ab", 2);
                    SetAnimLayer("ac", 1);
                    PlayAnim("ab", 1, PlayMode.StopAll);
                }
                else
                {
                    SetAnimLayer("ab", 1);
                    SetAnimLayer("ac", 2);
                    PlayAnim("ac", 1, PlayMode.StopAll);
                }

                SetObjActive(yuangiu, false);
            }
            if ((_Pos.x == 10 && _Pos.y == 1) || (_Pos.x == 10 && _Pos.y == 11))
            {
                //对角线点像限判断
                if (_Index == 10)
                {
                    if (_Pos.y == 1) Check(Pos.B, true);
                    else Check(Pos.C, false);
                    return;
                }
                OpenUIView(UIPanelName.TipPanel, 2);
                return;
            }
            OpenUIView(UIPanelName.TipPanel, 1);
        }

        /// <summary>
        /// Steps _Index down with wrap and shows that b clip; for example, from 0 it goes to 10 and
        /// shows b10.
        /// </summary>
        private void SUB()
        {
            _Index--;
            if (_Index < 0)
                _Index = 10;
            ResetAnim(bAnim, $"b{_Index}");
        }

        /// <summary>
        /// Steps _Index up with wrap; for example, 10 becomes 0 and b0 is shown.
        /// </summary>
        private void ADD()
        {
            _Index++;
            if (_Index > 10)
                _Index = 0;
            ResetAnim(bAnim, $"b{_Index}");
        }

        /// <summary>
        /// Right and left move y; up lowers x and down raises it, since x picks the row in _Dians.
        /// </summary>
        private void RIGHT()
        {
            CalPosYAdd();
        }

        private void LEFT()
        {
            CalPosYSub();
        }

        private void UP()
        {
            CalPosXSub();
        }

        private void DOWN()
        {
            CalPosXAdd();
        }
        /// <summary>
        /// Each mover wraps its coordinate within 0 to 11 and then calls SetBiPos; for example, y
        /// 11 plus one becomes 0.
        /// </summary>
        private void CalPosYAdd()
        {
            _Pos.y++;
            if (_Pos.y > 11)
                _Pos.y = 0;
            SetBiPos();
        }
        private void CalPosYSub()
        {
            _Pos.y--;
            if (_Pos.y < 0)
                _Pos.y = 11;
            SetBiPos();
        }

        private void CalPosXAdd()
        {
            _Pos.x++;
            if (_Pos.x > 11)
                _Pos.x = 0;
            SetBiPos();
        }
        private void CalPosXSub()
        {
            _Pos.x--;
            if (_Pos.x < 0)
                _Pos.x = 11;
            SetBiPos();
        }

        /// <summary>
        /// Moves the marker to the stored local position of the cell, or to the origin if _Dians
        /// has no row x. Cells with y 0 to 5 face rotation 0 with _IsB true, and y 6 to 11 face 180
        /// with _IsB false. The tween is killed and restarted only when the angle differs, so
        /// repeated moves on the same side do not restart the rotation.
        /// </summary>
        private void SetBiPos()
        {
            int x = _Pos.x, y = _Pos.y;
            SetLocalPos(yuangiu,
                !_Dians.IsNullOrEmpty() && _Dians.ContainsKey(x) ? _Dians[x][y].localPosition : Vector3.zero);
            if (y < 6)
            {
                _IsB = true;
                if (yuangiu.localEulerAngles.z != 0)
                {
                    yuangiu.DOKill();
                    DOLocalRotate(yuangiu, Vector3.zero, 0.4f, 0f);
                }
            }
            else
            {
                _IsB = false;
                if (yuangiu.localEulerAngles.z != 180)
                {
                    yuangiu.DOKill();
                    DOLocalRotate(yuangiu, new Vector3(0, 0, 180), 0.4f, 0f);
                }
            }
        }

        /// <summary>
        /// Identifies the two targets stored in _Check.
        /// </summary>
        private enum Pos : byte
        {
            None = 0x00,
            B = 0x01,
            C = 0x02
        }

        /// <summary>
        /// Mutable cell holder, so the movers can change x and y in place.
        /// </summary>
        private class RecordPos
        {
            public int x;
            public int y;

            public RecordPos(int x, int y)
            {
                this.x = x;
                this.y = y;
            }

            public void SetPos(int x, int y)
            {
                this.x = x;
                this.y = y;
            }
        }
    }
}
