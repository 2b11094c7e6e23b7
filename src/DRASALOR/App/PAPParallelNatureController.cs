/*
 * Drives a scene with an introduction on anim1, a concept sequence of clips on anim's Animation,
 * and an app mode where an ArcSlider scrubs clip a on the separate Animation a. Navigation presses
 * are routed by BtnState and progress. Each mode entry starts from InitCharacter, which kills
 * tweens, hides anim1, anim and app, and closes the operate and tip panels. Releasing the slider
 * opens tip 0 whatever its value.
 */
using UnityEngine;
using DG.Tweening;
using DRASALOR.Core;

namespace DRASALOR.App
{
    public class PAPParallelNatureController : MathCharacterBase
    {
        #region 字段
        [Foldout("对象", true)]
        public GameObject anim1;
        public GameObject anim;
        public GameObject app;

        public Animation a;

        [Foldout("App", true)]
        public ArcSlider s;

        /// <summary>
        /// Speed per concept step, indexed by progress; with five entries, progress must be 0 to 4.
        /// </summary>
        public float[] speed = new float[5];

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
                    // From progress 3 the scene is reset and anim turned back on before anim5
                    // plays at speed[3].
                    if (progress == 3)
                    {
                        InitCharacter();
                        SetObjActive(anim, true);
                    }

                    PlayAnim("anim" + (progress + 2), speed[progress]);
                    DOShowCharacter(1f, 0.5f, true);
                    break;
            }

        }

        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {

                case BtnState.Concept:
                    if (progress == 0)
                    {
                        ClickConcept();
                    }
                    else
                    {
                        PlayAnim("anim" + (progress + 2), speed[progress]);
                        DOShowCharacter(1f, 0.5f, true);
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
            SetObjActive(anim, false);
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
            SetObjActive(anim, true);
            PlayAnim("anim2", speed[0]);

            DOShowCharacter(1f, 0.5f, false);
        }

        protected override void ClickApp()
        {
            InitCharacter();
            // s.Init runs before app is shown; clip a is then placed at normalized time 0.
            if (s)
                s.Init();

            SetObjActive(app, true);

            PlayAnim(a, "a");
            SetAnimNormalizedTime(a, "a", 0);
            // The operate panel opens only once the show tween completes, and not at all if
            // DOShowCharacter returns null.
            DOShowCharacter(1f, 0.5f, false)?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
        }

        #endregion

        #region 内部方法

        protected override void OnStart()
        {
            if (anim)
                m_Animation = anim.GetComponent<Animation>();


            if (s)
            {
                s.onValueChanged.AddListener(S);
                s.onPointerUp.AddListener(() =>
                {
                    OpenUIView(UIPanelName.TipPanel, 0);
                });
            }
        }

        /// <summary>
        /// The slider value is inverted before scrubbing clip a: f=0 shows its end, f=0.25 gives
        /// normalized time 0.75, and f=1 gives its start.
        /// </summary>
        private void S(float f)
        {
            PlayAnim(a, "a");
            SetAnimNormalizedTime(a, "a", 1 - f);
        }

        #endregion
        #endregion
    }
}
