// Tests of the ZENNOTIA/SM/SN/Shuinian/ShuiDui/jixie lessons: each opens its scene through ZennotiaRig
// (the AR host's skybox start runs one frame after the load), then presses its buttons and parts
// as a user does.
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;
using static Tests.AppTest;
using ZENNOTIA;

namespace Tests
{
    public class ZennotiaTests
    {
        static readonly System.Collections.Generic.List<string> Errors = new System.Collections.Generic.List<string>();

        static void Open(string scene, System.Action register = null)
        {
            EngineLoop.Reset();
            Errors.Clear();
            EngineLoop.Log = s => { if (s.Contains("Exception")) Errors.Add(s); };
            (register ?? Host.ZennotiaRig.Register)();
            SceneManager.LoadScene(scene);
            EngineLoop.RunFrames(5);
        }

        // Every lesson opens and runs without an exception.
        [Theory]
        [InlineData("SMStartApp")]
        [InlineData("SNStartApp")]
        [InlineData("StartAppShuinian")]
        [InlineData("LGSCStartApp")]
        [InlineData("JTStartApp")]
        [InlineData("SLPStartApp")]
        [InlineData("StartAppShuiDui")]
        [InlineData("ZENNOTIA.StartManager")]
        [InlineData("C.StartManager")]
        public void Opens(string scene)
        {
            Open(scene);
            EngineLoop.RunFrames(60);
            Assert.True(Errors.Count == 0, string.Join("\n", Errors));
        }

        static jixie.UIBaseMachine Page()
        {
            return Object.FindObjectOfType<jixie.UIBaseMachine>();
        }

        // The jixie page base: the intro page shows no other page's controls (the assembly's part
        // buttons and again, the water buttons); the structure button opens page 1 of 5, next goes
        // on, and next past the last page wraps to the first.
        [Theory]
        [InlineData("SMStartApp")]
        [InlineData("LGSCStartApp")]
        [InlineData("StartAppShuinian")]
        [InlineData("StartAppShuiDui")]
        public void StructurePagesWrap(string scene)
        {
            Open(scene);
            jixie.UIBaseMachine ui = Page();
            Assert.DoesNotContain(Object.FindObjectsOfType<Button>(), b => b.name is "btn1" or "ZailaiyichiBtn" or "pingzhuangBtn" or "Btn_Jia" or "nextBtn");
            Press(ui.structBtn, 0);
            EngineLoop.Step();
            Assert.Equal("1/5", ui.structPageTips[1].text);
            Press(ui.nextBtn, 0);
            Assert.Equal("2/5", ui.structPageTips[1].text);
            for (int i = 0; i < 4; i++)
                Press(ui.nextBtn, 0);
            Assert.Equal("1/5", ui.structPageTips[1].text);
            Assert.True(ui.backBtn.gameObject.activeSelf);
        }

        // LGSC: a tap on the left pedal runs the wheel and, half a second later, hands the turn to
        // the right pedal.
        [Fact]
        public void LgscPedalRunsTheWheel()
        {
            Open("LGSCStartApp");
            var ui = LGSCMainUIManager.Instance;
            Press(ui.experimentBtn, 0);
            Press(ui.Btn_Zuo, 0);
            Assert.True(LGSCModeManager.Instance.Anim_Model.IsPlaying("运行动画"));
            EngineLoop.RunFrames(20);
            Assert.False(ui.Btn_Zuo.interactable);
            Assert.True(ui.Btn_You.interactable);
        }

        // LGSC: the soil changes at every second tap; a new run starts the stages over.
        [Fact]
        public void LgscNewRunRestartsTheSoil()
        {
            Open("LGSCStartApp");
            var ui = LGSCMainUIManager.Instance;
            var model = LGSCModeManager.Instance;
            Press(ui.experimentBtn, 0);
            for (int i = 0; i < 8; i++)
                Press(i % 2 == 0 ? ui.Btn_Zuo : ui.Btn_You, 40);
            Press(ui.backBtn, 0);
            Press(ui.experimentBtn, 0);
            Press(ui.Btn_Zuo, 40);
            Press(ui.Btn_You, 40);
            Assert.Equal(1, System.Array.IndexOf(model.Mate_Tu, model.Game_Tu.GetComponent<MeshRenderer>().sharedMaterial));
        }

