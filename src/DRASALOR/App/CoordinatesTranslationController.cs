/*
 * Drives a lesson with an introduction scene, a concept sequence of anim2 to anim9, and an app in
 * which a marker steps over a grid of points held in 11 rows. The base class's button callbacks
 * land in ClickBtnLeft and ClickBtnRight, which swap one anim object for a neighbouring one
 * through CommonProgress. In the app, the toggle's four direction events change the shared _Pos
 * record with wraparound. SetBiPos then moves ping onto the matching point and prints that point's
 * coordinates relative to three different origins in labels a, b and c. OnStart fills _Dians from
 * Row1 to Row11; while it is empty, ping goes to the local origin.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using Object = System.Object;

namespace DRASALOR.App
{
    public class CoordinatesTranslationController : MathCharacterBase
    {
        /// <summary>
        /// anim1 is the introduction scene, anim2 to anim9 are the concept steps in order, and app
        /// holds the grid; InitCharacter hides all of them.
        /// </summary>
        [Foldout("对象", true)]public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject anim6;
        public GameObject anim7;
        public GameObject anim8;
        public GameObject anim9;
        public GameObject app;

        [Foldout("App", true)]public MIIToggle t;
        public TextMesh a;
        public TextMesh b;
        public TextMesh c;
        public Transform ping;

        /// <summary>
        /// Each array holds the points of one row x; SetBiPos indexes it with y from 0 to 9, so
        /// every row needs at least 10 entries.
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

        /// <summary>
        /// Progress n steps back from anim(n+3) to anim(n+2); for example, progress 2 goes from
        /// anim5 back to anim4.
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
                            CommonProgress(anim3, anim2);
                            break; // 展示场景 Con2
                        case 1:
                            CommonProgress(anim4, anim3);
                            break; // 展示场景 Con3
                        case 2:
                            CommonProgress(anim5, anim4);
                            break; // 展示场景 Con4
                        case 3:
                            CommonProgress(anim6, anim5);
                            break; // 展示场景 Con5
                        case 4:
                            CommonProgress(anim7, anim6);
                            break; // 展示场景 Con6
                        case 5:
                            CommonProgress(anim8, anim7);
                            break; // 展示场景 Con7
                        case 6:
                            CommonProgress(anim9, anim8);
                            break; // 展示场景 Con8
                        // The scene list ends at anim9, so instead of a swap the character is
                        // reset and anim9 is shown with the last argument true, unlike the other
                        // DOShowCharacter calls.
                        case 7:
                            InitCharacter();
                            SetObjActive(anim9, true);
                            DOShowCharacter(1f, 0.5f, true);
                            break; // 复原场景
                    }
                    break;
            }
        }

        /// <summary>
        /// Progress n steps forward from anim(n+1) to anim(n+2), so progress 0 leaves the
        /// introduction scene anim1 and progress 7 reaches anim9.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            CommonProgress(anim1, anim2);
                            break; // 展示场景 Con2
                        case 1:
                            CommonProgress(anim2, anim3);
                            break; // 展示场景 Con3
                        case 2:
                            CommonProgress(anim3, anim4);
                            break; // 展示场景 Con4
                        case 3:
                            CommonProgress(anim4, anim5);
                            break; // 展示场景 Con5
                        case 4:
                            CommonProgress(anim5, anim6);
                            break; // 展示场景 Con6
                        case 5:
                            CommonProgress(anim6, anim7);
                            break; // 展示场景 Con7
                        case 6:
                            CommonProgress(anim7, anim8);
                            break; // 展示场景 Con8
                        case 7:
                            CommonProgress(anim8, anim9);
                            break; // 展示场景 Con9
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        public override void InitCharacter()
        {
            // Every entry point calls this first, so only the scene enabled afterwards is visible
            // and the operate panel is closed.
            StopAllCoroutines();
            DOKill(m_Character, false);
            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(anim7, false);
            SetObjActive(anim8, false);
            SetObjActive(anim9, false);
            SetObjActive(app, false);
            CloseUIViews(UIPanelName.OperatePanel);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim1, true);
            DOShowCharacter(1f, 0.5f, false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2, true); 
            DOShowCharacter(1f, 0.5f, false);
        }

        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(app, true);
            // The marker restarts at row 0, column 0 each time the app opens, so the labels read
            // (-3, 6), (-4, 4) and (-6, 5).
            _Pos.SetPos(0, 0);
            SetBiPos();
            // The ?. skips the panel callback if DOShowCharacter returns null.
            DOShowCharacter(1f, 0.5f, false)?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
        }
        
        protected override void OnStart()
        {
            if (app)
            {
                m_Animation = app.GetComponent<Animation>();
            }

            // Up and down change the row index x, left and right the column index y.
            t.onUpHandler.AddListener(UP);
            t.onDownHandler.AddListener(DOWN);
            t.onLeftHandler.AddListener(LEFT);
            t.onRightHandler.AddListener(RIGHT);

            // Key k maps to Row(k+1); Dictionary.Add throws on an existing key, so running this
            // block a second time on one instance would throw.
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

            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(anim6, false);
            SetObjActive(anim7, false);
            SetObjActive(anim8, false);
            SetObjActive(anim9, false);
            SetObjActive(app, false);
            
            SetObjActive(ShadowPlane, false);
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
        /// Column y wraps within 0 to 9: right from 9 goes to 0, and left from 0 goes to 9.
        /// </summary>
        private void CalPosYAdd()
        {
            _Pos.y++;
            if (_Pos.y > 9)
            {
                _Pos.y = 0;
            }

            SetBiPos();
        }

        private void CalPosYSub()
        {
            _Pos.y--;
            if (_Pos.y < 0)
            {
                _Pos.y = 9;
            }

            SetBiPos();
        }

        /// <summary>
        /// Row x wraps within 0 to 10, matching the 11 rows: down from 10 goes to 0, and up from 0
        /// goes to 10.
        /// </summary>
        private void CalPosXAdd()
        {
            _Pos.x++;
            if (_Pos.x > 10)
            {
                _Pos.x = 0;
            }

            SetBiPos();
        }

        private void CalPosXSub()
        {
            _Pos.x--;
            if (_Pos.x < 0)
            {
                _Pos.x = 10;
            }

            SetBiPos();
        }

        private void SetBiPos()
        {
            var x = _Pos.x;
            var y = _Pos.y;
            // If _Dians is empty or lacks row x, ping falls back to Vector3.zero instead of a grid
            // point.
            SetLocalPos(ping, _Dians.IsNullOrEmpty() == false && _Dians.ContainsKey(x) ? _Dians[x][y].localPosition : Vector3.zero);
            if (a)
            {
                // The second coordinate falls as the row index rises; a's origin is row 6, column
                // 3, so x = 6, y = 3 prints (0, 0), and x = 0, y = 5 prints (2, 6).
                a.text = $"({y - 3}, {6 - x})";
            }

            if (b)
            {
                // b's origin is row 4, column 4 and c's is row 5, column 6, so one marker position
                // reads differently in each label.
                b.text = $"({y - 4}, {4 - x})";
            }

            if (c)
            {
                c.text = $"({y - 6}, {5 - x})";
            }
        }

        /// <summary>
        /// Shared marker position: x is the row key into _Dians (0 to 10) and y the index within
        /// that row (0 to 9).
        /// </summary>
        private RecordPos _Pos = new RecordPos(0, 0);
        private Dictionary<int, Transform[]> _Dians = new Dictionary<int, Transform[]>(11);
        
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
