/*
 * Drives a demonstration model through introduce, concept and app stages, chosen by the base
 * class's left and right button handlers with a progress index. Every stage first calls
 * InitCharacter, which stops coroutines and tweens, shows xijei, closes the tag panel and stops
 * all clips, and then plays a clip and shows the character. The concept stage hides xijei, opens
 * the tag panel and, once the show tween completes, cycles the tag sequence from a looping
 * coroutine until the next InitCharacter stops it.
 */
using System.Collections;
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    public class KnowDynamometerController : PhysicsCharacterBase
    {
        #region 面板参数

        [Foldout("Know", true)]
        public GameObject xijei;

        #endregion
        
        #region Btn
        
        /// <summary>
        /// Left steps in the App stage replay app1 to app3 without calling InitCharacter, so
        /// objects and panels stay as the current stage left them.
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
                            StopAllAnim();
                            PlayAnim("app1", 0.35f, PlayMode.StopSameLayer);
                            break;
                        case 1:
                            StopAllAnim();
                            PlayAnim("app2", 0.35f, PlayMode.StopSameLayer);
                            break;
                        
                        case 2:
                            StopAllAnim();
                            PlayAnim("app3", 0.35f, PlayMode.StopSameLayer);
                            break;
                    }
                    break;
            }
        }
        
        /// <summary>
        /// Right step 0 in App goes through ClickApp, which resets state before playing app1. Steps
        /// 1 to 3 only swap clips, up to app4.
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
                        
                        case 1:
                            StopAllAnim();
                            PlayAnim("app2", 0.35f, PlayMode.StopSameLayer);
                            break;
                        
                        case 2:
                            StopAllAnim();
                            PlayAnim("app3", 0.35f, PlayMode.StopSameLayer);
                            break;
                        
                        case 3:
                            StopAllAnim();
                            PlayAnim("app4", 0.35f, PlayMode.StopSameLayer);
                            break;
                    }
                    break;
            }
        }
        
        #endregion
        
        #region 状态

        public override void InitCharacter()
        {
            // Stops the Concept coroutine, so leaving the concept stage ends the tag cycle.
            StopAllCoroutines();
            DOKill(m_Character);
            SetObjActive(xijei, true);
            CloseUIView(UIPanelName.TagPanel);
            StopAllAnim();
        }
        
        protected override void ClickIntroduce()
        {
            InitCharacter();
            PlayAnim("normal", speed: 0.35f);
            
            DOShowCharacter();
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            PlayAnim("step1");
            SetObjActive(xijei, false);
            OpenUIView(UIPanelName.TagPanel);
            // When DOShowCharacter returns null there is no completion callback to hook, so the
            // tag cycle is never started.
            var t = DOShowCharacter();
            if (t == null) return;
            t.OnComplete(() =>
            {
                // Started by name, so StopAllCoroutines in InitCharacter can end it.
                StartCoroutine("Concept");
            });
        }

        /// <summary>
        /// Loops forever, advancing the tag sequence every 3 seconds through 1, 2, 3, 4, 5 and back
        /// to 0, so one full cycle takes 18 seconds.
        /// </summary>
        IEnumerator Concept()
        {
            while (true)
            {
                yield return new WaitForSeconds(3);
                SwitchTagSeq(1);
                yield return new WaitForSeconds(3);
                SwitchTagSeq(2);
                yield return new WaitForSeconds(3);
                SwitchTagSeq(3);
                yield return new WaitForSeconds(3);
                SwitchTagSeq(4);
                yield return new WaitForSeconds(3);
                SwitchTagSeq(5);
                yield return new WaitForSeconds(3);
                SwitchTagSeq(0);
            }
        }

        protected override void ClickApp()
        {
            InitCharacter();
            PlayAnim("app1", speed: 0.35f);
            DOShowCharacter();
        }
        
        #endregion

        #region 动画

        protected override void OpenAnim()
        {
            // Starts the normal clip before the base open animation runs.
            PlayAnim("normal", speed: 0.35f);
            
            base.OpenAnim();
        }
        
        #endregion
    }
}
