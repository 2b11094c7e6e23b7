/*
 * Runs a lesson screen on MathCharacterBase with the same seven-step left/right animation
 * walk-through and an App exercise on an 11×11 grid of transforms in _Dians. Five markers, a to e,
 * each have a start cell. Toggles ta to te choose which marker the MIIToggle direction events
 * move, tracked in _C. Confirm checks only the selected marker against its target cell and records
 * the result in _Check. When all five flags are true, the markers are hidden, the "app" clip plays
 * and the exercise restarts after 12 seconds. _Dians must be filled in OnStart before SetBiPos can
 * place a marker off Vector3.zero.
 */
using DG.Tweening;
namespace DRASALOR.App
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using DRASALOR.Core;

    // 垒档
    public class DrawAxisymmetricFigureController : MathCharacterBase
    {
        [Foldout("对象",true)]
        public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject anim6;
        public GameObject anim7;
        public GameObject app;

        /// <summary>
        /// t drives whichever marker _C names; ta to te select A to E, a to e are the marker
        /// transforms, and Row1 to Row11 are the grid rows keyed 0 to 10.
        /// </summary>
        [Foldout("App", true)]
        public MIIToggle t; // 切换模式
        public TToggle ta;
        public TToggle tb;
        public TToggle tc;
        public TToggle td;
        public TToggle te;
        public Transform a;
        public Transform b;
        public Transform c;
        public Transform d;
        public Transform e;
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

        #region 事件方法

        /// <summary>
        /// Left button: Concept progress 0 to 4 hands CommonProgress (anim3, anim2) up to (anim7,
        /// anim6). At 5 it resets and shows anim7 alone with DOShowCharacter's third argument set
        /// to true.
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
                        case 0: CommonProgress(anim3, anim2); break;
                        case 1: CommonProgress(anim4, anim3); break;
                        case 2: CommonProgress(anim5, anim4); break;
                        case 3: CommonProgress(anim6, anim5); break;
                        case 4: CommonProgress(anim7, anim6); break;
                        case 5:
                            InitCharacter();
                            SetObjActive(anim7);
                            DOShowCharacter(1, .5f, true);
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// Right button: Concept progress 0 to 5 hands CommonProgress (anim1, anim2) up to (anim6,
        /// anim7). App restarts the exercise.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0: CommonProgress(anim1, anim2); break;
                        case 1: CommonProgress(anim2, anim3); break;
                        case 2: CommonProgress(anim3, anim4); break;
                        case 3: CommonProgress(anim4, anim5); break;
                        case 4: CommonProgress(anim5, anim6); break;
                        case 5: CommonProgress(anim6, anim7); break;
                    }

                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Stops coroutines, which cancels a pending SS restart, kills tweens on m_Character, hides
        /// every anim object and the app root, and closes only OperatePanel.
        /// </summary>
        public override void InitCharacter()
        {
            StopAllCoroutines();
            DOKill(m_Character, false);
            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(anim7, false);
            SetObjActive(app, false);
            CloseUIViews(new[] {UIPanelName.OperatePanel });
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim1);
            DOShowCharacter(1, .5f);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2);
            DOShowCharacter(1, .5f);
        }

        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(app);
            PlayAnim("idle");
            
            // Markers are hidden here because SetBiPos below repositions only the selected marker,
            // which is A after the next lines.
            SetObjActive(a, false);
            SetObjActive(b, false);
            SetObjActive(c, false);
            SetObjActive(d, false);
            SetObjActive(e, false);

            // Every flag is cleared, so all five markers must be confirmed again in each run.
            _C = Choose.A;
            _Check[0] = false;
            _Check[1] = false;
            _Check[2] = false;
            _Check[3] = false;
            _Check[4] = false;
            // Only ta starts selected, matching _C = Choose.A.
            ta.Init(true);
            tb.Init(false);
            tc.Init(false);
            td.Init(false);
            te.Init(false);

            // These cells equal the field initializers and are the cells where SetBiPos hides each
            // marker.
            _PosA.SetPos(0, 4);
            _PosB.SetPos(1, 3);
            _PosC.SetPos(3, 4);
            _PosD.SetPos(4, 6);
            _PosE.SetPos(1, 8);
            SetBiPos();

            var tween = DOShowCharacter(1, .5f);
            // If DOShowCharacter returns null, the operate panel is never opened.
            tween?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
        }

        #endregion

        #region Unity回调方法

        protected override void OnStart()
        {
            if (app)
            {
                m_Animation = app.GetComponent<Animation>();
            }

            // Up and down change x (the row key); left and right change y (the entry inside a
            // row).
            t.onUpHandler.AddListener(UP);
            t.onDownHandler.AddListener(DOWN);
            t.onLeftHandler.AddListener(LEFT);
            t.onRightHandler.AddListener(RIGHT);
            t.onConfirmHandler.AddListener(() =>
            {
                // TipPanel arguments come in correct/wrong pairs per marker: 1/2, 3/4, 5/6, 7/8,
                // 9/10. Each target keeps the start y and changes only x. A goes (0,4) to (10,4)
                // with one UP, because x wraps 0 to 10. B goes (1,3) to (9,3) with two UPs, C
                // (3,4) to (7,4) with four DOWNs, D (4,6) to (6,6) with two DOWNs, and E (1,8) to
                // (9,8) with three UPs.
                switch (_C)
                {
                    case Choose.A:
                        _Check[0] = _PosA.x == 10 && _PosA.y == 4;
                        if (_Check[0])
                            OpenUIView(UIPanelName.TipPanel, 1);
                        else
                            OpenUIView(UIPanelName.TipPanel, 2);
                        break;
                    case Choose.B:
                        
                        _Check[1] = _PosB.x == 9 && _PosB.y == 3;
                        if (_Check[1])
                            OpenUIView(UIPanelName.TipPanel, 3);
                        else
                            OpenUIView(UIPanelName.TipPanel, 4);
                        break;
                    case Choose.C:
                        _Check[2] = _PosC.x == 7 && _PosC.y == 4;
                        if (_Check[2])
                            OpenUIView(UIPanelName.TipPanel, 5);
                        else
                            OpenUIView(UIPanelName.TipPanel, 6);
                        break;
                    case Choose.D:
                        _Check[3] = _PosD.x == 6 && _PosD.y == 6;
                        if (_Check[3])
                            OpenUIView(UIPanelName.TipPanel, 7);
                        else
                            OpenUIView(UIPanelName.TipPanel, 8);
                        break;
                    case Choose.E:
                        _Check[4] = _PosE.x == 9 && _PosE.y == 8;
                        if (_Check[4])
                            OpenUIView(UIPanelName.TipPanel, 9);
                        else
                            OpenUIView(UIPanelName.TipPanel, 10);
                        break;
                }

                // Flags survive selection changes and are rewritten only for the confirmed marker,
                // so markers can be solved in any order. Re-confirming a marker after moving it
                // off target clears its flag again.
                if (_Check[0] && _Check[1] && _Check[2] && _Check[3] && _Check[4])
                {
                    CloseUIView(UIPanelName.OperatePanel);
                    OpenUIView(UIPanelName.TipPanel, 0);
                    SetObjActive(a,false);
                    SetObjActive(b, false);
                    SetObjActive(c, false);
                    SetObjActive(d, false);
                    SetObjActive(e, false);
                    // The "app" clip plays and SS reopens App after 12 seconds.
                    PlayAnim("app");
                    StartCoroutine(SS());
                }
            });

            // A toggle click only changes _C; it neither moves nor shows the newly selected marker
            // until the next direction press.
            ta.onBtnClick.AddListener(() =>
            {
                _C = Choose.A;
            });

            tb.onBtnClick.AddListener(() =>
            {
                _C = Choose.B;
            });

            tc.onBtnClick.AddListener(() =>
            {
                _C = Choose.C;
            });

            td.onBtnClick.AddListener(() =>
            {
                _C = Choose.D;
            });

            te.onBtnClick.AddListener(() =>
            {
                _C = Choose.E;
            });

            // Keys 0 to 10 match the 0 to 10 wrap range of AddX and SubX.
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
            SetObjActive(app, false);
        }

        #endregion

        #region 私有方法

        IEnumerator SS()
        {
            // Delay before the restart; InitCharacter's StopAllCoroutines cancels it if the mode
            // changes first.
            yield return new WaitForSeconds(12);
            ClickApp();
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
        /// Each CalPos method sends the marker chosen by _C to a shared wrap helper, then calls
        /// SetBiPos, which also reads _C.
        /// </summary>
        private void CalPosYAdd()
        {
            switch (_C)
            {
                case Choose.A:
                    AddY(_PosA);
                    break;
                case Choose.B:
                    AddY(_PosB);
                    break;
                case Choose.C:
                    AddY(_PosC);
                    break;
                case Choose.D:
                    AddY(_PosD);
                    break;
                case Choose.E:
                    AddY(_PosE);
                    break;
            }

            SetBiPos();
        }

        private void CalPosYSub()
        {
            switch (_C)
            {
                case Choose.A:
                    SubY(_PosA);
                    break;
                case Choose.B:
                    SubY(_PosB);
                    break;
                case Choose.C:
                    SubY(_PosC);
                    break;
                case Choose.D:
                    SubY(_PosD);
                    break;
                case Choose.E:
                    SubY(_PosE);
                    break;
            }

            SetBiPos();
        }

        private void CalPosXAdd()
        {
            switch (_C)
            {
                case Choose.A:
                    AddX(_PosA);
                    break;
                case Choose.B:
                    AddX(_PosB);
                    break;
                case Choose.C:
                    AddX(_PosC);
                    break;
                case Choose.D:
                    AddX(_PosD);
                    break;
                case Choose.E:
                    AddX(_PosE);
                    break;
            }

            SetBiPos();
        }

        private void CalPosXSub()
        {
            switch (_C)
            {
                case Choose.A:
                    SubX(_PosA);
                    break;
                case Choose.B:
                    SubX(_PosB);
                    break;
                case Choose.C:
                    SubX(_PosC);
                    break;
                case Choose.D:
                    SubX(_PosD);
                    break;
                case Choose.E:
                    SubX(_PosE);
                    break;
            }

            SetBiPos();
        }

        private void AddY(RecordPos pos)
        {
            // y wraps within 0 to 10; from 10 it goes to 0, so each row array needs eleven
            // entries.
            pos.y++;
            if (pos.y > 10)
            {
                pos.y = 0;
            }
        }

        private void SubY(RecordPos pos)
        {
            pos.y--;
            if (pos.y < 0)
            {
                pos.y = 10; // 上限隔挡索引
            }
        }

        private void AddX(RecordPos pos)
        {
            // x wraps within 0 to 10, one value per row key.
            pos.x++;
            if (pos.x > 10)
            {
                pos.x = 0;
            }
        }

        private void SubX(RecordPos pos)
        {
            pos.x--;
            if (pos.x < 0)
            {
                pos.x = 10; // 上限隔挡索引
            }
        }

        /// <summary>
        /// Only the selected marker is placed, at the localPosition of row x, entry y, or at
        /// Vector3.zero if _Dians is empty or lacks the key. Each marker is hidden while on its own
        /// start cell; for example, A at (0,4) is hidden, and after one UP it is shown at Row11
        /// entry 4.
        /// </summary>
        private void SetBiPos()
        {
            switch (_C)
            {
                case Choose.A: // 对象A
                    var ax = _PosA.x;
                    var ay = _PosA.y;
                    SetLocalPos(a, _Dians.IsNullOrEmpty() ? Vector3.zero : _Dians.ContainsKey(ax) ? _Dians[ax][ay].localPosition : Vector3.zero);
                    SetObjActive(a, ax != 0 || ay != 4);
                    break;
                case Choose.B: // 对象B
                    var bx = _PosB.x;
                    var by = _PosB.y;
                    SetLocalPos(b, _Dians.IsNullOrEmpty() ? Vector3.zero : _Dians.ContainsKey(bx) ? _Dians[bx][by].localPosition : Vector3.zero);
                    SetObjActive(b, bx != 1 || by != 3);
                    break;
                case Choose.C: // 对象C
                    var cx = _PosC.x;
                    var cy = _PosC.y;
                    SetLocalPos(c, _Dians.IsNullOrEmpty() ? Vector3.zero : _Dians.ContainsKey(cx) ? _Dians[cx][cy].localPosition : Vector3.zero);
                    SetObjActive(c, cx != 3 || cy != 4);
                    break;
                case Choose.D: // 对象D
                    var dx = _PosD.x;
                    var dy = _PosD.y;
                    SetLocalPos(d, _Dians.IsNullOrEmpty() ? Vector3.zero : _Dians.ContainsKey(dx) ? _Dians[dx][dy].localPosition : Vector3.zero);
                    SetObjActive(d, dx != 4 || dy != 6);
                    break;
                case Choose.E: // 对象E
                    var ex = _PosE.x;
                    var ey = _PosE.y;
                    SetLocalPos(e, _Dians.IsNullOrEmpty() ? Vector3.zero : _Dians.ContainsKey(ex) ? _Dians[ex][ey].localPosition : Vector3.zero);
                    SetObjActive(e, ex != 1 || ey != 8);
                    break;
            }
            
        }
        #endregion

        #region 字段

        /// <summary>
        /// Start cells; ClickApp resets the markers to the same values.
        /// </summary>
        RecordPos _PosA = new RecordPos(0, 4);
        RecordPos _PosB = new RecordPos(1, 3);
        RecordPos _PosC = new RecordPos(3, 4);
        RecordPos _PosD = new RecordPos(4, 6);
        RecordPos _PosE = new RecordPos(1, 8);
        Choose _C = Choose.A; 
        /// <summary>
        /// Indexed 0 to 4 in the order A to E.
        /// </summary>
        bool[] _Check = new bool[5];
        Dictionary<int, Transform[]> _Dians = new Dictionary<int, Transform[]>(11);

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
        /// The declared order A to E matches the _Check indices and the toggles ta to te.
        /// </summary>
        private enum Choose : byte
        {
            A, B, C, D, E
        }

        #endregion
    }
}
