// Tests of the DRASALOR.Legacy lessons: each opens its scene through LegacyRig (the non-AR start runs
// one frame after the load), then drives a step as a user does (a panel's button pressed, a slider or
// the stick moved, a part of the model tapped or dragged with the mouse), and checks the clip played,
// the panel shown or the message sent.
using System.Collections.Generic;
using System.Linq;
using DRASALOR.Legacy;
using DRASALOR.Legacy.App;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class LegacyTests
    {
        // Listens on a manager for the given ids and keeps what arrives (the int values as they
        // arrive, since senders reuse one message object).
        class Probe : LegacyMonoBase
        {
            public readonly List<LegacyMsgBase> Got = new List<LegacyMsgBase>();
            public readonly List<int> Ints = new List<int>();
            public readonly List<string> Seen = new List<string>();
            public override void ProcessEvent(LegacyMsgBase msg)
            {
                Got.Add(msg);
                Seen.Add(msg is LegacyMsgInt n ? msg.MsgId + "=" + n.Value : msg.MsgId.ToString());
                if (msg is LegacyMsgInt i) Ints.Add(i.Value);
            }
        }

        // Hears the gated receivers' clip events on the model: Unity sends a clip event to every
        // script of the object, this one beside the receiver.
        class Heard : MonoBehaviour
        {
            public readonly List<string> Names = new List<string>();
            void ShowTagOne() { Names.Add("ShowTagOne"); }
            void ShowTagTwo() { Names.Add("ShowTagTwo"); }
            void ShowTagThree() { Names.Add("ShowTagThree"); }
        }

        static void Open(string scene)
        {
            EngineLoop.Reset();
            Host.LegacyRig.Register();
            SceneManager.LoadScene(scene);
            EngineLoop.RunFrames(5);
        }

        static Probe Listen(bool ui, params ushort[] ids)
        {
            Probe p = new GameObject("probe").AddComponent<Probe>();
            if (ui) LegacyUIMgr.Instance.RegistMsg(p, ids);
            else LegacyCharacterMgr.Instance.RegistMsg(p, ids);
            return p;
        }

        static T Child<T>(string panel, string child) where T : Component
        {
            return LegacyUIMgr.Instance.GetPanel(panel).transform.Find(child).GetComponent<T>();
        }

        static GameObject Panel(string panel)
        {
            return LegacyUIMgr.Instance.GetPanel(panel).gameObject;
        }

        static void Press(string panel, string button)
        {
            AppTest.Press(Child<Button>(panel, button), 2);
        }

        // A tap on a part of the model, once it takes taps (its collider on): the mouse pressed and
        // let go over it.
        static void Tap(Collider part)
        {
            Assert.True(EngineLoop.RunUntil(() => part.enabled && part.gameObject.activeInHierarchy));
            AppLesson.Mouse(part.transform.position, true);
            AppLesson.Mouse(part.transform.position, false, 2);
        }

        // Drags a part of the model with the mouse from where it is to a world point and lets go;
        // returns where the part was just before.
        static Vector3 MouseDrag(Transform part, Vector3 to)
        {
            AppLesson.Mouse(part.position, true, 2);
            AppLesson.Mouse(to, true, 3);
            Vector3 at = part.position;
            AppLesson.Mouse(to, false, 2);
            return at;
        }

        // Drags a part from the assemble panel onto its place under "replace", as a finger does:
        // the drag begins on the part's item, the pointer goes over the place, the drag ends.
        static void Drag(string part)
        {
            var item = Child<LegacyUIEventTrigger>("AssemblePanel", "DragItem/" + part);
            Input.mousePosition = Camera.main.WorldToScreenPoint(Character().transform.Find("replace/" + part).position);
            AppTest.Press(item, ExecuteEvents.beginDragHandler, 3);
            AppTest.Press(item, ExecuteEvents.endDragHandler, 15);
        }

        static LegacyCharacterBase Character()
        {
            return LegacyCharacterMgr.Instance.GetCharacter("Character");
        }

        static Animation Clips()
        {
            return Character().transform.Find("character").GetComponent<Animation>();
        }

        // Solar system: the non-AR start shows the planet and its introduce panel (the info panel
        // hidden); the structure button opens the planet (a clip plays) and the info panel; its right
        // arrow sends step 1.
        [Theory]
        [InlineData("SolarSystemSunController")]
        [InlineData("SolarSystemMercuryController")]
        [InlineData("SolarSystemVenusController")]
        [InlineData("SolarSystemEarthController")]
        [InlineData("SolarSystemMoonController")]
        [InlineData("SolarSystemMarsController")]
        [InlineData("SolarSystemJupiterController")]
        [InlineData("SolarSystemSaturnController")]
        [InlineData("SolarSystemUranusController")]
        [InlineData("SolarSystemNeptuneController")]
        public void PlanetOpensStructure(string scene)
        {
            Open(scene);
            Assert.True(Character().gameObject.activeSelf);
            Assert.True(LegacyUIMgr.Instance.GetPanel("IntroducePanel").gameObject.activeSelf);
            Probe p = Listen(false, 6012);
            Assert.False(Panel("InfoPanel").activeSelf);
            Press("IntroducePanel", "StruBtn");
            Assert.True(Panel("InfoPanel").activeSelf);
            Press("InfoPanel", "SwitchRBtn");
            Assert.Equal(1, ((LegacyMsgInt)Assert.Single(p.Got)).Value);
            Assert.True(Clips().isPlaying);
        }

        // Visits: the start saves the visit, so the introduce panel's first-visit tip shows on the
        // first visit only.
        [Fact]
        public void IntroduceTipOnTheFirstVisitOnly()
        {
            PlayerPrefs.DeleteKey("LegacyFirstEnterScene");
            Open("SolarSystemMoonController");
            Assert.True(Child<Text>("IntroducePanel", "TipTxt").gameObject.activeSelf);
            Open("SolarSystemMoonController");
            Assert.False(Child<Text>("IntroducePanel", "TipTxt").gameObject.activeSelf);
        }

        // Elements: the introduce panel's structure button opens the info panel, whose step 1 sets
        // the lesson's progress, fades the shell out and shows the effects; step 2 shows the electron, which dragged
        // onto the atom bonds with it; the main panel's feature button shows the demo and its
        // feature panel, whose back button returns to the atom; the main panel's reset leads back
        // through the introduce panel to the info steps, from the first.
        [Theory]
        [InlineData("ElementHController")]
        [InlineData("ElementOController")]
        [InlineData("ElementClController")]
        public void ElementSteps(string scene)
        {
            Open(scene);
            ElementCharacterBase element = (ElementCharacterBase)Character();
            Assert.False(Panel("InfoPanel").activeSelf);
            Press("IntroducePanel", "StruBtn");
            Press("InfoPanel", "SwitchRBtn");
            EngineLoop.RunFrames(60);
            Assert.Equal(1, element.Progress);
            Assert.Equal(0f, element.Alpha);
            Assert.True(element.transform.Find("m_Effects").gameObject.activeSelf);
            Press("InfoPanel", "SwitchRBtn");
            Transform drag = element.transform.Find("drag");
            Assert.True(drag.gameObject.activeSelf);
            EngineLoop.RunFrames(30);
            MouseDrag(drag, Clips().transform.position);
            Assert.True(EngineLoop.RunUntil(() => drag.parent == Clips().transform));
            Press("MainPanel", "FeatureBtn");
            Assert.True(element.transform.Find("m_Test").gameObject.activeSelf);
            Assert.True(Panel("FeaturePanel").activeSelf);
            Press("FeaturePanel", "BackBtn");
            Assert.False(element.transform.Find("m_Test").gameObject.activeSelf);
            Assert.True(Clips().gameObject.activeSelf);
            Assert.False(Panel("FeaturePanel").activeSelf);
            Press("MainPanel", "InitBtn");
            Assert.False(Panel("InfoPanel").activeSelf);
            Assert.Equal(0, element.Progress);
            Press("IntroducePanel", "StruBtn");
            Press("InfoPanel", "SwitchRBtn");
            Assert.Equal(1, element.Progress);
        }

        // Elements' feature panel: each button (the oxygen's slider moved to its middle; the
        // chlorine's bottle in the demo tapped once the demo has popped in: a tap during the pop-in
        // sends nothing) plays its clip on the model.
        [Theory]
        [InlineData("ElementHController", "ChongBtn", "open")]
        [InlineData("ElementHController", "FangBtn", "close")]
        [InlineData("ElementHController", "ExplodeBtn", "explode")]
        [InlineData("ElementOController", "Slider", "step2")]
        [InlineData("ElementClController", "pingziBox", "shajun")]
        public void ElementFeatureButtonPlays(string scene, string control, string clip)
        {
            Open(scene);
            Press("MainPanel", "FeatureBtn");
            Assert.False(Clips().IsPlaying(clip));
            if (control == "Slider") Child<Slider>("FeaturePanel", control).value = 0.5f;
            else if (control == "pingziBox")
            {
                BoxCollider bottle = ((ElementClController)Character()).pingziBox;
                Probe p = Listen(true, 3008, 3014);
                AppLesson.Mouse(bottle.transform.position, true);
                AppLesson.Mouse(bottle.transform.position, false);
                Assert.Empty(p.Got);
                Tap(bottle);
            }
            else Press("FeaturePanel", control);
            Assert.True(Clips().IsPlaying(clip));
        }

        // Hydrogen's feature panel (opened once the atom has popped up, and the demo in turn, with
        // the pop panel, hidden until then): the again button puts the balloon at rest (collider
        // off); a flight button flies it up (0, 1) or throws it away with its collider on (2); again puts
        // it back; done twice, the second throw goes as far as the first (within its random force,
        // 10 to 14, and the steps' rounding), not from the first one's speed. The pop panel's close closes only it; its again
        // closes the feature panel and takes the demo down for the atom, whose reset opens the
        // introduce panel again.
        [Theory]
        [InlineData("SlowFlyBtn0", "CloseBtn")]
        [InlineData("QuickFlyBtn1", "AgainBtn")]
        [InlineData("SlowFlyBtn2", "AgainBtn")]
        public void HydrogenBalloonFliesAndComesBack(string button, string pop)
        {
            Open("ElementHController");
            ElementHController h = (ElementHController)Character();
            EngineLoop.RunFrames(30);
            Assert.False(Panel("PopPanel").activeSelf);
            Press("MainPanel", "FeatureBtn");
            Assert.True(Panel("PopPanel").activeSelf);
            EngineLoop.RunFrames(30);
            Press("FeaturePanel", "AgainBtn");
            Vector3 start = h.fly.position;
            Assert.False(h.box.enabled);
            var flown = new List<float>();
            for (int i = 0; i < 2; i++)
            {
                Press("FeaturePanel", button);
                EngineLoop.RunFrames(30);
                flown.Add(Vector3.Distance(start, h.fly.position));
                Assert.True(button.EndsWith("2") ? h.box.enabled && flown[i] > 0.1f : h.fly.position.y > start.y);
                Press("FeaturePanel", "AgainBtn");
                Assert.Equal(start, h.fly.position);
                Assert.False(h.box.enabled);
            }
            if (button.EndsWith("2"))
                Assert.InRange(flown[1] / flown[0], 10f / 14 - 0.01f, 14f / 10 + 0.01f);
            Press("PopPanel", pop);
            Assert.False(Panel("PopPanel").activeSelf);
            Assert.Equal(pop == "CloseBtn", Panel("FeaturePanel").activeSelf && h.fly.gameObject.activeInHierarchy);
            Assert.Equal(pop == "AgainBtn", Clips().gameObject.activeInHierarchy);
            if (pop == "AgainBtn")
            {
                Press("MainPanel", "InitBtn");
                Assert.True(Panel("IntroducePanel").activeSelf);
            }
        }

        // Lock: the introduce panel's structure button opens the lock (its open clip) and the info
        // panel, whose steps run on to the key turning the lock (the unlocking clip at step 4).
        [Fact]
        public void LockStructureSteps()
        {
            Open("LockController");
            Press("IntroducePanel", "StruBtn");
            Assert.True(Clips().IsPlaying("open"));
            Assert.True(Panel("InfoPanel").activeSelf);
            for (int i = 0; i < 4; i++)
                Press("InfoPanel", "SwitchRBtn");
            Assert.True(Clips().IsPlaying("unlocking"));
        }

        // Lock: the operate button raises the two keys; a tap on the wrong one (click id 1) plays its
        // clip, tells the UI (3014) and, once it jams, opens the tip panel; closed, the keys take taps
        // again, and the right one unlocks the lock, which gives way to the pop panel.
        [Fact]
        public void LockClickModel()
        {
            Open("LockController");
            Probe ui = Listen(true, 3014);
            Press("MainPanel", "OperateBtn");
            LegacyClickModel[] keys = Character().GetComponentsInChildren<LegacyClickModel>();
            Tap(keys.Single(k => k.id == 1).GetComponent<BoxCollider>());
            Assert.True(Clips().isPlaying);
            Assert.Contains(ui.Got, m => m.MsgId == 3014);
            Assert.True(EngineLoop.RunUntil(() => Panel("TipPanel").activeSelf));
            Press("TipPanel", "CloseBtn");
            Tap(keys.Single(k => k.id == 2).GetComponent<BoxCollider>());
            Assert.True(EngineLoop.RunUntil(() => Panel("PopPanel").activeSelf));
            Assert.False(Character().gameObject.activeSelf);
        }

        // Lock: the pack button takes the lock apart and opens the assemble panel; the lock stays
        // shut while a pin is missing, and unlocks (then the achievement panel) once both are in.
        [Fact]
        public void LockOpensWhenPinsPlaced()
        {
            Open("LockController");
            Press("MainPanel", "PackBtn");
            EngineLoop.RunFrames(60);
            Assert.True(Panel("AssemblePanel").activeSelf);
            Drag("pin0");
            EngineLoop.RunFrames(30);
            Assert.False(Clips().IsPlaying("unlocking"));
            Assert.False(Panel("AchievementPanel").activeSelf);
            Drag("pin1");
            Assert.True(Clips().IsPlaying("unlocking"));
            Assert.True(EngineLoop.RunUntil(() => Panel("AchievementPanel").activeSelf));
        }

        // Shenzhou: the main panel's feature button starts the launch (step 0), which moves the
        // craft onto its launch pose and then shows the next button (3003); that runs step 1, the
        // lift-off with its tail flame; step 2 drops the orbital module (its clip), and step 3 fires
        // the middle engine, each ending with the next button.
        [Fact]
        public void ShenZhouLaunches()
        {
            Open("ShenZhouController");
            ShenZhouController craft = (ShenZhouController)Character();
            GameObject next = Child<Button>("MainPanel", "NextBtn").gameObject;
            Press("MainPanel", "FeatureBtn");
            Assert.False(next.activeSelf);
            EngineLoop.RunFrames(60);
            Assert.True(next.activeSelf);
            Press("MainPanel", "NextBtn");
            Assert.False(next.activeSelf);
            Assert.True(craft.fire1.activeSelf);
            Press("MainPanel", "NextBtn");
            Assert.True(EngineLoop.RunUntil(() => next.activeSelf));
            Assert.False(craft.guidaocang.activeSelf);
            Press("MainPanel", "NextBtn");
            Assert.True(craft.middleFire.activeSelf);
            Assert.True(EngineLoop.RunUntil(() => next.activeSelf));
        }

        // Da Vinci tank: the operate button opens the operate panel; its left wheel slider below
        // the centre drives slowly forward (6049 with the distance from the centre, and its text);
        // both back at the centre stops it (6059).
        [Fact]
        public void PanzerSliderDrives()
        {
            Open("VinciPanzerController");
            Probe p = Listen(false, 6049, 6059);
            Press("MainPanel", "OperateBtn");
            Assert.True(Panel("OperatePanel").activeSelf);
            Slider left = Child<Slider>("OperatePanel", "SliderL");
            left.value = 0.2f;
            Assert.Equal(0.3f, ((LegacyMsgFloat)p.Got[0]).Value, 3);
            Assert.Contains("slowly", Child<Text>("OperatePanel", "DetailsTxt").text);
            left.value = 0.5f;
            Assert.Equal(6059, p.Got[1].MsgId);
        }

        // Da Vinci tank: the pack button plays the pack clip under the pack panel; the panel's next
        // button runs it back, and the assemble panel follows; the part dragged from it onto its
        // place completes the tank (the achievement panel).
        [Fact]
        public void PanzerPacksAndAssembles()
        {
            Open("VinciPanzerController");
            Press("MainPanel", "PackBtn");
            Assert.True(Clips().IsPlaying("pack"));
            Assert.True(Panel("PackPanel").activeSelf);
            EngineLoop.RunFrames(15);
            Press("PackPanel", "NextBtn");
            Assert.True(EngineLoop.RunUntil(() => Panel("AssemblePanel").activeSelf));
            Assert.False(Panel("PackPanel").activeSelf);
            Drag("part0");
            Assert.True(EngineLoop.RunUntil(() => Panel("AchievementPanel").activeSelf));
        }

        // Da Vinci milemeter: the operate button opens the machine-gun panel, locked while the gun
        // slides in (2.5 s); then it unlocks the fire button (the lesson's Start id, 3019) and the stick,
        // which held up walks the gun.
        [Fact]
        public void MilemeterWalksByJoystick()
        {
            Open("VinciMilemeterController");
            Press("MainPanel", "OperateBtn");
            Button fire = Child<Button>("OperatePanel", "ClickRBtn");
            Assert.True(Panel("OperatePanel").activeSelf);
            EngineLoop.RunFrames(60);
            Assert.False(fire.interactable);
            EngineLoop.RunFrames(60);
            Assert.True(fire.interactable);
            Vector3 start = Character().transform.position;
            ETCJoystick stick = Child<ETCJoystick>("OperatePanel", "Joystick");
            AppTest.Press(stick, ExecuteEvents.pointerDownHandler, 0);
            ExecuteEvents.Execute(stick.gameObject, new PointerEventData(EventSystem.current) { position = new Vector2(0, 80) }, ExecuteEvents.dragHandler);
            EngineLoop.RunFrames(30);
            AppTest.Press(stick, ExecuteEvents.pointerUpHandler);
            Assert.True(Vector3.Distance(start, Character().transform.position) > 0.02f);
        }

        // Anim-event receivers (SolarSystemAnimEvent, VinciAnimEvent), which the lesson's Start puts
        // on its "character" model: the step (a button pressed: the introduce panel's StruBtn, the
        // info panel's arrows, the main panel's InitBtn, PackBtn and OperateBtn, the pack panel's
        // NextBtn; an operate slider set) plays the clip, whose event (the lesson's or the rig's)
        // names the receiver's method; then what it sends after the steps is checked ("id" or
        // "id=value" arrives, "!..." does not although the event came: its gate is closed), or
        // "collider": the reset planet takes clicks. "+": half a second passes (the pack clip has
        // run; the fast button then turns it back with the gate of its finish event open).
        [Theory]
        [InlineData("SolarSystemEarthController", "StruBtn", "open", "ShowTagZero", "3010=0")]
        [InlineData("SolarSystemSunController", "StruBtn SwitchRBtn SwitchRBtn SwitchRBtn SwitchRBtn", "open", "ShowTagFour", "3010=4")]
        [InlineData("SolarSystemMarsController", "StruBtn SwitchRBtn SwitchRBtn SwitchRBtn", "open", "ShowTagThree", "3010=3")]
        [InlineData("SolarSystemMoonController", "StruBtn SwitchRBtn SwitchRBtn SwitchRBtn SwitchRBtn", "open", "ShowTagThree", "!3010=3")]
        [InlineData("SolarSystemEarthController", "StruBtn InitBtn", "open", "ResetCharacter", "collider")]
        [InlineData("VinciPanzerController", "StruBtn SwitchRBtn SwitchRBtn", "gaizi", "ShowTagTwo", "3010=2 6061")]
        [InlineData("VinciPanzerController", "StruBtn SwitchRBtn SwitchRBtn SwitchLBtn", "gaizi", "ShowTagTwo", "!6061")]
        [InlineData("VinciPanzerController", "PackBtn", "pack", "PackAnimBackRun", "6036")]
        [InlineData("VinciPanzerController", "PackBtn + NextBtn", "pack", "PlayPackAnimFinish", "6035")]
        [InlineData("VinciPanzerController", "PackBtn", "pack", "ShowTagOne", "!6061")]
        [InlineData("VinciPanzerController", "SliderL=0.2", "walk", "WaNiEnd", "6060")]
        [InlineData("VinciMilemeterController", "OperateBtn", "move", "ReadyFire", "6046 3023")]
        [InlineData("VinciMilemeterController", "OperateBtn", "move", "GunParticle", "6045")]
        [InlineData("VinciMilemeterController", "OperateBtn", "move", "ExplodeParticle", "6044")]
        public void AnimEventReceiverSends(string scene, string steps, string clip, string method, string expect)
        {
            Open(scene);
            Assert.Contains(Clips().GetClip(clip).events, e => e.functionName == method);
            Heard heard = Clips().gameObject.AddComponent<Heard>();
            string[] want = expect.Split(' ');
            ushort[] ids = want.Where(w => w != "collider").Select(w => ushort.Parse(w.TrimStart('!').Split('=')[0])).ToArray();
            Probe p = Listen(true, ids.Where(i => i < 6000).ToArray());
            LegacyCharacterMgr.Instance.RegistMsg(p, ids.Where(i => i >= 6000).ToArray());
            SphereCollider coll = Character().GetComponent<SphereCollider>();
            foreach (string s in steps.Split(' '))
            {
                string[] m = s.Split('=');
                if (s == "+") EngineLoop.RunFrames(15);
                else if (s.StartsWith("Slider")) Child<Slider>("OperatePanel", m[0]).value = float.Parse(m[1], System.Globalization.CultureInfo.InvariantCulture);
                else Press(s == "StruBtn" ? "IntroducePanel" : s.StartsWith("Switch") ? "InfoPanel" : s == "NextBtn" ? "PackPanel" : "MainPanel", s);
            }
            p.Seen.Clear();
            EngineLoop.RunFrames(60);
            if (want.Any(w => w.StartsWith("!")))
                Assert.Contains(method, heard.Names);
            foreach (string w in want)
                Assert.True(w == "collider" ? coll.enabled : p.Seen.Contains(w.TrimStart('!')) != w.StartsWith("!"),
                    scene + " " + method + ": " + w + " (got " + string.Join(" ", p.Seen) + ")");
        }

        // Solar system: the structure view opens the tag panel; the open clip's end shows tag 0, and
        // each step on shows the tag of its step, the others hidden.
        [Fact]
        public void PlanetTagFollowsSteps()
        {
            Open("SolarSystemEarthController");
            Press("IntroducePanel", "StruBtn");
            Assert.True(Panel("TagPanel").activeSelf);
            LegacyTagItem[] tags = Panel("TagPanel").GetComponentsInChildren<LegacyTagItem>(true);
            EngineLoop.RunFrames(60);
            Assert.Equal(new[] { 0 }, tags.Where(t => t.gameObject.activeSelf).Select(t => t.id));
            Press("InfoPanel", "SwitchRBtn");
            Assert.Equal(new[] { 1 }, tags.Where(t => t.gameObject.activeSelf).Select(t => t.id));
        }

        // Shared rule: the info panel shows the text of its step, and a step past its last text
        // goes back to step 0 and its text.
        [Fact]
        public void InfoPanelWrapsPastLastStep()
        {
            Open("SolarSystemNeptuneController");
            Press("IntroducePanel", "StruBtn");
            Probe p = Listen(false, 6012);
            Text detail = Child<Text>("InfoPanel", "DetailsTxt");
            string first = detail.text;
            Press("InfoPanel", "SwitchRBtn");
            Assert.NotEqual(first, detail.text);
            Press("InfoPanel", "SwitchRBtn");
            Press("InfoPanel", "SwitchRBtn");
            Assert.Equal(new[] { 1, 2, 0 }, p.Ints.ToArray());
            Assert.Equal(first, detail.text);
            Assert.False(Child<Button>("InfoPanel", "SwitchLBtn").interactable);
        }

        // Shared rule: the main panel's reset, pressed while the model still pops up, leaves it at
        // its full size.
        [Fact]
        public void ResetDuringPopInKeepsTheModel()
        {
            Open("ElementClController");
            Transform model = Character().transform;
            Assert.NotEqual(Vector3.one, model.localScale);
            Press("MainPanel", "InitBtn");
            EngineLoop.RunFrames(30);
            Assert.Equal(Vector3.one, model.localScale);
        }

        // Shared rule: a drag released away from the electron's slot returns it to where the drag
        // began, and the lesson stays on its step.
        [Fact]
        public void WrongDragReturns()
        {
            Open("ElementClController");
            ElementCharacterBase element = (ElementCharacterBase)Character();
            Press("IntroducePanel", "StruBtn");
            Press("InfoPanel", "SwitchRBtn");
            Press("InfoPanel", "SwitchRBtn");
            EngineLoop.RunFrames(60);
            Transform drag = element.transform.Find("drag");
            Vector3 start = drag.localPosition, from = drag.position;
            Assert.True(Vector3.Distance(from, MouseDrag(drag, from + Vector3.right)) > 0.5f);
            EngineLoop.RunFrames(30);
            Assert.Equal(start.x, drag.localPosition.x, 3);
            Assert.Equal(2, element.Progress);
        }
    }
}
