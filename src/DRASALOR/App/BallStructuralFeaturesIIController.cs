/*
 * Drives a lesson scene in three modes. Introduce shows anim1, Concept steps through anim2 to
 * anim5 with the left and right buttons, and App shows the app object, whose Animation component
 * is stored in m_Animation. In App mode, the toggle's add, sub and confirm events (wired in
 * OnStart) move _Index between 0 and 4 and pick clip a{_Index + 1}. Confirming plays that clip,
 * and coroutine R restores the operate panel ten seconds later. Each mode entry first calls
 * InitCharacter as a shared reset.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace DRASALOR.App
{
    public class BallStructuralFeaturesIIController : MathCharacterBase
    {
        [DRASALOR.Core.Foldout("对象", true)] public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject app;
        [DRASALOR.Core.Foldout("App", true)] public DRASALOR.Core.MIToggle toggle;
        /// <summary>
        /// Selected App step, kept in 0..4 by Add and Sub, so 0 maps to clip a1 and 4 to a5.
        /// </summary>
        private int _Index;
        /// <summary>
        /// Leaving 4 re-enables add. Reaching 0 clamps there and disables sub; a call at 0 would
        /// give -1 and also clamps. The scene then resets to the new step's clip, so going from 3
        /// to 2 resets a3.
        /// </summary>
        public void Sub()
        {
            if (_Index == 4)
            {
                toggle.EnableAddBtn();
            }
        		_Index--;
        		if (_Index <= 0)
            {
                _Index = 0;
                toggle.DisableSubBtn();
            }
        		StopAllAnim();
        		ResetAnim ($"a{_Index + 1}");
        }

        /// <summary>
        /// Mirror of Sub: leaving 0 re-enables sub, and reaching 4 clamps and disables add, so
        /// going from 3 to 4 resets a5.
        /// </summary>
        public void Add()
        {
            if (_Index == 0)
            {
                toggle.EnableSubBtn();
            }
            _Index++;
            if (_Index >= 4)
            {
                _Index = 4;
                toggle.DisableAddBtn();
            }
            StopAllAnim();
            ResetAnim($"a{_Index + 1}");
        }

        public void QueDing()
        {
            StopAllAnim();
            PlayAnim($"a{_Index + 1}", 1, PlayMode.StopSameLayer);
            CloseUIView(DRASALOR.Core.UIPanelName.OperatePanel);
            // The tip background gets 0 for the end steps 0 and 4, and 1 for steps 1 to 3.
            OpenUIView(DRASALOR.Core.UIPanelName.TipPanelBg, _Index == 4 || _Index == 0 ? 0 : 1);
            // StartCoroutine by name looks the method up by its name, so renaming R needs this
            // string changed too.
            StartCoroutine("R");
        }
        
        #region 基类方法重写

        /// <summary>
        /// Back navigation: Concept progress p hides anim(p+3) and shows anim(p+2), so progress 1
        /// swaps anim4 for anim3. Case 3 instead does a full reset and then shows anim5.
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
                            SetObjActive(anim3, false);
                            SetObjActive(anim2, true);
                            DOShowCharacter(1f, 0.5f, true);
                            break;
                        case 1:
                            SetObjActive(anim4, false);
                            SetObjActive(anim3, true);
                            DOShowCharacter(1f, 0.5f, true);
                            break;
                        case 2:
                            SetObjActive(anim5, false);
                            SetObjActive(anim4, true);
                            DOShowCharacter(1f, 0.5f, true);
                            break;
                        case 3:
                            InitCharacter();
                            SetObjActive(anim5, true);
                            DOShowCharacter(1f, 0.5f, true);
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// Forward navigation: Concept progress p hides anim(p+1) and shows anim(p+2), so 0 goes
        /// from anim1 to anim2 and 3 goes from anim4 to anim5.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            SetObjActive(anim1, false);
                            SetObjActive(anim2, true);
                            DOShowCharacter(1f, 0.5f, true);
                            break;
                        case 1:
                            SetObjActive(anim2, false);
                            SetObjActive(anim3, true);
                            DOShowCharacter(1f, 0.5f, true);
                            break;
                        case 2:
                            SetObjActive(anim3, false);
                            SetObjActive(anim4, true);
                            DOShowCharacter(1f, 0.5f, true);
                            break;
                        case 3:
                            SetObjActive(anim4, false);
                            SetObjActive(anim5, true);
                            DOShowCharacter(1f, 0.5f, true);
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
            // This also cancels a pending R, so its delayed panel reopen cannot fire after the
            // mode changes.
            StopAllCoroutines();
            DOKill(m_Character, false);
            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(app, false);
            CloseUIViews(DRASALOR.Core.UIPanelName.TipPanel, DRASALOR.Core.UIPanelName.OperatePanel);
            CloseUIView(DRASALOR.Core.UIPanelName.TipPanelBg);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim1, true);
            DOShowCharacter(1f, 0.5f, false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2, true);
            DOShowCharacter(1f, 0.5f, false);
        }

        protected override void ClickApp()
        {
            InitCharacter();
            // Restores the step-0 state that Add and Sub expect: index 0, sub disabled, add
            // enabled.
            _Index = 0;
            toggle.Init(false);
            toggle.DisableSubBtn();
            toggle.EnableAddBtn();
            SetObjActive(app, true);
            StopAllAnim();
            ResetAnim("a1");
            // The operate panel opens only once the show tween completes; the null-conditional
            // skips this when no tween is returned.
            DOShowCharacter(1f, 0.5f, false)?.OnComplete(() => { OpenUIView(DRASALOR.Core.UIPanelName.OperatePanel); });
        }

        protected override void OnStart()
        {
            // Without app, m_Animation is not assigned here.
            if (app)
            {
                m_Animation = app.GetComponent<Animation>();
            }

            // Listeners are added once, and the buttons start in their step-0 state.
            if (toggle)
            {
                toggle.DisableSubBtn();
                toggle.EnableAddBtn();
                toggle.onAddHandler.AddListener(Add);
                toggle.onSubHandler.AddListener(Sub);
                toggle.onConfirmHandler.AddListener(QueDing);
            }
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(app, false);
        }

        #endregion
        
        /// <summary>
        /// Ten seconds after confirming, returns the selected step to its reset pose and brings
        /// back the operate panel.
        /// </summary>
        private IEnumerator R()
        {
            yield return new WaitForSeconds(10);
            StopAllAnim();
        	ResetAnim ($"a{_Index + 1}");
            OpenUIView(DRASALOR.Core.UIPanelName.OperatePanel);
        }
    }
}
