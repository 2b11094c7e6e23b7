/*
 * Runs a lesson on finding two homes on a map grid. It has an introduction, concept stages in
 * which shapan is shown and rotated by stage, and an app exercise in which two markers, m and q,
 * are moved over a 9 × 9 grid. mT and qT set _IsM, which decides which marker and RecordPos the
 * arrow events from t move. Each arrow handler hands that pair to a CalPos method, which wraps the
 * index and calls SetJiaPos. Confirm checks the active marker against its target from CalRandom
 * and shows a plaque and a coordinate tip. Once both plaques are shown, S starts the next of three
 * scenarios after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    public class XYGeographicPositionController : MathCharacterBase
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

        /// <summary>
        /// Rotated 135 degrees about y for the introduction and the anim2 to anim4 range, and set
        /// to zero rotation for anim5 and anim6.
        /// </summary>
        public Transform shapan;

        /// <summary>
        /// mT and qT select which marker the arrows move, and t supplies the arrow and confirm
        /// events.
        /// </summary>
        [Foldout("App", true)] public TToggle mT;
        public TToggle qT;
        public ALMEDEXToggle t;
        public Transform m;
        public Transform q;

        /// <summary>
        /// Plaques shown when the matching marker is confirmed on its target. Both being active
        /// ends the round.
        /// </summary>
        public GameObject mPai;
        public GameObject qPai;
        /// <summary>
        /// One prompt object per scenario. CalRandom cycles through txts[0] to txts[2] and reads
        /// each name, so at least three entries are needed.
        /// </summary>
        public GameObject[] txts;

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
        /// True while the arrows move m with _MPos, false while they move q with _QPos.
        /// </summary>
        private bool _IsM = true;

        /// <summary>
        /// Set to -1 before the first round so that CalRandom's pre-increment selects txts[0].
        /// </summary>
        private int _Index = -1;

        /// <summary>
        /// Targets for the two markers, set by CalRandom from the scenario name, in the same row
        /// and column form as _MPos.
        /// </summary>
        private readonly RecordPos _ZMPos = new RecordPos(0, 0);
        private readonly RecordPos _ZQPos = new RecordPos(0, 0);

        /// <summary>
        /// Marker positions: x is the _Dians row and y the column. They start at the centre (4, 4),
        /// which prints as (0, 0).
        /// </summary>
        private readonly RecordPos _MPos = new RecordPos(4, 4);
        private readonly RecordPos _QPos = new RecordPos(4, 4);
        private readonly Dictionary<int, Transform[]> _Dians = new Dictionary<int, Transform[]>(9);

        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    // At progress n this passes anim(n+3) and then anim(n+2). Stepping back to
                    // anim2 shows shapan at 135 degrees, anim3 and anim4 hide it, and anim5 shows
                    // it at zero rotation.
                    switch (progress)
                    {
                        case 0:
                            SetLocalRotate(shapan, new Vector3(0, 135f, 0));
                            SetObjActive(shapan, true);
                            CommonProgress(anim3, anim2);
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
                            SetObjActive(shapan, true);
                            SetLocalRotate(shapan, Vector3.zero);
                            CommonProgress(anim6, anim5);
                            break;
                        case 4:
                            // InitCharacter leaves shapan alone, but shapan is shown and zeroed
                            // again here so that anim6 always appears with it.
                            InitCharacter();
                            SetObjActive(shapan, true);
                            SetObjActive(anim6, true);
                            SetLocalRotate(shapan, Vector3.zero);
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
                    // At progress n this passes anim(n+1) and then anim(n+2). shapan is set before
                    // the pair, so each stage opens with the right shapan state.
                    switch (progress)
                    {
                        case 0:
                            SetObjActive(shapan, true);
                            SetLocalRotate(shapan, new Vector3(0, 135f, 0));
                            CommonProgress(anim1, anim2);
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
                            SetObjActive(shapan, true);
                            SetLocalRotate(shapan, Vector3.zero);
                            CommonProgress(anim4, anim5);
                            break;
                        case 4:
                            SetObjActive(shapan, true);
                            SetLocalRotate(shapan, Vector3.zero);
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
        /// Leaves shapan and txts untouched, so the callers set them.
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
            CloseUIViews(UIPanelName.OperatePanel, UIPanelName.TipPanel);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim1, true);
            SetObjActive(shapan, true);
            SetLocalRotate(shapan, new Vector3(0, 135f, 0));
            DOShowCharacter(1f, 0.5f);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2, true);
            SetObjActive(shapan, true);
            SetLocalRotate(shapan, new Vector3(0, 135f, 0));
            DOShowCharacter(1f, 0.5f);
        }

        /// <summary>
        /// Resetting _Index makes App start the scenario cycle at txts[0] each time the app opens.
        /// The operate panel opens only if a tween comes back, and only once it completes.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(app, true);
            SetObjActive(shapan, false);
            _Index = -1;
            App();
            var t = DOShowCharacter(1f, 0.5f);
            t?.OnComplete(() => { OpenUIView(UIPanelName.OperatePanel); });
        }

        /// <summary>
        /// Must run only once, because _Dians.Add throws on a repeated key. The mT listener selects
        /// m and scales m to 2 and q to 1.5, and the qT listener does the reverse.
        /// </summary>
        protected override void OnStart()
        {
            if (app)
            {
                m_Animation = app.GetComponent<Animation>();
            }

            mT.onBtnClick.AddListener(() =>
            {
                _IsM = true;
                SetScale(m, Vector3.one * 2);
                SetScale(q, Vector3.one * 1.5f);
            });
            qT.onBtnClick.AddListener(() =>
            {
                _IsM = false;
                SetScale(m, Vector3.one * 1.5f);
                SetScale(q, Vector3.one * 2);
            });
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
            SetObjActive(shapan, true);
            SetLocalRotate(shapan, new Vector3(0, 135f, 0));
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(app, false);
            SetObjsActive(txts, false);
            SetObjActive(ShadowPlane, false);
        }

        /// <summary>
        /// Only the marker chosen by _IsM is checked, and only against its own target.
        /// </summary>
        private void Confirm()
        {
            if (_IsM)
            {
                if (_ZMPos.x == _MPos.x && _ZMPos.y == _MPos.y)
                {
                    SetScale(m, Vector3.one * 2);
                    SetScale(q, Vector3.one * 2);
                    SetObjActive(mPai, true);
                    // Prints the column and the row as coordinates scaled by 500. For example, the
                    // target (1, 2) prints (-1000, 1500).
                    OpenUIView(UIPanelName.TipPanel, $"小敏家的位置坐标为({(_ZMPos.y - 4) * 500}, {(4 - _ZMPos.x) * 500})");
                    // True once both homes have been found, in either order. The round then ends
                    // and S starts the next scenario.
                    if (qPai.activeSelf && mPai.activeSelf)
                    {
                        CloseUIView(UIPanelName.OperatePanel);
                        StartCoroutine("S");
                        return;
                    }

                    // Hands the arrows to q, calls SetDisable on both toggles and colours qT
                    // green.
                    _IsM = false;
                    mT.SetDisable();
                    qT.SetDisable();
                    qT.SetColor(Color.green);
                    return;
                }

                OpenUIView(UIPanelName.TipPanel, "这里不是小敏家");
            }
            else
            {
                if (_ZQPos.x == _QPos.x && _ZQPos.y == _QPos.y)
                {
                    SetScale(m, Vector3.one * 2);
                    SetScale(q, Vector3.one * 2);
                    SetObjActive(qPai, true);
                    OpenUIView(UIPanelName.TipPanel, $"小强家的位置坐标为({(_ZQPos.y - 4) * 500}, {(4 - _ZQPos.x) * 500})");
                    if (qPai.activeSelf && mPai.activeSelf)
                    {
                        CloseUIView(UIPanelName.OperatePanel);
                        StartCoroutine("S");
                        return;
                    }

                    // Hands the arrows to m, calls SetDisable on both toggles and colours mT
                    // yellow.
                    _IsM = true;
                    mT.SetDisable();
                    qT.SetDisable();
                    mT.SetColor(Color.yellow);
                    return;
                }

                OpenUIView(UIPanelName.TipPanel, "这里不是小强家");
            }
        }

        /// <summary>
        /// Each arrow moves only the active marker. Left and right change the column (y), and up
        /// and down change the row (x), with up lowering the row index.
        /// </summary>
        private void RIGHT()
        {
            if (_IsM)
            {
                CalPosYAdd(m, _MPos);
            }
            else
            {
                CalPosYAdd(q, _QPos);
            }
        }

        private void LEFT()
        {
            if (_IsM)
            {
                CalPosYSub(m, _MPos);
            }
            else
            {
                CalPosYSub(q, _QPos);
            }
        }

        private void UP()
        {
            if (_IsM)
            {
                CalPosXSub(m, _MPos);
            }
            else
            {
                CalPosXSub(q, _QPos);
            }
        }

        private void DOWN()
        {
            if (_IsM)
            {
                CalPosXAdd(m, _MPos);
            }
            else
            {
                CalPosXAdd(q, _QPos);
            }
        }

        /// <summary>
        /// y加
        /// </summary>
        private void CalPosYAdd(Transform t, RecordPos pos)
        {
            // pos is the caller's RecordPos, changed in place, so _MPos or _QPos itself moves. It
            // wraps 8 to 0.
            pos.y += 1;
            if (pos.y > 8)
            {
                pos.y = 0;
            }

            SetJiaPos(t, pos);
        }

        /// <summary>
        /// y减
        /// </summary>
        private void CalPosYSub(Transform t, RecordPos pos)
        {
            // Wraps below 0 to 8; for example, left at column 0 moves to column 8.
            pos.y -= 1;
            if (pos.y < 0)
            {
                pos.y = 8;
            }

            SetJiaPos(t, pos);
        }

        /// <summary>
        /// x加
        /// </summary>
        private void CalPosXAdd(Transform t, RecordPos pos)
        {
            // Wraps 8 to 0, from the bottom row to the top row.
            pos.x += 1;
            if (pos.x > 8)
            {
                pos.x = 0;
            }

            SetJiaPos(t, pos);
        }

        /// <summary>
        /// x减
        /// </summary>
        private void CalPosXSub(Transform t, RecordPos pos)
        {
            // Wraps below 0 to 8, from the top row to the bottom row.
            pos.x -= 1;
            if (pos.x < 0)
            {
                pos.x = 8;
            }

            SetJiaPos(t, pos);
        }

        private IEnumerator S()
        {
            // Keeps the final tip up for 8 seconds, then App moves to the next scenario and
            // reopens the operate panel. StopAllCoroutines in InitCharacter cancels this delay.
            yield return new WaitForSeconds(8f);
            App();
            OpenUIView(UIPanelName.OperatePanel);
        }

        private void SetJiaPos(Transform t, RecordPos pos)
        {
            // Falls back to Vector3.zero when _Dians has no row for pos.x. For example, (1, 2)
            // reads Row2[2].
            SetLocalPos(t,
                _Dians.IsNullOrEmpty() == false && _Dians.ContainsKey(pos.x)
                    ? _Dians[pos.x][pos.y].localPosition
                    : Vector3.zero);
        }

        /// <summary>
        /// Resets a round: it hides both plaques, enlarges m, resets the toggles, selects m and
        /// puts both markers at the centre. CalRandom runs last to pick the next scenario's
        /// targets.
        /// </summary>
        private void App()
        {
            SetObjActive(mPai, false);
            SetObjActive(qPai, false);
            SetScale(m, Vector3.one * 2);
            SetScale(q, Vector3.one * 1.5f);
            if (t)
            {
                t.Init(false);
            }

            if (mT)
            {
                mT.Init(true);
            }

            if (qT)
            {
                qT.Init(false);
            }

            _IsM = true;
            _MPos.SetPos(4, 4);
            _QPos.SetPos(4, 4);
            SetJiaPos(m, _MPos);
            SetJiaPos(q, _QPos);
            CalRandom();
        }

        private void CalRandom()
        {
            // The pre-increment then modulo cycles the index, 0, 1, 2, 0, …, after ClickApp sets
            // it to -1. All prompts are hidden before the chosen one is shown.
            var o = txts[++_Index % 3];
            SetObjsActive(txts, false);
            SetObjActive(o, true);
            // A name other than "1", "2" or "3" leaves the previous targets in place.
            switch (o.name)
            {
                case "1":
                    // In scenario 1, M's target (1, 2) prints (-1000, 1500) and Q's target (7, 7)
                    // prints (1500, -1500).
                    _ZMPos.SetPos(1, 2);
                    _ZQPos.SetPos(7, 7);
                    break;
                case "2":
                    _ZMPos.SetPos(2, 2);
                    _ZQPos.SetPos(6, 6);
                    break;
                case "3":
                    _ZMPos.SetPos(2, 5);
                    _ZQPos.SetPos(5, 6);
                    break;
            }
        }

        /// <summary>
        /// Same selection and scale pair as the mT listener in OnStart.
        /// </summary>
        private void evx()
        {
            _IsM = true;
            SetScale(m, Vector3.one * 2);
            SetScale(q, Vector3.one * 1.5f);
        }

        /// <summary>
        /// Same selection and scale pair as the qT listener in OnStart.
        /// </summary>
        private void evy()
        {
            _IsM = false;
            SetScale(m, Vector3.one * 1.5f);
            SetScale(q, Vector3.one * 2);
        }

        /// <summary>
        /// Reference type, so the CalPos methods and SetJiaPos act on the caller's own object.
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
