/*
 * Drives a pyramid scene with eight step objects and an app view in which the user picks one of
 * four items named abc, sab, sac and sbc. The button handlers route Concept steps through
 * SwitchTagBack(-1) and then swap the active anim object by progress. InitCharacter hides every
 * object, disables all highlights and closes the tip and operate panels. In the app view, Sub and
 * Add move a single highlight over xianE, QueDing shows the object named by the highlighted entry
 * with a numbered tip, and coroutine R restores the view after 6 s.
 */
using System;
using System.Collections;
using DG.Tweening;
using HighlightPlus;
using DRASALOR.Core;
using UnityEngine;
using Random = UnityEngine.Random;

namespace DRASALOR.App
{
    /// <summary>   
    /// 棱锥结构特征I控制器。   
    /// </summary>
    public class PyramidStructuralFeaturesIController : MathCharacterBase
    {
        [Foldout("对象", true)] public GameObject anim0;
        public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject anim6;
        public GameObject anim7;
        public GameObject app;
        /// <summary>
        /// Shown in the app view with the highlights, and hidden while a picked object is on
        /// display.
        /// </summary>
        public GameObject other;

        #region App

        /// <summary>
        /// Objects shown one at a time by QueDing, each chosen by matching the name of a xianE
        /// entry.
        /// </summary>
        [Foldout("App", true)] public GameObject abc;
        public GameObject sab;
        public GameObject sac;
        public GameObject sbc;
        public MIToggle toggle;
        /// <summary>
        /// Pickable entries. _Index wraps over 0 to 3, so at least four are needed, and QueDing
        /// reads each entry's name.
        /// </summary>
        public HighlightEffect[] xianE;
        private int _Index = 0;

        /// <summary>
        /// Moves the highlight back one, wrapping from 0 to 3, and leaves exactly the cursor entry
        /// highlighted.
        /// </summary>
        public void Sub()
        {
            _Index--;
            if (_Index < 0)
            {
                _Index = 3;
            }

            SetMonosEnabled(xianE, false);
            SetMonoEnabled(xianE[_Index]);
        }

        /// <summary>
        /// Moves the highlight forward, wrapping from 3 to 0.
        /// </summary>
        public void Add()
        {
            _Index++;
            if (_Index > 3)
            {
                _Index = 0;
            }

            SetMonosEnabled(xianE, false);
            SetMonoEnabled(xianE[_Index]);
        }

        /// <summary>
        /// Shows the object named by the highlighted entry in place of other and opens the tip with
        /// its number: abc 0, sac 1, sab 2, sbc 3. A name outside these four shows nothing but
        /// still starts R and closes the operate panel.
        /// </summary>
        public void QueDing()
        {
            // R is started by its name as a string and undoes this view after 6 s. InitCharacter
            // cancels it.
            StartCoroutine("R");
            SetObjActive(other, false);
            switch (xianE[_Index].name)
            {
                case "abc":
                    SetObjActive(abc);
                    OpenUIView(UIPanelName.TipPanel, 0);
                    break;
                case "sac":
                    SetObjActive(sac);
                    OpenUIView(UIPanelName.TipPanel, 1);
                    break;
                case "sab":
                    SetObjActive(sab);
                    OpenUIView(UIPanelName.TipPanel, 2);
                    break;
                case "sbc":
                    SetObjActive(sbc);
                    OpenUIView(UIPanelName.TipPanel, 3);
                    break;
            }

            CloseUIView(UIPanelName.OperatePanel);
        }
        #endregion


        /// <summary>
        /// Back-button handler. For Concept, progress p hides anim(p+2) and shows anim(p+1); for
        /// example, 0 swaps anim2 for anim1. Progress 6 resets everything before showing anim7.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;

