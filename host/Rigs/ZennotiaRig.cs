// Lesson rig of the ZENNOTIA, C, SM, SN, Shuinian, ShuiDui and jixie lessons: one scene per lesson,
// named after its root class. A scene holds the main camera, the lesson's own objects (each of its
// classes on one root, wired to each other as the scene file would), the narration object, the UI
// page data of jixie pages, the AR start (jixie.StartManager or the lesson's StartManager) and what
// every lesson scene holds (LessonScene), whose AR check tells the StartManager's checkAREnable
// "no AR" (skybox mode).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZENNOTIA;
using static Host.SceneParts;

namespace Host
{
    public static class ZennotiaRig
    {
        public static void Register()
        {
            Jixie("SMStartApp", typeof(SMStartApp), typeof(SMMainUI), typeof(SMModelManager), typeof(SM.SMZhuzhuangManager), typeof(SM.SMPlaneController));
            Jixie("SNStartApp", typeof(SNStartApp), typeof(SNMainUI), typeof(SNModelManager), typeof(SN.SNPlaneController), typeof(SNOnTrageer), typeof(SNOnTrageer1));
            Jixie("StartAppShuinian", typeof(StartAppShuinian), typeof(MainUISuinian), typeof(Suinian_ModelManager), typeof(Shuinian.ShuinianPlaneController));
            Jixie("LGSCStartApp", typeof(LGSCStartApp), typeof(LGSCMainUIManager), typeof(LGSCModeManager), typeof(LGSCZuzhuang), typeof(LGSC.LGSCPlaneController));
            Jixie("JTStartApp", typeof(JTStartApp), typeof(JTMinUI), typeof(JTMondelManager), typeof(JTSPlaneController));
            Jixie("SLPStartApp", typeof(SLPStartApp), typeof(SLPMainUI), typeof(SLPModelManager), typeof(FollowWorldObj1));
            Jixie("StartAppShuiDui", typeof(ShuiDui.StartAppShuiDui), typeof(ShuiDui.MainUIShuidui), typeof(ShuiDui.ModelManagerShuiDui), typeof(ShuiDui.BulletPool));
            Element("ZENNOTIA.StartManager", "uiInterface", typeof(ZENNOTIA.StartManager), typeof(ZENNOTIA.MainUI), typeof(ZENNOTIA.ModeManager), typeof(dianji), typeof(HandTopicUI), typeof(ZENNOTIA.Gesture), typeof(HintUI), typeof(FingerController), typeof(FollowWorldObj));
            Element("C.StartManager", "UIinterface", typeof(C.StartManager), typeof(C.MainUI), typeof(C.ModeManager), typeof(C.F_atom), typeof(HandTopicUI), typeof(C.Gesture), typeof(C.HintUI));
        }

