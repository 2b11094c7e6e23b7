/*
 * Runs a lesson scene with an introduction on anim1, a five-step concept walk through anim2 to
 * anim6, and an App mode over a 3-by-9 grid of a_row_col clips. The shadow plane is hidden only
 * while App mode is active. Each mode entry calls InitCharacter first, which kills character
 * tweens, hides all objects, shows ShadowPlane again and closes the operate, tip and plane-tip
 * panels. In App mode each toggle press changes one index with wraparound, replays the clip for
 * the new cell and opens PlaneTipPanel with a choice that depends on the row alone.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;

namespace DRASALOR.App
{
    public class KonwPlaneIIController : MathCharacterBase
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
        /// Row 0..2 and column 0..8 of the App clip grid; ClickApp resets both to 0.
        /// </summary>
        private int _Index1;
        private int _Index2;

        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce: ClickIntroduce(); break;
                case BtnState.Concept:
                    switch (progress)
                    {
                        // At progress p the left button returns to anim(p+2), naming the later
                        // object first.
                        case 0: CommonProgress(anim3, anim2); break;
                        case 1: CommonProgress(anim4, anim3); break;
                        case 2: CommonProgress(anim5, anim4); break;
                        case 3: CommonProgress(anim6, anim5); break;
                        // This is the last step and no later object exists, so the scene is reset
                        // and anim6 is shown directly.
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
            m_Character.DOKill();
            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(app, false);
            // ShadowPlane is restored here for every mode; only ClickApp hides it again.
            SetObjActive(ShadowPlane);
            CloseUIViews(UIPanelName.OperatePanel, UIPanelName.TipPanel, UIPanelName.PlaneTipPanel);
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
            // Hidden after InitCharacter turned it on, so App mode runs without the shadow plane.
            SetObjActive(ShadowPlane, false);
            _Index1 = 0;
            _Index2 = 0;
            toggle.Init(false);
            // Clip a_0_0 matches the indices that were just reset.
            ResetAnim("a_0_0");
            // OperatePanel opens only if DOShowCharacter returns a tween, and only once that tween
            // completes.
            DOShowCharacter(1, 0.5f)?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
        }

        protected override void OnStart()
        {
            // Unlike the other controllers, nothing is hidden here at start; visibility is set by
            // InitCharacter when a mode is entered.
            if (app) m_Animation = app.GetComponent<Animation>();
            if (toggle)
            {
                // As wired, the down event calls Up and the up event calls Down.
                toggle.onDownHandler.AddListener(Up);
                toggle.onUpHandler.AddListener(Down);
                toggle.onLeftHandler.AddListener(Left);
                toggle.onRightHandler.AddListener(Right);
            }
        }

        private void Up()
        {
            _Index1++;
            if (_Index1 > 2) _Index1 = 0;
            ResetAnim(string.Concat("a_", _Index1, "_", _Index2));
            // Row 1 opens plane tip 1, and rows 0 and 2 open tip 0; the column never changes the
            // tip. The panel is opened on every press, with no check for a tip that is already
            // shown.
            OpenUIView(UIPanelName.PlaneTipPanel, _Index1 == 1 ? 1 : 0);
        }

        private void Down()
        {
            _Index1--;
            if (_Index1 < 0) _Index1 = 2;
            ResetAnim(string.Concat("a_", _Index1, "_", _Index2));
            OpenUIView(UIPanelName.PlaneTipPanel, _Index1 == 1 ? 1 : 0);
        }

        private void Left()
        {
            _Index2--;
            // Wraps from 0 to 8; for example, pressing left at row 2, column 0 gives a_2_8.
            if (_Index2 < 0) _Index2 = 8;
            ResetAnim(string.Concat("a_", _Index1, "_", _Index2));
            OpenUIView(UIPanelName.PlaneTipPanel, _Index1 == 1 ? 1 : 0);
        }

        private void Right()
        {
            _Index2++;
            if (_Index2 > 8) _Index2 = 0;
            ResetAnim(string.Concat("a_", _Index1, "_", _Index2));
            OpenUIView(UIPanelName.PlaneTipPanel, _Index1 == 1 ? 1 : 0);
        }
    }
}
