// The rig of the top-level lesson scripts of src/: one scene per lesson, named after its root class.
// Each scene has a main camera, the CommonAudioManager, the lesson's objects and, for the AR show
// lessons, the "Interface" object whose ARInterface passes DeviceSupportCheck's result (no AR here)
// to the lesson's checkAREnable and groundPlaneFirstUse, as the scene file binds them. What a scene
// file would hold besides objects (materials, clips, sprites, texts, and the arrays of them) is given
// blank entries, ArrayLength to an array; the engine then fills the remaining object fields.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    public static class TopLessonsRig
    {
        public const int ArrayLength = 10;

        public static void Register()
        {
            Lesson("BallonController", typeof(BallonController));
            Lesson("LaunchController", typeof(LaunchController));
            Lesson("CopterController", typeof(CopterController));
            Lesson("DaFenQiController", typeof(DaFenQiController));
            Lesson("BaolongRunController", typeof(BaolongRunController));
            Lesson("BeStartManager", typeof(BeStartManager), typeof(BeMainUI), typeof(BeModeManager), typeof(BeCount), typeof(BeGesture));
            Lesson("WLStartApp", typeof(WLStartApp), typeof(EngineMainUI1), typeof(EngineModeManager), typeof(PlaneController), typeof(EngineAnimaModelPlay), typeof(EngineTagsManager));
            Lesson("SiStartManager", typeof(SiStartManager), typeof(SiMainUI), typeof(SiModeManager), typeof(SiCount), typeof(SiGesture));
            Lesson("HLPMainUI", typeof(HLPMainUI), typeof(HLPModelManager));
            Lesson("drasalor_danaoController", typeof(drasalor_danaoController));
            Lesson("drasalor_feiController", typeof(drasalor_feiController));
            Lesson("drasalor_gugeController", typeof(drasalor_gugeController));
            Lesson("drasalor_xiaohuaController", typeof(drasalor_xiaohuaController));
            Lesson("drasalor_xueyexunhuanController", typeof(drasalor_xueyexunhuanController));
            Lesson("xitongController", typeof(xitongController));
            Lesson("drasalor_baolong", typeof(drasalor_baolong), typeof(BaolongRunController), typeof(PeiYinAudioManager));
            Lesson("drasalor_BaolongAnimatorSceneController", typeof(drasalor_BaolongAnimatorSceneController), typeof(drasalor_baolongTexts));
            Lesson("drasalor_jilongController", typeof(drasalor_jilongController));
            Lesson("drasalor_chunfen", typeof(drasalor_chunfen));
            Lesson("GameManager", typeof(GameManager));
        }

        // Objects the lessons look up by name, as their scenes hold them.
        static void Shared()
        {
            GameObject cam = new GameObject("Main Camera");
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            GameObject audio = new GameObject("CommonAudioManager");
            audio.AddComponent<AudioSource>();
            audio.AddComponent<CommonAudioManager>();
            GameObject textCanvas = new GameObject("textCanvas");
            textCanvas.AddComponent<Image>();
            Child(textCanvas, "dialog");
            Child(textCanvas, "playImg");
            new GameObject("CommonUICanvas").AddComponent<Canvas>();
        }

        static GameObject Child(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        // What a lesson's own prefabs and objects hold beyond blank entries.
        static void Setup(Component root)
        {
            if (root is GameManager game)
            {
                GameObject card = new GameObject("CardPre");
                Card c = card.AddComponent<Card>();
                c.cardImg = card.AddComponent<Image>();
                c.cardBtn = card.AddComponent<Button>();
                game.CardPre = card;
            }
            if (root is SiModeManager si)
            {
                si.MainMode.game_waike = Child(si.MainMode.gameObject, "game_waike");
                si.MainMode.game_waike.AddComponent<MeshRenderer>();
            }
        }

        // The first type is the lesson's root; the others are the managers of its scene, each on
        // its own object named after it.
        static void Lesson(string scene, params Type[] types)
        {
            SceneTable.Register(scene, () =>
            {
                Shared();
                var roots = new List<Component>();
                foreach (Type t in types)
                {
                    GameObject go = new GameObject(t.Name);
                    go.AddComponent<AudioSource>();
                    roots.Add(go.AddComponent(t));
                }
                foreach (Component c in roots)
                {
                    SceneData(c, roots, 0);
                    Setup(c);
                }
                if (Interface(roots[0]))
                {
                    new GameObject("DeviceSupportCheck").AddComponent<NoARDeviceCheck>();
                }
            });
        }

        // DeviceSupportCheck's part on a device without AR (as on this player): in its Awake, after
        // the lesson's, it reports "no AR" to the Interface object.
        class NoARDeviceCheck : MonoBehaviour
        {
            void Awake()
            {
                GameObject.FindGameObjectWithTag("Interface").GetComponent<ARInterface>().notifyARCheckReuslt(false, null);
            }
        }

        static bool Interface(Component lesson)
        {
            MethodInfo check = lesson.GetType().GetMethod("checkAREnable", new[] { typeof(bool), typeof(Camera) });
            MethodInfo placed = lesson.GetType().GetMethod("groundPlaneFirstUse", Type.EmptyTypes);
            if (check == null && placed == null)
            {
                return false;
            }
            GameObject go = new GameObject("Interface");
            go.tag = "Interface";
            ARInterface inter = go.AddComponent<ARInterface>();
            if (check != null)
            {
                inter.onARCheckAction.AddListener((isAR, camera) => check.Invoke(lesson, new object[] { isAR, camera }));
            }
            if (placed != null)
            {
                inter.onPlacedAction.AddListener(() => placed.Invoke(lesson, null));
            }
            return true;
        }

        // Assets and arrays of a root's serialized fields, as its scene file would give them.
        // A null field of a root's class is wired to that root; one of another of the app's classes
        // gets a child object with that component and its own scene data.
        static void SceneData(Component c, List<Component> roots, int depth)
        {
            for (Type t = c.GetType(); t != null && t.Assembly != typeof(Component).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                    {
                        continue;
                    }
                    object v = f.GetValue(c);
                    if (f.FieldType.IsArray)
                    {
                        Array a = v as Array;
                        if (a == null || a.Length == 0)
                        {
                            a = Entries(c, f.Name, f.FieldType.GetElementType());
                            if (a != null)
                            {
                                f.SetValue(c, a);
                            }
                        }
                    }
                    else if (Asset(f.FieldType) && (v == null || !(UnityEngine.Object)v))
                    {
                        f.SetValue(c, Resources.Load(f.Name, f.FieldType));
                    }
                    else if (v == null && typeof(MonoBehaviour).IsAssignableFrom(f.FieldType) && f.FieldType.Assembly == typeof(Card).Assembly)
                    {
                        Component root = roots.Find(r => f.FieldType.IsInstanceOfType(r));
                        if (root == null && depth < 2 && !f.FieldType.IsAbstract)
                        {
                            root = (Component)Entry(c, f.Name, f.FieldType);
                            SceneData(root, roots, depth + 1);
                        }
                        if (root != null)
                        {
                            f.SetValue(c, root);
                        }
                    }
                }
            }
        }

        static Array Entries(Component owner, string name, Type element)
        {
            if (Entry(owner, name + 0, element) == null)
            {
                return null;
            }
            Array a = Array.CreateInstance(element, ArrayLength);
            for (int i = 0; i < ArrayLength; i++)
            {
                a.SetValue(Entry(owner, name + i, element), i);
            }
            return a;
        }

        // A blank asset, a text, or a child object (with the component asked for).
        static object Entry(Component owner, string name, Type type)
        {
            if (type == typeof(string))
            {
                return name;
            }
            if (type == typeof(GameObject) || (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract))
            {
                GameObject go = new GameObject(name);
                go.transform.SetParent(owner.transform, false);
                return type == typeof(GameObject) ? go : (object)go.AddComponent(type);
            }
            return Asset(type) ? Resources.Load(name, type) : null;
        }

        static bool Asset(Type type)
        {
            return typeof(UnityEngine.Object).IsAssignableFrom(type) && type != typeof(GameObject)
                && !typeof(Component).IsAssignableFrom(type) && !type.IsAbstract;
        }
    }
}
