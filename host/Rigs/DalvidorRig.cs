// Lesson rig of the DALVIDOR lessons, the top-level inverted pot and the ZENNOTIA dinosaur tours: one
// scene per lesson, named after its root class. A scene holds the main camera (5 back from the models), the touch input
// that turns the models (LeanTouch, before them, so that its fingers are read in the frame they change), the narration object
// "UIinterface" (a PeiYinAudioManager with blank clips), the tag and page managers, and the lesson's own objects (each of its classes on one root, wired to each other as the
// scene file would). Pages that their start class opens start inactive, as in the scene. The scene holds
// what every lesson scene holds (LessonScene), whose AR check calls StartApp() (or the page's Show(), the
// Na lesson's PageUIManager.Show of its main page, the oxide lab's InitMainModel()).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DALVIDOR;
using DALVIDOR.Assemble.Model;
using DALVIDOR.Assemble.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Host.SceneParts;

namespace Host
{
    public static class DalvidorRig
    {
        public const int Count = 8;

        public static void Register()
        {
            string[] assemble = { "知识介绍", "结构", "原理", "组装" };
            string[] machine = { "知识介绍", "结构", "原理", "实验" };
            string[] lockPages = { "首页", "演示", "简单拆装" };
            Lesson("DiantiStartApp", new[] { "知识介绍", "结构", "运作", "安全制动" }, typeof(DiantiStartApp), typeof(DiantiMainPage), typeof(ElevatorController), typeof(DiantiCameraController));
            Lesson("GDB_StartApp", new[] { "知识介绍", "结构", "原理" }, typeof(GDB_StartApp), typeof(GDB_UIPage), typeof(GDB_ModdelController));
            Lesson("ZNC_StartApp", assemble, typeof(ZNC_StartApp), typeof(ZNC_UIPage), typeof(GuideCarController), typeof(AssembleUI));
            Lesson("SC_UIPage", new[] { "知识介绍", "结构", "小游戏", "组装" }, typeof(SC_UIPage), typeof(SC_Controller), typeof(AssembleUI), typeof(SC_RiceInfo));
            Lesson("QYL_UIPanel", new[] { "知识介绍", "结构", "操作", "组装" }, typeof(QYL_UIPanel), typeof(QYL_Controller), typeof(AssembleUI));
            Lesson("LockStartApp", new[] { "首页", "拆装演示", "简单拆装" }, typeof(LockStartApp), typeof(LockUIPnael), typeof(LockManager), typeof(LockUIMoldelPanel), typeof(LockUitl));
            Lesson("BlockadeStartApp", lockPages, typeof(BlockadeStartApp), typeof(UIBlockadePanel), typeof(Blockade), typeof(AssembleController), typeof(AssembleHelper));
            Lesson("ClosedSelfStartApp", lockPages, typeof(ClosedSelfStartApp), typeof(ClosedLockUIPanel), typeof(ClosedSelfLock), typeof(AssembleController), typeof(AssembleHelper));
            Lesson("Stl_AppStart", null, typeof(Stl_AppStart), typeof(Stl_MainPage), typeof(Stl_ModelController), typeof(Stl_GamePage));
            Lesson("Sy_StartApp", machine, typeof(Sy_StartApp), typeof(Sy_MainPage), typeof(Sy_ModelController), typeof(Sy_ExpClickButton));
            Lesson("NaMainPage", null, typeof(NaMainPage), typeof(NaGamePage), typeof(NaModelManager), typeof(NaManager), typeof(NaDrag), typeof(ZENNOTIA.HandTopicUI));
            Lesson("ElementModelManager", null, typeof(ElementModelManager), typeof(DALVIDOR.GameManager), typeof(SO2GamePage));
            Lesson("Drasalor_JiLongCtl", null, typeof(Drasalor_JiLongCtl), typeof(FeedGrass));
            // The three dinosaur tours of ZENNOTIA, each a scene of its own built as that one.
            foreach (Type tour in new[] { typeof(ZENNOTIA.drasalor_DingZhuangConstructShow), typeof(ZENNOTIA.drasalor_JianLongConstructShow), typeof(ZENNOTIA.drasalor_SnajiaoLongConstructShow) })
                Lesson(tour.Name, null, tour);
            Lesson("DGH_StartApp", new[] { "知识介绍", "结构", "原理" }, typeof(DGH_StartApp), typeof(DGH_UIPage), typeof(DGH_Controller), typeof(PouringPot));
        }

