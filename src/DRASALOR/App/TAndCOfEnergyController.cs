/*
 * Builds each mode and concept step of a scene on PhysicsCharacterBase by choosing which of
 * fadianji, qiu, zhuan, huo, fangdajing, heiban and UI are active, enabling or disabling the light
 * deng, and playing a clip at a set speed. Every mode entry calls InitCharacter first, which hides
 * all of them, disables deng, stops coroutines, stops clips and closes the operate panel, so each
 * mode starts from the same blank state. In concept step 3 the Zhuan coroutine chains zhuan2 after
 * zhuan1. In app mode the operate panel opens once the show tween completes, and OnValueChange,
 * OnStop and OnUp pose the app clip and toggle deng and UI from a value.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    public class TAndCOfEnergyController : PhysicsCharacterBase
    {
        [Core.Foldout("对象", true)]
        public Light deng;
        public GameObject fangdajing;
        public GameObject fadianji;
        public GameObject qiu;
        public GameObject huo;
        public GameObject zhuan;
        public GameObject UI;
        public GameObject heiban;


        /// <summary>
        /// Shows deng and UI and plays app with 0 as the second argument, then sets normalized time
        /// f, so the clip follows the value; f of 0.5 shows the clip's midpoint.
        /// </summary>
        public void OnValueChange(float f)
        {
            SetMonoEnabled(deng, true);
            SetObjActive(UI, true);
            PlayAnim("app", 0f);
            SetAnimNormalizedTime("app", f);
        }

        /// <summary>
        /// f is unused; this does the same as OnUp, hiding UI and disabling deng.
        /// </summary>
        public void OnStop(float f)
        {
            SetObjActive(UI, false);
            SetMonoEnabled(deng, false);
        }

        public void OnUp()
        {
            SetObjActive(UI, false);
            SetMonoEnabled(deng, false);
        }

        #region 点击事件

        /// <summary>
        /// 点击转的左按钮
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
                            // Progress 0 hides qiu and restores fadianji, UI and deng before
                            // playing fadian, the same setup as ClickConcept.
                            SetObjActive(qiu, false);
                            SetObjActive(fadianji, true);
                            SetObjActive(UI, true);
                            SetMonoEnabled(deng, true);
                            PlayAnim("fadian", 0.45f);
                            DOShowCharacter();
                            break;
                        case 1:
                            PlayAnim("qiu1", 0.45f);
                            break;
                        case 2:
                            // Stops a pending Zhuan so zhuan2 cannot start after leaving the zhuan
                            // step.
                            StopAllCoroutines();
                            SetObjActive(zhuan, false);
                            SetObjActive(qiu, true);
                            PlayAnim("qiu2", 0.45f);
                            DOShowCharacter();
                            break;
                        case 3:
                            SetObjActive(huo, false);
                            SetObjActive(zhuan, true);
                            PlayAnim("zhuan1", 0.35f);
                            StartCoroutine("Zhuan");
                            DOShowCharacter();
                            break;
                        case 4:
                            // InitCharacter hides every object and stops all clips, leaving only
                            // huo shown.
                            InitCharacter();
                            SetObjActive(huo, true);
                            DOShowCharacter();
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
        /// 点击转的右按钮
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            // Clears the introduce state, heiban and fangdajing, before the step 0
                            // setup.
                            SetObjActive(heiban, false);
                            SetObjActive(fangdajing, false);
                            SetObjActive(fadianji, true);
                            SetObjActive(UI, true);
                            SetMonoEnabled(deng, true);
                            PlayAnim("fadian", 0.45f);
                            DOShowCharacter();
                            break;
                        case 1:
                            // Turns off step 0's fadianji, UI and deng before qiu appears.
                            SetObjActive(fadianji, false);
                            SetObjActive(UI, false);
                            SetMonoEnabled(deng, false);
                            SetObjActive(qiu, true);
                            PlayAnim("qiu1", 0.45f);
                            DOShowCharacter();
                            break;
                        case 2:
                            PlayAnim("qiu2", 0.45f);
                            break;
                        case 3:
                            SetObjActive(qiu, false);
                            SetObjActive(zhuan, true);
                            PlayAnim("zhuan1", 0.35f);
                            StartCoroutine("Zhuan");
                            DOShowCharacter();
                            break;
                        case 4:
                            // Stops the Zhuan coroutine and all clips so zhuan2 cannot start over
                            // huo.
                            StopAllCoroutines();
                            StopAllAnim();
                            SetObjActive(zhuan, false);
                            SetObjActive(huo, true);
                            DOShowCharacter();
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

        #endregion

        #region 转的协程动画

        private System.Collections.IEnumerator Zhuan()
        {
            // Waits zhuan1's length divided by the 0.35 passed when it was played, the time it
            // runs at that speed: a 7-second clip gives 20 seconds. Changing either 0.35 without
            // the other puts zhuan2 out of step.
            yield return new WaitForSeconds(GetAnimLength("zhuan1") / .35f);
            PlayAnim("zhuan2", 3f);
        }

        #endregion
        #region 动画的统一管理

        public override void InitCharacter()
        {
            StopAllCoroutines();
            DOKill(m_Character);
            SetMonoEnabled(deng, false);
            SetObjActive(heiban, false);
            SetObjActive(fangdajing, false);
            SetObjActive(fadianji, false);
            SetObjActive(qiu, false);
            SetObjActive(huo, false);
            SetObjActive(zhuan, false);
            SetObjActive(UI, false);
            // Closes the operate panel that ClickApp opens.
            CloseUIView(Core.UIPanelName.OperatePanel);
            StopAllAnim();
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(fangdajing, true);
            SetObjActive(heiban, true);
            PlayAnim("fangda", 0.3f);
            DOShowCharacter(isKill: false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(UI, true);
            SetObjActive(fadianji, true);
            SetMonoEnabled(deng, true);
            PlayAnim("fadian", 0.45f);
            DOShowCharacter(isKill: false);
        }

        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(fadianji, true);
            ResetAnim("idle");
            PlayAnim("app", 0f);
            // The ?. means that if DOShowCharacter returns null, no completion callback is
            // attached and the operate panel does not open.
            DOShowCharacter(isKill: false)?.OnComplete(() =>
            {
                OpenUIView(Core.UIPanelName.OperatePanel);
            });
        }

        protected override void OnCheckARCallBack(bool IsAR, Camera camera)
        {
            base.OnCheckARCallBack(IsAR, camera);
            // Unity cameras draw light flares only with a FlareLayer, so one is added to the
            // camera the AR check supplies if it lacks one.
            if (camera)
                camera.gameObject.AddTIfNotExist<FlareLayer>();
        }

        protected override void OpenAnim()
        {
            PlayAnim("fangda", 0.3f);
            base.OpenAnim();
        }

        /// <summary>
        /// Hides the step objects and disables deng at start; heiban and fangdajing keep their
        /// scene state for the intro.
        /// </summary>
        protected override void OnStart()
        {
            SetMonoEnabled(deng, false);
            SetObjActive(fadianji, false);
            SetObjActive(qiu, false);
            SetObjActive(huo, false);
            SetObjActive(zhuan, false);
            SetObjActive(UI, false);
        }
        #endregion
    }

}
