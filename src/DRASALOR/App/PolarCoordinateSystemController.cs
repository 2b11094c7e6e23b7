/*
 * Runs a polar-coordinates lesson with three modes: an introduction stage, a concept walk-through
 * over anim2 to anim6, and an app exercise in which a marker is moved over a grid of points to
 * find a target. Each mode first calls InitCharacter, which stops coroutines and tweens, hides
 * every stage, resets the tag with -1 and closes the operate and tip panels. In the app, arrow
 * events from t step _BiPos through rows 0–5 and angle slots 0–15, and SetBiPos moves bi to the
 * matching point. Confirm compares _BiPos with the target that CalRandom picked and printed, and
 * on a match S picks the next target after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    public class PolarCoordinateSystemController : MathCharacterBase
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

        /// <summary>
        /// Root of the app exercise; OnStart takes its Animation component as m_Animation.
        /// </summary>
        public GameObject app;

        /// <summary>
        /// Shown for the introduction and the first concept stage, and hidden for the later stages
        /// and the app.
        /// </summary>
        public GameObject shapan;

        [Foldout("App", true)] public ALMEDEXToggle t;
        public TextMesh tx;
        public Transform bi;

        /// <summary>
        /// Grid points grouped by the first coordinate, with the angle slot as the index. Row1 to
        /// Row5 each need at least 16 entries. SetBiPos reads only Row0[0] from Row0.
        /// </summary>
        public Transform[] Row0;
        public Transform[] Row1;
        public Transform[] Row2;
        public Transform[] Row3;
        public Transform[] Row4;
        public Transform[] Row5;

        /// <summary>
        /// Marker position: x is the _Dians row (0–5), and y is the angle slot (0–15), which is
        /// also the key into _Records. The readonly field fixes only the reference, so x and y
        /// change in place.
        /// </summary>
        private readonly RecordPos _BiPos = new RecordPos(0, 0);
        private readonly Dictionary<int, Transform[]> _Dians = new Dictionary<int, Transform[]>(6);

        /// <summary>
        /// Angle label for each slot, with keys 0–15 to match the range y wraps over. CalRandom
        /// uses it to print the target's angle.
        /// </summary>
        private readonly Dictionary<int, string> _Records = new Dictionary<int, string>(16)
        {
            {0, "0"},
            {1, "π/6"},
            {2, "π/4"},
            {3, "π/3"},
            {4, "π/2"},
            {5, "2π/3"},
            {6, "3π/4"},
            {7, "5π/6"},
            {8, "π"},
            {9, "7π/6"},
            {10, "5π/4"},
            {11, "4π/3"},
            {12, "3π/2"},
            {13, "5π/3"},
            {14, "7π/4"},
            {15, "11π/6"}
        };

        /// <summary>
        /// Target picked by CalRandom, in the same row and slot form as _BiPos: _X is in 1–5 and _Y
        /// is in 0–15.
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
                    // Every concept step clears the tag with -1, and only progress 0 then sets it
                    // back to 0.
                    SwitchTagBack(-1);
                    // At progress n this passes anim(n+3) and then anim(n+2), the reverse of the
                    // pair the right button passes at the same progress. For example, progress 1
                    // passes anim4 and then anim3.
                    switch (progress)
                    {
                        case 0:
                            SetObjActive(shapan, true);
                            CommonProgress(anim3, anim2);
                            SwitchTagBack(0);
                            break;
                        case 1:
                            SetObjActive(shapan, false);
                            CommonProgress(anim4, anim3);
                            break;
                        case 2:
                            SetObjActive(shapan, false);
                            CommonProgress(anim5, anim4);
                            break;
                        case 3:
                            SetObjActive(shapan, false);
                            CommonProgress(anim6, anim5);
                            break;
                        // No CommonProgress here: it resets through InitCharacter and then shows
                        // anim6 alone, with DOShowCharacter's third argument set to true.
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
                    SwitchTagSeq(-1);
                    // At progress n this passes anim(n+1) and then anim(n+2). Progress 0 turns
                    // shapan on, 1–3 turn it off, and 4 leaves it as it was.
                    switch (progress)
                    {
                        case 0:
                            SetObjActive(shapan, true);
                            CommonProgress(anim1, anim2);
                            SwitchTagBack(0);
                            break;
                        case 1:
                            SetObjActive(shapan, false);
                            CommonProgress(anim2, anim3);
                            break;
                        case 2:
                            SetObjActive(shapan, false);
                            CommonProgress(anim3, anim4);
                            break;
                        case 3:
                            SetObjActive(shapan, false);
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

        /// <summary>
        /// InitCharacter does not touch shapan, so each caller sets shapan itself.
        /// StopAllCoroutines also cancels a pending S.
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
            SetObjActive(app, false);
            SwitchTagSeq(-1);
            CloseUIViews(UIPanelName.OperatePanel, UIPanelName.TipPanel);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim1, true);
            SetObjActive(shapan, true);
            DOShowCharacter(1f, 0.5f);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2, true);
            SetObjActive(shapan, true);
            SwitchTagBack(0);
            DOShowCharacter(1f, 0.5f);
        }

        /// <summary>
        /// The marker starts at (0, 0), and the target is chosen away from that spot. Up and down
        /// start disabled, matching what DE does for row 0. The operate panel opens only if
        /// DOShowCharacter returns a tween, and only once that tween completes.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(app, true);
            SetObjActive(shapan, false);
            _BiPos.SetPos(0, 0);
            SetBiPos();
            CalRandom(0, 0);
            t.DisableDownBtn();
            t.DisableUpBtn();
            var tween = DOShowCharacter(1f, 0.5f);
            tween?.OnComplete(() => { OpenUIView(UIPanelName.OperatePanel); });
        }

        protected override void OpenAnimEnd()
        {
            OpenUIView(UIPanelName.TagPanel);
        }

        /// <summary>
        /// Must run only once: it adds listeners and fills _Dians with Add, which throws on a
        /// repeated key. anim1 and shapan keep their scene state.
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
            _Dians.Add(0, Row0);
            _Dians.Add(1, Row1);
            _Dians.Add(2, Row2);
            _Dians.Add(3, Row3);
            _Dians.Add(4, Row4);
            _Dians.Add(5, Row5);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(app, false);
            SetObjActive(ShadowPlane, false);
        }

        private void Confirm()
        {
            // On a match it shows tip 0 and starts S by its name as a string, so renaming S breaks
            // the restart. On a miss it shows tip 1 and leaves the operate panel open.
            if (_X == _BiPos.x && _Y == _BiPos.y)
            {
                CloseUIView(UIPanelName.OperatePanel);
                OpenUIView(UIPanelName.TipPanel, 0);
                StartCoroutine("S");
                return;
            }

            OpenUIView(UIPanelName.TipPanel, 1);
        }

        private void RIGHT()
        {
            CalPosXAdd();
        }

        private void LEFT()
        {
            CalPosXSub();
        }

        private void UP()
        {
            CalPosYAdd();
        }

        private void DOWN()
        {
            CalPosYSub();
        }

        /// <summary>
        /// 加
        /// </summary>
        private void CalPosYAdd()
        {
            _BiPos.y += 1;
            // Wraps 15 to 0 and keeps y a valid _Records key and row index.
            if (_BiPos.y > 15)
            {
                _BiPos.y = 0;
            }

            DE();
            SetBiPos();
        }

        /// <summary>
        /// 减
        /// </summary>
        private void CalPosYSub()
        {
            _BiPos.y -= 1;
            // Wraps below 0 back to 15, e.g. down at slot 0 moves to slot 15.
            if (_BiPos.y < 0)
            {
                _BiPos.y = 15;
            }

            DE();
            SetBiPos();
        }

        /// <summary>
        /// 加
        /// </summary>
        private void CalPosXAdd()
        {
            _BiPos.x += 1;
            // Wraps 5 to 0. Row 0 is the single point Row0[0], so DE then disables up and down.
            if (_BiPos.x > 5)
            {
                _BiPos.x = 0;
            }

            DE();
            SetBiPos();
        }

        /// <summary>
        /// 减
        /// </summary>
        private void CalPosXSub()
        {
            _BiPos.x -= 1;
            if (_BiPos.x < 0)
            {
                _BiPos.x = 5;
            }

            DE();
            SetBiPos();
        }

        /// <summary>
        /// Up and down change only the angle slot, which has no effect in row 0 because SetBiPos
        /// reads Row0[0] there. So they are disabled at x 0 and enabled in any other row.
        /// </summary>
        private void DE()
        {
            if (_BiPos.x == 0)
            {
                t.DisableDownBtn();
                t.DisableUpBtn();
            }
            else
            {
                t.EnableDownBtn();
                t.EnableUpBtn();
            }
        }


        /// <summary>
        /// Keeps the success tip up for 8 seconds, then picks a target that differs from the spot
        /// just found and reopens the operate panel.
        /// </summary>
        private IEnumerator S()
        {
            yield return new WaitForSeconds(8f);
            CalRandom(_BiPos.x, _BiPos.y);
            OpenUIView(UIPanelName.OperatePanel);
        }

        private void SetBiPos()
        {
            // Falls back to Vector3.zero when _Dians is empty or has no row for x. In row 0, y is
            // ignored; for example, _BiPos (3, 4) reads Row3[4].
            SetLocalPos(bi,
                _Dians.IsNullOrEmpty() == false && _Dians.ContainsKey(_BiPos.x)
                    ? _BiPos.x == 0
                        ? _Dians[0][0].localPosition
                        : _Dians[_BiPos.x][_BiPos.y].localPosition
                    : Vector3.zero);
        }

        /// <summary>
        /// The int Random.Range excludes its upper bound, so _X is 1–5 and _Y is 0–15. The loop
        /// rerolls only when both values equal (cx, cy). For example, _X 3 and _Y 4 write 找出M(3,
        /// π/2).
        /// </summary>
        private void CalRandom(int cx, int cy)
        {
            do
            {
                _X = Random.Range(1, 6);
                _Y = Random.Range(0, 16);
            } while (_X == cx && _Y == cy);

            if (tx)
            {
                tx.text = $"找出M({_X}, {_Records[_Y]})";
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
