// DRASALOR.App physics lessons and the shared App panels: each lesson's scene opens through DrasalorRig
// (which builds all the scene data), one of its steps is driven through the main panel's button (Introduce,
// Concept, App, or Concept and then the right arrow, which reaches the lesson's own ClickBtnRight), and
// what the step plays, shows or opens is asserted. AppLesson (open, click, probe, mouse, send) is shared by the other
// DRASALOR test files; a click is a pointer click, which a hidden or disabled button refuses. The shared panels
// are reached in the lessons that open them; the operate controls are driven on the panels the rig built.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using DRASALOR.App;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.EventSystems;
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
            public MsgBase Last;
            public override void ProcessEvent(MsgBase msg) { Got.Add(msg.MsgId); Last = msg; }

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

        public static Button Btn(string name) => UIMgr.Instance.GetPanel("MainPanel").transform.GetAssignChild(name).GetComponent<Button>();

        public static void Click(string name, int frames = 30) => Click(Btn(name), frames);

        // As a user does, waits (up to 10 s of the loop's time) for the button to be shown and enabled.
        public static void Click(Button b, int frames = 30)
        {
            for (int i = 0; i < 300 && !(b.gameObject.activeInHierarchy && b.IsInteractable()); i++)
                EngineLoop.Step();
            Assert.True(b.gameObject.activeInHierarchy && b.IsInteractable(), b.name + " can't be pressed");
            ExecuteEvents.Execute(b.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
            EngineLoop.RunFrames(frames);
        }

        // A pointer event on a control (down, up, enter ...), as a user's touch sends it.
        public static void Pointer<T>(Component c, ExecuteEvents.EventFunction<T> e) where T : IEventSystemHandler =>
            ExecuteEvents.Execute(c.gameObject, new PointerEventData(EventSystem.current), e);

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
            Button b = Btn(step == "ConceptR" ? "SwitchRBtn" : step + "Btn");
            EngineLoop.RunUntil(() => b.IsInteractable(), 5);
            if (expect != "none")
                Assert.True(EngineLoop.RunUntil(() => !Seen(expect), 5), expect + " before the step");
            Click(b, 1);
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

        // A mouse press at (or a drag to) a world point, one frame each: the loop sends OnMouseDown/Drag/Up.
        public static void Mouse(Vector3 world, bool down, int frames = 1)
        {
            Input.mousePosition = Camera.main.WorldToScreenPoint(world);
            Input.SetMouseButton(0, down);
            EngineLoop.RunFrames(frames);
        }

        public static void Send(MsgBase msg, int frames = 30)
        {
            MgrCenter.Instance.SendMsg(msg);
            EngineLoop.RunFrames(frames);
        }

        public static T Child<T>(string name) where T : Component => UnityEngine.Object.FindObjectsOfType<T>(true).First(c => c.name == name);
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
            "MagneticStrengthController ConceptR clip:character/step2; MechanicalEfficiencyController ConceptR clip:character/step2; MechanicalEfficiencyPulleyController ConceptR clip:character/zuzhuang",
            "MechanicalEnergyAndTransController ConceptR clip:character/tan; MicrowaveOvenController ConceptR clip:character/step2; NuclearEnergyController ConceptR shown:cheng",
            "NuclearEnergyStoveController ConceptR shown:ti; OsterExperimentsController ConceptR clip:character/open; PlaneMirrorImagingController ConceptR clip:character/step2",
            "PowerPController Concept clip:character/qiu; ProvincialWorkController ConceptR clip:character/step2; PulleyController ConceptR clip:character/dinghualunShow",
            "RatedVoltageAndRatedPowerController ConceptR shown:deng; SeriesAndParallelController ConceptR clip:character/step2",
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

        // The achievement panel (PhysicsAchievementPanel), as Roer opens it: the pack button, the pack panel's next
        // button, then each part dragged from the assemble panel onto its own holder; once the last is in, the model
        // pulses, hides and the panel opens. Its again button (6013) and its close button (6072) close it and bring the
        // lesson back, its parts put away and the assemble panel closed; again starts the take-apart over.
        [Theory]
        [InlineData("AgainBtn", 6013)]
        [InlineData("CloseBtn", 6072)]
        public void PanelSendsItsMessage(string button, int message)
        {
            Component roer = AppLesson.Open("RoerController");
            var probe = AppLesson.Probe.On((ushort)message);
            UIBase pack = UIMgr.Instance.GetPanel("PackPanel"), assemble = UIMgr.Instance.GetPanel("AssemblePanel"), done = UIMgr.Instance.GetPanel("AchievementPanel");
            AppLesson.Click("PackBtn", 2);
            AppLesson.Click(pack.transform.Find("NextBtn").GetComponent<Button>(), 10);
            foreach (Transform part in roer.transform.Find("drag"))
            {
                Assert.False(done.gameObject.activeSelf);
                Input.SetTouches(new Touch { position = Camera.main.WorldToScreenPoint(roer.transform.Find("replace/" + part.name).position) });
                Image item = assemble.transform.Find("DragItem/" + part.name).GetComponent<Image>();
                AppTest.Press(item, ExecuteEvents.beginDragHandler, 2);
                AppTest.Press(item, ExecuteEvents.endDragHandler, 15);
                Input.SetTouches();
            }
            Assert.True(EngineLoop.RunUntil(() => done.gameObject.activeInHierarchy, 5));
            Assert.False(roer.gameObject.activeSelf);
            AppLesson.Click(done.transform.Find(button).GetComponent<Button>());
            Assert.Equal(new[] { (ushort)message }, probe.Got);
            Assert.False(done.gameObject.activeSelf || assemble.gameObject.activeSelf || roer.transform.Find("drag").gameObject.activeSelf);
            Assert.True(roer.gameObject.activeSelf);
            Assert.Equal(button == "AgainBtn", pack.gameObject.activeSelf && AppLesson.Playing("pack"));
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        // UltravioletRay's App: the seven colour cards, each dragged by the mouse onto the next slot, in the spectrum's
        // order (roygbip) show the light (guang), whose clip's end opens the achievement panel; its again button (6013)
        // starts the App step over: the light hidden, the cards back at their start, the slots open. Any other order
        // shows no light and opens no achievement panel.
        [Theory]
        [InlineData("roygbip")]
        [InlineData("orygbip")]
        public void SpectrumOrderOpensTheAchievement(string order)
        {
            Component lesson = AppLesson.Open("UltravioletRayController");
            AppLesson.Click("AppBtn");
            Transform drag = lesson.transform.Find("drag"), replace = lesson.transform.Find("replace");
            GameObject guang = (GameObject)lesson.GetType().GetField("guang").GetValue(lesson);
            UIBase done = UIMgr.Instance.GetPanel("AchievementPanel");
            Vector3 start = drag.Find("r").position;
            for (int i = 0; i < order.Length; i++)
                AppTest.MouseDrag(drag.Find(order[i].ToString()).position, replace.GetChild(i).position, 15);
            bool right = order == "roygbip";
            Assert.Equal(right, guang.activeSelf);
            Assert.Equal(right, EngineLoop.RunUntil(() => done.gameObject.activeInHierarchy, 5));
            if (right)
            {
                AppLesson.Click(done.transform.Find("AgainBtn").GetComponent<Button>());
                Assert.False(guang.activeSelf || done.gameObject.activeSelf);
                Assert.Equal(start, drag.Find("r").position);
                Assert.True(replace.GetChild(0).gameObject.activeSelf);
            }
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        // Back from the App's first page to the last Concept page (ProvincialWork's step4), the blackboard of every Concept
        // page shows again; TAndCOfEnergy's Concept lights the generator's lamp, as its first page does when stepped to.
        [Fact]
        public void BackToConceptShowsTheBlackboard()
        {
            AppLesson.Open("ProvincialWorkController");
            AppLesson.Click("ConceptBtn", 70);
            for (int i = 0; i < Host.DrasalorRig.Pages; i++)
                AppLesson.Click("SwitchRBtn", 70);
            AppLesson.Click("SwitchLBtn", 70);
            Assert.True(AppLesson.Child<Transform>("heiban").gameObject.activeSelf);
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        [Fact]
        public void ConceptLightsTheGeneratorLamp()
        {
            Component c = AppLesson.Open("TAndCOfEnergyController");
            AppLesson.Click("ConceptBtn");
            Assert.True(((Light)c.GetType().GetField("deng").GetValue(c)).enabled);
        }

        // A step that hides the shadow plane (KnowVoltage's reset, before its introduction) leaves the
        // lesson and what the step shows on screen: the lesson sits beside the plane.
        [Fact]
        public void HiddenPlaneKeepsTheLessonShown()
        {
            AppLesson.Open("KnowVoltageController");
            AppLesson.Click("IntroduceBtn");
            Assert.False(AppLesson.Child<Transform>("shadowPlane").gameObject.activeSelf);
            Assert.True(AppLesson.Child<Transform>("dixing").gameObject.activeInHierarchy);
        }

        // A lesson takes its own panels only, not those of a lesson whose name starts with its name:
        // the App step opens the lesson's operate panel, and the lesson stays the one shown.
        [Theory]
        [InlineData("MechanicalEfficiencyController", "MechanicalEfficiencyOperatePanel")]
        [InlineData("LiquidPressureController", "LiquidPressureOperatePanel")]
        public void AppStepOpensTheLessonsOwnPanel(string lesson, string panel)
        {
            Component c = AppLesson.Open(lesson);
            AppLesson.Click("AppBtn", 90);
            UIBase op = UIMgr.Instance.GetPanel("OperatePanel");
            Assert.Equal(panel, op.GetType().Name);
            Assert.True(op.gameObject.activeInHierarchy);
            Assert.True(c.gameObject.activeInHierarchy);
            Assert.Single(UnityEngine.Object.FindObjectsOfType<CharacterBase>(true));
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        // MechanicalEfficiency's weights: in the App step each press of the operate panel's add button (OpenBtn, in
        // the Btn2 menu) hangs one more; three presses show the three weights and the efficiency of four steps
        // (0.1 J of 0.11 J: 90.9%), and switch the add button off.
        [Fact]
        public void AddedWeightsShowTheirEfficiency()
        {
            Component c = AppLesson.Open("MechanicalEfficiencyController");
            AppLesson.Click("AppBtn", 90);
            Transform menu = UIMgr.Instance.GetPanel("OperatePanel").transform.Find("Btn2");
            AppLesson.Click(menu.GetComponent<Button>());
            Button add = menu.Find("OpenBtn").GetComponent<Button>();
            for (int i = 0; i < 3; i++)
                AppLesson.Click(add, 2);
            Assert.Equal(3, ((GameObject[])c.GetType().GetField("fama").GetValue(c)).Count(f => f.activeSelf));
            Assert.Equal("90.9%", ((TextMesh)c.GetType().GetField("jieguo").GetValue(c)).text);
            Assert.False(add.IsInteractable());
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        // An operate control looked up under another one (Circuit's OpenBtn, in the Btn1 menu): opened
        // and pressed, it closes the circuit, and the lesson plays its "open" clip. Before, the open circuit shows no current (liu).
        [Fact]
        public void NestedSwitchClosesTheCircuit()
        {
            Component c = AppLesson.Open("CircuitController");
            AppLesson.Click("AppBtn", 90);
            Assert.False(((GameObject)c.GetType().GetField("liu").GetValue(c)).activeSelf);
            Transform menu = UIMgr.Instance.GetPanel("OperatePanel").transform.Find("Btn1");
            AppLesson.Click(menu.GetComponent<Button>());
            Assert.False(AppLesson.Playing("open"));
            AppLesson.Click(menu.Find("OpenBtn").GetComponent<Button>(), 2);
            Assert.True(AppLesson.Playing("open"));
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        // MagneticFieldOfCurrent's power switch (SwitchBtn, in the Btn2 menu) turns the battery round: its first press plays the reversed
        // side's clip ("fu"), the side that the lesson then keeps for the needle.
        [Fact]
        public void PowerSwitchPlaysTheNewSide()
        {
            AppLesson.Open("MagneticFieldOfCurrentController");
            AppLesson.Click("AppBtn", 90);
            Transform menu = UIMgr.Instance.GetPanel("OperatePanel").transform.Find("Btn2");
            AppLesson.Click(menu.GetComponent<Button>());
            AppLesson.Click(menu.Find("SwitchBtn").GetComponent<Button>(), 2);
            Assert.True(AppLesson.Playing("fu") && !AppLesson.Playing("zhen"));
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        // The reflection and refraction dials turn the lesson's light: dragged from the arc's start (30
        // degrees) to 45, an eighth of the arc, the "guang" clip is posed at 1 - 1/8 (reflection runs
        // it backwards) or at 1/8.
        [Theory]
        [InlineData("LightReflectionController", 0.875f)]
        [InlineData("LightRefractionController", 0.125f)]
        public void DialTurnsTheLight(string lesson, float time)
        {
            AppLesson.Open(lesson);
            AppLesson.Click("AppBtn", 60);
            UIBase panel = UIMgr.Instance.GetPanel("OperatePanel");
            var dial = (ArcSlider)panel.GetType().GetField("circleSlider").GetValue(panel);
            AnimationState light = AppLesson.Child<Animation>("character")["guang"];
            Assert.NotEqual(time, light.normalizedTime, 3);
            AppLesson.Pointer(dial, ExecuteEvents.pointerEnterHandler);
            AppLesson.Pointer(dial, ExecuteEvents.pointerDownHandler);
            Input.mousePosition = new Vector3(-100, 100, 0);
            EngineLoop.RunFrames(10);
            Assert.Equal(time, light.normalizedTime, 3);
        }

        // Roer's operate panel, opened by the App button, starts the aiming step; once the model has moved up to the camera,
        // OperateBtn is unlocked; the joystick moves the crosshair onto the board bazi (or beside it, onto the target behind),
        // and the button's press fires the shot (the ammo is shown and sent) until it lands (the ammo is hidden): on bazi the
        // target goes; beside it the tip panel opens and the aim result (3007) is 0.
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void RoerOperateButtonFires(bool onBazi)
        {
            Component roer = AppLesson.Open("RoerController");
            var aim = AppLesson.Probe.On(3007);
            T F<T>(string n) => (T)roer.GetType().GetField(n).GetValue(roer);
            UIBase panel = UIMgr.Instance.GetPanel("OperatePanel");
            AppLesson.Click("AppBtn", 1);
            Assert.True(panel.gameObject.activeInHierarchy);
            Button fire = panel.transform.Find("OperateBtn").GetComponent<Button>();
            Assert.True(EngineLoop.RunUntil(() => fire.IsInteractable(), 5));
            // The stick is held a little toward the spot until the crosshair is there.
            Transform circle = panel.transform.Find("Circle");
            Vector3 spot = Camera.main.WorldToScreenPoint(F<Transform>("bazi").position) + (onBazi ? Vector3.zero : 300 * Vector3.right);
            spot.z = 0;
            ETCJoystick stick = panel.transform.Find("Joystick").GetComponent<ETCJoystick>();
            AppTest.Press(stick, ExecuteEvents.pointerDownHandler, 0);
            ExecuteEvents.Execute(stick.gameObject, new PointerEventData(EventSystem.current) { position = (spot - circle.position).normalized * 20 },
                ExecuteEvents.dragHandler);
            Assert.True(EngineLoop.RunUntil(() => Vector3.Distance(spot, circle.position) < 10, 10));
            AppTest.Press(stick, ExecuteEvents.pointerUpHandler);
            GameObject ammo = F<Transform>("ammo").gameObject;
            Assert.False(ammo.activeSelf);
            AppLesson.Click(fire, 2);
            Assert.True(ammo.activeSelf);
            Assert.False(fire.IsInteractable());
            Assert.True(EngineLoop.RunUntil(() => !ammo.activeSelf, 2));
            Assert.Equal(onBazi, !F<Transform>("target").gameObject.activeSelf);
            Assert.Equal(!onBazi, UIMgr.Instance.GetPanel("TipPanel").gameObject.activeSelf);
            Assert.Equal(onBazi ? null : 0, (aim.Last as MsgInt)?.Value);
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        // Roer's pack step: the main panel's pack button opens the pack panel while the take-apart clip plays; its play
        // button holds the clip and plays it on, its next button runs it back and opens the assemble panel, a drag item
        // per part (DragItemByTrigger, under "drag"). A drag begun on part0's item moves the part with the touch; let go
        // over another part's holder, the part goes back to its start and hides, with no message; over its own it slides
        // back and reports itself (6038), and its item turns gray.
        [Theory]
        [InlineData("part1", false)]
        [InlineData("part0", true)]
        public void PackPartMatchesItsHolderOnly(string holder, bool match)
        {
            Component roer = AppLesson.Open("RoerController");
            var probe = AppLesson.Probe.On(6038);
            AnimationState clip = roer.transform.Find("character").GetComponent<Animation>()["pack"];
            UIBase pack = UIMgr.Instance.GetPanel("PackPanel"), assemble = UIMgr.Instance.GetPanel("AssemblePanel");
            AppLesson.Click("PackBtn", 2);
            Assert.True(pack.gameObject.activeSelf);
            Assert.True(AppLesson.Playing("pack"));
            AppLesson.Click(pack.transform.Find("PlayBtn").GetComponent<Button>(), 2);
            Assert.Equal(0f, clip.speed);
            AppLesson.Click(pack.transform.Find("PlayBtn").GetComponent<Button>(), 2);
            Assert.True(clip.speed > 0);
            AppLesson.Click(pack.transform.Find("NextBtn").GetComponent<Button>(), 10);
            Assert.True(assemble.gameObject.activeSelf);
            Assert.False(pack.gameObject.activeSelf);
            Transform part = roer.transform.Find("drag/part0"), over = roer.transform.Find("replace/" + holder);
            Vector3 start = part.position;
            Image item = assemble.transform.Find("DragItem/part0").GetComponent<Image>();
            Input.SetTouches(new Touch { position = Camera.main.WorldToScreenPoint(over.position) });
            AppTest.Press(item, ExecuteEvents.beginDragHandler, 2);
            Assert.Equal(over.position.ToString(), part.position.ToString());
            AppTest.Press(item, ExecuteEvents.endDragHandler, 15);
            Input.SetTouches();
            Assert.Equal(start.ToString(), part.position.ToString());
            Assert.Equal(match, part.gameObject.activeSelf);
            Assert.Equal(match, probe.Got.Contains(6038));
            Assert.Equal(match ? Color.gray : Color.white, item.color);
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        // App controls as the scenes joined them. After App, the steps in turn: a control (by its path from the lesson's
        // panel or model) pressed, or tapped with the mouse where it is a model's part, "*n" n times; a dial dragged to a
        // screen point ("@x,y", held) or let go ("^"); or a result waited for (up to 20 s), which the presses before it do
        // not meet until the last: the tip panel's tip, a lamp (the lesson's Light) lit or off, a clip playing, a control
        // shown or hidden, a model grown to full size, the lab report's row (3030).
        [Theory]
        [InlineData("SeriesAndParallelController", "OperatePanel/Btn1 OperatePanel/Btn1/OpenBtn OperatePanel/Btn2 OperatePanel/Btn2/OpenBtn lit:l1 off:l2 tip:1")]
        [InlineData("TwoKindsOfChargesController", "OperatePanel/btn1 OperatePanel/btn1/BG/BBBtn clip:bb hidden:OperatePanel/btn2 tip:0 shown:OperatePanel/btn2")]
        [InlineData("ProvincialWorkController", "OperatePanel/Btn1 OperatePanel/Btn1/BG/cs10 OperatePanel/Btn2 OperatePanel/Btn2/BG/cs20 clip:h10 shown:OperatePanel/Btn2"
            + " OperatePanel/Btn1 OperatePanel/Btn1/BG/cs11 hidden:OperatePanel/Btn2 shown:OperatePanel/Btn2 OperatePanel/Btn1/BG/cs10 hidden:OperatePanel/Btn2 shown:OperatePanel/Btn2")]
        [InlineData("TAndCOfEnergyController", "OperatePanel/Handle@-100,100 lit:deng OperatePanel/Handle^ off:deng")]
        [InlineData("ExploreLightReflectionController", "OperatePanel/circleSlider@0,100 OperatePanel/circleSlider^ clip:r10 shown:OperatePanel/Btn1"
            + " OperatePanel/circleSlider@-100,100 OperatePanel/circleSlider^ clip:r5 shown:OperatePanel/Btn1 OperatePanel/circleSlider@100,100 OperatePanel/circleSlider^ tip:0")]
        [InlineData("HeatMachineController", "UI/Btn clip:app1 tip:0 tip:1")]
        [InlineData("CalorificValueOfFuelController", "OperatePanel/mucai/AddBtn OperatePanel/yanmei/AddBtn*6 OperatePanel/jiaotan/AddBtn*5 OperatePanel/dian tip:1")]
        [InlineData("CompareHeatController", "OperatePanel/btn1 tip:0 tip:1 report:1 shown:OperatePanel/btn2")]
        [InlineData("GasolineAndDieseController", "OperatePanel/Btn1 OperatePanel/Btn1/BG/T4 OperatePanel/Btn1/BG/YunXingBtn clip:qyyasuo tip:1")]
        [InlineData("ForceOfFrictionController", "OperatePanel/btn2 OperatePanel/btn2/Tog clip:maojinfang")]
        [InlineData("ForceOfFrictionController", "OperatePanel/btn1 OperatePanel/btn1/Tog clip:famafang shown:OperatePanel/btn2 OperatePanel/btn2 OperatePanel/btn2/Tog clip:maojinfangfama")]
        [InlineData("TimbreController", "app/makebei clip:qiao3")]
        [InlineData("ToneController", "app/3 clip:3")]
        [InlineData("NuclearEnergyController", "OperatePanel/dian OperatePanel/BG/zhong tip:0 OperatePanel/BG/zhong OperatePanel/zhong OperatePanel/BG/zhong tip:2"
            + " OperatePanel/zhi OperatePanel/BG/zhi OperatePanel/he OperatePanel/BG/he OperatePanel/dian OperatePanel/BG/dian tip:1 grown:qiu1")]
        public void AppControlsReachTheResult(string lesson, string steps)
        {
            Component c = AppLesson.Open(lesson);
            var report = AppLesson.Probe.On(3030);
            AppLesson.Click("AppBtn", 60);
            Transform At(string path)
            {
                string[] p = path.Split('/', 2);
                Transform top = UIMgr.Instance.GetPanel(p[0]) is UIBase panel ? panel.transform : c.transform.Find(p[0]);
                return p.Length > 1 ? top.Find(p[1]) : top;
            }
            bool Met(string[] e) => e[0] switch
            {
                "tip" => UIMgr.Instance.GetPanel("TipPanel") is UIBase tip && tip.gameObject.activeSelf && tip.transform.GetAssignChildT<Text>("TipTxt").text == e[1],
                "lit" or "off" => ((Light)c.GetType().GetField(e[1]).GetValue(c)).enabled == (e[0] == "lit"),
                "clip" => AppLesson.Playing(e[1]),
                "shown" or "hidden" => At(e[1]).gameObject.activeInHierarchy == (e[0] == "shown"),
                "grown" => At(e[1]).localScale == Vector3.one,
                _ => report.Last is MsgInt row && row.Value.ToString() == e[1],
            };
            string[] tokens = steps.Split(' ');
            for (int i = 0; i < tokens.Length; i++)
            {
                if (tokens[i].Contains(':'))
                {
                    Assert.True(EngineLoop.RunUntil(() => Met(tokens[i].Split(':')), 20), lesson + ": " + tokens[i]);
                    continue;
                }
                string next = tokens.Skip(i).First(t => t.Contains(':'));
                Assert.False(Met(next.Split(':')), lesson + ": " + next + " before " + tokens[i]);
                Match m = Regex.Match(tokens[i], @"^([^@^*]+)(\*(\d+)|@(-?\d+),(-?\d+)|\^)?$");
                Transform control = At(m.Groups[1].Value);
                if (m.Groups[4].Success)
                {
                    AppLesson.Pointer(control, ExecuteEvents.pointerEnterHandler);
                    AppLesson.Pointer(control, ExecuteEvents.pointerDownHandler);
                    Input.mousePosition = new Vector3(int.Parse(m.Groups[4].Value), int.Parse(m.Groups[5].Value), 0);
                    EngineLoop.RunFrames(10);
                }
                else if (m.Groups[2].Value == "^")
                    AppLesson.Pointer(control, ExecuteEvents.pointerUpHandler);
                else if (control.GetComponents<Collider>().Length > 0)
                {
                    AppLesson.Mouse(control.position, true);
                    AppLesson.Mouse(control.position, false);
                }
                else
                {
                    for (int k = m.Groups[3].Success ? int.Parse(m.Groups[3].Value) : 1; k > 0; k--)
                        AppTest.Press(control, 2);
                }
            }
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        // CharacteristicsOfPulley's movable pulley (App, the xuan menu's L2): its slider dragged over the pulley's whole travel
        // records the whole drag in the table: 5.0 cm up for the load and 10.0 cm for the rope.
        [Fact]
        public void MovablePulleyReadsItsDrag()
        {
            AppLesson.Open("CharacteristicsOfPulleyController");
            AppLesson.Click("AppBtn", 60);
            var panel = (CharacteristicsOfPulleyOperatePanel)UIMgr.Instance.GetPanel("OperatePanel");
            Transform menu = panel.transform.GetAssignChild("xuan");
            AppLesson.Click(menu.GetComponent<Button>());
            AppLesson.Click(menu.GetAssignChild("L2").GetComponent<Button>());
            Assert.True(EngineLoop.RunUntil(() => panel.dong.gameObject.activeInHierarchy, 5));
            AppLesson.Pointer(panel.dong, ExecuteEvents.pointerDownHandler);
            panel.dong.value = 1;
            EngineLoop.RunFrames(2);
            AppLesson.Pointer(panel.dong, ExecuteEvents.pointerUpHandler);
            Transform row = ((CharacteristicsOfPulleyShowPanel)UIMgr.Instance.GetPanel("ShowPanel")).dongDetails[0];
            Assert.Equal("5.0cm 竖直向上 10.0cm", string.Join(" ", new[] { 1, 2, 4 }.Select(i => row.GetChild(i).GetComponent<Text>().text)));
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        // Click-select parts (EnergyUtilzaztionDrag, IntegralMultiplicationFormulaDrag), shown by the App step: two parts
        // clicked in turn are judged as a pair: a listed pair is joined by a green line, another by a red one, named after
        // both; both are unhighlighted.
        [Theory]
        [InlineData("EnergyUtilizationController", "l1", "m2", "green")]
        [InlineData("EnergyUtilizationController", "l1", "m3", "red")]
        [InlineData("IntegralMultiplicationFormulaController", "l1", "m3", "green")]
        [InlineData("IntegralMultiplicationFormulaController", "l1", "zhengfangxing_1", "red")]
        public void ClickedPairGetsItsLine(string lesson, string a, string b, string color)
        {
            Component c = AppLesson.Open(lesson);
            AppLesson.Click("AppBtn", 60);
            Transform[] parts = { AppLesson.Child<Transform>(a), AppLesson.Child<Transform>(b) };
            foreach (Transform part in parts)
            {
                AppLesson.Mouse(part.position, true);
                AppLesson.Mouse(part.position, false);
            }
            LineRenderer line = c.GetComponentsInChildren<LineRenderer>(true).Single();
            Assert.Equal(a + b, line.name);
            Assert.Equal(color == "green" ? Color.green : Color.red, line.startColor);
            Assert.DoesNotContain(parts, p => p.GetComponent<HighlightPlus.HighlightEffect>().highlighted);
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        // Free-order cards (PhysicsDragItemByTrigger under "drag"), shown by the App step: each dragged by the mouse onto a
        // slot under "replace" snaps in; once all slots are full, the order read opens the tip panel with tip 0 if it is a
        // right answer, else 1.
        [Theory]
        [InlineData("InfraredRayController", true, "1")]
        [InlineData("LightDispersionController", false, "0")]
        [InlineData("KnowDensityController", false, "0")]
        public void CardsInTheirSlotsGiveTheTip(string lesson, bool reversed, string tip)
        {
            Component c = AppLesson.Open(lesson);
            AppLesson.Click("AppBtn", 60);
            Transform slots = c.transform.Find("replace");
            PhysicsDragItemByTrigger[] cards = c.transform.Find("drag").GetComponentsInChildren<PhysicsDragItemByTrigger>();
            for (int i = 0; i < cards.Length; i++)
                AppTest.MouseDrag(cards[i].transform.position, slots.GetChild(reversed ? cards.Length - 1 - i : i).position, 15);
            UIBase panel = UIMgr.Instance.GetPanel("TipPanel");
            Assert.True(panel.gameObject.activeSelf);
            Assert.Equal(tip, panel.transform.GetAssignChildT<Text>("TipTxt").text);
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        // Visual helpers that no lesson's code holds (src names no scene of theirs): PhysicsLightScale keeps its light's
        // range in step with the model's scale; the obsolete App LookAtTarget faces its target.
        [Fact]
        public void VisualHelpersFollowTheirSource()
        {
            AppLesson.Open("CircuitController");
            Transform model = SceneMgr.Instance.MainCharacter;
            var lamp = new GameObject("lamp", typeof(Light));
            lamp.GetComponent<Light>().range = 10;
            lamp.AddComponent<PhysicsLightScale>();
            var target = new GameObject("target").transform;
            target.position = new Vector3(3, 0, 4);
#pragma warning disable CS0612
            var look = new GameObject("look").AddComponent<DRASALOR.App.LookAtTarget>();
#pragma warning restore CS0612
            look.target = target;
            EngineLoop.RunFrames(2);
            model.localScale *= 2;
            EngineLoop.RunFrames(2);
            Assert.Equal(20f, lamp.GetComponent<Light>().range, 3);
            Assert.Equal(new Vector3(3, 0, 4).normalized.ToString(), look.transform.forward.ToString());
        }

        // MoleculeRun's liquid tints (FadeColor2): the second concept page starts the iodine's change (fade1), which tints
        // the liquid toward its colour (fully in 1 s); the Introduce button's reset puts back its start colour.
        [Fact]
        public void ConceptPageTintsTheLiquid()
        {
            Component c = AppLesson.Open("MoleculeRunController");
            var fade = (DRASALOR.App.Character.FadeColor2)c.GetType().GetField("fade1").GetValue(c);
            Color start = fade.water.liquidColor1;
            AppLesson.Click("ConceptBtn");
            AppLesson.Click("SwitchRBtn", 70);
            Assert.Equal(new Color(fade.r / 255, fade.g / 255, fade.b / 255, 100f / 255).ToString(), fade.water.liquidColor1.ToString());
            Assert.NotEqual(start.ToString(), fade.water.liquidColor1.ToString());
            AppLesson.Click("IntroduceBtn");
            Assert.Equal(start.ToString(), fade.water.liquidColor1.ToString());
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        // NuclearEnergyStove's App: toggles E and F of its operate panel (after A, which the third choice turns off) fly the
        // marker (move) to the rod (di) and, once there (2.5 s), show the rod's label (diUI) and keep the marker on the rod as
        // the reactor's clip moves it (PosFollow).
        [Fact]
        public void StoveMarkerFollowsTheRod()
        {
            AppLesson.Open("NuclearEnergyStoveController");
            AppLesson.Click("AppBtn", 60);
            var panel = (NuclearEnergyStoveOperatePanel)UIMgr.Instance.GetPanel("OperatePanel");
            AppTest.Press(panel.a);
            AppTest.Press(panel.e);
            AppTest.Press(panel.f);
            Assert.False(panel.a.isOn);
            Assert.True(EngineLoop.RunUntil(() => panel.diUI.activeSelf, 5));
            panel.di.position += new Vector3(1, 2, 0);
            EngineLoop.RunFrames(2);
            Assert.Equal(panel.di.position.ToString(), panel.move.position.ToString());
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        // NuclearEnergyStove's App: a toggle turned off while the marker flies (E and F) brings back the Btn1 menu that
        // the flight hid.
        [Fact]
        public void StoveFlightCutShortShowsItsMenu()
        {
            AppLesson.Open("NuclearEnergyStoveController");
            AppLesson.Click("AppBtn", 60);
            var panel = (NuclearEnergyStoveOperatePanel)UIMgr.Instance.GetPanel("OperatePanel");
            GameObject menu = panel.transform.GetAssignChild("Btn1").gameObject;
            AppTest.Press(panel.e);
            AppTest.Press(panel.f);
            Assert.False(menu.activeSelf);
            AppTest.Press(panel.f, 90);
            Assert.True(menu.activeSelf);
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        // Concept pages stepped back with the left arrow: JouleLaw's page 3 from 4, then the Introduce section, shows its
        // lamp (lu); HeatMachineEta's page 2 from 3 runs the heat engine's strokes again.
        [Theory]
        [InlineData("JouleLawController", 4)]
        [InlineData("HeatMachineEtaController", 3)]
        public void LeftArrowStepsBackToAWorkingPage(string lesson, int pages)
        {
            Component c = AppLesson.Open(lesson);
            AppLesson.Click("ConceptBtn", 70);
            for (int i = 0; i < pages; i++)
                AppLesson.Click("SwitchRBtn", 70);
            AppLesson.Click("SwitchLBtn", 2);
            if (lesson == "JouleLawController")
            {
                AppLesson.Click("IntroduceBtn");
                Assert.True(((Animation)c.GetType().GetField("lu").GetValue(c)).gameObject.activeInHierarchy);
            }
            else
                Assert.True(AppLesson.Playing("xiqi"));
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        // Anim-event bridges that no scene holds, fired by a clip's events: the obsolete App CustomAnimEvent plays a clip by "name;speed" (AnimParams) and switches the tag (3010 with the id); Core's
        // CustomAnimEvent plays a UI sound by "name;loop" (the App copy's AudioParams); the obsolete App SeqFramePlay shows its frames.
        [Fact]
        public void AnimationEventsReachTheirBridges()
        {
            AppLesson.Open("CircuitController");
            var probe = AppLesson.Probe.On(3010);
            Animation Clip(params (string fn, string s, int i)[] events)
            {
                var clip = new AnimationClip { name = "go" };
                foreach (var (fn, s, i) in events)
                    clip.AddEvent(new AnimationEvent { functionName = fn, stringParameter = s, intParameter = i, time = 0.5f });
                var anim = new GameObject("anim" + events[0].fn, typeof(Animation)).GetComponent<Animation>();
                anim.AddClip(clip, "go");
                anim.AddClip(new AnimationClip { name = "open" }, "open");
                return anim;
            }
#pragma warning disable CS0612
            Animation app = Clip(("PlayAnim", "open;1", 0), ("SwitchTag", "", 2));
            app.gameObject.AddComponent<DRASALOR.App.CustomAnimEvent>();
            var seq = new GameObject("seq", typeof(RectTransform), typeof(Image)).AddComponent<DRASALOR.App.SeqFramePlay>();
#pragma warning restore CS0612
            Animation core = Clip(("PlayUIEffectMusic", "Title;0", 0));
            core.gameObject.AddComponent<DRASALOR.Core.CustomAnimEvent>();
            seq.sprites = new[] { new Sprite { name = "f0" }, new Sprite { name = "f1" } };
            seq.isLoopPlay = false;
            foreach (Animation anim in new[] { app, core })
                anim.Play("go");
            seq.StartPlay();
            EngineLoop.RunFrames(30);
            Assert.True(app.IsPlaying("open"));
            Assert.Equal(new ushort[] { 3010 }, probe.Got);
            Assert.Equal(2, ((MsgInt)probe.Last).Value);
            Assert.Equal("Title", AudioMgr.Instance.UIEffectAudio.clip.name);
            Assert.Equal("f1", seq.GetComponent<Image>().sprite.name);
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        // The shared panels a lesson opens by name, as the rig places them in its scene. KnowDynamometer's concept
        // opens PhysicsTagPanel: its tag items show the tag texts in order, the panel's own tag (0) alone, then the
        // lesson's tag message (3010, every 3 s) shows only the next one, which hides once its target is behind the
        // camera (moved past it); its introduction closes the panel.
        // KnowAmmeter's concept opens PhysicsAnimPanel, which plays its mesh anim forward (the length label counts
        // up to its number); the third concept page closes it, which clears the label.
        [Fact]
        public void TagAndAnimPanelsFollowTheirLessons()
        {
            AppLesson.Open("KnowDynamometerController");
            AppLesson.Click("ConceptBtn");
            var tagPanel = UnityEngine.Object.FindObjectOfType<PhysicsTagPanel>(true);
            TagItem[] tags = tagPanel.GetComponentsInChildren<TagItem>(true);
            int[] Shown() => tags.Where(t => t.gameObject.activeSelf).Select(t => t.id).ToArray();
            Assert.True(tagPanel.gameObject.activeSelf);
            Assert.Equal("TagDetail 1", tags[1].GetComponentInChildren<Text>(true).text);
            Assert.Equal(new[] { 0 }, Shown());
            Assert.True(EngineLoop.RunUntil(() => Shown().SequenceEqual(new[] { 1 }), 10));
            CanvasGroup shown = tags[1].GetComponent<CanvasGroup>();
            Assert.True(EngineLoop.RunUntil(() => shown.alpha == 1, 10));
            Camera cam = Camera.main;
            Transform target = (Transform)typeof(TagItem).GetField("_CurrTarget", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(tags[1]);
            cam.transform.position = target.position + 10 * cam.transform.forward;
            EngineLoop.RunFrames(2);
            Assert.Equal(0f, shown.alpha);
            AppLesson.Click("IntroduceBtn");
            Assert.False(tagPanel.gameObject.activeSelf);
            Assert.Empty(AppLesson.Errors);

            AppLesson.Open("KnowAmmeterController");
            AppLesson.Click("ConceptBtn");
            TxtMesh length = AppLesson.Child<TxtMesh>("Len");
            Assert.StartsWith("1.00", length.GetComponent<TextMesh>().text);
            AppLesson.Click("SwitchRBtn");
            AppLesson.Click("SwitchRBtn");
            Assert.Equal("", length.GetComponent<TextMesh>().text);
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        // Lab report (PhysicsShowPanel), in LawOfSolidMelting's scene: the App's heat button, then (once the heating clip
        // ends) its timing button, plays the melting clip, at whose end the lesson reports its experiment (3030, row 1);
        // done twice, the report passes it on (3031) the first time only.
        [Fact]
        public void LabReportCountsEachExperimentOnce()
        {
            AppLesson.Open("LawOfSolidMeltingController");
            var probe = AppLesson.Probe.On(3031);
            AppLesson.Click("AppBtn");
            for (int i = 0; i < 2; i++)
            {
                AppLesson.Click(AppLesson.Child<Button>("btn"));
                AppLesson.Click(AppLesson.Child<Button>("jishi"));
                Assert.True(EngineLoop.RunUntil(() => AppLesson.Child<Button>("btn").gameObject.activeSelf, 10), "no end of the melting");
            }
            Assert.Equal(new ushort[] { 3031 }, probe.Got);
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        // Video lessons: the concept page with the TV (reached by the right arrow) plays the StreamingAssets video
        // (startApp.mp4); InfraredRay first fades its FadeFX overlay to 0.66 (page 4), then shows the TV and, once the
        // TV clip is over, the video (page 5).
        [Theory]
        [InlineData("InfraredRayController", 5)]
        [InlineData("LightDispersionController", 4)]
        public void VideoLessonPlaysItsVideo(string lesson, int page)
        {
            Component c = AppLesson.Open(lesson);
            AppLesson.Click("ConceptBtn", 60);
            var video = (UnityEngine.Video.VideoPlayer)c.GetType().GetField("video").GetValue(c);
            for (int i = 1; i < page; i++)
                AppLesson.Click("SwitchRBtn", 70);
            if (page == 5)
                Assert.Equal(0.66f, ((FadeFX)c.GetType().GetField("fadeFX").GetValue(c)).opacity, 3);
            Assert.False(video.isPlaying);
            AppLesson.Click("SwitchRBtn", 1);
            Assert.True(EngineLoop.RunUntil(() => video.isPlaying, 15));
            Assert.EndsWith("startApp.mp4", video.url);
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        // Effectofforce's App experiment: the bar magnet pulls the iron ball (only it) to itself, where the ball rests; dragged
        // by the mouse the magnet follows (its height kept) and drops where let go, and the ball comes to it again; dragged
        // away and, while the ball is pulled after it, let go on the ball, it holds the ball, which rests with its button
        // shown; the button above the ball, pressed, hides and slides the ball to the iron stand, where it falls under physics.
        [Fact]
        public void EffectofforceMagnetAndBall()
        {
            Component c = AppLesson.Open("EffectofforceController");
            AppLesson.Click("AppBtn", 60);
            Transform experiment = ((GameObject)c.GetType().GetField("shiyanObj").GetValue(c)).transform;
            Rigidbody magnet = experiment.Find("tiaoxingcitie").GetComponent<Rigidbody>(), ball = experiment.Find("tieqiu").GetComponent<Rigidbody>();
            Vector3 at = magnet.position;
            Assert.Equal(at.x + 1, ball.position.x, 1);
            AppLesson.Mouse(at, true, 2);
            AppLesson.Mouse(at + new Vector3(-1, 1, 0), true, 2);
            Assert.Equal((at + Vector3.left).ToString(), magnet.position.ToString());
            Assert.True(magnet.isKinematic);
            AppLesson.Mouse(at + new Vector3(-1, 1, 0), false, 150);
            Assert.False(magnet.isKinematic);
            Assert.Equal(at.x, ball.position.x, 1);

            Button button = AppLesson.Child<Button>("clickBtn");
            AppLesson.Mouse(magnet.position, true, 2);
            AppLesson.Mouse(magnet.position + Vector3.left * 0.5f, true, 9);
            Assert.True(ball.velocity.x < 0);
            AppLesson.Mouse(ball.position, true, 1);
            AppLesson.Mouse(ball.position, false, 90);
            Vector3 rest = ball.position;
            EngineLoop.RunFrames(30);
            Assert.Equal(rest, ball.position);
            Assert.True(button.gameObject.activeSelf);
            AppLesson.Click(button, 1);
            Assert.False(button.gameObject.activeSelf);
            Assert.True(ball.isKinematic);
            EngineLoop.RunFrames(40);
            Assert.Equal(experiment.Find("tiejia").position.ToString(), ball.position.ToString());
            Assert.False(ball.isKinematic);
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }

        // A pinch on the lesson (its QuickPinch, which the stand-in leaves to the test to raise): the model goes from its x
        // scale to that plus zoom * 0.01 (PhysicsCharacterBase.ScaleCharacter).
        [Fact]
        public void PinchScalesTheLesson()
        {
            Component c = AppLesson.Open("CircuitController");
            float from = c.transform.localScale.x;
            c.GetComponent<HedgehogTeam.EasyTouch.QuickPinch>().onPinchAction.Invoke(new HedgehogTeam.EasyTouch.Gesture { deltaPinch = 10 });
            EngineLoop.RunFrames(30);
            Assert.Equal(from + 0.1f, c.transform.localScale.x, 3);
        }

        // ConductorsAndInsulators' App: the circuit's gap (check), dragged up by the mouse, stays put (the drag turns the
        // view down, to its lowest pitch, below the floor); a material dragged onto it (its label on the operate panel
        // hidden while dragged, shown again after) and let go sits there, and copper (tong) lights the lamp; let go off
        // the circuit, on the floor below it, it goes back (PhysicsResetModel) after its wait to just above its start, and
        // the lamp stays off. Copper taken out of the gap onto the floor puts the lamp out and goes back so; graphite
        // (shimo) then dragged into the gap lights the lamp too.
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void MaterialInTheGapLightsTheLamp(bool inGap)
        {
            Component c = AppLesson.Open("ConductorsAndInsulatorsController");
            AppLesson.Click("AppBtn", 60);
            Transform tong = AppLesson.Child<Transform>("tong"), check = AppLesson.Child<Transform>("check");
            Vector3 start = tong.localPosition, gap = check.position, floor = tong.position + Vector3.down;
            AppTest.MouseDrag(gap, gap + 3 * Vector3.up, 80);
            Assert.Equal(gap, check.position);
            var labels = (ConductorsAndInsulatorsOperatePanel)UIMgr.Instance.GetPanel("OperatePanel");
            string Label() => labels.caozuodaoti.FirstOrDefault(l => l.name == "tong")?.activeSelf.ToString() ?? "none";
            string seen = Label();
            AppLesson.Mouse(tong.position, true, 2);
            AppLesson.Mouse(inGap ? gap : floor, true, 3);
            seen += " " + Label();
            AppLesson.Mouse(inGap ? gap : floor, false, 80);
            Assert.Equal("True False True", seen + " " + Label());
            Assert.Equal((inGap ? check.localPosition : start + new Vector3(0, 0.03f, 0)).ToString(), tong.localPosition.ToString());
            GameObject lamp = ((Light)c.GetType().GetField("deng").GetValue(c)).gameObject;
            Assert.Equal(inGap, lamp.activeSelf);
            if (inGap)
            {
                AppTest.MouseDrag(gap, floor, 80);
                Assert.False(lamp.activeSelf);
                Assert.Equal((start + new Vector3(0, 0.03f, 0)).ToString(), tong.localPosition.ToString());
                Transform shimo = AppLesson.Child<Transform>("shimo");
                AppTest.MouseDrag(shimo.position, gap, 80);
                Assert.Equal(check.localPosition.ToString(), shimo.localPosition.ToString());
                Assert.True(lamp.activeSelf);
            }
            Assert.True(AppLesson.Errors.Count == 0, string.Join("\n", AppLesson.Errors));
        }
    }
}