        // Shuinian: on the experiment page, adding water goes to step 2 and enables removing.
        [Fact]
        public void ShuinianAddWater()
        {
            Open("StartAppShuinian");
            var ui = MainUISuinian.Instance;
            Press(ui.experimentBtn, 0);
            Assert.False(ui.Btn_Jian.interactable);
            Press(ui.Btn_Jia, 0);
            Assert.Equal(2, ui.IndexJia);
            Assert.True(ui.Btn_Jian.interactable);
        }

        // ShuiDui: in the experiment a mouse press on the UI fixes the inner model (its zoom and turn
        // off) and one off the UI frees it again.
        [Fact]
        public void ShuiDuiPressesSwitchTheInnerModel()
        {
            Open("StartAppShuiDui");
            var ui = Object.FindObjectOfType<ShuiDui.MainUIShuidui>();
            Press(ui.experimentBtn, 0);
            GameObject inner = ShuiDui.ModelManagerShuiDui.Instance.Game_Rotation[1];
            foreach (bool onUi in new[] { true, false })
            {
                EventSystem.current.pointerOverGameObject = onUi ? ui.backBtn.gameObject : null;
                Input.SetMouseButton(0, true);
                EngineLoop.RunFrames(2);
                Input.SetMouseButton(0, false);
                EngineLoop.RunFrames(2);
                Assert.True(Errors.Count == 0, string.Join("\n", Errors));
                Assert.Equal(!onUi, inner.GetComponent<EngineModelZoom>().enabled);
                Assert.Equal(!onUi, inner.GetComponent<LeanTouchRotateX>().enabled);
            }
        }

        // SM: the drum button is on the experiment page, not on the intro page; there it shows the
        // turn button with a full fill; held, once it turns on, it runs the model and drains its
        // fill; let go, the model stops.
        [Fact]
        public void SmDrumThenHoldTurns()
        {
            Open("SMStartApp");
            var ui = SMMainUI.Instance;
            Assert.False(ui.Btn_GUwu.gameObject.activeInHierarchy);
            Press(ui.experimentBtn, 0);
            Press(ui.Btn_GUwu, 0);
            Assert.True(ui.Btn_Zhuandong.gameObject.activeSelf);
            Assert.Equal(1f, ui.Btn_Zhuandong.image.fillAmount);
            Press(ui.Btn_Zhuandong, ExecuteEvents.pointerDownHandler, 10);
            Assert.True(ui.Anim_Model.IsPlaying("运行动画"));
            Assert.InRange(ui.Btn_Zhuandong.image.fillAmount, 0.8f, 0.99f);
            Press(ui.Btn_Zhuandong, ExecuteEvents.pointerUpHandler, 0);
            Assert.Equal(0f, ui.Anim_Model["运行动画"].speed);
            Assert.Empty(Errors);
        }

        static Button Btn(string name) => Object.FindObjectsOfType<Button>(true).First(b => b.name == name);
        static GameObject Go(string name) => Object.FindObjectsOfType<Transform>(true).First(t => t.name == name).gameObject;

        // The look of an assembly's pieces (each place's two), place by place.
        internal static Material[] Pieces(int parts) => Enumerable.Range(1, parts)
            .SelectMany(i => new[] { "piece0", "piece1" }.Select(p => Go("place" + i).transform.Find(p).GetComponent<MeshRenderer>().sharedMaterial)).ToArray();

