/*
 * Plays Animation clips on one object for the Introduce, Concept and App stages of a speed
 * demonstration, choosing the clip and playback speed from the button state and progress step
 * passed in by the base class. Two Text labels show elapsed times for a fast and a slow object;
 * ten label methods are registered against the speed5 clip in OnStart. Several handlers also hide
 * the two tip objects and call drag.back(). Helper methods toggle PhysicsUIFollow scripts,
 * MeshRenderers and button listeners on objects passed in.
 */
using DRASALOR.App;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.EVVETO
{
    public class SpeedController : PhysicsEXPCharacterBase
    {
        /// <summary>
        /// Object whose Animation component plays every clip named in this class; playAnima looks
        /// the component up on each call.
        /// </summary>
        [Foldout("Evveto", true)]
        public Transform anim;
        /// <summary>
        /// Elapsed-time labels for the fast and slow objects, rewritten only by the changeText
        /// methods.
        /// </summary>
        public Text fastText;
        public Text slowText;

        public SpeedDragEvent drag;
        public Transform tip;
        public Transform tip1;

        /// <summary>
        /// The label methods form one sequence: changeText to changeText5 show the same time on
        /// both labels (1s to 5s), while changeText6 to changeText10 hold the fast label at 5s and
        /// advance the slow one from 6s to 10s.
        /// </summary>
        void changeText10()
        {
            fastText.text = "t=5s";
            slowText.text = "t=10s";
        }

        void changeText9()
        {
            fastText.text = "t=5s";
            slowText.text = "t=9s";
        }

        void changeText8()
        {
            fastText.text = "t=5s";
            slowText.text = "t=8s";
        }

        void changeText7()
        {
            fastText.text = "t=5s";
            slowText.text = "t=7s";
        }

        void changeText6()
        {
            fastText.text = "t=5s";
            slowText.text = "t=6s";
        }

        void changeText5()
        {
            fastText.text = "t=5s";
            slowText.text = "t=5s";
        }

        void changeText4()
        {
            fastText.text = "t=4s";
            slowText.text = "t=4s";
        }

        void changeText3()
        {
            fastText.text = "t=3s";
            slowText.text = "t=3s";
        }

        void changeText2()
        {
            fastText.text = "t=2s";
            slowText.text = "t=2s";
        }

        /// <summary>
        /// Sets the named clip's speed before calling Play; 1 is the clip's authored rate and the
        /// default 0.45 plays it at under half speed. An unknown clip name gives a null state and
        /// an exception at the speed assignment.
        /// </summary>
        public void playAnima(string name, float speed = 0.45f)
        {
            Animation anim1 = anim.GetComponent<Animation>();
            anim1[name].speed = speed;
            anim1.Play(name);
        }

        /// <summary>
        /// Adds a listener without removing earlier ones, so passing the same method twice makes it
        /// run twice per click.
        /// </summary>
        public void BtnFunc(Button button, UnityEngine.Events.UnityAction FuncName)
        {
            button.onClick.AddListener(FuncName);
        }

        /// <summary>
        /// Requires a PhysicsUIFollow on the given transform; a missing one throws. The array
        /// overload below applies the same flag to each element in order.
        /// </summary>
        public void OpenScript(Transform a, bool b)
        {
            a.GetComponent<PhysicsUIFollow>().enabled = b;
        }

        public void OpenScript(Transform[] a, bool b)
        {
            foreach (var item in a)
            {
                item.GetComponent<PhysicsUIFollow>().enabled = b;
            }
        }

        /// <summary>
        /// Same pattern for MeshRenderer: every element must have one, and each gets the same
        /// enabled flag.
        /// </summary>
        public void OpenMesh(Transform[] a, bool b)
        {
            foreach (var item in a)
            {
                item.GetComponent<MeshRenderer>().enabled = b;
            }
        }

        void changeText()
        {
            fastText.text = "t=1s";
            slowText.text = "t=1s";
        }

        /// <summary>
        /// Registers the ten label methods against the speed5 clip with indices 1 to 10, pairing
        /// index 1 with changeText and index n with changeTextn.
        /// </summary>
        protected override void OnStart()
        {
            AddAnimEvent("speed5", 1, changeText);
            AddAnimEvent("speed5", 2, changeText2);
            AddAnimEvent("speed5", 3, changeText3);
            AddAnimEvent("speed5", 4, changeText4);
            AddAnimEvent("speed5", 5, changeText5);
            AddAnimEvent("speed5", 6, changeText6);
            AddAnimEvent("speed5", 7, changeText7);
            AddAnimEvent("speed5", 8, changeText8);
            AddAnimEvent("speed5", 9, changeText9);
            AddAnimEvent("speed5", 10, changeText10);
        }

        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            // Concept maps progress to clip and speed: 0 → speed2 at 0.35, 1 → speed3 at 0.87, 2 →
            // speed2 at 0.22, 3 → speed5 at 0.43, 4 and 5 → speed7 at 0.45; progress outside 0-5
            // does nothing.
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            playAnima("speed2", 0.35f);
                            ; break;
                        case 1:
                            playAnima("speed3", 0.87f);
                            break;
                        case 2:
                            playAnima("speed2", 0.22f);
                            break;
                        case 3:
                            playAnima("speed5", 0.43f);
                            break;
                        // Steps 4 and 5 here also hide both tips and call drag.back(), which
                        // ClickBtnRight does not do for the same steps.
                        case 4:
                            playAnima("speed7", 0.45f);
                            SetObjActive(tip, false);
                            SetObjActive(tip1, false);
                            drag.back();
                            SetObjActive(tip, false);
                            SetObjActive(tip1, false);
                            break;
                        case 5:
                            SetObjActive(tip, false);
                            SetObjActive(tip1, false);
                            playAnima("speed7", 0.45f);
                            drag.back();
                            SetObjActive(tip, false);
                            SetObjActive(tip1, false);
                            break;

                    }
                    break;
                // App does nothing from this handler; ClickApp is reached only through
                // ClickBtnRight.
                case BtnState.App:

                    break;

            }
            
        }

        /// <summary>
        /// Same Concept clip table as ClickBtnLeft, but without hiding tips or calling drag.back();
        /// here Introduce does nothing and App runs ClickApp.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:

                    break;
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            playAnima("speed2", 0.35f);
                            ; break;
                        case 1:
                            playAnima("speed3", 0.87f);
                            break;
                        case 2:
                            playAnima("speed2", 0.22f);
                            break;
                        case 3:
                            playAnima("speed5", 0.43f);
                            break;
                        case 4:
                            playAnima("speed7", 0.45f);
                            break;
                        case 5:
                            playAnima("speed7", 0.45f);
                            break;

                    }
                    break;
                
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Plays speed1 at 0.8, calls drag.back() and hides both tips; OpenAnimEnd reuses it, so
        /// the scene starts in this state.
        /// </summary>
        protected override void ClickIntroduce()
        {
            playAnima("speed1", 0.8f);
            drag.back();
            SetObjActive(tip, false);
            SetObjActive(tip1, false);
        }

        /// <summary>
        /// Matches Concept step 0 (speed2 at 0.35) plus the same drag.back() and tip hiding as
        /// ClickIntroduce.
        /// </summary>
        protected override void ClickConcept()
        {
            playAnima("speed2", 0.35f);
            drag.back();
            SetObjActive(tip, false);
            SetObjActive(tip1, false);
        }

        /// <summary>
        /// Hides both tips before playing speed8 but, unlike the other two stage handlers, does not
        /// call drag.back().
        /// </summary>
        protected override void ClickApp()
        {
            SetObjActive(tip, false);
            SetObjActive(tip1, false);
            playAnima("speed8", 0.45f);
        }

        protected override void OpenAnimEnd()
        {
            ClickIntroduce();
        }
    }
}
