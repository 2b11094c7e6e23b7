/*
 * Controls a scene in stages. Introduce and Concept play their clips and send UniforOperatePanel
 * back to the speed choice through repick, while App plays uniform6 and shows the speed button.
 * The end of uniform7 calls show, which displays btn_chosseSpeed again so another speed can be
 * chosen after a run.
 */
using DRASALOR.App;
using DRASALOR.Core;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;

namespace DRASALOR.EVVETO
{
    public class UniformController : PhysicsEXPCharacterBase
    {
        [Foldout("Evveto", true)]
        public Transform anim;
        public Button btn_chosseSpeed;
        public Transform bg;
        public Slider slider;
        /// <summary>
        /// Must be assigned: ClickIntroduce, ClickConcept and Concept step 3 of ClickBtnLeft call
        /// repick on it.
        /// </summary>
        public UniforOperatePanel UniforOperatePanel;

        private void show()
        {
            SetObjActive(btn_chosseSpeed, true);
        }
        /// <summary>
        /// Sets the named state's speed, with a default of 0.8, then plays it on anim. A name with
        /// no clip there throws on the speed assignment.
        /// </summary>
        public void playAnima(string name, float speed = 0.8f)
        {
            Animation anima = anim.GetComponent<Animation>();
            anima[name].speed = speed;
            anima.Play(name);
        }
        public void BtnFunc(Button button, UnityAction FuncName)
        {
            button.onClick.AddListener(FuncName);
        }

        public void OpenScript(Transform a, bool b)
        {
            a.GetComponent<PhysicsUIFollow>().enabled = b;
        }

        public void OpenScript(Transform[] a, bool b)
        {
            foreach (Transform item in a)
            {
                item.GetComponent<PhysicsUIFollow>().enabled = b;
            }
        }

        public void OpenMesh(Transform[] a, bool b)
        {
            foreach (Transform item in a)
            {
                item.GetComponent<MeshRenderer>().enabled = b;
            }
        }
        /// <summary>
        /// The only end event here, tying the end of uniform7 to showing the speed button again.
        /// </summary>
        protected override void OnStart()
        {
            AddAnimEndEvent("uniform7", show);
        }
        /// <summary>
        /// Concept steps map progress 0..3 to uniform2..uniform5 with fixed speeds. Stepping back
        /// to 3 also calls repick before uniform5, which step 3 of ClickBtnRight does not.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            playAnima("uniform2", 1.22f);
                            break;
                        case 1:
                            playAnima("uniform3", 0.72f);
                            break;
                        case 2:
                            playAnima("uniform4", 1.14f);
                            break;
                        case 3:
                            UniforOperatePanel.repick();
                            playAnima("uniform5", 0.76f);

                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Same Concept table without the repick call; the App state enters ClickApp and Introduce
        /// is not handled on this side.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            playAnima("uniform2", 1.22f);
                            break;
                        case 1:
                            playAnima("uniform3", 0.72f);
                            break;
                        case 2:
                            playAnima("uniform4", 1.14f);
                            break;
                        case 3:
                            playAnima("uniform5", 0.76f);
                            break;
                        default:
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Hides the speed button and bg and resets the panel, so an earlier speed choice and count
        /// don't carry into this stage.
        /// </summary>
        protected override void ClickIntroduce()
        {
            playAnima("uniform1", 1);
            SetObjActive(btn_chosseSpeed, false);
            SetObjActive(bg, false);
            UniforOperatePanel.repick();
        }
        protected override void ClickConcept()
        {
            playAnima("uniform2", 1.22f);
            SetObjActive(btn_chosseSpeed, false);
            SetObjActive(bg, false);
            UniforOperatePanel.repick();
        }

        /// <summary>
        /// Shows the speed button right away instead of waiting for the uniform7 end event. It
        /// doesn't call repick, so the panel keeps its last state.
        /// </summary>
        protected override void ClickApp()
        {
            playAnima("uniform6", 0.8f);
            SetObjActive(btn_chosseSpeed, true);
            SetObjActive(bg, false);
        }
    }
}
