/*
 * Drives a scene with three stages chosen through the base class buttons. Introduce shows
 * introduceObj. Concept plays _sliding0-60, whose timed events open the tag panel, step it through
 * sequences 1 to 4 and close it. App shows the tag_abcd objects and the slider and plays one of
 * six clips chosen by progress. Every frame, Update makes the slider show the current intensity of
 * the Light on _light.
 */
using DRASALOR.App;
using DRASALOR.Core;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;

namespace DRASALOR.EVVETO
{
    public class UnderstandingSlidingRheostatController : PhysicsEXPCharacterBase
    {
        [Foldout("Evveto", true)]
        public Transform anim;
        public Transform introduceObj;
        public Slider slider;

        /// <summary>
        /// tag_abcd is shown by ClickApp and hidden by ClickIntroduce and ClickConcept.
        /// </summary>
        public Transform[] jiexianzhu;
        public Transform[] tag_abcd;

        /// <summary>
        /// The slider mirrors the light rather than driving it. A Unity Slider clamps an assigned
        /// value to its min and max, so intensities outside that range sit at the end of the track.
        /// _light needs a Light component, or this throws every frame.
        /// </summary>
        private void Update()
        {
            slider.value = _light.GetComponent<Light>().intensity;
        }
        /// <summary>
        /// tag01 to tag06 are the timed events added in OnStart and run in that order as the
        /// Concept clip plays: open TagPanel, switch to sequences 1 through 4, then close it.
        /// </summary>
        public void tag01()
        {
            OpenUIView(UIPanelName.TagPanel);
        }
        public void tag02()
        {
            SwitchTagSeq(1);
        }
        public void tag03()
        {
            SwitchTagSeq(2);
        }
        public void tag04()
        {
            SwitchTagSeq(3);
        }
        public void tag05()
        {
            SwitchTagSeq(4);
        }
        public void tag06()
        {
            CloseUIView(UIPanelName.TagPanel);
        }
        public Transform _light;

        /// <summary>
        /// Same pattern as the other controllers: sets the named state's speed, with a default of
        /// 0.35, then plays it. A name with no clip on anim throws.
        /// </summary>
        public void playAnima(string name, float speed = 0.35f)
        {
            Animation anima = anim.GetComponent<Animation>();
            anima[name].speed = speed;
            anima.Play(name);
        }
        public void BtnFunc(Button button, UnityAction FuncName)
        {
            button.onClick.AddListener(FuncName);
        }

        /// <summary>
        /// GetComponent returns null when PhysicsUIFollow is missing, and the assignment then
        /// throws; the array overload does the same for each element.
        /// </summary>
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

        public void CloseHighlight(Transform[] a, bool b = true)
        {
        }

        public void OpenMesh(Transform[] a, bool b)
        {
            foreach (Transform item in a)
            {
                item.GetComponent<MeshRenderer>().enabled = b;
            }
        }

        /// <summary>
        /// Six events on the single Concept clip, at 2.5, 4, 5.6, 7, 8.5 and 9.2. ClickConcept
        /// plays that clip at speed 0.5.
        /// </summary>
        protected override void OnStart()
        {
            AddAnimEvent("_sliding0-60", 2.5f, tag01);
            AddAnimEvent("_sliding0-60", 4f, tag02);
            AddAnimEvent("_sliding0-60", 5.6f, tag03);
            AddAnimEvent("_sliding0-60", 7f, tag04);
            AddAnimEvent("_sliding0-60", 8.5f, tag05);
            AddAnimEvent("_sliding0-60", 9.2f, tag06);

        }
        /// <summary>
        /// Shows introduceObj, the same object ClickIntroduce shows.
        /// </summary>
        protected override void OpenAnimEnd()
        {
            SetObjActive(introduceObj, true);
        }
        /// <summary>
        /// In App, ClickApp resets the view and starts _slidingbc, then the progress case plays its
        /// own clip with a fixed speed. Progress outside 0..5 leaves the _slidingbc clip that
        /// ClickApp started.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    ClickConcept();
                    break;
                case BtnState.App:
                    ClickApp();
                    switch (progress)
                    {
                        case 0:
                            CloseHighlight(jiexianzhu, false);
                            playAnima("_slidingbc", 1.05f);
                            break;
                        case 1:
                            CloseHighlight(jiexianzhu, false);
                            playAnima("_slidingac", 1.4f);
                            break;
                        case 2:
                            CloseHighlight(jiexianzhu, false);
                            playAnima("_slidingbd", 1.43f);
                            break;
                        case 3:
                            CloseHighlight(jiexianzhu, false);
                            playAnima("_slidingad", 1.4f);
                            break;
                        case 4:
                            CloseHighlight(jiexianzhu, false);
                            playAnima("_slidingab", 1.17f);
                            break;
                        case 5:
                            CloseHighlight(jiexianzhu, false);
                            playAnima("_slidingcd", 1.78f);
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
        /// Same App table as ClickBtnLeft. Concept restarts the whole Concept stage rather than
        /// stepping, and Introduce is not handled on this side.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    ClickConcept();
                    break;
                case BtnState.App:
                    ClickApp();
                    switch (progress)
                    {
                        case 0:
                            CloseHighlight(jiexianzhu, false);
                            playAnima("_slidingbc", 1.05f);
                            break;
                        case 1:
                            CloseHighlight(jiexianzhu, false);
                            playAnima("_slidingac", 1.4f);
                            break;
                        case 2:
                            CloseHighlight(jiexianzhu, false);
                            playAnima("_slidingbd", 1.43f);
                            break;
                        case 3:
                            CloseHighlight(jiexianzhu, false);
                            playAnima("_slidingad", 1.4f);
                            break;
                        case 4:
                            CloseHighlight(jiexianzhu, false);
                            playAnima("_slidingab", 1.17f);
                            break;
                        case 5:
                            CloseHighlight(jiexianzhu, false);
                            playAnima("_slidingcd", 1.78f);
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
        /// Closes TagPanel as well, since it can still be open if the Concept clip was left between
        /// its tag01 and tag06 events.
        /// </summary>
        protected override void ClickIntroduce()
        {
            CloseHighlight(jiexianzhu, false);
            CloseUIView(UIPanelName.TagPanel);
            SetObjActive(slider, false);
            SetObjsActive(tag_abcd, false);
            SetObjActive(introduceObj, true);
            SetObjActive(anim, false);
        }
        /// <summary>
        /// Resets the tags, slider and panel before playing, so the tag events start from a closed
        /// TagPanel.
        /// </summary>
        protected override void ClickConcept()
        {
            SetObjsActive(tag_abcd, false);
            CloseHighlight(jiexianzhu, false);
            SetObjActive(slider, false);
            CloseUIView(UIPanelName.TagPanel);
            SetObjActive(introduceObj, false);
            SetObjActive(anim, true);
            playAnima("_sliding0-60", 0.5f);
        }

        /// <summary>
        /// Every App entry replays _slidingbc from here; the button handlers then may replace it by
        /// progress.
        /// </summary>
        protected override void ClickApp()
        {
            SetObjsActive(tag_abcd, true);
            CloseHighlight(jiexianzhu, false);
            SetObjActive(slider, true);
            SetObjActive(anim, true);
            playAnima("_slidingbc", 1.05f);
            SetObjActive(introduceObj, false);
            CloseUIView(UIPanelName.TagPanel);
        }
    }
}
