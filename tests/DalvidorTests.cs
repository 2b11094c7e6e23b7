// DALVIDOR lessons and the inverted pot: each lesson's scene opens through the rig, and one of its
// own steps is driven through its buttons and parts (pressed, held or dragged as a user does).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DALVIDOR;
using DALVIDOR.Assemble.Model;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Tests.AppTest;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>
    /// Scene tests for the DALVIDOR lessons that share one static error list and the static engine,
    /// so each test (and each Steps entry) begins with Open, which resets both before loading its
    /// scene.
    /// </summary>
    public class DalvidorTests
    {
        /// <summary>
        /// Log lines that mention an exception since the last Open; the Steps lambdas and the
        /// helpers all report into this one list, and the tests assert it empty at their end.
        /// </summary>
        static readonly List<string> Errors = new List<string>();

        /// <summary>
        /// The order matters: the engine is reset first, and only then is the log hook set and the
        /// rig registered, so neither is wiped before the scene loads. Five frames then let the new
        /// scene's start-up code run before a test looks at it.
        /// </summary>
        static void Open(string scene)
        {
            EngineLoop.Reset();
            Errors.Clear();
            // Only lines containing "Exception" count; any other log output, even an error message
            // without that word, leaves the list empty.
            EngineLoop.Log = s => { if (s.Contains("Exception")) Errors.Add(s); };
            Host.DalvidorRig.Register();
            SceneManager.LoadScene(scene);
            EngineLoop.RunFrames(5);
        }

        /// <summary>
        /// The true argument includes inactive objects, unlike AppTest.Find. NaGamePage, for one,
        /// is found here while it is still hidden and is only shown by the game button later.
        /// </summary>
        static T Find<T>() where T : Object => Object.FindObjectOfType<T>(true);

        /// <summary>
        /// Walks up the base types with DeclaredOnly, so private fields declared on a base class
        /// are still found; the most derived declaration wins. If no type in the chain has the
        /// field, MissingFieldException names the object's type and the field.
        /// </summary>
        static object Get(object o, string field)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
                if (t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) is FieldInfo f)
                    return f.GetValue(o);
            throw new MissingFieldException(o.GetType().Name, field);
        }

        /// <summary>
        /// Takes a button out of a field by its name and presses it through AppTest.Press, which
        /// waits up to 300 frames for it to be shown and interactable. A field that is not a Button
        /// fails the cast.
        /// </summary>
        static void Click(object o, string button, int frames = 1) => Press((Button)Get(o, button), frames);

        /// <summary>
        /// Gives slow steps twenty seconds of engine time, twice AppTest.Wait's default of ten.
        /// </summary>
        static bool Until(Func<bool> done) => EngineLoop.RunUntil(done, 20);

        // The narration clip n is loaded on "UIinterface".
        static bool Said(int n) => Until(() => GameObject.Find("UIinterface").GetComponent<AudioSource>().clip?.name == "voice" + n);

        /// <summary>
        /// Smoke test: each scene loads, runs sixty frames beyond Open's five, and must log no
        /// exception.
        /// </summary>
        [Theory]
        [InlineData("DiantiStartApp")]
        [InlineData("GDB_StartApp")]
        [InlineData("ZNC_StartApp")]
        [InlineData("SC_UIPage")]
        [InlineData("QYL_UIPanel")]
        [InlineData("LockStartApp")]
        [InlineData("BlockadeStartApp")]
        [InlineData("ClosedSelfStartApp")]
        [InlineData("Stl_AppStart")]
        [InlineData("Sy_StartApp")]
        [InlineData("NaMainPage")]
        [InlineData("ElementModelManager")]
        [InlineData("Drasalor_JiLongCtl")]
        [InlineData("DGH_StartApp")]
        public void LessonOpens(string scene)
        {
            Open(scene);
            EngineLoop.RunFrames(60);
            // Uses Assert.True with the joined list, not Assert.Empty, so a failure prints every
            // logged exception in full.
            Assert.True(Errors.Count == 0, string.Join("\n", Errors));
        }

        // One own step of each lesson: the scene, what the step does, and the step with its checks.
        public static TheoryData<string, string, Action> Steps => new TheoryData<string, string, Action>
        {
            { "DiantiStartApp", "floor 2 runs the car up with the up narration and stops there", () =>
            {
                var page = Find<DiantiMainPage>();
                Click(page, "principleBtn");
                // The second floor button, index 1. Two frames are enough for the floor clip
                // "Level_1-2" to be playing; the stop is checked only later, through Until.
                Press(page.btns[1], 2);
                Assert.True(ElevatorController.Instance.floorAni.IsPlaying("Level_1-2"));
                Assert.True(Said(4));
                Assert.True(Until(() => ElevatorController.Instance.curFloor == 2 && !ElevatorController.Instance.isRunning));
            } },
            { "GDB_StartApp", "pouring fills the cup to 0.65, then the siphon drains it", () =>
            {
                var page = Find<GDB_UIPage>();
                Click(page, "principleBtn");
                Click(page, "zhushuiBtn");
                Assert.True(Said(1));
                var cup = GDB_ModdelController.Instance;
                // The two waits run in order, so the drain check starts only once the cup has been
                // seen full. The drain wait then needs isFullWater cleared and isFlood set on the
                // same frame.
                Assert.True(Until(() => cup.isFullWater));
                Assert.True(Until(() => !cup.isFullWater && cup.isFlood));
            } },
            { "ZNC_StartApp", "holding forward runs the car", () =>
            {
                var page = Find<ZNC_UIPage>();
                // A pointer-down with no pointer-up is a held button. Three frames later the car
                // must be moving with its "Run" clip playing, and the third panel's text must
                // contain the expected word.
                Press(page.upBtn, ExecuteEvents.pointerDownHandler, 3);
                var car = GuideCarController.Instance;
                Assert.True(car.isMove && car.mainModel.GetComponent<Animation>().IsPlaying("Run"));
                Assert.Contains("直行", page.panels[2].mainTxt.text);
                // No frames run after the release, so isMove has to drop during the pointer-up
                // handler itself.
                Press(page.upBtn, ExecuteEvents.pointerUpHandler, 0);
                Assert.False(car.isMove);
            } },
            { "SC_UIPage", "the wind button raises the wind", () =>
            {
                var page = Find<SC_UIPage>();
                Click(page, "principleBtn");
                // Zero frames: both windLevel and the panel's slider have to read 1 straight after
                // the press.
                Click(page, "addWindBtn", 0);
                Assert.Equal(1, SC_Controller.Instance.windLevel);
                Assert.Equal(1f, page.riceInfo.windSlider.value);
            } },
            { "QYL_UIPanel", "the operation ends with the finish popup, whose reset replays it and close ends it", () =>
            {
                var page = Find<QYL_UIPanel>();
                // The plough clip has to start during the principle button's handler, with no
                // frame run after it.
                Click(page, "principleBtn", 0);
                Assert.True(QYL_Controller.Instance.gameAni.IsPlaying("Plough"));
                Assert.True(Until(() => page.landFinishUI.activeSelf));
                Transform popup = page.landFinishUI.transform.GetChild(0);
                // Waiting for the popup to reach full scale means the reset is pressed only after
                // the popup has finished appearing.
                Assert.True(Until(() => popup.localScale == Vector3.one));
                Click(page, "landRestOneBtn");
                Assert.False(page.landFinishUI.activeSelf);
                Assert.True(QYL_Controller.Instance.gameAni.IsPlaying("Plough"));
                Assert.True(Until(() => page.landFinishUI.activeSelf && popup.localScale == Vector3.one));
                Click(page, "landcloseBtn", 10);
                Assert.False(page.landFinishUI.activeSelf || QYL_Controller.Instance.gameAni.isPlaying);
                // Closing leaves the popup scaled to zero, as well as hiding the panel and
                // stopping the clip.
                Assert.Equal(Vector3.zero, popup.localScale);
            } },
            { "LockStartApp", "simple assembly and back, then the demo (its title shown); next plays the first assembly level", () =>
            {
                var panel = Find<LockUIPnael>();
                // Sixty frames let the simple assembly open fully before back is pressed.
                Click(panel, "normalBtn", 60);
                Click(panel, "backBtn");
                Click(panel, "demoBtn");
                // The demo title must be fully opaque at once; the next-level button is only
                // awaited after that.
                Assert.Equal(1f, panel.titleTxt.color.a);
                Assert.True(Until(() => panel.nextLevelBtn.interactable));
                Click(panel, "nextLevelBtn");
                var lockBase = LockManager.Instance.lockbase;
                Assert.Equal(1, lockBase.levelIndex);
                // lockAni is a private field, so it is read through Get.
                Assert.True(((Animation)Get(lockBase, "lockAni")).IsPlaying("Level_1"));
                Assert.Contains("凹凸", panel.lockPanels[1].mainTxt.text);
            } },
            { "BlockadeStartApp", "demo, then next plays the first step", () => LockDemo(Find<Blockade>(), "Step_1") },
            { "ClosedSelfStartApp", "demo, then next plays the first step", () => LockDemo(Find<ClosedSelfLock>(), "Step_1") },
            { "Stl_AppStart", "the burner out, the flywheel coasts to a stop", () =>
            {
                var page = Find<Stl_MainPage>();
                var engine = Stl_ModelController.Instance;
                // Sixty frames let the lesson's opening settle before the experiment page is used.
                EngineLoop.RunFrames(60);
                Click(page, "expBtn");
                Click(page, "stateBtn", 30);
                Assert.False(engine.fire.activeSelf);
                // Thirty frames after the burner goes out, the flywheel clip "ZD" must still run,
                // at a speed strictly between 0.1 and 9.9. It is slowing down but has not yet
                // stopped.
                Assert.InRange(engine.modelAni["ZD"].speed, 0.1f, 9.9f);
                // The state button comes back only once the coasting is over, and by then the
                // model's clip has stopped.
                Assert.True(Until(() => ((Button)Get(page, "stateBtn")).interactable));
                Assert.False(engine.modelAni.isPlaying);
            } },
            { "Sy_StartApp", "holding spins the generator up, releasing lets it stop once", () =>
            {
                var page = Find<Sy_MainPage>();
                var gen = Sy_ModelController.Instance;
                EngineLoop.RunFrames(60);
                Click(page, "experimentBtn");
                var hold = Find<Sy_ExpClickButton>();
                // A held press of sixty frames. While held, the tip shows experiment 2; after the
                // release it must return to experiment 1.
                Press(hold, ExecuteEvents.pointerDownHandler, 60);
                Assert.True(gen.speed > 0 && gen.modelAni.IsPlaying("Run"));
                Assert.Equal("　　实验 2", page.experimentPageTips[0].text);
                Press(hold, ExecuteEvents.pointerUpHandler, 0);
                // Releasing does not stop the generator at once: the wait runs until its state is
                // back to normal, and the narration clip voice0 is then loaded.
                Assert.True(Until(() => gen.aniState == AniState.正常));
                Assert.Equal("　　实验 1", page.experimentPageTips[0].text);
                Assert.True(Said(0));
            } },
            { "NaMainPage", "page 3 brings the chlorine, which let go on the sodium binds; the game runs to its end, whose close opens page 1", () =>
            {
                var page = Find<NaMainPage>();
                var number = (Text)Get(page, "txtNumber");
                // The page counter reads "current/total"; two presses of next go from 1/3 to 3/3.
                Assert.Equal("1/3", number.text);
                Click(page, "nextBtn");
                Click(page, "nextBtn");
                Assert.Equal("3/3", number.text);
                var cl = Find<NaDrag>();
                // The chlorine moves in on page 3; exact float equality waits until its local x
                // lands on 2.
                Assert.True(Until(() => cl.transform.localPosition.x == 2));
                // The first drag lets the chlorine go off the target, which must not bind; only
                // the drag onto targetPos sets isHecheng.
                MouseDrag(cl.transform.position, new Vector3(3, 1, 5));
                Assert.False(NaModelManager.Instance.isHecheng);
                MouseDrag(cl.transform.position, cl.targetPos.position);
                Assert.True(NaModelManager.Instance.isHecheng);
                var game = Find<NaGamePage>();
                Click(page, "gameBtn");
                Assert.True(game.gameObject.activeSelf);
                // The game button swaps pages: the game page shows and the main page hides.
                Assert.False(page.gameObject.activeSelf);
                Press(game.startBtn);
                Assert.True(Until(() => game.gameOverPanel.activeSelf));
                Press(game.closeBtn);
                // Closing the finished game swaps back and resets the counter to page 1. The first
                // tag then shows, after some frames, so it is awaited.
                Assert.True(page.gameObject.activeSelf && !game.gameObject.activeSelf);
                Assert.Equal("1/3", number.text);
                Assert.True(Until(() => TagManager.Instance.tags[0].activeSelf));
            } },
            { "NaMainPage", "the bond hides the sodium's nucleus; back on page 2 it shows and turns again", () =>
            {
                var page = Find<NaMainPage>();
                var na = (Element)Get(NaModelManager.Instance, "mainElement");
                Click(page, "nextBtn");
                Click(page, "nextBtn");
                var cl = Find<NaDrag>();
                Assert.True(Until(() => cl.transform.localPosition.x == 2));
                MouseDrag(cl.transform.position, cl.targetPos.position);
                // After the bond, the sodium's erp object goes hidden.
                Assert.True(Until(() => !na.erp.activeSelf));
                Click(page, "preBtn");
                // One press of previous, back to page 2, shows it again with the "Rate" clip
                // playing.
                Assert.True(na.erp.activeSelf && na.atomAin.IsPlaying("Rate"));
            } },
            { "ElementModelManager", "the main atom comes in with its label; the oxygen atoms dragged onto their slots, then the beaker and the lamp", () =>
            {
                var page = Find<SO2GamePage>();
                var m = ElementModelManager.Instance;
                Transform main = ((Element)Get(m, "mainElement")).transform;
                // The main atom is awaited at its landing pose: local position (0, 0.2, 0) and a
                // uniform scale of 9.
                Assert.True(Until(() => main.localPosition == new Vector3(0, 0.2f, 0) && main.localScale == Vector3.one * 9));
                Assert.True(TagManager.Instance.tags[0].activeSelf);
                var game = (Button)Get(page, "gameBtn");
                // The game button stays off until both slots are occupied.
                Assert.False(game.interactable);
                // Ninety frames after start let the oxygen atoms come out before they are dragged.
                Press(page.startBtn, 90);
                var slots = (TargetGrid[])Get(m, "soTargetPos");
                var atoms = (Element[])Get(m, "oElements");
                for (int i = 0; i < 2; i++)
                    MouseDrag(atoms[i].transform.position, slots[i].transform.position);
                Assert.True(Until(() => slots.All(s => s.isOccupy)));
                // An installed atom is parented to its slot's transform.
                Assert.Same(slots[1].transform, atoms[1].transform.parent);
                Press(game);
                // The game button hides the whole element group; the beaker and lamp presses then
                // lead to the game-over panel.
                Assert.False(((GameObject)Get(m, "allElement")).activeSelf);
                Press(page.beakerBtn);
                Press(page.lampBtn);
                Assert.True(Until(() => page.gameOverPanel.activeSelf));
                Press(page.closeBtn);
                Assert.True(((GameObject)Get(m, "allElement")).activeSelf);
                // Closing restores the group, turns the game button off again and clears
                // isHecheng.
                Assert.False(game.interactable || m.isHecheng);
            } },
            { "ElementModelManager", "an oxygen atom let go on the slot that the first is still moving into takes the other slot", () =>
            {
                var page = Find<SO2GamePage>();
                var m = ElementModelManager.Instance;
                Press(page.startBtn, 90);
                var slots = (TargetGrid[])Get(m, "soTargetPos");
                var atoms = (Element[])Get(m, "oElements");
                MouseDrag(atoms[0].transform.position, slots[0].transform.position);
                // Both atoms are let go on slot 0 while the first is still moving in; the second
                // must end up parented to slot 1, with both slots occupied.
                MouseDrag(atoms[1].transform.position, slots[0].transform.position);
                Assert.True(Until(() => ((Button)Get(page, "gameBtn")).interactable));
                Assert.Same(slots[1].transform, atoms[1].transform.parent);
                Assert.True(slots.All(s => s.isOccupy));
            } },
            { "Drasalor_JiLongCtl", "the text page's first step counts up to the dinosaur's length", () =>
            {
                var rex = Find<drasalor_baolong>();
                // During the text step the right arrow stays off until the length counter reaches
                // its final text.
                Press(rex.FirstUI.transform.Find("textControlClickBtn"));
                Assert.False(rex.rightArrowBtn.interactable);
                Assert.True(Until(() => rex.lengthObj.GetComponentInChildren<TextMesh>(true).text == "10.0米"));
                // Going back from the details page brings the first page back with the arrow on.
                Press(rex.detailsUI.transform.Find("backFormTextControlBtn"));
                Assert.True(rex.rightArrowBtn.interactable && rex.FirstUI.activeSelf);
            } },
            { "Drasalor_JiLongCtl", "changing clothes goes through the skin's textures", () =>
            {
                var rex = Find<drasalor_baolong>();
                Transform change = rex.transform.Find("changeClothesBtn");
                // Each press moves the material's main texture on. After one press it is element
                // 1; after three presses it is element 0 again.
                Press(change);
                Assert.Same(rex.ts[1], rex.clothesMaterial.mainTexture);
                Press(change);
                Press(change);
                Assert.Same(rex.ts[0], rex.clothesMaterial.mainTexture);
            } },
            { "DGH_StartApp", "filling brings the pot to full, pouring tilts it until it is empty", () =>
            {
                var page = Find<DGH_UIPage>();
                var pot = Find<PouringPot>();
                // The pot's first internal part carries the liquid volume whose level is checked.
                var water = pot.Internals[0].GetComponent<LiquidVolumeFX.LiquidVolume>();
                Click(page, "principleBtn");
                Click(page, "zhushuiBtn");
                Assert.True(Until(() => pot.curState == PotState.FullWater));
                // At full, the level equals the pot's MAX_LEVEL exactly.
                Assert.Equal(pot.MAX_LEVEL, water.level);
                var pour = (Button)Get(page, "pourBtn");
                // Pouring is possible only once the pour button is on and the level has fallen to
                // 0.8 or below.
                Assert.True(Until(() => pour.interactable && water.level <= 0.8f));
                Click(page, "pourBtn", 60);
                // Sixty frames into the pour, the pot is tilted (positive angle) and the level is
                // under 0.8.
                Assert.True(pot.isPouring && pot.curAngle > 0 && water.level < 0.8f);
                Assert.True(Until(() => pot.curState == PotState.NoWater));
                Assert.Equal(0f, water.level);
                // Once empty, the level is exactly 0 and pouring has stopped.
                Assert.False(pot.isPouring);
            } },
            { "DGH_StartApp", "next on the structure page counts the pages; two fingers pinching apart there scale the pot up", () =>
            {
                var page = Find<DGH_UIPage>();
                Click(page, "structureBtn");
                Click(page, "nextBtn");
                // The counter's total is the number of main strings in the structure entry of
                // pageInfosDic.
                Assert.Equal("2/" + DGH_InfoData.pageInfosDic["结构"].mainStr.Length, page.panels[1].numberTxt.text);
                foreach (var (x, phase) in new[] { (50f, TouchPhase.Began), (75f, TouchPhase.Moved) })
                {
                    // A pinch: the fingers start 100 pixels apart (500 ± 50) and move to 150 apart
                    // (500 ± 75). The 150/100 ratio gives the expected scale of 1.5.
                    Input.SetTouches(new Touch { position = new Vector2(500 - x, 500), phase = phase }, new Touch { fingerId = 1, position = new Vector2(500 + x, 500), phase = phase });
                    EngineLoop.RunFrames(1);
                }
                // An empty call clears the touches so later frames see no fingers.
                Input.SetTouches();
                // Compared to three decimal places, the scale is 1.5 only from a starting scale of
                // 1.
                Assert.Equal(1.5f, Find<PouringPot>().transform.localScale.x, 3);
            } },
        };

        [Theory]
        [MemberData(nameof(Steps))]
        public void LessonStep(string scene, string step, Action check)
        {
            Open(scene);
            // Each entry's lambda runs against the scene just opened; the step's label heads the
            // failure message.
            check();
            Assert.True(Errors.Count == 0, step + "\n" + string.Join("\n", Errors));
        }

        // Dinosaur tours (JiLong and the ConstructShow tours, all built by DalvidorRig.Dinosaur): in walk mode the third tap
        // on the dinosaur's body attacks.
        [Theory]
        [InlineData("Drasalor_JiLongCtl")]
        [InlineData("drasalor_DingZhuangConstructShow")]
        public void DinosaurBodyTapsAttack(string scene)
        {
            Open(scene);
            var run = Find<BaolongRunController>();
            // Enters walk mode, and 250 frames let it take effect before the taps.
            Press(run.GetComponent<drasalor_baolong>().FirstUI.transform.Find("modelControlClickBtn"), 250);
            for (int i = 0; i < 3; i++)
            {
                // Each tap is a press and a release at the dinosaur's position, done three times;
                // after the third the animator's "Attack" bool must be set.
                AppLesson.Mouse(run.transform.position, true);
                AppLesson.Mouse(run.transform.position, false);
            }
            Assert.True(run.ani.GetBool("Attack"));
            Assert.Empty(Errors);
        }

        // JiLong: a tap on the ground does nothing before walk mode; in walk mode the dinosaur sets
        // out for the tapped point.
        [Fact]
        public void GroundTapInWalkModeSetsOut()
        {
            Open("Drasalor_JiLongCtl");
            var run = Find<BaolongRunController>();
            // The same 250 frames run before the first ground tap, so the two passes differ only
            // by walk mode.
            EngineLoop.RunFrames(250);
            foreach (bool walk in new[] { false, true })
            {
                if (walk)
                    Press(run.GetComponent<drasalor_baolong>().FirstUI.transform.Find("modelControlClickBtn"), 250);
                AppLesson.Mouse(run.ground.transform.position, true);
                AppLesson.Mouse(run.ground.transform.position, false);
                // Before walk mode the "Move" integer stays at 0 or below; in walk mode a ground
                // tap makes it positive.
                Assert.Equal(walk, run.ani.GetInteger("Move") > 0);
            }
            Assert.Empty(Errors);
        }

        /// <summary>
        /// Shared by the two lock demos: demo, a wait for next to become available, then next. The
        /// model must implement IAnim (a failed cast otherwise), name the given clip and be playing
        /// it.
        /// </summary>
        static void LockDemo(Component model, string clip)
        {
            var panel = Find<LockPanelBase>();
            Click(panel, "demoBtn");
            Assert.True(Until(() => panel.nextLevelBtn.interactable));
            Click(panel, "nextLevelBtn");
            Assert.Equal(clip, ((IAnim)model).AniName);
            Assert.True(((IAnim)model).PlayAni.IsPlaying(clip));
        }

        // Drags a tray item to a screen point and lets go.
        static void TrayDrag(Component item, Vector3 to)
        {
            // The mouse position is set before the drag events, so the drop handlers read this
            // screen point. The drag runs three frames, and the drop twenty frames to settle.
            Input.mousePosition = to;
            Press(item, ExecuteEvents.dragHandler, 3);
            Press(item, ExecuteEvents.endDragHandler, 20);
        }

        // Drags each part from its tray item onto its slot and lets go.
        static void Assemble(AssembleModel[] parts, ModelItemUI[] tray)
        {
            // Each part's tray item is matched by modelName, and First throws if none matches. The
            // drop point is the part's target in screen space.
            foreach (AssembleModel part in parts)
                TrayDrag(tray.First(t => t.modelName == part.modelName), Camera.main.WorldToScreenPoint(part.targetModel.transform.position));
        }

        // Winnowing fan: the parts assembled from the tray pop up the finish panel; its reset takes
        // the parts out again, and after a second assembly its close goes back to the first page.
        [Fact]
        public void FanAssemblyFinishResetsAndCloses()
        {
            Open("SC_UIPage");
            var page = Find<SC_UIPage>();
            var fan = SC_Controller.Instance;
            Click(page, "makeBtn");
            // Ten frames let the tray fill before parts are dragged.
            Click(page, "selfMakeBtn", 10);
            Assemble(fan.models, page.assUI.items);
            Assert.True(Until(() => page.finishUI.activeSelf));
            Transform popup = page.finishUI.transform.GetChild(0);
            Assert.True(Until(() => popup.localScale == Vector3.one));
            Click(page, "restOneBtn", 10);
            // Reset hides the finish panel, takes the parts out so AllCompleted is false again,
            // and shrinks the popup back to zero.
            Assert.False(page.finishUI.activeSelf || fan.AllCompleted());
            Assert.Equal(Vector3.zero, popup.localScale);
            Assemble(fan.models, page.assUI.items);
            Assert.True(Until(() => page.finishUI.activeSelf));
            Click(page, "closeBtn", 10);
            Assert.False(page.finishUI.activeSelf || fan.AllCompleted());
            // Close also returns to the first panel.
            Assert.True(page.panels[0].thisPanel.activeSelf);
            Assert.Empty(Errors);
        }

        // Luban lock, simple assembly: all pieces but the first hide; each piece the tray hands out
        // and that is let go on its slot shows the next piece of the lock; when all 18 stand, the
        // last piece flashes, a click on it takes the lock apart and the replay button starts over; a
        // drag turns the lock (unlocked as each piece is let go).
        [Fact]
        public void LubanLockAssemblesAndReplays()
        {
            Open("LockStartApp");
            var panel = Find<LockUIPnael>();
            var manager = LockManager.Instance;
            var items = manager.lockbase.items;
            Click(panel, "normalBtn");
            // The first piece is awaited on the third of the lock base's materials; every later
            // piece starts hidden.
            Assert.True(Until(() => items[0].GetComponent<MeshRenderer>().sharedMaterial == ((Material[])Get(manager.lockbase, "mats"))[2]));
            Assert.DoesNotContain(items.Skip(1), i => i.gameObject.activeSelf);
            LockUIModelItem tray = panel.modelPanel.items[0];
            // The tray is ready only once its drag-start callback is set, so the drags wait for
            // that.
            Assert.True(Until(() => tray.onStartDarg != null));
            var pieces = (LockModelCompont[])Get(manager, "assModels");
            for (int n = 1; n <= pieces.Length; n++)
            {
                // The piece dragged is whichever one the tray currently hands out, found by the
                // tray's current name.
                LockModelCompont piece = pieces.First(p => p.modelName == tray.modelNames[tray.nameIndex]);
                TrayDrag(tray, Camera.main.WorldToScreenPoint(piece.targetModel.transform.position));
                Assert.True(Until(() => items[n].gameObject.activeSelf));
                // The counter shows the pieces left. With 17 pieces, for example, n = 1 expects "
                // x 16" down to " x 2", and the last drop expects " x 1" rather than " x 0".
                Assert.Equal(n < pieces.Length ? " x " + (pieces.Length - n) : " x 1", tray.comNumber.text);
            }
            Assert.False(panel.onceBtn.gameObject.activeSelf);
            // The last item is the flashing piece; pressing it is what brings up the replay
            // button.
            Press(items[items.Length - 1]);
            Assert.True(Until(() => panel.onceBtn.gameObject.activeSelf));
            Click(panel, "onceBtn");
            Assert.Equal(0, manager.modeIndex);
            // Replay returns to mode 0 with the full count back on the tray, and the second item
            // hides again.
            Assert.Equal(" x 17", tray.comNumber.text);
            Assert.True(Until(() => !items[1].gameObject.activeSelf));
            Quaternion was = manager.lockbase.transform.rotation;
            float turn = TopLessonsTests.DragAcross();
            // The lock's rotation must change by exactly the angle the drag reports, to two
            // decimal places.
            Assert.Equal(turn, Quaternion.Angle(was, manager.lockbase.transform.rotation), 2);
            Assert.Empty(Errors);
        }

        // Lock assemblies: the finish panel (again/close), hidden at open, comes up when the parts,
        // dragged from the tray onto their slots in order, stand and the flashing piece is clicked;
        // its again button takes the lock apart for the assembly to start over.
        [Theory]
        [InlineData("BlockadeStartApp", 1)]
        [InlineData("ClosedSelfStartApp", 2)]
        public void LockAssemblyFinishes(string scene, int flashing)
        {
            // The flashing argument counts from the end of the items: 1 is the last piece for
            // Blockade, 2 the second to last for ClosedSelfLock.
            Open(scene);
            var panel = Find<LockPanelBase>();
            var ctl = AssembleController.Instance;
            Assert.False(panel.finishUI.gameObject.activeSelf);
            Click(panel, "normalBtn", 40);
            // Only one of the two lock types is in the scene; FindObjectOfType returns null for
            // the other, so ?? picks whichever is present.
            var model = (Component)Find<Blockade>() ?? Find<ClosedSelfLock>();
            var slots = (Transform[])Get(model, "targetModels");
            for (int i = 0; i < slots.Length; i++)
            {
                string name = ctl.assembleModels[i].name;
                // Tray items appear in assembly order, so each is awaited before its drag onto the
                // slot of the same index.
                Assert.True(Until(() => panel.assUIPanel.uiItems.Any(t => t.modelName == name && t.gameObject.activeInHierarchy)));
                TrayDrag(panel.assUIPanel.uiItems.First(t => t.modelName == name), Camera.main.WorldToScreenPoint(slots[i].position));
            }
            // All parts standing is not enough: the finish panel waits for the flashing piece to
            // be pressed.
            Assert.False(panel.finishUI.gameObject.activeSelf);
            var pieces = (Component[])Get(model, "items");
            Press(pieces[pieces.Length - flashing], 10);
            Assert.True(Until(() => panel.finishUI.gameObject.activeSelf));
            Press(panel.finishUI.onceBtn);
            Assert.False(panel.finishUI.gameObject.activeSelf);
            // Again hides the first piece and shows its slot, so the assembly is back at its
            // start.
            Assert.True(Until(() => !pieces[0].gameObject.activeSelf && slots[0].gameObject.activeSelf));
            Assert.Empty(Errors);
        }

        // Shared rules. A part let go off its slot is not installed and goes back to the tray, in
        // the guide chariot and in the cage lock's assembly (where the same part let go on its
        // slot is installed, and the undo button takes it out again).
        [Fact]
        public void WrongDragLeavesPartOut()
        {
            Open("ZNC_StartApp");
            var page = Find<ZNC_UIPage>();
            var car = GuideCarController.Instance;
            Click(page, "makeBtn");
            Click(page, "selfMakeBtn", 10);
            var part = car.models[0];
            // A drop at the screen corner, far off any slot, must leave the part uninstalled,
            // hidden and the car incomplete.
            TrayDrag(page.assUI.items.First(t => t.modelName == part.modelName), Vector3.zero);
            Assert.False(part.isinstall || part.gameObject.activeSelf || car.AllCompleted());

            // Open resets the engine and the error list, so this second scene starts fresh.
            Open("BlockadeStartApp");
            var ctl = AssembleController.Instance;
            var panel = Find<UIBlockadePanel>();
            Click(panel, "normalBtn", 40);
            var slot = Find<Blockade>().targetModels[0];
            // The same tray item is let go first off the slot and then on it; installation and the
            // completed count follow only the second drop.
            foreach (Vector3 at in new[] { Vector3.zero, Camera.main.WorldToScreenPoint(slot.position) })
            {
                TrayDrag(panel.assUIPanel.uiItems[0], at);
                Assert.Equal(at != Vector3.zero, ctl.assembleModels[0].isinstall);
                Assert.Equal(at != Vector3.zero, ctl.assCompletedModels.Count == 1);
            }
            // The mouse is put back at the corner before the undo press.
            Input.mousePosition = Vector3.zero;
            Press(panel.assUIPanel.transform.Find("StepRevokeBtn"));
            // Undo uninstalls the part and empties the completed list.
            Assert.False(ctl.assembleModels[0].isinstall || ctl.assCompletedModels.Count > 0);
            Assert.Empty(Errors);
        }

        // A step past the last one wraps to the first: the guide chariot's structure pages and the
        // generator's principle steps.
        [Fact]
        public void StepPastTheLastWraps()
        {
            Open("ZNC_StartApp");
            var page = Find<ZNC_UIPage>();
            Click(page, "structureBtn");
            for (int i = 0; i < 8; i++)
                Click(page, "nextBtn");
            // Eight presses of next from page 1 pass page 8 and wrap, so the counter reads 1/8
            // again.
            Assert.Equal("1/8", page.panels[1].numberTxt.text);

            Open("Sy_StartApp");
            var sy = Find<Sy_MainPage>();
            Click(sy, "principleBtn");
            for (int i = 0; i < 3; i++)
                Click(sy, "ylBtn");
            // Three presses of the principle step button come round to step 1, shown both in the
            // tip and in curYLIndex.
            Assert.Equal("　　原理 1", sy.principlePageTips[0].text);
            Assert.Equal(1, sy.curYLIndex);
        }
    }
}
