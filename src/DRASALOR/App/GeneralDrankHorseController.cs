/*
 * Runs a lesson character through an introduction clip, a concept sequence and a two-stage
 * exercise. In the first stage the learner moves marker a over a 9 by 8 grid of point transforms
 * with the mta pad and must confirm at cell (8, 0). That switches the toggles to the mtc pad,
 * plays clip app and, through S, opens the second stage. There the learner steps through clips a1
 * to a8 and must confirm on a4, after which SS restarts the exercise through ClickApp.
 * InitCharacter clears objects, coroutines, tweens and panels before each mode.
 */
using System.Collections;
using System.Collections.Generic;
using DRASALOR.Core;
using DG.Tweening;
using UnityEngine;

namespace DRASALOR.App
{
    public class GeneralDrankHorseController : MathCharacterBase
    {
        /// <summary>
        /// Clip objects for the introduction (anim1) and the concept steps; InitCharacter hides all
        /// of them.
        /// </summary>
        [Foldout("对象", true)] public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject app;
        /// <summary>
        /// mta moves the marker and mtc steps the clips; ta and tc are the toggles marking which
        /// stage is active.
        /// </summary>
        [Foldout("App", true)] public MIIToggle mta;
        public MIToggle mtc;
        public TToggle ta;
        public TToggle tc;
        public Transform a;
        /// <summary>
        /// Row1 to Row9 become keys 0 to 8 of _Dians. SetBiPos indexes each row by y up to 7, so
        /// each row needs at least 8 entries.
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
        /// <summary>
        /// Second-stage clip offset from 0 to 7, shown as clip a{1 + _Index}; confirmation succeeds
        /// only at 3, which is clip a4.
        /// </summary>
        private int _Index;
        /// <summary>
        /// Marker cell: x is the _Dians key (0 to 8) and y is the index within the row (0 to 7).
        /// </summary>
        private RecordPos _PosA = new RecordPos(0, 0);
        private Dictionary<int, Transform[]> _Dians = new Dictionary<int, Transform[]>(9);

        /// <summary>
        /// Back button: progress 0 to 2 steps back one clip, and progress 3 shows anim5 again from
        /// a clean state.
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
                            InitCharacter();
                            SetObjActive(anim5, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// Forward button: progress n moves from anim(n+1) to anim(n+2), and App starts the
        /// exercise.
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
                    }

                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        public override void InitCharacter()
        {
            StopAllCoroutines();
            m_Character.DOKill();
            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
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
        /// Resets both stages and is also the restart target of SS. SetBiPos hides the marker at
        /// the start cell (0, 0). Tip 4 and the operate panel open only once the show tween
        /// completes, and not at all if it is null.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(app, true);
            StopAllAnim();
            ResetAnim("idle");
            _Index = 0;
            ta.Init(true);
            tc.Init(false);
            ta.SetEnable();
            tc.SetDisable();

            SetObjActive(mta, true);
            SetObjActive(mtc, false);
            _PosA.SetPos(0,0);
            SetBiPos();
            var tween = DOShowCharacter(1, 0.5f, false);
            if (tween == null) return;
            tween.OnComplete(() =>
            {
                OpenUIView(UIPanelName.TipPanel, 4);
                OpenUIView(UIPanelName.OperatePanel);
            });
        }

