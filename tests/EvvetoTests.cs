// Tests of the DRASALOR.EVVETO lessons: each opens its scene through DrasalorRig (the no-AR start opens
// the main panel and shows the lesson), then drives one of the lesson's own steps through the buttons of
// the main panel (section button, then the right arrow: the lesson's ClickBtnRight(section, 1)) or
// through the lesson's own button or drag, and checks the clip played, the marker shown or the state.
using System.Linq;
using System.Reflection;
using DRASALOR.Core;
using DRASALOR.EVVETO;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class EvvetoTests
    {
        static void Click(string button) => AppLesson.Click(button, 2);

        static T Lesson<T>() where T : Component
        {
            return Object.FindObjectsOfType<T>(true).First(c => c.name == "Character");
        }

        // The scene holds one lesson (no second one made for a helper's field of a lesson's type);
        // page 1 of its concept section (of the app section where it has no concept steps) plays
        // that step's clip.
        [Theory]
        [InlineData("ArchimedesController", "Concept", "_archi3")]
        [InlineData("BoilingController", "Concept", "_boiling3")]
        [InlineData("BuotancyController", "Concept", "_buoy3")]
        [InlineData("CognitiveCurrentController", "Concept", "_Cogn0-30")]
        [InlineData("CurrentLawController", "Concept", "Current185-192")]
        [InlineData("DianCiTieController", "Concept", "Take130-150")]
        [InlineData("LengthController", "Concept", "Length2")]
        [InlineData("DrainLiquidController", "Concept", "_archiguaceliji")]
        [InlineData("ElasticController", "Concept", "_elast3")]
        [InlineData("EnergyController", "Concept", "_Energyshineng")]
        [InlineData("FloatingController", "Concept", "_float3")]
        [InlineData("FlotageController", "Concept", "_flotage3")]
        [InlineData("GravityController", "Concept", "_gravity2")]
        [InlineData("KineticController", "Concept", "_Kinet3")]
        [InlineData("KineticEnergyController", "Concept", "_Kinet9")]
        [InlineData("LeBalanceController", "Concept", "_BalanceThird")]
        [InlineData("LeverController", "Concept", "_LeverFouth")]
        [InlineData("MeasureTheLengthWithAScaleController", "Concept", "lengthRuler")]
        [InlineData("MeasureTheResistanceController", "Concept", "_meas4")]
        [InlineData("MeasuringAverageSpeedController", "Concept", "averagespeed2")]
        [InlineData("MeltingController", "Concept", "_melting3")]
        [InlineData("MoleController", "Concept", "_MoleJinshu")]
        [InlineData("NewtonFirstLawController", "Concept", "_niudun3")]
        [InlineData("OnTheCondController", "Concept", "_force2")]
        [InlineData("ParallelController", "Concept", "Para180-190")]
        [InlineData("ResController", "Concept", "_res3")]
        [InlineData("ResistanceController", "Concept", "_resistance02")]
        [InlineData("SpeedController", "Concept", "speed3")]
        [InlineData("SublimationController", "Concept", "_sublimation3")]
        [InlineData("ThreeElementController", "Concept", "_threeforce3")]
        [InlineData("TimeController", "Concept", "Time3")]
        [InlineData("TwoForceBalanceController", "Concept", "_force3")]
        [InlineData("UnderstandingSlidingRheostatController", "App", "_slidingac")]
        [InlineData("UniformController", "Concept", "uniform3")]
        [InlineData("VoltammterController", "Concept", "_voltmmConcept1")]
        public void LessonStepPlaysClip(string scene, string section, string clip)
        {
            AppLesson.Open(scene, 5);
            Assert.True(Assert.Single(Object.FindObjectsOfType<CharacterBase>(true)).gameObject.activeSelf);
            Click(section + "Btn");
            Click("SwitchRBtn");
            Assert.True(AppLesson.Playing(clip), scene + " does not play " + clip);
            Assert.Empty(AppLesson.Errors);
        }

        // Anim-event receivers: each sits on the lesson's animated model (the object of its field
        // "anim", or its app model), its fields on the lesson's objects of the same name, else on
        // blank ones (a slider on a scale of 100); the step (main panel buttons, then the lesson's
        // own) plays the clip, whose mid-clip event names the receiver's method. Then what it did
        // is checked, each "field:value" of the receiver: on/off (shown, from the other state), a
        // label's text, a slider's value, the clip an Animation plays, a flag.
        [Theory]
        [InlineData("CurrentLawController", "anim", "ConceptBtn SwitchRBtn", "Current185-192", typeof(AnimaEvetnVolt), "show", "a:on")]
        [InlineData("CurrentLawController", "anim", "ConceptBtn SwitchRBtn", "Current185-192", typeof(AnimaEvetnVolt), "close", "a:off")]
        [InlineData("ResController", "anim", "IntroduceBtn", "_res11", typeof(resEvent), "tongssi", "da:on")]
        [InlineData("ResController", "anim", "IntroduceBtn", "_res11", typeof(resEvent), "niege", "xiao:on")]
        [InlineData("ResController", "anim", "ConceptBtn SwitchRBtn", "_res3", typeof(resEvent), "b", "fli:on slider:30")]
        [InlineData("ResController", "anim", "ConceptBtn SwitchRBtn", "_res3", typeof(resEvent), "e", "fli:off slider:20")]
        [InlineData("VoltammterController", "anim", "ConceptBtn SwitchRBtn", "_voltmmConcept1", typeof(OhmAnimaEvents), "changeIUoumu", "I:电流I U:电压U oumuBG:on Ibg:on")]
        [InlineData("VoltammterController", "anim", "ConceptBtn SwitchRBtn", "_voltmmConcept1", typeof(OhmAnimaEvents), "changeIU4", "I:I=0.2A U:U=2V Ubg:on")]
        [InlineData("VoltammterController", "anim", "ConceptBtn SwitchRBtn", "_voltmmConcept1", typeof(OhmAnimaEvents), "CloseTag", "Ibg:off Ubg:off")]
        [InlineData("LeBalanceController", "app_anima", "AppBtn btn_PointA", "LeverBalanceA", typeof(LeverAnimaEvent), "playa", "animationl:LeverBalance slider:on")]
        [InlineData("LeBalanceController", "app_anima", "AppBtn btn_PointA", "LeverBalanceA", typeof(LeverAnimaEvent), "showtext3", "istext3:True")]
        public void AnimEventReceiverActs(string scene, string model, string steps, string clip, System.Type receiver, string method, string expect)
        {
            Component lesson = AppLesson.Open(scene, 5);
            System.Type type = lesson.GetType();
            GameObject go = ((Component)type.GetField(model).GetValue(lesson)).gameObject;
            Animation anim = go.GetComponent<Animation>();
            Component r = go.AddComponent(receiver);
            foreach (FieldInfo f in receiver.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                FieldInfo same = type.GetField(f.Name);
                object v = f.FieldType == typeof(Animation) ? anim
                    : same != null && same.FieldType == f.FieldType ? same.GetValue(lesson)
                    : f.FieldType.IsArray ? System.Array.CreateInstance(f.FieldType.GetElementType(), 0)
                    : f.FieldType == typeof(Transform) ? new GameObject(f.Name).transform
                    : (object)new GameObject(f.Name).AddComponent(f.FieldType);
                if (v is Slider sl)
                    sl.maxValue = 100;
                f.SetValue(r, v);
            }
            anim.GetClip(clip).AddEvent(new AnimationEvent { functionName = method, time = 0.5f });
            string[][] want = expect.Split(' ').Select(e => e.Split(new[] { ':' }, 2)).ToArray();
            foreach (string[] w in want)
            {
                object v = receiver.GetField(w[0]).GetValue(r);
                if (v is bool)
                    receiver.GetField(w[0]).SetValue(r, w[1] != "True");
                else if (v is Component c && (w[1] == "on" || w[1] == "off"))
                    c.gameObject.SetActive(w[1] == "off");
            }
            foreach (string s in steps.Split(' '))
                AppLesson.Click(type.GetField(s)?.GetValue(lesson) as Button ?? AppLesson.Btn(s), 40);
            bool Met(string[] w)
            {
                switch (receiver.GetField(w[0]).GetValue(r))
                {
                    case Animation a: return a.IsPlaying(w[1]);
                    case Text t: return t.text == w[1];
                    case Slider s when w[1] != "on": return s.value == float.Parse(w[1]);
                    case Component c: return c.gameObject.activeSelf == (w[1] == "on");
                    case object o: return o.ToString() == w[1];
                }
                return false;
            }
            Assert.True(EngineLoop.RunUntil(() => want.All(Met), 5), scene + " " + method + ": " + expect);
            Assert.Empty(AppLesson.Errors);
        }

        // Caliper: in the app step each press of the right rotate button turns the ruler 15 degrees;
        // six presses reach 90 degrees, whose marker (pos4) is then shown.
        [Fact]
        public void CaliperRotatesToMarker()
        {
            AppLesson.Open("LengthController", 5);
            Click("AppBtn");
            LengthController lesson = Lesson<LengthController>();
            for (int i = 0; i < 6; i++)
                AppLesson.Click(lesson.btn_right, 2);
            Assert.True(lesson.pos4.gameObject.activeSelf);
            Assert.False(lesson.pos1.gameObject.activeSelf);
            Assert.Empty(AppLesson.Errors);
        }

        // Shared drag rule: released away from its slot the caliper goes back to its start; released
        // over the slot it snaps in and stops the marker matching.
        [Fact]
        public void WrongDragReturnsToStart()
        {
            AppLesson.Open("LengthController", 5);
            LengthDrag drag = Lesson<LengthController>().ldrag;
            drag.firstPos.SetParent(null);
            drag.parents.SetParent(null);
            drag.currentObj = null;
            drag.firstPos.position = new Vector3(1, 0, 0);
            drag.transform.position = new Vector3(5, 5, 5);
            drag.q.onDragEnd.Invoke(new Gesture());
            Assert.Equal(new Vector3(1, 0, 0), drag.transform.position);
            Assert.False(LengthDrag.enterPos);

            var slot = new GameObject("pos").AddComponent<BoxCollider>();
            slot.transform.position = new Vector3(2, 0, 0);
            drag.SendMessage("OnTriggerEnter", slot);
            drag.q.onDragEnd.Invoke(new Gesture());
            Assert.Equal(slot.transform, drag.transform.parent);
            Assert.True(LengthDrag.enterPos);
            Assert.Empty(AppLesson.Errors);
        }

        // Shared step rule: past the last concept page the right arrow moves on to the app section
        // (the lesson's app step plays); at the last app page the right arrow is disabled.
        [Fact]
        public void StepPastTheLast()
        {
            AppLesson.Open("ElasticController", 5);
            Click("ConceptBtn");
            for (int i = 0; i < Host.DrasalorRig.Pages; i++)
                Click("SwitchRBtn");
            Assert.True(AppLesson.Playing("_elast7"));
            for (int i = 1; i < Host.DrasalorRig.Pages; i++)
                Click("SwitchRBtn");
            Assert.False(AppLesson.Btn("SwitchRBtn").interactable);
            Assert.Empty(AppLesson.Errors);
        }
    }
}
