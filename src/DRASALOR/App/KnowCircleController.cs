/*
 * Runs a lesson with introduce, concept and app stages. Each Click method first calls
 * InitCharacter, which stops coroutines, kills tweens, hides the anim and app roots and closes the
 * operate and tip panels. The concept stage steps through clips anim2 and up, and each clip is
 * paired with an entry of speed. In the app stage, marker yuangiu moves over the rows in _Dians
 * while _Index cycles the bAnim clips b0 to b5. Confirming at cell (5,5) with a nonzero _Index
 * plays the matching aAnim clip, and coroutine S later restarts the stage.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    public class KnowCircleController : MathCharacterBase
    {
        [Foldout("对象", true)]
        public GameObject anim;

        public GameObject app;

        [Foldout("App", true)]
        public Animation bAnim, aAnim;

        public MIIToggle mZJian;
        public MIToggle mBJian;

        public TToggle tZJian, tBJian;

        public Transform yuangiu;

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
        /// speed[0] goes with anim1 and speed[k+1] with anim(k+2), so seven entries reach anim7.
        /// </summary>
        public float[] speed = new float[7];

        /// <summary>
        /// Clip number kept in 0 to 5 by ADD and SUB; it names the b clip shown and, on confirm,
        /// the a clip played.
        /// </summary>
        private int                              _Index;
        /// <summary>
        /// True while _Pos.y is below 6 (marker at z 0) and false from 6 to 10 (marker at z 180);
        /// when false, mBJian's add and sub buttons swap roles.
        /// </summary>
        private bool                             _IsB = true;
        /// <summary>
        /// x is the row key into _Dians and y the index within that row; both wrap in 0 to 10, and
        /// ClickApp resets them to (4,0).
        /// </summary>
        private RecordPos                        _Pos = new RecordPos(4, 0);
        /// <summary>
        /// Row1 to Row11 are registered in OnStart under row keys 0 to 10; SetBiPos falls back to
        /// Vector3.zero for a missing key.
        /// </summary>
        private Dictionary<int, Transform[]>     _Dians = new Dictionary<int, Transform[]>(11);
        /// <summary>
        /// Back step. Concept progress p replays anim(p+2) at speed[p+1], so p = 0 gives anim2 with
        /// speed[1]. At p = 5, InitCharacter runs first and the anim root is shown again, since
        /// InitCharacter hides it.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    SwitchTagBack();
                    if (progress == 5)
                    {
                        InitCharacter();
                        SetObjActive(anim, true);
                    }

                    PlayAnim("anim" + (progress + 2), speed[progress + 1]);
                    DOShowCharacter(1f, 0.5f, true);
                    break;
            }
        }

        /// <summary>
        /// Progress 0 enters through ClickConcept, which resets the scene. Later steps p only play
        /// anim(p+2) at speed[p+1]; for example, p = 3 plays anim5 at speed[4].
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    SwitchTagSeq();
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
            // This also cancels coroutine S, so a pending restart of the app stage cannot fire
            // after leaving it.
            StopAllCoroutines();
            DOKill(m_Character, false);
            SetObjActive(anim, false);
            SetObjActive(app, false);
            SwitchTagSeq();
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
        /// Sets the app start state: marker at z 0 at row 4, index 0, _Index 0 with clip b0, tZJian
        /// on and the arrow pad shown. The tip and operate panels open through ert only after the
        /// show tween ends.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            yuangiu.DOKill(false);
            SetObjActive(app, true);
            SetObjActive(yuangiu, true);
            PlayAnim(aAnim, "idle");
            PlayAnim(bAnim, "b0");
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
                ert();
            });
        }

        private void ert()
        {
            OpenUIView(UIPanelName.TipPanel, 0);
            OpenUIView(UIPanelName.OperatePanel);
        }

        protected override void OpenAnim()
        {
            PlayAnim("anim1", speed[0]);
            base.OpenAnim();
        }

        protected override void OpenAnimEnd()
        {
            OpenUIView(UIPanelName.TagPanel);
        }

        protected override void OnStart()
        {
            if (app)
            {
                m_Animation = anim.GetComponent<Animation>();
            }

            mZJian.onUpHandler.AddListener(UP);
            mZJian.onDownHandler.AddListener(DOWN);
            mZJian.onLeftHandler.AddListener(LEFT);
            mZJian.onRightHandler.AddListener(RIGHT);
            mZJian.onConfirmHandler.AddListener(C);
            // With _IsB false the add button decrements and sub increments. For example, at y = 7
            // with _Index 0, pressing add gives _Index 5 and clip b5.
            mBJian.onAddHandler.AddListener(() =>
            {
                if (_IsB)
                {
                    ADD();
                }
                else
                {
                    SUB();
                }
            });
            mBJian.onSubHandler.AddListener(() =>
            {
                if (_IsB)
                {
                    SUB();
                }
                else
                {
                    ADD();
                }
            });
            mBJian.onConfirmHandler.AddListener(C);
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
            // Keys 0 to 10 cover every x that _Pos can reach; each row array needs at least 11
            // entries because y runs to 10.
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
        /// Started by name from C and cancelled by StopAllCoroutines in InitCharacter. It shows tip
        /// 4 after 4.5 s and resets the app stage 8 s later.
        /// </summary>
        IEnumerator S()
        {
            yield return new WaitForSeconds(4.5f);
            OpenUIView(UIPanelName.TipPanel, 4);
            yield return new WaitForSeconds(8);
            ClickApp();
        }

        /// <summary>
        /// Cell (5,5) with _Index 1 to 5 closes the operate panel, opens tip 3, plays a plus
        /// _Index, hides the marker and starts S. Cell (5,5) with _Index 0 opens tip 2, and any
        /// other cell opens tip 1.
        /// </summary>
        private void C()
        {
            if (_Pos.x == 5 && _Pos.y == 5)
            {
                if (_Index != 0)
                {
                    CloseUIView(UIPanelName.OperatePanel);
                    OpenUIView(UIPanelName.TipPanel, 3);
                    PlayAnim(aAnim, "a" + _Index);
                    SetObjActive(yuangiu, false);
                    StartCoroutine("S");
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
        /// Steps _Index down with wrap (0 becomes 5) and shows that b clip; ADD mirrors this,
        /// turning 5 into 0.
        /// </summary>
        private void SUB()
        {
            _Index--;
            if (_Index < 0)
            {
                _Index = 5;
            }

            PlayAnim(bAnim, "b" + _Index);
        }

        private void ADD()
        {
            _Index++;
            if (_Index > 5)
            {
                _Index = 0;
            }

            PlayAnim(bAnim, "b" + _Index);
        }

        /// <summary>
        /// Right and left step y; up and down step x, with up lowering x.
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
        /// Each CalPos method moves one step on one axis, wraps in 0 to 10 (y = 10 plus one gives
        /// 0) and then repositions the marker.
        /// </summary>
        private void CalPosYAdd()
        {
            _Pos.y++;
            if (_Pos.y > 10)
            {
                _Pos.y = 0;
            }

            SetBiPos();
        }

        private void CalPosYSub()
        {
            _Pos.y--;
            if (_Pos.y < 0)
            {
                _Pos.y = 10;
            }

            SetBiPos();
        }

        private void CalPosXAdd()
        {
            _Pos.x++;
            if (_Pos.x > 10)
            {
                _Pos.x = 0;
            }

            SetBiPos();
        }

        private void CalPosXSub()
        {
            _Pos.x--;
            if (_Pos.x < 0)
            {
                _Pos.x = 10;
            }

            SetBiPos();
        }

        /// <summary>
        /// Places the marker at the stored local position of row x, index y, or at the origin if
        /// _Dians lacks row x. For y below 6 it turns to z 0, otherwise to z 180, over 0.4 s; the
        /// angle check avoids restarting a rotation already reached.
        /// </summary>
        private void SetBiPos()
        {
            var x = _Pos.x;
            var y = _Pos.y;
            SetLocalPos(yuangiu, !_Dians.IsNullOrEmpty() && _Dians.ContainsKey(x) ? _Dians[x][y].localPosition : Vector3.zero);

            if (y < 6)
            {
                _IsB = true;
                if (yuangiu.localEulerAngles.z != 0)
                {
                    yuangiu.DOKill();
                    DOLocalRotate(yuangiu, Vector3.zero, 0.4f);
                }

                return;
            }

            _IsB = false;
            if (yuangiu.localEulerAngles.z != 180)
            {
                yuangiu.DOKill();
                DOLocalRotate(yuangiu, new Vector3(0, 0, 180), 0.4f);
            }
        }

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