        protected override void OnStart()
        {
            if (app) m_Animation = app.GetComponent<Animation>();

            mta.onUpHandler.AddListener(UP);
            mta.onDownHandler.AddListener(DOWN);
            mta.onLeftHandler.AddListener(LEFT);
            mta.onRightHandler.AddListener(RIGHT);
            // First-stage confirm: only cell (8, 0) passes. It hands control to mtc and closes the
            // operate panel while clip app plays; S reopens the panel six seconds later. Any other
            // cell shows tip 1.
            mta.onConfirmHandler.AddListener(() =>
            {
                if (_PosA.x == 8 && _PosA.y == 0)
                {
                    ta.Init(false);
                    tc.Init(true);
                    tc.SetEnable();
                    ta.SetDisable();
                    SetObjActive(mta, false);
                    SetObjActive(mtc, true);
                    CloseUIView(UIPanelName.OperatePanel);
                    OpenUIView(UIPanelName.TipPanel, 0);
                    PlayAnim("app", 1, PlayMode.StopAll);
                    StartCoroutine("S");
                }
                else OpenUIView(UIPanelName.TipPanel, 1);
            });

            // The add button calls ADD, which lowers _Index, and the subtract button calls SUB,
            // which raises it.
            mtc.onAddHandler.AddListener(ADD);
            mtc.onSubHandler.AddListener(SUB);
            // Second-stage confirm: _Index 3 shows tip 3 and schedules the restart. Any other
            // value shows tip 5 and leaves the stage open.
            mtc.onConfirmHandler.AddListener(() =>
            {
                if (_Index == 3)
                {
                    OpenUIView(UIPanelName.TipPanel, 3);
                    CloseUIView(UIPanelName.OperatePanel);
                    StartCoroutine("SS");
                }
                else OpenUIView(UIPanelName.TipPanel, 5);
            });

            _Dians.Add(0, Row1);
            _Dians.Add(1, Row2);
            _Dians.Add(2, Row3);
            _Dians.Add(3, Row4);
            _Dians.Add(4, Row5);
            _Dians.Add(5, Row6);
            _Dians.Add(6, Row7);
            _Dians.Add(7, Row8);
            _Dians.Add(8, Row9);

            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(app, false);
        }

        /// <summary>
        /// Raises _Index and wraps 8 back to 0; for example, three presses from 0 reach 3 and show
        /// a4, the accepted answer.
        /// </summary>
        private void SUB()
        {
            _Index++;
            if (_Index > 7)
                _Index = 0;
            ResetAnim($"a{1 + _Index}");
        }

        /// <summary>
        /// Lowers _Index and wraps -1 to 7, so one press from 0 shows a8.
        /// </summary>
        private void ADD()
        {
            _Index--;
            if (_Index < 0)
                _Index = 7;
            ResetAnim($"a{1 + _Index}");
        }

        /// <summary>
        /// Second-stage entry: after 6 seconds it reopens the panels with tip 2, stops clip app and
        /// resets to a1, which matches the _Index of 0 left by ClickApp.
        /// </summary>
        private IEnumerator S()
        {
            yield return new WaitForSeconds(6);
            OpenUIView(UIPanelName.OperatePanel);
            OpenUIView(UIPanelName.TipPanel, 2);
            StopAnim("app");
            ResetAnim("a1");
        }

        /// <summary>
        /// Waits 8 seconds with tip 3 shown, then restarts the exercise.
        /// </summary>
        private IEnumerator SS()
        {
            yield return new WaitForSeconds(8);
            ClickApp();
        }

        /// <summary>
        /// Right raises y and left lowers it; up lowers x and down raises it.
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
        /// y wraps within 0 to 7 and x within 0 to 8, matching the row length and the nine _Dians
        /// keys.
        /// </summary>
        private void CalPosYAdd()
        {
            _PosA.y++;
            if (_PosA.y > 7)
                _PosA.y = 0;
            SetBiPos();
        }
        private void CalPosYSub()
        {
            _PosA.y--;
            if (_PosA.y < 0)
                _PosA.y = 7;
            SetBiPos();
        }
        private void CalPosXAdd()
        {
            _PosA.x++;
            if (_PosA.x > 8)
                _PosA.x = 0;
            SetBiPos();
        }

        private void CalPosXSub()
        {
            _PosA.x--;
            if (_PosA.x < 0)
                _PosA.x = 8;
            SetBiPos();
        }
        /// <summary>
        /// Places marker a at the cell's stored local position, or at the origin if row x is
        /// missing. It hides the marker on cell (0, 0), so the marker stays invisible at the start
        /// until the first move.
        /// </summary>
        private void SetBiPos()
        {
            int x = _PosA.x, y = _PosA.y;
            SetLocalPos(a, !_Dians.IsNullOrEmpty() && _Dians.ContainsKey(x) ? _Dians[x][y].localPosition : Vector3.zero);
            SetObjActive(a, x != 0 || y != 0);
        }

        /// <summary>
        /// Mutable cell holder that the movers change in place.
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
