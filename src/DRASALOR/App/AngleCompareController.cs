/*
 * Drives a lesson on comparing angles in three modes: an introduction object, a chain of concept
 * stages (anim2–anim6) walked with the left and right buttons, and an interactive app where a
 * draggable arc sets an angle. Each button handler swaps which stage is visible and shows the
 * character, and InitCharacter is the shared reset run before any mode starts. In the app, the arc
 * slider scrubs the "app" clip, Check reads the resulting angle off t1 and prints it, and
 * releasing the pointer picks a tip panel by that angle. OnStart wires the slider callbacks once
 * and hides every stage except anim1.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;

namespace DRASALOR.App
{
    public class AngleCompareController:MathCharacterBase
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
        /// Label for the current angle in whole degrees, set to "0°" by ClickApp and rewritten by
        /// every Check.
        /// </summary>
        public TextMesh txt;
        /// <summary>
        /// Transform whose local Z rotation the app clip moves; Check reads the angle from it
        /// without a null check, so it must be assigned before the slider is used.
        /// </summary>
        public Transform t1;
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    SwitchTagBack(-1);
                    // Each left-button case steps back one stage: the first argument is the stage
                    // being left and the second the one returned to, the reverse of the matching
                    // right-button case.
                    switch (progress)
                    {
                        case 0:
                            CommonProgress(anim3,anim2,true);
                            break;
                        case 1:
                            CommonProgress(anim4,anim3,true);
                            break;
                        case 2:
                            CommonProgress(anim5,anim4,true);
                            break;
                        case 3:
                            SwitchTagSeq(0);
                            CommonProgress(anim6,anim5,true);
                            break;
                        // Rebuilds from a full reset instead of a swap, so the app object, the
                        // operate and tip panels and any other stage are cleared before anim6
                        // shows again.
                        case 4:
                            InitCharacter();
                            SetObjActive(anim6,true);
                            DOShowCharacter(1f,0.5f);
                            SwitchTagSeq(1);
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
                    SwitchTagSeq(-1);
                    // Each right-button case moves forward one stage, passing the stage being left
                    // first and the one entered second.
                    switch (progress)
                    {
                        case 0:
                            CommonProgress(anim1,anim2,true);
                            break;
                        case 1:
                            CommonProgress(anim2,anim3,true);
                            break;
                        case 2:
                            CommonProgress(anim3,anim4,true);
                            break;
                        case 3:
                            SwitchTagSeq(0);
                            CommonProgress(anim4,anim5,true);
                            break;
                        case 4:
                            SwitchTagSeq(1);
                            CommonProgress(anim5,anim6,true);
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }
        
        
        
        public override void InitCharacter()
        {
            // Kills tweens on m_Character first; with DOTween's default kill the OnComplete of an
            // earlier show tween does not run, so a pending OperatePanel open from ClickApp is
            // dropped.
            m_Character.DOKill();

            SetObjActive(anim1,false);
            SetObjActive(anim2,false);
            SetObjActive(anim3,false);
            SetObjActive(anim4,false);
            SetObjActive(anim5,false);
            SetObjActive(anim6,false);
            SetObjActive(app,false);
            
            SwitchTagSeq(-1);
            
            // Closing TipPanel here removes any tip left open by Up whenever the mode changes.
            CloseUIViews(UIPanelName.OperatePanel,UIPanelName.TipPanel);
        }

        protected override void ClickIntroduce()
        {
            
            InitCharacter();
            SetObjActive(anim1,true);
            DOShowCharacter(1f,0.5f,false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2,true);
            DOShowCharacter(1f,0.5f,false);
        }

        protected override void ClickApp()
        {
            InitCharacter();

            // Slider and label are reset before the app object is activated, so the first frame
            // already shows 0°.
            if (s)
            {
                s.Init();
            }

            if (txt)
            {
                txt.text = "0°";
            }
            
            SetObjActive(app,true);
            PlayAnim("app", 0f);
            SetAnimNormalizedTime("app", 0f);

            // The operate panel opens only when the show tween finishes; if DOShowCharacter
            // returns null, the ?. skips the callback and no panel opens.
            DOShowCharacter(1f, 0.5f, false)?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
            
        }
        
        protected override void OpenAnimEnd()
        {
            OpenUIView(UIPanelName.TagPanel);
        }

        protected override void OnStart()
        {
            if (app)
            {
                // Stores the app object's Animation component in m_Animation; it stays unset when
                // app is not assigned.
                m_Animation = app.GetComponent<Animation>();
            }

            if (s)
            {
                // Registered once here and never removed.
                s.onValueChanged.AddListener(S);
                s.onPointerUp.AddListener(Up);
            }
            
            
            // anim1 is left as the scene sets it up; all other stages start hidden.
            SetObjActive(anim2,false);
            SetObjActive(anim3,false);
            SetObjActive(anim4,false);
            SetObjActive(anim5,false);
            SetObjActive(anim6,false);
            SetObjActive(app,false);

        }

        

        /// <summary>
        /// Maps the slider value onto the clip inversely, e.g. f = 0.25 puts "app" at normalized
        /// time 0.75 and f = 1 at its start; Check then refreshes the label from the pose the clip
        /// produced.
        /// </summary>
        private void S(float f)
        {
            PlayAnim("app", 0f);
            SetAnimNormalizedTime("app", 1 - f);
            Check();
        }

        private int Check()
        {
            // Reads the angle back from the animated transform rather than from the slider; Unity
            // reports 0..360, so the value is unwrapped around 90 and clamped to 0..180 before
            // rounding. For example, 44.6 gives 45.
            int result = Mathf.RoundToInt(Mathf.Clamp(90f + Mathf.DeltaAngle(90f, t1.localEulerAngles.z), 0f, 180f));

            if (txt)
            {
                txt.text = result + "°";
            }

            return result;
        }

        /// <summary>
        /// Runs on pointer release and picks a tip by the rounded angle. Exact angles are tested
        /// first, so 135 and 180 get their own tips before the generic result &gt; 90 case, and 30
        /// and 60 share tip 3. For example, 120 gives tip 2 and 75 falls through to tip 0.
        /// </summary>
        private void Up()
        {
            int result = Check();

            if (result == 30)
            {
                OpenUIView(UIPanelName.TipPanel,3);
                return;
            }

            if (result == 45)
            {
                OpenUIView(UIPanelName.TipPanel,4);
                return;
            }

            if (result == 60)
            {
                OpenUIView(UIPanelName.TipPanel,3);
                return;
            }
            
            if (result == 135)
            {
                OpenUIView(UIPanelName.TipPanel,5);
                return;
            }

            if (result == 180)
            {
                OpenUIView(UIPanelName.TipPanel,6);
                return;
            }

            if (result == 90)
            {
                OpenUIView(UIPanelName.TipPanel,1);
                return;
            }


            if (result > 90)
            {
                OpenUIView(UIPanelName.TipPanel,2);
                return;
            }


            OpenUIView(UIPanelName.TipPanel,0);

        }
        
        

    }
}