        static void Lesson(string scene, string[] pageNames, params Type[] roots)
        {
            SceneTable.Register(scene, () =>
            {
                ZennotiaRig.Camera().transform.position = new Vector3(0, 0, -5);
                EngineLoop.Post(JoinButtons);
                var voice = new GameObject("UIinterface").AddComponent<PeiYinAudioManager>();
                voice.audioPlayer = voice.gameObject.AddComponent<AudioSource>();
                voice.anuclips = Enumerable.Range(0, Count).Select(i => new PeiYinAudioManager.AniAudioData { ac = new AudioClip { name = "voice" + i } }).ToArray();
                var tags = new GameObject("TagManager").AddComponent<TagManager>();
                tags.tags = Enumerable.Range(0, 10).Select(i => Child(tags.gameObject, "tag" + i)).ToArray();

                List<Component> made = roots.Select(t => new GameObject(t.Name).AddComponent(t)).ToList();
                foreach (PouringPot pot in made.OfType<PouringPot>())
                    Zoom<ModelZoom>(pot.gameObject);
                foreach (IAnim model in made.OfType<IAnim>().ToList())
                    LockModel((Component)model, made);
                foreach (Component tour in made.Where(c => c.GetType().GetMethod("clickConstruct_Child") != null))
                    Dinosaur(tour);
                foreach (LockManager manager in made.OfType<LockManager>())
                    LubanLock(manager, made);
                foreach (ElementModelManager lab in made.OfType<ElementModelManager>())
                    OxygenAtoms(lab);
                foreach (NaModelManager lab in made.OfType<NaModelManager>())
                    SodiumAtoms(lab, made);
                Wire(made);
                foreach (Component c in made)
                    Fill(c, pageNames);
                Wire(made);
                Values(made);
                var views = made.OfType<BaseView>().ToArray();
                if (views.Length > 0)
                {
                    var ui = new GameObject("PageUIManager").AddComponent<PageUIManager>();
                    ui.viewPages = views;
                    ui.mainView = views.OfType<ElementViewBase>().FirstOrDefault();
                }
                UnityAction begin = null;
                if (made[0] is AppStartBase start)
                {
                    // The page that StartApp shows is still closed, so its Start runs after the data.
                    foreach (Component c in made.Skip(1).Where(c => c.GetType().GetMethod("Show", Type.EmptyTypes) != null))
                        c.gameObject.SetActive(false);
                    begin = start.StartApp;
                }
                else if (made[0].GetType().GetMethod("Show", Type.EmptyTypes) is MethodInfo show)
                {
                    made[0].gameObject.SetActive(false);
                    begin = () => show.Invoke(made[0], null);
                }
                else if (made[0] is BaseView page)
                {
                    page.gameObject.SetActive(false);
                    begin = () => PageUIManager.Instance.Show(page._uiName);
                }
                else if (made[0] is ElementModelManager lab)
                    begin = lab.InitMainModel;
                // The AR check starts the lesson; its model is the first root that is no page. A
                // dinosaur tour's check and placement go to the dinosaur, as the top-level tour's.
                GameObject shown = made.First(c => !(c is BaseView) && c.GetType().GetMethod("Show", Type.EmptyTypes) == null).gameObject;
                if (shown.GetComponent<drasalor_baolong>() is drasalor_baolong rex)
                    LessonScene.Common(shown, new Component[] { rex });
                else
                    LessonScene.Common(shown, (isAR, camera) => begin?.Invoke(), null);
            });
        }

        // A null serialized field (of a root or of an object below one) whose type is a root's class
        // is wired to that root.
        static void Wire(List<Component> made)
        {
            foreach (Component c in made.SelectMany(r => r.GetComponentsInChildren<MonoBehaviour>(true)).Distinct().ToList())
                foreach (FieldInfo f in Fields(c.GetType()))
                {
                    Component other = made.FirstOrDefault(o => o != c && f.FieldType.IsInstanceOfType(o));
                    if (other != null && f.GetValue(c) == null)
                        f.SetValue(c, other);
                }
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t.Assembly == typeof(AppStartBase).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        yield return f;
        }