        // The copper and nitrogen element scenes: the camera (and the experiment camera, off), the
        // narration object under the name the lesson finds it by, the atom group in front of the
        // camera with the main atom and the second atom that is dragged (its bond points, or the
        // one bond point of N, one atom width away), the hand hint with its hand image, and the
        // lesson's StartManager, told "no AR" by the scene's AR check (LessonScene).
        static void Element(string scene, string narration, params Type[] roots)
        {
            SceneTable.Register(scene, () =>
            {
                Camera();
                EngineLoop.Post(DalvidorRig.JoinButtons);
                var apple = new GameObject("AppleCamera");
                apple.AddComponent<Camera>();
                apple.SetActive(false);
                Narration(narration);
                new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
                var atom = new GameObject("Game_Atom");
                atom.transform.position = new Vector3(0, 0, 2);
                string ns = roots[0].Namespace;
                Type atomType = roots[0].Assembly.GetType(ns + ".yuansu"), dragType = roots[0].Assembly.GetType(ns + ".Drag");
                Type rotate = ns == "C" ? typeof(C.LeanTouchRotateX) : typeof(LeanTouchRotateX);
                Component main = Atom(atomType, "MainMode", atom, Vector3.zero, 0.005f);
                Component second = Atom(atomType, "N_Mode", atom, new Vector3(0.35f, 0, 0), 0.05f);
                Component drag = second.gameObject.AddComponent(dragType);
                List<Component> made = Roots(roots);
                Hand(made.OfType<HandTopicUI>().First(), second.transform);
                foreach (Component c in made.Append(drag))
                {
                    Set(c, "MainMode", main);
                    Set(c, "mainModel", main);
                    Set(c, "N_Mode", second);
                    Set(c, "Game_Atom", atom);
                    Set(c, "skyboxCamera", UnityEngine.Camera.main.gameObject);
                    Set(c, "AppleCamera", apple);
                    Set(c, "AppleCamera", apple.GetComponent<Camera>());
                    Set(c, "MainCamera", UnityEngine.Camera.main);
                    Set(c, "Lean_01", main.GetComponent(rotate));
                    Set(c, "Lean_01", new[] { main.GetComponent<C.LeanTouchRotateX>() });
                }
                if (made[2] is ZENNOTIA.ModeManager cu)
                    cu.Pos = new[] { Child(second.gameObject, "Pos0").transform };
                if (made[2] is C.ModeManager n)
                    n.Pos = Child(atom, "Pos").transform;
                foreach (Component c in made.Append(main).Append(second).Append(drag))
                    Arrays(c);
                // The iron block (with its collider) is lowered and lifted by a click on it.
                foreach (dianji d in made.OfType<dianji>())
                {
                    d.game_01.AddComponent<BoxCollider>();
                    DalvidorRig.OnClick(d.game_01, d.shiyan);
                }
                foreach (Transform pos in made[2] is ZENNOTIA.ModeManager m ? m.Pos : new[] { ((C.ModeManager)made[2]).Pos })
                    pos.localPosition = new Vector3(pos.parent == atom.transform ? -0.3f : -0.1f, 0, 0);
                // The bond effects are Standard Assets particle prefabs, scaled down to the atoms.
                foreach (ParticleSystem fx in made[2] is ZENNOTIA.ModeManager mm ? mm.Part_lizhi : new ParticleSystem[0])
                {
                    Child(fx.gameObject, "sparks").AddComponent<ParticleSystem>();
                    fx.gameObject.AddComponent<UnityStandardAssets.Effects.ParticleSystemMultiplier>().multiplier = 0.5f;
                }
                LessonScene.Common(atom, made);
            });
        }

        // The hand hint with its hand image, moving from its place to the atom to drag.
        public static void Hand(HandTopicUI hand, Transform target)
        {
            GameObject img = Child(Child(hand.gameObject, "hand"), "img");
            Set(hand, "startPos", img.transform.parent);
            Set(hand, "endPos", target);
        }

        // The narration object, found by the name the lesson gives: a PeiYinAudioManager with blank
        // clips.
        public static void Narration(string name)
        {
            var voice = new GameObject(name).AddComponent<PeiYinAudioManager>();
            voice.audioPlayer = voice.gameObject.AddComponent<AudioSource>();
            voice.anuclips = Enumerable.Range(0, Count).Select(i => new PeiYinAudioManager.AniAudioData { ac = new AudioClip { name = "voice" + i } }).ToArray();
        }

        static Component Atom(Type type, string name, GameObject parent, Vector3 at, float radius)
        {
            GameObject go = Renderer(name, parent);
            go.AddComponent(type.Namespace == "C" ? typeof(C.LeanTouchRotateX) : typeof(LeanTouchRotateX));
            go.transform.localPosition = at;
            SphereCollider sphere = go.AddComponent<SphereCollider>();
            sphere.radius = radius;
            Component c = go.AddComponent(type);
            Set(c, "Sphere_Collider", sphere);
            Set(c, "Anim_qiu", go.AddComponent<Animation>());
            return c;
        }

        static void Set(object target, string field, object value)
        {
            FieldInfo f = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null && f.FieldType.IsInstanceOfType(value))
                f.SetValue(target, value);
        }

