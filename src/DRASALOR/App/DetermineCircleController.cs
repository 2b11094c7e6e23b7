/*
 * Runs an introduce clip, a stepped concept sequence and an app stage, switching the anim and app
 * objects and the shadow plane on and off. Concept steps map progress p to clip anim(p+2) at
 * speed[p+1]. In the app stage the slider scrubs clip "a" on the Animation a through Check, which
 * also writes a degree label. Releasing the slider opens one of three tips, chosen by whether the
 * angle is above, at or below 90°.
 */
using System.Runtime.CompilerServices;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


namespace DRASALOR.App
{
    public class DetermineCircleController : MathCharacterBase
    {
        [Core.Foldout("对象", true)]
        public GameObject anim;

        public GameObject app;

        public Animation a;

        public Slider s;

        public TextMesh txt;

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
                        // The reset hides anim, so it is turned back on before anim6 plays.
                        InitCharacter();
                        SetObjActive(anim, true);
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
            SetObjActive(app, false);
            SetObjActive(anim, false);
            // The reset shows the shadow plane and hides both stage objects; each Click method
            // then turns on only what its stage needs.
            SetObjActive(ShadowPlane, true);
            SwitchTagSeq();
            CloseUIViews(Core.UIPanelName.OperatePanel, Core.UIPanelName.TipPanel);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            // Only the introduce stage hides the shadow plane.
            SetObjActive(ShadowPlane, false);
            SetObjActive(anim, true);
            PlayAnim("anim" + 1, speed[0]);
            DOShowCharacter(1, .5f);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim, true);
            PlayAnim("anim" + 2, speed[1]);
            DOShowCharacter(1, .5f);
        }

        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(app, true);
            s.value = 0;
            // These overloads take a, so the app clip runs on a rather than on m_Animation taken
            // from anim.
            PlayAnim(a, "a", 0);
            SetAnimNormalizedTime(a, "a", 0);
            SetText(txt, "120°");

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
                s.onValueChanged.AddListener(f => { Check(f); });
                Core.UIEventTrigger.Get(s.transform).onPointerUp += e =>
                {
                    // The release picks a tip from Check's angle: exactly 90 gives tip 1, above 90
                    // (slider below about 200) gives tip 0, below 90 gives tip 2.
                    var i = Check(s.value);

                    if (i == 90)
                    {
                        OpenUIView(Core.UIPanelName.TipPanel, 1);
                    }
                    else if (i > 90)
                    {
                        OpenUIView(Core.UIPanelName.TipPanel, 0);
                    }
                    else
                    {
                        OpenUIView(Core.UIPanelName.TipPanel, 2);
                    }
                };
            }
        }

        private int Check(float f)
        {
            // v is the slider's share of 400. The angle falls from 120 at f = 0, through 90 at f =
            // 200, to 60 at f = 400.
            var v = f / 400;

            var t1 = 120 - Mathf.RoundToInt(60 * v);
            PlayAnim(a, "a", 0);
            SetAnimNormalizedTime(a,"a", v);
            SetText(txt, t1 + "°");
            return t1;
        }
    }
}
