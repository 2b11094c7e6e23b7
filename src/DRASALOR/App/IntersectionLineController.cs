using DG.Tweening;
using DRASALOR.Core;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace DRASALOR.App
{
    // 11.两直线相交
    public class IntersectionLineController : MathCharacterBase
    {
        [Foldout("对象", true)]
        public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject app;

        [Foldout("App", true)]
        public CircleSlider s;
        public TextMesh t;
        public TextMesh t2;
        public Transform t1;
        public GameObject[] jiao;

        /// <summary>
        /// Target picked in ClickApp from jiao. Up reads its name to decide which angle counts as
        /// correct.
        /// </summary>
        GameObject _O;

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
                        case 0: CommonProgress(anim3, anim2, true); break;
                        case 1: CommonProgress(anim4, anim3, true); break;
                        case 2: CommonProgress(anim5, anim4, true); break;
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
                        case 0: CommonProgress(anim1, anim2, true); break;
                        case 1: CommonProgress(anim2, anim3, true); break;
                        case 2: CommonProgress(anim3, anim4, true); break;
                        case 3: CommonProgress(anim4, anim5, true); break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        public override void InitCharacter()
        {
            StopAllCoroutines();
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
            SetObjActive(anim1, true);
            DOShowCharacter(1f, 0.5f);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2, true);
            DOShowCharacter(1f, 0.5f);
        }

        protected override void ClickApp()
        {
            InitCharacter();

            if (s)
            {
                s.Init();
            }
            if (t)
            {
                // The readouts start at 0° and 360°, the same pair Check gives for z = 0.
                t.text = "0°";
            }
            if (t2)
            {
                t2.text = "360°";
            }

            SetObjActive(app, true);
            // All jiao are hidden first, so only the target chosen next is left for the learner to
            // see.
            SetObjsActive(jiao, false);
            _O = jiao.GetRandom().Show();
            // With speed 0 the clip does not advance on its own. Setting normalized time 0 poses
            // the line at the clip's start until the slider moves it.
            PlayAnim("app", 0f);
            SetAnimNormalizedTime("app", 0f);

            DOShowCharacter(1f, 0.5f)?.OnComplete(() =>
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
            if (s)
            {
                s.onValueChanged.AddListener(S);
                s.onPointerUp.AddListener(Up);
            }
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(app, false);
            SetObjsActive(jiao, false);
        }

        /// <summary>
        /// The slider value is used directly as the clip's normalized time, so 0.5 poses the line
        /// halfway through "app".
        /// </summary>
        void S(float f)
        {
            PlayAnim("app", 0f);
            SetAnimNormalizedTime("app", f);
            Check();
        }

        int Check()
        {
            // The z angle is clamped to 0..360 and rounded to whole degrees, so 359.6 becomes 360.
            // t shows z and t2 shows 360 − z; z = 120 gives 120° and 240°.
            int z = Mathf.RoundToInt(Mathf.Clamp(t1.localEulerAngles.z, 0f, 360f));
            if (t)
            {
                t.text = z + "°";
            }
            if (t2)
            {
                t2.text = (360 - z) + "°";
            }
            return z;
        }

        /// <summary>
        /// Checks only on release, so dragging through the correct angle does not count until the
        /// slider is let go there.
        /// </summary>
        void Up()
        {
            if (_O)
            {
                bool b = false;
                int z = Check();
                // Each target name is accepted when z equals 360 minus that value, so "60" needs z
                // = 300, when t2 reads 60°. The match is exact after rounding, and names outside
                // these eight never succeed.
                switch (_O.name)
                {
                    case "30":
                        if (z == 330)
                        {
                            b = true;
                        }
                        break;
                    case "60":
                        if (z == 300)
                        {
                            b = true;
                        }
                        break;
                    case "90":
                        if (z == 270)
                        {
                            b = true;
                        }
                        break;
                    case "120":
                        if (z == 240)
                        {
                            b = true;
                        }
                        break;
                    case "240":
                        if (z == 120)
                        {
                            b = true;
                        }
                        break;
                    case "270":
                        if (z == 90)
                        {
                            b = true;
                        }
                        break;
                    case "300":
                        if (z == 60)
                        {
                            b = true;
                        }
                        break;
                    case "330":
                        if (z == 30)
                        {
                            b = true;
                        }
                        break;
                }
                if (b)
                {
                    OpenUIView(UIPanelName.TipPanel, 0);
                    CloseUIView(UIPanelName.OperatePanel);
                    StartCoroutine(nameof(I));
                }
            }
        }

        IEnumerator I()
        {
            yield return new WaitForSeconds(8f);
            ClickApp();
        }
    }
}
