/*
 * Runs a geometry lesson in two stages: a step-by-step concept sequence, and an interactive "App"
 * stage where two circular sliders rotate two lines. In the App stage, each slider scrubs its own
 * animation clip, reads the driven transform's z rotation back as a whole degree, and stores it in
 * _A1 or _A2. Check compares those two stored angles on every drag to recolour both meshes green
 * or red. It is checked again on release, to decide whether TipPanel opens. ClickApp resets all of
 * this shared state before the stage is shown.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    public class ParallelLineController : MathCharacterBase
    {
        /// <summary>
        /// Pose roots for the concept steps; InitCharacter hides all of them before any step is
        /// shown.
        /// </summary>
        [Foldout("对象", true)]
        public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;

        public GameObject app;
        [Foldout("App", true)]
        public CircleSlider s1;
        public CircleSlider s2;
        public TextMesh tx1_1;
        public TextMesh tx1_2;
        public TextMesh tx2_1;
        public TextMesh tx2_2;
        public Transform t1;
        public Transform t2;
        public MeshRenderer m1;
        public MeshRenderer m2;
        /// <summary>
        /// Last rounded z angles of t1 and t2, in whole degrees from 0 to 360; Check reads only
        /// these, so they must be refreshed by Check1/Check2 before it runs.
        /// </summary>
        int _A1;
        int _A2;

        /// <summary>
        /// Left steps back through the concept poses; progress 3 rebuilds the last pose from
        /// scratch rather than pairing two objects.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    // The pairs mirror ClickBtnRight, e.g. progress 0 here pairs anim3 with anim2,
                    // where the right button pairs anim1 with anim2.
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
                case BtnState.App:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Right steps forward through the concept poses, and in the App state restarts the
        /// interactive stage.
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
        /// <summary>
        /// Shared reset for every stage: kills running tweens on m_Character, hides all pose roots
        /// and the App root, and closes both panels.
        /// </summary>
        public override void InitCharacter()
        {
            m_Character.DOKill();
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
            DOShowCharacter(1, 0.5f);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2, true);
            DOShowCharacter(1, 0.5f);
        }

        /// <summary>
        /// Both angles return to 0 and the labels to 0°/360°, so Check starts from a known state
        /// before any drag.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            if (s1) s1.Init();
            if (s2) s2.Init();
            if (tx1_1) tx1_1.text = "0°";
            if (tx1_2) tx1_2.text = "360°";
            if (tx2_1) tx2_1.text = "0°";
            if (tx2_2) tx2_2.text = "360°";
            _A1 = 0;
            _A2 = 0;

            SetObjActive(app, true);
            SetSharedMaterialColor(m1, Color.red);
            SetSharedMaterialColor(m2, Color.red);
            // Both clips are posed at normalized time 0 so the lines match the reset sliders.
            PlayAnim("app1", 0, PlayMode.StopSameLayer);
            SetAnimNormalizedTime("app1", 0);
            PlayAnim("app2", 0, PlayMode.StopSameLayer);
            SetAnimNormalizedTime("app2", 0);
            // With ?. the OperatePanel opens only when the show call returns a tween, and only
            // after it completes.
            DOShowCharacter(1, 0.5f)?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
        }

        protected override void OnStart()
        {
            // Animation lookups by clip name are bound to the App root's Animation component.
            if (app) m_Animation = app.GetComponent<Animation>();
            // Puts app1 on layer 1, so StopSameLayer when playing one clip does not stop the other
            // clip's pose.
            SetAnimLayer("app1", 1);
            if (s1)
            {
                s1.onValueChanged.AddListener(S1);
                s1.onPointerUp.AddListener(Up);
            }
            if (s2)
            {
                s2.onValueChanged.AddListener(S2);
                s2.onPointerUp.AddListener(Up);
            }
            SetMaterialColor(m1, Color.red);
            SetMaterialColor(m2, Color.red);

            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(app, false);
        }

        /// <summary>
        /// Drag handler for the first slider: scrubs app1 to the slider value, re-reads the line's
        /// angle, then recolours both meshes by the combined test.
        /// </summary>
        void S1(float f)
        {
            PlayAnim("app1", 0, PlayMode.StopSameLayer);
            SetAnimNormalizedTime("app1", f);

            Check1();
            if (Check())
            {
                SetSharedMaterialColor(m1, Color.green);
                SetSharedMaterialColor(m2, Color.green);
            }
            else
            {
                SetSharedMaterialColor(m1, Color.red);
                SetSharedMaterialColor(m2, Color.red);
            }
        }

        /// <summary>
        /// Unity reports localEulerAngles.z in [0, 360); rounding can still give 360 (e.g. 359.6 →
        /// 360), which is why Check treats 0 and 360 alike. Example: 45.4 → _A1 = 45, labels "45°"
        /// and "315°".
        /// </summary>
        void Check1()
        {
            int valueInt = Mathf.RoundToInt(Mathf.Clamp(t1.localEulerAngles.z, 0, 360));
            _A1 = valueInt;
            if (tx1_1) tx1_1.text = valueInt + "°";
            if (tx1_2) tx1_2.text = (360 - valueInt) + "°";
        }

        /// <summary>
        /// Same as S1 for the second slider, app2, t2 and _A2.
        /// </summary>
        void S2(float f)
        {
            PlayAnim("app2", 0, PlayMode.StopSameLayer);
            SetAnimNormalizedTime("app2", f);

            Check2();
            if (Check())
            {
                SetSharedMaterialColor(m1, Color.green);
                SetSharedMaterialColor(m2, Color.green);
            }
            else
            {
                SetSharedMaterialColor(m1, Color.red);
                SetSharedMaterialColor(m2, Color.red);
            }
        }
        void Check2()
        {
            int valueInt = Mathf.RoundToInt(Mathf.Clamp(t2.localEulerAngles.z, 0, 360));
            _A2 = valueInt;
            if (tx2_1) tx2_1.text = valueInt + "°";
            if (tx2_2) tx2_2.text = (360 - valueInt) + "°";
        }

        /// <summary>
        /// Succeeds when (_A2 - _A1) mod 360 is 30 or 210; the branches spell out the wraparound by
        /// hand. Examples: _A1 = 100, _A2 = 130 passes the first block; _A1 = 340, _A2 = 10 passes
        /// via 360 + 10 - 340 = 30; _A2 = 300, _A1 = 90 passes the second block via 360 + 90 - 300
        /// = 150.
        /// </summary>
        bool Check()
        {
            bool success = false;
            if (_A1 > 330 && _A1 <= 360)
            {
                if (360 + _A2 - _A1 == 30)
                {
                    success = true;
                }
            }
            else if (_A1 > 0 && _A1 < 330)
            {
                if (_A2 - _A1 == 30)
                {
                    success = true;
                }
            }
            else if (_A1 == 330)
            {
                if (_A2 == 0 || _A2 == 360)
                {
                    success = true;
                }
            }
            else if (_A1 == 0)
            {
                if (_A2 == 210 || _A2 == 30)
                {
                    success = true;
                }
            }

            // The second block is evaluated independently of the first, so either one can set
            // success.
            if (_A2 > 30 && _A2 < 210)
            {
                if (_A1 - _A2 == 150)
                {
                    success = true;
                }
            }
            else if (_A2 > 210 && _A2 <= 360)
            {
                if (360 + _A1 - _A2 == 150)
                {
                    success = true;
                }
            }
            else if (_A2 >= 0 && _A2 < 30)
            {
                if (_A1 - _A2 == 150)
                {
                    success = true;
                }
            }
            else if (_A2 == 30)
            {
                if (_A1 == 180)
                {
                    success = true;
                }
            }
            else if (_A2 == 210)
            {
                if (_A1 == 0 || _A1 == 360)
                {
                    success = true;
                }
            }

            return success;
        }

        /// <summary>
        /// Pointer-up on either slider; it opens the tip only on success, and never closes it here.
        /// </summary>
        void Up()
        {
            bool success = Check();
            if (success)
            {
                OpenUIView(UIPanelName.TipPanel, 0);
            }
        }
    }
}
