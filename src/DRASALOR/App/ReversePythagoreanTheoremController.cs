/*
 * Drives the converse-of-the-Pythagorean-theorem lesson with the same three modes and concept
 * stepping as the forward lesson, but never touches the tag sequence. Its app mode cycles through
 * eight animation states, a0 to a7, tracked by _Index. One MIToggle steps this index forward and
 * back with wraparound. After each step the matching clip is reset, and Check opens a tip for
 * states 3, 4 and 7 or closes the tip for the rest.
 */
using DG.Tweening;
using DRASALOR.App;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    public class ReversePythagoreanTheoremController : MathCharacterBase
    {
        #region 字段
        /// <summary>
        /// Current app state, kept within 0..7. ClickApp sets it to 0, and the toggle handlers wrap
        /// it at both ends.
        /// </summary>
        private int _Index;

        [Foldout("对象", true)]
        public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject anim6;
        public GameObject app;

        /// <summary>
        /// Toggle whose add and sub events step _Index; every use is guarded by a null check, so it
        /// may be left unassigned.
        /// </summary>
        public MIToggle t;
        #endregion

        #region 方法
        /// <summary>
        /// Backward concept stepping as in the forward lesson: progress n pairs anim(n+2) with
        /// anim(n+1), and progress 4 resets the scene and shows anim6 directly.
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
                            DOShowCharacter(1f, 0.5f, true);
                            break;
                    }
                    break;
                default:
                case BtnState.App:
                    break;
            }
        }
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    break;
                case BtnState.Concept:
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
        /// Same reset as the forward lesson, except the tag sequence is left unchanged.
        /// </summary>
        public override void InitCharacter()
        {
            DOKill(m_Character, false);
            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(app, false);
            CloseUIViews(UIPanelName.OperatePanel, UIPanelName.TipPanel);
        }
        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim1, true);
            DOShowCharacter();
        }
        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2, true);
            DOShowCharacter();
        }
        /// <summary>
        /// Returns the app to state a0 and resets the toggle with false before the show tween. The
        /// operate panel opens only when that tween exists and completes.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(app, true);
            ResetAnim("a0");
            _Index = 0;
            if (t)
            {
                t.Init(false);
            }
            Tweener tween = DOShowCharacter();
            if (tween == null)
                return;
            tween.OnComplete(() => OpenUIView(UIPanelName.OperatePanel));
        }
        protected override void OnStart()
        {
            // The Animation component on the app root is stored in the inherited m_Animation
            // field.
            if (app)
            {
                m_Animation = app.GetComponent<Animation>();
            }
            if (t)
            {
                // Adding past 7 wraps to 0: for example, 7 becomes 8, then 0, and clip a0 is
                // reset. Sub wraps 0 to 7 in the same way.
                t.onAddHandler.AddListener(() =>
                {
                    _Index++;
                    if (_Index > 7)
                    {
                        _Index = 0;
                    }
                    ResetAnim("a" + _Index);
                    Check();
                });
                t.onSubHandler.AddListener(() =>
                {
                    _Index--;
                    if (_Index < 0)
                    {
                        _Index = 7;
                    }
                    ResetAnim("a" + _Index);
                    Check();
                });
            }
        }
        /// <summary>
        /// Maps states to tip content: 3 to 0, 4 to 1 and 7 to 2. Any other state closes the tip,
        /// so an earlier tip does not stay open.
        /// </summary>
        private void Check()
        {
            if (_Index == 3)
            {
                OpenUIView(UIPanelName.TipPanel, 0);
            }
            else if (_Index == 4)
            {
                OpenUIView(UIPanelName.TipPanel, 1);
            }
            else
            {
                if (_Index == 7)
                {
                    OpenUIView(UIPanelName.TipPanel, 2);
                }
                else
                {
                    CloseUIView(UIPanelName.TipPanel);
                }
            }
        }
        #endregion
    }
}
