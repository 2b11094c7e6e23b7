/*
 * Drives a scene with an introduction on anim1, a five-step concept sequence over anim1 to anim5,
 * and an app exercise where a CircleSlider turns t1 and the angle is graded against a target taken
 * from mian. In app mode the slider scrubs the app clip on app's Animation. Check turns t1's z
 * rotation into whole degrees shown in two labels, and release calls Up to grade it. A correct
 * answer opens tip 0 and starts CS, which reruns ClickApp after 8 seconds unless InitCharacter's
 * StopAllCoroutines cancels it first.
 */
using UnityEngine;
using DG.Tweening;
using DRASALOR.Core;

namespace DRASALOR.App
{
    public class PAPPosRelationController : MathCharacterBase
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
        public CircleSlider s;
        public TextMesh txt1;
        public TextMesh txt2;
        public Transform t1;
        /// <summary>
        /// Target objects; ClickApp leaves one active, and Up matches its name against 30, 45, 60
        /// and 90, doing nothing for any other name.
        /// </summary>
        public GameObject[] mian;
        /// <summary>
        /// Set by ClickApp and read by Up through its name, so ClickApp must have run before the
        /// slider is released.
        /// </summary>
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

                    // Going back at progress p uses the forward pair of p+1 swapped: p=0 passes
                    // (anim3, anim2) where forward at 1 passes (anim2, anim3). At progress 3 the
                    // scene is reset and anim5 is shown directly.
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
                    // Forward at progress p pairs anim(p+1) with anim(p+2), e.g. p=2 passes
                    // (anim3, anim4).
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
            // Cancels a pending CS so a finished exercise does not rerun ClickApp after the user
            // has switched modes.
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
            if (txt1)
                txt1.text = "0°";
            if (txt2)
                txt2.text = "360°";
            SetObjActive(app, true);
            SetObjsActive(mian, false);
            // Hiding all of mian first leaves the object returned by GetRandom as the only visible
            // target.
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
            // anim1 keeps its scene state, while the other step objects, app and all targets start
            // hidden.
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(app, false);
            SetObjsActive(mian, false);
        }

        private void S(float f)
        {
            PlayAnim("app", 0);
            SetAnimNormalizedTime("app", f);
            Check();
        }

        /// <summary>
        /// Clamps t1's local z rotation to 0..360 and rounds it, then shows the value and its
        /// complement; e.g. 29.6 gives 30 and labels 30° and 330°. Up grades this rounded value.
        /// </summary>
        private int Check()
        {
            int r = Mathf.RoundToInt(Mathf.Clamp(t1.localEulerAngles.z, 0, 360));
            if (txt1)
                txt1.text = r + "°";
            if (txt2)
                txt2.text = (360 - r) + "°";
            return r;
        }


        private void Up()
        {
            int r = Check();

            // For a target of a degrees, a or a+180 is correct, a+90 or a+270 gives tip 1, and any
            // other angle gives tip 2; e.g. target 45 accepts 45 or 225 and gives tip 1 at 135 or
            // 315. Only exact rounded values match.
            switch (_CurrentObj.name)
            {
                case "30":
                    if (r == 30 || r == 210)
                    {
                        Finish();
                    }
                    else if (r == 120 || r == 300)
                    {
                        OpenUIView(UIPanelName.TipPanel, 1);
                    }
                    else
                    {
                        OpenUIView(UIPanelName.TipPanel, 2);
                    }

                    break;
                case "45":

                    if (r == 45 || r == 225)
                    {
                        Finish();
                    }
                    else if (r == 135 || r == 315)
                    {
                        OpenUIView(UIPanelName.TipPanel, 1);
                    }
                    else
                    {
                        OpenUIView(UIPanelName.TipPanel, 2);
                    }

                    break;
                case "60":

                    if (r == 60 || r == 240)
                    {
                        Finish();
                    }
                    else if (r == 150 || r == 330)
                    {
                        OpenUIView(UIPanelName.TipPanel, 1);
                    }
                    else
                    {
                        OpenUIView(UIPanelName.TipPanel, 2);
                    }

                    break;
                case "90":

                    if (r == 90 || r == 270)
                    {
                        Finish();
                    }
                    else if (r == 180 || r == 360)
                    {
                        OpenUIView(UIPanelName.TipPanel, 1);
                    }
                    else
                    {
                        OpenUIView(UIPanelName.TipPanel, 2);
                    }

                    break;
            }


        }

        /// <summary>
        /// The coroutine is started by name; InitCharacter's StopAllCoroutines is what cancels it.
        /// </summary>
        private void Finish()
        {
            CloseUIView(UIPanelName.OperatePanel);
            OpenUIView(UIPanelName.TipPanel, 0);
            StartCoroutine("CS");
        }

        System.Collections.IEnumerator CS()
        {
            yield return new WaitForSeconds(8f);
            ClickApp();
        }
        #endregion
        #endregion
    }
}
