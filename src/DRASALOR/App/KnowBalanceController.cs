/*
 * Runs a character's stepped animation walkthrough through the button handlers that the base class
 * calls. The introduce, concept and application clicks each run InitCharacter first, which kills
 * the character's tweens, hides the two extra objects and returns to idle. Each then starts its
 * own clip and shows the character. In application mode both buttons map a progress index to the
 * same step: they reset that step's clip and usually play it. xijie is visible from step 2 onward
 * and dushu only at step 6, and the left handler hides each one when stepping back before it.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    /// <summary>
    /// 认识天平控制器
    /// </summary>
    public class KnowBalanceController : PhysicsCharacterBase
    {
        /// <summary>
        /// Scene objects toggled during the application steps; OnStart and InitCharacter both start
        /// them hidden.
        /// </summary>
        [Foldout("对象", true)]
        public GameObject xijie, dushu;

        /// <summary>
        /// Left button: for App, the progress index names the step to land on, the same step
        /// ClickBtnRight builds for that index, so each case also undoes anything a later step
        /// turned on.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch(btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    ClickConcept();
                    break;
                case BtnState.App:
                    switch(progress)
                    {
                        case 0:
                            // Every left case stops all clips, because coming back from a later
                            // step can leave that step's clip running.
                            StopAllAnim();
                            ResetAnim(RESET_S1);
                            PlayAnim(S1, 0.25f);
                            break;
                        case 1:
                            StopAllAnim();
                            // Step 1 comes before xijie appears at step 2, so stepping back hides
                            // it.
                            SetObjActive(xijie,false);
                            ResetAnim(RESET_S2);
                            PlayAnim(S2, 0.25f);
                            break;
                        case 2:
                            StopAllAnim();
                            // Step 2 only resets to its start pose and plays nothing, so it holds
                            // a still frame.
                            ResetAnim(RESET_S3);
                            break;
                        case 3:
                            StopAllAnim();
                            ResetAnim(RESET_S4);
                            PlayAnim(S4, 0.25f);
                            break;
                        case 4:
                            StopAllAnim();
                            ResetAnim(RESET_S5);
                            PlayAnim(S5, 0.25f);
                            break;
                        case 5:
                            StopAllAnim();
                            // dushu belongs only to step 6, so returning to step 5 hides it.
                            SetObjActive(dushu,false);
                            ResetAnim(RESET_S6);
                            PlayAnim(S6, 0.25f);
                            break;
                        case 6:
                            StopAllAnim();
                            // Coming back from step 7, which hid dushu, shows it again.
                            SetObjActive(dushu);
                            ResetAnim(RESET_S7);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Right button: App steps mostly stop just the previous clip before resetting and playing
        /// the next one.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch(btnState)
            {
                case BtnState.Concept:
                    ClickConcept();
                    break;
                case BtnState.App:
                    switch(progress)
                    {
                        case 0:
                            // Step 0 replaces AnimNormal with S1 and shows the character again.
                            StopAnim(AnimNormal);
                            ResetAnim(RESET_S1);
                            PlayAnim(S1, 0.25f);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 1:
                            StopAnim(S1);
                            ResetAnim(RESET_S2);
                            PlayAnim(S2, 0.25f);
                            break;
                        case 2:
                            StopAllAnim();
                            SetObjActive(xijie);
                            ResetAnim(RESET_S3);
                            break;
                        case 3:
                            // Step 3 follows the still step 2, where nothing is playing, so it
                            // resets and plays S4 without stopping anything first.
                            ResetAnim(RESET_S4);
                            PlayAnim(S4, 0.25f);
                            break;
                        case 4:
                            StopAnim(S4);
                            ResetAnim(RESET_S5);
                            PlayAnim(S5, 0.25f);
                            break;
                        case 5:
                            StopAnim(S5);
                            ResetAnim(RESET_S6);
                            PlayAnim(S6, 0.25f);
                            break;
                        case 6:
                            StopAllAnim();
                            SetObjActive(dushu);
                            ResetAnim(RESET_S7);
                            break;
                        case 7:
                            // Step 7 hides dushu again, so dushu is visible only at step 6.
                            SetObjActive(dushu,false);
                            ResetAnim(RESET_S8);
                            PlayAnim(S8, 0.25f);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// 初始化角色对象
        /// </summary>
        public override void InitCharacter()
        {
            // Every mode entry calls this first, so each mode starts with no running tweens, both
            // objects hidden and the idle pose.
            DOKill(m_Character, false);
            SetObjActive( xijie, false);
            SetObjActive( dushu, false);
            StopAllAnim();
            ResetAnim(AnimIdle);
        }

        /// <summary>
        /// 单击介绍功能()
        /// </summary>
        protected override void ClickIntroduce()
        {
            InitCharacter();
            PlayAnim(AnimNormal, 0.25f);
            DOShowCharacter(1, 0.5f);
        }

        /// <summary>
        /// 单击概念功能()
        /// </summary>
        protected override void ClickConcept()
        {
            InitCharacter();
            PlayAnim(AnimConcept, 0.25f);
            DOShowCharacter(1, 0.5f);
        }

        /// <summary>
        /// 单击应用功能()
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            // Application mode starts in the same pose and clip that progress 0 produces on either
            // button.
            ResetAnim(RESET_S1);
            PlayAnim(S1, 0.25f);
            DOShowCharacter(1, 0.5f);
        }

        protected override void OpenAnim()
        {
            // Resetting to idle before AnimNormal makes the opening start from the same pose every
            // time; the base opening logic runs afterward.
            ResetAnim(AnimIdle);
            PlayAnim(AnimNormal, 0.25f);
            base.OpenAnim();
        }

        protected override void OnStart()
        {
            // Both step objects start hidden and appear only through the application steps.
            SetObjActive(dushu,false);
            SetObjActive(xijie,false);
        }
    }
}
