/*
 * Runs a coordinate lesson with an introduction object, six concept steps, and an exercise where
 * the learner moves a marker over a 4×16 grid of points to find a point named by coordinates.
 * Arrow handlers change the marker's row and column with wrap-around, and SetBiPos copies the grid
 * point's local position onto the marker. CalRandom picks a target cell and writes its coordinates
 * into the prompt, and Confirm compares the marker's cell with it. On a hit, coroutine S picks a
 * new target after 8 seconds. OnStart must fill the row map before the marker can be placed on a
 * point.
 */
using UnityEngine;
using DG.Tweening;
using DRASALOR.Core;
using System.Collections;
using System;
using System.Collections.Generic;

namespace DRASALOR.App
{
    public class XYZCoordinateSystemController : MathCharacterBase
    {
        /// <summary>
        /// Mutable pair of ints, used both for the marker's cell (row, column) and for the
        /// coordinate pairs printed in the prompt.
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

        [Foldout("对象", true)]
        public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject anim6;
        public GameObject anim7;
        public GameObject app;


        [Foldout("App", true)]

        public MIIToggle t;
        public TextMesh tx;
        public Transform bi;
        /// <summary>
        /// Point arrays for grid rows 0 to 3; each needs 16 entries because column indices run
        /// 0..15.
        /// </summary>
        public Transform[] Row1;
        public Transform[] Row2;
        public Transform[] Row3;
        public Transform[] Row4;

        /// <summary>
        /// Target cell as row and column, set only by CalRandom.
        /// </summary>
        private int _X;
        private int _Y;

        /// <summary>
        /// Marker cell: x is the row (0..3), y the column (0..15); it starts at row 3, column 0.
        /// </summary>
        private RecordPos _BiPos = new RecordPos(3, 0);
        /// <summary>
        /// Row index to that row's point array, filled in OnStart.
        /// </summary>
        private Dictionary<int, Transform[]> _Dians = new Dictionary<int, Transform[]>(4);
        /// <summary>
        /// Maps a column index to the first two printed coordinates, column c giving (c/4, c%4);
        /// column 6 gives (1, 2).
        /// </summary>
        private Dictionary<int, RecordPos> _Records = new Dictionary<int, RecordPos>(16)
        {
            { 0, new RecordPos(0,0)},
            { 1, new RecordPos(0,1)},
            { 2, new RecordPos(0,2)},
            { 3, new RecordPos(0,3) },
            { 4, new RecordPos(1,0) },
            { 5, new RecordPos(1,1) },
            { 6, new RecordPos(1,2) },
            { 7, new RecordPos(1,3) },
            { 8, new RecordPos(2,0) },
            { 9, new RecordPos(2,1) },
            { 10, new RecordPos(2,2) },
            { 11, new RecordPos(2,3) },
            { 12, new RecordPos(3,0) },
            { 13, new RecordPos(3,1) },
            { 14, new RecordPos(3,2) },
            { 15, new RecordPos(3,3) },
        }
        ;


        /// <summary>
        /// In concept mode, step k passes the neighbour being left, anim(k+3), and the step's own
        /// object, anim(k+2), to CommonProgress.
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
                            CommonProgress(anim7, anim6, true);
                            break;
                        case 5:
                            // Step 5 goes through InitCharacter instead, clearing every object,
                            // closing panels and stopping coroutines before anim7 is shown.
                            InitCharacter();
                            SetObjActive(anim7, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Step k pairs anim(k+1) with anim(k+2), so step 0 names anim1, the introduction object,
        /// as its neighbour.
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
                        case 5:
                            CommonProgress(anim6, anim7, true);
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;

            }
        }

        /// <summary>
        /// Stops S, kills tweens, hides all objects and closes both panels; the marker and target
        /// are left for ClickApp to reset.
        /// </summary>
        public override void InitCharacter()
        {
            StopAllCoroutines();
            DOKill(m_Character);
            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(anim7, false);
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
        /// Puts the marker back at row 3, column 0 and chooses a target other than that cell, so
        /// the answer never starts under the marker.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(app, true);
            _BiPos.SetPos(3, 0);
            SetBiPos();
            CalRandom(3, 0);
            DOShowCharacter(1, 0.5f, false)?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
        }

