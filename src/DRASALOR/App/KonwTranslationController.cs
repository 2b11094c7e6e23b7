/*
 * Teaches translating points on a grid. A concept mode steps through six animation objects,
 * switching ShadowPlane off for the last one. A practice mode lets the learner move points B, C
 * and D over a grid of marker transforms. Three toggles set which point the four direction buttons
 * move. Each move updates that point's RecordPos with wraparound, then CalPos places the transform
 * at the matching marker in _Dians. Check fires when all three points sit on their targets, plays
 * the "app" clip, and S shows a tip and then restarts practice. _Dians is filled only in OnStart
 * from Row1 to Row7.
 */
using DG.Tweening;
using DRASALOR.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace DRASALOR.App
{
    // 「13」已知点平移距离，确定点平移后的坐标
    public class KonwTranslationController : MathCharacterBase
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
        public TToggle B;
        public TToggle C;
        public TToggle D;
        public MIIToggle t;
        public GameObject BTxt;
        public GameObject CTxt;
        public GameObject DTxt;
        public Transform BTran;
        public Transform CTran;
        public Transform DTran;
        public Transform[] Row1;
        public Transform[] Row2;
        public Transform[] Row3;
        public Transform[] Row4;
        public Transform[] Row5;
        public Transform[] Row6;
        public Transform[] Row7;

        enum BCD : byte
        {
            B,
            C,
            D,
        }

        /// <summary>
        /// Which point the direction buttons move. Only the three toggle listeners change it.
        /// </summary>
        BCD _BCD = BCD.B;

        /// <summary>
        /// Start cells as (row x, column y): B (0,5), C (3,7), D (3,2). ClickApp resets to the same
        /// cells, and CalPos compares against them to decide text visibility, so all three places
        /// must agree.
        /// </summary>
        RecordPos _BPos = new RecordPos(0, 5);
        RecordPos _CPos = new RecordPos(3, 7);
        RecordPos _DPos = new RecordPos(3, 2);

        /// <summary>
        /// Maps row index x (0..6) to that row's marker transforms; y indexes within the row.
        /// </summary>
        private Dictionary<int, Transform[]> _Dians = new Dictionary<int, Transform[]>(7);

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
                        case 0: CommonProgress(anim3, anim2, true); break;
                        case 1: CommonProgress(anim4, anim3, true); break;
                        case 2: CommonProgress(anim5, anim4, true); break;
                        case 3:
                            // ShadowPlane is switched on before stepping back from anim6. Case 4
                            // rebuilds with InitCharacter, which switches it on, then turns it off
                            // again for anim6.
                            SetObjActive(ShadowPlane, true);
                            CommonProgress(anim6, anim5, true);
                            break;
                        case 4:
                            InitCharacter();
                            SetObjActive(ShadowPlane, false);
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
                    switch (progress)
                    {
                        case 0: CommonProgress(anim1, anim2, true); break;
                        case 1: CommonProgress(anim2, anim3, true); break;
                        case 2: CommonProgress(anim3, anim4, true); break;
                        case 3: CommonProgress(anim4, anim5, true); break;
                        case 4:
                            SetObjActive(ShadowPlane, false);
                            CommonProgress(anim5, anim6, true);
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
            DOKill(m_Character);
            // ShadowPlane is on by default in every mode; only the steps that show anim6 turn it
            // off.
            SetObjActive(ShadowPlane, true);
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

        protected override void ClickApp()
        {
            InitCharacter();

            SetObjActive(app, true);
            StopAllAnim();
            PlayAnim("idle", 1f);

            B.Init();
            _BPos.SetPos(0, 5);
            _CPos.SetPos(3, 7);
            _DPos.SetPos(3, 2);
            // Placing each point at its start cell also hides BTxt, CTxt and DTxt, since CalPos
            // shows them only away from the start.
            CalPos(BTran, _BPos);
            CalPos(CTran, _CPos);
            CalPos(DTran, _DPos);

            DOShowCharacter(1f, 0.5f)?.OnComplete(() =>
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
            B.onBtnClick.AddListener(() =>
            {
                _BCD = BCD.B;
            });
            C.onBtnClick.AddListener(() =>
            {
                _BCD = BCD.C;
            });
            D.onBtnClick.AddListener(() =>
            {
                _BCD = BCD.D;
            });
            t.onUpHandler.AddListener(UP);
            t.onDownHandler.AddListener(DOWN);
            t.onLeftHandler.AddListener(LEFT);
            t.onRightHandler.AddListener(RIGHT);

            // Keys 0..6 are exactly the row values the CalPosX helpers allow.
            _Dians.Add(0, Row1);
            _Dians.Add(1, Row2);
            _Dians.Add(2, Row3);
            _Dians.Add(3, Row4);
            _Dians.Add(4, Row5);
            _Dians.Add(5, Row6);
            _Dians.Add(6, Row7);

            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(app, false);
        }

        /// <summary>
        /// LEFT and RIGHT move along a row by changing y. UP and DOWN move between rows by changing
        /// x, with UP lowering it.
        /// </summary>
        void RIGHT()
        {
            switch (_BCD)
            {
                case BCD.B:
                    CalPosYAdd(BTran, _BPos);
                    break;
                case BCD.C:
                    CalPosYAdd(CTran, _CPos);
                    break;
                case BCD.D:
                    CalPosYAdd(DTran, _DPos);
                    break;
            }
            Check();
        }

        void LEFT()
        {
            switch (_BCD)
            {
                case BCD.B:
                    CalPosYSub(BTran, _BPos);
                    break;
                case BCD.C:
                    CalPosYSub(CTran, _CPos);
                    break;
                case BCD.D:
                    CalPosYSub(DTran, _DPos);
                    break;
            }
            Check();
        }

        void UP()
        {
            switch (_BCD)
            {
                case BCD.B:
                    CalPosXSub(BTran, _BPos);
                    break;
                case BCD.C:
                    CalPosXSub(CTran, _CPos);
                    break;
                case BCD.D:
                    CalPosXSub(DTran, _DPos);
                    break;
            }
            Check();
        }

        void DOWN()
        {
            switch (_BCD)
            {
                case BCD.B:
                    CalPosXAdd(BTran, _BPos);
                    break;
                case BCD.C:
                    CalPosXAdd(CTran, _CPos);
                    break;
                case BCD.D:
                    CalPosXAdd(DTran, _DPos);
                    break;
            }
            Check();
        }

        /// <summary>
        /// Wraps y from 14 to 0, so a point at (0,14) moving right lands on (0,0). RecordPos is a
        /// class, so the change lands in the field that was passed in.
        /// </summary>
        void CalPosYAdd(Transform tran, RecordPos pos)
        {
            pos.y++;
            if (pos.y > 14)
            {
                pos.y = 0;
            }
            CalPos(tran, pos);
        }

        /// <summary>
        /// Wraps y from 0 to 14.
        /// </summary>
        void CalPosYSub(Transform tran, RecordPos pos)
        {
            pos.y--;
            if (pos.y < 0)
            {
                pos.y = 14;
            }
            CalPos(tran, pos);
        }

        /// <summary>
        /// Wraps x from 6 to 0.
        /// </summary>
        void CalPosXAdd(Transform tran, RecordPos pos)
        {
            pos.x++;
            if (pos.x > 6)
            {
                pos.x = 0;
            }
            CalPos(tran, pos);
        }

        /// <summary>
        /// Wraps x from 0 to 6.
        /// </summary>
        void CalPosXSub(Transform tran, RecordPos pos)
        {
            pos.x--;
            if (pos.x < 0)
            {
                pos.x = 6;
            }
            CalPos(tran, pos);
        }

        void Check()
        {
            // Runs after every move and needs all three points on target at once. Each target is
            // its start shifted by 2 rows and 7 columns: B (0,5)→(2,12), C (3,7)→(5,14), D
            // (3,2)→(5,9).
            if (_BPos.x == 2 && _BPos.y == 12 &&
                _CPos.x == 5 && _CPos.y == 14 &&
                _DPos.x == 5 && _DPos.y == 9)
            {
                PlayAnim("app", 0.2f);
                StartCoroutine(nameof(S));
                // OperatePanel closes, so no further moves come in while the clip and tip play.
                CloseUIView(UIPanelName.OperatePanel);
            }
        }

        /// <summary>
        /// Waits 5.85 s, shows tip 0, waits 8 s, then resets the whole practice through ClickApp.
        /// InitCharacter stops this coroutine if the learner leaves first.
        /// </summary>
        IEnumerator S()
        {
            yield return new WaitForSeconds(5.85f);
            OpenUIView(UIPanelName.TipPanel, 0);
            yield return new WaitForSeconds(8f);
            ClickApp();
        }

        void CalPos(Transform tran, RecordPos pos)
        {
            // The text object is chosen by comparing transforms; any transform other than BTran or
            // CTran is treated as D.
            if (tran == BTran)
            {
                SetObjActive(BTxt, !(pos.x == 0 && pos.y == 5));
            }
            else if (tran == CTran)
            {
                SetObjActive(CTxt, !(pos.x == 3 && pos.y == 7));
            }
            else
            {
                SetObjActive(DTxt, !(pos.x == 3 && pos.y == 2));
            }
            SetLocalPos(tran, GetPos(pos));
        }

        Vector3 GetPos(RecordPos pos)
        {
            // Returns the zero vector when _Dians is empty or lacks the row. y is not
            // range-checked here, so each row needs 15 entries to cover the wrapped range 0..14.
            if (_Dians.IsNullOrEmpty() || !_Dians.ContainsKey(pos.x))
            {
                return Vector3.zero;
            }
            return _Dians[pos.x][pos.y].localPosition;
        }

        /// <summary>
        /// Mutable grid cell, a class so the move helpers update the instance held in _BPos, _CPos
        /// or _DPos.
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
