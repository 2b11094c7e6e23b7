/*
 * Steps a lever lesson through introduction, concept and app sections by playing LeverAnimName
 * clips on the Animation under anim. ClickBtnLeft and ClickBtnRight map a Concept progress index
 * to a clip. The App section shows the uif_app objects and lets the slider set _LeverEnd1's
 * normalized time through changeValue.
 */
using UnityEngine;
using UnityEngine.UI;
using DRASALOR.Core;
using DRASALOR.App;

namespace DRASALOR.EVVETO
{
    public class LeverController : PhysicsEXPCharacterBase
    {
        [Foldout("Evveto", true)]
        public Transform anim;

        public Slider slider;
        public Transform[] uif_app;

        /// <summary>
        /// Sets the named state's speed (default 0.2, a fifth of normal rate) and plays it. name
        /// must be a clip on anim's Animation.
        /// </summary>
        public void playAnima(string name, float speed = 0.2f)
        {
            var anima = anim.GetComponent<Animation>();
            anima[name].speed = speed;
            anima.Play(name);
        }

        public void BtnFunc(Button button, UnityEngine.Events.UnityAction FuncName)
        {
            button.onClick.AddListener(FuncName);
        }
        /// <summary>
        /// Turns the PhysicsUIFollow component on a on or off, and a must carry one.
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
        /// Shows or hides each item's MeshRenderer, and every item must have one.
        /// </summary>
        public void OpenMesh(Transform[] a, bool b)
        {
            foreach (var item in a)
            {
                item.GetComponent<MeshRenderer>().enabled = b;
            }
        }

        /// <summary>
        /// Starts _LeverEnd1 through the base PlayAnim with 0f and StopAll, then places it by
        /// normalized time, so a slider value of 0.5 shows the clip halfway through.
        /// </summary>
        void changeValue(float arg0)
        {
            PlayAnim(anim.GetComponent<Animation>(), LeverAnimName.Introduce05, 0f, PlayMode.StopAll);
            anim.GetComponent<Animation>()[LeverAnimName.Introduce05].normalizedTime = slider.value;

        }
        protected override void OnStart()
        {
            playAnima(LeverAnimName.jianjieName);
            slider.onValueChanged.AddListener(changeValue);
        }

        /// <summary>
        /// Stepping back: Concept progress 0, 1 and 2 play _LeverSecond, _LeverFouth and
        /// _LeverFifth, and step 2 also hides the app objects. Other progress values play nothing.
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
                            playAnima(LeverAnimName.Introduce01);
                            break;
                        case 1:
                            playAnima(LeverAnimName.Introduce03);
                            break;
                        case 2:
                            SetObjsActive(uif_app, false);
                            playAnima(LeverAnimName.Introduce04);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Stepping forward uses the same progress-to-clip mapping but leaves uif_app alone, and
        /// App hands over to ClickApp.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            playAnima(LeverAnimName.Introduce01);
                            break;
                        case 1:
                            playAnima(LeverAnimName.Introduce03);
                            break;
                        case 2:
                            playAnima(LeverAnimName.Introduce04);
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }
        /// <summary>
        /// Hides the app objects and replays the opening clip at 0.2 speed.
        /// </summary>
        protected override void ClickIntroduce()
        {
            SetObjsActive(uif_app, false);
            playAnima(LeverAnimName.jianjieName);
        }
        protected override void ClickConcept()
        {
            SetObjsActive(uif_app, false);
            playAnima(LeverAnimName.Introduce01);
        }
        /// <summary>
        /// Shows the app objects and applies the slider's current value to _LeverEnd1, so
        /// re-entering this section resumes where the slider was left.
        /// </summary>
        protected override void ClickApp()
        {
            SetObjsActive(uif_app, true);
            PlayAnim(anim.GetComponent<Animation>(), LeverAnimName.Introduce05, 0f, PlayMode.StopAll);
            anim.GetComponent<Animation>()[LeverAnimName.Introduce05].normalizedTime = slider.value;
        }
    }
}
