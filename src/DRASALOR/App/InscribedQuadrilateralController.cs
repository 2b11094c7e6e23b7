/*
 * Steps through a chain of seven concept objects, anim1 to anim7, with CommonProgress, and offers
 * an app stage with an arc slider. Dragging the slider scrubs clip "a" on the app object's
 * Animation. Check then reads the z rotation of transform t and writes an angle and its supplement
 * to four labels. Click flips _IsClick and hides the objects in g while it is set; the same flag
 * picks the tip shown when the slider is released.
 */
using System.Runtime.CompilerServices;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;


namespace DRASALOR.App
{
    public class InscribedQuadrilateralController : MathCharacterBase
    {
        [Core.Foldout("对象", true)]
        public GameObject anim1;

        public GameObject anim2;

        public GameObject anim3;

        public GameObject anim4;

        public GameObject anim5;

        public GameObject anim6;

        public GameObject anim7;

        public GameObject app;

        [Core.Foldout("App", true)]
        public GameObject[] g;

        public Transform t;

        public Core.ArcSlider s;

        public TextMesh t1_1;
        public TextMesh t1_2;
        public TextMesh t2_1;
        public TextMesh t2_2;

        /// <summary>
        /// Each call flips _IsClick; the objects in g are visible only while it is false.
        /// </summary>
        public void Click()
        {
            _IsClick = !_IsClick;
            SetObjsActive(g, !_IsClick);
        }

        /// <summary>
        /// ClickApp resets this to false; on slider release it picks tip 1 when set and 0 when
        /// clear.
        /// </summary>
        private bool _IsClick;

        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    SwitchTagBack(-1);
                    // Going back from progress p moves from anim(p+3) to anim(p+2), e.g. p = 0
                    // goes from anim3 to anim2. At 5 the scene is reset and anim7 is shown
                    // directly.
                    switch (progress)
                    {
                        case 0:
                            CommonProgress(anim3, anim2, true);
                            break;
                        case 1:
                            CommonProgress(anim4, anim3, true);
                            break;
                        case 2:
                            CommonProgress(anim5, anim4, true);
                            break;
                        case 3:
                            CommonProgress(anim6, anim5, true);
                            break;
                        case 4:
                            CommonProgress(anim7, anim6, true);
                            break;
                        case 5:
                            InitCharacter();
                            SetObjActive(anim7, true);
                            DOShowCharacter(1, .5f, true);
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
                    SwitchTagSeq(-1);
                    // Going forward from progress p moves from anim(p+1) to anim(p+2), so p = 5
                    // reaches anim7.
                    switch (progress)
                    {
                        case 0:
                            CommonProgress(anim1, anim2, true);
                            break;
                        case 1:
                            CommonProgress(anim2, anim3, true);
                            break;
                        case 2:
                            CommonProgress(anim3, anim4, true);
                            break;
                        case 3:
                            CommonProgress(anim4, anim5, true);
                            break;
                        case 4:
                            CommonProgress(anim5, anim6, true);
                            break;
                        case 5:
                            CommonProgress(anim6, anim7, true);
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
            // Every stage object is hidden, so each Click method can turn on just its own.
            DOKill(m_Character);
            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(anim7, false);
            SetObjActive(app, false);
            SwitchTagSeq();
            CloseUIViews(Core.UIPanelName.OperatePanel, Core.UIPanelName.TipPanel);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim1, true);
            DOShowCharacter(1, .5f);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2, true);
            DOShowCharacter(1, .5f);
        }

        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(app, true);
            // A new app stage shows g again and clears _IsClick, so the state from an earlier
            // visit does not carry over.
            SetObjsActive(g, true);
            _IsClick = false;
            s.Init();
            PlayAnim("a", 0);
            SetAnimNormalizedTime("a", 0);
            // The labels start at 50° and its supplement 130°, the lower clamp bound used in
            // Check.
            SetText(t1_1, "50°");
            SetText(t1_2, "50°");
            SetText(t2_1, "130°");
            SetText(t2_2, "130°");

            DOShowCharacter(1, .5f).OnComplete(() => { OpenUIView(Core.UIPanelName.OperatePanel); });
        }

        protected override void OpenAnimEnd()
        {
            OpenUIView(Core.UIPanelName.TagPanel);
        }

        protected override void OnStart()
        {
            if (app)
            {
                // m_Animation comes from app, so PlayAnim and SetAnimNormalizedTime in this class
                // act on the app object's clip.
                m_Animation = app.GetComponent<Animation>();
            }

            s.onValueChanged.AddListener(f =>
            {
                PlayAnim("a", 0);
                // The arc slider's value goes straight in as the clip's normalized time.
                SetAnimNormalizedTime("a", f);
                Check();
            });
            s.onPointerUp.AddListener(() =>
            {
                Check();
                OpenUIView((Core.UIPanelName)15, _IsClick ? 1 : 0);
            });
        }

        void Check()
        {
            // The z rotation is kept within 50 to 130 and rounded, and the opposite labels get 180
            // minus it. For example, z = 70.4 gives 70° and 110°, while z = 20 clamps to 50° and
            // 130°.
            var t1 = Mathf.RoundToInt(Mathf.Clamp(t.localEulerAngles.z, 50, 130));
            SetText(t1_1, t1 + "°");
            SetText(t1_2, t1 + "°");
            SetText(t2_1, 180 - t1 + "°");
            SetText(t2_2, 180 - t1 + "°");
        }
    }
}
