/*
 * Drives a pyramid scene with nine step objects and an app view in which the user picks one of
 * four entries named SA 1, SB 1, SC 1 and SD 1. ClickBtnLeft and ClickBtnRight swap the active
 * anim object by progress. InitCharacter hides every object, disables all highlights and closes
 * the tip and operate panels. In the app view, Sub and Add move a single highlight over xianE, and
 * QueDing plays the clip for the highlighted entry. Coroutine R then shows a matching numbered
 * tip, returns to idle and reopens the operate panel.
 */
using System.Collections;
using DG.Tweening;
using HighlightPlus;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    /// <summary>   
    /// 棱锥结构特征II控制器。   
    /// </summary>
    public class PyramidStructuralFeaturesIIController : MathCharacterBase
    {
        [Foldout("对象", true)] public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject anim6;
        public GameObject anim7;
        public GameObject anim8;
        public GameObject anim9;
        public GameObject app;

        #region App

        [Foldout("App", true)] public MIToggle toggle;
        /// <summary>
        /// _Index wraps over 0 to 3, so at least four entries are needed. QueDing and R both read
        /// the name of xianE[_Index].
        /// </summary>
        public HighlightEffect[] xianE;
        private int _Index = 0;

        /// <summary>
        /// Moves the highlight back one, wrapping from 0 to 3, so that only the cursor entry stays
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
        /// Same as Sub but moves forward, wrapping from 3 to 0.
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
        /// Plays the clip for the highlighted entry (SA 1 plays sah, and likewise for SB 1, SC 1
        /// and SD 1) and closes the operate panel until R reopens it. A name outside the four plays
        /// nothing but still starts R.
        /// </summary>
        public void QueDing()
        {
            // R is started before the clip and reads the same entry 6 s later, so its tip matches
            // the clip as long as _Index is unchanged.
            StartCoroutine("R");
            switch (xianE[_Index].name)
            {
                case "SA 1":
                    PlayAnim("sah", 0.5f);
                    break;
                case "SB 1":
                    PlayAnim("sbh", 0.5f);
                    break;
                case "SC 1":
                    PlayAnim("sch", 0.5f);
                    break;
                case "SD 1":
                    PlayAnim("sdh", 0.5f);
                    break;
            }

            CloseUIView(UIPanelName.OperatePanel);
        }
        #endregion


        /// <summary>
        /// Back-button handler. For Concept, progress p hides anim(p+3) and shows anim(p+2).
        /// Progress 7 resets everything before showing anim9.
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
                            SetObjActive(anim2);
                            DOShowCharacter();
                            break;
                        case 1:
                            SetObjActive(anim4, false);
                            SetObjActive(anim3);
                            DOShowCharacter();
                            break;
                        case 2:
                            SetObjActive(anim5, false);
                            SetObjActive(anim4);
                            DOShowCharacter();
                            break;
                        case 3:
                            SetObjActive(anim6, false);
                            SetObjActive(anim5);
                            DOShowCharacter();
                            break;
                        case 4:
                            SetObjActive(anim7, false);
                            SetObjActive(anim6);
                            DOShowCharacter();
                            break;
                        case 5:
                            SetObjActive(anim8, false);
                            SetObjActive(anim7);
                            DOShowCharacter();
                            break;
                        case 6:
                            SetObjActive(anim9, false);
                            SetObjActive(anim8);
                            DOShowCharacter();
                            break;
                        case 7:
                            InitCharacter();
                            SetObjActive(anim9);
                            DOShowCharacter();
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// Forward-button handler. For Concept, progress p hides anim(p+1) and shows anim(p+2), so
        /// 0 moves from anim1 to anim2 and 7 moves from anim8 to anim9.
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
                            SetObjActive(anim2);
                            DOShowCharacter();
                            break;
                        case 1:
                            SetObjActive(anim2, false);
                            SetObjActive(anim3);
                            DOShowCharacter();
                            break;
                        case 2:
                            SetObjActive(anim3, false);
                            SetObjActive(anim4);
                            DOShowCharacter();
                            break;
                        case 3:
                            SetObjActive(anim4, false);
                            SetObjActive(anim5);
                            DOShowCharacter();
                            break;
                        case 4:
                            SetObjActive(anim5, false);
                            SetObjActive(anim6);
                            DOShowCharacter();
                            break;
                        case 5:
                            SetObjActive(anim6, false);
                            SetObjActive(anim7);
                            DOShowCharacter();
                            break;
                        case 6:
                            SetObjActive(anim7, false);
                            SetObjActive(anim8);
                            DOShowCharacter();
                            break;
                        case 7:
                            SetObjActive(anim8, false);
                            SetObjActive(anim9);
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
        /// Shared reset. Coroutines are stopped first so that a pending R cannot stop animations or
        /// reopen the operate panel after the section changes.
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
            SetObjActive(anim7, false);
            SetObjActive(anim8, false);
            SetObjActive(anim9, false);
            SetObjActive(app, false);
            SetMonosEnabled(xianE, false);
            CloseUIViews(UIPanelName.TipPanel, UIPanelName.OperatePanel);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim1);

            DOShowCharacter(1, 0.5f, false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2);

            DOShowCharacter(1, 0.5f, false);
        }

        /// <summary>
        /// Resets the cursor to entry 0, returns the clip to idle and highlights the first entry.
        /// The operate panel opens only when the show tween completes, and not at all if
        /// DOShowCharacter returns null.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            _Index = 0;

            toggle.Init(false);

            SetObjActive(app);
            ResetAnim("idle");
            SetMonoEnabled(xianE[0]);

            DOShowCharacter(1, 0.5f, false)?.OnComplete(() => { OpenUIView(UIPanelName.OperatePanel); });
        }

        /// <summary>
        /// Takes the Animation component from app if app is assigned, then passes each of the four
        /// clips QueDing plays to SetAnimLayer with layer 1. anim1 is not hidden here and keeps its
        /// scene state.
        /// </summary>
        protected override void OnStart()
        {
            if (app)
            {
                m_Animation = app.GetComponent<Animation>();
            }

            SetAnimLayer("sah", 1);
            SetAnimLayer("sbh", 1);
            SetAnimLayer("sch", 1);
            SetAnimLayer("sdh", 1);

            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(anim7, false);
            SetObjActive(anim8, false);
            SetObjActive(anim9, false);
            SetObjActive(app, false);
            SetMonosEnabled(xianE, false);
        }

        /// <summary>
        /// Waits 6 s into the clip and shows tip 0 to 3 for SA 1 to SD 1. It then waits another 6
        /// s, stops every clip and returns to idle, so the next pick starts from the same pose.
        /// </summary>
        private IEnumerator R()
        {
            yield return new WaitForSeconds(6);
            switch (xianE[_Index].name)
            {
                case "SA 1":
                    OpenUIView(UIPanelName.TipPanel, 0);
                    break;
                case "SB 1":
                    OpenUIView(UIPanelName.TipPanel, 1);
                    break;
                case "SC 1":
                    OpenUIView(UIPanelName.TipPanel, 2);
                    break;
                case "SD 1":
                    OpenUIView(UIPanelName.TipPanel, 3);
                    break;
            }

            yield return new WaitForSeconds(6);
            StopAllAnim();
            ResetAnim("idle");
            OpenUIView(UIPanelName.OperatePanel);
        }
    }
}
