/*
 * Runs a scene with three modes: introduce shows anim1, concept steps through anim2 to anim6, and
 * app plays clips a1 to a6 on the app object, chosen with the toggle. Add, Sub, QueDing and the R
 * coroutine share _Index, which stays in 0..5; each of them uses the clip "a" + (_Index + 1).
 * Confirming plays that clip and closes the operate panel, then R opens the display panel, resets
 * the clip and reopens the operate panel. ClickIntroduce, ClickConcept and ClickApp each call
 * InitCharacter first, which also cancels a pending R.
 */
using System.Collections;
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    public class CircularConeStructuralFeaturesIIController : MathCharacterBase
    {
        [Foldout("对象", true)] public GameObject anim1; //探索特征
        public GameObject anim2; //1类加号
        public GameObject anim3; //2类加号
        public GameObject anim4; //3类加号
        public GameObject anim5; //4类加号
        public GameObject anim6; //切割示意
        public GameObject app;

        [Foldout("App", true)] public MIToggle toggle;
        /// <summary>
        /// Selected app clip, clamped to 0..5 by Add and Sub: 0 means clip a1 and 5 means a6.
        /// </summary>
        private int _Index;

        /// <summary>
        /// Moves back one clip. Leaving 5 turns back on the add button that Add turned off there.
        /// Reaching 0 clamps the value and turns off subtract. Example: _Index 1 becomes 0,
        /// subtract is turned off and a1 is reset.
        /// </summary>
        public void Sub()
        {
            if (_Index == 5) toggle.EnableAddBtn();
            _Index--;
            if (_Index <= 0)
            {
                _Index = 0;
                toggle.DisableSubBtn();
            }

            // Stops any clip still running from a confirm before resetting the newly selected one.
            StopAllAnim();
            ResetAnim($"a{_Index + 1}");
        }

        /// <summary>
        /// Mirror of Sub. Leaving 0 turns subtract back on, and reaching 5 clamps and turns off
        /// add. Example: _Index 4 becomes 5, add is turned off and a6 is reset.
        /// </summary>
        public void Add()
        {
            if (_Index == 0) toggle.EnableSubBtn();
            _Index++;
            if (_Index >= 5)
            {
                _Index = 5;
                toggle.DisableAddBtn();
            }

            StopAllAnim();
            ResetAnim($"a{_Index + 1}");
        }


        /// <summary>
        /// Confirm handler subscribed in OnStart. It plays the selected clip and closes the operate
        /// panel until R reopens it.
        /// </summary>
        public void QueDing()
        {
            StopAllAnim();
            PlayAnim($"a{_Index + 1}", 1, PlayMode.StopAll);
            CloseUIView(UIPanelName.OperatePanel);
            // The coroutine is started by name, and nameof keeps that string matched to R. The
            // StopAllCoroutines call in InitCharacter cancels it when the mode changes.
            StartCoroutine(nameof(R));
        }

        /// <summary>
        /// Ten-second follow-up to a confirm: at 3 s it opens the display panel, and 7 s later it
        /// stops and resets the clip and restores the operate panel.
        /// </summary>
        private IEnumerator R()
        {
            yield return new WaitForSeconds(3);


            // Panel argument from _Index: 2 gives 1, 5 gives 2, and any other value gives 0.
            // Example: confirming clip a3 (_Index 2) passes 1.
            OpenUIView(UIPanelName.AR平面展示, _Index == 2 ? 1 : _Index == 5 ? 2 : 0);
            yield return new WaitForSeconds(7);
            StopAllAnim();
            ResetAnim($"a{_Index + 1}");
            OpenUIView(UIPanelName.OperatePanel);
        }

        /// <summary>
        /// In concept mode, both button handlers show anim(progress + 2); here progress 1 hides
        /// anim4 and shows anim3. At progress 4 this handler calls InitAllCharacter instead of
        /// hiding one object, then shows anim6.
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
                            DOShowCharacter(isKill: true);
                            break;
                        case 1:
                            SetObjActive(anim4, false);
                            SetObjActive(anim3, true);
                            DOShowCharacter(isKill: true);
                            break;
                        case 2:
                            SetObjActive(anim5, false);
                            SetObjActive(anim4, true);
                            DOShowCharacter(isKill: true);
                            break;
                        case 3:
                            SetObjActive(anim6, false);
                            SetObjActive(anim5, true);
                            DOShowCharacter(isKill: true);
                            break;
                        case 4:
                            InitAllCharacter();
                            SetObjActive(anim6, true);
                            DOShowCharacter(isKill: true);
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// Concept progress p hides anim(p + 1) and shows anim(p + 2), so progress 0 moves to anim2
        /// and progress 4 ends on anim6. Progress values outside 0..4 change nothing.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    //当progress为0时,就是点击的第2个按钮
                    switch (progress)
                    {
                        case 0:
                            SetObjActive(anim1, false);
                            SetObjActive(anim2, true);
                            DOShowCharacter(isKill: true);
                            break;
                        case 1:
                            SetObjActive(anim2, false);
                            SetObjActive(anim3, true);
                            DOShowCharacter(isKill: true);
                            break;
                        case 2:
                            SetObjActive(anim3, false);
                            SetObjActive(anim4, true);
                            DOShowCharacter(isKill: true);
                            break;
                        case 3:
                            SetObjActive(anim4, false);
                            SetObjActive(anim5, true);
                            DOShowCharacter(isKill: true);
                            break;
                        case 4:
                            SetObjActive(anim5, false);
                            SetObjActive(anim6, true);
                            DOShowCharacter(isKill: true);
                            break;
                    }

                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Shared reset. It cancels a pending R so that R cannot reopen panels after a mode switch,
        /// kills tweens on m_Character, hides every object and closes the tip and operate panels.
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
            CloseUIViews(UIPanelName.TipPanel, UIPanelName.OperatePanel);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim1, true);
            DOShowCharacter();
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2, true);
            DOShowCharacter();
        }

        /// <summary>
        /// Starts app mode on the first clip, with _Index 0, subtract off, add on and a1 reset.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();

            _Index = 0;
            toggle.Init(false);
            toggle.DisableSubBtn();
            toggle.EnableAddBtn();
            SetObjActive(app, true);
            StopAllAnim();
            ResetAnim("a1");
            // The operate panel opens only when the show tween completes. If DOShowCharacter
            // returns null, the ?. skips the call and the panel stays closed.
            DOShowCharacter()?.OnComplete(() => { OpenUIView(UIPanelName.OperatePanel); });
        }

        /// <summary>
        /// Stores the Animation component of app in m_Animation and routes the toggle's confirm,
        /// add and subtract events to QueDing, Add and Sub. Each step is skipped when its object is
        /// unassigned. anim1 keeps its scene state.
        /// </summary>
        protected override void OnStart()
        {
            if (app) m_Animation = app.GetComponent<Animation>();
            if (toggle)
            {
                toggle.DisableSubBtn();
                toggle.EnableAddBtn();
                toggle.onConfirmHandler.AddListener(QueDing);
                toggle.onAddHandler.AddListener(Add);
                toggle.onSubHandler.AddListener(Sub);
            }

            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(app, false);
        }
    }
}