        // SM, LGSC and Shuinian: on the principle page, the self-assembly button brings the strip; a
        // part dragged from its button onto another's place goes back; each one dragged to its place
        // turns its button off and its pieces to the placed look, and the last one finishes the model
        // (Shuinian's then in its play look) and shows the finish panel, grown from scale 0 to 1, whose
        // "again" starts over, the pieces back in the look the assembly started with, and a drag turns
        // the model (unlocked again) with the places, not the strip; a part dragged to its turned place
        // is placed.
        [Theory]
        [InlineData("SMStartApp", "Btn_ZhijiPingzhuang", "ZailaiyichiBtn", 3, "SMZhuzhuangManager/Game_Main")]
        [InlineData("LGSCStartApp", "Btn_ZhijiPingzhuang", "ZailaiyichiBtn", 4, "LGSCZuzhuang/Game_Main")]
        [InlineData("StartAppShuinian", "Btn_zhijizhuzhuang", "pingzhuangBtn", 4, "Suinian_ModelManager/Main")]
        public void SelfAssemblyFinishes(string scene, string self, string again, int parts, string model)
        {
            Open(scene);
            Press(Page().principleBtn, 0);
            Press(Btn(self), 60);
            Material[] look = Pieces(parts);
            Vector3 start = Go("part1").transform.position;
            DragToPlace(Btn("btn1"), 2);
            Assert.Equal(start, Go("part1").transform.position);
            GameObject finish = Btn(again).transform.parent.gameObject;
            MonoBehaviour planes = Object.FindObjectsOfType<MonoBehaviour>().First(m => m.GetType().Name.EndsWith("PlaneController"));
            var placed = ((Material[])planes.GetType().GetField("material").GetValue(planes))[2];
            for (int i = 1; i <= parts; i++)
            {
                Assert.Equal((false, Vector3.zero), (finish.activeSelf, finish.transform.localScale));
                DragToPlace(Btn("btn" + i), i);
                Assert.False(Btn("btn" + i).interactable);
                if (i < parts)
                    Assert.Same(placed, Go("place" + i).transform.Find("piece0").GetComponent<MeshRenderer>().sharedMaterial);
            }
            Assert.True(EngineLoop.RunUntil(() => finish.activeSelf && finish.transform.localScale == Vector3.one, 5));
            Press(Btn(again), 60);
            Assert.True(Btn("btn1").interactable);
            Assert.Equal(look, Pieces(parts));
            Transform turned = GameObject.Find(model).transform, strip = Btn("btn1").transform.parent;
            Transform place = Go("place1").transform;
            (Quaternion was, Quaternion placeWas) = (turned.rotation, place.rotation);
            float turn = TopLessonsTests.DragAcross();
            Assert.Equal(turn, Quaternion.Angle(was, turned.rotation), 2);
            Assert.Equal(turn, Quaternion.Angle(placeWas, place.rotation), 2);
            Assert.Equal(Quaternion.identity, strip.rotation);
            DragToPlace(Btn("btn1"), 1);
            Assert.False(Btn("btn1").interactable);
            Assert.Same(placed, place.Find("piece0").GetComponent<MeshRenderer>().sharedMaterial);
            Assert.Empty(Errors);
        }

        // Copper and nitrogen: on page 3 the second atom comes in; dragging it so that its bond
        // point reaches the main atom bonds them (tag 1 shows, the bond effect plays); a drag the
        // other way leaves them apart; in copper, a tap on empty space and a missed drag before it
        // leave the bond to the next drag.
        [Theory]
        [InlineData("ZENNOTIA.StartManager", -0.2f, true)]
        [InlineData("ZENNOTIA.StartManager", 0.3f, false)]
        [InlineData("C.StartManager", -0.5f, true)]
        [InlineData("C.StartManager", 0.3f, false)]
        [InlineData("ZENNOTIA.StartManager", -0.2f, true, true)]
        public void ElementDragBonds(string scene, float dx, bool bonds, bool missFirst = false)
        {
            Open(scene);
            Press(Btn("nextBtn"), 0);
            Press(Btn("nextBtn"), 0);
            EngineLoop.RunFrames(60);
            Assert.True(Btn("nextBtn").interactable);
            Transform n = Go("N_Mode").transform;
            Vector3 start = n.position;
            if (missFirst)
            {
                Input.mousePosition = new Vector3(10, 10, 0);
                Input.SetMouseButton(0, true);
                EngineLoop.RunFrames(2);
                Input.SetMouseButton(0, false);
                EngineLoop.RunFrames(2);
                MouseDrag(start, start + new Vector3(0.3f, 0, 0), 60);
                Assert.NotEqual(start, n.position);
                Assert.False(Go("Tags1").activeSelf);
            }
            MouseDrag(n.position, start + new Vector3(dx, 0, 0), 60);
            Assert.Equal(bonds, Go("Tags1").activeSelf);
            Assert.Equal(bonds, Go(scene[0] == 'C' ? "game_texiao0" : "Part_lizhi2").activeSelf);
            // The copper bond effect's ParticleSystemMultiplier (0.5) has scaled its systems.
            foreach (ParticleSystem ps in bonds && scene[0] == 'Z' ? Go("Part_lizhi2").GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[0])
            {
                Assert.True(ps.isPlaying);
                Assert.Equal((0.5f, 2.5f, 3.75f), (ps.main.startSizeMultiplier, ps.main.startSpeedMultiplier, ps.main.startLifetimeMultiplier));
            }
            Assert.Empty(Errors);
        }

