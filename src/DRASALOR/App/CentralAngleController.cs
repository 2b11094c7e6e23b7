/*
 * Drives a lesson scene with an introduce clip, a stepped concept sequence and an interactive app
 * stage. The left and right buttons turn the base class's progress value into clips named "anim"
 * plus a number, each with its own entry in speed. In the app stage, three toggles pick a _T mode
 * and reset the slider. Dragging the slider scrubs clip "a" through Check, which also writes a
 * degree label to t. Releasing the slider at 60° opens the tip panel for the current mode.
 */
using System.Runtime.CompilerServices;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


namespace DRASALOR.App
{
    public class CentralAngleController : MathCharacterBase
    {
        /// <summary>
        /// Mode chosen by the three toggles; it is read only on slider release, to pick tip index
        /// 0, 1 or 2.
        /// </summary>
        private enum Type: byte
        {
            jiao, hu, bian
        }

        [Core.Foldout("对象", true)]
        public GameObject anim;

        public Slider s;

        public Core.TToggle t1;
        public Core.TToggle t2;
        public Core.TToggle t3;

        public GameObject tt1;
        public GameObject tt2;
        public GameObject tt3;

        public TextMesh t;

        private Type _T;

        /// <summary>
        /// Speed per clip: speed[n-1] belongs to anim n, so six entries cover anim1 to anim6.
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
                    // Going back from progress p plays anim(p+2) at speed[p+1]; at p = 4 the scene
                    // is reset first and anim6 uses speed[5], the last entry.
                    if (progress == 4)
                    {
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
                    SwitchTagSeq(-1);
                    // Progress 0 restarts the concept from anim2; a later p plays anim(p+2), e.g.
                    // p = 1 gives anim3 at speed[2].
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
            // Tweens on the character are stopped before each stage change, so an earlier show
            // tween does not carry into the new stage.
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
            t1.Init(true);
            t2.Init(false);
            t3.Init(false);
            
            SetObjActive(tt1, true);
            SetObjActive(tt2, false);
            SetObjActive(tt3, false);
            // Slider 0 and a clip posed at its start match the 120° label, the same value Check
            // gives for 0.
            s.value = 0;
            PlayAnim("a", 0);
            SetAnimNormalizedTime("a", 0);
            t.text = $"{120}°";

            _T = Type.jiao;

            // The operate panel opens only after the show tween completes.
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

            // Each toggle repeats the ClickApp reset for its own mode, so a mode switch always
            // starts again from slider 0 and 120°.
            t1.onBtnClick.AddListener(() =>
            {
                _T = Type.jiao;
                SetObjActive(tt1, true);
                SetObjActive(tt2, false);
                SetObjActive(tt3, false);

                s.value = 0;
                PlayAnim("a", 0);
                SetAnimNormalizedTime("a", 0);
                t.text = $"{120}°";
            });
            t2.onBtnClick.AddListener(() =>
            {
                _T = Type.hu;
                SetObjActive(tt1, false);
                SetObjActive(tt2, true);
                SetObjActive(tt3, false);

                s.value = 0;
                PlayAnim("a", 0);
                SetAnimNormalizedTime("a", 0);
                t.text = $"{120}°";
            });
            t3.onBtnClick.AddListener(() =>
            {
                _T = Type.bian;
                SetObjActive(tt1, false);
                SetObjActive(tt2, false);
                SetObjActive(tt3, true);

                s.value = 0;
                PlayAnim("a", 0);
                SetAnimNormalizedTime("a", 0);
                t.text = $"{120}°";
            });
            if (s)
            {
                s.onValueChanged.AddListener(f => { Check(f); });
                Core.UIEventTrigger.Get(s.transform).onPointerUp += e =>
                {
                    // Only the release tests the angle: Check returns 60 for slider values of
                    // about 357 to 363.
                    if (Check(s.value) == 60)
                    {
                        switch (_T)
                        {
                            case Type.jiao:
                                OpenUIView(Core.UIPanelName.TipPanel, 0);
                                break;
                            case Type.hu:
                                OpenUIView(Core.UIPanelName.TipPanel, 1);
                                break;
                            case Type.bian:
                                OpenUIView(Core.UIPanelName.TipPanel, 2);
                                break;
                        }
                    }
                };
            }
        }

        private int Check(float f)
        {
            // Degrees are (720 - f) / 6: f = 0 gives 120, f = 360 gives 60, f = 720 gives 0. This
            // local t1 hides the toggle field of the same name.
            var t1 = Mathf.RoundToInt((720 - f) / 6);
            PlayAnim("a", 0);
            // The clip is posed at f / 720, so the same 0 to 720 span drives both the picture and
            // the label.
            SetAnimNormalizedTime("a", f / 720);
            SetText(t, t1 + "°");
            return t1;
        }
    }
}
