/*
 * Drives a scene with an introduction on anim1, a seven-step concept sequence over anim1 to anim7
 * with tag switching, and an app exercise. In the exercise an ArcSlider turns t1 toward the angle
 * named by a target from mian, and the slider scrubs the app clip in reverse. Check reads t1's z
 * rotation as whole degrees clamped to 10..170; on release Up stops app, resets the target's clip
 * and calls Finish if the angle is close enough. Finish opens tip 0 and starts CS, which reruns
 * ClickApp after 8 seconds unless InitCharacter stops all coroutines first.
 */
using UnityEngine;
using DG.Tweening;
using DRASALOR.Core;

namespace DRASALOR.App
{
    public class PAPVerticalDeterminationController : MathCharacterBase
    {
        #region 字段
        [Foldout("对象", true)]
        public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject anim6;
        public GameObject anim7;
        public GameObject app;

        [Foldout("App", true)]
        public ArcSlider s;
        public Transform t1;
        /// <summary>
        /// Target objects named 30, 45, 60, 90 or 135; ClickApp leaves one active and Up grades
        /// against its name.
        /// </summary>
        public GameObject[] mian;
        private GameObject _CurrentObj;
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
                    // SwitchTagBack runs on every backward concept press before the step pair is
                    // chosen, as SwitchTagSeq does on forward presses.
                    SwitchTagBack();
                    // Backward at p reverses forward at p+1, e.g. p=3 passes (anim6, anim5) where
                    // forward at 4 passes (anim5, anim6). At p=5 the scene is reset and anim7 is
                    // shown directly.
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
                            CommonProgress(anim7, anim6);
                            break;
                        case 5:
                            InitCharacter();
                            SetObjActive(anim7, true);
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
                    SwitchTagSeq();
                    // Forward at p pairs anim(p+1) with anim(p+2), so progress 0 to 5 covers anim1
                    // through anim7.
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
                        case 5:
                            CommonProgress(anim6, anim7);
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
            // Cancels a pending CS when the exercise is left or started again.
            StopAllCoroutines();
            DOKill(m_Character);
            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(anim7, false);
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
            if (s)
                s.Init();
            SetObjActive(app, true);
            SetObjsActive(mian, false);
            _CurrentObj = mian.GetRandom();

            SetObjActive(_CurrentObj, true);
            PlayAnim("app", 0);
            SetAnimNormalizedTime("app", 0);
            DOShowCharacter(1f, 0.5f, false)?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
        }

        #endregion

        /// <summary>
        /// The tag panel opens once the opening animation finishes.
        /// </summary>
        protected override void OpenAnimEnd()
        {
            OpenUIView(UIPanelName.TagPanel);
        }

        #region 内部方法

        protected override void OnStart()
        {
            if (app)
                m_Animation = app.GetComponent<Animation>();


            if (s)
            {
                s.onValueChanged.AddListener(S);
                s.onPointerUp.AddListener(Up);
            }
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(anim7, false);
            SetObjActive(app, false);
            SetObjsActive(mian, false);
        }

        /// <summary>
        /// The slider value is inverted before scrubbing: f=0 shows the app clip's end and f=0.75
        /// gives normalized time 0.25. The angle Check returns is unused here.
        /// </summary>
        private void S(float f)
        {
            PlayAnim("app", 0);
            SetAnimNormalizedTime("app", 1 - f);

            Check();
        }

        /// <summary>
        /// Any rotation outside 10..170 reads as 10 or 170 before rounding; e.g. 44.6 reads 45.
        /// </summary>
        private int Check()
        {
            return Mathf.RoundToInt(Mathf.Clamp(t1.localEulerAngles.z,10, 170));
        }


        private void Up()
        {
            // A hit is the target angle plus or minus one degree after rounding, e.g. target 60
            // accepts 59, 60 or 61. A miss opens no tip and leaves the operate panel open. On a
            // hit the app clip is stopped and the clip named after the target is reset before
            // Finish.
            int r = Check();
            switch (_CurrentObj.name)
            {
                case "30":
                    if(r==30 || r == 31 || r==29)
                    {
                        StopAnim("app");
                        ResetAnim("30");
                        Finish();
                    }
                    break;
                case "45":

                    if (r == 45 || r == 46 || r == 44)
                    {
                        StopAnim("app");
                        ResetAnim("45");
                        Finish();
                    }
                    break;
                case "60":

                    if (r == 60 || r == 61 || r == 59)
                    {
                        StopAnim("app");
                        ResetAnim("60");
                        Finish();
                    }
                    break;
                case "90":

                    if (r == 90 || r == 91 || r == 89)
                    {
                        StopAnim("app");
                        ResetAnim("90");
                        Finish();
                    }
                    break;
                case "135":

                    if (r == 135 || r == 134 || r == 136)
                    {
                        StopAnim("app");
                        ResetAnim("135");
                        Finish();
                    }
                    break;
            }


        }

        private void Finish()
        {
            CloseUIView(UIPanelName.OperatePanel);
            OpenUIView(UIPanelName.TipPanel, 0);
            StartCoroutine("CS");
        }

        /// <summary>
        /// Started by name from Finish; after 8 seconds ClickApp rebuilds the exercise and picks a
        /// target from mian again.
        /// </summary>
        System.Collections.IEnumerator CS()
        {
            yield return new WaitForSeconds(8f);
            ClickApp();
        }
        #endregion
        #endregion
    }
}