        // Copper experiment: the start button lifts the iron block over the beaker, a tap lowers it
        // and the liquid turns green; nitrogen: the slider at the end of the apple clip shows the
        // explanation.
        [Fact]
        public void CopperExperimentTurnsLiquidGreen()
        {
            Open("ZENNOTIA.StartManager");
            Press(Btn("playSceneBtn"), 0);
            Assert.True(Go("AppleCamera").activeSelf);
            Press(dianji.Instance.btn_kaishi, 0);
            EngineLoop.RunFrames(60);
            Assert.Equal(0.1485f, dianji.Instance.game_01.transform.localPosition.y, 3);
            Press(dianji.Instance.game_01.transform, 0);
            EngineLoop.RunFrames(200);
            Assert.Equal(1, dianji.Instance.index);
            Assert.Equal(125f / 255f, dianji.Instance.liquidVolume.liquidColor1.g, 3);
            Assert.True(Errors.Count == 0, string.Join("\n", Errors));
        }

        [Fact]
        public void NitrogenAppleSliderEnd()
        {
            Open("C.StartManager");
            Press(Btn("playSceneBtn"), 0);
            var atom = Object.FindObjectOfType<C.F_atom>();
            atom.sli_01.value = atom.sli_01.maxValue;
            Assert.True(atom.jieshi.activeSelf);
            Assert.False(atom.sli_01.gameObject.activeSelf);
        }

        // Wood blocks: the demo button opens step 1 and locks next while the model's run clip winds
        // back before the assembly clip; then next steps on, and wraps past the last step.
        [Fact]
        public void WoodBlockDemoSteps()
        {
            Open("JTStartApp");
            var ui = Object.FindObjectOfType<JTMinUI>();
            Press(ui.Btn_Yanshi, 2);
            Assert.Equal("拆装演示 1", ui.structPageTips[1].text);
            Assert.False(ui.btn_Xiayibu.interactable);
            Press(ui.btn_Xiayibu);
            Assert.Equal("拆装演示 2", ui.structPageTips[1].text);
            for (int i = 1; i < 13; i++)
                Press(ui.btn_Xiayibu);
            EngineLoop.RunFrames(5);
            Assert.Equal("拆装演示 1", ui.structPageTips[1].text);
            Assert.Empty(Errors);
        }

