/*
 * Switches a scene model between introduction, concept and application stages by turning its child
 * objects on and off. Each stage entry calls InitCharacter first, then shows that stage's object
 * and plays the show tween. In the concept stage, the left and right buttons move through four
 * views by progress. In the application stage, incoming float messages scrub the app2 animation.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    public class EnergyTreasureController : PhysicsCharacterBase
    {
        /// <summary>
        /// wen is shown by the introduction, app by the application stage, and the others are
        /// switched by the concept steps.
        /// </summary>
        [Foldout("对象", true)]
        public GameObject wen;
        public GameObject diqiu;
        public GameObject you1;
        public GameObject you2;
        public GameObject nei;
        public GameObject dian;
        public GameObject app;

        /// <summary>
        /// Left steps back, with progress as the step now shown: each case hides what the following
        /// step showed, then shows its own view, so steps 0 to 3 show diqiu, you1, nei and dian;
        /// any other progress does nothing.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch(btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    switch(progress)
                    {
                        default:
                            break;
                        case 0:
                            SetObjActive(you1, false);
                            SetObjActive(you2, false);

                            SetObjActive(diqiu, true);
                            DOShowCharacter(1.0f, 0.5f);
                            break;
                        case 1:
                            SetObjActive(nei, false);

                            SetObjActive(you1, true);
                            // m_Desk is visible in steps 0 and 1 and hidden in steps 2 and 3, so
                            // stepping back from 2 to 1 brings it back.
                            SetObjActive(m_Desk, true);
                            DOShowCharacter(1.0f, 0.5f);
                            break;
                        case 2:
                            SetObjActive(dian, false);

                            SetObjActive(nei, true);
                            DOShowCharacter(1.0f, 0.5f);
                            break;
                        case 3:

                            // The full reset clears app and closes the operate panel before step 3
                            // is shown; InitCharacter turns m_Desk on, so it is hidden again just
                            // after.
                            InitCharacter();

                            SetObjActive(m_Desk, false);

                            SetObjActive(dian, true);
                            DOShowCharacter(1.0f, 0.5f);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Right steps forward, with progress as the step being entered: case 0 leaves the
        /// introduction by hiding wen, and each later case hides the previous step's view before
        /// showing its own.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch(btnState)
            {
                case BtnState.Concept:
                    switch(progress)
                    {
                        default:
                            break;
                        case 0:
                            SetObjActive(wen, false);

                            SetObjActive(diqiu, true);
                            DOShowCharacter(1.0f, 0.5f);
                            break;
                        case 1:
                            SetObjActive(diqiu, false);

                            SetObjActive(you1, true);
                            DOShowCharacter(1.0f, 0.5f);
                            break;
                        case 2:
                            SetObjActive(you1, false);
                            SetObjActive(you2, false);
                            SetObjActive(m_Desk, false);

                            SetObjActive(nei, true);
                            DOShowCharacter(1.0f, 0.5f);
                            break;
                        case 3:
                            SetObjActive(nei, false);

                            SetObjActive(dian, true);
                            DOShowCharacter(1.0f, 0.5f);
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
            // Running tweens on m_Character are killed first so an earlier show tween cannot keep
            // animating over the reset.
            DOKill(m_Character);

            SetObjActive(wen, false);
            SetObjActive(diqiu, false);
            SetObjActive(you1, false);
            SetObjActive(you2, false);
            SetObjActive(nei, false);
            SetObjActive(dian, false);
            SetObjActive(app, false);
            SetObjActive(m_Desk, true);
            // Closing the operate panel here means any stage change also removes the application
            // controls.
            CloseUIView(UIPanelName.OperatePanel);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();

            SetObjActive(wen, true);
            DOShowCharacter(1.0f, 0.5f, false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();

            SetObjActive(diqiu, true);
            DOShowCharacter(1.0f, 0.5f, false);
        }

        protected override void ClickApp()
        {
            InitCharacter();

            SetObjActive(app, true);
            // Every clip is stopped before app1 plays on layer 0, so a pose left by app2 scrubbing
            // does not carry over.
            StopAllAnim();
            PlayAnim("app1", 0, PlayMode.StopSameLayer);

            // If DOShowCharacter returns no tween, the null-conditional skips the callback and the
            // operate panel is not opened.
            DOShowCharacter(1.0f, 0.5f, false)?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
        }

        /// <summary>
        /// Handles any MsgFloat whatever its id and divides its value by 3 to get the app2
        /// position, so 1.5 puts the clip at normalized time 0.5 and 3 at its end.
        /// </summary>
        protected override void EvvetoIEvent(MsgBase msg)
        {
            MsgFloat m;
            if((m = msg as MsgFloat) != null)
            {
                PlayAnim("app2", 0, PlayMode.StopSameLayer);
                SetAnimNormalizedTime("app2", m.Value / 3.0f);
            }
        }

        protected override void OnStart()
        {
            if(app)
            {
                // m_Animation is taken from the app object only when app is assigned.
                m_Animation = app.GetComponent<Animation>();
            }

            SetObjActive(diqiu, false);
            SetObjActive(you1, false);
            SetObjActive(you2, false);
            SetObjActive(nei, false);
            SetObjActive(dian, false);
            SetObjActive(app, false);
        }
    }
}
