/*
 * Drives a step-by-step animated model from the base class's left and right button callbacks. In
 * Concept mode, both buttons map a progress value from 0 to 6 onto animation step progress + 1:
 * they stop the neighbouring step, rewind that step's reset clip and then play the step.
 * Introduce, Concept and App entries each start from InitCharacter, which clears tweens, helper
 * objects, the operate panel and all animations before showing the model again.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    public class MicrowaveOvenController : PhysicsCharacterBase
    {
        [Foldout("对象", true)]
        public GameObject heiban;

        /// <summary>
        /// xijie and heiban are hidden on start and in InitCharacter, and no code here shows them.
        /// </summary>
        public GameObject xijie;

        #region 按钮响应方法

        /// <summary>
        /// The left button goes back. Progress p stops step p + 2, the one just left, and plays
        /// step p + 1. For example, progress 2 stops step4 and plays step3. The reset clip is
        /// applied before playing so the step starts from its first pose. Progress values outside 0
        /// to 6 do nothing.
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
                            StopAnim(AnimNames.step2);
                            ResetAnim(AnimNames.resetstep1);
                            PlayAnim(AnimNames.step1, 0.5f);
                            break;
                        case 1:
                            StopAnim(AnimNames.step3);
                            ResetAnim(AnimNames.resetstep2);
                            PlayAnim(AnimNames.step2, 0.5f);
                            break;
                        case 2:
                            StopAnim(AnimNames.step4);
                            ResetAnim(AnimNames.resetstep3);
                            PlayAnim(AnimNames.step3, 0.5f);
                            break;
                        case 3:
                            StopAnim(AnimNames.step5);
                            ResetAnim(AnimNames.resetstep4);
                            PlayAnim(AnimNames.step4, 0.5f);
                            break;
                        case 4:
                            StopAnim(AnimNames.step6);
                            ResetAnim(AnimNames.resetstep5);
                            PlayAnim(AnimNames.step5, 0.5f);
                            break;
                        case 5:
                            StopAnim(AnimNames.step7);
                            ResetAnim(AnimNames.resetstep6);
                            PlayAnim(AnimNames.step6, 0.5f);
                            break;
                        // There is no step beyond step7 to stop here, so the whole model is
                        // re-initialised instead before step7 is replayed.
                        case 6:
                            InitCharacter();
                            ResetAnim(AnimNames.resetstep7);
                            PlayAnim(AnimNames.step7, 0.5f);
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// The right button goes forward. Progress p stops step p, or normal when p is 0, and plays
        /// step p + 1. For example, progress 3 stops step3 and plays step4. In App state it opens
        /// the operate mode.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            StopAnim(AnimNames.normal);
                            ResetAnim(AnimNames.resetstep1);
                            PlayAnim(AnimNames.step1, 0.5f);
                            break;
                        case 1:
                            StopAnim(AnimNames.step1);
                            ResetAnim(AnimNames.resetstep2);
                            PlayAnim(AnimNames.step2, 0.5f);
                            break;
                        case 2:
                            StopAnim(AnimNames.step2);
                            ResetAnim(AnimNames.resetstep3);
                            PlayAnim(AnimNames.step3, 0.5f);
                            break;
                        case 3:
                            StopAnim(AnimNames.step3);
                            ResetAnim(AnimNames.resetstep4);
                            PlayAnim(AnimNames.step4, 0.5f);
                            break;
                        case 4:
                            StopAnim(AnimNames.step4);
                            ResetAnim(AnimNames.resetstep5);
                            PlayAnim(AnimNames.step5, 0.5f);
                            break;
                        case 5:
                            StopAnim(AnimNames.step5);
                            ResetAnim(AnimNames.resetstep6);
                            PlayAnim(AnimNames.step6, 0.5f);
                            break;
                        case 6:
                            StopAnim(AnimNames.step6);
                            ResetAnim(AnimNames.resetstep7);
                            PlayAnim(AnimNames.step7, 0.5f);
                            break;
                    }

                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        #endregion

        #region 内部方法

        /// <summary>
        /// Shared reset used by every mode entry. It kills running tweens on the model, hides the
        /// helper objects, closes the operate panel, stops all animations and rewinds to idle.
        /// </summary>
        public override void InitCharacter()
        {
            m_Character.DOKill();
            SetObjActive(xijie, false);
            SetObjActive(heiban, false);
            CloseUIView(UIPanelName.OperatePanel);
            StopAllAnim();
            ResetAnim(AnimNames.idle);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            PlayAnim(AnimNames.normal, 0.5f);
            DOShowCharacter(1, 0.5f);
        }

        /// <summary>
        /// Concept mode always starts at step1 with its reset clip applied, matching progress 0 of
        /// either button.
        /// </summary>
        protected override void ClickConcept()
        {
            InitCharacter();
            ResetAnim(AnimNames.resetstep1);
            PlayAnim(AnimNames.step1, 0.5f);
            DOShowCharacter(1, 0.5f);
        }

        /// <summary>
        /// The operate panel opens only when the show tween finishes. The null-conditional call
        /// skips both the callback and the panel if DOShowCharacter returns no tween.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            DOShowCharacter(1, 0.5f)?.OnComplete(() => { OpenUIView(UIPanelName.OperatePanel); });
        }

        /// <summary>
        /// The normal animation is started before the base open animation runs.
        /// </summary>
        protected override void OpenAnim()
        {
            PlayAnim(AnimNames.normal, 0.5f);
            base.OpenAnim();
        }

        protected override void OnStart()
        {
            SetObjActive(xijie, false);
            SetObjActive(heiban, false);
        }

        /// <summary>
        /// Detaches every animation event registered by this controller.
        /// </summary>
        protected override void Destroy()
        {
            RemoveAnimAllEvent();
        }

        #endregion
    }
}
