/*
 * Runs an isosceles-triangle exercise in three modes. Introduce and Concept play clips anim1 to
 * anim5 on the single anim object. App lets the user move a marker over an 8-row by 7-column point
 * grid with the direction pad and pick a number 0 to 5 with the plus/minus control. Confirming
 * with C accepts only cell (6,3) with a non-zero number and plays clip "a" + _Index on a;
 * coroutine S then shows the final tip and restarts through ClickApp. _Pos, _Index and _IsB are
 * shared by the input handlers, SetBiPos and C, and ClickApp resets them.
 */
using DG.Tweening;
using DRASALOR.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace DRASALOR.App
{
    public class MakeIsoscelesTriangleController : MathCharacterBase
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
            public void SetPos(int x, int y)
            {
                this.x = x;
                this.y = y;
            }
        }

        /// <summary>
        /// Marker cell: x selects a row array in _Dians (0 to 7) and y an entry in it (0 to 6). It
        /// starts at (4,0) and ClickApp returns it there.
        /// </summary>
        private RecordPos _Pos = new RecordPos(4, 0);

        /// <summary>
        /// ----------对象
        /// </summary>
        [Foldout("对象", true)]
        public GameObject anim;
        public GameObject app;

        /// <summary>
        /// -------------------------------App
        /// </summary>
        [Foldout("App", true)]
        public Animation bAnim;
        /// <summary>
        /// Plays idle and the answer clips "a" + _Index, while bAnim shows the picked number as
        /// clip "b" + _Index.
        /// </summary>
        public Animation a;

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
        /// Maps row number 0 to 7 to Row1 to Row8 and is filled once in OnStart. Each row array
        /// needs at least seven entries, since SetBiPos reads index y up to 6.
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
        private bool _IsB = true;
        /// <summary>
        /// _Index is the picked number, kept in 0 to 5. _IsB is set by SetBiPos and is true in rows
        /// 0 to 3, where plus and minus are not mirrored.
        /// </summary>
        private int _Index = 0;

        /// <summary>
        /// Both buttons play the same clip for each Concept progress value. Only the left button at
        /// progress 3 first reinitialises, reactivates anim and calls DOShowCharacter with its last
        /// flag true.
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
                            PlayAnim("anim2", 1.29f);
                            break;
                        case 1:
                            PlayAnim("anim3", 1.58f);
                            break;
                        case 2:
                            PlayAnim("anim4", 1.10f);
                            break;
                        case 3:
                            InitCharacter();
                            SetObjActive(anim, true);
                            PlayAnim("anim5", 1.18f);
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
                        case 0:
                            PlayAnim("anim2", 1.29f);
                            break;
                        case 1:
                            PlayAnim("anim3", 1.58f);
                            break;
                        case 2:
                            PlayAnim("anim4", 1.10f);
                            break;
                        case 3:
                            PlayAnim("anim5", 1.18f);
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Shared reset before each mode switch. Stopping all coroutines cancels a pending S, so
        /// its tip and restart cannot fire after a switch.
        /// </summary>
        public override void InitCharacter()
        {
            StopAllCoroutines();
            DOKill(m_Character);

            SetObjActive(anim, false);
            SetObjActive(app, false);

            CloseUIViews(UIPanelName.OperatePanel, UIPanelName.TipPanel);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();

            SetObjActive(anim, true);
            PlayAnim("anim1", 0.74f);
            DOShowCharacter(1f, 0.5f, false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim, true);
            PlayAnim("anim2", 1.29f);
            DOShowCharacter(1f, 0.5f, false);
        }

        /// <summary>
        /// Full reset of App mode, also called by S to start a new round. The marker starts
        /// unrotated; SetBiPos then begins a turn to z 180, because the start cell (4,0) lies in
        /// row 4, on the C side.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            DOKill(yuangiu);
            SetObjActive(app, true);
            SetObjActive(yuangiu, true);
            StopAllAnim();

            ResetAnim(a, "idle");
            ResetAnim(bAnim, "b0");

            SetLocalRotate(yuangiu, Vector3.zero);
            _Index = 0;
            tZJian.Init(true);
            tBJian.Init(false);
            SetObjActive(mZJian, true);
            SetObjActive(mBJian, false);
            _Pos.SetPos(4, 0);
            SetBiPos();
            DOShowCharacter(1f, 0.5f, false).OnComplete(() =>
            {
                OpenUIView(UIPanelName.TipPanel, 0);
                OpenUIView(UIPanelName.OperatePanel);
            });
        }

        /// <summary>
        /// Plays anim1 before the base opening, the same clip ClickIntroduce starts with.
        /// </summary>
        protected override void OpenAnim()
        {
            PlayAnim("anim1", 0.74f);
            base.OpenAnim();
        }

        protected override void OnStart()
        {
            if (app)
            {
                m_Animation = anim.GetComponent<Animation>();
            }

            // One-time setup: listeners and _Dians entries are only added here, and a repeated
            // Dictionary.Add key throws.
            mZJian.onUpHandler.AddListener(UP);
            mZJian.onDownHandler.AddListener(DOWN);
            mZJian.onLeftHandler.AddListener(LEFT);
            mZJian.onRightHandler.AddListener(RIGHT);
            mZJian.onConfirmHandler.AddListener(C);

            // In rows 4 to 7 (_IsB false), plus calls SUB and minus calls ADD.
            mBJian.onAddHandler.AddListener(() => { if (_IsB) ADD(); else SUB(); });
            mBJian.onSubHandler.AddListener(() => { if (_IsB) SUB(); else ADD(); });
            mBJian.onConfirmHandler.AddListener(C);

            // The toggles switch which control is visible, the number control or the direction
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
        }

        /// <summary>
        /// Runs after a correct answer: it shows tip 4 after 6 seconds, then restarts the round
        /// after 8 more seconds.
        /// </summary>
        IEnumerator S()
        {
            yield return new WaitForSeconds(6f);
            OpenUIView(UIPanelName.TipPanel, 4);
            yield return new WaitForSeconds(8f);
            ClickApp();
        }

        /// <summary>
        /// Only cell (6,3) is accepted, else tip 1. There, _Index 0 gives tip 2; any of 1 to 5
        /// closes the controls, shows tip 3, plays "a" + _Index on a, hides the marker and starts
        /// S. Example: _Index 5 at (6,3) plays clip a5.
        /// </summary>
        private void C()
        {
            // 先找点
            if (_Pos.x == 6 && _Pos.y == 3)
            {
                if (_Index != 0)
                {
                    CloseUIView(UIPanelName.OperatePanel);
                    OpenUIView(UIPanelName.TipPanel, 3);
                    PlayAnim(a, "a" + _Index, 1f, PlayMode.StopSameLayer);
                    SetObjActive(yuangiu, false);
                    StartCoroutine(nameof(S));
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
        /// Moves the marker to the cell's point, or to the origin if no row is registered for x.
        /// The side is chosen by row: rows 0 to 3 are B with z 0, and rows 4 to 7 are C with z 180.
        /// </summary>
        private void SetBiPos()
        {
            int x = _Pos.x;
            int y = _Pos.y;
            SetLocalPos(yuangiu, (!DictEx.IsNullOrEmpty(_Dians) && _Dians.ContainsKey(x)) ? _Dians[x][y].localPosition : Vector3.zero);
            if (x <= 3)
            {
                _IsB = true; // B
                // A 0.4 second turn starts only when the z angle read back differs from the
                // target. DOKill first stops any turn still running.
                if (yuangiu.localEulerAngles.z != 0)
                {
                    DOKill(yuangiu);
                    DOLocalRotate(yuangiu, Vector3.zero, 0.4f);
                }
            }
            else
            {
                _IsB = false; // C
                if (yuangiu.localEulerAngles.z != 180)
                {
                    DOKill(yuangiu);
                    DOLocalRotate(yuangiu, new Vector3(0, 0, 180), 0.4f);
                }
            }
        }
    }
}
