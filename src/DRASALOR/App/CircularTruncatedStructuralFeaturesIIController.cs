/*
 * Runs a scene with three modes: introduce shows anim1, concept steps through anim2 to anim6, and
 * app plays clips a1 to a6 on the app object, picked with the toggle. Add, Sub, QueDing and the R
 * coroutine share _Index, which stays in 0..5; each of them plays or resets clip "a" + (_Index +
 * 1). Confirming plays the clip and closes the operate panel, then R opens the display panel,
 * resets the clip and restores the operate panel. ClickIntroduce, ClickConcept and ClickApp each
 * call InitCharacter first, which also cancels a pending R.
 */
using System.Collections;
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    public class CircularTruncatedStructuralFeaturesIIController : MathCharacterBase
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
        /// Selected app clip, clamped to 0..5; 0 means a1 and 5 means a6.
        /// </summary>
        private int _Index;

        /// <summary>
        /// Moves back one clip. Leaving 5 turns back on the add button that Add turned off there.
        /// Reaching 0 clamps the value and turns off subtract. Example: _Index 2 becomes 1 and a2
        /// is reset.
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
        /// add. Example: _Index 4 becomes 5 and a6 is reset.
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
            // The coroutine is started by name, and nameof keeps that string matched to R.
            // InitCharacter stops it through StopAllCoroutines.
            StartCoroutine(nameof(R));
        }

        /// <summary>
        /// Ten seconds in total: the display panel opens at 3 s, and the clip is stopped and reset
        /// and the operate panel reopened 7 s after that.
        /// </summary>
        private IEnumerator R()
        {
            yield return new WaitForSeconds(3);


            // Panel argument from _Index: 2 gives 1, 5 gives 2, and anything else gives 0.
            // Example: confirming a6 (_Index 5) passes 2.
            OpenUIView(UIPanelName.AR平面展示, _Index == 2 ? 1 : _Index == 5 ? 2 : 0);
            yield return new WaitForSeconds(7);
            StopAllAnim();
            ResetAnim($"a{_Index + 1}");
            OpenUIView(UIPanelName.OperatePanel);
        }

        /// <summary>
        /// In concept mode, both button handlers show anim(progress + 2); here progress 3 hides
        /// anim6 and shows anim5. At progress 4 this handler calls InitAllCharacter instead of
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
        /// Concept progress p hides anim(p + 1) and shows anim(p + 2), from anim2 at progress 0 to
        /// anim6 at progress 4. Other progress values change nothing.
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