        static void Jixie(string scene, params Type[] roots)
        {
            SceneTable.Register(scene, () =>
            {
                Camera();
                List<Component> made = Roots(roots);
                Narration("UIinterface");
                foreach (SN.SNPlaneController sn in made.OfType<SN.SNPlaneController>())
                    Spoons(sn, made.OfType<SNMainUI>().First(), made.OfType<SNOnTrageer>().First());
                // The wood blocks' simple assembly reads their ninth part (Game_Zhi[8]).
                foreach (JTMondelManager jt in made.OfType<JTMondelManager>())
                    jt.Game_Zhi = Enumerable.Range(0, 9).Select(i => Renderer("Game_Zhi" + i, jt.gameObject)).ToArray();
                foreach (JTSPlaneController jt in made.OfType<JTSPlaneController>())
                    WoodBlocks(jt, made.OfType<JTMinUI>().First());
                // The self-assembly's parts: SM's types one to three, LGSC's and Shuinian's Chen1 to
                // Chen4; their buttons are the strip's, their pieces the model's (Game_Model).
                foreach (SM.SMPlaneController p in made.OfType<SM.SMPlaneController>())
                    p.Zhuzhuang.btn1 = Assembly(p, typeof(SMDrag), typeof(SMOnTrageer), 3, p.Zhuzhuang, () => p.Zhuzhuang.Game_Main);
                foreach (LGSCZuzhuang z in made.OfType<LGSCZuzhuang>())
                    z.btn1 = Assembly(made.OfType<LGSC.LGSCPlaneController>().First(), typeof(LGSCDrag), typeof(LGSCOnTrageer), 4, z, () => z.Game_Main);
                foreach (Suinian_ModelManager m in made.OfType<Suinian_ModelManager>())
                    made.OfType<MainUISuinian>().First().btn1 = Assembly(made.OfType<Shuinian.ShuinianPlaneController>().First(), typeof(ShuinianDrag), typeof(ShuinianOnTrageer), 4, m, () => m.Main);
                foreach (Component c in made)
                    Arrays(c);
                // ShuiDui's inner model (Game_Rotation[1]) zooms as it turns; a press in the
                // experiment switches both.
                foreach (ShuiDui.ModelManagerShuiDui sd in made.OfType<ShuiDui.ModelManagerShuiDui>())
                    DalvidorRig.Zoom<EngineModelZoom>(sd.Game_Rotation[1], true);
                // SM's turn button runs the model while it is held.
                foreach (SMMainUI sm in made.OfType<SMMainUI>())
                {
                    DalvidorRig.On(sm.Btn_Zhuandong.gameObject, EventTriggerType.PointerDown, () => sm.LongPress(true));
                    DalvidorRig.On(sm.Btn_Zhuandong.gameObject, EventTriggerType.PointerUp, () => sm.LongPress(false));
                }
                EngineTagsManager tags = Tags(5);
                foreach (jixie.UIBaseMachine ui in made.OfType<jixie.UIBaseMachine>())
                {
                    Pages(ui);
                    ui.togManger = tags;
                    Under(ui.GetPage(UIPageType.结构).pageObj, ui, "nextBtn", "preBtn");
                }
                // Each page's own controls are on it and shown with it: SM's drum and turn buttons,
                // LGSC's pedals and Shuinian's water buttons on the experiment page; the assembly (its
                // pause, self-assembly, again and finish, and its strip with the part buttons) and
                // ShuiDui's water buttons on the principle page; the spoon compass's page buttons on
                // its home panel, the pick-up button on its principle panel and the spoon game's tray
                // (with the spoon buttons) and its buttons on the game panel.
                foreach (SMMainUI sm in made.OfType<SMMainUI>())
                {
                    Under(sm.GetPage(UIPageType.实验).pageObj, sm, "Btn_GUwu", "Btn_Zhuandong", "Imag_Dianji");
                    AssemblyPage(sm.GetPage(UIPageType.原理).pageObj, sm.Zhuzhuang, new[] { "ZailaiyichiBtn" }, "Btn_Zanting", "Btn_ZhijiPingzhuang");
                }
                foreach (LGSCMainUIManager lg in made.OfType<LGSCMainUIManager>())
                {
                    Under(lg.GetPage(UIPageType.实验).pageObj, lg, "Btn_Zuo", "Btn_You");
                    AssemblyPage(lg.GetPage(UIPageType.原理).pageObj, lg.Zhuzhuang, new[] { "ZailaiyichiBtn" }, "Btn_Zanting", "Btn_ZhijiPingzhuang");
                }
                foreach (MainUISuinian sn in made.OfType<MainUISuinian>())
                {
                    Under(sn.GetPage(UIPageType.实验).pageObj, sn, "Btn_Jia", "Btn_Jian");
                    AssemblyPage(sn.GetPage(UIPageType.原理).pageObj, sn, new[] { "pingzhuangBtn", "pzCsBtn" }, "Btn_zanting", "Btn_zhijizhuzhuang");
                }
                foreach (ShuiDui.MainUIShuidui sd in made.OfType<ShuiDui.MainUIShuidui>())
                    Under(sd.GetPage(UIPageType.原理).pageObj, sd, "Btn_Jia", "Btn_Jian");
                foreach (SNMainUI sn in made.OfType<SNMainUI>())
                {
                    Under(sn.Panel[0], sn, "Btn_Yuanli", "Btn_Xiaoyouxi");
                    Under(sn.Panel[1], sn, "Btn_naqi");
                    Under(sn.RecttransForm, sn, "btn1");
                    Under(sn.Panel[2], sn, "RecttransForm", "Btn_Zuzhuang", "Btn_Zuzhuangkai");
                }
                foreach (JTMinUIBase ui in made.OfType<JTMinUIBase>())
                    Pages(ui);
                foreach (SLPMainUI slp in made.OfType<SLPMainUI>())
                {
                    // The texts of the three compass types, the making steps and their tips.
                    slp.Star_Leixing = new[] { "类型1", "类型2", "类型3" };
                    slp.Star_ZhijiPingzhuang = new[] { "制作1", "制作2", "制作3" };
                    slp.Star_Tishi = new[] { "提示1", "提示2", "提示3" };
                }
                // The water compass's parts clicked in the making steps (the needle, the float and
                // the bowls) have their colliders; a click on the needle, the float or the second
                // bowl runs its step.
                foreach (SLPModelManager slp in made.OfType<SLPModelManager>())
                {
                    foreach (GameObject part in slp.Wan.Append(slp.Z).Append(slp.DXC))
                        part.AddComponent<BoxCollider>();
                    DalvidorRig.OnClick(slp.Z, slp.ZZFF_ModelOnClick);
                    DalvidorRig.OnClick(slp.DXC, slp.DXCOnClick);
                    DalvidorRig.OnClick(slp.Wan[1], slp.WanOnClick);
                }
                // A click on the spoon compass's spoon swings it; one on the wood blocks' bulb,
                // flashing once they are assembled, lights it.
                foreach (SNModelManager sn in made.OfType<SNModelManager>())
                    DalvidorRig.OnClick(sn.Game_Shao, sn.ShaoDonhuaOnClick);
                foreach (JTMondelManager jt in made.OfType<JTMondelManager>())
                    DalvidorRig.OnClick(jt.D, jt.PingzhuangOnClick);
                var start = new GameObject("StartManager").AddComponent<jixie.StartManager>();
                start.plane = new Material(Shader.Find("Standard"));
                start.skyboxCamera = UnityEngine.Camera.main.gameObject;
                start.startApp = (StartApp)made[0];
                start.chuchangCube = Renderer("chuchangCube");
                LessonScene.Common(made[0].gameObject, new[] { start });
            });
        }