        // The scene's models, materials, buttons and page panels: each null GameObject, Material or
        // Button, and each empty array of them or of components, gets blank ones (Count of them). A
        // model has a renderer, an Animation, and the touch rotation where the lesson locks and unlocks it.
        static void Fill(Component c, string[] pageNames)
        {
            foreach (FieldInfo f in Fields(c.GetType()))
            {
                Type ft = f.FieldType;
                if (ft == typeof(PageInfoPanel[]) && pageNames != null)
                {
                    f.SetValue(c, pageNames.Select(n => Panel(c.gameObject, n)).ToArray());
                    continue;
                }
                if (ft == typeof(LockPanel[]) && pageNames != null)
                {
                    f.SetValue(c, pageNames.Select(n => Child(c.gameObject, n)).Select(go => new LockPanel
                    {
                        panelName = go.name,
                        panel = go,
                        mainTxt = Child(go, "main").AddComponent<Text>(),
                        tipsTxt = Child(go, "tips").AddComponent<Text>(),
                    }).ToArray());
                    continue;
                }
                if (ft == typeof(TablePage[]) && pageNames != null)
                {
                    f.SetValue(c, pageNames.Select(n => new TablePage
                    {
                        pageName = (UIPageType)Enum.Parse(typeof(UIPageType), n),
                        pageObj = Child(c.gameObject, n),
                        topTips = Lines(n),
                        describe = Lines(n),
                        bottomTips = Lines(n),
                    }).ToArray());
                    continue;
                }
                if (f.GetValue(c) == null && (ft == typeof(GameObject) || ft == typeof(Material) || ft == typeof(Button)))
                    f.SetValue(c, Make(ft, f.Name, c.gameObject, Turned(f)));
                Type e = ft.GetElementType();
                if (e == null || (f.GetValue(c) is Array a && a.Length > 0))
                    continue;
                if (e != typeof(GameObject) && e != typeof(Material) && e != typeof(Button) && e != typeof(Sprite) && !(typeof(Component).IsAssignableFrom(e) && !e.IsAbstract))
                    continue;
                Array v = Array.CreateInstance(e, Count);
                for (int i = 0; i < Count; i++)
                    v.SetValue(Make(e, f.Name + i, c.gameObject), i);
                f.SetValue(c, v);
            }
        }

        static object Make(Type t, string name, GameObject parent, bool turned = false)
        {
            if (t == typeof(Material))
                return new Material(Shader.Find("Standard"));
            if (t == typeof(Sprite))
                return new Sprite { name = name };
            GameObject go = Child(parent, name);
            if (t == typeof(GameObject))
            {
                go.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
                go.AddComponent<Animation>();
                if (turned)
                    go.AddComponent<LeanTouchRotateX>();
                return go;
            }
            if (t == typeof(Button))
            {
                go.AddComponent<Button>().image = go.AddComponent<Image>();
                Child(go, "Text").AddComponent<Text>();
            }
            return go.GetComponent(t) ?? go.AddComponent(t);
        }

        // The page texts of a scene-held page: lost with the scene, so each is the page name and
        // its number.
        static string[] Lines(string page)
        {
            return Enumerable.Range(1, 3).Select(i => page + " " + i).ToArray();
        }

