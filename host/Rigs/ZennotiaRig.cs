// Lesson rig of the ZENNOTIA, C, SM, SN, Shuinian, ShuiDui and jixie lessons: one scene per lesson,
// named after its root class. A scene holds the main camera, the lesson's own objects (each of its
// classes on one root, wired to each other as the scene file would), the UI page data of jixie pages,
// and the AR start (jixie.StartManager or the lesson's StartManager), which the outside AR host
// would call: here it is called in skybox mode one frame after the load.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZENNOTIA;

namespace Host
{
    public static class ZennotiaRig
    {
        public static void Register()
        {
            Jixie("SMStartApp", typeof(SMStartApp), typeof(SMMainUI), typeof(SMModelManager), typeof(SM.SMZhuzhuangManager), typeof(SM.SMPlaneController));
            Jixie("SNStartApp", typeof(SNStartApp), typeof(SNMainUI), typeof(SNModelManager), typeof(SN.SNPlaneController));
            Jixie("StartAppShuinian", typeof(StartAppShuinian), typeof(MainUISuinian), typeof(Suinian_ModelManager), typeof(Shuinian.ShuinianPlaneController));
            Jixie("LGSCStartApp", typeof(LGSCStartApp), typeof(LGSCMainUIManager), typeof(LGSCModeManager), typeof(LGSCZuzhuang), typeof(LGSC.LGSCPlaneController));
            Jixie("JTStartApp", typeof(JTStartApp), typeof(JTMinUI), typeof(JTMondelManager), typeof(JTSPlaneController));
            Jixie("SLPStartApp", typeof(SLPStartApp), typeof(SLPMainUI), typeof(SLPModelManager), typeof(FollowWorldObj1));
            Jixie("StartAppShuiDui", typeof(ShuiDui.StartAppShuiDui), typeof(ShuiDui.MainUIShuidui), typeof(ShuiDui.ModelManagerShuiDui), typeof(ShuiDui.BulletPool));
        }

        static void Jixie(string scene, params Type[] roots)
        {
            SceneTable.Register(scene, () =>
            {
                Camera();
                List<Component> made = Roots(roots);
                foreach (Component c in made)
                    Arrays(c);
                foreach (jixie.UIBaseMachine ui in made.OfType<jixie.UIBaseMachine>())
                    Pages(ui);
                var start = new GameObject("StartManager").AddComponent<jixie.StartManager>();
                start.plane = new Material(Shader.Find("Standard"));
                start.skyboxCamera = UnityEngine.Camera.main.gameObject;
                start.startApp = (StartApp)made[0];
                start.chuchangCube = Renderer("chuchangCube");
                new GameObject("uiTags").AddComponent<EngineTagsManager>();
                EngineLoop.Post(() => start.checkAREnable(false, null));
            });
        }

        static void Camera()
        {
            var cam = new GameObject("Main Camera");
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
        }

        public static GameObject Renderer(string name, GameObject parent = null)
        {
            var go = new GameObject(name);
            if (parent != null)
                go.transform.SetParent(parent.transform, false);
            go.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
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
        // array of GameObject, Material or Component gets blank ones (Count of them); a model has a
        // renderer and the touch rotation that the lessons lock and unlock.
        public const int Count = 6;

        static void Arrays(Component c)
        {
            for (Type t = c.GetType(); t != null && t.Assembly == typeof(StartApp).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.FieldType == typeof(GameObject) || f.FieldType == typeof(Material)) && f.GetValue(c) == null && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                        f.SetValue(c, f.FieldType == typeof(Material) ? (object)new Material(Shader.Find("Standard")) : Renderer(f.Name, c.gameObject));
                    if (f.FieldType == typeof(Button) && f.GetValue(c) == null && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                        f.SetValue(c, Button(f.Name, c.gameObject));
                    Type e = f.FieldType.GetElementType();
                    if (e == null || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) || (f.GetValue(c) is Array a && a.Length > 0))
                        continue;
                    Array v = Array.CreateInstance(e, Count);
                    for (int i = 0; i < Count; i++)
                    {
                        if (e == typeof(GameObject))
                            v.SetValue(Renderer(f.Name + i, c.gameObject), i);
                        else if (e == typeof(Material))
                            v.SetValue(new Material(Shader.Find("Standard")), i);
                        else if (e == typeof(Button))
                            v.SetValue(Button(f.Name + i, c.gameObject), i);
                        else if (typeof(Component).IsAssignableFrom(e) && !e.IsAbstract)
                            v.SetValue(Child(c.gameObject, f.Name + i).AddComponent(e), i);
                    }
                    if (e == typeof(GameObject) || e == typeof(Material) || (typeof(Component).IsAssignableFrom(e) && !e.IsAbstract))
                        f.SetValue(c, v);
                }
            }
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

        // A button with its image (the fill and sprite states read it).
        static Button Button(string name, GameObject parent)
        {
            GameObject go = Child(parent, name);
            Image image = go.AddComponent<Image>();
            Button b = go.AddComponent<Button>();
            b.image = image;
            return b;
        }

        static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        static Text[] Texts(GameObject parent, int n)
        {
            return Enumerable.Range(0, n).Select(i => Child(parent, "tip" + i).AddComponent<Text>()).ToArray();
        }
    }
}
