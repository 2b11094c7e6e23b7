/*
 * Runs a lesson with an introduction panel, five concept panels and an app stage, and the left and
 * right buttons step through the panels by progress number. On the app stage the toggle's add and
 * sub buttons move _Index over 0 to 11. Each step resets the app animation to clip "a" plus the
 * index and then calls Check, which opens the tip panel with a number chosen from _Index. There is
 * no confirm step, so every move gives feedback at once.
 */
using UnityEngine;
using DG.Tweening;
using DRASALOR.Core;

namespace DRASALOR.App
{
    /// <summary>
    // <LineSegmentComparisonController>
    // 比较线段
    /// </summary>
    public class LineSegmentComparisonController : MathCharacterBase
    {
        /// <summary>
        /// anim1 to anim6 are the introduction and concept panels; app carries the Animation that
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
        public GameObject anim2, anim3, anim4, anim5, anim6;
        /// <summary>
        /// 图形
        /// </summary>
        public GameObject app;
        /// <summary>
        /// MI控制器
        /// </summary>
        public MIToggle toggle;
        /// <summary>
        /// 索引
        /// </summary>
        private int _Index;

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
                    // Going back from concept step n hands CommonProgress anim(n+3) and anim(n+2),
                    // so progress 0 returns from anim3 to anim2; progress 4 resets and shows anim6
                    // directly, passing true to DOShowCharacter.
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
                            CommonProgress(anim6, anim5);
                            break;
                        case 4:
                            InitCharacter();
                            SetObjActive(anim6, true);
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
                    // Going forward, progress n moves from anim(n+1) to anim(n+2); for example,
                    // progress 3 goes from anim4 to anim5.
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
                        case 4:
                            CommonProgress(anim5, anim6);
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
            // Every mode entry calls this first, so each one begins with all panels and the app
            // stage switched off and the operate and tip panels closed.
            DOKill(m_Character);
            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(app, false);
            CloseUIViews(UIPanelName.OperatePanel, UIPanelName.TipPanel);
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
            if (toggle)
            {
                toggle.Init();
                toggle.DisableSubBtn();
                toggle.EnableAddBtn();
            }
            // _Index goes back to 0 to match clip "a0" and the toggle state, with sub disabled and
            // add enabled.
            _Index = 0;
            SetObjActive(app, true);
            StopAllAnim();
            ResetAnim("a0");
            // The operate panel opens only when the show tween completes; a null tween skips the
            // callback through the null-conditional.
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
                // Only sub and add are wired; the toggle's cancel and confirm handlers get no
                // listener here.
                toggle.onSubHandler.AddListener(Sub);
                toggle.onAddHandler.AddListener(Add);
                toggle.DisableSubBtn();
                toggle.EnableAddBtn();
            }
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(app, false);
        }

        /// <summary>
        /// 削减
        /// </summary>
        private void Sub()
        {
            // Leaving 11 re-enables add, and the clamp at 0 disables sub, keeping _Index within 0
            // to 11; Check still runs when the clamp leaves _Index unchanged.
            if (_Index == 11)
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
            ResetAnim("a" + _Index);
            Check();
        }

        /// <summary>
        /// 添加
        /// </summary>
        private void Add()
        {
            if (_Index == 0)
            {
                toggle.EnableSubBtn();
            }
            _Index++;
            // Clamped at 11 with add disabled, so clips "a0" to "a11" are the ones reached.
            if (_Index >= 11)
            {
                _Index = 11;
                toggle.DisableAddBtn();
            }
            StopAllAnim();
            ResetAnim("a" + _Index);
            Check();
        }

        /// <summary>
        /// 检测
        /// </summary>
        private void Check()
        {
            // Maps _Index to a tip number. The exact cases are tested before the > 5 fallback so
            // that 7, 8 and 11 keep their own numbers: 5 gives 2, 1 or 3 gives 3, 2 gives 4, 7
            // gives 5, 8 gives 6 and 11 gives 7. After that, 6, 9 and 10 give 1, and only 0 and 4
            // reach 0. For example, _Index 9 skips every exact test and opens tip 1.
            if (_Index == 5)
            {
                OpenUIView(UIPanelName.TipPanel, 2);
                return;
            }
            if (_Index == 1 || _Index == 3)
            {
                OpenUIView(UIPanelName.TipPanel, 3);
                return;
            }
            if (_Index == 2)
            {
                OpenUIView(UIPanelName.TipPanel, 4);
                return;
            }
            if (_Index == 7)
            {
                OpenUIView(UIPanelName.TipPanel, 5);
                return;
            }
            if (_Index == 8)
            {
                OpenUIView(UIPanelName.TipPanel, 6);
                return;
            }
            if (_Index == 11)
            {
                OpenUIView(UIPanelName.TipPanel, 7);
                return;
            }
            if (_Index > 5)
            {
                OpenUIView(UIPanelName.TipPanel, 1);
                return;
            }
            OpenUIView(UIPanelName.TipPanel, 0);
        }
    }
}
