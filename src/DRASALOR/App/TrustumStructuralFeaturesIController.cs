/*
 * Runs a stepped lesson about a frustum, plus an app mode that plays one of five animation clips.
 * The left and right buttons swap the stage objects anim1 to anim6, and ClickApp shows the app
 * object, opening the operate panel after the show tween. In app mode, Sub and Add move an index
 * clamped to 0..4 that selects clips "a1" to "a5". QueDing plays the selected clip, shows a tip
 * and starts coroutine R, which rewinds the clip after six seconds and reopens the operate panel.
 * InitCharacter stops coroutines, so a reset cancels that pending reopen.
 */
using System.Collections;

using DG.Tweening;

using DRASALOR.Core;

using UnityEngine;

namespace DRASALOR.App
{
    /// <summary>
    /// 棱台几何特性I
    /// </summary>
    public class TrustumStructuralFeaturesIController : MathCharacterBase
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
        public MIToggle toggle;

        /// <summary>
        /// Clip index in 0..4, mapped to the clip name "a" + (index + 1).
        /// </summary>
        private int _Index = 0;

        public void Sub()
        {
            // Stepping down from the top end re-enables Add.
            if (_Index == 4)
            {
                toggle.EnableAddBtn();
            }

            _Index--;

            // Clamped at 0, where Sub is disabled; for example, 1 steps to 0 and disables Sub.
            if (_Index <= 0)
            {
                _Index = 0;
                toggle.DisableSubBtn();
            }

            StopAllAnim();
            // Stops any playing clip and rewinds the newly selected one; for example, index 3
            // selects "a4".
            ResetAnim("a" + (_Index + 1));
        }

        public void Add()
        {
            // Stepping up from 0 re-enables Sub; the index is then clamped at 4, where Add is
            // disabled.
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
            ResetAnim("a" + (_Index + 1));
        }

        public void QueDing()
        {
            StopAllAnim();
            PlayAnim("a" + (_Index + 1), 1f);
            CloseUIView(UIPanelName.OperatePanel);
            // The tip gets argument 0 for index 2 (clip "a3") and 1 for every other clip.
            OpenUIView(UIPanelName.TipPanel, _Index == 2 ? 0 : 1);
            // Started by name, so the coroutine method must keep the name R; the StopAllCoroutines
            // call in InitCharacter also stops it.
            StartCoroutine("R");
        }

        /// <summary>
        /// Steps the concept stages back. Progress 0 to 3 move from anim3..anim6 to the previous
        /// object, and 4 resets and shows anim6.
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
                            SetObjActive(anim3, false);
                            SetObjActive(anim2, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 1:
                            SetObjActive(anim4, false);
                            SetObjActive(anim3, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 2:
                            SetObjActive(anim5, false);
                            SetObjActive(anim4, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 3:
                            SetObjActive(anim6, false);
                            SetObjActive(anim5, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 4:
                            InitCharacter();

                            SetObjActive(anim6, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Steps the concept stages forward, moving from anim1..anim5 to the next object. The App
        /// state enters app mode.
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
                            SetObjActive(anim1, false);
                            SetObjActive(anim2, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 1:
                            SetObjActive(anim2, false);
                            SetObjActive(anim3, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 2:
                            SetObjActive(anim3, false);
                            SetObjActive(anim4, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 3:
                            SetObjActive(anim4, false);
                            SetObjActive(anim5, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 4:
                            SetObjActive(anim5, false);
                            SetObjActive(anim6, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        default:
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Stops coroutines first so a pending R cannot reopen the operate panel after the reset.
        /// It then kills tweens, hides the stage objects and closes the panels.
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

            SwitchTagBack(-1);
          
            CloseUIViews(UIPanelName.TipPanel, UIPanelName.OperatePanel);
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
        /// Resets the index and toggle so that only Add is usable, then rewinds "a1" before
        /// showing.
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

            Tween t = DOShowCharacter(1, 0.5f, false);

            if (t != null)
            {
                t.OnComplete(() => OpenUIView(UIPanelName.OperatePanel));
            }
        }

        protected override void OpenAnimEnd()
        {
            OpenUIView(UIPanelName.TagPanel);
        }

        /// <summary>
        /// Caches the Animation on app in m_Animation and sets the toggle buttons to their start
        /// state. The null checks allow either field to be unassigned, and anim1 is left as placed.
        /// </summary>
        protected override void OnStart()
        {
            if (app)
            {
                m_Animation = app.GetComponent<Animation>();
            }

            if (toggle)
            {
                toggle.DisableSubBtn();
                toggle.EnableAddBtn();
            }

            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(app, false);
        }

        /// <summary>
        /// Waits six seconds, then rewinds the current clip and gives the operate panel back.
        /// _Index is read after the wait.
        /// </summary>
        private IEnumerator R()
        {
            yield return new WaitForSeconds(6);

            StopAllAnim();
            ResetAnim("a" + (_Index + 1));
            OpenUIView(UIPanelName.OperatePanel);
        }
    }
}
