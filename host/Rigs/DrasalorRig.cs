// Lesson rig of the DRASALOR lessons (DRASALOR.App, DRASALOR.EVVETO and the top-level lessons on
// DRASALOR.Core): one scene per lesson root class (every non-abstract CharacterBase), named after it.
// A scene holds the main camera (tagged MainCamera), the shadow plane, the managers (AppMgr adds
// MgrCenter; UIMgr, CharacterMgr, SceneMgr, AudioMgr), the lesson's texts (PhysicsTextData) with the
// narration clips named after its pages, the lesson root on the object "Character" under the plane,
// and its panels: the main panel "MainPanel" (<Lesson>MainPanel, else ChemistryAppMainPanel for
// chemistry lessons, else PhysicsAppMainPanel) and each panel class of the lesson's namespace named
// <Lesson><PanelName>, on an object named <PanelName> (e.g. AmpereRuleOperatePanel on "OperatePanel").
// Panels and the root get the children they look up by name: each identifier-like string literal of
// their classes (and of their App bases) becomes a child (a path "a/b" nested children), with a
// Button, Text, Image, Slider or Toggle by its suffix, digits aside (the root's other children are
// its models, with an Animation). After the build the AR layer's no-AR start runs:
// SceneMgr.CheckARCallBack(false, null), posted at the load so that it runs after Start; it opens
// MainPanel and shows the character. The root and the panels also get the scene data their code
// reads (SceneData): each array of objects or assets that it indexes by a constant is sized to hold
// that index, with blank placeholders; each label that it parses as a number shows the number it
// resets the label to (else 0); each asset field a blank asset named after it; each arc or circle
// slider the handle beside it; each field of a shared panel type (below; e.g. PhysicsGuidePanel, which
// the lesson gets by UIPanelName) that panel, on the object of its UIPanelName; and a step-table lesson
// (CharacterCurrencyController) one step per page of each section, playing the clip named after the
// page ("Concept0"); each text picker (ChemistryItemCheck) its row prefab and one entry, its name;
// the models in Hidden are hidden. Every child the rig makes is a blank placeholder; a button has
// its label (a child Text showing 0, as the lessons' keypad keys), and the helper scripts a
// lesson's models carry (Helpers) have the objects they find by name.
// Each App panel that no lesson holds as its own (the shared panels, e.g. PhysicsSortShowPanel, and
// the panel-only MagneticAndWireOperatePanel) also has a scene of its own, named after it: the
// managers, texts and the panel on the object of its UIPanelName, closed until opened.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using DRASALOR.App;
using DRASALOR.App.Character;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    public static partial class DrasalorRig
    {
        public const int Pages = 4;
        public static readonly string[] Sections = { "Introduce", "Concept", "App", "Extend" };

        static readonly Assembly App = typeof(CharacterBase).Assembly;
        static readonly HashSet<string> Reserved = new HashSet<string>(Enum.GetNames(typeof(UIPanelName)))
        {
            "Character", "Main Camera", "MainCamera", "shadowPlane", "DrasalorMgr", "TextData", "Interface",
        };
        static readonly BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public
            | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // Helper scripts that a lesson's models carry, whose named objects the scene holds.
        static readonly Dictionary<string, Type> Helpers = new Dictionary<string, Type>
        {
            ["KnowElectricityMeterController"] = typeof(DianNengBiaoController),
        };

        // Models that a lesson's scene holds hidden at the start (its formula quizzes).
        static readonly Dictionary<string, string[]> Hidden = new Dictionary<string, string[]>
        {
            ["AtomicStructure"] = new[] { "gongshiH", "gongshiC", "gongshiNA" },
        };

        static Type[] types;

        static Type[] Types
        {
            get
            {
                if (types == null)
                {
                    try
                    {
                        types = App.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        types = e.Types.Where(t => t != null).ToArray();
                    }
                }
                return types;
            }
        }

        public static void Register()
        {
            Type[] lessons = Types.Where(t => t.IsClass && !t.IsAbstract && typeof(CharacterBase).IsAssignableFrom(t)).ToArray();
            foreach (Type t in lessons)
            {
                Type root = t;
                SceneTable.Register(t.Name, () => Build(root));
            }
            var prefixes = new HashSet<string>(lessons.Select(t => Prefix(t.Name)));
            Shared = new HashSet<Type>(Types.Where(t => t.IsClass && !t.IsAbstract && typeof(UIBase).IsAssignableFrom(t)
                && t.Namespace == "DRASALOR.App" && !prefixes.Any(t.Name.StartsWith)));
            foreach (Type p in Shared)
            {
                Type panel = p;
                SceneTable.Register(p.Name, () =>
                {
                    Managers();
                    Panel(PanelName(panel.Name), panel);
                });
            }
        }

        // The App panels that no lesson holds as its own: shared ones and panel-only lessons.
        static HashSet<Type> Shared = new HashSet<Type>();

        static SceneMgr Managers()
        {
            var mgr = new GameObject("DrasalorMgr");
            mgr.AddComponent<AppMgr>();
            mgr.AddComponent<UIMgr>();
            mgr.AddComponent<CharacterMgr>();
            AudioMgr audio = mgr.AddComponent<AudioMgr>();
            Texts(new GameObject("TextData").AddComponent<PhysicsTextData>(), audio);
            return mgr.AddComponent<SceneMgr>();
        }

        // The UIPanelName a panel class is named for: AmpereRuleOperatePanel -> OperatePanel.
        static string PanelName(string rest)
        {
            return Enum.GetNames(typeof(UIPanelName)).Where(rest.EndsWith).OrderByDescending(n => n.Length).FirstOrDefault() ?? rest;
        }

        public static void Build(Type root)
        {
            var cam = new GameObject("Main Camera");
            cam.tag = "MainCamera";
            Camera camera = cam.AddComponent<Camera>();
            var plane = new GameObject("shadowPlane");
            SceneMgr sceneMgr = Managers();

            var character = new GameObject("Character");
            character.transform.SetParent(plane.transform, false);
            Children(character.transform, root, true);
            if (Helpers.TryGetValue(root.Name, out Type helper))
                Children(character.transform, helper, false);
            Component lesson = character.AddComponent(root);
            foreach (string h in Hidden.TryGetValue(root.Name, out string[] hidden) ? hidden : new string[0])
            {
                GameObject go = Blank(h, character.transform);
                go.SetActive(false);
                root.GetField(h).SetValue(lesson, go);
            }
            SceneData(lesson);
            if (lesson is CharacterCurrencyController steps)
            {
                steps._IntroduceArr = Steps("Introduce");
                steps._ConceptArr = Steps("Concept");
                steps._AppArr = Steps("App");
            }
            Set(sceneMgr, "m_MainCam", camera);
            Set(sceneMgr, "m_Character", character.transform);
            Set(sceneMgr, "m_ShadowPlane", plane.transform);

            string prefix = Prefix(root.Name);
            Type main = Find(prefix + "MainPanel", root.Namespace)
                ?? (Derives(root, "ChemistryCharacterBase") ? Find("ChemistryAppMainPanel", "DRASALOR.App") : null)
                ?? typeof(PhysicsAppMainPanel);
            Panel("MainPanel", main);
            var panels = new HashSet<string> { "MainPanel" };
            foreach (Type p in Types.Where(t => t.IsClass && !t.IsAbstract && typeof(UIBase).IsAssignableFrom(t)
                && t.Namespace == root.Namespace && t != main && t.Name.StartsWith(prefix) && t.Name.EndsWith("Panel")))
            {
                string name = PanelName(p.Name.Substring(prefix.Length));
                panels.Add(name);
                Panel(name, p);
            }
            foreach (FieldInfo f in Fields(root).Where(f => Shared.Contains(f.FieldType)))
            {
                string name = PanelName(f.FieldType.Name);
                if (panels.Add(name))
                    f.SetValue(lesson, Panel(name, f.FieldType));
            }
            LessonScene(lesson, panels);
            EngineLoop.Post(() =>
            {
                if (sceneMgr)
                    sceneMgr.CheckARCallBack(false, null);
            });
        }

        // The lesson's name without its role suffix: AmpereRuleController -> AmpereRule.
        static string Prefix(string name)
        {
            foreach (string suffix in new[] { "Controller", "Character", "App" })
            {
                if (name.EndsWith(suffix) && name.Length > suffix.Length)
                    return name.Substring(0, name.Length - suffix.Length);
            }
            return name;
        }

        static Type Find(string name, string ns)
        {
            return Types.FirstOrDefault(t => t.Name == name && t.Namespace == ns && !t.IsAbstract && typeof(UIBase).IsAssignableFrom(t));
        }

        static bool Derives(Type t, string baseName)
        {
            for (Type b = t.BaseType; b != null; b = b.BaseType)
            {
                if (b.Name == baseName)
                    return true;
            }
            return false;
        }

        static UIBase Panel(string name, Type type)
        {
            var go = new GameObject(name);
            Children(go.transform, type, false);
            var panel = (UIBase)go.AddComponent(type);
            SceneData(panel);
            return panel;
        }

        static ControllerData[] Steps(string section, int pages = Pages)
        {
            return Enumerable.Range(0, pages).Select(i => new ControllerData
            {
                hiddenObjects = new GameObject[0],
                aloneObjects = new GameObject[0],
                animals = new[] { new AnimalInfo { animalName = section + i } },
                resetAnimaName = "",
            }).ToArray();
        }

        // The instance fields of a type and its bases in the app's assembly.
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t.Assembly == App; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
            }
        }

        // Page texts of every section and the clip each page narrates ("Title", "Introduce0", ...),
        // 2 s each, as the scene's AudioMgr holds them.
        static void Texts(PhysicsTextData data, AudioMgr audio)
        {
            data.HeadStr = "Head";
            data.TitleStr = "Title";
            data.SummaryHeadStr = "SummaryHead";
            data.SummaryStr = "Summary";
            TextData[] Section(string s) => Enumerable.Range(0, Pages)
                .Select(i => new TextData { titleTxt = s + " title " + i, detailTxt = s + " detail " + i, isPoint = i == 0 }).ToArray();
            data.IntroduceStrArr = Section("Introduce");
            data.ConceptStrArr = Section("Concept");
            data.AppStrArr = Section("App");
            data.ExtendStrArr = Section("Extend").Concat(Section("Extend")).ToArray();
            data.MainBtnArr = new[] { "Introduce", "Concept", "App" };
            string[] Strings(string s) => Enumerable.Range(0, 2 * Pages).Select(i => s + " " + i).ToArray();
            data.OtherTxtArr = Strings("Other");
            data.TagDetailTxtArr = Strings("TagDetail");
            data.TitleDetailTxtArr = Strings("TitleDetail");
            data.ShowStrArr = Strings("Show");
            audio.audioClip = new[] { "Title" }.Concat(Sections.SelectMany(s => Enumerable.Range(0, Pages).Select(i => s + i)))
                .Select(n => AudioClip.Create(n, 2 * 44100, 1, 44100, false)).ToArray();
        }

        static readonly Regex Identifier = new Regex("^[A-Za-z][A-Za-z0-9_]{1,39}(/[A-Za-z0-9_]{1,40})*$");

        // One child per identifier-like literal that the class (and its App bases) uses, a path
        // "a/b" as nested children, each a blank placeholder object; the lesson root's plain
        // children are its models, with an Animation.
        static void Children(Transform parent, Type type, bool models)
        {
            foreach (string path in Literals(type).Where(s => Identifier.IsMatch(s) && !Reserved.Contains(s)).Distinct())
            {
                Transform at = parent;
                foreach (string name in path.Split('/'))
                {
                    Transform c = at.Find(name);
                    if (!c)
                    {
                        c = Blank(name, at).transform;
                        Kind(c.gameObject, name, models);
                    }
                    at = c;
                }
            }
        }

        static void Kind(GameObject c, string name, bool models)
        {
            string kind = name.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
            if (kind.EndsWith("Btn") || kind.EndsWith("Button"))
            {
                c.AddComponent<Button>();
                Blank("Text", c.transform).AddComponent<Text>().text = "0";
            }
            else if (kind.EndsWith("Txt") || kind.EndsWith("Text"))
                c.AddComponent<Text>();
            else if (kind.EndsWith("Img") || kind.EndsWith("Image"))
                c.AddComponent<Image>();
            else if (kind.EndsWith("Slider"))
                c.AddComponent<Slider>();
            else if (kind.EndsWith("Toggle"))
                c.AddComponent<Toggle>();
            else if (models)
                c.AddComponent<Animation>();
        }

        // The string literals (ldstr) of the methods of a type, its nested types and its bases up to
        // DRASALOR.Core.
        static IEnumerable<string> Literals(Type type)
        {
            foreach ((Module module, byte[] il) in Bodies(type))
            {
                for (int i = 0; i + 4 < il.Length; i++)
                {
                    string s = il[i] == 0x72 && il[i + 4] == 0x70 ? Token(module, il, i + 1, true) : null;
                    if (s != null)
                        yield return s;
                }
            }
        }

        // The method bodies (IL) of a type, its nested types and its bases up to DRASALOR.Core.
        static IEnumerable<(Module, byte[])> Bodies(Type type)
        {
            for (Type t = type; t != null && t.Assembly == App && t.Namespace != "DRASALOR.Core"; t = t.BaseType)
            {
                foreach (Type n in new[] { t }.Concat(t.GetNestedTypes(BindingFlags.NonPublic | BindingFlags.Public)))
                {
                    foreach (MethodBase m in n.GetMethods(All).Cast<MethodBase>().Concat(n.GetConstructors(All)))
                    {
                        byte[] il = m.GetMethodBody()?.GetILAsByteArray();
                        if (il != null)
                            yield return (m.Module, il);
                    }
                }
            }
        }

        // The name of the member, or the string, that the token at il[at] names.
        static string Token(Module module, byte[] il, int at, bool str = false)
        {
            try
            {
                int token = BitConverter.ToInt32(il, at);
                return str ? module.ResolveString(token) : module.ResolveMember(token).Name;
            }
            catch (Exception)
            {
                return null;
            }
        }

        // What the lost scene file held for the code of c, in its plainest form: arrays of objects
        // indexed by a constant (ldfld a; ldc.i4 n; ldelem) sized n + 1 with placeholder objects, and
        // numeric labels (ldfld t; get_text; Parse) showing the digits the code sets them to
        // (ldfld t; ldstr "1"; set_text), else "0".
        static void SceneData(Component c)
        {
            var size = new Dictionary<int, int>();
            var parsed = new HashSet<int>();
            var digits = new Dictionary<int, string>();
            foreach ((Module module, byte[] il) in Bodies(c.GetType()))
            {
                for (int i = 0; i + 10 < il.Length; i++)
                {
                    if (il[i] != 0x7B)
                        continue;
                    int field = BitConverter.ToInt32(il, i + 1), j = i + 5, n = -1;
                    if (il[j] >= 0x16 && il[j] <= 0x1E)
                        n = il[j++] - 0x16;
                    else if (il[j] == 0x1F)
                    {
                        n = (sbyte)il[j + 1];
                        j += 2;
                    }
                    if (n >= 0 && (il[j] == 0x9A || il[j] == 0xA3 || il[j] == 0x8F))
                        size[field] = Math.Max(size.TryGetValue(field, out int m) ? m : 0, n + 1);
                    if (il[i + 5] == 0x6F && il[i + 10] == 0x28 && Token(module, il, i + 6) == "get_text"
                        && Token(module, il, i + 11) == "Parse")
                        parsed.Add(field);
                    if (il[i + 5] == 0x72 && il[i + 10] == 0x6F && Token(module, il, i + 11) == "set_text")
                    {
                        string v = Token(module, il, i + 6, true);
                        if (!string.IsNullOrEmpty(v) && v.All(char.IsDigit) && !digits.ContainsKey(field))
                            digits[field] = v;
                    }
                }
            }
            foreach (FieldInfo f in Fields(c.GetType()))
            {
                if (f.GetValue(c) != null || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)))
                    continue;
                Type e = f.FieldType.GetElementType();
                if (f.FieldType.IsArray && size.TryGetValue(f.MetadataToken, out int n) && typeof(UnityEngine.Object).IsAssignableFrom(e))
                {
                    Array a = Array.CreateInstance(e, n);
                    for (int i = 0; i < n; i++)
                        a.SetValue(Placeholder(f.Name + i, e, c.transform), i);
                    f.SetValue(c, a);
                }
                else if (f.FieldType == typeof(Text) && parsed.Contains(f.MetadataToken))
                {
                    Text label = Blank(f.Name, c.transform).GetComponent<Text>();
                    label.text = digits.TryGetValue(f.MetadataToken, out string v) ? v : "0";
                    f.SetValue(c, label);
                }
                else if (f.FieldType == typeof(ChemistryItemCheck))
                {
                    var picker = (ChemistryItemCheck)Placeholder(f.Name, f.FieldType, c.transform);
                    picker.mitemArray = new[] { f.Name };
                    GameObject row = Blank("ItemPrefab1", picker.transform);
                    row.AddComponent<Text>();
                    row.SetActive(false);
                    picker.mLoopListView.mItemPrefabDataList.Add(new SuperScrollView.ItemPrefabConfData { mItemPrefab = row });
                    f.SetValue(c, picker);
                }
                else if (typeof(ArcSlider).IsAssignableFrom(f.FieldType) || typeof(CircleSlider).IsAssignableFrom(f.FieldType))
                {
                    f.SetValue(c, Placeholder(f.Name, f.FieldType, c.transform));
                    if (!c.transform.Find("Handle"))
                        new GameObject("Handle", typeof(RectTransform)).transform.SetParent(c.transform, false);
                }
                else if (typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) && f.FieldType != typeof(GameObject)
                    && !typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract)
                    f.SetValue(c, Resources.Load(f.Name, f.FieldType));
            }
        }

        // A blank placeholder object, component (on its own blank object) or asset, named name.
        static object Placeholder(string name, Type type, Transform parent)
        {
            if (type == typeof(GameObject))
                return Blank(name, parent);
            if (typeof(Component).IsAssignableFrom(type))
                return Blank(name, parent).GetComponent(type);
            return Resources.Load(name, type);
        }

        // A blank placeholder object (one that answers GetComponent and Find with blank ones, as the
        // engine makes for lost scene data): a copy of the placeholder asset Resources gives.
        static GameObject Blank(string name, Transform parent)
        {
            GameObject go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(name), parent);
            go.name = name;
            return go;
        }

        static void Set(object target, string field, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null)
                {
                    f.SetValue(target, value);
                    return;
                }
            }
        }
    }
}
