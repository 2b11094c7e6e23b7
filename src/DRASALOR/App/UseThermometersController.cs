/*
 * Drives a thermometer lesson scene on top of PhysicsCharacterBase, reacting to the base class's
 * Introduce, Concept and App entry points and to left and right button presses that carry a
 * progress index. Each entry point first calls InitCharacter to hide every scene object, stop
 * animations and coroutines and close the tag panel, then shows the objects for that section,
 * plays a named clip and reveals the character. The Concept section also opens the tag panel and,
 * once the reveal tween finishes, runs the Step1 coroutine that steps through tag entries on a
 * timer. App progress cases switch clips and toggle helper objects without a full reset.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    /// <summary>
    /// 正确使用温度计 控制
    /// </summary>
    public class UseThermometersController : PhysicsCharacterBase
    {
        [Foldout("WEN")] public GameObject xijei;
        public GameObject shineiwen;
        public GameObject tiwen;
        public GameObject wenduji;
        public GameObject shuibei;
        public GameObject shixian;
        public GameObject wendukuai;
        public GameObject zhishi0;
        public GameObject zhishi100;

        /// <summary>
        /// Left-button handling: progress 0 in App rebuilds the whole App setup through ClickApp,
        /// while higher values only change objects and the clip.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    ClickConcept();
                    break;
                case BtnState.App:
                    switch (progress)
                    {
                        case 0:
                            ClickApp();
                            break;
                        case 1: //了解温度计的结构和刻度值
                            StopAllAnim();
                            // Unlike right-button case 1, this also hides xijei, which case 2
                            // shows, so coming here from step 2 leaves nothing from that step
                            // visible.
                            SetObjActive(wendukuai, false);
                            SetObjActive(zhishi0, false);
                            SetObjActive(zhishi100, false);
                            SetObjActive(xijei, false);
                            SetObjActive(shuibei, true);
                            PlayAnim("app2", 0.5f);
                            break;
                        case 2: //测量细碎，是有刻度的一面朝向胸部
                            SetObjActive(xijei, true);
                            StopAllAnim();
                            // Hides shixian, which only right-button case 3 turns on, so returning
                            // from step 3 to step 2 matches the state reached going forward.
                            SetObjActive(shixian, false);
                            PlayAnim("app3", 0.5f);
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// Right-button handling has no Introduce case, so a press in that state does nothing; App
        /// cases 1 to 3 add objects to the scene left by the previous step.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    ClickConcept();
                    break;
                case BtnState.App:
                    switch (progress)
                    {
                        case 0:
                            ClickApp();
                            break;
                        case 1: //了解温度计的结构和刻度值
                            StopAllAnim();
                            SetObjActive(wendukuai, false);
                            SetObjActive(zhishi0, false);
                            SetObjActive(zhishi100, false);
                            SetObjActive(shuibei, true);
                            PlayAnim("app2", 0.5f);
                            break;
                        case 2: //测量细碎，是有刻度的一面朝向胸部
                            SetObjActive(xijei, true);
                            StopAllAnim();
                            PlayAnim("app3", 0.5f);
                            break;
                        case 3: //若使用其他部位测量，注意改变观察方式，确保视线与液柱上表面相平再观察示数
                            StopAllAnim();
                            SetObjActive(shixian, true);
                            PlayAnim("app4", 0.5f);
                            break;
                    }

                    break;
            }
        }

        public override void InitCharacter()
        {
            // Cancels a half-finished Step1, so it does not go on calling SwitchTagSeq after the
            // section has changed.
            StopAllCoroutines();
            DOKill(m_Character, false);
            SetObjActive(xijei, false);
            SetObjActive(wenduji, false);
            SetObjActive(shuibei, false);
            SetObjActive(shineiwen, false);
            SetObjActive(tiwen, false);
            SetObjActive(shixian, false);
            SetObjActive(wendukuai, false);
            SetObjActive(zhishi0, false);
            SetObjActive(zhishi100, false);
            CloseUIView(UIPanelName.TagPanel);
            StopAllAnim();
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(shineiwen, true);
            PlayAnim("normal", 0.5f);
            DOShowCharacter(1f, 0.5f);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(wenduji, true);
            SetObjActive(xijei, true);
            SetObjActive(shuibei, true);
            PlayAnim("step1", 1f);
            OpenUIView(UIPanelName.TagPanel);
            // Because of the null-conditional, Step1 starts only if DOShowCharacter returned a
            // tween, and only once that tween completes.
            DOShowCharacter(1f, 0.5f)?.OnComplete(() => { StartCoroutine("Step1"); });
        }

        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(wenduji, true);
            SetObjActive(wendukuai, true);
            SetObjActive(zhishi0, true);
            SetObjActive(zhishi100, true);
            PlayAnim("app1", 0.5f);
            DOShowCharacter(1f, 0.5f);
        }

        /// <summary>
        /// Calls SwitchTagSeq with 0 to 4 at 4-second intervals, then -1 after a further 4 seconds,
        /// so a full run takes 20 seconds.
        /// </summary>
        private System.Collections.IEnumerator Step1()
        {
            SwitchTagSeq(0);
            yield return new WaitForSeconds(4f);
            SwitchTagSeq(1);
            yield return new WaitForSeconds(4f);
            SwitchTagSeq(2);
            yield return new WaitForSeconds(4f);
            SwitchTagSeq(3);
            yield return new WaitForSeconds(4f);
            SwitchTagSeq(4);
            yield return new WaitForSeconds(4f);
            SwitchTagSeq(-1);
        }


        protected override void OpenAnim()
        {
            PlayAnim("normal", 0.5f);
            base.OpenAnim();
        }

        /// <summary>
        /// Hides the helper objects at startup; wenduji, shineiwen and tiwen are not touched here
        /// and keep their scene state until InitCharacter runs.
        /// </summary>
        protected override void OnStart()
        {
            SetObjActive(xijei, false);
            SetObjActive(shuibei, false);
            SetObjActive(shixian, false);
            SetObjActive(wendukuai, false);
            SetObjActive(zhishi0, false);
            SetObjActive(zhishi100, false);
        }
    }
}
