/*
 * Runs a two-part lesson screen on MathCharacterBase: the left and right buttons step through
 * seven animation objects, and App mode runs a small two-step exercise. In the first step,
 * MIIToggle direction events move marker am over a 5×3 grid of transforms held in _Dians.
 * Confirming on cell [2,0] hands over to a second step, where MIToggle add/sub cycle _Index
 * through clips "a1" to "a8". Confirming with _Index 3 ends the exercise and reopens App after 8
 * seconds. _PosA and _Index hold the exercise state between calls, and OnStart must fill _Dians
 * before SetBiPos can place the marker anywhere but Vector3.zero.
 */
using DG.Tweening;
namespace DRASALOR.App
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using DRASALOR.Core;

    // 垒档
    public class BuildBridgeSiteSelectionController : MathCharacterBase
    {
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
        public MIIToggle mtam; // 正面圆柱 MIIToggle
        public MIToggle mtn; // 方块对象 MIToggle
        public TToggle tam; // 正面圆柱
        public TToggle tn; // 方块
        public Transform am; // 正面圆柱对象

        // 对象A的隔挡
        public Transform[] Row1;
        public Transform[] Row2;
        public Transform[] Row3;
        public Transform[] Row4;
        public Transform[] Row5;

        #region 事件方法

        /// <summary>
        /// Left button: Introduce replays the intro. In Concept, each progress value hands
        /// CommonProgress a neighbouring pair, from (anim3, anim2) at 0 up to (anim7, anim6) at 4.
        /// At progress 5 it instead resets everything and shows anim7 alone, passing true as
        /// DOShowCharacter's third argument.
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
        /// Right button: in Concept, progress 0 to 5 hands CommonProgress (anim1, anim2) up to
        /// (anim6, anim7). In App state it restarts the exercise through ClickApp.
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
        /// Shared reset run before every mode switch. StopAllCoroutines cancels a pending SS
        /// restart, DOKill stops tweens on m_Character, and every anim object, the app root and
        /// both panels are hidden so the caller can enable only what it needs.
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
            CloseUIViews(new[] { UIPanelName.OperatePanel, UIPanelName.TipPanel });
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
            ResetAnim("idle");

            // Starting at 2 matches the "a3" clip that the cylinder confirm plays when it hands
            // over to the shape step, so ADD and SUB count from that clip.
            _Index = 2;
            // The cylinder toggle starts selected and enabled and the block toggle unselected and
            // disabled; the confirm handler in OnStart swaps both.
            tam.Init(true);
            tn.Init(false);
            tam.SetEnable();
            tn.SetDisable();

            SetObjActive(mtam);
            SetObjActive(mtn, false);
            // [0,0] is the start cell, and SetBiPos hides am there.
            _PosA.SetPos(0, 0);
            SetBiPos();

            var tween = DOShowCharacter(1, .5f);
            // If DOShowCharacter returns null, the null-conditional skips the callback and neither
            // panel opens.
            tween?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.TipPanel, 0);
                OpenUIView(UIPanelName.OperatePanel);
            });
        }

        #endregion

        #region Unity回调方法

        protected override void OnStart()
        {
            // m_Animation stays unset when app is not assigned.
            if (app)
            {
                m_Animation = app.GetComponent<Animation>();
            }

            // Up and down change x (the row key in _Dians); left and right change y (the index
            // inside a row).
            mtam.onUpHandler.AddListener(UP);
            mtam.onDownHandler.AddListener(DOWN);
            mtam.onLeftHandler.AddListener(LEFT);
            mtam.onRightHandler.AddListener(RIGHT);
            mtam.onConfirmHandler.AddListener(() =>
            {
                // Only cell [2,0] counts as correct: it swaps the toggles, hides am, opens
                // TipPanel with 2 and calls ResetAnim("a3"). Any other cell opens TipPanel with 1
                // and keeps the cylinder step active.
                if (_PosA.x == 2 && _PosA.y == 0)
                {
                    tam.Init(false);
                    tn.Init(true);
                    tn.SetEnable();
                    tam.SetDisable();
                    SetObjActive(mtam, false);
                    SetObjActive(mtn);
                    SetObjActive(am, false);
                    OpenUIView(UIPanelName.TipPanel, 2);
                    ResetAnim("a3");
                }
                else
                    OpenUIView(UIPanelName.TipPanel, 1);
            });

            mtn.onAddHandler.AddListener(ADD);
            mtn.onSubHandler.AddListener(SUB);
            mtn.onConfirmHandler.AddListener(() =>
            {
                // Success needs _Index 3, which is one SUB from the starting 2 and shows clip
                // "a4". It opens TipPanel with 3, closes the operate panel and starts SS; any
                // other value opens TipPanel with 4.
                if (_Index == 3)
                {
                    OpenUIView(UIPanelName.TipPanel, 3);
                    CloseUIView(UIPanelName.OperatePanel);
                    StartCoroutine(SS());
                }
                else
                {
                    OpenUIView(UIPanelName.TipPanel, 4);
                }
            });

            // Keys 0 to 4 match the x wrap range in CalPosXAdd and CalPosXSub.
            _Dians.Add(0, Row1);
            _Dians.Add(1, Row2);
            _Dians.Add(2, Row3);
            _Dians.Add(3, Row4);
            _Dians.Add(4, Row5);

            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(anim7, false);
            SetObjActive(app, false);
        }

        #endregion

        #region 私有方法

        // 调整形状
        private void SUB()
        {
            // SUB raises _Index and wraps 7 to 0, then plays "a" + (1 + _Index), so clip names run
            // a1 to a8; for example, 2 becomes 3 and plays "a4".
            _Index++;
            if (_Index > 7)
                _Index = 0;
            ResetAnim("a" + (1 + _Index));
        }

        private void ADD()
        {
            // ADD is the inverse of SUB: from 0 it wraps to 7 and plays "a8".
            _Index--;
            if (_Index < 0)
                _Index = 7;

            ResetAnim("a" + (1 + _Index));
        }

        IEnumerator SS()
        {
            // Delay before the exercise restarts; InitCharacter's StopAllCoroutines cancels it if
            // the mode changes first.
            yield return new WaitForSeconds(8);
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

        private void CalPosYAdd()
        {
            // y wraps within 0 to 2; from 2, RIGHT gives 0.
            _PosA.y++;
            if (_PosA.y > 2)
            {
                _PosA.y = 0;
            }

            SetBiPos();
        }

        private void CalPosYSub()
        {
            _PosA.y--;
            if (_PosA.y < 0)
            {
                _PosA.y = 2; // 上限隔挡索引
            }

            SetBiPos();
        }

        private void CalPosXAdd()
        {
            // x wraps within 0 to 4, one value per row array.
            _PosA.x++;
            if (_PosA.x > 4)
            {
                _PosA.x = 0;
            }

            SetBiPos();
        }

        private void CalPosXSub()
        {
            _PosA.x--;
            if (_PosA.x < 0)
            {
                _PosA.x = 4; // 上限隔挡索引
            }

            SetBiPos();
        }

        /// <summary>
        /// Moves am to the localPosition of row x, entry y, or to Vector3.zero when _Dians is empty
        /// or lacks the key. am is hidden at [0,0] and shown everywhere else. y is not checked
        /// against the row length here, so each row array needs at least three entries.
        /// </summary>
        private void SetBiPos()
        {
            var tt = _PosA.x;
            var ii = _PosA.y;
            SetLocalPos(am, _Dians.IsNullOrEmpty() ? Vector3.zero : _Dians.ContainsKey(tt)? _Dians[tt][ii].localPosition : Vector3.zero);
            SetObjActive(am, tt != 0 || ii != 0);
        }

        #endregion

        #region 字段

        int _Index = 2;
        /// <summary>
        /// A single mutable instance: the CalPos methods change it in place and SetBiPos reads it.
        /// </summary>
        RecordPos _PosA = new RecordPos(0, 0); // 当前对象A位于对象2 [0,0]
        Dictionary<int, Transform[]> _Dians = new Dictionary<int, Transform[]>(5); // 正面圆柱的坐标阵

        /// <summary>
        /// Mutable cell holder; SetPos overwrites both coordinates in place.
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

        #endregion
    }
}
