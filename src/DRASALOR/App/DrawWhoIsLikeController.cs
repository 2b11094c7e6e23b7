/*
 * Drives a set of narrated animation clips and a grid-placement exercise. The concept buttons
 * replay one clip per step. App mode shows one of three figures at random and lets the user move
 * two markers, a and b, over a 15 by 15 grid of Transforms using the direction and confirm events
 * of toggle t. Confirm checks the selected marker against the target cell for the figure on show.
 * Once both markers have passed, the success clip plays and coroutine SS later restarts the round.
 * OnStart must run before App mode, because it fills the grid lookup and wires every handler.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using DRASALOR.Core;
using DRASALOR;
using UnityEngine;

namespace DRASALOR.App
{
    public class DrawWhoIsLikeController : MathCharacterBase
    {
        [Foldout("对象", true)]
        public GameObject anim;
        /// <summary>
        /// Playback speed for each clip: "anim" n uses speed[n-1], so anim2 uses speed[1] and the
        /// seven entries cover anim1 to anim7.
        /// </summary>
        public float[] speed = new float[7];
        public GameObject app;
        [Foldout("App", true)]
        public MIIToggle t;
        public TToggle ta;
        public TToggle tb;
        public Transform a;
        public Transform b;
        public GameObject[] objs;
        /// <summary>
        /// Row1 to Row15 become grid rows 0 to 14 in _Dians. Element y of a row gives the local
        /// position of column y, so each row needs at least 15 entries to cover the markers' 0 to
        /// 14 range.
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
        public Transform[] Row13;
        public Transform[] Row14;
        public Transform[] Row15;

        /// <summary>
        /// Which of the three figures in objs is showing this round, 0 to 2. It selects the target
        /// cells, the success clip and the explanation tip.
        /// </summary>
        private int _Index;
        /// <summary>
        /// Current cell of each marker as row x and column y. The constructor values are the start
        /// cells: ClickApp restores them and SetBiPos treats them as "not moved yet".
        /// </summary>
        private RecordPos _PosA = new RecordPos(5, 5);
        private RecordPos _PosB = new RecordPos(7, 3);
        /// <summary>
        /// _Check[0] and _Check[1] hold the latest confirm result for markers A and B. They persist
        /// between confirms, so a later wrong confirm of one marker clears its flag again.
        /// </summary>
        private bool[] _Check = new bool[2];
        private Animation _Anim;
        private Choose _C;
        /// <summary>
        /// Maps a grid row index to that row's Transforms; filled once in OnStart.
        /// </summary>
        private Dictionary<int, Transform[]> _Dians = new Dictionary<int, Transform[]>(15);

        /// <summary>
        /// Going back at concept progress p replays clip "anim"+(p+2) at speed[p+1], so p = 3 plays
        /// anim5 at speed[4]. Only at p = 5 does InitCharacter run first and anim get switched back
        /// on before the clip starts.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    if (progress == 5)
                    {
                        InitCharacter();
                        SetObjActive(anim, true);
                    }
                    PlayAnim("anim" + (progress + 2), speed[progress + 1], UnityEngine.PlayMode.StopSameLayer);
                    DOShowCharacter(1, 0.5f, true);
                    break;
            }
        }

        /// <summary>
        /// Forward at progress 0 enters the concept through ClickConcept with anim2. A later step p
        /// plays "anim"+(p+2), so p = 1 plays anim3 at speed[2], the same clip the left button
        /// picks for that progress.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    if (progress == 0)
                    {
                        ClickConcept();
                    }
                    else
                    {
                        PlayAnim("anim" + (progress + 2), speed[progress + 1], UnityEngine.PlayMode.StopSameLayer);
                        DOShowCharacter(1, 0.5f, true);
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Shared reset that every mode runs first. StopAllCoroutines cancels a pending SS restart,
        /// and hiding both the anim and app roots leaves only the next mode's root to switch on.
        /// </summary>
        public override void InitCharacter()
        {
            StopAllCoroutines();
            DOKill(m_Character);
            SetObjActive(anim, false);
            SetObjActive(app, false);
            CloseUIViews(UIPanelName.OperatePanel);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim, true);
            PlayAnim("anim1", speed[0], UnityEngine.PlayMode.StopSameLayer);
            DOShowCharacter(1);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim, true);
            PlayAnim("anim2", speed[1], UnityEngine.PlayMode.StopSameLayer);
            DOShowCharacter(1);
        }

        /// <summary>
        /// Starts a fresh round. The markers return to (5,5) and (7,3), A is selected with its
        /// toggle set, and Random.Range(0, 3) on ints excludes 3, so the figure index is 0, 1 or 2.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(app, true);
            PlayAnim(_Anim, "idle");
            SetObjActive(a, false);
            SetObjActive(b, false);
            SetObjsActive(objs, false);
            _C = Choose.A;
            _Check[0] = false;
            _Check[1] = false;
            ta.Init(true);
            tb.Init(false);
            _PosA.SetPos(5, 5);
            _PosB.SetPos(7, 3);
            _Index = Random.Range(0, 3);
            SetObjActive(objs[_Index], true);
            // SetBiPos updates only the selected marker, here A, which stays hidden on its start
            // cell. b remains hidden from the SetObjActive call above until it is moved.
            SetBiPos();
            // The operate panel opens when the show tween completes. The null-conditional skips
            // this when DOShowCharacter returns no tween.
            DOShowCharacter(1)?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
        }

        protected override void OpenAnim()
        {
            PlayAnim("anim1", speed[0], UnityEngine.PlayMode.StopSameLayer);
            base.OpenAnim();
        }

        protected override void OnStart()
        {
            if (anim)
            {
                m_Animation = anim.GetComponent<Animation>();
            }

            if (app)
            {
                _Anim = app.GetComponent<Animation>();
            }

            // Up and down change x, the row index; left and right change y, the column index.
            t.onUpHandler.AddListener(UP);
            t.onDownHandler.AddListener(DOWN);
            t.onLeftHandler.AddListener(LEFT);
            t.onRightHandler.AddListener(RIGHT);
            // Confirm checks only the selected marker. Index 0 needs A at (8,8) and B at (7,9),
            // index 1 needs (9,9) and (7,11), and index 2 needs (10,10) and (7,13). Tips 0 and 1
            // report A right or wrong, and tips 2 and 3 do the same for B.
            t.onConfirmHandler.AddListener(() =>
            {
                Choose choose = _C;
                switch (choose)
                {
                    case Choose.A:
                        switch (_Index)
                        {
                            case 0:
                                _Check[0] = _PosA.x == 8 && _PosA.y == 8;
                                break;
                            case 1:
                                _Check[0] = _PosA.x == 9 && _PosA.y == 9;
                                break;
                            case 2:
                                _Check[0] = _PosA.x == 10 && _PosA.y == 10;
                                break;
                        }

                        if (_Check[0])
                        {
                            OpenUIView(UIPanelName.TipPanel, 0);
                        }
                        else
                        {
                            OpenUIView(UIPanelName.TipPanel, 1);
                        }
                        break;

                    case Choose.B:
                        switch (_Index)
                        {
                            case 0:
                                _Check[1] = _PosB.x == 7 && _PosB.y == 9;
                                break;
                            case 1:
                                _Check[1] = _PosB.x == 7 && _PosB.y == 11;
                                break;
                            case 2:
                                _Check[1] = _PosB.x == 7 && _PosB.y == 13;
                                break;
                        }

                        if (_Check[1])
                        {
                            OpenUIView(UIPanelName.TipPanel, 2);
                        }
                        else
                        {
                            OpenUIView(UIPanelName.TipPanel, 3);
                        }
                        break;
                }

                // Both flags must be true, so confirming A and B correctly in either order
                // finishes the round.
                if (_Check[0] && _Check[1])
                {
                    CloseUIViews(UIPanelName.OperatePanel, UIPanelName.TipPanel);
                    PlayAnim(_Anim, "a" + _Index);
                    // SS runs as a coroutine on this component, so InitCharacter's
                    // StopAllCoroutines cancels it if the user switches mode during the wait.
                    StartCoroutine("SS");
                }
            });
            ta.onBtnClick.AddListener(() => { _C = Choose.A; });
            tb.onBtnClick.AddListener(() => { _C = Choose.B; });
            // Dictionary.Add throws on a duplicate key, so this filling must happen only once per
            // instance.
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
            _Dians.Add(12, Row13);
            _Dians.Add(13, Row14);
            _Dians.Add(14, Row15);
        }

        /// <summary>
        /// After success, waits 4 s before showing the figure's explanation tip, numbered _Index +
        /// 4 (4 to 6). It then waits 8 s more before starting a new round through ClickApp.
        /// </summary>
        private IEnumerator SS()
        {
            yield return new WaitForSeconds(4);
            OpenUIView(UIPanelName.TipPanel, _Index + 4);
            yield return new WaitForSeconds(8);
            ClickApp();
        }

        #region Method

        private void RIGHT() => CalPosYAdd();

        private void LEFT() => CalPosYSub();

        private void UP() => CalPosXSub();

        private void DOWN() => CalPosXAdd();

        /// <summary>
        /// Each Cal method moves only the marker chosen by _C and then redraws that marker.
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
            }
            SetBiPos();
        }

        /// <summary>
        /// RecordPos is a class, so the change lands on the _PosA or _PosB field itself. Columns
        /// wrap: one step right from 14 goes to 0.
        /// </summary>
        private void AddY(RecordPos pos)
        {
            pos.y++;
            if (pos.y > 14)
            {
                pos.y = 0;
            }
        }

        /// <summary>
        /// One step left from column 0 wraps to 14.
        /// </summary>
        private void SubY(RecordPos pos)
        {
            pos.y--;
            if (pos.y < 0)
            {
                pos.y = 14;
            }
        }

        /// <summary>
        /// Rows wrap the same way: one step down from row 14 goes to 0.
        /// </summary>
        private void AddX(RecordPos pos)
        {
            pos.x++;
            if (pos.x > 14)
            {
                pos.x = 0;
            }
        }

        /// <summary>
        /// One step up from row 0 wraps to 14.
        /// </summary>
        private void SubX(RecordPos pos)
        {
            pos.x--;
            if (pos.x < 0)
            {
                pos.x = 14;
            }
        }

        /// <summary>
        /// Copies the cell Transform's localPosition onto the selected marker, falling back to
        /// Vector3.zero while _Dians is still empty before OnStart. A marker shows only when it is
        /// off its start cell: A moved down from (5,5) to (6,5) appears, and moving it back up
        /// hides it again.
        /// </summary>
        private void SetBiPos()
        {
            Choose choose = _C;
            switch (choose)
            {
                case Choose.A:
                    int x = _PosA.x;
                    int y = _PosA.y;
                    SetLocalPos(a, !_Dians.IsNullOrEmpty() && _Dians.ContainsKey(x) ? _Dians[x][y].localPosition : Vector3.zero);
                    SetObjActive(a, x != 5 || y != 5);
                    break;
                
                case Choose.B:
                    int x2 = _PosB.x;
                    int y2 = _PosB.y;
                    SetLocalPos(b, !_Dians.IsNullOrEmpty() && _Dians.ContainsKey(x2) ? _Dians[x2][y2].localPosition : Vector3.zero);
                    SetObjActive(b, x2 != 7 || y2 != 3);
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Mutable grid cell, shared by reference between the marker fields and the Add and Sub
        /// helpers.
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

        private enum Choose : byte
        {
            A,
            B
        }
    }
}
