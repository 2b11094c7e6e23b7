/*
 * Runs a four-step concept walkthrough that toggles extra objects and swaps a mesh material, plus
 * a drag exercise graded on the base class's drag order. The introduce and concept clicks reset
 * through InitCharacter, which restores the normal material and hides heiban, fangkuai, qicai and
 * text, then build their own starting state. In concept mode both buttons take a progress index
 * and rebuild that step. qicai belongs to steps 0–1 and fangkuai to steps 2–3, and step 3 also
 * shows text and puts repalce on the meshes. When all drags finish, FinishAllDrag opens the tip
 * panel with index 0 for any of eight accepted order strings and index 1 otherwise.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    /// <summary>
    /// 认识密度
    /// </summary>
    public class KnowDensityController : PhysicsFreedomDragCharacterBase
    {
        [Foldout("对象", true)]
        public GameObject heiban, fangkuai, qicai, text;
        /// <summary>
        /// normal is the default material for meshes; repalce is swapped in only at concept step 3.
        /// </summary>
        public Material normal, repalce;
        /// <summary>
        /// Renderers whose shared material switches between normal and repalce.
        /// </summary>
        public MeshRenderer[] meshes;

        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch(btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    // Left button: each case restores the given step and undoes whatever the
                    // following step added.
                    switch(progress)
                    {
                        case 0:
                            ResetAnim(RESET_S1);
                            PlayAnim(S1);
                            break;
                        case 1:
                            StopAnim(S1);
                            // Stepping back to step 1 swaps fangkuai out for qicai, reversing step
                            // 2.
                            SetObjActive(fangkuai,false);
                            SetObjActive(qicai);
                            ResetAnim(RESET_S2);
                            PlayAnim(S2);
                            DOShowCharacter(1f, 0.5f, true);
                            break;
                        case 2:
                            // Moving back from step 3 removes its text and its material change.
                            SetObjActive(text,false);
                            SetSharedMaterials(meshes, normal);
                            StopAllAnim();
                            ResetAnim(RESET_S4);
                            PlayAnim(S3, 0.3f);
                            break;
                        case 3:
                            // Case 3 rebuilds from a full reset, so it shows every object the step
                            // needs rather than relying on the earlier steps' state.
                            InitCharacter();
                            SetSharedMaterials(meshes, repalce);
                            SetObjActive(text);
                            SetObjActive(heiban);
                            SetObjActive(fangkuai);
                            ResetAnim(RESET_S4);
                            PlayAnim(S4, 0.3f);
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
                    // Right button: each case moves forward and builds on the state left by the
                    // step before it.
                    switch(progress)
                    {
                        case 0:
                            StopAnim(AnimNormal);
                            SetObjActive(heiban);
                            ResetAnim(RESET_S1);
                            PlayAnim(S1);
                            break;
                        case 1:
                            StopAnim(S1);
                            ResetAnim(RESET_S2);
                            PlayAnim(S2);
                            break;
                        case 2:
                            SetSharedMaterials(meshes, normal);
                            // Step 2 swaps qicai for fangkuai, which then stays through step 3.
                            SetObjActive(qicai,false);
                            SetObjActive(fangkuai);
                            StopAllAnim();
                            ResetAnim(RESET_S4);
                            PlayAnim(S3, 0.3f);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 3:
                            // Step 3 adds only text and the repalce material; heiban and fangkuai
                            // stay on from earlier steps.
                            SetObjActive(text);
                            SetSharedMaterials(meshes, repalce);
                            StopAllAnim();
                            ResetAnim(RESET_S4);
                            PlayAnim(S4, 0.3f);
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
            // The base reset runs first; then the four objects are hidden and the normal material
            // restored, so every mode starts from the same scene.
            base.InitCharacter();
            SetObjActive(qicai,false);
            SetObjActive(heiban,false);
            SetObjActive(fangkuai,false);
            SetObjActive(text,false);
            SetSharedMaterials(meshes, normal);
            StopAllAnim();
            ResetAnim(AnimIdle);
        }

        /// <summary>
        /// 单击介绍功能()
        /// </summary>
        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(qicai);
            PlayAnim(AnimNormal);
            DOShowCharacter(1, 0.5f);
        }

        /// <summary>
        /// 单击概念功能()
        /// </summary>
        protected override void ClickConcept()
        {
            InitCharacter();
            // Concept starts at step 0, with heiban and qicai already shown.
            SetObjActive(heiban);
            SetObjActive(qicai);
            ResetAnim(RESET_S1);
            PlayAnim(S1);
            DOShowCharacter(1, 0.5f);
        }

        protected override void OpenAnim()
        {
            PlayAnim(AnimNormal);
            base.OpenAnim();
        }

        /// <summary>
        /// 完成所有拖拽
        /// </summary>
        protected override void FinishAllDrag()
        {
            // The base builds the order string from the finished drags, and it must equal one of
            // these eight strings exactly for the tip panel to get index 0.
            string dragOrder = GetDragOrder();
            switch(dragOrder)
            {
                case "p=miv":
                case "v=mip":
                case "p.v=m":
                case "v.p=m":
                case "miv=p":
                case "mip=v":
                case "m=v.p":
                case "m=p.v":
                    OpenUIView(UIPanelName.TipPanel, 0);
                    break;
                default:
                    OpenUIView(UIPanelName.TipPanel, 1);
                    break;
            }
        }

        protected override void OnAwake()
        {
            // Assigned before base.OnAwake so the flag is already set when the base's awake logic
            // runs.
            m_IsDescending = true;
            base.OnAwake();
        }
        protected override void OnStart()
        {
            // qicai is not hidden here, unlike the other three objects, so it keeps its state from
            // the scene.
            SetSharedMaterials(meshes, normal);
            SetObjActive(heiban,false);
            SetObjActive(fangkuai,false);
            SetObjActive(text,false);
        }
    }
}
