/*
 * Drives a five-step concept walkthrough that changes which of seshang, shu, chuang and pifu is
 * visible, plus a drag exercise graded on the base class's drag order. Introduce, concept and left
 * step 4 start from InitCharacter, which hides those objects and guang, shows m_Desk and closes
 * the tip and achievement panels. When all drags finish in the order "roygbip", dragging is
 * locked, guang is shown and its clip plays. The end callback registered in OnStart then opens the
 * achievement panel, and ClickClose undoes the lock. Any other order opens the tip panel.
 * Application mode can also be entered through a message bound in OnAwake and handled in
 * HandleEvent.
 */
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    /// <summary>
    /// 认识紫外线
    /// </summary>
    public class UltravioletRayController : PhysicsFreedomDragCharacterBase
    {
        /// <summary>
        /// Message id bound in OnAwake; receiving it enters application mode.
        /// </summary>
        private const ushort MsgOpenUVDetectionClick = 6013;

        [Foldout("对象", true)]
        public GameObject seshang, shu, chuang, pifu, guang;

        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch(btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    // Left button: each case rebuilds the given step and hides the object the
                    // following step showed; m_Desk is hidden only at step 2.
                    switch(progress)
                    {
                        case 0:
                            SetObjActive(shu, false);
                            SetObjActive(seshang);
                            PlayAnim(S2, speed: 0.3f);
                            DOShowCharacter(1f, 0.5f, true);
                            break;
                        case 1:
                            SetObjActive(chuang, false);
                            SetObjActive(shu);
                            // Step 1 brings the desk back, since step 2 hid it.
                            SetObjActive(m_Desk);
                            PlayAnim("shu", speed: 0.3f);
                            DOShowCharacter(1f, 0.5f, true);
                            break;
                        case 2:
                            // Moving back from step 3 hides pifu and the desk and shows chuang
                            // again.
                            SetObjActive(pifu, false);
                            SetObjActive(m_Desk, false);
                            SetObjActive(chuang);
                            PlayAnim("chuang", speed: 0.3f);
                            DOShowCharacter(1f, 0.5f, true);
                            break;
                        case 3:
                            PlayAnim("pifu1", speed: 0.3f);
                            break;
                        case 4:
                            // Case 4 resets everything first, which also shows m_Desk, then shows
                            // pifu for the last clip.
                            InitCharacter();
                            SetObjActive(pifu);
                            PlayAnim("pifu2", speed: 0.3f);
                            DOShowCharacter(1f, 0.5f, true);
                            break;
                    }
                    break;
            }
        }

        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch(btnState)
            {
                case BtnState.Concept:
                    // Right button moves forward: each case hides the previous step's object and
                    // shows its own.
                    switch(progress)
                    {
                        case 0:
                            // Step 0 only replays S2, since ClickConcept has already shown
                            // seshang.
                            PlayAnim(S2, speed: 0.3f);
                            break;
                        case 1:
                            SetObjActive(seshang, false);
                            SetObjActive(shu);
                            PlayAnim("shu", speed: 0.3f);
                            DOShowCharacter(1f, 0.5f, true);
                            break;
                        case 2:
                            // Only step 2 hides the desk; step 3 shows it again along with pifu.
                            SetObjActive(m_Desk, false);
                            SetObjActive(shu, false);
                            SetObjActive(chuang);
                            PlayAnim("chuang", speed: 0.3f);
                            DOShowCharacter(1f, 0.5f, true);
                            break;
                        case 3:
                            SetObjActive(chuang, false);
                            SetObjActive(pifu);
                            SetObjActive(m_Desk);
                            PlayAnim("pifu1", speed: 0.3f);
                            DOShowCharacter(1f, 0.5f, true);
                            break;
                        case 4:
                            // Step 4 keeps pifu from step 3 and only plays the next clip.
                            PlayAnim("pifu2", speed: 0.3f);
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// 初始化角色对象
        /// </summary>
        public override void InitCharacter()
        {
            // The base reset runs first; then all five objects are hidden and m_Desk is left
            // showing, the layout most steps start from.
            base.InitCharacter();
            SetObjActive(seshang, false);
            SetObjActive(pifu, false);
            SetObjActive(shu, false);
            SetObjActive(chuang, false);
            SetObjActive(guang, false);
            SetObjActive(m_Desk);
            // Closes both panels so a tip or achievement from an earlier drag round does not stay
            // open.
            CloseUIViews(UIPanelName.TipPanel, UIPanelName.AchievementPanel);
            StopAllAnim();
        }

        /// <summary>
        /// 执行介绍功能
        /// </summary>
        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(seshang);
            PlayAnim(S1, speed: 0.3f);
            DOShowCharacter(1);
        }

        /// <summary>
        /// 执行概念功能
        /// </summary>
        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(seshang);
            PlayAnim(S2, speed: 0.3f);
            DOShowCharacter(1);
        }

        protected override void OnCheckARCallBack(bool IsAR, Camera camera)
        {
            base.OnCheckARCallBack(IsAR, camera);
            // Runs only when a camera is passed: it takes 15 out of that camera's culling mask and
            // makes sure the camera object has a FlareLayer, which Unity needs to draw lens
            // flares.
            if (camera)
            {
                camera.RemoveCullingMask(15);
                camera.gameObject.AddTIfNotExist<FlareLayer>();
            }
        }

        /// <summary>
        /// 完成所有拖拽
        /// </summary>
        protected override void FinishAllDrag()
        {
            string dragOrder = GetDragOrder();
            // The order string must equal "roygbip" exactly to count as correct; any other string
            // opens tip index 0.
            switch(dragOrder)
            {
                case "roygbip":
                    // Every trigger item's drag is disabled here; ClickClose turns them all back
                    // on.
                    m_TriggerDragItems.ForEach((i, p) => p.DisableDrag());
                    SetObjActive(guang);
                    PlayAnim("guang", speed: 0.3f);
                    break;
                default:
                    OpenUIView(UIPanelName.TipPanel, 0);
                    break;
            }
        }

        protected override void OpenAnim()
        {
            // The base opening runs before S1 starts, the reverse of the order used in the other
            // controllers.
            base.OpenAnim();
            PlayAnim(S1, speed: 0.3f);
        }

        protected override void OnAwake()
        {
            // The message is bound before base.OnAwake runs.
            Bind(MsgOpenUVDetectionClick);
            base.OnAwake();
        }

        protected override void HandleEvent(ushort msgId, MsgBase msg)
        {
            // Base handling runs first; then the bound message enters application mode, just as
            // the right button's App case does.
            base.HandleEvent(msgId, msg);
            switch(msgId)
            {
                case MsgOpenUVDetectionClick:
                    ClickApp();
                    break;
            }
        }

        protected override void ClickClose()
        {
            // Reverses the success state set in FinishAllDrag: dragging back on, guang hidden,
            // clips stopped.
            m_TriggerDragItems.ForEach((i, p) => p.EnableDrag());
            SetObjActive(guang, false);
            StopAllAnim();
        }

        /// <summary>
        /// 开始
        /// </summary>
        protected override void OnStart()
        {
            // Registered once at start and fires each time the guang clip ends; FinishAllDrag
            // starts that clip.
            m_Animation.AddClipEndCallback("guang", () =>
            {
                OpenUIView(UIPanelName.AchievementPanel, 0);
            });
            SetObjActive(pifu, false);
            SetObjActive(shu, false);
            SetObjActive(chuang, false);
            SetObjActive(guang, false);
        }

        protected override void Destroy()
        {
            RemoveAnimAllEvent();
        }
    }
}