        // The structure page's callout labels (TagItem, one per structure page; the page shows its
        // own), each on a part of the model 5 in front of the camera, the model facing the camera.
        static EngineTagsManager Tags(int n)
        {
            var tags = new GameObject("uiTags").AddComponent<EngineTagsManager>();
            var model = new GameObject("tagModel");
            model.transform.position = new Vector3(0, 0, 5);
            model.transform.rotation = Quaternion.Euler(0, 180, 0);
            tags.index = Enumerable.Range(0, n).Select(i =>
            {
                GameObject tag = Child(tags.gameObject, "tag" + i);
                tag.AddComponent<RectTransform>();
                var item = tag.AddComponent<TagLineItem.TagItem>();
                Child(tag, "Circle").AddComponent<RectTransform>().gameObject.AddComponent<Image>();
                item.targets = new[] { Child(model, "part" + i).transform };
                item.character = model.transform;
                return tag;
            }).ToArray();
            return tags;
        }

        // The spoon-picking game of the spoon compass: the four spoons shaozi_1..4 of their spoon
        // types (hidden until dragged from their buttons, whose EventTrigger joins their begin and
        // end drag to the spoon), 10 in front of the camera and below, and the compass board
        // (SNOnTrageer's trigger) above them, where a spoon is dropped (dragged at its depth, bujian).
        static readonly SN.PlaneType[] SpoonTypes = { SN.PlaneType.长柄勺子, SN.PlaneType.直柄无勺池小勺, SN.PlaneType.平底勺子, SN.PlaneType.王振泽先生复原司南 };

