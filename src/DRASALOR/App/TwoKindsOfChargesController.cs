/*
 * Controls a demonstration built from scene objects that are shown one at a time. Introduce shows
 * shu; the Concept steps move through he, yuan, wu, m1, m2 and dian; App shows the app object,
 * whose Animation becomes m_Animation. In App mode, each of BXBtn, BBBtn, XBBtn and XXBtn closes
 * the tip panel, hides the operate panel's buttons and plays the matching clip. When that clip
 * ends, its callback stops all animation, resets "idle", opens the tip panel with an index and
 * shows the buttons again. InitCharacter hides every object and closes both panels, and each page
 * entry calls it first. OnStart binds the clip-end callbacks that Destroy removes.
 */
using DRASALOR.Core;
using UnityEngine;
using BtnState = DRASALOR.App.BtnState;
using DG.Tweening;
// ReSharper disable All

namespace DRASALOR.App
{
    public class TwoKindsOfChargesController : PhysicsCharacterBase
    {
        /// <summary>
        /// The Introduce object. Unlike the others, OnStart does not hide it, so it keeps its scene
        /// state at startup.
        /// </summary>
        [Foldout("对象", true)]
        public GameObject shu;
        public GameObject he;
        public GameObject yuan;
        public GameObject wu;

        public GameObject m1;
        public GameObject m2;
        public GameObject dian;
        /// <summary>
        /// Holds the Animation with the "idle", "bx", "bb", "xb" and "xx" clips; OnStart takes it
        /// as m_Animation.
        /// </summary>
        public GameObject app;

        private TwoKindsOfChargesOperatePanel _OperatePanel;
        #region 绑定回调
        /// <summary>
        /// Hides the choice buttons while "bx" plays; BX shows them again when the clip ends.
        /// </summary>
        public void BXBtn()
        {
            CloseUIView(UIPanelName.TipPanel);
            if (_OperatePanel)
            {
                _OperatePanel.ShowBtn(false);
            }

            PlayAnim("bx", .5f);
        }

        public void BBBtn()
        {
            CloseUIView(UIPanelName.TipPanel);
            if (_OperatePanel)
            {
                _OperatePanel.ShowBtn(false);
            }

            PlayAnim("bb", 0.5f);
        }

        public void XBBtn()
        {
            CloseUIView(UIPanelName.TipPanel);
            if (_OperatePanel)
            {
                _OperatePanel.ShowBtn(false);
            }

            PlayAnim("xb", 0.5f);
        }

        public void XXBtn()
        {
            CloseUIView(UIPanelName.TipPanel);
            if (_OperatePanel)
            {
                _OperatePanel.ShowBtn(false);
            }

            PlayAnim("xx", 0.5f);
        }
        #endregion

