/*****************************************************************************
// File Name :  CompareHeatController.cs
// Version :    1.0.0
// Date :       2023.02.08
// Description :物理 - 物理 -  物理控制器
*****************************************************************************/
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DRASALOR.Core;

namespace DRASALOR.App
{
    /// <summary>
    /// Drives a heat-comparison lesson model through three modes. Introduce and Concept play
    /// numbered step clips as the left and right buttons move a progress index, while App shows the
    /// model and then opens CompareHeatOperatePanel. InitCharacter is the shared reset that every
    /// Click method calls first: it kills tweens on m_Character, closes the operate panel and stops
    /// all clips. In App, S and HandleI each pick a clip by whether their argument is "m" and open
    /// TipPanel, and HandleI also sends message 3030 with 1 or 0. End shows the panel's two buttons
    /// again.
    /// </summary>
    public class CompareHeatController : PhysicsCharacterBase
    {
        /// <summary>
        /// Fetched in OnStart and may stay null; every use checks it first, so a scene without the
        /// view simply skips the panel steps.
        /// </summary>
        CompareHeatOperatePanel _OperatePanel;
        /// <summary>
        /// 碰撞逻辑
        /// </summary>
        public void S(string s)
        {
            // Only the exact string "m" takes this branch; any other value, including null or "M",
            // plays "sj".
            if (s == "m")
                PlayAnim("mj", 0.3f);
            else
                PlayAnim("sj", 0.3f);
            // S opens TipPanel with 0 and HandleI opens it with 1, so the same panel is opened
            // with a different value by each handler.
            OpenUIView(DRASALOR.Core.UIPanelName.TipPanel, 0);
        }
        /// <summary>
        /// 动画融合后执行的代码
        /// </summary>
        /// <param name="s"></param>
        public void End(string s)
        {
            // Unity's overloaded bool test, so a destroyed or never-found panel is skipped instead
            // of throwing.
            if (_OperatePanel)
            {
                // Reverses the panel's own click handlers, which hide both buttons before sending
                // their message.
                _OperatePanel.Show1();
                _OperatePanel.Show2();
            }
        }
        /// <summary>
        /// 升温
        /// </summary>
        /// <param name="s"></param>
        public void HandleI(string s)
        {
            if (s == "m")
            {
                PlayAnim("me", 0.35f);
                // The int sent with 3030 follows the branch: 1 for "m" and 0 for anything else.
                SendIntMsg(3030, 1);
            }
            else
            {
                PlayAnim("se", 0.35f);
                SendIntMsg(3030, 0);
            }
            OpenUIView(DRASALOR.Core.UIPanelName.TipPanel, 1);
        }


        /// <summary>
        /// Moving back, progress p plays step{p+1} after stopping step{p+2} and rewinding through
        /// resetstep{p+1}. For example, progress 2 stops step4, resets with resetstep3 and plays
        /// step3. Progress above 6 does nothing, and Introduce is reached only from this side.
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
                        // Step 0 only plays step1; it neither stops step2 nor runs a reset clip
                        // first.
                        case 0:
                            PlayAnim("step1");
                            break;
                        case 1:
                            StopAnim("step3");
                            ResetAnim("resetstep2");
                            PlayAnim("step2", 0.5f);
                            break;
                        case 2:
                            StopAnim("step4");
                            ResetAnim("resetstep3");
                            PlayAnim("step3", 0.5f);
                            break;
                        case 3:
                            StopAnim("step5");
                            ResetAnim("resetstep4");
                            PlayAnim("step4", 0.5f);
                            break;
                        case 4:
                            StopAnim("step6");
                            ResetAnim("resetstep5");
                            PlayAnim("step5", 0.5f);
                            break;
                        case 5:
                            StopAnim("step7");
                            ResetAnim("resetstep6");
                            PlayAnim("step6", 0.5f);
                            break;
                        case 6:
                            StopAnim("step8");
                            ResetAnim("resetstep7");
                            PlayAnim("step7", 0.5f);
                            break;
                    }
                    break;
            }
        }
        /// <summary>
        /// Moving forward mirrors the left handler: progress p stops step{p} and plays step{p+1},
        /// so progress 3 stops step3 and plays step4. This side reaches progress 7 (step8), one
        /// more than the left side, and it is the only side that handles App.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            PlayAnim("step1");
                            break;
                        case 1:
                            StopAnim("step1");
                            ResetAnim("resetstep2");
                            PlayAnim("step2", 0.5f);
                            break;
                        case 2:
                            StopAnim("step2");
                            ResetAnim("resetstep3");
                            PlayAnim("step3", 0.5f);
                            break;
                        case 3:
                            StopAnim("step3");
                            ResetAnim("resetstep4");
                            PlayAnim("step4", 0.5f);
                            break;
                        case 4:
                            StopAnim("step4");
                            ResetAnim("resetstep5");
                            PlayAnim("step5", 0.5f);
                            break;
                        case 5:
                            StopAnim("step5");
                            ResetAnim("resetstep6");
                            PlayAnim("step6", 0.5f);
                            break;
                        case 6:
                            StopAnim("step6");
                            ResetAnim("resetstep7");
                            PlayAnim("step7", 0.5f);
                            break;
                        case 7:
                            StopAnim("step7");
                            ResetAnim("resetstep8");
                            PlayAnim("step8", 0.5f);
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }
        public override void InitCharacter()
        {
            // Kills running tweens on m_Character before the next mode starts its own show tween.
            DOKill(m_Character);
            if(_OperatePanel)
                _OperatePanel.ClosePanel();
            StopAllAnim();
        }
        /// <summary>
        /// Introduce rewinds through "resetnormal", plays "normal", and then runs the show tween
        /// with arguments 0.3 and 0.5.
        /// </summary>
        protected override void ClickIntroduce()
        {
            InitCharacter();
            ResetAnim("resetnormal");
            PlayAnim("normal", 0.25f);
            DOShowCharacter(0.3f, 0.5f);
        }
        protected override void ClickConcept()
        {
            InitCharacter();
            PlayAnim("step1");
            DOShowCharacter(0.3f, 0.5f);
        }
        protected override void ClickApp()
        {
            InitCharacter();
            ResetAnim("idle");
            // Because of the null-conditional, the operate panel opens only if DOShowCharacter
            // returns a tween, and then only once that tween completes.
            DOShowCharacter(0.3f, 0.5f)?.OnComplete(() =>
            {
                if(_OperatePanel)
                    _OperatePanel.OpenPanel();
            });
        }
        /// <summary>
        /// Both event overrides only play a clip with 0.3: "m" here and "s" in EvvetoIIEvent.
        /// </summary>
        protected override void EvvetoIEvent(MsgBase msg)
        {
            PlayAnim("m", 0.3f);
        }
        protected override void EvvetoIIEvent(MsgBase msg)
        {
            PlayAnim("s", 0.3f);
        }
        /// <summary>
        /// Prepares "normal" before the base opening behaviour runs.
        /// </summary>
        protected override void OpenAnim()
        {
            ResetAnim("resetnormal");
            PlayAnim("normal", 0.25f);
            base.OpenAnim();
        }
        protected override void OnStart()
        {

            // May return null, and every caller checks for that.
            _OperatePanel = GetUIViewT<CompareHeatOperatePanel>(UIPanelName.OperatePanel);
        }
    }
}