        static void Spoons(SN.SNPlaneController planes, SNMainUI ui, SNOnTrageer board)
        {
            board.transform.position = new Vector3(0, 2, 10);
            board.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            board.Pos = Child(board.gameObject, "Pos").transform;
            planes.planes = SpoonTypes.Select((type, i) =>
            {
                var spoon = new GameObject("shaozi_" + (i + 1));
                spoon.transform.position = new Vector3(i * 2 - 3, -3, 10);
                spoon.AddComponent<BoxCollider>();
                spoon.AddComponent<Rigidbody>().isKinematic = true;
                SNDrag drag = spoon.AddComponent<SNDrag>();
                drag.Index = type;
                drag.bujian = board.transform;
                drag.Image = Button("spoonBtn" + (i + 1), ui.gameObject);
                DalvidorRig.On(drag.Image.gameObject, EventTriggerType.BeginDrag, drag.BeginDrag);
                DalvidorRig.On(drag.Image.gameObject, EventTriggerType.EndDrag, () => drag.EndDrag((int)type));
                spoon.SetActive(false);
                return new SN.ZuZhuang { onDrag = drag, btn = drag.Image, _type = type };
            }).ToArray();
            ui.snDrag = planes.planes.Select(z => z.onDrag).ToArray();
            ui.btn1 = planes.planes.Select(z => z.btn).ToArray();
        }

        // The wood blocks' simple assembly: one part of each type (C, B1, B2, A1-A5, D; hidden under
        // Game_Paren until dragged) with its slot on the slot layer, 5 in front of the camera (only
        // C's shown; each part put in shows the next), and the tray's buttons, one per letter, whose
        // drag (JTSDragUI) moves the group's current part and whose drop puts it in the slot below.
        static void WoodBlocks(JTSPlaneController planes, JTMinUI ui)
        {
            planes.Game_Paren = Child(planes.gameObject, "Game_Paren");
            ui.RecttransForm = Child(ui.gameObject, "RecttransForm");
            planes.planes = Enum.GetValues(typeof(JTSPlaneType)).Cast<JTSPlaneType>().Skip(1).Select((type, i) =>
            {
                GameObject slot = Renderer("slot" + type, planes.gameObject);
                slot.transform.position = new Vector3(i % 3 * 1.5f - 1.5f, i / 3 * 1.5f - 1.5f, 5);
                slot.layer = LayerMask.NameToLayer("layername");
                slot.AddComponent<BoxCollider>();
                slot.SetActive(type == JTSPlaneType.C);
                GameObject piece = Renderer("piece" + type, planes.Game_Paren);
                piece.AddComponent<BoxCollider>();
                JTSDrag drag = piece.AddComponent<JTSDrag>();
                drag.typeIndex = type;
                drag.bujian = slot.transform;
                JTSOnTrageer onTra = slot.AddComponent<JTSOnTrageer>();
                onTra.thisType = type;
                return new JTSZuZhuang { OnTra = onTra, onDrag = drag, _type = type, zujian = new[] { piece } };
            }).ToArray();
            ui.btn1 = planes.planes.GroupBy(z => z._type.ToString()[0]).Select(g =>
            {
                Button b = Button("tray" + g.Key, ui.RecttransForm);
                JTSDragUI tray = b.gameObject.AddComponent<JTSDragUI>();
                tray.Drag = g.Select(z => z.onDrag).ToArray();
                tray.IndexType = g.First()._type;
                foreach (JTSZuZhuang z in g)
                    z.btn = b;
                return b;
            }).ToArray();
        }

