/*
 * Runs an introduce clip, a stepped concept sequence of clips anim2 to anim6, and an app stage
 * where the slider scrubs clip "a". Concept steps map progress p to anim(p+2) at speed[p+1]. On
 * release, the slider value divided by 3 is sorted into ranges, and each range opens a tip panel
 * index; no label text is written here.
 */
using System.Runtime.CompilerServices;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


namespace DRASALOR.App
{
    public class InscribelAngleTheoremIController : MathCharacterBase
    {
        [Core.Foldout("对象", true)]
        public GameObject anim;

        public Slider s;

        /// <summary>
        /// speed[n-1] holds the speed for anim n; the highest index used is speed[5], for anim6 at
        /// progress 4.
        /// </summary>
        public float[] speed = new float[6];

        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    SwitchTagBack(-1);
                    if (progress == 4)
                    {
                        InitCharacter();
                    }

                    // At progress 4, after the reset, this plays anim6 at speed[5].
                    PlayAnim("anim" + (progress + 2), speed[progress + 1]);
                    DOShowCharacter(1, .5f, true);
                    break;
            }
        }

        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    SwitchTagSeq(-1);
                    if (progress == 0)
                    {
                        ClickConcept();
                    }
                    else
                    {
                        PlayAnim("anim" + (progress + 2), speed[progress + 1]);
                        DOShowCharacter(1, .5f, true);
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
            SwitchTagSeq();
            CloseUIViews(Core.UIPanelName.OperatePanel, Core.UIPanelName.TipPanel);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            PlayAnim("anim" + 1, speed[0]);
            DOShowCharacter(1, .5f);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            PlayAnim("anim" + 2, speed[1]);
            DOShowCharacter(1, .5f);
        }

        protected override void ClickApp()
        {
            InitCharacter();
            s.value = 0;
            PlayAnim("a", 0);
            SetAnimNormalizedTime("a", 0);

            DOShowCharacter(1, .5f).OnComplete(() => { OpenUIView(Core.UIPanelName.OperatePanel); });
        }

        protected override void OpenAnim()
        {
            PlayAnim("anim1", speed[0]);
            base.OpenAnim();
        }

        protected override void OpenAnimEnd()
        {
            OpenUIView(Core.UIPanelName.TagPanel);
        }

        protected override void OnStart()
        {
            if (anim)
            {
                m_Animation = anim.GetComponent<Animation>();
            }

            if (s)
            {
                s.onValueChanged.AddListener(Check);
                Core.UIEventTrigger.Get(s.transform).onPointerUp += e =>
                {
                    // The release value is divided by 3 and rounded, e.g. 450 gives 150.
                    var t1 = Mathf.RoundToInt(s.value / 3);

                    // Exactly 120 or 180 opens tip 0. Neither value is in the ranges below, so
                    // only one tip opens per release.
                    if (t1 == 120 || t1 == 180)
                    {
                        OpenUIView(Core.UIPanelName.TipPanel, 0);
                    }

                    // Strictly inside 0 to 120 or 180 to 300 opens tip 1, and inside 120 to 180
                    // opens tip 2; 0 and 300 or more open no tip.
                    if (t1 > 0 && t1 < 120 || t1 > 180 && t1 < 300)
                    {
                        OpenUIView(Core.UIPanelName.TipPanel, 1);
                    }
                    else if (t1 > 120 && t1 < 180)
                    {
                        OpenUIView(Core.UIPanelName.TipPanel, 2);
                    }
                };
            }
        }

        private void Check(float f)
        {
            PlayAnim("a", 0);
            // The clip position is the slider value over 900, so 450 poses it halfway.
            SetAnimNormalizedTime("a", f / 900);
        }
    }
}
