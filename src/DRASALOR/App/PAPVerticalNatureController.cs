/*
 * Drives a scene with an introduction on anim1, a five-step concept sequence over anim1 to anim5,
 * and an app exercise where an ArcSlider turns t1 and txt1 shows the angle. The slider scrubs the
 * app clip on app's Animation and calls Check, which turns c1 on only at exactly 90 degrees. On
 * release Up opens tip 0 at 90 and does nothing otherwise. The exercise has one fixed target of 90
 * degrees and no timed restart.
 */
using UnityEngine;
using DG.Tweening;
using DRASALOR.Core;

namespace DRASALOR.App
{
    public class PAPVerticalNatureController : MathCharacterBase
    {
        #region 字段
        [Foldout("对象", true)]
        public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject app;
        [Foldout("App", true)]
        public ArcSlider s1;
        public TextMesh txt1;
        public Transform t1;
        /// <summary>
        /// Shown only while the rounded angle is exactly 90; ClickApp hides it again.
        /// </summary>
        public GameObject c1;
        #endregion

        #region 方法

        #region 导航模式

        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:

                    // Backward at p reverses forward at p+1, e.g. p=1 passes (anim4, anim3); at
                    // p=3 the scene is reset and anim5 is shown directly.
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
                            DOShowCharacter(1f, 0.5f, true);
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

        #endregion

        #region 清除场景

        public override void InitCharacter()
        {
            DOKill(m_Character);
            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(app, false);
            CloseUIViews(UIPanelName.OperatePanel, UIPanelName.TipPanel);
        }

        #endregion

        #region 按钮事件

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim1, true);
            DOShowCharacter(1f, 0.5f, false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2, true);

            DOShowCharacter(1f, 0.5f, false);
        }

        protected override void ClickApp()
        {
            InitCharacter();
            if (s1)
                s1.Init();
            if (txt1)
                txt1.text = "0°";
            SetObjActive(app, true);
            // Clears the marker and label before the show tween, because Check runs only on slider
            // changes and release.
            SetObjActive(c1, false);
            PlayAnim("app", 0);
            SetAnimNormalizedTime("app", 0);
            DOShowCharacter(1f, 0.5f, false)?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
        }

        #endregion

        #region 内部方法

        protected override void OnStart()
        {
            if (app)
                m_Animation = app.GetComponent<Animation>();

            if (s1)
            {
                s1.onValueChanged.AddListener(S1);
                s1.onPointerUp.AddListener(Up);
            }

            // anim1 keeps its scene state; the other step objects and app start hidden.
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(app, false);
        }

        /// <summary>
        /// The slider value sets the app clip's normalized time directly, f=0.5 giving its
        /// midpoint; Check then refreshes the label and marker from t1.
        /// </summary>
        private void S1(float f)
        {
            PlayAnim("app", 0);
            SetAnimNormalizedTime("app", f);

            Check();
        }

        /// <summary>
        /// Clamps t1's local z rotation to 0..180 and rounds it: 89.6 reads 90, shows 90° and turns
        /// c1 on, while 91.2 reads 91 and hides c1.
        /// </summary>
        private int Check()
        {
            int r = Mathf.RoundToInt(Mathf.Clamp(t1.localEulerAngles.z, 0, 180));
            if (txt1)
                txt1.text = r + "°";
            SetObjActive(c1, r == 90);
            return r;
        }


        /// <summary>
        /// Release re-reads the angle; only exactly 90 opens tip 0, and the operate panel stays
        /// open either way.
        /// </summary>
        private void Up()
        {
            if (Check() == 90)
            {
                OpenUIView(UIPanelName.TipPanel, 0);
            }
        }
        #endregion
        #endregion
    }
}