        // Scene values the lessons' steps need: the elevator's bell (its sound object, with a blank
        // clip) rung when the door opens at a floor; the fair cup's two liquids (on its inner cups), its
        // fill rate per frame and its pot's zoom; the inverted pot's liquid (on its inner parts); the
        // finish panels, hidden, each with its popup (child 0), the lock assemblies' finish panel
        // (again/close), hidden, and the Luban lock's replay button, shown when the lock is done;
        // the assemblies' parts and slots; the Na lesson's three pages and its game page's name.
        static void Values(List<Component> made)
        {
            foreach (ElevatorController car in made.OfType<ElevatorController>())
            {
                car.playAudio = Child(car.gameObject, "playAudio").AddComponent<PlayAduio>();
                car.playAudio.gameObject.AddComponent<AudioSource>();
                typeof(PlayAduio).GetField("audioClip", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(car.playAudio, new AudioClip { name = "bell" });
            }
            foreach (GDB_ModdelController cup in made.OfType<GDB_ModdelController>())
            {
                cup.increaseWaterSpeed = 0.01f;
                Zoom<ModelZoom>((GameObject)typeof(GDB_ModdelController).GetField("pot", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(cup));
                foreach (GameObject inner in (GameObject[])typeof(GDB_ModdelController).GetField("neidans", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(cup))
                    inner.AddComponent<LiquidVolumeFX.LiquidVolume>();
            }
            foreach (PouringPot pot in made.OfType<PouringPot>())
                foreach (GameObject inner in pot.Internals)
                    inner.AddComponent<LiquidVolumeFX.LiquidVolume>();
            foreach (SC_UIPage page in made.OfType<SC_UIPage>())
                FinishPanel(page.finishUI);
            foreach (QYL_UIPanel page in made.OfType<QYL_UIPanel>())
            {
                FinishPanel(page.finishUI);
                FinishPanel(page.landFinishUI);
            }
            foreach (LockUIPnael page in made.OfType<LockUIPnael>())
                page.onceBtn.gameObject.SetActive(false);
            foreach (SC_Controller c in made.OfType<SC_Controller>())
                Assembly(c.models, made);
            foreach (QYL_Controller c in made.OfType<QYL_Controller>())
                Assembly(c.models, made);
            foreach (GuideCarController c in made.OfType<GuideCarController>())
                Assembly(c.models, made);
            foreach (LockPanelBase panel in made.OfType<LockPanelBase>())
            {
                panel.finishUI = Child(panel.gameObject, "finishUI").AddComponent<AssembleFinishUI>();
                panel.finishUI.gameObject.SetActive(false);
            }
            foreach (NaMainPage page in made.OfType<NaMainPage>())
                typeof(ElementViewBase).GetField("knowList", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(page, Lines("知识").ToList());
            foreach (NaGamePage page in made.OfType<NaGamePage>())
                page._uiName = UIType.GAME_PAGE;
        }

        // The oxide lab's main atom and two oxygen atoms under the parent of all models (which the
        // lab's zoom scales), each an Element with a small sphere collider (the oxygen atoms dragged
        // by SO2Drag, their colliders off until they are shown), and the two slots they snap into,
        // 0.5 either side of the main atom.
        static void OxygenAtoms(ElementModelManager lab)
        {
            const BindingFlags own = BindingFlags.Instance | BindingFlags.NonPublic;
            GameObject all = Child(lab.gameObject, "allElement");
            typeof(ElementModelManager).GetField("allElement", own).SetValue(lab, all);
            typeof(ElementModelManager).GetField("modelZoom", own).SetValue(lab, Zoom<ModelZoom>(all, true));
            typeof(ElementModelManager).GetField("mainElement", own).SetValue(lab, Atom(Child(all, "mainElement")));
            typeof(ElementModelManager).GetField("oElements", own).SetValue(lab, Enumerable.Range(0, 2).Select(i =>
            {
                Element atom = Atom(Child(all, "O" + i));
                atom.spCl.enabled = false;
                atom.gameObject.AddComponent<SO2Drag>().index = i;
                return atom;
            }).ToArray());
            typeof(ElementModelManager).GetField("soTargetPos", own).SetValue(lab, Enumerable.Range(0, 2).Select(i =>
            {
                GameObject slot = Child(lab.gameObject, "slot" + i);
                slot.transform.position = new Vector3(i - 0.5f, 0, 0);
                return slot.AddComponent<TargetGrid>();
            }).ToArray());
        }

        // An atom of the element labs: its collider (a small sphere), its shell's material, its
        // touch rotation, off until the lesson turns it on (the oxide lab's main atom, once bonded),
        // and its zoom (zom), the lab's, on the parent of all models.
        static Element Atom(GameObject go)
        {
            Element atom = go.AddComponent<Element>();
            (atom.rotateX = go.AddComponent<LeanTouchRotateX>()).enabled = false;
            atom.spCl = go.AddComponent<SphereCollider>();
            atom.spCl.radius = 0.01f;
            atom.outKerMat = new Material(Shader.Find("Standard"));
            atom.zom = go.GetComponentInParent<ModelZoom>();
            return atom;
        }

        // The Na lesson's sodium atom and the chlorine atom to drag (NaDrag, with its collider, 1
        // across at the scale it comes in with) under the parent of all models (which the lab's zoom
        // scales), 10 in front of the camera: the chlorine comes in 2 units beside the sodium and
        // binds to it let go near its place there, 1 unit beside it; the hand hint points at it.
        static void SodiumAtoms(NaModelManager lab, List<Component> made)
        {
            GameObject all = Child(lab.gameObject, "allElement");
            all.transform.position = new Vector3(0, 0, 5);
            typeof(NaModelManager).GetField("modelZoom", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(lab, Zoom<ModelZoom>(all));
            NaDrag cl = made.OfType<NaDrag>().First();
            cl.transform.SetParent(all.transform, false);
            Element chlorine = Atom(cl.gameObject);
            chlorine.spCl.radius = 0.1f;
            Transform start = Child(all, "clStartPos").transform;
            start.localPosition = new Vector3(2, 0, 0);
            cl.targetPos = Child(all, "clTargetPos").transform;
            cl.targetPos.localPosition = new Vector3(1, 0, 0);
            foreach (var (field, value) in new (string, object)[] { ("allElement", all), ("mainElement", Atom(Child(all, "mainElement"))),
                ("clElement", chlorine), ("clStartPos", start), ("clTargetPos", cl.targetPos) })
                typeof(NaModelManager).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(lab, value);
            ZennotiaRig.Hand(made.OfType<ZENNOTIA.HandTopicUI>().First(), cl.transform);
        }

        // A lock model as its scene holds it: its Animation and touch rotation, its pieces (items,
        // each with a renderer and collider) and the parts to drag (the assembly's
        // AssembleComponents) beside "TargetModel", the ghost slot of each part under the same
        // name (the lock's targetModels), all on the AssembleController's object. The assembly
        // tray's item 0 hands out the parts in order (the panel advances only it), item 1 the last
        // one; the closed lock's tray has one item per part and the part names of
        // ClosedSelfModelOrder.
        static void LockModel(Component model, List<Component> made)
        {
            model.gameObject.AddComponent<Animation>();
            model.gameObject.AddComponent<LeanTouchRotateX>();
            FieldInfo lockAni = model.GetType().GetField("lockAni", BindingFlags.Instance | BindingFlags.NonPublic);
            lockAni?.SetValue(model, model.GetComponent<Animation>());
            ClosedSelfModelOrder.InitData();
            string[] names = model is ClosedSelfLock ? Enumerable.Range(0, 11).Select(ClosedSelfModelOrder.GetModelName).ToArray()
                : Enumerable.Range(0, 12).Select(i => "part" + i).ToArray();
            FieldInfo items = model.GetType().GetField("items");
            Array pieces = Array.CreateInstance(items.FieldType.GetElementType(), names.Length);
            var ctl = made.OfType<AssembleController>().First();
            GameObject holder = ctl.gameObject;
            GameObject targets = Child(holder, "TargetModel");
            var slots = new Transform[names.Length];
            var parts = new AssembleComponent[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                GameObject piece = Child(model.gameObject, "piece" + i);
                piece.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
                piece.AddComponent<BoxCollider>();
                pieces.SetValue(piece.AddComponent(items.FieldType.GetElementType()), i);
                GameObject slot = Child(targets, names[i]);
                slot.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
                slot.AddComponent<BoxCollider>().isTrigger = true;
                slot.SetActive(false);
                slots[i] = slot.transform;
                GameObject part = Child(holder, names[i]);
                part.AddComponent<MeshRenderer>();
                parts[i] = part.AddComponent<AssembleComponent>();
            }
            items.SetValue(model, pieces);
            // The piece left flashing when the lock stands (the closed lock's second last) takes
            // the click that turns the lock apart again.
            Component flashing = (Component)pieces.GetValue(names.Length - (model is ClosedSelfLock ? 2 : 1));
            OnClick(flashing.gameObject, flashing is BlockadeItem b ? b.OnClickEvent : (UnityAction)((ClosedSelfLockItem)flashing).OnClickEvent);
            model.GetType().GetField("targetModels").SetValue(model, slots);
            ctl.assembleModels = parts;
            ctl.modelStartPos = holder.transform;
            typeof(AssembleController).GetField("mainModel", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ctl, model.gameObject);
            var panel = made.OfType<LockPanelBase>().First();
            panel.assUIPanel = Child(panel.gameObject, "assUIPanel").AddComponent<AssembleUIPanel>();
            string[][] trays = model is ClosedSelfLock ? names.Select(n => new[] { n }).ToArray() : new[] { names, new[] { names[names.Length - 1] } };
            panel.assUIPanel.uiItems = trays.Select((t, i) =>
            {
                var item = ((Button)Make(typeof(Button), "uiItem" + i, panel.assUIPanel.gameObject)).gameObject.AddComponent<AssembleUIItem>();
                item.InitNames(t);
                return item;
            }).ToArray();
        }

        // A click on a part of the model, joined to its handler as the scene's EventTrigger joins it.
        public static void OnClick(GameObject part, UnityAction handler)
        {
            On(part, EventTriggerType.PointerClick, handler);
        }

        // A pointer event on an object (a part or a control), joined to its handler by the object's
        // EventTrigger, as the scene joins it.
        public static void On(GameObject part, EventTriggerType id, UnityAction handler)
        {
            var entry = new EventTrigger.Entry { eventID = id };
            entry.callback.AddListener(_ => handler());
            (part.GetComponent<EventTrigger>() ?? part.AddComponent<EventTrigger>()).triggers.Add(entry);
        }

        // The handlers that the lost scenes bound to buttons in the inspector, which no code calls:
        // the lesson classes, their handlers and the place of their buttons. The place is a field
        // (of the lesson, else of another object of the scene) that holds the handler's own
        // button (a Button, an arrow Image or an object named ...Btn), or the panel it sits on,
        // which gets a plain Button named after the handler; none, the lesson's own object.
        static readonly string[][] SceneButtons =
        {
            new[] { "CopterController", "toPlayScene", "showBtns" },
            new[] { "CopterController", "toShowScene", "playBtns" },
            new[] { "LaunchController", "toPlayScene", "playBtn" },
            new[] { "LaunchController", "FeiTingBackButton", "backBtn" },
            new[] { "LaunchController", "goUp", "upBtn" },
            new[] { "LaunchController", "goDown", "downBtn" },
            new[] { "LaunchController", "toShowScene" },
            new[] { "BallonController LaunchController drasalor_danaoController", "clickModel", "construBtn" },
            new[] { "drasalor_jilongController", "clickModel", "constructBtn" },
            new[] { "drasalor_jilongController", "OnEatBtnClick", "Button_eat" },
            new[] { "BallonController", "upPowerClick downClick", "ControllerBtns" },
            new[] { "BallonController", "dismissDig", "dialog" },
            new[] { "BallonController xitongController", "resetBtnClick changeBottomjiaohu" },
            new[] { "drasalor_baolong", "textControlClick modelControlClick", "FirstUI" },
            new[] { "drasalor_baolong", "backFormTextControl", "detailsUI" },
            new[] { "drasalor_baolong", "nextZhishi", "rightArrowBtn" },
            new[] { "drasalor_baolong", "preZhishi", "leftArrowBtn" },
            new[] { "drasalor_baolong GameManager BeMainUI SiMainUI MainUI", "changeClothes RePlay periodicClick" },
            new[] { "drasalor_BaolongAnimatorSceneController", "startPlay" },
            new[] { "drasalor_BaolongAnimatorSceneController", "clickNextBtn", "nextBtn" },
            new[] { "drasalor_BaolongAnimatorSceneController", "reset", "backBtn" },
            new[] { "drasalor_jilongController drasalor_xueyexunhuanController", "nextZhishi", "nextBtn" },
            new[] { "drasalor_jilongController drasalor_xueyexunhuanController", "preZhishi", "preBtn" },
            new[] { "drasalor_feiController drasalor_gugeController drasalor_xiaohuaController", "nextZhishi preZhishi", "itemZhishiIndtroduceObj" },
            new[] { "drasalor_xueyexunhuanController", "back", "SecondUi" },
            new[] { "drasalor_chunfen", "nextZhishi", "rightArrow" },
            new[] { "drasalor_chunfen", "preZhishi", "leftArrow" },
            new[] { "drasalor_chunfen", "toSecond", "mainIntroduceObj" },
            new[] { "drasalor_chunfen", "back2First", "seconeSceneUI" },
            new[] { "drasalor_chunfen", "roundUIClick" },
            new[] { "AssembleController", "StepRevoke", "assUIPanel" },
            new[] { "LockManager", "RevokeItem", "modelPanel" },
        };

        // Joins them in the loaded scene, once the engine has filled its objects (the rigs post it
        // at the load).
        public static void JoinButtons()
        {
            const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            MonoBehaviour[] all = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>(true);
            foreach (string[] row in SceneButtons)
                foreach (MonoBehaviour lesson in all.Where(m => row[0].Split(' ').Contains(m.GetType().Name)))
                    foreach (string handler in row[1].Split(' ').Where(h => lesson.GetType().GetMethod(h, Type.EmptyTypes) != null))
                    {
                        object at = row.Length < 3 ? lesson.gameObject
                            : all.Prepend(lesson).Select(m => m.GetType().GetField(row[2], any)?.GetValue(m)).First(v => v != null);
                        GameObject go = at as GameObject ?? ((Component)at).gameObject;
                        Button button = at as Button ?? (at is Image || go.name.EndsWith("Btn") ? go.GetComponent<Button>() ?? go.AddComponent<Button>()
                            : (Button)Make(typeof(Button), handler + "Btn", go));
                        button.onClick.AddListener((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), lesson, handler));
                    }
        }

        static void FinishPanel(GameObject panel)
        {
            Child(panel, "popup");
            panel.SetActive(false);
        }

        // An assembly of parts dragged from the tray (AssembleUI) onto the model: part i, handed out
        // by tray item i under its name, has its collider and its normal, hover and faded materials;
        // its ghost slot (a trigger of the same name) sits in a row 2 units above the parts and 2
        // apart, 5 in front of the camera, and the part snaps to the slot's place.
        static void Assembly(AssembleModel[] parts, List<Component> made)
        {
            ModelItemUI[] tray = made.OfType<AssembleUI>().First().items;
            var slots = new GameObject("slots");
            for (int i = 0; i < parts.Length; i++)
            {
                AssembleModel part = parts[i];
                part.name = part.modelName = tray[i].modelName = "part" + i;
                part.itemUI = tray[i];
                part.gameObject.AddComponent<BoxCollider>();
                part.gameObject.AddComponent<Rigidbody>().isKinematic = true;
                part.mats = Mats(3);
                part.targetModel = Child(slots, part.name);
                part.targetModel.transform.position = new Vector3(2 * i, 2, 0);
                part.targetModel.AddComponent<MeshRenderer>();
                part.targetModel.AddComponent<BoxCollider>().isTrigger = true;
                part.targetPos = Child(slots, "place" + i).transform;
                part.targetPos.position = part.targetModel.transform.position;
            }
        }

        // The Luban lock: the lock (LockBase, with its zoom, checked from the start) of 18 pieces
        // (LockItem, each with its renderer and its normal, outline and fade materials), and the 17
        // pieces to assemble (LockModelCompont, polySurface4 to 20, each with its collider, the
        // materials of LockUitl, its ghost slot on the lock, a trigger of the same name in a row 2
        // units above the pieces, and its place there); the last piece of the lock, left flashing when
        // it stands, takes the click that turns the lock apart again; the tray (on the lock page: the
        // model panel only scales it in and out) has item 0 hand out the pieces in its order of names,
        // item 1 the last one, polySurface4.
        static void LubanLock(LockManager manager, List<Component> made)
        {
            GameObject model = (GameObject)Make(typeof(GameObject), "lock", manager.gameObject, true);
            Zoom<ModelZoom>(model, true);
            GameObject page = made.OfType<LockUIPnael>().First().gameObject;
            LockBase lockBase = model.AddComponent<LockBase>();
            typeof(LockBase).GetField("lockAni", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(lockBase, model.GetComponent<Animation>());
            typeof(LockBase).GetField("mats", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(lockBase, Mats(3));
            lockBase.items = Enumerable.Range(0, 18).Select(i =>
            {
                GameObject piece = Child(model, "item" + i);
                piece.AddComponent<MeshRenderer>();
                LockItem item = piece.AddComponent<LockItem>();
                item.mats = Mats(3);
                return item;
            }).ToArray();
            OnClick(lockBase.items[17].gameObject, lockBase.items[17].OnClickEvent);
            manager.lockbase = lockBase;
            typeof(LockManager).GetField("mainModel", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(manager, model);
            manager.modelStartPos = Child(manager.gameObject, "modelStartPos").transform;
            LockUIModelItem[] tray = Enumerable.Range(0, 2).Select(i =>
            {
                var button = (Button)Make(typeof(Button), "uiItem" + i, page);
                LockUIModelItem item = button.gameObject.AddComponent<LockUIModelItem>();
                item.thisBtn = button;
                item.comNumber = button.GetComponentInChildren<Text>();
                item.isSetName = i == 0;
                if (i == 1)
                    item.modelName = "polySurface4";
                return item;
            }).ToArray();
            made.OfType<LockUIMoldelPanel>().First().items = manager.uiItems = tray;
            LockUitl materials = made.OfType<LockUitl>().First();
            LockModelCompont[] pieces = Enumerable.Range(4, 17).Select(n =>
            {
                GameObject go = Child(manager.modelStartPos.gameObject, "polySurface" + n);
                go.AddComponent<MeshRenderer>();
                go.AddComponent<BoxCollider>();
                go.AddComponent<Rigidbody>().isKinematic = true;
                LockModelCompont piece = go.AddComponent<LockModelCompont>();
                piece.modelName = go.name;
                piece.lockUilts = materials;
                piece.uiItem = tray[n == 4 ? 1 : 0];
                piece.targetModel = Child(model, go.name);
                piece.targetModel.transform.localPosition = new Vector3(2 * (n - 4), 2, 0);
                piece.targetModel.AddComponent<MeshRenderer>();
                piece.targetModel.AddComponent<BoxCollider>().isTrigger = true;
                piece.targetPos = Child(model, "place" + n).transform;
                piece.targetPos.localPosition = piece.targetModel.transform.localPosition;
                return piece;
            }).ToArray();
            typeof(LockManager).GetField("assModels", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(manager, pieces);
        }

        static Material[] Mats(int n)
        {
            return Enumerable.Range(0, n).Select(_ => new Material(Shader.Find("Standard"))).ToArray();
        }

        // A model's pinch zoom (ModelZoom, ZENNOTIA's EngineModelZoom): its range, lost with the
        // scene, is ours, from half to twice the model's scale 1; it starts checking (isCheck) where
        // the lesson only turns the component on and off.
        public static T Zoom<T>(GameObject model, bool check = false) where T : Component
        {
            T zoom = model.AddComponent<T>();
            foreach (var (field, value) in new (string, object)[] { ("minScale", 0.5f), ("maxScale", 2f), ("isCheck", check) })
                typeof(T).GetField(field).SetValue(zoom, value);
            return zoom;
        }

        // The dinosaur of a feature tour: the step script sits on the dinosaur's object beside the
        // scripts that send it the steps (drasalor_baolong) and run the model, as in that scene (the
        // engine fills their other fields); the DALVIDOR tour's length value (txtLen) is scene data,
        // lost, so a round length stands in; the skin material has three textures to change between;
        // its pages start hidden, as the top-level tour's (TopLessonsRig.RexPages).
        static void Dinosaur(Component tour)
        {
            GameObject go = tour.gameObject;
            go.AddComponent<AudioSource>();
            go.AddComponent<drasalor_baolongTexts>();
            var rex = go.AddComponent<drasalor_baolong>();
            // The body, tapped in walk mode: its two parts (matched by name) at the dinosaur's place,
            // the first with its collider, and the ground with the tap's ripple, as the top-level
            // tour's (TopLessonsRig.Walk).
            var run = go.AddComponent<BaolongRunController>();
            run.modelCollider = new[] { Child(go, "modelCollider0"), Child(go, "modelCollider1") };
            TopLessonsRig.Walk(run);
            rex.detailsUI = Child(go, "detailsUI");
            GameObject panel = Child(rex.detailsUI, "panel");
            Child(panel, "progressText").AddComponent<Text>();
            Child(panel, "mianIntroduceText").AddComponent<Text>();
            foreach (string name in new[] { "lengthObj", "renLengthObj" })
            {
                GameObject length = Child(go, name);
                length.AddComponent<Animator>();
                GameObject text = Child(length, "text");
                Child(text, "front").AddComponent<TextMesh>();
                Child(text, "back").AddComponent<TextMesh>();
                typeof(drasalor_baolong).GetField(name).SetValue(rex, length);
            }
            if (tour is Drasalor_JiLongCtl jiLong)
                jiLong.txtLen = "10";
            // The text page's narration, on the scene's narration object: a blank clip per text.
            rex.peiyinController = GameObject.Find("UIinterface").GetComponent<PeiYinAudioManager>();
            rex.peiyinController.stepClips = go.GetComponent<drasalor_baolongTexts>().introduceTexts.Select(t => new AudioClip { name = "step" }).ToArray();
            rex.clothesMaterial = new Material(Shader.Find("Standard"));
            rex.ts = Enumerable.Range(0, 3).Select(i => new Texture2D(1, 1) { name = "clothes" + i }).ToArray();
            TopLessonsRig.RexPages(rex);
        }

        public static PageInfoPanel Panel(GameObject parent, string name)
        {
            GameObject go = Child(parent, name);
            return new PageInfoPanel
            {
                pageName = name,
                thisPanel = go,
                titleTxt = Child(go, "title").AddComponent<Text>(),
                mainTxt = Child(go, "main").AddComponent<Text>(),
                numberTxt = Child(go, "number").AddComponent<Text>(),
                tipsTxt = Child(go, "tips").AddComponent<Text>(),
            };
        }

    }
}
