/*
 * Runs a lesson with an introduction panel, five concept panels and a drawing stage, switching
 * between them as the left and right buttons report a state and a progress step. On the drawing
 * stage the toggle's add and sub buttons move _Index over positions 0 to 10, and each step resets
 * the app animation to clip "a" plus the position. A first confirm stores the position in _Choose
 * and sets _IsChoose, after which HuiTu lights the xian pieces between the two positions on every
 * step. A second confirm names the figure, treating positions 3 and 7 as A and B, and the ca
 * button plays clip "ca", whose end event runs Ca to start the stage over.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DRASALOR.Core;

namespace DRASALOR.App
{
    /// <summary>
    // <LineRaySegmentController>
    // 直线射线线段
    /// </summary>
    public class LineRaySegmentController : MathCharacterBase
    {
        /// <summary>
        /// anim1 to anim6 are the introduction and concept panels that the button handlers step
        /// through, and app carries the Animation component that OnStart stores in m_Animation.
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
        /// 作图
        /// </summary>
        [Foldout("app", true)]
        public Button bi;
        /// <summary>
        /// 撤销
        /// </summary>
        public Button ca;
        /// <summary>
        /// MI控制器
        /// </summary>
        public MIToggle toggle;
        /// <summary>
        /// 线
        /// </summary>
        public GameObject[] xian;
        /// <summary>
        /// 是否选择
        /// </summary>
        private bool _IsChoose;
        /// <summary>
        /// 索引
        /// </summary>
        private int _Index;
        /// <summary>
        /// 第一次选择的点
        /// </summary>
        private int _Choose;

        /// <summary>
        /// 点击左侧按钮
        /// </summary>
        /// <param name="btnState"></param>
        /// <param name="progress"></param>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            // Going back, each concept step hands CommonProgress the panel being left and the one
            // before it, so progress 2 goes from anim5 to anim4; progress 4 instead resets
            // everything and shows anim6 directly, passing true to DOShowCharacter.
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    SwitchTagBack();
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
            // Going forward, progress n hands CommonProgress anim(n+1) and anim(n+2), so progress
            // 0 leaves anim1 for anim2 and progress 4 leaves anim5 for anim6; the App state opens
            // the drawing stage.
            switch (btnState)
            {
                case BtnState.Concept:
                    SwitchTagSeq();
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
            // Every mode entry calls this first, so each one starts with all panels and the app
            // stage switched off and the operate and tip panels closed.
            DOKill(m_Character);
            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(app, false);
            SwitchTagSeq();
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
            // The toggle keeps whatever button state the last add or sub left, so it is put back
            // to the start: sub off, because _Index returns to 0, and add on.
            if (toggle)
            {
                toggle.Init();
                toggle.DisableSubBtn();
                toggle.EnableAddBtn();
            }
            // All three drawing fields reset together; if _IsChoose stayed set, the next add or
            // sub would redraw lines from an old _Choose.
            _IsChoose = false;
            _Index = 0;
            _Choose = 0;
            SetObjActive(app, true);
            SetObjActive(bi, true);
            SetObjActive(ca, false);
            SetObjsActive(xian, false);
            StopAllAnim();
            ResetAnim("a0");
            // The operate panel opens only from the tween's completion callback; if
            // DOShowCharacter returns null, the null-conditional skips OnComplete and the panel is
            // not opened here.
            DOShowCharacter(1, 0.5f)?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
        }

        /// <summary>
        /// 开启动画结束
        /// </summary>
        protected override void OpenAnimEnd()
        {
            OpenUIView(UIPanelName.TagPanel);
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
                toggle.onSubHandler.AddListener(Sub);
                toggle.onAddHandler.AddListener(Add);
                toggle.onCancelHandler.AddListener(Cancel);
                toggle.onConfirmHandler.AddListener(Confirm);
                toggle.DisableSubBtn();
                toggle.EnableAddBtn();
            }
            // Pressing ca only closes the operate panel and starts clip "ca"; the reset itself
            // waits for that clip's end event, which runs Ca, and Destroy removes the event again.
            ca.AddListener(() =>
            {
                CloseUIView(UIPanelName.OperatePanel);
                PlayAnim("ca");
            });
            AddAnimEndEvent("ca", Ca);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjsActive(xian, false);
            SetObjActive(app, false);
        }

        /// <summary>
        /// 销毁
        /// </summary>
        protected override void Destroy()
        {
            RemoveAnimEndEvent("ca", Ca);
        }

        /// <summary>
        /// 削减
        /// </summary>
        private void Sub()
        {
            // Leaving 10 re-enables add, and the decrement is clamped at 0 with sub disabled
            // there, so _Index stays within 0 to 10.
            if (_Index == 10)
            {
                toggle.EnableAddBtn();
            }
            _Index--;
            if (_Index <= 0)
            {
                _Index = 0;
                toggle.DisableSubBtn();
            }
            // While a first point is held, standing on it again offers cancel instead of confirm;
            // with _Choose 4, sub from 5 to 4 shows cancel and sub again to 3 shows confirm.
            if (_IsChoose && _Index == _Choose)
            {
                toggle.ActiveCancel();
            }
            else
            {
                toggle.ActiveConfirm();
            }
            StopAllAnim();
            // The clip name follows the position, so _Index 7 resets clip "a7"; clips "a0" to
            // "a10" are the ones reached.
            ResetAnim("a" + _Index);
            if (_IsChoose)
            {
                HuiTu();
            }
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
            if (_Index >= 10)
            {
                _Index = 10;
                toggle.DisableAddBtn();
            }
            if (_IsChoose && _Index == _Choose)
            {
                toggle.ActiveCancel();
            }
            else
            {
                toggle.ActiveConfirm();
            }
            StopAllAnim();
            ResetAnim("a" + _Index);
            if (_IsChoose)
            {
                HuiTu();
            }
        }

        /// <summary>
        /// 绘图
        /// </summary>
        private void HuiTu()
        {
            // Lights xian[i] for every i from the smaller of _Index and _Choose up to just below
            // the larger, and switches the rest off. With _Choose 3 and _Index 7, pieces 3 to 6
            // light in either order, and equal positions light none. The loop is bounded by
            // xian.Length, so a shorter array just lights fewer pieces.
            for (int i = 0; i < xian.Length; i++)
            {
                if (_Index < _Choose && i >= _Index && i < _Choose)
                {
                    SetObjActive(xian[i], true);
                    continue;
                }
                if (_Index > _Choose && i < _Index && i >= _Choose)
                {
                    SetObjActive(xian[i], true);
                    continue;
                }
                SetObjActive(xian[i], false);
            }
        }

        /// <summary>
        /// 取消
        /// </summary>
        private void Cancel()
        {
            // Dropping the first point leaves _Index where it is, so the next confirm starts a new
            // drawing from the current position.
            _IsChoose = false;
            SetObjsActive(xian, false);
            toggle.ActiveConfirm();
            OpenUIView(UIPanelName.TipPanel, "取消作图");
        }

        /// <summary>
        /// 确认
        /// </summary>
        private void Confirm()
        {
            if (_IsChoose)
            {
                // After a second confirm, bi is hidden and ca is shown for every outcome,
                // including the invalid one, so the stage is restarted through ca; _IsChoose stays
                // set.
                SetObjActive(bi, false);
                SetObjActive(ca, true);
                // && binds tighter than ||, so each test pairs one end at 3 or 7 with the other
                // end, whichever was confirmed first. The order is: exactly 3 and 7 give segment
                // AB, 3 with a point past 7 gives ray AB, 7 with a point before 3 gives ray BA,
                // and one end below 3 with the other above 7 gives line AB. For example, _Choose 1
                // and _Index 9 reach the line case, while 3 and 5 fall through to the invalid tip.
                if (_Choose == 3 && _Index == 7 || _Index == 3 && _Choose == 7)
                {
                    OpenUIView(UIPanelName.TipPanel, "作出线段AB");
                    return;
                }
                if (_Choose == 3 && _Index > 7 || _Index == 3 && _Choose > 7)
                {
                    OpenUIView(UIPanelName.TipPanel, "作出射线AB");
                    return;
                }
                if (_Choose == 7 && _Index < 3 || _Index == 7 && _Choose < 3)
                {
                    OpenUIView(UIPanelName.TipPanel, "作出射线BA");
                    return;
                }
                if (_Choose < 3 && _Index > 7 || _Choose > 7 && _Index < 3)
                {
                    OpenUIView(UIPanelName.TipPanel, "作出直线AB");
                    return;
                }
                OpenUIView(UIPanelName.TipPanel, "作图无效，需同时包含AB两点");
                return;
            }
            // The first confirm only records the start; _Index now equals _Choose, so the toggle
            // switches to cancel.
            _IsChoose = true;
            _Choose = _Index;
            toggle.ActiveCancel();
            OpenUIView(UIPanelName.TipPanel, "开始作图");
        }

        /// <summary>
        /// 撤销
        /// </summary>
        private void Ca()
        {
            // Same reset as ClickApp, but the operate panel opens at once instead of after a show
            // tween.
            InitCharacter();
            if (toggle)
            {
                toggle.Init();
                toggle.DisableSubBtn();
                toggle.EnableAddBtn();
            }
            _IsChoose = false;
            _Index = 0;
            _Choose = 0;
            SetObjActive(app, true);
            SetObjActive(bi, true);
            SetObjActive(ca, false);
            SetObjsActive(xian, false);
            StopAllAnim();
            ResetAnim("a0");
            OpenUIView(UIPanelName.OperatePanel);
        }
    }
}