        #region 实现基类方法
        /// <summary>
        /// Left-button handler. Concept step n shows the nth object of he, yuan, wu, m1, m2, dian
        /// and hides the one after it. Step 5 instead re-initialises to leave the App page, hiding
        /// app and closing the panels before showing dian. App progress is not handled here.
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
                            SetObjActive(yuan, false);
                            SetObjActive(he);
                            DOShowCharacter();
                            break;
                        case 1:
                            SetObjActive(wu, false);
                            SetObjActive(yuan);
                            DOShowCharacter();
                            break;
                        case 2:
                            SetObjActive(m1, false);
                            SetObjActive(wu);
                            DOShowCharacter();
                            break;
                        case 3:
                            SetObjActive(m2, false);
                            SetObjActive(m1);
                            DOShowCharacter();
                            break;
                        case 4:
                            SetObjActive(dian, false);
                            SetObjActive(m2);
                            DOShowCharacter();
                            break;
                        case 5:
                            InitCharacter();
                            SetObjActive(dian);
                            DOShowCharacter();
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// Right-button handler. Concept step n hides the previous object (shu before step 0) and
        /// shows its own. Any progress on the App page re-enters through ClickApp.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            SetObjActive(shu, false);
                            SetObjActive(he);
                            DOShowCharacter();
                            break;
                        case 1:
                            SetObjActive(he, false);
                            SetObjActive(yuan);
                            DOShowCharacter();
                            break;
                        case 2:
                            SetObjActive(yuan, false);
                            SetObjActive(wu);
                            DOShowCharacter();
                            break;
                        case 3:
                            SetObjActive(wu, false);
                            SetObjActive(m1);
                            DOShowCharacter();
                            break;
                        case 4:
                            SetObjActive(m1, false);
                            SetObjActive(m2);
                            DOShowCharacter();
                            break;
                        case 5:
                            SetObjActive(m2, false);
                            SetObjActive(dian);
                            DOShowCharacter();
                            break;
                    }

                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Hides every demonstration object, shu included, and closes the tip and operate panels.
        /// All three page entries call it first, so no object from another page stays visible.
        /// </summary>
        public override void InitCharacter()
        {
            DOKill(m_Character);
            SetObjActive(shu,false);
            SetObjActive(he, false);
            SetObjActive(yuan, false);
            SetObjActive(wu, false);
            SetObjActive(m1, false);
            SetObjActive(m2, false);
            SetObjActive(dian, false);
            SetObjActive(app, false);

            CloseUIView(UIPanelName.TipPanel);
            if (_OperatePanel)
                _OperatePanel.ClosePanel();
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(shu);
            // Passes isKill: false; InitCharacter has just run DOKill on m_Character.
            DOShowCharacter(isKill: false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(he);
            DOShowCharacter(isKill: false);
        }

        /// <summary>
        /// Resets "idle" before the show tween, and opens the operate panel only once that tween
        /// completes.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(app);

            ResetAnim("idle");
            DOShowCharacter(isKill: false)
                .OnComplete(() =>
                {
                    OpenUIView(UIPanelName.OperatePanel);
                });
        }
        #endregion
        #region 周期

        /// <summary>
        /// Replaces m_Animation with the app object's Animation, so the end callbacks below are
        /// bound to its clips. Without app, m_Animation keeps what it held before.
        /// </summary>
        protected override void OnStart()
        {
            _OperatePanel = GetUIViewT<TwoKindsOfChargesOperatePanel>(UIPanelName.OperatePanel);
            if (app)
                m_Animation = app.GetComponent<Animation>();

            m_Animation
                .AddClipEndCallback("xx", XX)
                .AddClipEndCallback("xb", XB)
                .AddClipEndCallback("bb", BB)
                .AddClipEndCallback("bx", BX);

            // Hides every page object except shu.
            SetObjActive(he, false);
            SetObjActive(yuan, false);
            SetObjActive(wu, false);
            SetObjActive(m1, false);
            SetObjActive(m2, false);
            SetObjActive(dian, false);
            SetObjActive(app, false);
        }

        protected override void Destroy()
        {
            m_Animation
                .RemoveClipEndCallback("xx", XX)
                .RemoveClipEndCallback("xb", XB)
                .RemoveClipEndCallback("bb", BB)
                .RemoveClipEndCallback("bx", BX);
        }
        #endregion
        #region 动画执行结束回调
        /// <summary>
        /// BX and XB both open tip index 2, BB opens 0 and XX opens 1. Each callback also calls
        /// ShowBtn, so another choice can be made.
        /// </summary>
        void BX()
        {
            StopAllAnim();

            ResetAnim("idle");
            OpenUIView(UIPanelName.TipPanel, 2);

            if (_OperatePanel)
            {
                _OperatePanel.ShowBtn();
            }
        }

        void BB()
        {
            StopAllAnim();

            ResetAnim("idle");
            OpenUIView(UIPanelName.TipPanel, 0);

            if (_OperatePanel)
            {
                _OperatePanel.ShowBtn();
            }

        }

        void XB()
        {
            StopAllAnim();

            ResetAnim("idle");
            OpenUIView(UIPanelName.TipPanel, 2);

            if (_OperatePanel)
            {
                _OperatePanel.ShowBtn();
            }
        }

        void XX()
        {
            StopAllAnim();

            ResetAnim("idle");
            OpenUIView(UIPanelName.TipPanel, 1);

            if (_OperatePanel)
            {
                _OperatePanel.ShowBtn();
            }
        }
        #endregion
    }
}
