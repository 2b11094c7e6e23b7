// Tests of the top-level lessons of src/ on the DRASALOR App bases (Physics/ChemistryCharacterBase), each
// opened through DrasalorRig as its scene (no-AR start: main panel open, lesson shown), then one of the
// lesson's own steps (see AppLesson in AppPhysicsTests.cs), plus the shared drag and step rules.
using System.Collections.Generic;
using System.Linq;
using DRASALOR.App;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class TopCoreLessonsTests
    {
        const int Pages = Host.DrasalorRig.Pages;

        static readonly string[] Table =
        {
            "BalanceUseController ConceptR clip:yanshi2; ChemistryElementController ConceptR clip:yanshi2; ChemistryElementSymbolController ConceptR clip:yanshi2",
            "ConcaveLensController ConceptR clip:yanshi2; ConnectDeviceController ConceptR clip:yanshi2; ConvesLensController ConceptR clip:yanshi2",
            "ConvesLensImageController ConceptR clip:yanshi2; DifferenceGassController App shown:operateUI; EyeController ConceptR clip:yanshi2",
            "GasPressureController ConceptR clip:yanshi2; GasProduceOfSolidLiquidNoHotController App shown:operateUI; GeopotentialController App shown:caozuoUI",
            "GlassesAndFixVisionController App shown:caozuoUI; LensController ConceptR clip:yanshi2; MicroscopeController ConceptR clip:yanshi2",
            "MoleculeRunController ConceptR clip:yanshi2; PotentialEnergyController ConceptR clip:yanshi2; PressureController ConceptR clip:yanshi2",
            "PressureAbountController ConceptR clip:yanshi2; SoundBrocastController App shown:changjing2; TelescopeController ConceptR clip:yanshi2",
            "TestMassController App clip:caozuostart; TestSolidMassController ConceptR clip:lvkuaifangzhi; TestStoneDensity ConceptR clip:yanshi2",
            "TestWaterMassController ConceptR clip:yanshi2; TestVolumeMassController ConceptR clip:yanshi2; getDrugController ConceptR clip:yanshi2",
            "UseGraduateController ConceptR clip:yanshi2; S_BurnTestController ConceptR clip:yanshi2; StudySimpleInstrumentController ConceptR clip:yanshi2",
            "PeriodicTableController Concept clip:yanshi1",
        };

        public static IEnumerable<object[]> Lessons => AppLesson.Cases(Table);

        [Theory]
        [MemberData(nameof(Lessons))]
        public void LessonStep(string lesson, string step, string expect) => AppLesson.Run(lesson, step, expect);

        // The meter's own buttons (DianNengBiao, in the KnowElectricityMeter lesson's app step): digit 4
        // is selected at start, AddBtn steps it up, SubBtn twice wraps it round to 9.
        [Fact]
        public void ElectricityMeterDigitSteps()
        {
            AppLesson.Open("KnowElectricityMeterController");
            AppLesson.Click("AppBtn");
            Text digit = GameObject.Find("ImputBtn4").transform.Find("Text").GetComponent<Text>();
            AppLesson.Click(GameObject.Find("AddBtn").GetComponent<Button>());
            Assert.Equal("1", digit.text);
            AppLesson.Click(GameObject.Find("SubBtn").GetComponent<Button>());
            AppLesson.Click(GameObject.Find("SubBtn").GetComponent<Button>());
            Assert.Equal("9", digit.text);
            Assert.Empty(AppLesson.Errors);
        }

        // StudySimpleInstrument's App step (the App button, or the right arrow past the last of its 5 concept pages)
        // deals the quiz: the order list holds the shuffled instruments' names, only the first one's bubble shown.
        // Taps answer it: the third tap on another instrument highlights the one asked for, and a tap on that
        // one hides it and its bubble and shows the next bubble.
        [Theory]
        [InlineData("AppBtn", 0)]
        [InlineData("ConceptBtn", 5)]
        public void InstrumentQuizDealsItsOrder(string section, int arrows)
        {
            AppLesson.Open("StudySimpleInstrumentController");
            AppLesson.Click(section, 70);
            for (int i = 0; i < arrows; i++)
                AppLesson.Click("SwitchRBtn", 70);
            var quiz = Object.FindObjectOfType<StudySimpleInstrumentController>();
            TextMesh[] order = quiz.orderTexts;
            bool[] Shown() => order.Select(t => t.transform.parent.parent.gameObject.activeSelf).ToArray();
            Assert.Equal(quiz.instrumentCaozuoitems.Select(i => i.showName), order.Select(t => t.text));
            Assert.Equal(new[] { true, false, false, false }, Shown());
            Transform asked = quiz.instrumentCaozuoitems[0].target, other = quiz.instrumentCaozuoitems[1].target;
            for (int i = 0; i < 3; i++)
                AppLesson.Pointer(other, ExecuteEvents.pointerClickHandler);
            Assert.True(asked.GetComponent<HighlightPlus.HighlightEffect>().enabled);
            Assert.Equal(new[] { true, false, false, false }, Shown());
            AppLesson.Pointer(asked, ExecuteEvents.pointerClickHandler);
            Assert.False(asked.gameObject.activeSelf);
            Assert.Equal(new[] { false, true, false, false }, Shown());
            Assert.Empty(AppLesson.Errors);
        }

        // A demo timed by its narration, whose progress the lesson's code listens for: SoundBrocast's Concept page 1
        // (narration Concept0) starts yanshi1 at the narration's 7th second.
        [Fact]
        public void NarrationStartsItsDemoAtItsSecond()
        {
            AppLesson.Open("SoundBrocastController");
            AppLesson.Click("ConceptBtn", 195);
            Assert.False(AppLesson.Playing("yanshi1"));
            EngineLoop.RunFrames(30);
            Assert.True(AppLesson.Playing("yanshi1"));
            Assert.Empty(AppLesson.Errors);
        }

        // GlassesAndFixVision's App: the weights panel (xuanfamaBtn's bg) starts closed, as its code's flag says, and the
        // button's first press opens it; the slider (0..40) dragged to the sharp value of the eye that the App picks at
        // random (10, or 30 for the eye it shows with rays 6) shows the view sharp (no blur material), at 20 blurred.
        [Fact]
        public void GlassesSliderFocusesTheView()
        {
            var glasses = (GlassesAndFixVisionController)AppLesson.Open("GlassesAndFixVisionController");
            AppLesson.Click("AppBtn");
            Transform bg = glasses.caozuoUI.transform.Find("xuanfamaBtn/bg");
            Assert.Equal(Vector3.zero, bg.localScale);
            AppLesson.Click(bg.parent.GetComponent<Button>());
            Assert.Equal(Vector3.one, bg.localScale);
            foreach (float v in new[] { glasses.guangxianObjs[6].activeSelf ? 30 : 10, 20 })
            {
                glasses.slider.value = v;
                Assert.Equal(v != 20, glasses.rawImage.material == null);
            }
            // Left sharp, the App gives way to the Introduce, which starts sharp too.
            glasses.slider.value = glasses.guangxianObjs[6].activeSelf ? 30 : 10;
            AppLesson.Click("IntroduceBtn");
            Assert.Null(glasses.rawImage.material);
            Assert.Empty(AppLesson.Errors);
        }

        // Pressure's App: a click on the reversed direction (daofangToggle), shown only from App on, turns the tube
        // (fanzhuozi) and takes the other direction off, so a weight added plays the reversed clip (fan1), with the weight
        // buttons hidden; the weight taken off again, zhengfangToggle turns the tube back (fanzhuozi backwards).
        [Fact]
        public void DirectionToggleTurnsTheTube()
        {
            var pressure = (PressureController)AppLesson.Open("PressureController");
            Assert.False(pressure.daofangToggle.gameObject.activeInHierarchy);
            AppLesson.Click("IntroduceBtn");
            Assert.False(pressure.daofangToggle.gameObject.activeInHierarchy);
            AppLesson.Click("AppBtn");
            Animation tube = pressure.caozuoAni;
            AppTest.Press(pressure.daofangToggle);
            Assert.True(tube.IsPlaying("fanzhuozi"));
            Assert.False(pressure.zhengfangToggle.isOn);
            Transform add = pressure.countToggle.transform.Find("AddBtn");
            AppTest.Press(add);
            Assert.True(tube.IsPlaying("fan1"));
            Assert.False(add.gameObject.activeInHierarchy);
            EngineLoop.RunUntil(() => !tube.IsPlaying("fan1"), 2);
            AppTest.Press(pressure.countToggle.transform.Find("SubBtn"));
            AppTest.Press(pressure.zhengfangToggle);
            Assert.True(tube.IsPlaying("fanzhuozi") && tube["fanzhuozi"].speed < 0);
            Assert.False(pressure.daofangToggle.isOn);
            Assert.Empty(AppLesson.Errors);
        }

        // GasPressure's App: the cup covered (daofangToggle, once the lid clip has run), the pour button (daoshuiBtn, the
        // operate UI's xuanfamaBtn) hides and the turn-over button (fanzhuanBtn) shows.
        [Fact]
        public void CoveredCupIsNotPoured()
        {
            var gas = (GasPressureController)AppLesson.Open("GasPressureController");
            AppLesson.Click("AppBtn");
            AppTest.Press(gas.daofangToggle);
            Assert.True(EngineLoop.RunUntil(() => gas.fanzhuanBtn.activeInHierarchy, 5));
            Assert.False(gas.caozuoUI.transform.Find("xuanfamaBtn").gameObject.activeInHierarchy);
            Assert.Empty(AppLesson.Errors);
        }

        // Shared drag rule (Lens's App): a piece dragged by the mouse onto a holder for another lens goes back to its start;
        // the holder's own lens snaps onto its slot.
        [Fact]
        public void WrongDragReturnsToStart()
        {
            AppLesson.Open("LensController");
            AppLesson.Click("AppBtn");
            Transform Part(string name) => AppLesson.Child<Transform>(name);
            LensColliderTrack holder = Part("凸透镜").GetComponent<LensColliderTrack>();
            Vector3 start = Part("凹透镜1").position;
            AppTest.MouseDrag(start, holder.transform.position);
            Assert.Equal(start, Part("凹透镜1").position);
            AppTest.MouseDrag(Part("凸透镜1").position, holder.transform.position + new Vector3(0.3f, 0, 0));
            Assert.Equal(holder.targetPos1.position, Part("凸透镜1").position);
            Assert.Empty(AppLesson.Errors);
        }

        // Geopotential's App: the height menu's raise button lifts the holder (its clip "shangsheng"); after the Concept
        // and the App again, which set the holder down, it lifts it again.
        [Fact]
        public void GeopotentialRaisesAgainAfterLeaving()
        {
            GeopotentialController lesson = (GeopotentialController)AppLesson.Open("GeopotentialController");
            foreach (string section in new[] { "IntroduceBtn", "ConceptBtn" })
            {
                AppLesson.Click(section);
                AppLesson.Click("AppBtn");
                AppLesson.Click(lesson.gaoduuibtn.GetComponent<Button>());
                AppLesson.Click(lesson.gaodu_highuibtn.GetComponent<Button>(), 1);
                Assert.True(AppLesson.Playing("shangsheng"), section);
                EngineLoop.RunFrames(150);
            }
            Assert.Empty(AppLesson.Errors);
        }

        // Geopotential's App: balls 2 and 3 dropped from the same (low) height report the comparison (3030, 0).
        [Fact]
        public void GeopotentialComparesBallsTwoAndThree()
        {
            GeopotentialController lesson = (GeopotentialController)AppLesson.Open("GeopotentialController");
            var report = AppLesson.Probe.On(3030);
            AppLesson.Click("AppBtn");
            foreach (GameObject ball in new[] { lesson.qiu2uibtn, lesson.qiu3uibtn })
            {
                AppLesson.Click(ball.GetComponent<Button>());
                Assert.True(EngineLoop.RunUntil(() => lesson.caozuoUI.activeSelf, 20));
            }
            Assert.True(report.Last is DRASALOR.Core.MsgInt row && row.Value == 0, "no same-height report");
            Assert.Empty(AppLesson.Errors);
        }

        // Eye: the left arrow from the app section back to the last concept page shows the brain (danao) again.
        [Fact]
        public void EyeBackFromTheAppShowsTheBrain()
        {
            EyeController lesson = (EyeController)AppLesson.Open("EyeController");
            AppLesson.Click("ConceptBtn", 70);
            for (int i = 0; i < 6; i++)
                AppLesson.Click("SwitchRBtn", 70);
            Assert.False(lesson.danao.activeInHierarchy);
            AppLesson.Click("SwitchLBtn");
            Assert.True(lesson.danao.activeInHierarchy);
            Assert.Empty(AppLesson.Errors);
        }

        // Shared step rule: past the last concept page (as many as the lesson's arrow handlers step through: Eye
        // and DifferenceGass 6, ChemistryElement 5) the right arrow goes on to the app section, where the physics
        // base keeps it on up to the last app page and the chemistry one switches it off.
        [Theory]
        [InlineData("EyeController", 6, true)]
        [InlineData("EyeController", 6 + Pages - 1, false)]
        [InlineData("ChemistryElementController", 5, false)]
        [InlineData("DifferenceGassController", 6, false)]
        public void StepPastTheLast(string lesson, int presses, bool enabled) => AppLesson.StepPast(lesson, "Concept", presses, enabled);
    }
}
