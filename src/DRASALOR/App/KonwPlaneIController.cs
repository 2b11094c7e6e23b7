/*
 * Drives a lesson scene with three modes: an introduction on anim1, a concept walk through anim2
 * to anim6 with the left and right buttons, and an App mode where a four-way MIIToggle moves over
 * a 3-by-9 grid of clips named a_row_col. Each mode entry first calls InitCharacter, so only the
 * object that mode turns on stays visible. In App mode, Up, Down, Left and Right change _Index1 or
 * _Index2 with wraparound. Check then replays the clip for the new cell and picks a tip through
 * OpenUI, which uses _I so a tip that is already showing is not opened again.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;

namespace DRASALOR.App
{
    public class KonwPlaneIController : MathCharacterBase
    {
        [Foldout("对象", true)]
        public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject anim6;
        public GameObject app;
        [Foldout("App", true)]
        public MIIToggle toggle;

        /// <summary>
        /// Row of the App grid, kept in 0..2 by Up and Down.
        /// </summary>
        private int _Index1;
        /// <summary>
        /// Column of the App grid, kept in 0..8 by Left and Right.
        /// </summary>
        private int _Index2;
        /// <summary>
        /// Tip index last sent to TipPanel. A value of -1 means none has been sent, so the first
        /// Check after ClickApp always opens a tip.
        /// </summary>
        private int _I = -1;

        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce: ClickIntroduce(); break;
                case BtnState.Concept:
                    switch (progress)
                    {
                        // Stepping back: at progress p the left button leads to anim(p+2), and
                        // each pair names the later object first, the reverse of the right-button
                        // pairs.
                        case 0: CommonProgress(anim3, anim2); break;
                        case 1: CommonProgress(anim4, anim3); break;
                        case 2: CommonProgress(anim5, anim4); break;
                        case 3: CommonProgress(anim6, anim5); break;
                        // There is no anim7 to step back from, so the scene is reset and anim6 is
                        // shown directly.
                        case 4:
                            InitCharacter();
                            SetObjActive(anim6);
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
                        case 0: CommonProgress(anim1, anim2); break;
                        case 1: CommonProgress(anim2, anim3); break;
                        case 2: CommonProgress(anim3, anim4); break;
                        case 3: CommonProgress(anim4, anim5); break;
                        case 4: CommonProgress(anim5, anim6); break;
                    }
                    break;
                case BtnState.App: ClickApp(); break;
            }
        }

        public override void InitCharacter()
        {
            // Kills tweens on the character before the objects are hidden, so a show tween started
            // by a previous mode stops here.
            m_Character.DOKill();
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
            SetObjActive(anim1);
            DOShowCharacter(1, 0.5f);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2);
            DOShowCharacter(1, 0.5f);
        }

        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(app);
            // Resets to cell 0,0 so the indices match the a_0_0 clip reset below. Setting _I to -1
            // forces the next tip to open.
            _Index1 = 0;
            _Index2 = 0;
            _I = -1;
            toggle.Init(false);
            ResetAnim("a_0_0");
            // Because of ?., OperatePanel opens only when DOShowCharacter returns a tween, and
            // only after that tween completes.
            DOShowCharacter(1, 0.5f)?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
        }

        protected override void OnStart()
        {
            // Only app's Animation is stored; anim1 to anim6 are only shown and hidden by this
            // class.
            if (app) m_Animation = app.GetComponent<Animation>();
            if (toggle)
            {
                // The toggle's down event is wired to Up, which adds 1 to the row, and its up
                // event to Down, which subtracts 1.
                toggle.onDownHandler.AddListener(Up);
                toggle.onUpHandler.AddListener(Down);
                toggle.onLeftHandler.AddListener(Left);
                toggle.onRightHandler.AddListener(Right);
            }

            // anim1 keeps its initial state, while every other object starts hidden.
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(app, false);
        }

        private void Up()
        {
            _Index1++;
            // Wraps from 2 to 0, so the three rows cycle.
            if (_Index1 > 2) _Index1 = 0;
            Check();
        }

        private void Down()
        {
            _Index1--;
            if (_Index1 < 0) _Index1 = 2;
            Check();
        }

        private void Left()
        {
            _Index2--;
            // Wraps from 0 to 8 going left; Right wraps from 8 to 0.
            if (_Index2 < 0) _Index2 = 8;
            Check();
        }

        private void Right()
        {
            _Index2++;
            if (_Index2 > 8) _Index2 = 0;
            Check();
        }

        private void Check()
        {
            // Builds the clip name from the indices; for example, row 1, column 4 gives a_1_4.
            ResetAnim(string.Concat("a_", _Index1, "_", _Index2));

            // A cell is special when _Index2 % 3 equals _Index1 (row 0: 0,3,6; row 1: 1,4,7; row
            // 2: 2,5,8). Special cells give tip 3 on rows 0 and 2 and tip 0 on row 1. Other cells
            // give tip 1 on rows 0 and 2 and tip 2 on row 1. For example, row 1, column 4 gives
            // tip 0, and row 2, column 4 gives tip 1.
            if (_Index1 == 0)
            {
                if (_Index2 == 0 || _Index2 == 3 || _Index2 == 6) OpenUI(3);
                else OpenUI(1);
            }
            else if (_Index1 == 1)
            {
                if (_Index2 == 1 || _Index2 == 4 || _Index2 == 7) OpenUI(0);
                else OpenUI(2);
            }
            else
            {
                if (_Index2 == 2 || _Index2 == 5 || _Index2 == 8) OpenUI(3);
                else OpenUI(1);
            }
        }

        private void OpenUI(int i)
        {
            // A tip index different from the last one is always opened and then remembered.
            if (_I != i)
            {
                _I = i;
                OpenUIView(UIPanelName.TipPanel, i);
            }
            else
            {
                // For the same tip as last time, the panel is reopened only when HasItBeenOpened
                // reports TipPanel as not open, so moving between cells that share a tip does not
                // reopen it.
                if (!HasItBeenOpened(UIPanelName.TipPanel))
                {
                    OpenUIView(UIPanelName.TipPanel, i);
                }
            }
        }
    }
}
