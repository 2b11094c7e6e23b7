/*
 * Drives a lesson whose concept steps are separate objects, anim1 to anim6, switched by
 * CommonProgress, followed by a grid app. In the app a marker, bi, moves over a 6-by-6 grid of
 * Transforms held in _Dians, and _BiPos tracks its cell through the up, down, left and right
 * handlers of t. Confirm sorts the cell into one of three outcomes. Two of them open a tip, hide
 * the controls and play a clip named after the cell; S then restores the controls and the idle
 * pose 6 seconds later. The third outcome only shows a tip.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;

namespace DRASALOR.App
{
    public class VrticalBisectorPController : MathCharacterBase
    {
        [Foldout("对象")] public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject anim6;
        public GameObject app;
        [Foldout("App")] public MIIToggle t;
        /// <summary>
        /// Marker that is moved to the selected grid cell.
        /// </summary>
        public Transform bi;
        
        public Transform[] Row1;
        public Transform[] Row2;
        public Transform[] Row3;
        public Transform[] Row4;
        public Transform[] Row5;
        public Transform[] Row6;

        /// <summary>
        /// Marker cell: x is the row and y the column, each from 0 to 5.
        /// </summary>
        private RecordPos _BiPos = new RecordPos(0, 0);

        private Dictionary<int, Transform[]> _Dians = new Dictionary<int, Transform[]>(6);

        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    // Going back at progress p passes anim(p + 3) then anim(p + 2); for example,
                    // progress 1 passes anim4 and anim3.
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
                        // Progress 4 clears the scene and shows anim6 on its own.
                        case 4:
                            InitCharacter();
                            SetObjActive(anim6, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        default: break;
                    }

                    break;
            }
        }

        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    // Going forward at progress p passes anim(p + 1) then anim(p + 2).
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
                        default: break;
                    }

                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }
        
        public override void InitCharacter()
        {
            // Stops a pending S so it cannot reopen the controls in another section.
            StopAllCoroutines();
            this.DOKill(this.m_Character, false);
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
            DOShowCharacter(1, 0.5f, false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2, true);
            DOShowCharacter(1, 0.5f, false);
        }

        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(app, true);
            // Clears clips left from the last confirm before returning to the idle pose.
            StopAllAnim();
            ResetAnim("idle");
            _BiPos.SetPos(0, 0);
            SetBiPos();
            // The controls appear only after the show tween completes.
            DOShowCharacter(1, 0.5f, false).OnComplete(() => { OpenUIView(UIPanelName.OperatePanel); });
        }
        
        protected override void OnStart()
        {
            // Caches app's Animation component in m_Animation.
            if (app) m_Animation = app.GetComponent<Animation>();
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
            // Hides every section object except anim1 at start.
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(app, false);
        }

        private void Confirm()
        {
            // Cells (0,1), (1,2), (2,3), (3,4) and (4,5), where y is x + 1, open tip page 0.
            if (_BiPos.x == 0 && _BiPos.y == 1 || _BiPos.x == 1 && _BiPos.y == 2 || _BiPos.x == 2 && _BiPos.y == 3 ||
                _BiPos.x == 3 && _BiPos.y == 4 || _BiPos.x == 4 && _BiPos.y == 5)
            {
                OpenUIView(UIPanelName.TipPanel, 0);
                CloseUIView(UIPanelName.OperatePanel);
                // The empty string forces string concatenation, so cell (1, 2) plays clip "12"
                // rather than "3".
                ResetAnim(_BiPos.x + "" + _BiPos.y);
                StartCoroutine(nameof(S));
            }
            else
            {
                // These cells only open tip page 2 and leave the controls open for another try.
                if (_BiPos.x == 0 && _BiPos.y == 4 || _BiPos.x == 1 && _BiPos.y == 3 || _BiPos.x == 2 && _BiPos.y == 3 ||
                    _BiPos.x == 3 && _BiPos.y == 2 || _BiPos.x == 4 && _BiPos.y == 0)
                {
                    OpenUIView(UIPanelName.TipPanel, 2);
                }
                else
                {
                    // Every other cell opens tip page 1 and plays its own clip the same way.
                    OpenUIView(UIPanelName.TipPanel, 1);
                    CloseUIView(UIPanelName.OperatePanel);
                    ResetAnim(_BiPos.x + "" + _BiPos.y);
                    StartCoroutine(nameof(S));
                }
            }
        }

        /// <summary>
        /// After 6 seconds of clip, reopens the controls and returns to the idle pose.
        /// </summary>
        private IEnumerator S()
        {
            yield return new WaitForSeconds(6);
            OpenUIView(UIPanelName.OperatePanel);
            StopAllAnim();
            ResetAnim("idle");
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
            ++_BiPos.y;
            // Columns wrap past 5 to 0 and below 0 to 5; rows wrap the same way.
            if (_BiPos.y > 5) _BiPos.y = 0;
            SetBiPos();
        }

        private void CalPosYSub()
        {
            --_BiPos.y;
            if (_BiPos.y < 0) _BiPos.y = 5;
            SetBiPos();
        }

        private void CalPosXAdd()
        {
            ++_BiPos.x;
            if (_BiPos.x > 5) _BiPos.x = 0;
            SetBiPos();
        }

        private void CalPosXSub()
        {
            --_BiPos.x;
            if (_BiPos.x < 0) _BiPos.x = 5;
            SetBiPos();
        }

        /// <summary>
        /// Places the marker at the local position of cell (x, y), or at the origin when the
        /// dictionary is empty or lacks the row; this marker is never rotated.
        /// </summary>
        private void SetBiPos()
        {
            SetLocalPos(bi,
                !_Dians.IsNullOrEmpty() && _Dians.ContainsKey(_BiPos.x) ? _Dians[_BiPos.x][_BiPos.y].localPosition : Vector3.zero);
        }
        
        /// <summary>
        /// Mutable cell holder, changed in place by the move handlers.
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

            public void SetPos(int x,int y)
            {
                this.x = x;
                this.y = y;
            }
        }
    }
}
