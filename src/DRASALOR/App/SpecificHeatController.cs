/*
 * Stages the scene objects, cameras and animations for three modes: introduce, concept steps and
 * app. ClickBtnLeft and ClickBtnRight get a BtnState and a progress index. In Concept each index
 * from 0 to 4 switches a set of objects and plays a step animation, and the left and right
 * handlers leave different object states for the same index. ClickIntroduce, ClickConcept and
 * ClickApp each start with InitCharacter, which closes both panels, hides the staged objects and
 * resets animation to idle, so each mode builds its scene from nothing. In app mode, float
 * messages scrub two paused animations.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using static DG.Tweening.DOTween;

namespace DRASALOR.App
{
    public class SpecificHeatController : PhysicsCharacterBase
    {
        [Foldout("SpecificHeat Params",true)]
        public float characterScale = 1f;

        #region 处理物体
        public GameObject heiban;
        public GameObject miaobiao;
        public GameObject shaobei;
        public GameObject meiyou;
        public GameObject shui;
        public GameObject shatan;
        public GameObject xijie;
        public Animation biao;
        public Camera appCam;
        public Camera cam;
        #endregion

        /// <summary>
        /// Only Introduce and Concept are handled here, and any other state does nothing. Concept
        /// cases 0 to 3 do not call InitCharacter, so they only switch a few objects on top of
        /// whatever is already active.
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
                            SetObjActive(xijie, true);
                            PlayAnim("step1", 1, PlayMode.StopAll);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 1:
                            SetObjActive(heiban, false);
                            PlayAnim("step2", 1, PlayMode.StopAll);
                            break;
                        case 2:
                            SetObjActive(shaobei, false);
                            SetObjActive(heiban, true);
                            SetObjActive(shui, true);
                            SetObjActive(meiyou, true);
                            PlayAnim("step3", 1, PlayMode.StopAll);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 3:
                            SetObjActive(shatan, false);
                            SetObjActive(m_Desk, true);
                            SetObjActive(shaobei, true);
                            // TagPanel closes for step 4 and opens again in case 4.
                            CloseUIView(UIPanelName.TagPanel);
                            PlayAnim("step4", 1, PlayMode.StopAll);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 4:
                            // Case 4 rebuilds the introduce scene from a full reset and opens
                            // TagPanel. Unlike ClickIntroduce, it passes true to DOShowCharacter.
                            InitCharacter();
                            SetObjActive(appCam, false);
                            SetObjActive(cam, true);
                            SetObjActive(shatan, true);
                            OpenUIView(UIPanelName.TagPanel);
                            PlayAnim("normal", 0.5f, PlayMode.StopAll);
                            // bian runs with StopSameLayer after the StopAll call. Because OnStart
                            // put bian on layer 1, this does not stop normal on its own layer, so
                            // both keep playing.
                            PlayAnim("bian", 0.5f, PlayMode.StopSameLayer);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        default: break;
                    }
                        break;
                }
        }

        /// <summary>
        /// Only Concept and App are handled here, and Introduce does nothing. Case 0 shows the same
        /// objects as ClickConcept without a reset, so it also hides shatan and turns the desk on
        /// by itself.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            SetObjActive(m_Desk, true);
                            SetObjActive(shatan, false);
                            SetObjActive(xijie, true);
                            SetObjActive(shui, true);
                            SetObjActive(meiyou, true);
                            PlayAnim("step1", 1, PlayMode.StopAll);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 1:
                            SetObjActive(xijie, false);
                            PlayAnim("step2", 1, PlayMode.StopAll);
                            break;
                        case 2:
                            SetObjActive(heiban, true);
                            PlayAnim("step3", 1, PlayMode.StopAll);
                            break;
                        // Swaps the step-3 objects (heiban, shui, meiyou) for shaobei and the
                        // desk.
                        case 3:
                            SetObjActive(heiban, false);
                            SetObjActive(shui, false);
                            SetObjActive(meiyou, false);
                            SetObjActive(shaobei, true);
                            SetObjActive(m_Desk, true);
                            PlayAnim("step4", 1, PlayMode.StopAll);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        // With no InitCharacter call, this case hides just shaobei and the desk
                        // that case 3 turned on, then shows the introduce scene.
                        case 4:                            
                            SetObjActive(shaobei, false);
                            SetObjActive(m_Desk, false);
                            SetObjActive(shatan, true);
                            OpenUIView(UIPanelName.TagPanel);
                            PlayAnim("normal", 0.5f, PlayMode.StopAll);
                            PlayAnim("bian", 0.5f, PlayMode.StopSameLayer);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        default: break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Kills the character's tweens and closes TagPanel and OperatePanel. It hides every staged
        /// object and appCam and makes cam the active camera. Then it stops all animations and
        /// resets to idle. OnStart runs a similar hide but leaves shatan and cam alone.
        /// </summary>
        public override void InitCharacter()
        {
            DOKill(m_Character);
            CloseUIView(UIPanelName.TagPanel);
            CloseUIView(UIPanelName.OperatePanel);
            SetObjActive(heiban, false);
            SetObjActive(miaobiao, false);
            SetObjActive(shaobei, false);
            SetObjActive(meiyou, false);
            SetObjActive(shui, false);
            SetObjActive(shatan, false);
            SetObjActive(m_Desk, false);
            SetObjActive(appCam, false);
            SetObjActive(xijie, false);
            SetObjActive(cam, true);
            StopAllAnim();
            ResetAnim("idle");
        }

        /// <summary>
        /// The introduce scene shows only shatan, with the normal and bian pair running.
        /// </summary>
        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(shatan, true);
            PlayAnim("normal", 0.5f, PlayMode.StopAll);
            PlayAnim("bian", 0.5f, PlayMode.StopSameLayer);
            DOShowCharacter(1, 0.5f, false);
        }

        /// <summary>
        /// Shows the desk, xijie, shui and meiyou and starts step1.
        /// </summary>
        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(m_Desk, true);
            SetObjActive(xijie, true);
            SetObjActive(shui, true);
            SetObjActive(meiyou, true);
            PlayAnim("step1", 1, PlayMode.StopAll);
            DOShowCharacter(1, 0.5f, false);
        }

        /// <summary>
        /// App mode adds miaobiao to the concept objects and moves rendering from cam to appCam.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(m_Desk, true);
            SetObjActive(xijie, true);
            SetObjActive(shui, true);
            SetObjActive(meiyou, true);

            SetObjActive(miaobiao, true);
            SetObjActive(appCam, true);
            SetObjActive(cam, false);              
            // OperatePanel opens and the paused animations start only when the show tween
            // completes. If DOShowCharacter returns null, the ?. skips OnComplete and none of this
            // runs.
            DOShowCharacter(1, 0.5f, false)?.OnComplete(() => 
            {
                OpenUIView(UIPanelName.OperatePanel);
                
                // Speed 0 holds hua and biao still, so their frame is driven only by the slider
                // messages handled in EvvetoIEvent.
                PlayAnim("hua", 0, PlayMode.StopSameLayer);
                PlayAnim(biao, "biao", 0, PlayMode.StopSameLayer);
            });
        }

        /// <summary>
        /// Only MsgFloat is handled. Its Value is the normalized time for both hua and biao, so 0.5
        /// puts each halfway through its clip.
        /// </summary>
        protected override void EvvetoIEvent(MsgBase msg)
        {
            switch (msg)
            {
                case MsgFloat mf:
                    SetAnimNormalizedTime("hua", mf.Value);
                    SetAnimNormalizedTime(biao, "biao", mf.Value);
                    break;
            }
        }

        protected override void OpenAnim()
        {
            // Restarts the normal and bian pair before the base open animation runs.
            PlayAnim("normal", 0.5f, PlayMode.StopAll);
            PlayAnim("bian", 0.5f, PlayMode.StopSameLayer);
            base.OpenAnim();
        }

        protected override void OnStart()
        {
            // Moving bian to layer 1 is what lets the StopSameLayer calls leave normal running.
            SetAnimLayer("bian", 1);

            // shatan and cam keep their scene state at startup.
            SetObjActive(heiban, false);
            SetObjActive(miaobiao, false);
            SetObjActive(shaobei, false);
            SetObjActive(meiyou, false);
            SetObjActive(shui, false);
            SetObjActive(xijie, false);
            SetObjActive(m_Desk, false);
            SetObjActive(appCam, false);
        }
    }
}