        // A drag-and-drop assembly (the jet engine's, SM's, LGSC's, Shuinian's): per part type (1 to
        // n), the part to drag (hidden until dragged, below the model, 10 in front of the camera) and
        // its place in the model (a trigger with the OnTrageer, above it; the part is dragged at its
        // depth, bujian, also once the model is turned), the pieces it recolours and
        // its button (whose EventTrigger joins its begin and end drag to the part), as the scene lists
        // them in the controller's planes; the buttons are returned. The pieces, together, are the
        // model whose look the lesson sets (the model owner's field, Game_Model unless named). Once the
        // scene has its objects, the places with their pieces are under the parent that the lesson
        // turns.
        public static Button[] Assembly(Component planes, Type drag, Type onTrageer, int n, Component model, Func<GameObject> turned, string modelField = "Game_Model")
        {
            FieldInfo list = planes.GetType().GetField("planes");
            Type entry = list.FieldType.GetElementType(), type = drag.GetField("typeIndex").FieldType;
            Array all = Array.CreateInstance(entry, n);
            var buttons = new Button[n];
            var look = new List<GameObject>();
            for (int i = 0; i < n; i++)
            {
                int index = i + 1;
                object t = Enum.ToObject(type, index);
                GameObject part = Child(planes.gameObject, "part" + index);
                part.transform.position = new Vector3(i * 3, -3, 10);
                part.AddComponent<BoxCollider>();
                part.AddComponent<Rigidbody>().isKinematic = true;
                Component d = part.AddComponent(drag);
                drag.GetField("typeIndex").SetValue(d, t);
                part.SetActive(false);
                GameObject place = Child(planes.gameObject, "place" + index);
                place.transform.position = new Vector3(i * 3, 3, 10);
                drag.GetField("bujian").SetValue(d, place.transform);
                place.AddComponent<BoxCollider>().isTrigger = true;
                onTrageer.GetField("thisType").SetValue(place.AddComponent(onTrageer), t);
                GameObject[] pieces = { Child(place, "piece0"), Child(place, "piece1") };
                Array.ForEach(pieces, p => p.AddComponent<MeshRenderer>());
                look.AddRange(pieces);
                Button btn = buttons[i] = Button("btn" + index, planes.gameObject);
                var end = (UnityAction<int>)Delegate.CreateDelegate(typeof(UnityAction<int>), d, "EndDrag");
                DalvidorRig.On(btn.gameObject, EventTriggerType.BeginDrag, (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), d, "BeginDrag"));
                DalvidorRig.On(btn.gameObject, EventTriggerType.EndDrag, () => end(index));
                object z = Activator.CreateInstance(entry);
                foreach ((string field, object value) in new[] { ("onDrag", (object)d), ("btn", btn), ("_type", t), ("zujian", pieces) })
                    entry.GetField(field).SetValue(z, value);
                all.SetValue(z, i);
            }
            list.SetValue(planes, all);
            model.GetType().GetField(modelField).SetValue(model, look.ToArray());
            EngineLoop.Post(() => Array.ForEach(planes.GetComponentsInChildren(onTrageer), place => place.transform.SetParent(turned().transform)));
            return buttons;
        }

        // The main camera, and the touch input that turns the models (LeanTouch, made before them, so
        // that its fingers are read in the frame they change); the camera is returned (the DALVIDOR and
        // top-level scenes make theirs here too).
        public static GameObject Camera()
        {
            var cam = new GameObject("Main Camera");
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            new GameObject("LeanTouch").AddComponent<Lean.Touch.LeanTouch>();
            return cam;
        }

        public static GameObject Renderer(string name, GameObject parent = null, bool turned = false)
        {
            var go = new GameObject(name);
            if (parent != null)
                go.transform.SetParent(parent.transform, false);
            go.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
            if (turned)
                go.AddComponent<LeanTouchRotateX>();
            return go;
        }

        // One root object per class; a null serialized field whose type is another root's class is
        // wired to that root.
        static List<Component> Roots(Type[] roots)
        {
            List<Component> made = roots.Select(t => new GameObject(t.Name).AddComponent(t)).ToList();
            foreach (Component c in made)
            {
                for (Type t = c.GetType(); t != null && t.Assembly == typeof(StartApp).Assembly; t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        Component other = made.FirstOrDefault(o => o != c && f.FieldType.IsInstanceOfType(o));
                        if (other != null && f.GetValue(c) == null && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                            f.SetValue(c, other);
                    }
                }
            }
            return made;
        }

        // The scene's models, materials and UI parts: each null GameObject or Material and each empty
        // array of GameObject, Material, Sprite or Component gets blank ones (Count of them); a model
        // has a renderer, and the touch rotation where the lesson locks and unlocks it.
        public const int Count = 6;

        static void Arrays(Component c)
        {
            for (Type t = c.GetType(); t != null && t.Assembly == typeof(StartApp).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.FieldType == typeof(GameObject) || f.FieldType == typeof(Material)) && f.GetValue(c) == null && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                        f.SetValue(c, f.FieldType == typeof(Material) ? (object)new Material(Shader.Find("Standard")) : Renderer(f.Name, c.gameObject, Turned(f)));
                    if (f.FieldType == typeof(Button) && f.GetValue(c) == null && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                        f.SetValue(c, Button(f.Name, c.gameObject));
                    Type e = f.FieldType.GetElementType();
                    if (e == null || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) || (f.GetValue(c) is Array a && a.Length > 0))
                        continue;
                    Array v = Array.CreateInstance(e, Count);
                    for (int i = 0; i < Count; i++)
                    {
                        if (e == typeof(GameObject))
                            v.SetValue(Renderer(f.Name + i, c.gameObject, Turned(f)), i);
                        else if (e == typeof(Material))
                            v.SetValue(new Material(Shader.Find("Standard")), i);
                        else if (e == typeof(Button))
                            v.SetValue(Button(f.Name + i, c.gameObject), i);
                        else if (e == typeof(Sprite))
                            v.SetValue(new Sprite { name = f.Name + i }, i);
                        else if (typeof(Component).IsAssignableFrom(e) && !e.IsAbstract)
                            v.SetValue(Child(c.gameObject, f.Name + i).AddComponent(e), i);
                    }
                    if (e == typeof(GameObject) || e == typeof(Material) || e == typeof(Sprite) || (typeof(Component).IsAssignableFrom(e) && !e.IsAbstract))
                        f.SetValue(c, v);
                }
            }
        }

        // The owner's controls (its fields: each a control or an object, or an array of them) put
        // under the page.
        static void Under(GameObject page, Component owner, params string[] fields)
        {
            foreach (string name in fields)
            {
                object v = owner.GetType().GetField(name).GetValue(owner);
                foreach (object part in v as Array ?? new[] { v })
                    (part as GameObject ?? ((Component)part).gameObject).transform.SetParent(page.transform, false);
            }
        }

        // An assembly on its page: its buttons (named by the owner), its opening panel, its
        // finish panel (hidden until the last part is placed, at scale 0, from which it grows, with
        // the "again" buttons on it) and its strip, with the part buttons on the strip.
        public static void AssemblyPage(GameObject page, Component owner, string[] again, params string[] buttons)
        {
            Under((GameObject)owner.GetType().GetField("RecttransForm").GetValue(owner), owner, "btn1");
            var wancheng = (GameObject)owner.GetType().GetField("wancheng").GetValue(owner);
            Under(wancheng, owner, again);
            wancheng.SetActive(false);
            wancheng.transform.localScale = Vector3.zero;
            Under(page, owner, buttons.Concat(new[] { "pingzhuang", "wancheng", "RecttransForm" }).ToArray());
        }

        // The page data of a jixie page: the four pages, five structure texts, one of each other,
        // and the tip labels.
        static void Pages(jixie.UIBaseMachine ui)
        {
            var types = new[] { UIPageType.知识介绍, UIPageType.结构, UIPageType.原理, UIPageType.实验 };
            ui.pages = types.Select(p => new jixie.TablePage
            {
                pageName = p,
                pageObj = Child(ui.gameObject, p.ToString()),
                topTips = new[] { "" },
                describe = Enumerable.Repeat("", p == UIPageType.结构 ? 5 : 1).ToArray(),
                bottomTips = new[] { "" },
            }).ToArray();
            ui.mainPageTips = Texts(ui.gameObject, 1);
            ui.structPageTips = Texts(ui.gameObject, 2);
            ui.principlePageTips = Texts(ui.gameObject, 1);
            ui.experimentPageTips = Texts(ui.gameObject, 2);
        }

        // The page data of the wood-block pages: the three pages, a title and a text for each of the
        // 13 demo steps, and the title and text labels of each page.
        static void Pages(JTMinUIBase ui)
        {
            ui.Pages = Enum.GetValues(typeof(JTMinUIBase.JTMType)).Cast<JTMinUIBase.JTMType>().Select(p => new JTMinUIBase.TablePage
            {
                type = p,
                pageObj = Child(ui.gameObject, p.ToString()),
                DINGbu = Enumerable.Range(1, 13).Select(i => p + " " + i).ToArray(),
                Miaoshu = Enumerable.Repeat("", 13).ToArray(),
            }).ToArray();
            ui.mainPageTips = Texts(ui.gameObject, 2);
            ui.structPageTips = Texts(ui.gameObject, 2);
            ui.principlePageTips = Texts(ui.gameObject, 2);
        }

        // A button with its image (the fill and sprite states read it).
        static Button Button(string name, GameObject parent)
        {
            GameObject go = Child(parent, name);
            Image image = go.AddComponent<Image>();
            Button b = go.AddComponent<Button>();
            b.image = image;
            return b;
        }

        static Text[] Texts(GameObject parent, int n)
        {
            return Enumerable.Range(0, n).Select(i => Child(parent, "tip" + i).AddComponent<Text>()).ToArray();
        }
    }
}
