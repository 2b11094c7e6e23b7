// DRASALOR.App physics lessons and the shared App panels: each lesson's scene opens through DrasalorRig
// (which builds all the scene data), one of its steps is driven through the main panel's button (Introduce,
// Concept, App, or Concept and then the right arrow, which reaches the lesson's own ClickBtnRight), and
// what the step plays, shows or opens is asserted. AppLesson (open, click, probe) is shared by the other
// DRASALOR test files; the panel-only lessons and shared panels open in the rig's panel scenes.
using System.Collections.Generic;
using System.Linq;
using DRASALOR.App;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public static class AppLesson
    {
        public static readonly List<string> Errors = new List<string>();

        // A receiver of message ids, registered with the manager of the id's block.
        public class Probe : MonoBase
        {
            public readonly List<ushort> Got = new List<ushort>();
            public override void ProcessEvent(MsgBase msg) { Got.Add(msg.MsgId); }

            public static Probe On(ushort id)
            {
                Probe p = new GameObject("probe").AddComponent<Probe>();
                if (id < 3000) AppMgr.Instance.RegistMsg(p, id);
                else if (id < 6000) UIMgr.Instance.RegistMsg(p, id);
                else CharacterMgr.Instance.RegistMsg(p, id);
                return p;
            }
        }

        public static Component Open(string scene, int frames = 30)
        {
            EngineLoop.Reset();
            Errors.Clear();
            EngineLoop.Log = s => { if (s.Contains("Exception")) Errors.Add(s); };
            Host.DrasalorRig.Register();
            SceneManager.LoadScene(scene);
            EngineLoop.RunFrames(frames);
            return UnityEngine.Object.FindObjectsOfType<MonoBehaviour>(true).FirstOrDefault(m => m.GetType().Name == scene);
        }

        public static Button Btn(string name) => UIMgr.Instance.GetPanel("MainPanel").transform.Find(name).GetComponent<Button>();

        public static void Click(string name, int frames = 30) => Click(Btn(name), frames);

        public static void Click(Button b, int frames = 30)
        {
            b.onClick.Invoke();
            EngineLoop.RunFrames(frames);
        }

        public static bool Playing(string clip) => UnityEngine.Object.FindObjectsOfType<Animation>(true).Any(a => a.IsPlaying(clip));

        // What a step did: "clip:[<object>/]<clip>" plays, "panel:<name>" opens, "shown:<child>" shows; "none": runs clean.
        static bool Seen(string expect)
        {
            string[] e = expect.Split(':');
            switch (e[0])
            {
                case "clip":
                    string[] p = e[1].Split('/');
                    return UnityEngine.Object.FindObjectsOfType<Animation>(true).Any(a => (p.Length == 1 || a.name == p[0]) && a.IsPlaying(p[^1]));
                case "panel":
                    return UnityEngine.Object.FindObjectsOfType<UIBase>(true).Any(u => u.name == e[1] && u.gameObject.activeInHierarchy);
                case "shown":
                    return UnityEngine.Object.FindObjectsOfType<Transform>(true).Any(t => t.name == e[1] && t.parent && t.parent.name == "Character" && t.gameObject.activeInHierarchy);
            }
            return true;
        }

        // Step: Introduce | Concept | App (after another section), ConceptR = Concept, then the right arrow.
        // The section before sets the baseline: what the step shows is not seen there (once the opening clips end).
        public static void Run(string lesson, string step, string expect)
        {
            Open(lesson);
            Click(step == "Introduce" ? "ConceptBtn" : "IntroduceBtn");
            if (step == "ConceptR")
                Click("ConceptBtn");
            if (expect != "none")
                Assert.True(EngineLoop.RunUntil(() => !Seen(expect), 5), expect + " before the step");
            Click(step == "ConceptR" ? "SwitchRBtn" : step + "Btn", 1);
            Assert.True(Seen(expect), lesson + " " + step + ": expected " + expect);
            Assert.True(Errors.Count == 0, string.Join("\n", Errors));
        }

        // Shared step rule: from the first page of a section, presses of the right arrow (each page's
        // narration, 2 s, let end); the right arrow is then enabled or not.
        public static void StepPast(string lesson, string section, int presses, bool enabled)
        {
            Open(lesson);
            Click(section + "Btn", 70);
            for (int i = 0; i < presses; i++)
                Click("SwitchRBtn", 70);
            Assert.Equal(enabled, Btn("SwitchRBtn").interactable);
            Assert.True(Errors.Count == 0, string.Join("\n", Errors));
        }

        public static IEnumerable<object[]> Cases(string[] table) => table.SelectMany(l => l.Split(';')).Select(c => c.Trim().Split(' ')).Select(c => c.Cast<object>().ToArray());
    }

    public class AppPhysicsTests
    {
        static readonly string[] Table =
        {
            "AmpereRuleController ConceptR clip:test/liu; CalorificValueOfFuelController ConceptR clip:character/kuai; CharacteristicsOfPulleyController ConceptR clip:character/zuzhuangding",
            "CircuitController ConceptR clip:character/step2; CompareHeatController ConceptR clip:character/step2; CompositionOfMatterController ConceptR shown:fenzi",
            "ConductorsAndInsulatorsController ConceptR clip:character/step2; CurrentWorkController ConceptR clip:character/step2; EffectofforceController Concept clip:character/tanhuang",
            "ElectricalEnergyAndPowerController ConceptR clip:character/rili; ElectricPowerController ConceptR clip:character/jian; ElectromagneticRelayController ConceptR shown:dian",
            "EnergizedSolenoidController ConceptR clip:character/step1; EnergyTreasureController ConceptR shown:you1; EnergyUtilizationController ConceptR shown:zheng",
            "ExploreLightReflectionController ConceptR clip:character/step2; ExplorePlaneMirrorImagingController ConceptR clip:character/step2; ForceOfFrictionController ConceptR clip:character/step2",
            "GasolineAndDieseController ConceptR clip:character/xiqi; GenerateHeatResistanceController ConceptR clip:character/xian; GravityAndMassController ConceptR clip:character/gouma1",
            "HeatMachineController ConceptR clip:character/zheng; HeatMachineEtaController ConceptR clip:character/zheng2; HeatTransferController ConceptR shown:nengliang",
            "InfraredRayController ConceptR clip:character/step3; IntegralMultiplicationFormulaController ConceptR shown:anim3; JNuclearFusionController ConceptR shown:ju",
            "JouleLawController ConceptR clip:character/open; KnowAmmeterController ConceptR clip:character/step2; KnowBalanceController Concept clip:character/concept",
            "KnowDensityController ConceptR clip:character/step2; KnowDynamometerController ConceptR clip:character/step1; KnowElectricityMeterController Introduce clip:character/dianbiao",
            "KnowPowerController ConceptR clip:character/step2; KnowVoltageController ConceptR clip:character/step2; KnowVoltmeterController ConceptR clip:character/step2",
            "KnowWorkController ConceptR clip:character/step2; LawOfSolidMeltingController ConceptR clip:character/step2; LightDispersionController ConceptR clip:character/step2",
            "LightPropagationController ConceptR clip:character/step2; LightReflectionController ConceptR clip:character/step2; LightRefractionController ConceptR clip:character/step2",
            "LiquidPressureAndFlowRateController ConceptR shown:qi; LiquidPressureController ConceptR shown:heiban; LNuclearFissionController ConceptR shown:neng",
            "MagneticFieldOfCurrentController ConceptR clip:test/step2; MagneticInductionLineController ConceptR clip:character/step3; MagneticPhenomenonController ConceptR clip:character/step3",
            "MagneticStrengthController ConceptR clip:character/step2; MechanicalEfficiencyController ConceptR clip:character/zuzhuang; MechanicalEfficiencyPulleyController ConceptR clip:character/zuzhuang",
            "MechanicalEnergyAndTransController ConceptR clip:character/tan; MicrowaveOvenController ConceptR clip:character/step2; NuclearEnergyController ConceptR shown:cheng",
            "NuclearEnergyStoveController ConceptR shown:ti; OsterExperimentsController ConceptR clip:character/open; PlaneMirrorImagingController ConceptR clip:character/step2",
            "PowerPController Concept clip:character/qiu; ProvincialWorkController ConceptR clip:character/step2; PulleyController ConceptR clip:character/dinghualunShow",
            "RatedVoltageAndRatedPowerController ConceptR shown:deng; RoerController Concept none; SeriesAndParallelController ConceptR clip:character/step2",
            "SimpleMotorController ConceptR shown:character; SlidingFrictionForceController ConceptR clip:character/step2; SmallBulbPowerController ConceptR clip:character/xian",
            "SoundProductionController App shown:app; SoundVelocityController ConceptR shown:wen; SpecificHeatController ConceptR clip:character/step2",
            "StrengthOfCurrentController ConceptR shown:heiban; TAndCOfEnergyController ConceptR clip:character/qiu1; TheEffectOfResistanceController ConceptR clip:character/step2",
            "TimbreController Concept shown:se; ToneController ConceptR shown:heiban; TwoKindsOfChargesController ConceptR shown:yuan",
            "UltravioletRayController ConceptR clip:character/shu; UseThermometersController ConceptR clip:character/step1; VaporizationAndLiquefactionController ConceptR clip:character/step2",
        };

        public static IEnumerable<object[]> Lessons => AppLesson.Cases(Table);

        [Theory]
        [MemberData(nameof(Lessons))]
        public void LessonStep(string lesson, string step, string expect) => AppLesson.Run(lesson, step, expect);

        // A step past the last one: on the last App page the right arrow is switched off, and the
        // lesson got the last page's step, not one past it.
        [Fact]
        public void RightArrowStopsOnTheLastPage()
        {
            AppLesson.StepPast("CircuitController", "App", Host.DrasalorRig.Pages - 1, false);
            Assert.Equal("App title " + (Host.DrasalorRig.Pages - 1), GameObject.Find("MainPanel").transform.Find("TitleTxt").GetComponent<Text>().text);
        }

        // Panels and the message a button of theirs sends ("" = opening it sends): the panel-only
        // lessons and the shared panels in their own panel scenes, RoerOperatePanel in its lesson's
        // scene; each panel is opened as its lesson opens it.
        [Theory]
        [InlineData("ElectromagneticInductionOperatePanel", "Btn1", 6073)]
        [InlineData("LiquidInsidePressureOperatePanel", "Btn4", 6081)]
        [InlineData("MagneticAndWireOperatePanel", "Btn1", 6073)]
        [InlineData("ReportController", "", 6016)]
        [InlineData("PhysicsSortShowPanel", "", 6016)]
        [InlineData("PhysicsReplaceShowPanel", "", 6016)]
        [InlineData("PhysicsTableShowPanel", "", 6016)]
        [InlineData("PhysicsAchievementPanel", "AgainBtn", 6013)]
        [InlineData("RoerController", "OperateBtn", 6036)]
        public void PanelSendsItsMessage(string scene, string button, int id)
        {
            AppLesson.Open(scene, 1);
            var probe = AppLesson.Probe.On((ushort)id);
            UIBase panel = UnityEngine.Object.FindObjectsOfType<UIBase>(true).First(u => u.GetType().Name == scene.Replace("Controller", "OperatePanel") || u.GetType().Name == scene);
            EngineLoop.RunFrames(5);
            panel.OpenPanel();
            EngineLoop.RunFrames(60);
            Assert.True(panel.gameObject.activeInHierarchy, scene + " is not open");
            if (button != "")
                AppLesson.Click(panel.transform.Find(button).GetComponent<Button>());
            Assert.Contains((ushort)id, probe.Got);
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        // Shared drag rule (DragItemByTrigger, DragItemByRay, as the pack lessons drive them; the ray
        // one follows a touch at the screen's centre): a part released over a holder of another name goes back to its start and hides, with no message;
        // over its own holder it slides back and reports itself (6038).
        [Theory]
        [InlineData("Trigger", "other", false)]
        [InlineData("Trigger", "part", true)]
        [InlineData("Ray", "other", false)]
        [InlineData("Ray", "part", true)]
        public void DraggedPartMatchesItsHolderOnly(string by, string holder, bool match)
        {
            AppLesson.Open("CircuitController");
            var probe = AppLesson.Probe.On(6038);
            var target = new GameObject(holder, typeof(BoxCollider), typeof(Rigidbody)) { layer = 15 };
            target.transform.position = new Vector3(0, 0, 5);
            target.GetComponent<BoxCollider>().isTrigger = by == "Trigger";
            target.GetComponent<Rigidbody>().isKinematic = true;
            var replace = new GameObject("replace");
            var mesh = new GameObject("part", typeof(MeshRenderer));
            mesh.transform.SetParent(replace.transform, false);
            mesh.transform.position = new Vector3(0, 0, 5);
            var part = new GameObject("part", typeof(BoxCollider));
            part.transform.position = new Vector3(3, 0, 5);
            Input.SetTouches(new Touch { position = new Vector2(Screen.width / 2f, Screen.height / 2f) });
            if (by == "Trigger")
            {
                var item = part.AddComponent<DragItemByTrigger>();
                item.OnStart(null);
                part.SetActive(true);
                item.DragStart();
                part.transform.position = new Vector3(0, 0, 5);
                EngineLoop.RunFrames(2);
                item.DragEnd();
            }
            else
            {
                var item = part.AddComponent<DragItemByRay>();
                item.OnStart(replace.transform);
                part.SetActive(true);
                item.DragStart();
                EngineLoop.RunFrames(2);
                Assert.Equal(0f, part.transform.position.x, 3);
                item.DragEnd();
            }
            Input.SetTouches();
            EngineLoop.RunFrames(15);
            Assert.Equal(new Vector3(3, 0, 5).ToString(), part.transform.position.ToString());
            Assert.Equal(match, part.activeSelf);
            Assert.Equal(match, probe.Got.Contains(6038));
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        // PhysicsResetModel: a model let go anywhere falls on the floor (shadowPlane) and, after its
        // wait, goes back to just above its start.
        [Fact]
        public void DroppedModelGoesBackToItsStart()
        {
            AppLesson.Open("CircuitController");
            GameObject.Find("shadowPlane").AddComponent<BoxCollider>();
            var model = new GameObject("model", typeof(BoxCollider));
            model.transform.position = new Vector3(0, 3, 0);
            var reset = model.AddComponent<PhysicsResetModel>();
            reset.onResetFinish = new UnityEngine.Events.UnityEvent();
            int done = 0;
            reset.onResetFinish.AddListener(() => done++);
            reset.OnDragStart();
            model.transform.position = new Vector3(0.2f, 0, 0);
            EngineLoop.RunFrames(2);
            Assert.Equal(0, done);
            reset.OnDragEnd();
            EngineLoop.RunFrames(40);
            Assert.Equal(new Vector3(0, 3.03f, 0).ToString(), model.transform.position.ToString());
            Assert.Equal(1, done);
        }
    }
}
