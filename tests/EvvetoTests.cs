// Tests of the DRASALOR.EVVETO lessons: each opens its scene through DrasalorRig (the no-AR start opens
// the main panel and shows the lesson), then drives one of the lesson's own steps through the buttons of
// the main panel (section button, then the right arrow: the lesson's ClickBtnRight(section, 1)) or
// through the lesson's own button or drag, and checks the clip played, the marker shown or the state.
using System.Linq;
using DRASALOR.Core;
using DRASALOR.EVVETO;
using HedgehogTeam.EasyTouch;
using UnityEngine;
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
