/*
 * Runs an introduce clip, a stepped concept sequence and an app stage where the slider scrubs clip
 * "a" and labels ∠BAC. Concept steps map progress p to anim(p+2) at speed[p+1], and this class
 * does no tag switching. Releasing the slider at 45° or 90° sets the alignment of tx and opens the
 * matching tip.
 */
using System.Runtime.CompilerServices;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


namespace DRASALOR.App
{
    public class InscribelAngleTheoremIIController : MathCharacterBase
    {
        [Core.Foldout("对象", true)]
        public GameObject anim;

        public Text tx;

        public Slider s;

        public TextMesh txt;

        /// <summary>
        /// Five entries cover anim1 to anim5; progress p reads speed[p+1], so p goes no higher than
        /// 3.
        /// </summary>
        public float[] speed = new float[5];

        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    if (progress == 3)
                    {
                        // At progress 3, the last step, the scene is reset before anim5 plays.
                        InitCharacter();
                    }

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
            // The reset only stops tweens and closes the operate and tip panels; no tag sequence
            // is touched.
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
            // This text matches what Check writes for f = 90, the value at which the clip sits at
            // its start.
            txt.text = "∠BAC = 15°";
            PlayAnim("a", 0);
            SetAnimNormalizedTime("a", 0);

            DOShowCharacter(1, .5f).OnComplete(() => { OpenUIView(Core.UIPanelName.OperatePanel); });
        }

        protected override void OpenAnim()
        {
            PlayAnim("anim1", speed[0]);
            base.OpenAnim();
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
                    // This uses the same f / 6 angle as Check: 45° is a slider value near 270 and
                    // 90° is near 540; other angles open no tip.
                    var t1 = Mathf.RoundToInt(s.value / 6);

                    if (t1 == 45)
                    {
                        // The alignment of tx is set before its tip opens: upper center for tip 0,
                        // middle center for tip 1.
                        tx.alignment = TextAnchor.UpperCenter;
                        OpenUIView(Core.UIPanelName.TipPanel, 0);
                    }
                    else if (t1 == 90)
                    {
                        tx.alignment = TextAnchor.MiddleCenter;
                        OpenUIView(Core.UIPanelName.TipPanel, 1);
                    }
                };
            }
        }

        private void Check(float f)
        {
            PlayAnim("a", 0);
            // Normalized time is (f - 90) / 540, so f = 90 is the clip's start and f = 630 its
            // end, where the label reads 105°.
            SetAnimNormalizedTime("a", (f - 90) / 540);
            SetText(txt, $"∠BAC = {Mathf.RoundToInt(f / 6)}°");
        }
    }
}
