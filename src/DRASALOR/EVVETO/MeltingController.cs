/*
 * Drives a melting lesson scene by playing legacy animation clips on anim for the introduce,
 * concept and app sections. In the introduce section, Update mirrors the progress of _melting1
 * onto a slider until ispart1 is cleared. In the app section the user first finishes a drag task;
 * then btn_choose toggles bg, which holds two buttons, haibo and shila, each playing its own clip.
 * Clip end events registered in OnStart bring btn_choose back when a pick finishes, and isfirst
 * makes the first pick after a reset play a different clip than later picks.
 */
using DRASALOR.Core;
using DRASALOR.App;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DRASALOR.EVVETO
{
    public class MeltingController : PhysicsEXPCharacterBase
    {
        [Foldout("Evveto", true)]
        public Transform anim;
        public Button btn_choose;
        public Transform bg;
        public Button haibo;
        public Button shila;
        public Slider slider;
        public Transform xuanzhong1;
        public Transform xuanzhong2;
        public Text text1;
        public Text text2;
        /// <summary>
        /// True until the first pick after a reset. The first pick plays _melting11 or _melting12,
        /// and later picks play _melting8 reversed or _melting10.
        /// </summary>
        bool isfirst = true;
        /// <summary>
        /// While true, Update drives the slider from _melting1; once cleared, Update hides the
        /// slider every frame.
        /// </summary>
        bool ispart1 = true;
        private bool isopen;

        /// <summary>
        /// Registered in OnStart as the start event of _melting8, so it chains _melting9.
        /// </summary>
        private void nextanima()
        {
            playAnima("_melting9");
        }

        /// <summary>
        /// End event for _melting9, _melting10, _melting11 and _melting12; it shows btn_choose
        /// again so another pick can be made.
        /// </summary>
        private void showBT()
        {
            SetObjActive(btn_choose, true);
        }

        public void playAnima(string name, float speed = 1)
        {
            Animation anima = anim.GetComponent<Animation>();
            anima[name].speed = speed;
            anima.Play(name);
        }
        public void playAnimaOO(string name, float speed = 0.2f)
        {
            Animation anima = anim.GetComponent<Animation>();
            anima[name].speed = speed;
            anima.Play(name);
        }
        /// <summary>
        /// Resets the picker: hides btn_choose and bg, clears both highlights and text colours,
        /// re-enables both buttons and clears isopen to match the hidden bg.
        /// </summary>
        public void @record()
        {
            SetObjActive(btn_choose, false);
            SetObjActive(bg, false);
            SetObjActive(xuanzhong1, false);
            SetObjActive(xuanzhong2, false);
            text1.color = Color.white;
            text2.color = Color.white;
            haibo.interactable = true;
            shila.interactable = true;
            isopen = false;
        }
        /// <summary>
        /// The shila pick disables shila and enables haibo, highlights xuanzhong2 and greys text2
        /// until the other button is picked.
        /// </summary>
        private void playshila()
        {
            if (isfirst)
            {
                playAnima("_melting12");
                isfirst = false;
            }
            else
            {
                playAnima("_melting10");
            }
            SetObjActive(btn_choose, false);
            SetObjActive(bg, false);
            isopen = false;

            haibo.interactable = true;
            shila.interactable = false;

            SetObjActive(xuanzhong1, false);
            SetObjActive(xuanzhong2, true);

            text2.color = new Color(0.67f, 0.67f, 0.67f);
            text1.color = Color.white;
        }
        private void playhaibo()
        {
            if (isfirst)
            {
                playAnima("_melting11");
                isfirst = false;
            }
            else
            {
                // Starting at the clip's length with speed -1 plays _melting8 backwards from its
                // last frame.
                anim.GetComponent<Animation>()["_melting8"].time = anim.GetComponent<Animation>()["_melting8"].length;
                playAnima("_melting8", -1);
            }

            SetObjActive(bg, false);
            isopen = false;
            SetObjActive(btn_choose, false);

            haibo.interactable = false;
            shila.interactable = true;

            SetObjActive(xuanzhong1, true);
            SetObjActive(xuanzhong2, false);

            
            text1.color = new Color(0.67f, 0.67f, 0.67f);
            text2.color = Color.white;
            
        }

        private void Update()
        {
            if (ispart1)
            {
                
                    // normalizedTime grows from 0 to 1 over one pass of _melting1, so the slider
                    // tracks that clip's progress.
                    slider.value = anim.GetComponent<Animation>()["_melting1"].normalizedTime;
                
               
            }

            if (!ispart1)
            {
                SetObjActive(slider, false);
            }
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
            foreach (Transform c in a)
            {
                c.GetComponent<PhysicsUIFollow>().enabled = b;
            }
        }

        public void OpenMesh(Transform[] a, bool b)
        {
            foreach (Transform c in a)
            {
                c.GetComponent<MeshRenderer>().enabled = b;
            }
        }

        private void openbg()
        {
            // Toggles bg; isopen has to stay in step with bg's visibility, which is why record and
            // both pick handlers clear it.
            if (!isopen)
            {
                SetObjActive(bg, true);
                isopen = true;
            }
            else if (isopen)
            {
                SetObjActive(bg, false);
                isopen = false;
            }
        }



        protected override void OnStart()
        {
            // Wires the buttons, sets _melting1 to speed 0.0422 and registers the clip events that
            // chain _melting8 into _melting9 and re-show btn_choose after each pick clip.
            BtnFunc(btn_choose, openbg);
            BtnFunc(haibo, playhaibo);
            BtnFunc(shila, playshila);
            anim.GetComponent<Animation>()["_melting1"].speed = 0.0422f;
            slider.value = 0;
            AddAnimEndEvent("_melting10", showBT);
            AddAnimStartEvent("_melting8", nextanima);
            AddAnimEndEvent("_melting9", showBT);
            AddAnimEndEvent("_melting12", showBT);
            AddAnimEndEvent("_melting11", showBT);

        }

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
                            // Step 0 leaves part 1: the slider is hidden and zeroed, and ispart1
                            // is cleared so Update stops writing to it.
                            SetObjActive(slider, false);
                            slider.value = 0;
                            playAnimaOO("_melting2", 1.2f);
                            ispart1 = false;
                            break;
                        case 1:
                            // Clears _melting4 through StopAnim and ResetAnim before _melting3
                            // plays, when stepping back from step 2.
                            StopAnim("_melting4");
                            ResetAnim("_melting4");
                            playAnimaOO("_melting3", 1.08f);
                            break;
                        case 2:
                            // Step 2 also restores the character view, resets the picker and sets
                            // isfirst so the next pick plays a first-pick clip.
                            SetObjActive(m_Character, true);
                            SetObjActive(m_Drag, false);
                            SetObjActive(m_Replace, false);
                            record();
                            isfirst = true;
                            playAnimaOO("_melting4", 1.66f);
                            break;
                    }
                    break;
                case BtnState.App:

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
                            SetObjActive(slider, false);
                            slider.value = 0;
                            ispart1 = false;
                            playAnimaOO("_melting2", 1.2f);
                            break;
                        case 1:
                            StopAnim("_melting2");
                            ResetAnim("_melting2");
                            playAnimaOO("_melting3", 1.08f);
                            break;
                        case 2:
                            playAnimaOO("_melting4", 1.66f);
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
            isfirst = true;
            ispart1 = true;
            SetObjActive(m_Character, true);
            SetObjActive(m_Drag, false);
            SetObjActive(m_Replace, false);
            SetObjActive(slider, true);
            record();
            playAnimaOO("_melting1", 0.0422f);

        }

        protected override void ClickConcept()
        {
            isfirst = true;
            SetObjActive(slider, false);
            slider.value = 0;
            ispart1 = false;
            SetObjActive(m_Character, true);
            SetObjActive(m_Drag, false);
            SetObjActive(m_Replace, false);
            record();
            playAnimaOO("_melting2", 1.2f);

        }

        protected override void ClickApp()
        {
            // App section: the character is reset through InitCharacter and hidden while the drag
            // objects are shown, and the picker is reset; FinishAllDrag later reveals btn_choose.
            SetObjActive(slider, false);
            slider.value = 0;
            ispart1 = false;
            playAnimaOO("_melting5", 0.2f);
            record();
            InitCharacter();
            SetObjActive(m_Character, false);
            SetObjActive(m_Drag, true);
            SetObjActive(m_Replace, true);
            isfirst = true;

        }
        protected override void FinishAllDrag()
        {
            // Runs after the drag task completes: it swaps the drag objects for the character,
            // shows btn_choose and plays _melting5 at normal speed.
            SetObjActive(m_Character, true);
            SetObjActive(m_Drag, false);
            SetObjActive(m_Replace, false);
            SetObjActive(btn_choose, true);
            playAnima("_melting5");

        }

        protected override void OpenAnimEnd()
        {
            // After the opening animation ends, shows the slider and starts _melting1 slowly for
            // the introduce section.
            SetObjActive(slider, true);
            playAnimaOO("_melting1", 0.042f);
        }
    }


}