        // Wood blocks, simple assembly: the model winds back and its parts are taken off one by one;
        // then all but the last are hidden, to be put back: each part, dragged from its tray button
        // onto its slot in the assembly order, sits in the slot and shows the next; when the last
        // is in, the bulb flashes.
        [Fact]
        public void WoodBlockSimpleAssemblyPutsThePartsBack()
        {
            Open("JTStartApp");
            var ui = Object.FindObjectOfType<JTMinUI>();
            Press(ui.Btn_Jiandan, 0);
            GameObject[] parts = JTMondelManager.Instance.Game_Zhi;
            Assert.True(EngineLoop.RunUntil(() => !parts[7].activeSelf, 20));
            Assert.DoesNotContain(parts.Take(8), p => p.activeSelf);
            Assert.True(parts[8].activeSelf);
            JTSPlaneController planes = JTSPlaneController.Instance;
            foreach (JTSPlaneType type in new[] { JTSPlaneType.C, JTSPlaneType.B1, JTSPlaneType.B2, JTSPlaneType.A1, JTSPlaneType.A2, JTSPlaneType.A3, JTSPlaneType.D, JTSPlaneType.A4, JTSPlaneType.A5 })
            {
                JTSZuZhuang z = planes.planeDic[type];
                Assert.True(z.OnTra.gameObject.activeSelf);
                Input.mousePosition = Camera.main.WorldToScreenPoint(z.OnTra.transform.position);
                Press(z.btn, ExecuteEvents.dragHandler, 3);
                ExecuteEvents.Execute(z.btn.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.endDragHandler);
                EngineLoop.RunFrames(60);
                Assert.Same(z.OnTra.transform, z.onDrag.transform.parent);
                Assert.Equal(z.OnTra.transform.position, z.onDrag.transform.position);
            }
            MeshRenderer bulb = JTMondelManager.Instance.D.GetComponent<MeshRenderer>();
            Assert.True(EngineLoop.RunUntil(() => bulb.sharedMaterial == JTMondelManager.Instance.Mate_Green[1], 2));
            Assert.True(EngineLoop.RunUntil(() => bulb.sharedMaterial == JTMondelManager.Instance.Mate, 2));
            Assert.Empty(Errors);
        }

        // Spoon compass: the principle button opens its panel (no pick-up button outside AR);
        // water compass: the type button shows type 1, next goes on and wraps past the last type.
        [Fact]
        public void SpoonCompassPrinciple()
        {
            Open("SNStartApp");
            var ui = Object.FindObjectOfType<SNMainUI>();
            Press(ui.Btn_Yuanli, 0);
            Assert.True(ui.Panel[1].activeSelf);
            Assert.False(ui.Btn_naqi.gameObject.activeSelf);
            Assert.Empty(Errors);
        }

        // Spoon compass game: its spoon buttons are on its own page only; a spoon dropped beside the
        // board goes back; one dropped on the board gives its verdict and sits on the board; the
        // next one replaces it, freeing its button.
        [Fact]
        public void SpoonGamePicksASpoon()
        {
            Open("SNStartApp");
            var ui = Object.FindObjectOfType<SNMainUI>();
            SN.ZuZhuang[] spoons = SN.SNPlaneController.Instance.planes;
            Assert.False(spoons[0].btn.gameObject.activeInHierarchy);
            Press(ui.Btn_Xiaoyouxi, 0);
            Transform board = Object.FindObjectOfType<SNOnTrageer>().Pos;
            void Drop(SNDrag s, Vector3 at)
            {
                Input.mousePosition = Camera.main.WorldToScreenPoint(at);
                Press(s.Image, ExecuteEvents.beginDragHandler, 3);
                // The drag ends on its button even when the drop has just turned the button off.
                ExecuteEvents.Execute(s.Image.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.endDragHandler);
                EngineLoop.RunFrames(40);
            }
            SNDrag flat = Go("shaozi_3").GetComponent<SNDrag>();
            Vector3 start = flat.transform.position;
            Drop(flat, board.position + new Vector3(5, 0, 0));
            Assert.False(flat.gameObject.activeSelf);
            Assert.Equal(start, flat.transform.position);
            Drop(flat, board.position);
            Assert.StartsWith("\u3000\u3000汉代平底勺子", ui.Text_Xiaoyouxi.text);
            Assert.Equal(board.position, flat.transform.position);
            Assert.False(spoons[2].btn.interactable);
            Drop(Go("shaozi_4").GetComponent<SNDrag>(), board.position);
            Assert.Contains("王振铎先生复原司南", ui.Text_Xiaoyouxi.text);
            Assert.False(flat.gameObject.activeSelf);
            Assert.True(spoons[2].btn.interactable);
            Assert.False(spoons[3].btn.interactable);
            Assert.Empty(Errors);
        }

