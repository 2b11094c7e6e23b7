/*
 * Runs a lesson with introduce, concept and app stages. Each Click method first calls
 * InitCharacter, which stops coroutines, kills tweens, hides the anim and app roots and closes the
 * operate and tip panels. In the app stage, arrow pad t moves marker P over a grid of transforms.
 * _PPos.x picks one of four rows in _Dians and _PPos.y picks an index within that row. Confirm
 * grades only the row: row 2 opens tip 0, higher rows tip 1 and lower rows tip 2.
 */
using System.Collections.Generic;
using DG.Tweening;

using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    public class PCPositionRelationController : MathCharacterBase
    {
        [Foldout("对象", true)]
        public GameObject anim;

        public GameObject app;

        [Foldout("App", true)]
        public MIIToggle t;

        public Transform P;
        public Transform[] Row2;
        public Transform[] Row3;
        public Transform[] Row4;
        public Transform[] Row5;

        /// <summary>
        /// speed[0] goes with anim1 and speed[p+1] with anim(p+2), so five entries cover anim1 to
        /// anim5.
        /// </summary>
        public float[] speed = new float[5];

        /// <summary>
        /// Row and index of P, reset to (2,0) each time the app stage is entered.
        /// </summary>
        private RecordPos                    _PPos = new RecordPos(2, 0);
        private Dictionary<int, Transform[]> _Dians = new Dictionary<int, Transform[]>(4);
        /// <summary>
        /// Concept progress p replays anim(p+2) at speed[p+1]. At p = 3, InitCharacter runs first
        /// and the anim root is shown again.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    if (progress == 3)
                    {
                        InitCharacter();
                        SetObjActive(anim, true);
                    }
                    PlayAnim("anim" + (progress + 2), speed[progress + 1]);
                    DOShowCharacter(1f, 0.5f, true);
                    break;
            }
        }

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
                        PlayAnim("anim" + (progress + 2), speed[progress + 1]);
                        DOShowCharacter(1f, 0.5f, true);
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
            DOKill(m_Character, false);
            SetObjActive(anim, false);
            SetObjActive(app, false);
            CloseUIViews(UIPanelName.OperatePanel, UIPanelName.TipPanel);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim, true);
            PlayAnim("anim1", speed[0]);
            DOShowCharacter(1f, 0.5f, false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim, true);
            PlayAnim("anim2", speed[1]);
            DOShowCharacter(1f, 0.5f, false);
        }

        /// <summary>
        /// Places P at row 2, index 0 before the show tween; the operate panel opens after the
        /// tween ends.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(app, true);
            _PPos.SetPos(2, 0);
            SetBiPos();
            DOShowCharacter(1f, 0.5f, false).OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
        }

        protected override void OpenAnim()
        {
            PlayAnim("anim1", speed[0]);
            base.OpenAnim();
        }

        protected override void OnStart()
        {
            if (anim)
            {
                m_Animation = anim.GetComponent<Animation>();
            }

            // Right and left step x (the row); up and down step y within the row.
            t.onUpHandler.AddListener(UP);
            t.onDownHandler.AddListener(DOWN);
            t.onLeftHandler.AddListener(LEFT);
            t.onRightHandler.AddListener(RIGHT);
            t.onConfirmHandler.AddListener(Confirm);
            // Keys 0 to 3 match the x range kept by CalPosXAdd and CalPosXSub; each row array
            // needs 16 entries because y runs to 15.
            _Dians.Add(0, Row2);
            _Dians.Add(1, Row3);
            _Dians.Add(2, Row4);
            _Dians.Add(3, Row5);
            SetObjActive(ShadowPlane, false);
        }

        /// <summary>
        /// y has no effect on the result: the start cell (2,0) and cell (2,9) both open tip 0, x =
        /// 3 opens tip 1, and x = 0 or 1 opens tip 2.
        /// </summary>
        private void Confirm()
        {
            if (_PPos.x == 2)
            {
                OpenUIView(UIPanelName.TipPanel, 0);
            }
            else if (_PPos.x > 2)
            {
                OpenUIView(UIPanelName.TipPanel, 1);
            }
            else
            {
                OpenUIView(UIPanelName.TipPanel, 2);
            }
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
        /// y wraps in 0 to 15; for example, 15 plus one gives 0.
        /// </summary>
        private void CalPosYAdd()
        {
            _PPos.y++;
            if (_PPos.y > 15)
            {
                _PPos.y = 0;
            }

            SetBiPos();
        }

        private void CalPosYSub()
        {
            _PPos.y--;
            if (_PPos.y < 0)
            {
                _PPos.y = 15;
            }

            SetBiPos();
        }

        /// <summary>
        /// x wraps in 0 to 3, so it always names a key of _Dians.
        /// </summary>
        private void CalPosXAdd()
        {
            _PPos.x++;
            if (_PPos.x > 3)
            {
                _PPos.x = 0;
            }

            SetBiPos();
        }

        private void CalPosXSub()
        {
            _PPos.x--;
            if (_PPos.x < 0)
            {
                _PPos.x = 3;
            }

            SetBiPos();
        }

        /// <summary>
        /// Copies the local position of the chosen grid transform to P, relying on the CalPos
        /// methods to keep x and y in range.
        /// </summary>
        private void SetBiPos()
        {
            SetLocalPos(P, _Dians[_PPos.x][_PPos.y].localPosition);
        }

        /// <summary>
        /// Mutable row and index pair that the CalPos methods step in place.
        /// </summary>
        private class RecordPos
        {
            public RecordPos(int x, int y)
            {
                this.x = x;
                this.y = y;
            }

            public int x;

            public int y;

            public void SetPos(int x, int y)
            {
                this.x = x;
                this.y = y;
            }
        }
    }
}
