// Tests of the DRASALOR.EVVETO lessons: each opens its scene through DrasalorRig (the no-AR start opens
// the main panel and shows the lesson), then drives one of the lesson's own steps through the buttons of
// the main panel (section button, then the right arrow: the lesson's ClickBtnRight(section, 1)), pressed
// by pointer clicks, or through the lesson's own button, drag or the slider of the panel the rig built,
// and checks the clip played, the marker shown, the reading or the state.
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
        // that step's clip; each "field:value" of pages (a model shown, an array's first, a label's text, a mesh "dark": its
        // renderer off) is met at the end of a page's clip: pages are split by spaces and a page's checks by commas, the first
        // page is this one, each next one comes after a press of the right arrow.
        [Theory]
        [InlineData("ArchimedesController", "Concept", "_archi3")]
        [InlineData("BoilingController", "Concept", "_boiling3")]
        [InlineData("BuotancyController", "Concept", "_buoy3")]
        [InlineData("CognitiveCurrentController", "Concept", "_Cogn0-30")]
        [InlineData("CurrentLawController", "Concept", "Current185-192", "dengpaoAll:on,BulbaMesh:on,BulbbMesh:dark _light:on")]
        [InlineData("DianCiTieController", "Concept", "Take130-150", "ciGanXian:on bt1:22枚")]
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
        [InlineData("ParallelController", "Concept", "Para180-190", "allBulb:on,bulbBchilidMesh:dark")]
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
        public void LessonStepPlaysClip(string scene, string section, string clip, string pages = "")
        {
            Component lesson = AppLesson.Open(scene, 5);
            Assert.True(Assert.Single(Object.FindObjectsOfType<CharacterBase>(true)).gameObject.activeSelf);
            Click(section + "Btn");
            Click("SwitchRBtn");
            Assert.True(AppLesson.Playing(clip), scene + " does not play " + clip);
            string[] want = pages.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < want.Length; i++)
            {
                if (i > 0)
                    Click("SwitchRBtn");
                foreach (string[] w in want[i].Split(',').Select(p => p.Split(':')))
                {
                    object v = lesson.GetType().GetField(w[0]).GetValue(lesson);
                    var c = (Component)(v is System.Array a ? a.GetValue(0) : v);
                    Assert.True(EngineLoop.RunUntil(() => c is Text t ? t.text == w[1] : w[1] == "dark" ? !c.GetComponent<MeshRenderer>().enabled
                        : c.gameObject.activeInHierarchy, 10), scene + ": " + string.Join(":", w));
                }
            }
            Assert.Empty(AppLesson.Errors);
        }

        // Anim-event receivers, on the lesson's model (the object of its field "anim", or its app model)
        // with clip events naming their methods, as the rig places them: the step (main panel buttons,
        // then the lesson's own) plays the clip, whose events act on the receiver's objects. Each
        // "field:value" of the receiver is met after the last press only: on/off (a live object, shown
        // or not), a label's text, a slider's value, the clip an Animation plays.
        [Theory]
        [InlineData("CurrentLawController", "anim", "ConceptBtn SwitchRBtn SwitchRBtn", "a:off")]
        [InlineData("ResController", "anim", "ConceptBtn IntroduceBtn", "da:on xiao:on fli:off slider:20")]
        [InlineData("VoltammterController", "anim", "ConceptBtn SwitchRBtn", "I:I=0.3A U:U=3V Ibg:on")]
        [InlineData("LeBalanceController", "app_anima", "AppBtn btn_ChoosePoint btn_PointA", "animationl:LeverBalance slider:on")]
        public void AnimEventReceiverActs(string scene, string model, string steps, string expect)
        {
            Component lesson = AppLesson.Open(scene, 5);
            System.Type type = lesson.GetType();
            GameObject go = ((Component)type.GetField(model).GetValue(lesson)).gameObject;
            MonoBehaviour r = go.GetComponents<MonoBehaviour>().Single(m => m.GetType().Namespace == "DRASALOR.EVVETO");
            string[][] want = expect.Split(' ').Select(e => e.Split(new[] { ':' }, 2)).ToArray();
            bool Met(string[] w)
            {
                switch (r.GetType().GetField(w[0]).GetValue(r))
                {
                    case Animation a: return a.IsPlaying(w[1]);
                    case Text t: return t.text == w[1];
                    case Slider s when w[1] != "on": return s.value == float.Parse(w[1]);
                    case Component c: return c && c.gameObject.activeInHierarchy == (w[1] == "on");
                }
                return false;
            }
            string[] presses = steps.Split(' ');
            for (int i = 0; i < presses.Length; i++)
            {
                Button b = type.GetField(presses[i])?.GetValue(lesson) as Button ?? AppLesson.Btn(presses[i]);
                EngineLoop.RunUntil(() => b.gameObject.activeInHierarchy && b.IsInteractable(), 10);
                if (i == presses.Length - 1)
                    Assert.False(want.All(Met), scene + ": " + expect + " before the step");
                AppLesson.Click(b, 40);
            }
            Assert.True(EngineLoop.RunUntil(() => want.All(Met), 10), scene + " " + r.GetType().Name + ": " + expect);
            Assert.Empty(AppLesson.Errors);
        }

        // A clip-end step: the lessons play their clips on "anim", the model whose Animation their end
        // callbacks are registered on; LeBalance's app clip, ended, shows the choose-point button. Then
        // each pivot (A, B), with one weight and with two (the add button), plays its lever clip, which
        // the slider scrubs over its length: the slider in that case's window (A 5-6.2 s, A with two
        // 3-3.2, B 7.5-7.7, B with two 3.9-4.2) shows its explanation, and the fourth the conclusion and
        // its hint. Each pivot and weight button shows only once its menu button has opened its menu.
        [Fact]
        public void ClipEndShowsTheNextControl()
        {
            AppLesson.Open("LeBalanceController", 5);
            LeBalanceController lesson = Lesson<LeBalanceController>();
            Click("AppBtn");
            Assert.False(lesson.btn_ChoosePoint.gameObject.activeInHierarchy);
            Assert.True(EngineLoop.RunUntil(() => lesson.btn_ChoosePoint.gameObject.activeInHierarchy, 10));
            (Button[] presses, float at, Text[] texts)[] windows =
            {
                (new[] { lesson.btn_ChoosePoint, lesson.btn_PointA }, 5.5f, lesson.text01),
                (new[] { lesson.btn_chooseAdd, lesson.btn_add }, 3.1f, lesson.text02),
                (new[] { lesson.btn_ChoosePoint, lesson.btn_PointB }, 7.6f, lesson.text03),
                (new[] { lesson.btn_chooseAdd, lesson.btn_add }, 4f, lesson.text04),
            };
            foreach (var (presses, at, texts) in windows)
            {
                Assert.False(lesson.jielun.gameObject.activeSelf || lesson.tishi.gameObject.activeSelf);
                Assert.False(presses[1].gameObject.activeInHierarchy);
                AppLesson.Click(presses[0], 2);
                AppLesson.Click(presses[1], 60);
                Assert.False(texts.Single().gameObject.activeSelf);
                lesson.slider.value = at;
                EngineLoop.RunFrames(2);
                Assert.True(texts.Single().gameObject.activeSelf, at + " s");
            }
            Assert.True(lesson.jielun.gameObject.activeSelf && lesson.tishi.gameObject.activeSelf);
            Assert.Empty(AppLesson.Errors);
        }

        // Ohm readings: in the app step a press of the close button before the circuit is built is refused
        // (it sits in the switch menu, hidden: no clip, no rheostat button); each part, dragged onto its
        // holder, snaps in; the circuit built, the switch button, the close button and the rheostat button
        // are pressed in turn; the operate panel's rheostat slider (0..100, its value a percentage), moved to
        // 40, shows its percentage and, let go, records a reading: Voltammter's 40-50 band (0.17 A, 1.7 V),
        // MeasureTheResistance's U = 0.25 s + 0.5 and I = 0.023 s + 0.15 (10.50 V, 1.07 A). Voltammter's own rheostat
        // slider, moved, scrubs its clip _voltmmNew.
        [Theory]
        [InlineData("VoltammterController", "btn_bihe", "_voltmmbihe", "0.17", "1.7", "_voltmmNew")]
        [InlineData("MeasureTheResistanceController", "btn_kai", "_measOpen", "1.07", "10.50")]
        public void RheostatGivesItsReading(string scene, string close, string clip, string current, string volt, string scrub = null)
        {
            Component lesson = AppLesson.Open(scene, 5);
            Click("AppBtn");
            Button Field(string name) => (Button)lesson.GetType().GetField(name).GetValue(lesson);
            AppLesson.Pointer(Field(close), UnityEngine.EventSystems.ExecuteEvents.pointerClickHandler);
            EngineLoop.RunFrames(2);
            Assert.False(AppLesson.Playing(clip) || Field("btn_slider").gameObject.activeInHierarchy, close + " before the circuit is built");
            Transform replace = lesson.transform.Find("replace");
            foreach (DRASALOR.App.PhysicsDragItemByTrigger part in lesson.GetComponentsInChildren<DRASALOR.App.PhysicsDragItemByTrigger>())
            {
                AppTest.MouseDrag(part.transform.position, replace.Find(part.name).position, 15);
            }
            foreach (string button in new[] { "btn_kaiguan", close, "btn_slider" })
                AppLesson.Click(Field(button), 2);
            if (scrub != null)
            {
                ((Slider)lesson.GetType().GetField("slider").GetValue(lesson)).value = 0.5f;
                Assert.True(AppLesson.Playing(scrub), scrub);
            }
            UIBase panel = UIMgr.Instance.GetPanel("OperatePanel");
            Slider rheostat = (Slider)panel.GetType().GetField("slider").GetValue(panel);
            rheostat.value = 40;
            Assert.Equal("40%", ((Text)panel.GetType().GetField("sliderText").GetValue(panel)).text);
            AppLesson.Pointer(rheostat, UnityEngine.EventSystems.ExecuteEvents.pointerUpHandler);
            EngineLoop.RunFrames(2);
            Assert.Equal(current, ((Text)panel.GetType().GetField("I1").GetValue(panel)).text);
            Assert.Equal(volt, ((Text)panel.GetType().GetField("U1").GetValue(panel)).text);
            Assert.Empty(AppLesson.Errors);
        }

        // App controls that the code shows in its App step only, and what its Introduce hides until then: none is shown (so
        // none can be pressed) when the lesson opens or in its concept; the App step shows the one named (its clip's end), or,
        // with the lesson's buttons pressed in turn (a number: seconds let run), each one named in turn: Resistance's wires A
        // and B, each closed (once its opening's end has replayed its first clip), show the first conclusion; Time's stopwatch
        // stopped in its window (2.5-3 s) shows mytip3, stopped at once the "too early" tip, and after 4.5 s the "too late" one,
        // and a run started, left for the Concept and back, starts afresh; MeasuringAverageSpeed's, after a step back to the
        // last concept page (which shows another stopwatch) and on to the App again, stopped in A's window (8.1-8.5 s) shows mytip3;
        // Parallel's bulbs (_light, an array: its first) stay dark while its Introduce builds the circuit and are lit by the
        // build's end, once the main panel's Introduce button is pressed from the App.
        [Theory]
        [InlineData("GravityController", "btn_choose")]
        [InlineData("ElasticController", "btn_fama")]
        [InlineData("FloatingController", "btn_button1")]
        [InlineData("ThreeElementController", "btn_chose")]
        [InlineData("ResistanceController", "btn_choosePoint btn_chooseSwitch", "2 btn_choosePoint btn_pointA btn_chooseSwitch btn_kaiqi 5 btn_chooseSwitch btn_bihe"
            + " btn_choosePoint btn_pointB btn_chooseSwitch btn_kaiqi zongjie1")]
        [InlineData("ResController", "btn_chosse btn_kaiguan")]
        [InlineData("UniformController", "btn_chosseSpeed")]
        [InlineData("TimeController", "btn_biao btn_chossePos", "btn_biao 2.7 btn_biao mytip3 btn_biao btn_biao btn_biao myTip1 btn_biao btn_biao 4.5 btn_biao myTip2"
            + " btn_biao btn_biao ConceptBtn AppBtn btn_biao 2.7 btn_biao mytip3")]
        [InlineData("MeasuringAverageSpeedController", "btn_biao btn_chossePos", "SwitchLBtn SwitchRBtn btn_biao 8.2 btn_biao mytip3")]
        [InlineData("BoilingController", "btn_dianhuo btn_biao")]
        [InlineData("MeltingController", "btn_choose")]
        [InlineData("SublimationController", "btn_choose")]
        [InlineData("NewtonFirstLawController", "btn_chosobj")]
        [InlineData("OnTheCondController", "chosPos ok addLeft addright")]
        [InlineData("TwoForceBalanceController", "chosPos ok addLeft addright")]
        [InlineData("ParallelController", "choosePoint chooseSithch jielun _light Biaoge Tilt", "IntroduceBtn 10 _light")]
        [InlineData("BuotancyController", "btn_chosse")]
        [InlineData("FlotageController", "btn_chosse")]
        [InlineData("ArchimedesController", "btn_first btn_last hand")]
        [InlineData("DrainLiquidController", "btn_first btn_last jielun")]
        [InlineData("DianCiTieController", "button1 button2")]
        [InlineData("LengthController", "btn_Rota")]
        [InlineData("UnderstandingSlidingRheostatController", "slider")]
        [InlineData("LeBalanceController", "jielun xuanzhong1 xuanzhong2 tip appobj", "appobj")]
        public void AppControlsWaitForTheApp(string scene, string controls, string app = null)
        {
            Component lesson = AppLesson.Open(scene, 5);
            Component Of(string n) => lesson.GetType().GetField(n)?.GetValue(lesson) is object v ? (Component)(v is System.Array a ? a.GetValue(0) : v) : null;
            Component[] all = controls.Split(' ').Select(Of).ToArray();
            Assert.DoesNotContain(all, c => c.gameObject.activeInHierarchy);
            Click("ConceptBtn");
            Assert.DoesNotContain(all, c => c.gameObject.activeInHierarchy);
            if (app != null)
            {
                Click("AppBtn");
                foreach (string step in app.Split(' '))
                {
                    object o = Of(step) ?? (step.EndsWith("Btn") ? AppLesson.Btn(step) : null);
                    if (o is Button b)
                        AppLesson.Click(b, 2);
                    else if (o == null)
                        EngineLoop.RunFrames((int)(float.Parse(step, System.Globalization.CultureInfo.InvariantCulture) * 30));
                    else
                        Assert.True(EngineLoop.RunUntil(() => ((Component)o).gameObject.activeInHierarchy, 5), step);
                }
            }
            Assert.Empty(AppLesson.Errors);
        }

        // Sublimation's App: hot water, cold, then hot again (each from the choice button, once the last clip's end has shown it)
        // plays the clip of heating after both, _sublimation8.
        [Fact]
        public void SublimationHotAgainPlaysItsClip()
        {
            SublimationController lesson = (SublimationController)AppLesson.Open("SublimationController", 5);
            Click("AppBtn");
            foreach (Button water in new[] { lesson.reshui, lesson.lengshui, lesson.reshui })
            {
                AppLesson.Click(lesson.btn_choose, 2);
                AppLesson.Click(water, 2);
            }
            Assert.True(AppLesson.Playing("_sublimation8"));
            Assert.Empty(AppLesson.Errors);
        }

        // TwoForceBalance's App: with both weights placed (50 each, each from its menu) the release button shows; pressed,
        // it goes until the next round's weights are placed.
        [Fact]
        public void TwoForceReleaseGoesOncePressed()
        {
            TwoForceBalanceController lesson = (TwoForceBalanceController)AppLesson.Open("TwoForceBalanceController", 5);
            Click("AppBtn");
            foreach (Button b in new[] { lesson.addLeft, lesson.left50, lesson.addright, lesson.right50, lesson.ok })
                AppLesson.Click(b, 2);
            Assert.False(lesson.ok.gameObject.activeInHierarchy);
            Assert.Empty(AppLesson.Errors);
        }

        // DianCiTie's App: button3 shows the slider (0..100, the clip's length), which the user drags to 35, scrubbing the
        // lesson's own clip (diancitieapp on its app) to 35 s, and lets go: the operate panel plays Take60-0 on the lesson's
        // model, whose end shows the pin counts of the 30-40 band. Opened again and let go at 95, it shows the 90-100
        // band's 10 and 6 pins, fewer than the 80-90 band's.
        [Fact]
        public void DianCiTieSliderShowsPinCounts()
        {
            AppLesson.Open("DianCiTieController", 5);
            DianCiTieController lesson = Lesson<DianCiTieController>();
            Click("AppBtn");
            AppLesson.Click(lesson.button3, 2);
            Slider slider = lesson.slider.GetComponent<Slider>();
            Assert.True(EngineLoop.RunUntil(() => slider.gameObject.activeInHierarchy, 10));
            slider.value = 35;
            EngineLoop.RunFrames(2);
            Assert.Equal(35, lesson.app["diancitieapp"].time);
            AppLesson.Pointer(slider, UnityEngine.EventSystems.ExecuteEvents.pointerUpHandler);
            int Pins(Text t) => int.Parse(t.text.TrimEnd('枚'));
            Assert.True(EngineLoop.RunUntil(() => Pins(lesson.bt1) >= 28 && Pins(lesson.bt1) <= 30 && Pins(lesson.bt2) >= 19 && Pins(lesson.bt2) <= 21, 10),
                lesson.bt1.text + " " + lesson.bt2.text);
            AppLesson.Click(lesson.button3, 2);
            Assert.True(EngineLoop.RunUntil(() => slider.gameObject.activeInHierarchy, 10));
            slider.value = 95;
            EngineLoop.RunFrames(2);
            AppLesson.Pointer(slider, UnityEngine.EventSystems.ExecuteEvents.pointerUpHandler);
            Assert.True(EngineLoop.RunUntil(() => lesson.bt1.text == "10枚" && lesson.bt2.text == "6枚", 10), lesson.bt1.text + " " + lesson.bt2.text);
            Assert.Empty(AppLesson.Errors);
        }

        // Caliper: in the app step the rotate button opens the rotate menu, where each press of the right
        // button turns the ruler 15 degrees; six presses reach 90 degrees, whose marker (pos4) is then shown.
        // The scene's caliper, dragged and let go away from its slot, goes back to its start; let go over its
        // slot "pos" it snaps in and the markers stop (a turn there and back leaves pos4 hidden); the concept
        // and app buttons take it out again, to its start, and the marker is shown again.
        [Fact]
        public void CaliperRotatesToMarker()
        {
            AppLesson.Open("LengthController", 5);
            Click("AppBtn");
            LengthController lesson = Lesson<LengthController>();
            AppLesson.Click(lesson.btn_Rota, 2);
            for (int i = 0; i < 6; i++)
                AppLesson.Click(lesson.btn_right, 2);
            Assert.True(lesson.pos4.gameObject.activeSelf);
            Assert.False(lesson.pos1.gameObject.activeSelf);
            Transform caliper = lesson.ldrag.transform, slot = lesson.appObj.Find("pos");
            Vector3 start = caliper.position;
            foreach (Vector3 to in new[] { slot.position + 3 * Vector3.up, slot.position })
            {
                AppTest.MouseDrag(caliper.position, to);
                Assert.Equal(to == slot.position ? to : start, caliper.position);
                Assert.Equal(to == slot.position, LengthDrag.enterPos);
            }
            AppLesson.Click(lesson.btn_right, 2);
            AppLesson.Click(lesson.btn_left, 2);
            Assert.False(lesson.pos4.gameObject.activeSelf);
            Click("ConceptBtn");
            Click("AppBtn");
            Assert.Equal(start, caliper.position);
            Assert.True(lesson.pos4.gameObject.activeSelf);
            Assert.Empty(AppLesson.Errors);
        }

        // MeasureTheLengthWithAScale's App (whose tips, conclusion, panel and choose button are hidden from the open): the ruler
        // "20" follows the mouse, shows the tip mytip and goes back to its start when let go; the "30" (the lesson's mdrag) let go
        // on its slot "pos2" shows the conclusion and lastApp; each press of the right turn button turns appRuler 10 degrees from
        // 30, and the sixth, at 90, shows pos. After Concept and App again (which hide the conclusion and leave the "30" on its
        // slot), the "30" lifted off its slot, let go beside it and dragged onto it again shows the conclusion.
        [Fact]
        public void RulerDraggedAndTurned()
        {
            AppLesson.Open("MeasureTheLengthWithAScaleController");
            MeasureDrag m = Lesson<MeasureTheLengthWithAScaleController>().mdrag;
            Assert.DoesNotContain(new Component[] { m.mytip, m.tiping, m.endejielun, m.needText, m.panel, m.choose }, c => c.gameObject.activeSelf);
            Click("AppBtn");
            Vector3 start = m.ruler20.position, away = start + 3 * Vector3.up;
            AppLesson.Mouse(start, true, 2);
            AppLesson.Mouse(away, true, 3);
            Assert.True(Vector3.Distance(m.ruler20.position, away) < 0.1f);
            AppLesson.Mouse(away, false, 2);
            Assert.Equal((start, true), (m.ruler20.position, m.mytip.gameObject.activeSelf));
            AppTest.MouseDrag(m.transform.position, m.parents.Find("pos2").position);
            Assert.True(m.endejielun.gameObject.activeSelf && m.lastApp.Length == 1 && m.lastApp[0].gameObject.activeSelf);
            bool[] shown = Enumerable.Range(0, 6).Select(i => { AppLesson.Click(m.btn_right, 2); return m.pos.gameObject.activeSelf; }).ToArray();
            Assert.Equal(new[] { false, false, false, false, false, true }, shown);
            Click("ConceptBtn");
            Click("AppBtn");
            Assert.False(m.endejielun.gameObject.activeSelf);
            AppTest.MouseDrag(m.transform.position, away);
            AppTest.MouseDrag(m.transform.position, m.parents.Find("pos2").position);
            Assert.True(m.endejielun.gameObject.activeSelf, "the ruler 30 isn't lifted from its slot again");
            Assert.Empty(AppLesson.Errors);
        }

        // Archimedes' and DrainLiquid's App: the stone and the empty bucket weighed (each from the menu button), the stone hung
        // again shows the block; let go beside its slot it goes back to its start and the full-bucket button stays off; let go on
        // the slot it stays there, and the full-bucket step it opens plays the last clip (Archimedes) or shows the conclusion.
        [Theory]
        [InlineData("ArchimedesController", "_archilast")]
        [InlineData("DrainLiquidController", "jielun")]
        public void BlockOnItsSlotRunsToTheEnd(string scene, string end)
        {
            Component lesson = AppLesson.Open(scene);
            T F<T>(string n) => (T)lesson.GetType().GetField(n)?.GetValue(lesson);
            bool Ended() => F<Component>(end) is Component c ? c.gameObject.activeInHierarchy : AppLesson.Playing(end);
            Click("AppBtn");
            foreach (Button b in "btn_first btn_shitou btn_first btn_kongshuitong btn_first btn_shitou".Split(' ').Select(F<Button>))
            {
                EngineLoop.RunUntil(() => b.gameObject.activeInHierarchy && b.IsInteractable(), 20);
                AppLesson.Click(b, 2);
            }
            Transform block = F<ArchiDrag>("ArchiDrag").transform, slot = F<Transform>("repl");
            Assert.True(EngineLoop.RunUntil(() => block.gameObject.activeInHierarchy, 10));
            Vector3 start = block.position;
            AppTest.MouseDrag(start, slot.position + 3 * Vector3.up, 60);
            Assert.Equal(start, block.position);
            Assert.False(F<Button>("btn_zhuangshuitong").interactable);
            AppTest.MouseDrag(start, slot.position);
            Assert.Equal(slot.position, block.position);
            AppLesson.Click(F<Button>("btn_first"), 2);
            Assert.False(Ended());
            AppLesson.Click(F<Button>("btn_zhuangshuitong"), 2);
            Assert.True(EngineLoop.RunUntil(Ended, 10), scene + ": " + end);
            Assert.Empty(AppLesson.Errors);
        }

        // Shared drag rule: a part of the experiment (shown lifted in the app step), dragged off its holder
        // and let go there, goes back to its place in the scene, and its holder stays open.
        [Fact]
        public void WrongDragReturnsToStart()
        {
            Component lesson = AppLesson.Open("VoltammterController", 5);
            var part = lesson.GetComponentInChildren<DRASALOR.App.PhysicsDragItemByTrigger>(true);
            Transform holder = lesson.transform.Find("replace").Find(part.name);
            Vector3 start = part.transform.localPosition;
            Click("AppBtn");
            AppTest.MouseDrag(part.transform.position, holder.position + 3 * Vector3.up, 15);
            Assert.Equal(start.ToString(), part.transform.localPosition.ToString());
            Assert.True(holder.gameObject.activeSelf);
            Assert.Empty(AppLesson.Errors);
        }

        // Shared step rule: the right arrow steps through as many concept pages as the lesson's arrow handlers
        // step through (Elastic: five, the fifth plays _elast6), past the last one it moves on to the app section
        // (the lesson's app step plays); at the last app page the right arrow is disabled. The lesson is let open
        // first (its opening's end plays _elast1, over any step's clip).
        [Fact]
        public void StepPastTheLast()
        {
            AppLesson.Open("ElasticController");
            Click("ConceptBtn");
            for (int i = 0; i < 4; i++)
                Click("SwitchRBtn");
            Assert.True(AppLesson.Playing("_elast6"));
            Click("SwitchRBtn");
            Assert.True(AppLesson.Playing("_elast7"));
            for (int i = 1; i < Host.DrasalorRig.Pages; i++)
                Click("SwitchRBtn");
            Assert.False(AppLesson.Btn("SwitchRBtn").interactable);
            Assert.Empty(AppLesson.Errors);
        }
    }
}