        /// <summary>
        /// Up and down change the row, left and right the column. The row map is filled here so
        /// SetBiPos can find points. anim1 keeps its initial state.
        /// </summary>
        protected override void OnStart()
        {
            if (app)
                m_Animation = app.GetComponent<Animation>();
            t.onUpHandler.AddListener(UP);
            t.onDownHandler.AddListener(DOWN);
            t.onLeftHandler.AddListener(LEFT);
            t.onRightHandler.AddListener(RIGHT);
            t.onConfirmHandler.AddListener(Confirm);
            _Dians.Add(0, Row1);
            _Dians.Add(1, Row2);
            _Dians.Add(2, Row3);
            _Dians.Add(3, Row4);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(anim7, false);
            SetObjActive(app, false);
        }

        private void Confirm()
        {
            // The tip panel receives 0 for a hit and 1 for a miss; on a hit, the operate panel is
            // closed so no moves happen while S waits.
            if (_X == _BiPos.x && _Y == _BiPos.y)
            {
                CloseUIView(UIPanelName.OperatePanel);
                OpenUIView(UIPanelName.TipPanel, 0);
                StartCoroutine("S");
            }
            else OpenUIView(UIPanelName.TipPanel, 1);
        }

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
        /// Each move wraps within its range: column 15 moving right becomes 0, and row 0 moving up
        /// (CalPosXSub) becomes 3.
        /// </summary>
        private void CalPosYAdd()
        {
            _BiPos.y++;
            if (_BiPos.y > 15)
                _BiPos.y = 0;
            SetBiPos();
        }

        private void CalPosYSub()
        {
            _BiPos.y--;
            if (_BiPos.y < 0)
                _BiPos.y = 15;
            SetBiPos();
        }
        private void CalPosXAdd()
        {
            _BiPos.x++;
            if (_BiPos.x > 3)
                _BiPos.x = 0;
            SetBiPos();
        }

        private void CalPosXSub()
        {
            _BiPos.x--;
            if (_BiPos.x < 0)
                _BiPos.x = 3;
            SetBiPos();
        }

        /// <summary>
        /// After 8 seconds, picks a new target other than the marker's cell and reopens the operate
        /// panel; the marker itself is not moved.
        /// </summary>
        private IEnumerator S()
        {
            yield return new WaitForSeconds(8);
            CalRandom(_BiPos.x, _BiPos.y);
            OpenUIView(UIPanelName.OperatePanel);
        }
        /// <summary>
        /// Falls back to the origin when the row map is empty or lacks the marker's row, such as
        /// before OnStart has run.
        /// </summary>
        private void SetBiPos()
        {
            Vector3 v = _Dians.IsNullOrEmpty() || !_Dians.ContainsKey(_BiPos.x) ? Vector3.zero : _Dians[_BiPos.x][_BiPos.y].localPosition;
            SetLocalPos(bi, v);
        }

        /// <summary>
        /// The int overload of Random.Range excludes its upper bound, so rows are 0..3 and columns
        /// 0..15. The loop redraws while the pick equals (cx, cy), leaving 63 possible targets.
        /// </summary>
        private void CalRandom(int cx, int cy)
        {

            do
            {
                _X = UnityEngine.Random.Range(0, 4);
                _Y = UnityEngine.Random.Range(0, 16);
            }
            while (_X == cx && _Y == cy);
            // The prompt prints the column's pair and then 3 minus the row: _X = 1, _Y = 6 prints
            // M(1, 2, 2), whose answer point is Row2[6].
            if(tx)
                tx.text = $"找出M({_Records[_Y].x}, {_Records[_Y].y}, {3- _X})";
        }
    }
}
