/*
 * Drives a lesson view with Introduce (anim1), Concept (anim2 to anim5, moved through in pairs by
 * CommonProgress) and App modes. In App mode two ArcSliders scrub animation clips "a" and "b" on
 * the app object. After each change the z rotation of t1 or t2 is read back as a whole-degree
 * angle in 0 to 180. Each angle is written to its TextMesh, and c1 or c2 is shown when its angle
 * is exactly 90. Releasing a slider opens TipPanel with index 0 or 1, chosen from the two angles.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    public class LAPVerticalNatureController : MathCharacterBase
    {
        [Foldout("对象", true)]
        public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject app;

        [Foldout("App", true)]
        public ArcSlider s1;
        public ArcSlider s2;
        public TextMesh txt1;
        public TextMesh txt2;
        public Transform t1;
        public Transform t2;
        public GameObject c1;
        public GameObject c2;

        // 0-180
        private int _Angle1 = 60;

        // 0-180
        private int _Angle2 = 30;

        /// <summary>
        /// Going back calls CommonProgress with the higher step first, for example progress 1
        /// passes anim4 then anim3; progress 3 instead resets everything and shows only anim5.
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
                            InitCharacter();
                            SetObjActive(anim5);
                            DOShowCharacter(1f, 0.5f);
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// Going forward passes the lower step first: progress n passes anim(n+1) and then
        /// anim(n+2).
        /// </summary>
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

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim1);
            DOShowCharacter(1f, 0.5f, false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2);
            DOShowCharacter(1f, 0.5f, false);
        }

        protected override void ClickApp()
        {
            // The values set here match the field initialisers of 60 and 30, so the labels agree
            // with the stored angles before any slider moves; neither is 90, so both markers start
            // hidden.
            InitCharacter();

            if (s1) s1.Init();
            if (s2) s2.Init();
            if (txt1) txt1.text = @"60°";
            if (txt2) txt2.text = @"30°";
            _Angle1 = 60;
            _Angle2 = 30;

            SetObjActive(app);
            SetObjActive(c1, false);
            SetObjActive(c2, false);

            ResetAnim("idle");
            DOShowCharacter(1f, 0.5f, false)?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
        }

        protected override void OnStart()
        {
            if (app)
            {
                m_Animation = app.GetComponent<Animation>();
            }

            if (s1)
            {
                s1.onValueChanged.AddListener(S1);
                s1.onPointerUp.AddListener(Up1);
            }

            if (s2)
            {
                s2.onValueChanged.AddListener(S2);
                s2.onPointerUp.AddListener(Up2);
            }

            // Puts clip "a" on layer 1 once, before any slider can play it.
            SetAnimLayer("a", 1);

            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(app, false);
        }

        /// <summary>
        /// Plays "a" at speed 0 and sets its normalized time to the slider value, so the clip
        /// follows the slider instead of running on its own; Check1 then reads t1 after the time is
        /// set.
        /// </summary>
        private void S1(float f)
        {
            PlayAnim("a", 0f);
            SetAnimNormalizedTime("a", f);
            Check1();
        }

        private void S2(float f)
        {
            PlayAnim("b", 0f);
            SetAnimNormalizedTime("b", f);
            Check2();
        }

        private void Check1()
        {
            // localEulerAngles.z lies in 0..360; it is unwrapped around 90, so a value just below
            // 360 reads as 0, and then clamped to 0..180. For example, 200 is shown as 180°. c1
            // marks exactly 90°.
            _Angle1 = Mathf.RoundToInt(Mathf.Clamp(90f + Mathf.DeltaAngle(90f, t1.localEulerAngles.z), 0f, 180f));
            if (txt1) txt1.text = _Angle1 + @"°";
            SetObjActive(c1, _Angle1 == 90);
        }

        private void Check2()
        {
            // Uses the same unwrapping and clamping as Check1, applied to t2; for example a z of
            // 350 reads as -10 and is clamped to 0°.
            _Angle2 = Mathf.RoundToInt(Mathf.Clamp(90f + Mathf.DeltaAngle(90f, t2.localEulerAngles.z), 0f, 180f));
            if (txt2) txt2.text = _Angle2 + @"°";
            SetObjActive(c2, _Angle2 == 90);
        }

        /// <summary>
        /// The tip is checked only when the slider is released, not on every value change, after a
        /// final read of the angle.
        /// </summary>
        private void Up1()
        {
            Check1();
            CheckOver();
        }

        private void Up2()
        {
            Check2();
            CheckOver();
        }

        private void CheckOver()
        {
            // Tip 0 is chosen when the angles are equal or when one is 180 and the other 0, and
            // tip 1 otherwise; for example, 60 and 60 or 180 and 0 give 0, while 60 and 30 give 1.
            OpenUIView(UIPanelName.TipPanel, _Angle1 == _Angle2 || (_Angle1 == 180 && _Angle2 == 0) || (_Angle1 == 0 && _Angle2 == 180) ? 0 : 1);
        }
    }
}