        // The structure page's callout label (TagLineItem.TagItem): page 1 shows its label, which
        // fades in while its part faces the camera; as the camera turns round the part, the label's
        // strategy shows or hides it.
        [Theory]
        [InlineData(TagLineItem.TagHideStrategy.OnOppositeDirHide, 45f, 1f)]
        [InlineData(TagLineItem.TagHideStrategy.OnOppositeDirHide, 180f, 0f)]
        [InlineData(TagLineItem.TagHideStrategy.OnChangeAngleHide, 45f, 0f)]
        [InlineData(TagLineItem.TagHideStrategy.AlwaysShow, 180f, 1f)]
        [InlineData(TagLineItem.TagHideStrategy.OnOppositeDirChangeAlpha, 135f, 0.5f)]
        public void StructureTagFollowsTheCameraAngle(TagLineItem.TagHideStrategy strategy, float yaw, float alpha)
        {
            Open("SMStartApp");
            GameObject[] tags = Object.FindObjectOfType<EngineTagsManager>().index;
            var tag = tags[0].GetComponent<TagLineItem.TagItem>();
            tag.tagHideStrategy = strategy;
            Press(Page().structBtn, 0);
            EngineLoop.RunFrames(20);
            Assert.True(tag.gameObject.activeSelf);
            Assert.False(tags[1].activeSelf);
            CanvasGroup group = tag.GetComponent<CanvasGroup>();
            Assert.Equal(1f, group.alpha);
            Transform cam = Camera.main.transform;
            cam.rotation = Quaternion.Euler(0, yaw, 0);
            cam.position = tag.targets[0].position - cam.forward * 5;
            EngineLoop.RunFrames(20);
            Assert.Equal(alpha, group.alpha, 2);
            Assert.Empty(Errors);
        }

        // A callout label on its first enable turns the model it labels toward the camera: a model
        // turned a quarter round turns back to face it.
        [Fact]
        public void StructureTagTurnsTheModelAtItsFirstEnable()
        {
            Open("SMStartApp");
            EngineLoop.RunFrames(20);
            Transform model = GameObject.Find("tagModel").transform;
            model.rotation = Quaternion.Euler(0, 90, 0);
            var tag = new GameObject("ownTag", typeof(RectTransform));
            tag.SetActive(false);
            var label = tag.AddComponent<TagLineItem.TagItem>();
            var circle = new GameObject("Circle", typeof(RectTransform));
            circle.transform.SetParent(tag.transform, false);
            circle.AddComponent<Image>();
            label.targets = new[] { model.Find("part0") };
            label.character = model;
            tag.SetActive(true);
            EngineLoop.RunFrames(30);
            Assert.Equal(180f, model.eulerAngles.y, 1);
            Assert.Empty(Errors);
        }

        // A callout label shown while its part is behind the camera gives the model it labels back
        // its original scale (here after a zoom to twice it) and keeps its own.
        [Fact]
        public void StructureTagShownOffScreenRestoresTheModelScale()
        {
            Open("SMStartApp");
            Transform model = GameObject.Find("tagModel").transform;
            GameObject tag = Object.FindObjectOfType<EngineTagsManager>().index[0];
            model.localScale = 2 * Vector3.one;
            Camera.main.transform.rotation = Quaternion.Euler(0, 180, 0);
            Press(Page().structBtn, 0);
            Assert.True(tag.activeSelf);
            Assert.Equal(Vector3.one, model.localScale);
            Assert.Equal(Vector3.one, tag.transform.localScale);
            Assert.Empty(Errors);
        }

