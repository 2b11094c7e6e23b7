/*
 * Runs a triangle lesson in stages. Introduce and Concept show and hide six animation objects as
 * the left and right buttons move progress. App lets the user pick one of three models (c, z, n)
 * with toggles and scrub the chosen model's animation with its slider. While App is running, a
 * coroutine polls the chosen slider, poses the animation from it, then reads the model's z
 * rotation to update two angle labels and the triangle-type label. Releasing a slider opens the
 * tip panel. InitCharacter resets shared state before each stage, and _IsStart decides whether the
 * polling loop keeps going.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections;
using DG.Tweening;
using DRASALOR.Core;

namespace DRASALOR.App
{
    public class TrangleHCAController : MathCharacterBase
    {
        [Foldout("对象", true)]
        public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject anim6;
        public GameObject app;
        [Foldout("App", true)]
        public TextMesh t;
        public Animation cAnim;
        public Animation zAnim;
        public Animation nAnim;
        public GameObject c, z, n;
        public Transform cTran, zTran, nTran;
        public TextMesh cTM1, cTM2, zTM1, zTM2, nTM1, nTM2;
        [Foldout("UI", true)]
        public TToggle cT, zT, nT;
        public Slider cS, zS, nS;

        /// <summary>
        /// Set true only when ClickApp's show tween completes, and cleared by InitCharacter; SSS
        /// ends on its first pass after it goes false.
        /// </summary>
        private bool _IsStart;
        /// <summary>
        /// The active model; SSS, S, Check and Up each use it to pick the matching slider,
        /// animation, transform and labels.
        /// </summary>
        private Choose _Choose;
        /// <summary>
        /// Written by CheckType from the last read angle; callers reset it to Z together with the
        /// 60° and 90° reset labels.
        /// </summary>
        private AngleType _Type = AngleType.Z;
        private enum AngleType : byte { R, Z, D }
        private enum Choose : byte { C, Z, N }

        /// <summary>
        /// In Concept, progress 0 to 3 passes CommonProgress the next step's object and then the
        /// current one, the reverse of ClickBtnRight's order one step later.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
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
                        // With no later object to pair with, this case resets everything and shows
                        // anim6 on its own, passing true to DOShowCharacter where every other call
                        // passes false.
                        case 4:
                            InitCharacter();
                            SetObjActive(anim6, true);
                            DOShowCharacter(1f, 0.5f, true);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Concept progress 0 to 4 passes the pairs (anim1, anim2) through (anim5, anim6); pressing
        /// the button in the App stage restarts App from scratch.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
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
        /// Stopping coroutines first ends any running SSS loop; clearing _IsStart as well makes a
        /// later restarted loop wait for the next show tween.
        /// </summary>
        public override void InitCharacter()
        {
            StopAllCoroutines();
            DOKill(m_Character);
            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(app, false);
            SetObjActive(ShadowPlane, true);
            _IsStart = false;
            SwitchTagSeq();
            // Closes the App-stage panels so they do not linger into Introduce or Concept.
            CloseUIViews(UIPanelName.OperatePanel, UIPanelName.TipPanel);
        }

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

        /// <summary>
        /// Order matters: reset state, select the c toggle, zero the sliders and labels, then
        /// rewind the c clip so the model's pose matches the 60° labels. Only the show tween's
        /// completion sets _IsStart, opens the operate panel and starts SSS. If DOShowCharacter
        /// returns null, the ?. skips OnComplete and the loop never starts.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            if (cT) cT.Init(true);
            if (zT) zT.Init(false);
            if (nT) nT.Init(false);
            _Choose = Choose.C;
            _Type = AngleType.Z;
            SetObjActive(app, true);
            SetObjActive(c, true);
            SetObjActive(z, false);
            SetObjActive(n, false);
            SetObjActive(ShadowPlane, false);
            ResetSlider();
            ResetTextMesh();
            // Stop, play and then setting time 0 restarts the clip on its first frame rather than
            // resuming from the last scrubbed pose.
            StopAnim(cAnim, "c");
            PlayAnim(cAnim, "c", 0, PlayMode.StopSameLayer);
            SetAnimNormalizedTime(cAnim, "c", 0);
            DOShowCharacter(1f, 0.5f, false)?.OnComplete(() =>
            {
                _IsStart = true;
                OpenUIView(UIPanelName.OperatePanel);
                // Started by name; InitCharacter's StopAllCoroutines ends it.
                StartCoroutine("SSS");
            });
        }

        protected override void OpenAnimEnd()
        {
            OpenUIView(UIPanelName.TagPanel);
        }

        /// <summary>
        /// Registers the toggle and slider handlers once. Each toggle repeats ClickApp's per-model
        /// reset without InitCharacter, so the SSS loop keeps running and simply reads the newly
        /// chosen slider on its next pass.
        /// </summary>
        protected override void OnStart()
        {
            if (cT) cT.onBtnClick.AddListener(delegate
            {
                _Choose = Choose.C;
                _Type = AngleType.Z;
                SetObjActive(c, true);
                SetObjActive(z, false);
                SetObjActive(n, false);
                ResetSlider();
                ResetTextMesh();
                StopAnim(cAnim, "c");
                PlayAnim(cAnim, "c", 0, PlayMode.StopSameLayer);
                SetAnimNormalizedTime(cAnim, "c", 0);
                CloseUIView(UIPanelName.TipPanel);
            });
            if (zT) zT.onBtnClick.AddListener(delegate
            {
                _Choose = Choose.Z;
                _Type = AngleType.Z;
                SetObjActive(c, false);
                SetObjActive(z, true);
                SetObjActive(n, false);
                ResetSlider();
                ResetTextMesh();
                StopAnim(zAnim, "z");
                PlayAnim(zAnim, "z", 0, PlayMode.StopSameLayer);
                SetAnimNormalizedTime(zAnim, "z", 0);
                CloseUIView(UIPanelName.TipPanel);
            });
            if (nT) nT.onBtnClick.AddListener(delegate
            {
                _Choose = Choose.N;
                _Type = AngleType.Z;
                SetObjActive(c, false);
                SetObjActive(z, false);
                SetObjActive(n, true);
                ResetSlider();
                ResetTextMesh();
                StopAnim(nAnim, "n");
                PlayAnim(nAnim, "n", 0, PlayMode.StopSameLayer);
                SetAnimNormalizedTime(nAnim, "n", 0);
                CloseUIView(UIPanelName.TipPanel);
            });
            // Pointer release on any slider goes to Up, which finalises the angle and shows the
            // tip for it.
            if (cS) UIEventTrigger.Get(cS.transform).onPointerUp += Up;
            if (zS) UIEventTrigger.Get(zS.transform).onPointerUp += Up;
            if (nS) UIEventTrigger.Get(nS.transform).onPointerUp += Up;
            // anim1 is left as it is; every other stage object starts hidden.
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(app, false);
        }

        /// <summary>
        /// Samples the chosen slider about every 0.02 s, roughly 50 times a second, rather than
        /// reacting to value-change events.
        /// </summary>
        private IEnumerator SSS()
        {
            while (true)
            {
                if (!_IsStart)
                {
                    yield break;
                }
                switch (_Choose)
                {
                    case Choose.C:
                        S(cS.value);
                        break;
                    case Choose.Z:
                        S(zS.value);
                        break;
                    case Choose.N:
                        S(nS.value);
                        break;
                }
                yield return new WaitForSeconds(0.02f);
            }
        }

        /// <summary>
        /// Re-reads the angle first so _Type reflects the final pose. The tip index is 3 × choice +
        /// type, taking the choices in the order C, Z, N and the types in the order R, Z, D. For
        /// example, Choose.Z with AngleType.D gives 3 + 2 = 5.
        /// </summary>
        private void Up(PointerEventData e)
        {
            Check();
            switch (_Choose)
            {
                case Choose.C:
                    switch (_Type)
                    {
                        case AngleType.R:
                            OpenUIView(UIPanelName.TipPanel, 0);
                            break;
                        case AngleType.Z:
                            OpenUIView(UIPanelName.TipPanel, 1);
                            break;
                        case AngleType.D:
                            OpenUIView(UIPanelName.TipPanel, 2);
                            break;
                    }
                    break;
                case Choose.Z:
                    switch (_Type)
                    {
                        case AngleType.R:
                            OpenUIView(UIPanelName.TipPanel, 3);
                            break;
                        case AngleType.Z:
                            OpenUIView(UIPanelName.TipPanel, 4);
                            break;
                        case AngleType.D:
                            OpenUIView(UIPanelName.TipPanel, 5);
                            break;
                    }
                    break;
                case Choose.N:
                    switch (_Type)
                    {
                        case AngleType.R:
                            OpenUIView(UIPanelName.TipPanel, 6);
                            break;
                        case AngleType.Z:
                            OpenUIView(UIPanelName.TipPanel, 7);
                            break;
                        case AngleType.D:
                            OpenUIView(UIPanelName.TipPanel, 8);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// The slider value is used directly as the normalized time, so 0.5 poses the clip at its
        /// midpoint. Check then reads the rotation that pose produced.
        /// </summary>
        private void S(float f)
        {
            switch (_Choose)
            {
                case Choose.C:
                    PlayAnim(cAnim, "c", 0, PlayMode.StopSameLayer);
                    SetAnimNormalizedTime(cAnim, "c", f);
                    break;
                case Choose.Z:
                    PlayAnim(zAnim, "z", 0, PlayMode.StopSameLayer);
                    SetAnimNormalizedTime(zAnim, "z", f);
                    break;
                case Choose.N:
                    PlayAnim(nAnim, "n", 0, PlayMode.StopSameLayer);
                    SetAnimNormalizedTime(nAnim, "n", f);
                    break;
            }
            Check();
        }

        private void Check()
        {
            switch (_Choose)
            {
                case Choose.C:
                    CheckPatch(cTran, cTM1, cTM2);
                    break;
                case Choose.Z:
                    CheckPatch(zTran, zTM1, zTM2);
                    break;
                case Choose.N:
                    CheckPatch(nTran, nTM1, nTM2);
                    break;
            }
        }

        /// <summary>
        /// The z angle is clamped to [60, 120] and rounded. The first label shows m and the second
        /// 150 − m, so the two always sum to 150. For example, z = 75.4 gives 75° and 75°, and z =
        /// 130 gives 120° and 30°. localEulerAngles.z lies in [0, 360), so a slightly negative
        /// rotation reads near 360 and clamps to 120.
        /// </summary>
        private void CheckPatch(Transform t, TextMesh t1, TextMesh t2)
        {
            int m = Mathf.RoundToInt(Mathf.Clamp(t.localEulerAngles.z, 60f, 120f));
            if (t1) t1.text = m + "°";
            if (t2) t2.text = (150 - m) + "°";
            CheckType(m);
        }

        /// <summary>
        /// 60 and 90 give Z with the right-triangle label, because one of the two labels then shows
        /// 90. 61 to 89 give R with the acute label, since both labels stay under 90. Anything
        /// else, which after clamping means 91 to 120, gives D with the obtuse label.
        /// </summary>
        private void CheckType(int angle)
        {
            if (angle == 60 || angle == 90)
            {
                _Type = AngleType.Z;
                if (t) t.text = "直角三角形";
            }
            else if (angle < 90 && angle > 60)
            {
                _Type = AngleType.R;
                if (t) t.text = "锐角三角形";
            }
            else
            {
                _Type = AngleType.D;
                if (t) t.text = "钝角三角形";
            }
        }

        /// <summary>
        /// Label values match the m = 60 state, the starting pose of each rewound clip.
        /// </summary>
        private void ResetTextMesh()
        {
            if (t) t.text = "直角三角形";
            if (cTM1) cTM1.text = "60°";
            if (cTM2) cTM2.text = "90°";
            if (zTM1) zTM1.text = "60°";
            if (zTM2) zTM2.text = "90°";
            if (nTM1) nTM1.text = "60°";
            if (nTM2) nTM2.text = "90°";
        }

        /// <summary>
        /// Zeroes all three sliders, not just the active one, so every model starts at normalized
        /// time 0 when chosen.
        /// </summary>
        private void ResetSlider()
        {
            if (cS) cS.value = 0;
            if (zS) zS.value = 0;
            if (nS) nS.value = 0;
        }
    }
}
