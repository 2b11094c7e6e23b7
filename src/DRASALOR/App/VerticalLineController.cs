/*
 * Controls a lesson with an introduction on anim1, a five-step concept walk through anim2 to
 * anim6, and an App mode where an ArcSlider scrubs the app clip. Each slider change holds the clip
 * at the slider's value as normalized time. On release, Up reads t1's z rotation. If that angle is
 * within two degrees of 90, Up opens the success tip, plays the success clip and starts coroutine
 * SC, which restarts App mode after 17 seconds. InitCharacter stops all coroutines, so leaving App
 * mode before then cancels that restart.
 */
using DG.Tweening;
using DRASALOR.Core;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace DRASALOR.App
{
    public class VerticalLineController : MathCharacterBase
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
        public ArcSlider s;
        /// <summary>
        /// Its local z rotation is what Check reads on slider release.
        /// </summary>
        public Transform t1;

        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce: ClickIntroduce(); break;
                case BtnState.Concept:
                    switch (progress)
                    {
                        // At progress p the left button returns to anim(p+2), naming the later
                        // object first.
                        case 0: CommonProgress(anim3, anim2); break;
                        case 1: CommonProgress(anim4, anim3); break;
                        case 2: CommonProgress(anim5, anim4); break;
                        case 3: CommonProgress(anim6, anim5); break;
                        // This is the last step and no later object exists, so the scene is reset
                        // and anim6 is shown directly.
                        case 4:
                            InitCharacter();
                            SetObjActive(anim6);
                            DOShowCharacter(1, 0.5f, true);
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
                        case 0: CommonProgress(anim1, anim2); break;
                        case 1: CommonProgress(anim2, anim3); break;
                        case 2: CommonProgress(anim3, anim4); break;
                        case 3: CommonProgress(anim4, anim5); break;
                        case 4: CommonProgress(anim5, anim6); break;
                    }
                    break;
                case BtnState.App: ClickApp(); break;
            }
        }

        public override void InitCharacter()
        {
            // Stops SC, so a pending 17-second restart cannot run after the mode has changed. SC's
            // own ClickApp call also passes through here.
            StopAllCoroutines();
            m_Character.DOKill();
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
            SetObjActive(anim1);
            DOShowCharacter(1, 0.5f);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2);
            DOShowCharacter(1, 0.5f);
        }

        protected override void ClickApp()
        {
            InitCharacter();
            if (s) s.Init();
            SetObjActive(app);
            // Starts app with 0 as the speed argument and moves it to normalized time 0, so the
            // pose depends only on the slider.
            PlayAnim("app", 0f);
            SetAnimNormalizedTime("app", 0);
            DOShowCharacter(1, 0.5f)?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
        }

        protected override void OnStart()
        {
            if (app) m_Animation = app.GetComponent<Animation>();
            if (s)
            {
                // Value changes scrub the clip, and pointer release checks the angle.
                s.onValueChanged.AddListener(S);
                s.onPointerUp.AddListener(Up);
            }

            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(app, false);
        }

        private void S(float f)
        {
            // f is used as normalized time; for example, 0.5 shows the clip's midpoint.
            PlayAnim("app", 0f);
            SetAnimNormalizedTime("app", f);
            Check();
        }

        private int Check()
        {
            // localEulerAngles.z lies in 0..360, so any angle over 180 reads as 180. For example,
            // a rotation of -10 reads as 350 and then clamps to 180, while 89.6 rounds to 90.
            return Mathf.RoundToInt(Mathf.Clamp(t1.localEulerAngles.z, 0, 180));
        }

        private void Up()
        {
            var c = Check();
            // Accepts 88 to 92 inclusive as a right angle.
            if (c == 90 || c == 91 || c == 92 || c == 89 || c == 88)
            {
                OpenUIView(UIPanelName.TipPanel, 1);
                CloseUIView(UIPanelName.OperatePanel);
                PlayAnim("success", 0.6f);
                // Started by name, and StopAllCoroutines in InitCharacter can cancel it.
                StartCoroutine("SC");
            }
            else OpenUIView(UIPanelName.TipPanel, 0);
        }

        private IEnumerator SC()
        {
            // Leaves the success clip and tip on screen for 17 seconds before App mode is reset.
            yield return new WaitForSeconds(17);
            ClickApp();
        }
    }
}
