/*
 * Runs the parallel-line test lesson: a concept sequence plus an App stage with two groups of four
 * selectable angles. The upper group (J1–J4) uses sliders s1–s4, clips a1–a4 on `up` and labels
 * txt1–txt4; the lower group (J5–J8) uses s5–s8, a5–a8 on `down` and txt5–txt8. Slider values are
 * degrees multiplied by precision. A toggle picks the active angle in its group, resets it to a
 * preset and runs Check. Releasing any slider also runs Check, which compares the active upper and
 * lower angles and opens TipPanel with an index chosen by the pair.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App
{
    // 平行线判定定理，基本同上。
    public class ParallelLineDeterminationController : MathCharacterBase
    {
        [Foldout("对象", true)]
        public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;

        public GameObject app;
        public Animation up;
        public Animation down;
        public TToggle t1;
        public TToggle t2;
        public TToggle t3;
        public TToggle t4;
        public TToggle t5;
        public TToggle t6;
        public TToggle t7;
        public TToggle t8;
        public Slider s1;
        public Slider s2;
        public Slider s3;
        public Slider s4;
        public Slider s5;
        public Slider s6;
        public Slider s7;
        public Slider s8;
        public TextMesh txt1;
        public TextMesh txt2;
        public TextMesh txt3;
        public TextMesh txt4;
        public TextMesh txt5;
        public TextMesh txt6;
        public TextMesh txt7;
        public TextMesh txt8;
        [Foldout("App", true)]
        public int precision = 4;

        /// <summary>
        /// Left steps back through the concept poses; progress 3 rebuilds the last pose from
        /// scratch.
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
        /// Shared reset for every stage: kills tweens on m_Character, hides every pose root and the
        /// App root, and closes both panels.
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
        /// Restarts the App stage with J1 and J5 active, showing only their sliders; s1 and s5
        /// become the sliders Check reads.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();

            SetObjActive(app, true);
            SetObjActive(s1, true);
            SetObjActive(s2, false);
            SetObjActive(s3, false);
            SetObjActive(s4, false);
            SetObjActive(s5, true);
            SetObjActive(s6, false);
            SetObjActive(s7, false);
            SetObjActive(s8, false);
            StopAllAnim(up);
            StopAllAnim(down);
            _UP = UP.J1;
            _DOWN = DOWN.J5;
            t1.Init(true);
            t5.Init(true);
            // S1/S5 are called directly so pose and label update even when assigning the same
            // value raises no change. 135 * 4 = 540 poses a1 at 0.75.
            S1(135 * precision);
            S5(105 * precision);
            s1.value = 135 * precision;
            s5.value = 105 * precision;

            DOShowCharacter(1, 0.5f)?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
        }

        /// <summary>
        /// Hooks every toggle, slider-change and slider-release handler once. All release events
        /// share Check, which ignores its event argument.
        /// </summary>
        protected override void OnStart()
        {
            t1.onBtnClick.AddListener(T1);
            t2.onBtnClick.AddListener(T2);
            t3.onBtnClick.AddListener(T3);
            t4.onBtnClick.AddListener(T4);
            t5.onBtnClick.AddListener(T5);
            t6.onBtnClick.AddListener(T6);
            t7.onBtnClick.AddListener(T7);
            t8.onBtnClick.AddListener(T8);
            s1.AddListener(S1);
            s2.AddListener(S2);
            s3.AddListener(S3);
            s4.AddListener(S4);
            s5.AddListener(S5);
            s6.AddListener(S6);
            s7.AddListener(S7);
            s8.AddListener(S8);
            UIEventTrigger.Get(s1.transform).onPointerUp += Check;
            UIEventTrigger.Get(s2.transform).onPointerUp += Check;
            UIEventTrigger.Get(s3.transform).onPointerUp += Check;
            UIEventTrigger.Get(s4.transform).onPointerUp += Check;
            UIEventTrigger.Get(s5.transform).onPointerUp += Check;
            UIEventTrigger.Get(s6.transform).onPointerUp += Check;
            UIEventTrigger.Get(s7.transform).onPointerUp += Check;
            UIEventTrigger.Get(s8.transform).onPointerUp += Check;

            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(app, false);
        }

        /// <summary>
        /// Rounds the active upper and lower angles to degrees. It skips 0° and 180° on either
        /// side, then tests equality or a 180° sum and picks a tip index from the selected pair.
        /// </summary>
        void Check(UnityEngine.EventSystems.PointerEventData e)
        {
            int up = GetUp();
            int down = GetDown();
            if (up == 0 || up == 180||down == 0 || down == 180)
            {
                return;
            }
            // Equal angles: pairs J1/J5, J2/J6, J3/J7, J4/J8 give tip 0; J3/J5 and J4/J6 give tip
            // 1; J1/J7 and J2/J8 give tip 3. Other pairs open nothing.
            if (up == down)
            {
                if ((_UP == UP.J1 && _DOWN == DOWN.J5) || (_UP == UP.J2 && _DOWN == DOWN.J6) || (_UP == UP.J3 && _DOWN == DOWN.J7) || (_UP == UP.J4 && _DOWN == DOWN.J8))
                {
                    OpenUIView(UIPanelName.TipPanel, 0);
                }
                else if ((_UP == UP.J3 && _DOWN == DOWN.J5) || (_UP == UP.J4 && _DOWN == DOWN.J6))
                {
                    OpenUIView(UIPanelName.TipPanel, 1);
                }
                else if ((_UP == UP.J1 && _DOWN == DOWN.J7) || (_UP == UP.J2 && _DOWN == DOWN.J8))
                {
                    OpenUIView(UIPanelName.TipPanel, 3);
                }
            }
            else if (up + down == 180)
            {
                if ((_UP == UP.J3 && _DOWN == DOWN.J6) || (_UP == UP.J4 && _DOWN == DOWN.J5))
                {
                    OpenUIView(UIPanelName.TipPanel, 2);
                }
                else if ((_UP == UP.J1 && _DOWN == DOWN.J6) || (_UP == UP.J1 && _DOWN == DOWN.J8)
                    || (_UP == UP.J2 && _DOWN == DOWN.J5) || (_UP == UP.J2 && _DOWN == DOWN.J7) || (_UP == UP.J3 && _DOWN == DOWN.J8) || (_UP == UP.J4 && _DOWN == DOWN.J7))
                {
                    OpenUIView(UIPanelName.TipPanel, 3);
                }
            }
        }

        /// <summary>
        /// Currently selected angle in each group; GetUp/GetDown read the matching slider from
        /// these.
        /// </summary>
        UP _UP;
        DOWN _DOWN;

        /// <summary>
        /// Converts the active upper slider to whole degrees, e.g. 542 / 4 = 135.5 → 136
        /// (Mathf.RoundToInt rounds halves to even).
        /// </summary>
        int GetUp()
        {
            switch (_UP)
            {
                case UP.J1:
                    return Mathf.RoundToInt(s1.value / precision);
                case UP.J2:
                    return Mathf.RoundToInt(s2.value / precision);
                case UP.J3:
                    return Mathf.RoundToInt(s3.value / precision);
                case UP.J4:
                    return Mathf.RoundToInt(s4.value / precision);
            }

            return -1;
        }

        int GetDown()
        {
            switch (_DOWN)
            {
                case DOWN.J5:
                    return Mathf.RoundToInt(s5.value / precision);
                case DOWN.J6:
                    return Mathf.RoundToInt(s6.value / precision);
                case DOWN.J7:
                    return Mathf.RoundToInt(s7.value / precision);
                case DOWN.J8:
                    return Mathf.RoundToInt(s8.value / precision);
            }

            return -2;
        }

        /// <summary>
        /// Scrubs clip a1 so 0–180° maps to normalized time 0–1 (f / (precision * 180)), and shows
        /// the rounded degree, e.g. f = 540 → 0.75 and "135°". S2–S8 repeat this for their own clip
        /// and label.
        /// </summary>
        void S1(float f)
        {
            PlayAnim(up, "a1", 0, PlayMode.StopSameLayer);
            SetAnimNormalizedTime(up, "a1", f / (precision * 180));
            SetText(txt1, Mathf.RoundToInt(f / precision) + "°");
        }
        void S2(float f)
        {
            PlayAnim(up, "a2", 0, PlayMode.StopSameLayer);
            SetAnimNormalizedTime(up, "a2", f / (precision * 180));
            SetText(txt2, Mathf.RoundToInt(f / precision) + "°");
        }
        void S3(float f)
        {
            PlayAnim(up, "a3", 0, PlayMode.StopSameLayer);
            SetAnimNormalizedTime(up, "a3", f / (precision * 180));
            SetText(txt3, Mathf.RoundToInt(f / precision) + "°");
        }
        void S4(float f)
        {
            PlayAnim(up, "a4", 0, PlayMode.StopSameLayer);
            SetAnimNormalizedTime(up, "a4", f / (precision * 180));
            SetText(txt4, Mathf.RoundToInt(f / precision) + "°");
        }
        void S5(float f)
        {
            PlayAnim(down, "a5", 0, PlayMode.StopSameLayer);
            SetAnimNormalizedTime(down, "a5", f / (precision * 180));
            SetText(txt5, Mathf.RoundToInt(f / precision) + "°");
        }
        void S6(float f)
        {
            PlayAnim(down, "a6", 0, PlayMode.StopSameLayer);
            SetAnimNormalizedTime(down, "a6", f / (precision * 180));
            SetText(txt6, Mathf.RoundToInt(f / precision) + "°");
        }
        void S7(float f)
        {
            PlayAnim(down, "a7", 0, PlayMode.StopSameLayer);
            SetAnimNormalizedTime(down, "a7", f / (precision * 180));
            SetText(txt7, Mathf.RoundToInt(f / precision) + "°");
        }
        void S8(float f)
        {
            PlayAnim(down, "a8", 0, PlayMode.StopSameLayer);
            SetAnimNormalizedTime(down, "a8", f / (precision * 180));
            SetText(txt8, Mathf.RoundToInt(f / precision) + "°");
        }

        /// <summary>
        /// Stops every upper clip before posing the new selection, so only one upper angle is
        /// shown. Presets are 135° for J1/J3 and 45° for J2/J4, and 105° for J5/J7 and 75° for
        /// J6/J8. Against the other group's preset, no pair is equal or sums to 180, so the
        /// immediate Check(null) opens a tip only if the other slider was moved.
        /// </summary>
        void T1()
        {
            StopAllAnim(up);
            _UP = UP.J1;
            S1(135 * precision);
            s1.value = 135 * precision;
            Check(null);
        }
        void T2()
        {
            StopAllAnim(up);
            _UP = UP.J2;
            S2(45 * precision);
            s2.value = 45 * precision;
            Check(null);
        }
        void T3()
        {
            StopAllAnim(up);
            _UP = UP.J3;
            S3(135 * precision);
            s3.value = 135 * precision;
            Check(null);
        }
        void T4()
        {
            StopAllAnim(up);
            _UP = UP.J4;
            S4(45 * precision);
            s4.value = 45 * precision;
            Check(null);
        }
        /// <summary>
        /// Lower-group counterpart of T1: stops the `down` clips, selects J5 and presets it to
        /// 105°.
        /// </summary>
        void T5()
        {
            StopAllAnim(down);
            _DOWN = DOWN.J5;
            S5(105* precision);
            s5.value = 105 * precision;
            Check(null);
        }
        void T6()
        {
            StopAllAnim(down);
            _DOWN = DOWN.J6;
            S6(75 * precision);
            s6.value = 75 * precision;
            Check(null);
        }
        void T7()
        {
            StopAllAnim(down);
            _DOWN = DOWN.J7;
            S7(105 * precision);
            s7.value = 105 * precision;
            Check(null);
        }
        void T8()
        {
            StopAllAnim(down);
            _DOWN = DOWN.J8;
            S8(75 * precision);
            s8.value = 75 * precision;
            Check(null);
        }

        /// <summary>
        /// Byte-backed selectors; GetUp and GetDown switch over exactly these four values each.
        /// </summary>
        enum UP : byte
        {
            J1,
            J2,
            J3,
            J4
        }

        enum DOWN : byte
        {
            J5,
            J6,
            J7,
            J8
        }
    }
}
