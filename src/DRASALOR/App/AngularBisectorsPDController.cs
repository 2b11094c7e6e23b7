/*
 * Runs a six-step animated walkthrough (anim1 to anim6) and a grid exercise (app) for one
 * character. In Introduce and Concept modes, the left and right buttons step through the
 * animations. In App mode, a toggle's direction events move the marker `bi` over a 6×6 grid of
 * cell transforms, and Confirm judges the chosen cell. The marker's row/column (`_BiPos`) and the
 * row table (`_Dians`, filled in OnStart) are shared by the move handlers, SetBiPos and Confirm.
 * Every mode entry calls InitCharacter first, which hides all views and cancels pending
 * coroutines.
 */
using UnityEngine;
using DG.Tweening;
using DRASALOR.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class AngularBisectorsPDController : MathCharacterBase
    {
        [Foldout("对象", true)]
        public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject anim6;
        public GameObject app;

        [Foldout("App", true)]
        public MIIToggle t;

        /// <summary>
        /// Marker moved over the grid; SetBiPos copies the selected cell's localPosition onto it.
        /// </summary>
        public Transform bi;

        /// <summary>
        /// Grid cells, one array per row, stored in `_Dians` under keys 0 to 5 by OnStart; each
        /// array needs at least six entries because the column index runs from 0 to 5.
        /// </summary>
        public Transform[] Row1;
        public Transform[] Row2;
        public Transform[] Row3;
        public Transform[] Row4;
        public Transform[] Row5;
        public Transform[] Row6;

        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce: ClickIntroduce();
                    break;
                case BtnState.Concept:
                    SwitchTagBack(-1);
                    switch (progress)
                    {
                        // Each left case p passes the pair of right case p+1 in reverse order:
                        // progress 0 gives (anim3, anim2) against the right button's (anim2,
                        // anim3) at progress 1.
                        case 0: CommonProgress(anim3, anim2, true);
                            break;
                        case 1: CommonProgress(anim4, anim3, true);
                            break;
                        case 2: CommonProgress(anim5, anim4, true);
                            break;
                        case 3: CommonProgress(anim6, anim5, true);
                            break;
                        // Progress 4 has no later right-button pair to reverse, so it resets the
                        // whole view and shows anim6 alone.
                        case 4: InitCharacter();
                            SetObjActive(anim6, true);
                            DOShowCharacter(1, .5f, true);
                            break;
                    }
                    break;
            }
        }

        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    SwitchTagSeq(-1);
                    switch (progress)
                    {
                        case 0: CommonProgress(anim1, anim2, true);
                            break;
                        case 1: CommonProgress(anim2, anim3, true);
                            break;
                        case 2: CommonProgress(anim3, anim4, true);
                            break;
                        case 3: CommonProgress(anim4, anim5, true);
                            break;
                        case 4: CommonProgress(anim5, anim6, true);
                            break;
                    }
                    break;
                case BtnState.App:  ClickApp();
                    break;
            }
        }

        public override void InitCharacter()
        {
            // This also cancels coroutine S, so a pending six-second restore from Confirm cannot
            // reopen the operate panel after the mode has changed.
            StopAllCoroutines();
            DOKill(m_Character);
            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(app, false);
            SwitchTagSeq(-1);
            CloseUIViews(UIPanelName.OperatePanel, UIPanelName.TipPanel);
        }
        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim1, true);
            DOShowCharacter(1,.5f, false);
            SwitchTagSeq(0);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2, true);
            DOShowCharacter(1, .5f, false);
        }

        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(app, true);
            StopAllAnim();
            // Each time App mode opens, the marker restarts on cell (0,0), which is Row1[0], with
            // the animation at idle.
            ResetAnim("idle");
            _BiPos.SetPos(0, 0);
            SetBiPos();
            // The operate panel opens only after the show tween completes.
            DOShowCharacter(1, .5f, false).OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
        }

        protected override void OpenAnimEnd()
        {
            OpenUIView(UIPanelName.TagPanel);
        }
        protected override void OnStart()
        {
            // `m_Animation` is set only when app is assigned.
            if (app)
            {
                m_Animation = app.GetComponent<Animation>();
            }
            t.onUpHandler.AddListener(UP);
            t.onDownHandler.AddListener(DOWN);
            t.onLeftHandler.AddListener(LEFT);
            t.onRightHandler.AddListener(RIGHT);
            t.onConfirmHandler.AddListener(Confirm);

            // Dictionary.Add throws on a key that is already present, so these rows can be
            // registered only once per instance.
            _Dians.Add(0, Row1);
            _Dians.Add(1, Row2);
            _Dians.Add(2, Row3);
            _Dians.Add(3, Row4);
            _Dians.Add(4, Row5);
            _Dians.Add(5, Row6);

            // anim1 keeps whatever state the scene gives it; the other steps and the app view
            // start hidden.
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(app, false);

        }

        private void Confirm()
        {
            // Cells with y == x + 1, for x from 1 to 4, get tip 0, close the operate panel and
            // play their clip; for example (2,3) plays "23".
            if ((_BiPos.x == 1 && _BiPos.y == 2) || (_BiPos.x == 2 && _BiPos.y == 3) ||
                (_BiPos.x == 3 && _BiPos.y == 4) || (_BiPos.x == 4 && _BiPos.y == 5))
            {
                OpenUIView(UIPanelName.TipPanel , 0);
                CloseUIView(UIPanelName.OperatePanel );
                PlayAnim(_BiPos.x.ToString() + _BiPos.y.ToString() , 1 , PlayMode.StopSameLayer );
                StartCoroutine("S");
                return;
            }

            // Every cell in column 0 or 1 and every cell in row 0 gets tip 2 only: the operate
            // panel stays open and no clip plays, for example at (0,4) or (5,1).
            if ((_BiPos.x == 0 && _BiPos.y == 0) ||
                (_BiPos.x == 1 && _BiPos.y == 0) || (_BiPos.x == 2 && _BiPos.y == 0) || (_BiPos.x == 3 && _BiPos.y == 0) || (_BiPos.x == 4 && _BiPos.y == 0) || (_BiPos.x == 5 && _BiPos.y == 0) ||
                (_BiPos.x == 0 && _BiPos.y == 1) || (_BiPos.x == 1 && _BiPos.y == 1) || (_BiPos.x == 2 && _BiPos.y == 1) || (_BiPos.x == 3 && _BiPos.y == 1) || (_BiPos.x == 4 && _BiPos.y == 1) || (_BiPos.x == 5 && _BiPos.y == 1) ||
                (_BiPos.x == 0 && _BiPos.y == 2) || (_BiPos.x == 0 && _BiPos.y == 3) || (_BiPos.x == 0 && _BiPos.y == 4) || (_BiPos.x == 0 && _BiPos.y == 5))
            {
                OpenUIView(UIPanelName.TipPanel, 2);
                return;
            } 
            // All remaining cells get tip 1 and the clip named by the two digits; for example
            // (4,2) plays "42".
            OpenUIView(UIPanelName.TipPanel, 1);
            CloseUIView(UIPanelName.OperatePanel);
            PlayAnim(_BiPos.x.ToString() + _BiPos.y.ToString(), 1, PlayMode.StopSameLayer);
            StartCoroutine("S");
        }

        /// <summary>
        /// Runs six seconds after a clip starts, then hands input back by reopening the operate
        /// panel and returning the animation to idle.
        /// </summary>
        IEnumerator S()
        {
            yield return  new WaitForSeconds(6);
            OpenUIView(UIPanelName.OperatePanel);
            StopAllAnim();
            ResetAnim("idle");
        }

        /// <summary>
        /// LEFT and RIGHT change the column index y; UP and DOWN change the row index x.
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
        /// Wraps around: an increment from y = 5 goes to 0.
        /// </summary>
        private void CalPosYAdd()
        {
            _BiPos.y++;
            if (_BiPos.y > 5)
            {
                _BiPos.y = 0;
            }
            SetBiPos();
        }

        /// <summary>
        /// A decrement from y = 0 wraps to 5.
        /// </summary>
        private void CalPosYSub()
        {
            _BiPos.y--;
            if (_BiPos.y < 0)
            {
                _BiPos.y = 5;
            }
            SetBiPos();
        }

        /// <summary>
        /// Row index wraps the same way: an increment from 5 goes to 0, and a decrement from 0 goes
        /// to 5.
        /// </summary>
        private void CalPosXAdd()
        {
            _BiPos.x++;
            if (_BiPos.x > 5)
            {
                _BiPos.x = 0;
            }

            SetBiPos();
        }

        private void CalPosXSub()
        {
            _BiPos.x--;
            if (_BiPos.x < 0)
            {
                _BiPos.x = 5;
            }
            SetBiPos();
        }

        private void SetBiPos()
        {
            // Falls back to Vector3.zero when no row is registered for x; otherwise y must be a
            // valid index into that row's array.
            SetLocalPos(bi, !_Dians.IsNullOrEmpty() && _Dians.ContainsKey(_BiPos.x) ? _Dians[_BiPos.x][_BiPos.y].localPosition : Vector3.zero);
        }

        /// <summary>
        /// Mutable row (x) and column (y) of the marker; SetPos rewrites both in place.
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

        /// <summary>
        /// Shared by the move handlers, SetBiPos and Confirm; ClickApp resets it to (0,0).
        /// </summary>
        private RecordPos _BiPos = new RecordPos(0, 0);

        /// <summary>
        /// Maps row index to cell array, filled once in OnStart.
        /// </summary>
        private Dictionary<int , Transform[]> _Dians = new Dictionary<int , Transform[]>(6);

    }
}
