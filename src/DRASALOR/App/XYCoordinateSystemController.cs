/*
 * Runs a rectangular-coordinates lesson with an introduction stage, concept stages stepped by the
 * left and right buttons, and an app exercise in which a marker moves over a 9 × 9 grid of points
 * until it sits on a random target. Each mode begins with InitCharacter, which stops coroutines
 * and tweens, hides all stages and closes the operate and tip panels. In the app, arrow events
 * from t change _BiPos, and SetBiPos moves bi to the matching grid point. Confirm compares _BiPos
 * with the target from CalRandom, and on a match S picks the next target after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    public class XYCoordinateSystemController : MathCharacterBase
    {
        /// <summary>
        /// anim1 is the introduction stage, and anim2 to anim6 are the concept stages in the order
        /// the right button advances through them.
        /// </summary>
        [Foldout("对象", true)] public GameObject anim1;
        public GameObject anim2;

        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;

        public GameObject anim6;

        public GameObject app;

        [Foldout("App", true)] public ALMEDEXToggle t;
        public TextMesh tx;
        public Transform bi;

        /// <summary>
        /// OnStart stores Row1 to Row9 under _Dians keys 0–8. Each row needs at least nine points,
        /// indexed by column.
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
        /// x is the row key (0–8) and y the column index. (4, 4) is the centre, which CalRandom's
        /// text prints as (0, 0).
        /// </summary>
        private readonly RecordPos _BiPos = new RecordPos(4, 4);
        private readonly Dictionary<int, Transform[]> _Dians = new Dictionary<int, Transform[]>(9);

        /// <summary>
        /// Target in the same row and column form as _BiPos.
        /// </summary>
        private int _X, _Y;

        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    // At progress n this passes anim(n+3) and then anim(n+2). Progress 4 instead
                    // resets and shows anim6, with DOShowCharacter's third argument set to true.
                    switch (progress)
                    {
                        case 0:
                            CommonProgress(anim3, anim2);
                            break;
                        case 1:
                            CommonProgress(anim4, anim3);
                            break;
                        case 2:
                            CommonProgress(anim5, anim4);
                            break;
                        case 3:
                            CommonProgress(anim6, anim5);
                            break;
                        case 4:
                            InitCharacter();
                            SetObjActive(anim6, true);
                            DOShowCharacter(1f, 0.5f, true);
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
                    // At progress n this passes anim(n+1) and then anim(n+2); for example,
                    // progress 2 passes anim3 and then anim4.
                    switch (progress)
                    {
                        case 0:
                            CommonProgress(anim1, anim2);
                            break;
                        case 1:
                            CommonProgress(anim2, anim3);
                            break;
                        case 2:
                            CommonProgress(anim3, anim4);
                            break;
                        case 3:
                            CommonProgress(anim4, anim5);
                            break;
                        case 4:
                            CommonProgress(anim5, anim6);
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
            // Also cancels a pending S, so a mode change stops the next-target delay.
            StopAllCoroutines();
            DOKill(m_Character);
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
            DOShowCharacter(1f, 0.5f);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2, true);
            DOShowCharacter(1f, 0.5f);
        }

        /// <summary>
        /// The marker starts at the centre, and the first target is never the centre. The local t
        /// shadows the toggle field t inside this method. The operate panel opens only if a tween
        /// comes back, and only once it completes.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(app, true);
            _BiPos.SetPos(4, 4);
            SetBiPos();
            CalRandom(4, 4);
            var t = DOShowCharacter(1f, 0.5f);
            t?.OnComplete(() => { OpenUIView(UIPanelName.OperatePanel); });
        }

        /// <summary>
        /// Must run only once, because _Dians.Add throws on a repeated key. anim1 keeps its scene
        /// state.
        /// </summary>
        protected override void OnStart()
        {
            if (app)
            {
                m_Animation = app.GetComponent<Animation>();
            }

            t.onUpHandler.AddListener(UP);
            t.onDownHandler.AddListener(DOWN);
            t.onLeftHandler.AddListener(LEFT);
            t.onRightHandler.AddListener(RIGHT);
            t.onConfirmHandler.AddListener(Confirm);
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
            SetObjActive(anim6, false);
            SetObjActive(app, false);
        }

        private void Confirm()
        {
            // On a match it starts S by its name as a string, so renaming S breaks the next round.
            // A miss only shows tip 1.
            if (_X == _BiPos.x && _Y == _BiPos.y)
            {
                CloseUIView(UIPanelName.OperatePanel);
                OpenUIView(UIPanelName.TipPanel, 0);
                StartCoroutine("S");
                return;
            }

            OpenUIView(UIPanelName.TipPanel, 1);
        }

        /// <summary>
        /// Left and right move along the row (y). Up and down move across rows (x), and up lowers
        /// the row index, which raises the printed second coordinate 4 − x.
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
        /// y加
        /// </summary>
        private void CalPosYAdd()
        {
            _BiPos.y += 1;
            // Wraps 8 to 0. For example, right at column 8 jumps from printed first coordinate 4
            // to -4.
            if (_BiPos.y > 8)
            {
                _BiPos.y = 0;
            }

            SetBiPos();
        }

        /// <summary>
        /// y减
        /// </summary>
        private void CalPosYSub()
        {
            _BiPos.y -= 1;
            if (_BiPos.y < 0)
            {
                _BiPos.y = 8;
            }

            SetBiPos();
        }

        /// <summary>
        /// x加
        /// </summary>
        private void CalPosXAdd()
        {
            _BiPos.x += 1;
            // Wraps 8 to 0, moving from the bottom row to the top row by printed value.
            if (_BiPos.x > 8)
            {
                _BiPos.x = 0;
            }

            SetBiPos();
        }

        /// <summary>
        /// x减
        /// </summary>
        private void CalPosXSub()
        {
            _BiPos.x -= 1;
            if (_BiPos.x < 0)
            {
                _BiPos.x = 8;
            }

            SetBiPos();
        }

        private IEnumerator S()
        {
            // Keeps the success tip up for 6 seconds, then picks a target other than the spot just
            // found.
            yield return new WaitForSeconds(6f);
            CalRandom(_BiPos.x, _BiPos.y);
            OpenUIView(UIPanelName.OperatePanel);
        }

        private void SetBiPos()
        {
            // Falls back to Vector3.zero when _Dians has no row for x. For example, (2, 7) reads
            // Row3[7].
            SetLocalPos(bi,
                _Dians.IsNullOrEmpty() == false && _Dians.ContainsKey(_BiPos.x)
                    ? _Dians[_BiPos.x][_BiPos.y].localPosition
                    : Vector3.zero);
        }

        /// <summary>
        /// Both values are in 0–8 because Random.Range excludes 9, and the loop rerolls only an
        /// exact match with (cx, cy). The text is M(_Y − 4, 4 − _X); for example, _X 1 and _Y 6
        /// give 找出M(2, 3).
        /// </summary>
        private void CalRandom(int cx, int cy)
        {
            do
            {
                _X = Random.Range(0, 9);
                _Y = Random.Range(0, 9);
            } while (_X == cx && _Y == cy);

            if (tx)
            {
                tx.text = $"找出M({_Y - 4}, {4 - _X})";
            }
        }

        /// <summary>
        /// Mutable x and y pair that SetPos overwrites together.
        /// </summary>
        class RecordPos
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
