/*
 * Runs a lesson with an introduction panel, four concept panels and an app stage. On the app stage
 * the toggle's add and sub buttons move _Index over 0 to 3, and the app animation is reset to clip
 * "a" plus _Index + 1, so the choices map to clips "a1" to "a4". Confirm runs QueDing, which plays
 * the chosen clip, swaps the operate panel for the result panel and starts R. After 9 seconds R
 * resets the same clip and reopens the operate panel. InitCharacter stops coroutines, so leaving
 * the stage before then cancels R.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using DRASALOR.Core;

namespace DRASALOR.App
{
    /// <summary>
    // <SimpleAssemblyStructuralFeaturesController>
    // 几何图形构造特征
    /// </summary>
    public class SimpleAssemblyStructuralFeaturesController : MathCharacterBase
    {
        /// <summary>
        /// anim1 to anim5 are the introduction and concept panels; app carries the Animation that
        /// OnStart stores in m_Animation.
        /// </summary>
        [Foldout("对象", true)]
        /// <summary>
        /// 介绍
        /// </summary>
        public GameObject anim1;
        /// <summary>
        /// 概念
        /// </summary>
        public GameObject anim2, anim3, anim4, anim5;
        /// <summary>
        /// 图形
        /// </summary>
        public GameObject app;
        /// <summary>
        /// MI
        /// </summary>
        [Foldout("App", true)]
        public MIToggle toggle;
        /// <summary>
        /// 索引
        /// </summary>
        private int _Index;

        /// <summary>
        /// 削减
        /// </summary>
        public void Sub()
        {
            // Leaving 3 re-enables add, and the decrement is clamped at 0 with sub disabled. The
            // clip is offset by one, so _Index 0 resets "a1".
            if (_Index == 3)
            {
                toggle.EnableAddBtn();
            }
            _Index--;
            if (_Index <= 0)
            {
                _Index = 0;
                toggle.DisableSubBtn();
            }
            StopAllAnim();
            ResetAnim("a" + (_Index + 1));
        }

        /// <summary>
        /// 添加
        /// </summary>
        public void Add()
        {
            if (_Index == 0)
            {
                toggle.EnableSubBtn();
            }
            _Index++;
            // Clamped at 3 with add disabled, so _Index 3 resets clip "a4".
            if (_Index >= 3)
            {
                _Index = 3;
                toggle.DisableAddBtn();
            }
            StopAllAnim();
            ResetAnim("a" + (_Index + 1));
        }

        /// <summary>
        /// 确定
        /// </summary>
        public void QueDing()
        {
            StopAllAnim();
            // The clip for the current choice is played rather than reset. The result panel gets 1
            // when _Index is 1 or 3, and 0 when it is 0 or 2.
            PlayAnim("a" + (_Index + 1), 1, PlayMode.StopSameLayer);
            CloseUIView(UIPanelName.OperatePanel);
            OpenUIView(UIPanelName.ResultPanel, _Index == 1 || _Index == 3 ? 1 : 0);
            StartCoroutine(R());
        }

        /// <summary>
        /// 点击左侧按钮
        /// </summary>
        /// <param name="btnState"></param>
        /// <param name="progress"></param>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    // Going back, concept step n goes from anim(n+3) to anim(n+2); progress 3
                    // resets and shows anim5 directly, passing true to DOShowCharacter.
                    switch (progress)
                    {
                        case 0:
                            CommonProgress(anim3, anim2);
                            break;
                        case 1:
                            CommonProgress(anim4, anim3);
                            break;
                        case 2:
                            CommonProgress(anim5, anim4);
                            break;
                        case 3:
                            InitCharacter();
                            SetObjActive(anim5, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// 点击右侧按钮
        /// </summary>
        /// <param name="btnState"></param>
        /// <param name="progress"></param>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    // Going forward, progress n goes from anim(n+1) to anim(n+2), ending at anim5
                    // for progress 3.
                    switch (progress)
                    {
                        case 0:
                            CommonProgress(anim1, anim2);
                            break;
                        case 1:
                            CommonProgress(anim2, anim3);
                            break;
                        case 2:
                            CommonProgress(anim3, anim4);
                            break;
                        case 3:
                            CommonProgress(anim4, anim5);
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// 初始化角色
        /// </summary>
        public override void InitCharacter()
        {
            // Coroutines are stopped first so that a pending R cannot reopen the operate panel or
            // reset a clip after the user has left the app stage.
            StopAllCoroutines();
            DOKill(m_Character);
            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(app, false);
            CloseUIViews(UIPanelName.TipPanel, UIPanelName.OperatePanel);
        }

        /// <summary>
        /// 点击介绍按钮
        /// </summary>
        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim1, true);
            DOShowCharacter(1, 0.5f);
        }

        /// <summary>
        /// 点击概念按钮
        /// </summary>
        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2, true);
            DOShowCharacter(1, 0.5f);
        }

        /// <summary>
        /// 点击图形按钮
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            // _Index and the toggle go back to the start together, and clip "a1" is the one shown
            // for _Index 0.
            _Index = 0;
            toggle.Init();
            toggle.DisableSubBtn();
            toggle.EnableAddBtn();
            SetObjActive(app, true);
            StopAllAnim();
            ResetAnim("a1");
            // The operate panel opens only when the show tween completes; a null tween skips the
            // callback.
            DOShowCharacter(1, 0.5f)?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
        }

        /// <summary>
        /// 初始化类的公共成员
        /// </summary>
        protected override void OnStart()
        {
            if (app)
            {
                m_Animation = app.GetComponent<Animation>();
            }
            if (toggle)
            {
                toggle.DisableSubBtn();
                toggle.EnableAddBtn();
                toggle.onConfirmHandler.AddListener(QueDing);
                toggle.onAddHandler.AddListener(Add);
                toggle.onSubHandler.AddListener(Sub);
            }
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(app, false);
        }

        /// <summary>
        /// 复原动画
        /// </summary>
        /// <returns></returns>
        private IEnumerator R()
        {
            // Waits 9 seconds after QueDing, then resets the clip for the same _Index, so the
            // choice made before confirming is kept.
            yield return new WaitForSeconds(9);
            StopAllAnim();
            ResetAnim("a" + (_Index + 1));
            OpenUIView(UIPanelName.OperatePanel);
        }
    }
}