        [Fact]
        public void WaterCompassTypesWrap()
        {
            Open("SLPStartApp");
            var ui = Object.FindObjectOfType<SLPMainUI>();
            Press(ui.Btn_Leixing, 0);
            Assert.True(ui.Panel[1].activeSelf);
            Assert.Equal("\u3000\u3000类型1", ui.Text_Leixing.text);
            Press(ui.Btn_You, 0);
            Assert.Equal("\u3000\u3000类型2", ui.Text_Leixing.text);
            Press(ui.Btn_You, 0);
            Press(ui.Btn_You, 0);
            Assert.Equal("\u3000\u3000类型1", ui.Text_Leixing.text);
            Assert.Empty(Errors);
        }

        // Water compass making page: it opens on the first step's picture and tip; a click on the
        // needle shows the next picture once the needle clip ends; the start button goes back to
        // the first page and the model's start.
        [Fact]
        public void WaterCompassMakingSteps()
        {
            Open("SLPStartApp");
            var ui = Object.FindObjectOfType<SLPMainUI>();
            var model = SLPModelManager.Instance;
            Press(ui.Btn_ZZFF, 0);
            Assert.True(ui.Panel[2].activeSelf && ui.Ima_Window.activeSelf && model.CZ_Model.activeSelf);
            Assert.Same(ui.sprite[0], ui.Imag_Chi.sprite);
            Assert.Equal("提示1", ui.Text_Tishi.text);
            Press(model.Z.transform, 0);
            Assert.True(model.Anim_Model.IsPlaying("磨针"));
            Assert.True(EngineLoop.RunUntil(() => ui.Imag_Chi.sprite == ui.sprite[1], 10));
            // The sixth tap on the needle starts the wait clip and its narration.
            for (int i = 2; i <= 6; i++)
                Press(model.Z.transform, 0);
            Assert.True(model.Anim_Model.IsPlaying("等待"));
            Assert.True(EngineLoop.RunUntil(() => Go("UIinterface").GetComponent<AudioSource>().clip?.name == "voice1", 1));
            Press(ui.Btn_Chushi, 0);
            EngineLoop.RunFrames(30);
            Assert.True(ui.Panel[0].activeSelf);
            Assert.False(ui.Panel[2].activeSelf || model.CZ_Model.activeSelf || model.Wan[0].activeSelf);
            Assert.True(model.Wan[1].GetComponent<BoxCollider>().enabled);
            Assert.Empty(Errors);
        }

        // Dinosaur tours: the text page's first step drops the person in and counts the length
        // labels up to the dinosaur's length.
        [Theory]
        [InlineData(typeof(drasalor_DingZhuangConstructShow), "4.5米")]
        [InlineData(typeof(drasalor_JianLongConstructShow), "9米")]
        [InlineData(typeof(drasalor_SnajiaoLongConstructShow), "7～10米")]
        public void DinosaurLengthStep(System.Type show, string length)
        {
            Open(show.Name, Host.DalvidorRig.Register);
            var root = Object.FindObjectOfType<drasalor_baolong>();
            Press(root.FirstUI.transform.Find("textControlClickBtn"), 60);
            Assert.True(root.renObj.activeSelf);
            Assert.Equal(length, root.lengthObj.GetComponentsInChildren<TextMesh>(true)[0].text);
            Assert.Empty(Errors);
        }

        // Dinosaur tours: leaving the text page while the feeding step's meat still grows stops its
        // growth; the meat goes back to its base scale.
        [Theory]
        [InlineData(typeof(drasalor_DingZhuangConstructShow))]
        [InlineData(typeof(drasalor_JianLongConstructShow))]
        [InlineData(typeof(drasalor_SnajiaoLongConstructShow))]
        public void DinosaurLeftWhileFeedingStopsTheMeat(System.Type show)
        {
            Open(show.Name, Host.DalvidorRig.Register);
            var root = Object.FindObjectOfType<drasalor_baolong>();
            Press(root.FirstUI.transform.Find("textControlClickBtn"), 0);
            Press(root.rightArrowBtn, 60);
            Press(root.detailsUI.transform.Find("backFormTextControlBtn"), 360);
            Assert.Equal(0.1f, root.rouObj.transform.localScale.x, 3);
            Assert.Empty(Errors);
        }
    }
}