                case BtnState.Concept:
                    SwitchTagBack(-1);
                    switch (progress)
                    {
                        case 0:
                            SetObjActive(anim2, false);
                            SetObjActive(anim1);
                            DOShowCharacter();
                            break;
                        case 1:
                            SetObjActive(anim3, false);
                            SetObjActive(anim2);
                            DOShowCharacter();
                            break;
                        case 2:
                            SetObjActive(anim4, false);
                            SetObjActive(anim3);
                            DOShowCharacter();
                            break;
                        case 3:
                            SetObjActive(anim5, false);
                            SetObjActive(anim4);
                            DOShowCharacter();
                            break;
                        case 4:
                            SetObjActive(anim6, false);
                            SetObjActive(anim5);
                            DOShowCharacter();
                            break;
                        case 5:
                            SetObjActive(anim7, false);
                            SetObjActive(anim6);
                            DOShowCharacter();
                            break;
                        case 6:
                            InitCharacter();
                            SetObjActive(anim7);
                            DOShowCharacter();
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// Forward-button handler. For Concept, progress p hides anim(p) and shows anim(p+1), so 0
        /// moves from anim0 to anim1 and 6 moves from anim6 to anim7.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    SwitchTagBack(-1);
                    switch (progress)
                    {
                        case 0:
                            SetObjActive(anim0, false);
                            SetObjActive(anim1);
                            DOShowCharacter();
                            break;
                        case 1:
                            SetObjActive(anim1, false);
                            SetObjActive(anim2);
                            DOShowCharacter();
                            break;
                        case 2:
                            SetObjActive(anim2, false);
                            SetObjActive(anim3);
                            DOShowCharacter();
                            break;
                        case 3:
                            SetObjActive(anim3, false);
                            SetObjActive(anim4);
                            DOShowCharacter();
                            break;
                        case 4:
                            SetObjActive(anim4, false);
                            SetObjActive(anim5);
                            DOShowCharacter();
                            break;
                        case 5:
                            SetObjActive(anim5, false);
                            SetObjActive(anim6);
                            DOShowCharacter();
                            break;
                        case 6:
                            SetObjActive(anim6, false);
                            SetObjActive(anim7);
                            DOShowCharacter();
                            break;
                    }

                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Shared reset. Coroutines are stopped first so that a pending R cannot turn other back on
        /// or reopen the operate panel after the section changes.
        /// </summary>
        public override void InitCharacter()
        {
            StopAllCoroutines();

            DOKill(m_Character);

            SetObjActive(anim0, false);
            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(anim7, false);
            SetObjActive(app, false);
            SetObjActive(other, false);
            SetObjActive(abc, false);
            SetObjActive(sac, false);
            SetObjActive(sab, false);
            SetObjActive(sbc, false);
            SetMonosEnabled(xianE, false);

            SwitchTagBack(-1);
            CloseUIViews(UIPanelName.TipPanel, UIPanelName.OperatePanel);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim0);

            DOShowCharacter(1, 0.5f, false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim1);

            DOShowCharacter(1, 0.5f, false);
        }

        /// <summary>
        /// Enters the app view with the first entry highlighted and other shown. The four picked
        /// objects stay hidden from InitCharacter.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            _Index = 0;

            toggle.Init(false);

            SetObjActive(app);
            SetObjActive(other);
            SetMonoEnabled(xianE[0]);

            // The operate panel waits for the show tween. If DOShowCharacter returns null,
            // OnComplete is skipped and the panel stays closed.
            DOShowCharacter(1, 0.5f, false)?.OnComplete(() => { OpenUIView(UIPanelName.OperatePanel); });
        }

        protected override void OpenAnimEnd()
        {
            OpenUIView(UIPanelName.TagPanel);
        }

        /// <summary>
        /// Hides everything except anim0, which keeps its scene state. No Animation component is
        /// cached here.
        /// </summary>
        protected override void OnStart()
        {
            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(anim7, false);
            SetObjActive(app, false);
            SetObjActive(other, false);
            SetObjActive(abc, false);
            SetObjActive(sac, false);
            SetObjActive(sab, false);
            SetObjActive(sbc, false);
            SetMonosEnabled(xianE, false);
        }

        /// <summary>
        /// Restores the app view after a pick: other is turned back on, the four picked objects are
        /// turned off, and the operate panel reopens so another pick can be made.
        /// </summary>
        private IEnumerator R()
        {
            yield return new WaitForSeconds(6);
            SetObjActive(other);
            SetObjActive(abc, false);
            SetObjActive(sac, false);
            SetObjActive(sab, false);
            SetObjActive(sbc, false);
            OpenUIView(UIPanelName.OperatePanel);
        }
    }
}
