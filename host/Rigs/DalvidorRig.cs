// Lesson rig of the DALVIDOR lessons and the top-level inverted pot: one scene per lesson, named after
// its root class. A scene holds the main camera (5 back from the models), the narration object
// "UIinterface" (a PeiYinAudioManager with blank clips), the tag and page managers, and the lesson's own objects (each of its classes on one root, wired to each other as the
// scene file would). Pages that their start class opens start inactive, as in the scene. The scene holds
// what every lesson scene holds (LessonScene), whose AR check calls StartApp() (or the page's Show()).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DALVIDOR;
using DALVIDOR.Assemble.Model;
using DALVIDOR.Assemble.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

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
            Lesson("NaMainPage", null, typeof(NaMainPage), typeof(NaGamePage), typeof(NaModelManager), typeof(NaManager), typeof(NaDrag));
            Lesson("ElementModelManager", null, typeof(ElementModelManager), typeof(GameManager));
            Lesson("Drasalor_JiLongCtl", null, typeof(Drasalor_JiLongCtl), typeof(FeedGrass));
            Lesson("DGH_StartApp", new[] { "知识介绍", "结构", "原理" }, typeof(DGH_StartApp), typeof(DGH_UIPage), typeof(DGH_Controller), typeof(PouringPot));
        }

        static void Lesson(string scene, string[] pageNames, params Type[] roots)
        {
            SceneTable.Register(scene, () =>
            {
                var cam = new GameObject("Main Camera");
                cam.tag = "MainCamera";
                cam.AddComponent<Camera>();
                cam.transform.position = new Vector3(0, 0, -5);
                var voice = new GameObject("UIinterface").AddComponent<PeiYinAudioManager>();
                voice.audioPlayer = voice.gameObject.AddComponent<AudioSource>();
                voice.anuclips = Enumerable.Range(0, Count).Select(i => new PeiYinAudioManager.AniAudioData { ac = new AudioClip { name = "voice" + i } }).ToArray();
                var tags = new GameObject("TagManager").AddComponent<TagManager>();
                tags.tags = Enumerable.Range(0, 10).Select(i => Child(tags.gameObject, "tag" + i)).ToArray();

                List<Component> made = roots.Select(t => new GameObject(t.Name).AddComponent(t)).ToList();
                foreach (PouringPot pot in made.OfType<PouringPot>())
                    pot.gameObject.AddComponent<ModelZoom>();
                foreach (IAnim model in made.OfType<IAnim>().ToList())
                    LockModel((Component)model, made);
                foreach (Drasalor_JiLongCtl tour in made.OfType<Drasalor_JiLongCtl>())
                    Dinosaur(tour);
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
                // The AR check starts the lesson; its model is the first root that is no page.
                LessonScene.Common(made.First(c => c.GetType().GetMethod("Show", Type.EmptyTypes) == null).gameObject,
                    (isAR, camera) => begin?.Invoke(), null);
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
        // model has a renderer, an Animation and the touch rotation that the lessons lock and unlock.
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
                    f.SetValue(c, Make(ft, f.Name, c.gameObject));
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

        static object Make(Type t, string name, GameObject parent)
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

        // Scene values the lessons' steps need: the fair cup's two liquids (on its inner cups), its
        // fill rate per frame and its pot's zoom; the chlorine atom to drag (NaDrag, with its
        // collider) 2 units beside the sodium atom it binds to, 10 in front of the camera.
        static void Values(List<Component> made)
        {
            foreach (GDB_ModdelController cup in made.OfType<GDB_ModdelController>())
            {
                cup.increaseWaterSpeed = 0.01f;
                ((GameObject)typeof(GDB_ModdelController).GetField("pot", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(cup)).AddComponent<ModelZoom>();
                foreach (GameObject inner in (GameObject[])typeof(GDB_ModdelController).GetField("neidans", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(cup))
                    inner.AddComponent<LiquidVolumeFX.LiquidVolume>();
            }
            foreach (NaDrag cl in made.OfType<NaDrag>())
            {
                cl.gameObject.AddComponent<BoxCollider>();
                cl.transform.position = new Vector3(2, 0, 5);
                cl.targetPos = new GameObject("targetPos").transform;
                cl.targetPos.position = new Vector3(0, 0, 5);
            }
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

        // The dinosaur of the feature tour: the step script sits on the dinosaur's object beside the
        // scripts that send it the steps (drasalor_baolong) and run the model, as in that scene (the
        // engine fills their other fields); its length value (txtLen) is scene data, lost, so a round length stands in.
        static void Dinosaur(Drasalor_JiLongCtl tour)
        {
            GameObject go = tour.gameObject;
            go.AddComponent<AudioSource>();
            go.AddComponent<drasalor_baolongTexts>();
            var rex = go.AddComponent<drasalor_baolong>();
            go.AddComponent<BaolongRunController>();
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
            tour.txtLen = "10";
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

        static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }
    }
}
