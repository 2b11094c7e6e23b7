/*
 * Runs an origin-symmetry lesson with three modes: an introduction animation, a series of concept
 * animations, and an App exercise on a point grid. In the App exercise, five markers each keep a
 * row and column index. The joystick moves whichever marker is selected, wrapping at the grid
 * edges, and SetBiPos puts that marker's transform on the matching grid point held in _Dians.
 * Confirm checks the selected marker against its own fixed target cell and opens a tip panel; when
 * all five pass, the markers hide, the "app" clip plays, and SS restarts the exercise after 16
 * seconds. OnStart must run before the App mode is used, because it fills _Dians and wires every
 * listener.
 */
using DG.Tweening;

using DRASALOR.Core;

using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;

using static UnityEngine.Animation;

namespace DRASALOR.App
{
    public class AboutOriginSymmetryController : MathCharacterBase
    {
        #region Tool类

        /// <summary>
        /// 摇杆位置记录类
        /// </summary>
        private class RecordPos
        {
            /// <summary>
            /// x is the row index, used as the key into _Dians (0..10); y is the index inside that
            /// row's array. UP and DOWN change x, LEFT and RIGHT change y.
            /// </summary>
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

        #endregion Tool类

        #region 定义并赋值

        [Foldout("对象", true)]
        public GameObject anim;

        public GameObject app;

        /// <summary>
        /// speed[0] is used for "anim1" and speed[1] for "anim2"; the button handlers use
        /// speed[progress + 1] for "anim" + (progress + 2). With five entries, progress can be at
        /// most 3 there.
        /// </summary>
        public float[] speed = new float[5];

        [Foldout("App", true)]
        public MIIToggle t;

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

        /// <summary>
        /// These start cells are also the "home" cells that SetBiPos checks, so a marker stays
        /// hidden until it leaves its start cell. ClickApp restores the same values, so the two
        /// places must be kept equal.
        /// </summary>
        private RecordPos _PosA = new RecordPos(0, 4);
        private RecordPos _PosB = new RecordPos(1, 3);
        private RecordPos _PosC = new RecordPos(3, 4);
        private RecordPos _PosD = new RecordPos(4, 6);
        private RecordPos _PosE = new RecordPos(1, 8);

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
        /// One pass flag per marker, in Choose order. The confirm handler overwrites a flag each
        /// time, so confirming a marker that has moved off its target clears that marker's earlier
        /// pass.
        /// </summary>
        private bool[] _Check = new bool[5];

        /// <summary>
        /// Maps row index 0..10 to Row1..Row11. It is filled only in OnStart; until then SetBiPos
        /// falls back to Vector3.zero.
        /// </summary>
        private Dictionary<int, Transform[]> _Dians = new Dictionary<int, Transform[]>(11);

        private Animation _Anim;

        /// <summary>
        /// App中摇杆类型
        /// </summary>
        private enum Choose : byte
        {
            A,
            B,
            C,
            D,
            E
        }

        /// <summary>
        /// App中摇杆类型
        /// </summary>
        private Choose _C = Choose.A;

        #endregion 定义并赋值

        #region 监听

        /// <summary>
        /// 左边按钮处理(介绍/概念)
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            // Introduce replays the intro. Concept steps through the concept animations, for
            // example progress 1 plays "anim3" at speed[2].
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    // At progress 3, the controller is reset and the anim root is switched back on
                    // before the clip plays, because InitCharacter hides it.
                    if (progress == 3)
                    {
                        InitCharacter();
                        SetObjActive(anim, true);
                    }
                    PlayAnim("anim" + (progress + 2), speed[progress + 1]);
                    DOShowCharacter(1, 0.5f);
                    break;
            }
        }

