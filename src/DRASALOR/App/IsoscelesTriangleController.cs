/*
 * Runs a lesson character through an introduction clip, a concept sequence and an exercise in
 * which the MIToggle t steps through clips a0 to a9. ClickApp resets the step to a0 and opens the
 * operate panel after the show tween. The add and subtract buttons call Add and Sub; landing on
 * step 8 opens tip 0, while any other step closes it. InitCharacter hides every clip object and
 * closes both panels before each mode. It does not stop coroutines, as this controller starts
 * none.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    public class IsoscelesTriangleController: MathCharacterBase
    {
        [Foldout("对象", true)] public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject app;
        
        /// <summary>
        /// Step pad for the exercise; it may be unassigned, so OnStart and ClickApp check it before
        /// use.
        /// </summary>
        public MIToggle t;
        /// <summary>
        /// Current clip index from 0 to 9, shown as clip a{_Index}.
        /// </summary>
        private int _Index;
        /// <summary>
        /// Back button: progress 0 to 2 steps back one clip, and progress 3 shows anim5 again from
        /// a clean state.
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
                            CommonProgress(anim3, anim2, true);
                            break;
                        case 1:
                            CommonProgress(anim4, anim3, true);
                            break;
                        case 2:
                            CommonProgress(anim5, anim4, true);
                            break;
                        case 3:
                            InitCharacter();
                            SetObjActive(anim5, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// Forward button: progress n moves from anim(n+1) to anim(n+2), and App starts the
        /// exercise.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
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
                    }

                    break;
                case BtnState.App:
                    ClickApp();
                    break;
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

        /// <summary>
        /// Resets the pad and _Index to 0 with clip a0. The operate panel opens only when the show
        /// tween completes, and not at all when the tween is null.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            if (t) t.Init(false);
            _Index = 0;
            SetObjActive(app, true);
            ResetAnim("a0");
            var tween = DOShowCharacter(1, 0.5f, false);
            if (tween == null) return;
            tween.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
        }

        protected override void OnStart()
        {
            if (app) m_Animation = app.GetComponent<Animation>();
            if (t)
            {
                t.onAddHandler.AddListener(Add);
                t.onSubHandler.AddListener(Sub);
            }
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(app, false);
        }

        /// <summary>
        /// Called by the subtract button. It raises _Index and wraps 10 back to 0. Step 8 opens tip
        /// 0; any other step closes the tip, but only if it is open.
        /// </summary>
        private void Sub()
        {
            _Index++;
            if (_Index > 9)
                _Index = 0;
            ResetAnim($"a{_Index}");
            if (_Index == 8)
            {
                OpenUIView(UIPanelName.TipPanel, 0);
            }
            else if (HasItBeenOpened(UIPanelName.TipPanel))
            {
                CloseUIView(UIPanelName.TipPanel);
            }
        }

        /// <summary>
        /// Called by the add button. It lowers _Index and wraps -1 to 9, so two presses from 0
        /// reach 8 and open tip 0.
        /// </summary>
        private void Add()
        {
            _Index--;
            if (_Index < 0)
                _Index = 9;
            ResetAnim($"a{_Index}");
            if (_Index == 8)
            {
                OpenUIView(UIPanelName.TipPanel, 0);
            }
            else if (HasItBeenOpened(UIPanelName.TipPanel))
            {
                CloseUIView(UIPanelName.TipPanel);
            }
        }
    }
}
