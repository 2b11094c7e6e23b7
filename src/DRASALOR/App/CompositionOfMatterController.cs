/*****************************************************************************
// File Name :  CompositionOfMatterController.cs
// Version :    1.0.0
// Date :       2023.02.16
// Description :物理 - 物理 -  物理控制器
*****************************************************************************/
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using DRASALOR.Core;

namespace DRASALOR.App
{
    /// <summary>
    /// Runs a matter-composition lesson by switching scene objects on and off rather than playing
    /// step clips. Introduce shows xiaoren, Concept steps through weiguan, fenzi, diguan, then
    /// xianwei with xianweiObj as the progress index moves, and App shows caozuo with a button.
    /// InitCharacter hides every listed object and m_Desk, so each mode starts from an empty scene.
    /// Pressing the button runs OnClick, which plays "caozuo" once and starts Loop to switch to
    /// "loop" after that clip's length. OnStart takes m_Animation from caozuo.
    /// </summary>
    public class CompositionOfMatterController : PhysicsCharacterBase
    {
        [Core.Foldout("对象", true)]
        public GameObject xiaoren;//地球仪小人:物质的组成学习
        public GameObject weiguan;//分子运动的动态模拟_2万倍放大
        public GameObject fenzi;//水分子
        public GameObject diguan;//碘升华
        public GameObject xianwei;//分子间的相互作用
        public GameObject xianweiObj;//分子间的相互作用的模型
        public GameObject caozuo;//演示操作模型
        public GameObject btn;//分子间的相互作用动画控制按钮
        /// <summary>
        /// 点击播放动画
        /// </summary>
        public void OnClick()
        {
            // Hides btn after starting, so the demo cannot be restarted while it plays; ClickApp
            // shows it again only after its show tween ends.
            PlayAnim("caozuo", 1, PlayMode.StopAll);
            // Started by name; StopAllCoroutines in ClickIntroduce cancels a pending switch to
            // "loop".
            StartCoroutine("Loop");
            SetObjActive(btn, false);
        }
        IEnumerator Loop()
        {
            // Waits exactly the length of "caozuo", for example 4 seconds for a 4-second clip,
            // then moves to "loop" with StopAll.
            yield return new WaitForSeconds(GetAnimLength("caozuo"));
            PlayAnim("loop", 1, PlayMode.StopAll);
        }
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
                        // Each backward step undoes the forward step of the same progress: it
                        // hides what step p+1 showed and restores step p. m_Desk is on for steps
                        // 0, 2 and 3 and off for step 1.
                        case 0:
                            SetObjActive(fenzi, false);
                            SetObjActive(weiguan, true);
                            SetObjActive(m_Desk, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 1:
                            SetObjActive(m_Desk, false);
                            SetObjActive(diguan, false);
                            SetObjActive(fenzi, true);
                            DOShowCharacter(1, 0.5f, true);//显示文字
                            break;
                        case 2:
                            SetObjActive(xianwei, false);
                            SetObjActive(xianweiObj, false);
                            SetObjActive(diguan, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 3:
                            // This is the only backward step that starts with InitCharacter, which
                            // also clears App objects such as caozuo and btn before the last
                            // Concept view is rebuilt.
                            InitCharacter();
                            SetObjActive(m_Desk, true);
                            SetObjActive(xianwei, true);
                            SetObjActive(xianweiObj, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                    }
                    break;
            }
        }
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        // Leaving Introduce: xiaoren is swapped for weiguan on the desk.
                        case 0:
                            SetObjActive(xiaoren, false);
                            SetObjActive(weiguan, true);
                            SetObjActive(m_Desk, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 1:
                            SetObjActive(m_Desk, false);
                            SetObjActive(weiguan, false);
                            SetObjActive(fenzi, true);
                            DOShowCharacter(1, 0.5f, true);//显示文字
                            break;
                        case 2:
                            SetObjActive(fenzi, false);
                            SetObjActive(diguan, true);
                            SetObjActive(m_Desk, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 3:
                            SetObjActive(diguan, false);
                            SetObjActive(xianwei, true);
                            SetObjActive(xianweiObj, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }
        /// <summary>
        /// Kills tweens on m_Character and hides every object field, m_Desk and btn.
        /// StopAllCoroutines is called only in ClickIntroduce, not here.
        /// </summary>
        public override void InitCharacter()
        {
            DOKill(m_Character);
            SetObjActive(xiaoren, false);
            SetObjActive(weiguan, false);
            SetObjActive(fenzi, false);
            SetObjActive(diguan, false);
            SetObjActive(xianwei, false);
            SetObjActive(xianweiObj, false);
            SetObjActive(caozuo, false);
            SetObjActive(m_Desk, false);
            SetObjActive(btn, false);
        }
        protected override void ClickIntroduce()
        {
            StopAllCoroutines();
            InitCharacter();
            SetObjActive(xiaoren, true);
            DOShowCharacter(1, 0.5f);
        }
        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(m_Desk, true);
            SetObjActive(weiguan, true);
            DOShowCharacter(1, 0.5f);
        }
        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(m_Desk, true);
            SetObjActive(caozuo, true);
            // Stops running clips and resets "idle" before the show tween, so the demo model
            // starts from idle.
            StopAllAnim();
            ResetAnim("idle");
            // btn appears only if DOShowCharacter returns a tween, and then only after that tween
            // completes.
            DOShowCharacter(1, 0.5f)?.OnComplete(() =>
            {
                SetObjActive(btn, true);
            });
        }
        protected override void OnCheckARCallBack(bool IsAR, Camera camera)
        {
            base.OnCheckARCallBack(IsAR, camera);
            if (camera)
            {
                // Runs after the base handling and only with a non-null camera; it removes 15 from
                // that camera's culling mask through CameraEx.
                CameraEx.RemoveCullingMask(camera, 15);
            }
        }
        protected override void OnStart()
        {
            // xiaoren is the one object field not hidden here, so it keeps whatever state the
            // scene gives it.
            SetObjActive(weiguan, false);
            SetObjActive(fenzi, false);
            SetObjActive(diguan, false);
            SetObjActive(xianwei, false);
            SetObjActive(xianweiObj, false);
            SetObjActive(caozuo, false);
            SetObjActive(m_Desk, false);
            SetObjActive(btn, false);
            // m_Animation is left as it was when caozuo is not assigned.
            if (caozuo)
                m_Animation = caozuo.GetComponent<Animation>();
        }
    }
}