        /// <summary>
        /// 右边按钮处理(概念/iDemo)
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    // Progress 0 enters the concept sequence through ClickConcept ("anim2"). Any
                    // other progress plays the next clip, for example progress 2 plays "anim4" at
                    // speed[3].
                    if (progress == 0)
                    {
                        ClickConcept();
                        break;
                    }
                    PlayAnim("anim" + (progress + 2), speed[progress + 1]);
                    DOShowCharacter(1, 0.5f);
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }
        #endregion 监听

        #region 初始化

        /// <summary>
        /// 初始对象
        /// </summary>
        public override void InitCharacter()
        {
            // This also cancels a pending SS restart, so leaving the App mode within its 16-second
            // wait does not pull the user back into it.
            StopAllCoroutines();

            DOKill(m_Character, false);

            SetObjActive(anim, false);
            SetObjActive(app, false);

            // Closes the joystick panel, so only ClickApp's completed show tween brings it back.
            CloseUIViews(UIPanelName.OperatePanel);
        }

        /// <summary>
        /// 介绍
        /// </summary>
        protected override void ClickIntroduce()
        {
            InitCharacter();

            //创建Anim对象
            SetObjActive(anim, true);

            PlayAnim("anim1", speed[0]);
            DOShowCharacter(1, 0.5f, false);
        }

        /// <summary>
        /// 概念
        /// </summary>
        protected override void ClickConcept()
        {
            InitCharacter();

            //创建Anim对象
            SetObjActive(anim, true);

            PlayAnim("anim2", speed[1]);
            DOShowCharacter(1, 0.5f, false);
        }

        /// <summary>
        /// appDemo
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();

            //创建model对象
            SetObjActive(app, true);

            PlayAnim(_Anim, "idle");
            // All markers start at their home cells, where SetBiPos would hide them anyway. They
            // are hidden here because SetBiPos only updates the marker that is currently selected.
            SetObjActive(a, false);
            SetObjActive(b, false);
            SetObjActive(c, false);
            SetObjActive(d, false);
            SetObjActive(e, false);
            _C = Choose.A;
            _Check[0] = false;
            _Check[1] = false;
            _Check[2] = false;
            _Check[3] = false;
            _Check[4] = false;
            // Only ta starts selected, which matches _C being reset to Choose.A.
            ta.Init(true);
            tb.Init(false);
            tc.Init(false);
            td.Init(false);
            te.Init(false);

            _PosA.SetPos(0, 4);
            _PosB.SetPos(1, 3);
            _PosC.SetPos(3, 4);
            _PosD.SetPos(4, 6);
            _PosE.SetPos(1, 8);

            // Updates only marker A, which sits at its home cell (0,4), so it stays hidden.
            SetBiPos();

            var showTween = DOShowCharacter(1, 0.5f, false);
            // When no tween is returned, the operate panel is not opened.
            if (showTween == null) return;
            // The joystick panel appears only after the fade-in finishes, so input cannot move
            // markers while the character is still showing.
            showTween.OnComplete(delegate
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
        }


        /// <summary>
        /// 播放首页
        /// </summary>
        protected override void OpenAnim()
        {
            PlayAnim("anim1", speed[0]);
            base.OpenAnim();
        }
        #endregion 初始化

        #region 通用

        /// <summary>
        /// 脚本组件获取
        /// (如果出现了StartError的话, 可以单独获取)
        /// (或是Enable被调用的时候就使用了这个脚本)
        /// </summary>
        protected override void OnStart()
        {
            // Each Animation lookup is guarded, so a missing anim or app object leaves its field
            // unset instead of throwing.
            if (anim) m_Animation = anim.GetComponent<Animation>();
            if (app) _Anim = app.GetComponent<Animation>();

            // 添加摇杆
            t.onUpHandler.AddListener(UP);
            t.onDownHandler.AddListener(DOWN);
            t.onLeftHandler.AddListener(LEFT);
            t.onRightHandler.AddListener(RIGHT);

            // Checks only the selected marker, then checks the whole set. Success and failure open
            // different tip panel indices: 1 and 2 for A, up to 9 and 10 for E. Index 0 is kept
            // for completing all five.
            t.onConfirmHandler.AddListener(() =>
            {
                switch (_C)
                {
                    case Choose.A:
                        // Marker A passes only at row 10, column 6. Any other cell, including its
                        // start cell, opens the failure tip.
                        _Check[0] = _PosA.x == 10 && _PosA.y == 6;
                        if (_Check[0])
                            OpenUIView(UIPanelName.TipPanel, 1);
                        else
                            OpenUIView(UIPanelName.TipPanel, 2);
                        break;
                    case Choose.B:
                        _Check[1] = _PosB.x == 9 && _PosB.y == 7;
                        if (_Check[1])
                            OpenUIView(UIPanelName.TipPanel, 3);
                        else
                            OpenUIView(UIPanelName.TipPanel, 4);
                        break;
                    case Choose.C:
                        _Check[2] = _PosC.x == 7 && _PosC.y == 6;
                        if (_Check[2])
                            OpenUIView(UIPanelName.TipPanel, 5);
                        else
                            OpenUIView(UIPanelName.TipPanel, 6);
                        break;
                    case Choose.D:
                        _Check[3] = _PosD.x == 6 && _PosD.y == 4;
                        if (_Check[3])
                            OpenUIView(UIPanelName.TipPanel, 7);
                        else
                            OpenUIView(UIPanelName.TipPanel, 8);
                        break;
                    case Choose.E:
                        _Check[4] = _PosE.x == 9 && _PosE.y == 2;
                        if (_Check[4])
                            OpenUIView(UIPanelName.TipPanel, 9);
                        else
                            OpenUIView(UIPanelName.TipPanel, 10);
                        break;
                }
                // All five flags must hold at the same moment. Because each confirm rewrites its
                // own flag, the last confirm in the exercise decides completion together with the
                // current flags of the others.
                if (_Check[0] && _Check[1] && _Check[2] && _Check[3] && _Check[4])
                {
                    CloseUIView(UIPanelName.OperatePanel);
                    OpenUIView(UIPanelName.TipPanel, 0);
                    SetObjActive(a, false);
                    SetObjActive(b, false);
                    SetObjActive(c, false);
                    SetObjActive(d, false);
                    SetObjActive(e, false);
                    PlayAnim(_Anim, "app");
                    // The coroutine is started by its name, so the string must keep matching the
                    // SS method name.
                    StartCoroutine("SS");
                }
            });

            // 添加选择事件
            ta.onBtnClick.AddListener(() => { _C = Choose.A; });
            tb.onBtnClick.AddListener(() => { _C = Choose.B; });
            tc.onBtnClick.AddListener(() => { _C = Choose.C; });
            td.onBtnClick.AddListener(() => { _C = Choose.D; });
            te.onBtnClick.AddListener(() => { _C = Choose.E; });

            // Keys 0..10 line up with the x range kept by AddX and SubX. Calling OnStart twice
            // would throw on the duplicate keys.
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
        }

        /// <summary>
        /// Waits 16 seconds for the "app" clip, then resets the exercise. The StopAllCoroutines
        /// inside ClickApp runs after the wait has already ended.
        /// </summary>
        private IEnumerator SS()
        {
            yield return new WaitForSeconds(16);
            ClickApp();
        }
        #endregion 通用

        #region 控制摇杆

        /// <summary>
        /// 选择右移
        /// </summary>
        private void RIGHT()
        {
            CalPosYAdd();
        }

        /// <summary>
        /// 选择左移
        /// </summary>
        private void LEFT()
        {
            CalPosYSub();
        }

        /// <summary>
        /// 选择上移
        /// </summary>
        private void UP()
        {
            // Up lowers the row index and down raises it, so row 0 is the top row of the grid.
            CalPosXSub();
        }

        /// <summary>
        /// 选择下移
        /// </summary>
        private void DOWN()
        {
            CalPosXAdd();
        }

        #region 计算坐标

        /// <summary>
        /// Each CalPos method changes the selected marker's index and then calls SetBiPos, so the
        /// transform follows every single step.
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
            // Wraps from 10 to 0, for example y 10 becomes 11 and then 0. Every row array
            // therefore needs at least 11 entries, or _Dians[x][y] throws.
            pos.y++;
            if (pos.y > 10) pos.y = 0;
        }

        private void SubY(RecordPos pos)
        {
            pos.y--;
            // Wraps from 0 to 10, for example y 0 becomes -1 and then 10.
            if (pos.y < 0) pos.y = 10;
        }

        private void AddX(RecordPos pos)
        {
            pos.x++;
            // Keeps x within 0..10, which are the keys of _Dians.
            if (pos.x > 10) pos.x = 0;
        }

        private void SubX(RecordPos pos)
        {
            pos.x--;
            // Wraps from 0 to 10, for example x 0 becomes -1 and then 10, the last row.
            if (pos.x < 0) pos.x = 10;
        }

        /// <summary>
        /// 设置坐标
        /// </summary>
        private void SetBiPos()
        {
            // Only the selected marker is moved. If _Dians is empty or lacks the row, the marker
            // goes to Vector3.zero instead of throwing.
            switch (_C)
            {
                case Choose.A:
                    int x = _PosA.x;
                    int y = _PosA.y;
                    SetLocalPos(a, DictEx.IsNullOrEmpty(_Dians) || !_Dians.ContainsKey(x) ? Vector3.zero : _Dians[x][y].localPosition);
                    // The marker is visible unless it is at its home cell. For example, A moving
                    // right from (0,4) to (0,5) becomes visible, and moving back hides it again.
                    SetObjActive(a, x != 0 || y != 4);
                    break;

                case Choose.B:
                    int i = _PosB.x;
                    int j = _PosB.y;
                    SetLocalPos(b, DictEx.IsNullOrEmpty(_Dians) || !_Dians.ContainsKey(i) ? Vector3.zero : _Dians[i][j].localPosition);
                    SetObjActive(b, i != 1 || j != 3);
                    break;

                case Choose.C:
                    int k = _PosC.x;
                    int l = _PosC.y;
                    SetLocalPos(c, DictEx.IsNullOrEmpty(_Dians) || !_Dians.ContainsKey(k) ? Vector3.zero : _Dians[k][l].localPosition);
                    SetObjActive(c, k != 3 || l != 4);
                    break;

                case Choose.D:
                    int m = _PosD.x;
                    int n = _PosD.y;
                    SetLocalPos(d, DictEx.IsNullOrEmpty(_Dians) || !_Dians.ContainsKey(m) ? Vector3.zero : _Dians[m][n].localPosition);
                    SetObjActive(d, m != 4 || n != 6);
                    break;

                case Choose.E:
                    int G = _PosE.x;
                    int P = _PosE.y;
                    SetLocalPos(e, DictEx.IsNullOrEmpty(_Dians) || !_Dians.ContainsKey(G) ? Vector3.zero : _Dians[G][P].localPosition);
                    SetObjActive(e, G != 1 || P != 8);
                    break;
            }
        }

        #endregion 计算坐标

        #endregion 控制摇杆
    }
}
