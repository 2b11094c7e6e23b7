// Lesson rig of the DALVIDOR lessons and the top-level inverted pot: one scene per lesson, named after
// its root class. A scene holds the main camera, the narration object "UIinterface", the tag and page
// managers, and the lesson's own objects (each of its classes on one root, wired to each other as the
// scene file would). Pages that their start class opens start inactive, as in the scene. The outside AR
// host's call StartApp() (or the page's Show()) is made one frame after the load.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DALVIDOR;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    public static class DalvidorRig
    {
        public const int Count = 6;

        public static void Register()
        {
            string[] assemble = { "知识介绍", "结构", "原理", "组装" };
            Lesson("DiantiStartApp", null, typeof(DiantiStartApp), typeof(DiantiMainPage), typeof(ElevatorController), typeof(DiantiCameraController));
            Lesson("GDB_StartApp", new[] { "知识介绍", "结构", "原理" }, typeof(GDB_StartApp), typeof(GDB_UIPage), typeof(GDB_ModdelController));
            Lesson("ZNC_StartApp", assemble, typeof(ZNC_StartApp), typeof(ZNC_UIPage), typeof(GuideCarController), typeof(AssembleUI));
            Lesson("SC_UIPage", new[] { "知识介绍", "结构", "小游戏", "组装" }, typeof(SC_UIPage), typeof(SC_Controller), typeof(AssembleUI), typeof(SC_RiceInfo));
            Lesson("QYL_UIPanel", new[] { "知识介绍", "结构", "操作", "组装" }, typeof(QYL_UIPanel), typeof(QYL_Controller), typeof(AssembleUI));
            Lesson("LockStartApp", null, typeof(LockStartApp), typeof(LockUIPnael), typeof(LockManager), typeof(LockUIMoldelPanel), typeof(LockUitl));
            Lesson("BlockadeStartApp", null, typeof(BlockadeStartApp), typeof(UIBlockadePanel), typeof(Blockade), typeof(DALVIDOR.Assemble.Model.AssembleController));
            Lesson("ClosedSelfStartApp", null, typeof(ClosedSelfStartApp), typeof(ClosedLockUIPanel), typeof(ClosedSelfLock), typeof(DALVIDOR.Assemble.Model.AssembleController));
            Lesson("Stl_AppStart", null, typeof(Stl_AppStart), typeof(Stl_MainPage), typeof(Stl_ModelController), typeof(Stl_GamePage));
            Lesson("Sy_StartApp", null, typeof(Sy_StartApp), typeof(Sy_MainPage), typeof(Sy_ModelController), typeof(Sy_ExpClickButton));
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
                new GameObject("UIinterface");
                var tags = new GameObject("TagManager").AddComponent<TagManager>();
                tags.tags = Enumerable.Range(0, 10).Select(i => Child(tags.gameObject, "tag" + i)).ToArray();

                List<Component> made = roots.Select(t => new GameObject(t.Name).AddComponent(t)).ToList();
                foreach (PouringPot pot in made.OfType<PouringPot>())
                    pot.gameObject.AddComponent<ModelZoom>();
                Wire(made);
                foreach (Component c in made)
                    Fill(c, pageNames);
                var views = made.OfType<BaseView>().ToArray();
                if (views.Length > 0)
                {
                    var ui = new GameObject("PageUIManager").AddComponent<PageUIManager>();
                    ui.viewPages = views;
                    ui.mainView = views.OfType<ElementViewBase>().FirstOrDefault();
                }
                if (made[0] is AppStartBase start)
                {
                    // The page that StartApp shows is still closed, so its Start runs after the data.
                    foreach (Component c in made.Skip(1).Where(c => c.GetType().GetMethod("Show", Type.EmptyTypes) != null))
                        c.gameObject.SetActive(false);
                    EngineLoop.Post(start.StartApp);
                }
                else if (made[0].GetType().GetMethod("Show", Type.EmptyTypes) is MethodInfo show)
                {
                    made[0].gameObject.SetActive(false);
                    EngineLoop.Post(() => show.Invoke(made[0], null));
                }
            });
        }

        // A null serialized field whose type is another root's class is wired to that root.
        static void Wire(List<Component> made)
        {
            foreach (Component c in made)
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
                if (f.GetValue(c) == null && (ft == typeof(GameObject) || ft == typeof(Material) || ft == typeof(Button)))
                    f.SetValue(c, Make(ft, f.Name, c.gameObject));
                Type e = ft.GetElementType();
                if (e == null || (f.GetValue(c) is Array a && a.Length > 0))
                    continue;
                if (e != typeof(GameObject) && e != typeof(Material) && e != typeof(Button) && !(typeof(Component).IsAssignableFrom(e) && !e.IsAbstract))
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
            GameObject go = Child(parent, name);
            if (t == typeof(GameObject))
            {
                go.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
                go.AddComponent<Animation>();
                go.AddComponent<LeanTouchRotateX>();
                return go;
            }
            if (t == typeof(Button))
                go.AddComponent<Button>().image = go.AddComponent<Image>();
            return go.GetComponent(t) ?? go.AddComponent(t);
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
