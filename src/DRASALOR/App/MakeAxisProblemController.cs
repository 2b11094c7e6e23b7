/*
 * Runs a grid-pointing exercise in three modes. Introduce shows the first panel, Concept steps
 * through seven panels with the left and right buttons, and App lets the user steer a marker over
 * an 8-row by 7-column grid of points and pick a number with a plus/minus control. The direction
 * pad changes _Pos with wraparound, and SetBiPos moves and turns the marker. Confirming with C
 * checks the cell and _Index, records the first answer in _Check and _Type, and plays matching
 * clips. Coroutines S and SS then sequence the tips, and SS restarts the round through ClickApp,
 * which resets all shared state.
 */
using DG.Tweening;
using DRASALOR.Core;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace DRASALOR.App
{
    public class MakeAxisProblemController : MathCharacterBase
    {
        /// <summary>
        /// 记录位置
        /// </summary>
        private class RecordPos
        {
            /// <summary>
            /// X轴
            /// </summary>
            public int x = 0;

            /// <summary>
            /// Y轴
            /// </summary>
            public int y = 0;

            /// <summary>
            /// 记录位置
            /// </summary>
            /// <param name="x">X轴</param>
            /// <param name="y">Y轴</param>
            public RecordPos(int x, int y)
            {
                this.x = x;
                this.y = y;
            }

            /// <summary>
            /// 设置坐标
            /// </summary>
            /// <param name="x">X轴</param>
            /// <param name="y">Y轴</param>
            public void SetPos(int x,int y)
            {
                this.x = x;
                this.y = y;
            }
        }

        /// <summary>
        /// Marker cell: x selects a row array in _Dians (0 to 7) and y an entry inside it (0 to 6).
        /// It starts at (4,0), and ClickApp puts it back there each time App mode opens.
        /// </summary>
        private RecordPos _Pos = new RecordPos(4, 0);

        /// <summary>
        /// Points already answered correctly. Only the first answer adds to it, so confirming that
        /// point again is refused with tip 3. ClickApp clears it.
        /// </summary>
        private List<Pos> _Check = new List<Pos>(2);

        /// <summary>
        /// Which target point was confirmed: C() maps cell (6,1) to B and cell (6,5) to C.
        /// </summary>
        private enum Pos : byte
        {
            None = 0,

            /// <summary>
            /// B
            /// </summary>
            B = 1,

            /// <summary>
            /// C
            /// </summary>
            C = 2
        }

        /// <summary>
        /// ----------对象
        /// </summary>
        [Foldout("对象", true)]
        public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject anim6;
        public GameObject anim7;
        public GameObject app;

        /// <summary>
        /// -------------------------------App
        /// </summary>
        [Foldout("App", true)]
        public Animation bAnim;

        #region 操作UI

        /// <summary>
        /// 字母开关
        /// </summary>
        public MIIToggle mZJian;

        /// <summary>
        /// 不好开关
        /// </summary>
        public MIToggle mBJian;

        /// <summary>
        /// 字母开关
        /// </summary>
        public TToggle tZJian;

        /// <summary>
        /// 不好开关
        /// </summary>
        public TToggle tBJian;
        #endregion

        public Transform yuangiu;

        /// <summary>
        /// Maps row number 0 to 7 to the Row1 to Row8 arrays and is filled once in OnStart. Every
        /// row array needs at least seven entries, because SetBiPos indexes it with y up to 6.
        /// </summary>
        private Dictionary<int, Transform[]> _Dians = new Dictionary<int, Transform[]>(8);
        public Transform[] Row1;
        public Transform[] Row2;
        public Transform[] Row3;
        public Transform[] Row4;
        public Transform[] Row5;
        public Transform[] Row6;
        public Transform[] Row7;
        public Transform[] Row8;

        /// <summary>
        /// 只会是B/C
        /// </summary>
        private bool _IsB = false;
        /// <summary>
        /// _Index is the number picked with the plus/minus control, kept in 0 to 5 and shown as
        /// bAnim clip "b" + _Index. _Type is 0 until the first correct answer, then holds that
        /// answer's _Index, which the second answer must match.
        /// </summary>
        private int _Index = 0;
        private int _Type = 0;

        /// <summary>
        /// In Concept, each progress value passes two adjacent panels to CommonProgress, in the
        /// reverse order from ClickBtnRight. At progress 5 it reinitialises and shows anim7
        /// directly, with DOShowCharacter's last flag true.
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
                            InitCharacter();
                            SetObjActive(anim7, true);
                            DOShowCharacter(1f, 0.5f, true);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// In Concept, progress n passes anim(n+1) then anim(n+2), so progress 0 passes anim1 and
        /// anim2. In App mode the right button restarts the exercise.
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
        /// Shared reset run before every mode switch. StopAllCoroutines cancels a pending S or SS,
        /// so a queued tip or restart cannot fire after a switch. Every panel is then hidden and
        /// both UI panels are closed.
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
            DOShowCharacter(1f, 0.5f, false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2, true);
            DOShowCharacter(1f, 0.5f, false);
        }

        /// <summary>
        /// Full reset of App mode, also run at the end of SS to start a new round. The layers go
        /// back to the OnStart values because the inner C swaps them for the last answer's b and c
        /// clips.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            DOKill(yuangiu);
            SetObjActive(app, true);
            SetObjActive(yuangiu, true);
            StopAllAnim();

            ResetAnim("idle");
            ResetAnim(bAnim, "b0");

            SetAnimLayer("a3b", 1);
            SetAnimLayer("a3c", 2);
            SetAnimLayer("a4b", 1);
            SetAnimLayer("a4c", 2);
            SetAnimLayer("a5b", 1);
            SetAnimLayer("a5c", 2);

            // Uses the same angle SetBiPos gives columns 0 to 3, which contain the start cell
            // (4,0).
            SetLocalRotate(yuangiu, new Vector3(0, 180, 180));
            _Index = 0;
            _Type = 0;
            _Check.Clear();
            // The tZJian toggle starts on, so the direction pad mZJian is visible and the number
            // control mBJian hidden.
            tZJian.Init(true);
            tBJian.Init(false);
            SetObjActive(mZJian, true);
            SetObjActive(mBJian, false);
            _Pos.SetPos(4, 0);
            SetBiPos();
            // Tip 0 and the operate panel open only after the DOShowCharacter tween completes.
            DOShowCharacter(1f, 0.5f, false).OnComplete(() =>
            {
                OpenUIView(UIPanelName.TipPanel, 0);
                OpenUIView(UIPanelName.OperatePanel);
            });
        }

        /// <summary>
        /// One-time setup. Listeners and _Dians entries are only added here, and Dictionary.Add
        /// throws on a repeated key, so this must run once.
        /// </summary>
        protected override void OnStart()
        {
            if (app)
            {
                m_Animation = app.GetComponent<Animation>();
            }
            // Each b clip starts on layer 1 and each c clip on layer 2, and the combined clips a3
            // to a5 sit on layer 3, above both. Only these three numbers are ever built into clip
            // names, since C() requires _Index above 2.
            SetAnimLayer("a3b", 1);
            SetAnimLayer("a3c", 2);
            SetAnimLayer("a4b", 1);
            SetAnimLayer("a4c", 2);
            SetAnimLayer("a5b", 1);
            SetAnimLayer("a5c", 2);

            SetAnimLayer("a3", 3);
            SetAnimLayer("a4", 3);
            SetAnimLayer("a5", 3);

            mZJian.onUpHandler.AddListener(UP);
            mZJian.onDownHandler.AddListener(DOWN);
            mZJian.onLeftHandler.AddListener(LEFT);
            mZJian.onRightHandler.AddListener(RIGHT);
            mZJian.onConfirmHandler.AddListener(C);

            // With _IsB false (columns 4 to 6), the controls are mirrored: plus calls SUB and
            // minus calls ADD.
            mBJian.onAddHandler.AddListener(() => { if (_IsB) ADD(); else SUB(); });
            mBJian.onSubHandler.AddListener(() => { if (_IsB) SUB(); else ADD(); });
            mBJian.onConfirmHandler.AddListener(C);

            // The two toggles switch which control is visible, the number control or the direction
            // pad.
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

            _Dians.Add(0, Row1);
            _Dians.Add(1, Row2);
            _Dians.Add(2, Row3);
            _Dians.Add(3, Row4);
            _Dians.Add(4, Row5);
            _Dians.Add(5, Row6);
            _Dians.Add(6, Row7);
            _Dians.Add(7, Row8);
            // anim1 is left as it is, while every other panel and the App root start hidden.
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(anim7, false);
            SetObjActive(app, false);
        }

        /// <summary>
        /// Runs after the first correct answer. It closes the tip, waits 7 seconds, then shows the
        /// marker again and reopens the controls with tip 6 so the second point can be picked.
        /// </summary>
        IEnumerator S()
        {
            CloseUIView(UIPanelName.TipPanel);
            yield return new WaitForSeconds(7f);
            SetObjActive(yuangiu, true);
            OpenUIView(UIPanelName.OperatePanel);
            OpenUIView(UIPanelName.TipPanel, 6);
        }

        /// <summary>
        /// Runs after the second correct answer. It waits 7 seconds, plays combined clip "a" +
        /// _Type on layer 3, shows tip 5 six seconds later, and restarts the round after 8 more
        /// seconds.
        /// </summary>
        IEnumerator SS()
        {
            CloseUIView(UIPanelName.TipPanel);
            yield return new WaitForSeconds(7f);
            PlayAnim("a" + _Type, 1f, PlayMode.StopSameLayer);
            yield return new WaitForSeconds(6f);
            OpenUIView(UIPanelName.TipPanel, 5);
            yield return new WaitForSeconds(8f);
            ClickApp();
        }

        /// <summary>
        /// Order of checks: the marker must be on (6,1) or (6,5), else tip 1; _Index must be 3 to
        /// 5, else tip 2; then Check3 handles repeats and matching. Example: a first confirm at
        /// (6,1) with _Index 4 sets _Type to 4, records B and plays a4b; a later confirm at (6,5)
        /// must also have _Index 4, else tip 4.
        /// </summary>
        private void C()
        {
            // 先找点
            if ((_Pos.x == 6 && _Pos.y == 1) || (_Pos.x == 6 && _Pos.y == 5))
            {
                if (_Index > 2)
                {
                    if (_Pos.y == 1)
                    {
                        Check3(Pos.B, true);
                    }
                    else
                    {
                        Check3(Pos.C, false);
                    }
                }
                else
                {
                    OpenUIView(UIPanelName.TipPanel, 2);
                }
            }
            else
            {
                OpenUIView(UIPanelName.TipPanel, 1);
            }
            void Check3(Pos p, bool isB)
            {
                // A point answered before is refused before _Type is looked at.
                if (_Check.Contains(p))
                {
                    OpenUIView(UIPanelName.TipPanel, 3);
                    return;
                }
                if (_Type == 0)
                {
                    _Type = _Index;
                    _Check.Add(p);
                    // _Type is set before this call so the clip names inside use the new value.
                    C(isB);
                    StartCoroutine(nameof(S));
                }
                else if (_Type == _Index)
                {
                    C(isB);
                    StartCoroutine(nameof(SS));
                }
                else
                {
                    OpenUIView(UIPanelName.TipPanel, 4);
                }
            }
            // Gives the chosen point's clip layer 2 and the other clip layer 1, then plays it with
            // StopSameLayer, which stops only clips on the same layer. So on the second answer,
            // the first answer's clip, now moved to layer 1, is not stopped by this call.
            void C(bool isB)
            {
                CloseUIView(UIPanelName.OperatePanel);
                if (isB)
                {
                    SetAnimLayer($"a{_Type}b", 2);
                    SetAnimLayer($"a{_Type}c", 1);
                    PlayAnim($"a{_Type}b", 1f, PlayMode.StopSameLayer);
                }
                else
                {
                    SetAnimLayer($"a{_Type}b", 1);
                    SetAnimLayer($"a{_Type}c", 2);
                    PlayAnim($"a{_Type}c", 1f, PlayMode.StopSameLayer);
                }
                SetObjActive(yuangiu, false);
            }
        }

        /// <summary>
        /// Step _Index through 0 to 5 with wraparound (0 minus one gives 5, 5 plus one gives 0) and
        /// reset bAnim to the matching b clip.
        /// </summary>
        private void SUB()
        {
            _Index -= 1;
            if (_Index < 0) _Index = 5;
            ResetAnim(bAnim, "b" + _Index);
        }

        private void ADD()
        {
            _Index += 1;
            if (_Index > 5) _Index = 0;
            ResetAnim(bAnim, "b" + _Index);
        }

        /// <summary>
        /// Right and left move along a row (y); up and down change the row (x).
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
        /// 位置+
        /// </summary>
        private void CalPosYAdd()
        {
            // The column wraps from 6 back to 0, and the subtracting version wraps from 0 to 6.
            _Pos.y += 1;
            if (_Pos.y > 6) _Pos.y = 0;
            SetBiPos();
        }

        /// <summary>
        /// 位置-
        /// </summary>
        private void CalPosYSub()
        {
            _Pos.y -= 1;
            if (_Pos.y < 0) _Pos.y = 6;
            SetBiPos();
        }

        /// <summary>
        /// 位置+
        /// </summary>
        private void CalPosXAdd()
        {
            // The row wraps from 7 to 0 across the eight rows in _Dians, and from 0 to 7 going the
            // other way.
            _Pos.x += 1;
            if (_Pos.x > 7) _Pos.x = 0;
            SetBiPos();
        }

        /// <summary>
        /// 位置-
        /// </summary>
        private void CalPosXSub()
        {
            _Pos.x -= 1;
            if (_Pos.x < 0) _Pos.x = 7;
            SetBiPos();
        }

        /// <summary>
        /// Moves the marker to the cell's point and sets _IsB from the column: columns 0 to 3 are
        /// the B side and 4 to 6 the C side. Falls back to the origin when no row is registered for
        /// x.
        /// </summary>
        private void SetBiPos()
        {
            int x = _Pos.x;
            int y = _Pos.y;
            SetLocalPos(yuangiu, (!DictEx.IsNullOrEmpty(_Dians) && _Dians.ContainsKey(x)) ? _Dians[x][y].localPosition : Vector3.zero);
            if (y <= 3)
            {
                _IsB = true;
                // A new 0.4 second turn starts only when the z angle read back differs from the
                // target. DOKill first stops any turn still running on the marker.
                if (yuangiu.localEulerAngles.z != 180)
                {
                    DOKill(yuangiu);
                    DOLocalRotate(yuangiu, new Vector3(0, 180, 180), 0.4f);
                }
            }
            else
            {
                _IsB = false; // C
                if (yuangiu.localEulerAngles.z != 0)
                {
                    DOKill(yuangiu);
                    DOLocalRotate(yuangiu, new Vector3(0, 180, 0), 0.4f);
                }
            }
        }
    }
}
