/*
 * Drives the length-measuring scene through one Animation on anim, playing a named clip at a
 * chosen speed for each mode and step. Every change of mode also resets the MeasureDrag ruler
 * through repick. The base class calls the overridden handlers. ClickBtnLeft and ClickBtnRight map
 * Concept progress 0 to 3 onto the same four clips; the left button also handles Introduce and the
 * right button handles App.
 */
using UnityEngine;
using UnityEngine.UI;
using HighlightPlus;
using HedgehogTeam.EasyTouch;
using DRASALOR.Core;
using DG.Tweening;
using DRASALOR.App;
using DRASALOR.EVVETO;

namespace DRASALOR.EVVETO
{
    public class MeasureTheLengthWithAScaleController : PhysicsEXPCharacterBase
    {
        [Foldout("Evveto", true)]
        public Transform anim;
        public MeasureDrag mdrag;

        /// <summary>
        /// The speed is set before Play so it applies to this playback. A name with no matching
        /// clip gives null from the indexer, and the speed assignment then throws.
        /// </summary>
        public void playAnima(string name, float speed = 0.25f)
        {
            Animation anima = anim.GetComponent<Animation>();
            anima[name].speed = speed;
            anima.Play(name);
        }

        /// <summary>
        /// Listeners add up, so wiring the same callback twice makes it run twice per click.
        /// </summary>
        public void BtnFunc(Button button, UnityEngine.Events.UnityAction FuncName)
        {
            button.onClick.AddListener(FuncName);
        }

        /// <summary>
        /// Each transform must carry a PhysicsUIFollow, otherwise GetComponent returns null and the
        /// assignment throws; the same holds for the array overload below.
        /// </summary>
        public void OpenScript(Transform a, bool b)
        {
            a.GetComponent<PhysicsUIFollow>().enabled = b;
        }

        public void OpenScript(Transform[] a, bool b)
        {
            foreach (Transform i in a)
            {
                i.GetComponent<PhysicsUIFollow>().enabled = b;
            }
        }

        /// <summary>
        /// Shows or hides the mesh of each transform; each one needs a MeshRenderer or the loop
        /// throws partway through.
        /// </summary>
        public void OpenMesh(Transform[] a, bool b)
        {
            foreach (Transform i in a)
            {
                i.GetComponent<MeshRenderer>().enabled = b;
            }
        }

        protected override void OnStart()
        {
            playAnima("lengthRuler", 0.25f);
        }

        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    // Progress picks clip and speed: 0 plays lengthRulerIdel, 1 to 3 play
                    // lengthRuler, lengthRuler1 and lengthRuler2 at their own speeds, and any
                    // other value plays nothing.
                    switch (progress)
                    {
                        case 0:
                            playAnima("lengthRulerIdel", 0.25f);
                            break;
                        case 1:
                            playAnima("lengthRuler", 0.2f);
                            break;
                        case 2:
                            playAnima("lengthRuler1", 0.3f);
                            break;
                        case 3:
                            playAnima("lengthRuler2", 0.25f);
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
                        case 0:
                            playAnima("lengthRulerIdel", 0.25f);
                            break;
                        case 1:
                            playAnima("lengthRuler", 0.2f);
                            break;
                        case 2:
                            playAnima("lengthRuler1", 0.3f);
                            break;
                        case 3:
                            playAnima("lengthRuler2", 0.25f);
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        protected override void ClickIntroduce()
        {
            playAnima("lengthRuler", 0.25f);
            mdrag.repick();
        }

        protected override void ClickConcept()
        {
            mdrag.repick();
            playAnima("lengthRulerIdel", 0.25f);
        }

        protected override void ClickApp()
        {
            mdrag.repick();
            // App mode starts from a reset ruler and plays lengthRulerIdel2, a clip no other
            // handler in this class plays.
            playAnima("lengthRulerIdel2", 0.25f);
        }
    }
}
