/*
 * Drives a lesson with an introduction, a four-step concept walkthrough and a grid-picking app. In
 * the app a marker, yuangiu, moves over an 11-row by 15-column grid of Transforms held in _Dians,
 * and _Pos tracks its cell. The up, down, left and right handlers of mZJian wrap the cell, and
 * SetBiPos moves and turns the marker. The confirm handler accepts only two cells, each tied to a
 * target and a clip on a, while _Type and _Check record which targets have been found. Timed
 * coroutines reopen panels after clips play, and a second distinct target restarts the app.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;

namespace DRASALOR.App
{
    public class VerticalBisectorMappingProblemController : MathCharacterBase
    {
        [Foldout("对象")] public GameObject anim;
        public GameObject app;
        [Foldout("App")] public Animation a;
        public MIIToggle mZJian;
        public Transform yuangiu;
        /// <summary>
        /// Rows of grid cells; OnStart keys Row1 to Row11 as 0 to 10 in _Dians.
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
        
        
        /// <summary>
        /// Marker cell: x is the row, 0 to 10, and y the column, 0 to 14; the app starts at (1, 7).
        /// </summary>
        private RecordPos _Pos = new RecordPos(1, 7);
        /// <summary>
        /// Targets already confirmed, so picking one a second time opens tip page 2.
        /// </summary>
        private List<Pos> _Check = new List<Pos>(2);
        private Dictionary<int, Transform[]> _Dians = new Dictionary<int, Transform[]>(11);
        /// <summary>
        /// False until the first target is confirmed; after that, the next distinct target ends the
        /// round.
        /// </summary>
        private bool _Type;

        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    // Each concept step names its own clip and speed; only progress 3 resets the
                    // scene first.
                    switch (progress)
                    {
                        case 0:
                            PlayAnim("anim2", 0.42f, PlayMode.StopSameLayer);
                            break;
                        case 1:
                            PlayAnim("anim3", 1.17f, PlayMode.StopSameLayer);
                            break;
                        case 2:
                            PlayAnim("anim4", 1.54f, PlayMode.StopSameLayer);
                            break;
                        case 3:
                            InitCharacter();
                            SetObjActive(anim, true);
                            PlayAnim("anim5", 0.8f, PlayMode.StopSameLayer);
                            DOShowCharacter(1, 0.5f, true);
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
                            PlayAnim("anim2", 0.42f, PlayMode.StopSameLayer);
                            break;
                        case 1:
                            PlayAnim("anim3", 1.17f, PlayMode.StopSameLayer);
                            break;
                        case 2:
                            PlayAnim("anim4", 1.54f, PlayMode.StopSameLayer);
                            break;
                        case 3:
                            PlayAnim("anim5", 0.8f, PlayMode.StopSameLayer);
                            break;
                    }

                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        public override void InitCharacter()
        {
            // Stops a pending S, SS or SSS so a late panel or ClickApp call cannot land in another
            // section.
            StopAllCoroutines();
            this.DOKill(this.m_Character, false);
            SetObjActive(anim, false);
            SetObjActive(app, false);
            CloseUIViews(UIPanelName.OperatePanel, UIPanelName.TipPanel);
        }
        
        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim, true);
            PlayAnim("anim1", 0.1f, PlayMode.StopSameLayer);
            DOShowCharacter(1, 0.5f, false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim, true);
            PlayAnim("anim2", 0.42f, PlayMode.StopSameLayer);
            DOShowCharacter(1, 0.5f, false);
        }

        protected override void ClickApp()
        {
            InitCharacter();
            // Kills any rotation tween on the marker before its rotation is zeroed below.
            yuangiu.DOKill();
            SetObjActive(app, true);
            SetObjActive(yuangiu, false);
            // Layers d at 1 and e at 2 restore the order that OnStart sets.
            SetAnimLayer(a, "d", 1);
            SetAnimLayer(a, "e", 2);
            PlayAnim(a, "idle");
            SetLocalRotate(yuangiu, Vector3.zero);
            _Type = false;
            _Check.Clear();
            // Puts the cell back at (1, 7). SetBiPos then moves the marker there, and since column
            // 7 is in the 7-to-14 half, it tweens the just-zeroed rotation to 180 degrees.
            _Pos.SetPos(1, 7);
            SetBiPos();
            DOShowCharacter(1, 0.5f, false);
            // Because it is started by name, the coroutine is stopped by the StopAllCoroutines in
            // InitCharacter.
            StartCoroutine(nameof(S));
        }
        
        /// <summary>
        /// After a 10-second intro wait, shows the marker and the controls with tip page 0.
        /// </summary>
        private IEnumerator S()
        {
            yield return new WaitForSeconds(10);
            SetObjActive(yuangiu, true);
            OpenUIView(UIPanelName.OperatePanel);
            OpenUIView(UIPanelName.TipPanel, 0);
        }

        /// <summary>
        /// Runs after the first target: hides the tip, waits 4 seconds for the clip, then brings
        /// back the marker and controls with tip page 3.
        /// </summary>
        private IEnumerator SS()
        {
            CloseUIView(UIPanelName.TipPanel);
            yield return new WaitForSeconds(4);
            SetObjActive(yuangiu, true);   
            OpenUIView(UIPanelName.OperatePanel);
            OpenUIView(UIPanelName.TipPanel, 3);
        }

        /// <summary>
        /// Runs after the second target: plays "app" after 4 seconds, shows tip page 4 after 8
        /// more, then restarts the app after another 8.
        /// </summary>
        private IEnumerator SSS()
        {
            CloseUIView(UIPanelName.TipPanel);
            yield return new WaitForSeconds(4);
            PlayAnim(a, "app");
            yield return new WaitForSeconds(8);
            OpenUIView(UIPanelName.TipPanel, 4);
            yield return new WaitForSeconds(8);
            ClickApp();
        }
        
        protected override void OpenAnim()
        {
            PlayAnim("anim1", 0.1f, PlayMode.StopSameLayer);
            base.OpenAnim();
        }

        protected override void OnStart()
        {
            if (app) m_Animation = anim.GetComponent<Animation>();
            // Clip layers are set here: d at 1, e at 2 and app at 3.
            SetAnimLayer(a, "d", 1);
            SetAnimLayer(a, "e", 2);
            SetAnimLayer(a, "app", 3);
            mZJian.onUpHandler.AddListener(UP);
            mZJian.onDownHandler.AddListener(DOWN);
            mZJian.onLeftHandler.AddListener(LEFT);
            mZJian.onRightHandler.AddListener(RIGHT);
            mZJian.onConfirmHandler.AddListener(C);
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
        
        private void C()
        {
            // Handles one accepted target. A repeat opens tip 2; otherwise it plays the target's
            // clip and starts SS for the first target or SSS for a second, different one.
            void Check(Pos p,bool isB)
            {
                if (_Check.Contains(p))
                {
                    OpenUIView(UIPanelName.TipPanel, 2);
                }
                else
                {
                    if (_Type)
                    {
                        C(isB);
                        StartCoroutine(nameof(SSS));
                    }
                    else
                    {
                        _Type = true;
                        _Check.Add(p);
                        C(isB);
                        StartCoroutine(nameof(SS));
                    }
                }
            }

            // Hides the controls and marker and plays clip "d" for target B or clip "e" for target
            // C; the played clip gets layer 2 and the other gets layer 1.
            void C(bool isB)
            {
                CloseUIView(UIPanelName.OperatePanel);
                if (isB)
                {
                    SetAnimLayer(a, "d", 2);
                    SetAnimLayer(a, "e", 1);
                    PlayAnim(a, "d");
                }
                else
                {
                    SetAnimLayer(a, "d", 1);
                    SetAnimLayer(a, "e", 2);
                    PlayAnim(a, "e");
                }

                SetObjActive(yuangiu, false);
            }
            
            // Only cells (5, 4) and (5, 10) are targets: (5, 4) is B with clip "d" and (5, 10) is
            // C with clip "e". Any other cell opens tip page 1.
            if (_Pos.x == 5 && _Pos.y == 4 || _Pos.x == 5 && _Pos.y == 10)
            {
                if (_Pos.y == 4)
                {
                    Check(Pos.B,true);
                    return;
                }

                Check(Pos.C,false);
                return;
            }

            OpenUIView(UIPanelName.TipPanel, 1);
        }

        private void RIGHT()
        {
            CalPosYAdd();
        }

        private void LEFT()
        {
            CalPosYSub();
        }

        /// <summary>
        /// Up lowers the row and Down raises it; Left and Right change the column.
        /// </summary>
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
            ++_Pos.y;
            // Columns wrap past 14 to 0 and below 0 to 14.
            if (_Pos.y > 14) _Pos.y = 0;
            SetBiPos();
        }

        private void CalPosYSub()
        {
            --_Pos.y;
            if (_Pos.y < 0) _Pos.y = 14;
            SetBiPos();
        }

        private void CalPosXAdd()
        {
            ++_Pos.x;
            // Rows wrap past 10 to 0 and below 0 to 10.
            if (_Pos.x > 10) _Pos.x = 0;
            SetBiPos();
        }

        private void CalPosXSub()
        {
            --_Pos.x;
            if (_Pos.x < 0) _Pos.x = 10;
            SetBiPos();
        }

        /// <summary>
        /// Moves the marker to the stored local position of cell (x, y), or to the origin when the
        /// dictionary is empty or lacks the row.
        /// </summary>
        private void SetBiPos()
        {
            var ax = _Pos.x;
            var ay = _Pos.y;
            SetLocalPos(yuangiu,
                !_Dians.IsNullOrEmpty() && _Dians.ContainsKey(ax) ? _Dians[ax][ay].localPosition : Vector3.zero);
            // Columns 0 to 6 face 0 degrees and columns 7 to 14 face 180 degrees about z. A tween
            // runs only when the angle differs, after killing any running one. Example: moving
            // from column 6 to 7 turns the marker to 180 over 0.4 seconds.
            if (ay < 7)
            {
                if (Math.Abs(yuangiu.localEulerAngles.z) > 0)
                {
                    yuangiu.DOKill();
                    DOLocalRotate(yuangiu, Vector3.zero, 0.4f);
                }
            }
            else
            {
                if (yuangiu.localEulerAngles.z != 180)
                {
                    yuangiu.DOKill();
                    DOLocalRotate(yuangiu, new Vector3(0, 0, 180), 0.4f);
                }
            }
        }
        
        private enum Pos : byte
        {
            None,
            B,
            C
        }

        /// <summary>
        /// Mutable cell holder, so the move handlers can change x and y in place.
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
    }
}
