// Lesson rig of the DRASALOR lessons, its maths and chemistry part (DrasalorRig.Build calls MathsScene at the end of
// a lesson's build): what the lost scenes of the DRASALOR.App maths (MathCharacterBase) and chemistry
// (ChemistryCharacterBase) lessons and of the top-level measuring and chemistry lessons held beyond what every
// DRASALOR lesson gets.
// - Pages: a maths lesson, PACChange and PACProperty have one Introduce and one App page (those of AppPages more), and as
//   many Concept pages as their arrow handlers step through (the largest page number ClickBtnRight/ClickBtnLeft compare with,
//   plus one); a step-table lesson (CharacterCurrencyController) keeps 4 pages a section, more Concept pages where
//   its code steps further and more App pages where it shows further (the largest page SwitchAppTxt is given,
//   plus one). The page texts, the narration clips (those of Narrations as long as their lesson's code reads them) and the
//   step tables follow.
// - Panels: each panel name that a maths, chemistry or top-level lesson opens (OpenUIView) gets its panel on the object of that name:
//   MathOperatePanel (OperatePanel, OperatePanelI), MathIIOperatePanel (OperatePanelII), MathByTimeTipPanel (the
//   tips: TipPanel, TipPanelBg, PlaneTipPanel, BubbleTextPanel, ResultPanel), ChemistryShowPanel (ShowPanel) and
//   MathPurePanel (AnimationPanel); so does a top-level chemistry lesson (S_BurnTest's tips and result) and a card lesson
//   of DrasalorRig's Cards (its tip, TipPanel, showing the tip number it is given).
// - A step-table lesson's model Animation ("character") has its default clip, the first Introduce step's: the
//   steps' frame numbers are counted in its frame rate.
// - Arrays that the code indexes by a field (up[_Index2_1], a grid's rows Row0..Row15 read as _Dians[x][y]) hold an
//   entry for each value the field reaches: the largest constant the code compares it with, plus one. A grid's
//   cells lie one unit apart: cell y of the r-th row at (y, 0, -r). Entries that the code tells apart by name are
//   named so (Entries).
// - A maths lesson's App controls sit under the panel that its App opens (AppControls), InscribedQuadrilateral's Btn1
//   is its Click, and its clip "a", which the slider scrubs, turns t from 50 to 130 degrees.
// - Sliders have the range that their code reads them in (DrasalorRig's Ranges); the others stay 0..1, which their code reads
//   as a clip's normalized time.
// - PACChange: its App model holds the three drag items (huocai, jiandao, shuibei, as MatchSuccess names them)
//   and the target they are dropped on, joined to OnDragStart and MatchSuccess; its answers (t1, t2) sit on the
//   question's panel (OperatePanel).
// - Chemistry: each slider (or label) whose parent the code shows and hides sits under a holder of its own, each
//   control the code shows itself hidden until then, an arc slider whose code waits for the exact end of its arc
//   untweened (Untweened); a formula quiz holds its tick and number pickers (Quizzes); OxygenProperties' jars wait
//   for their labels (Labels).
// - The scene's joins of a lesson's public handlers (Handlers): AudioMgr's audio events, the labels' drags, a tap
//   on the model of Taps, the maths step toggles' buttons; and the counters' start values (Starts).
// - The measuring and chemistry lessons at the top level: their balances, sliders, buttons and game pieces, and the
//   pressure lessons' direction toggles (Measures);
//   and the controls that any lesson's code shows or turns on only from its App on, held hidden or off (Unshown).
// For every DRASALOR lesson, each serialized field of a DRASALOR.Core control (CountToggle, TIToggle, MIToggle ...)
// of the root and the panels is that control with the children its code looks up by name (AddBtn, NumTxt,
// Correct ...), made as the rig makes the panels' children; a MIIIToggle is in the group of its choice's options (Groups), else in none.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DRASALOR.App;
using DRASALOR.App.Character;
using DRASALOR.Core;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.SceneParts;

namespace Host
{
    public static partial class DrasalorRig
    {
        // The panel that the scene held under each name a maths or chemistry lesson opens.
        static readonly Dictionary<string, Type> Opens = new Dictionary<string, Type>
        {
            ["OperatePanel"] = typeof(MathOperatePanel),
            ["OperatePanelI"] = typeof(MathOperatePanel),
            ["OperatePanelII"] = typeof(MathIIOperatePanel),
            ["TipPanel"] = typeof(MathByTimeTipPanel),
            ["TipPanelBg"] = typeof(MathByTimeTipPanel),
            ["PlaneTipPanel"] = typeof(MathByTimeTipPanel),
            ["BubbleTextPanel"] = typeof(MathByTimeTipPanel),
            ["ResultPanel"] = typeof(MathByTimeTipPanel),
            ["AnimationPanel"] = typeof(MathPurePanel),
            ["ShowPanel"] = typeof(ChemistryShowPanel),
        };

        // The joins that the scenes made from their objects' events to the lesson's public handlers (lesson, the
        // component whose event it is, the events, the handlers: each event joined to the handler in its place), each for
        // every such component of the scene: the AudioMgr's audio events (its progress events reported, isCallBackProgress,
        // when one is joined), the drags of OxygenProperties' labels (Labels), the tap on the model of Taps, which passes
        // the model's name, and the buttons of the maths lessons' step toggles (MIToggle, MIIToggle).
        static readonly (string lesson, Type source, string evt, string handler)[] Handlers =
        {
            ("AtomicStructure", typeof(AudioMgr), "onUIAudioPlayProgressChange", "onUIAudioPlayProgressChange"),
            ("AtomicStructure", typeof(AudioMgr), "onUIAudioPlayEnd", "onUIAudioPlayEnd"),
            ("CharcoalBurningExperiment", typeof(AudioMgr), "onUIAudioPlayProgressChange", "onUIAudioPlayProgressChange"),
            ("CompositionOfMatter", typeof(AudioMgr), "onUIAudioPlayProgressChange", "onUIAudioPlayProgressChange"),
            ("DrainageGasCollectionDevice", typeof(AudioMgr), "onUIAudioPlayProgressChange", "onUIAudioPlayProgressChange"),
            ("WireBurningExperiment", typeof(AudioMgr), "onUIAudioPlayProgressChange", "onUIAudioPlayProgressChange"),
            ("OxygenProperties", typeof(AudioMgr), "onUIAudioPlayEnd", "onAudioPlayEnd"),
            ("WoodReignition", typeof(AudioMgr), "onUIAudioPlayEnd", "onAudioPlayEnd"),
            ("LiquidDrugsAccess", typeof(AudioMgr), "onUIAudioPlayEnd", "showPanel"),
            ("OxygenProperties", typeof(QuickDrag), "onDragStart", "onDragStart"),
            ("OxygenProperties", typeof(QuickDrag), "onDragEnd", "onDragEnd"),
            ("SolidAndPlaneGraphicsController", typeof(MouseCheck), "onMouseDown", "ClickModel"),
            ("CubeExpansionDiagramIIController", typeof(MIToggle), Picks, "Add Sub QueDing QueDing"),
            ("PrismStructuralFeaturesIIController", typeof(MIToggle), Picks, "Add Sub QueDing QueDing"),
            ("PyramidStructuralFeaturesIController", typeof(MIToggle), Picks, "Add Sub QueDing QueDing"),
            ("PyramidStructuralFeaturesIIController", typeof(MIToggle), Picks, "Add Sub QueDing QueDing"),
            ("SolidFgureExpansionDiagramController", typeof(MIToggle), Picks, "Add Sub QueDing QueDing"),
            ("SpatialGeometryController", typeof(MIToggle), Picks, "Add Sub QueDing QueDing"),
            ("TrustumStructuralFeaturesIController", typeof(MIToggle), Picks, "Add Sub QueDing QueDing"),
            ("CubeExpansionDiagramIIIController", typeof(MIIToggle), Moves + " onConfirmHandler", "Up Down Left Right QueDing"),
            ("PrismStructuralFeaturesIController1", typeof(MIIToggle), Moves, "Up Down Left Right"),
        };

        // A step toggle's events (MIToggle's; MIIToggle's moves): its steps, and its confirm and cancel, both QueDing, which
        // tells a pick from an unpick by what is picked.
        const string Picks = "onAddHandler onSubHandler onConfirmHandler onCancelHandler", Moves = "onUpHandler onDownHandler onLeftHandler onRightHandler";

        // The model that a lesson's user taps (its field), with a collider and a MouseCheck.
        static readonly Dictionary<string, string> Taps = new Dictionary<string, string>
        {
            ["SolidAndPlaneGraphicsController"] = "app",
        };

        // Counters whose start value (CountToggle.startNum) the scene set (<class>.<field>): the starting counts
        // that GraphicSimilarity shows and plays the clips of.
        static readonly Dictionary<string, int> Starts = new Dictionary<string, int>
        {
            ["GraphicSimilarityController.tup"] = 3,
            ["GraphicSimilarityController.tdown"] = 2,
        };

        // Narrations that a lesson's code starts a demo at a second of (<class>: "narration:seconds ..."), each lasting a
        // little past its latest cue (the others 2 s, Narration); the AudioMgr reports their progress, which the lesson's code
        // listens for (SoundBrocast, Timbre, Tone and SoundProduction add their listener themselves, the others through Handlers).
        static readonly Dictionary<string, string> Narrations = new Dictionary<string, string>
        {
            ["SoundBrocastController"] = "Concept0:8 Concept1:6 Concept3:15",
            ["TimbreController"] = "Introduce0:9 Concept1:11.5 Concept2:11.5 Concept3:11",
            ["ToneController"] = "Introduce0:13.5 Concept0:14.5 Concept3:28.5",
            ["SoundProductionController"] = "Introduce0:10.5 Concept0:12.5 Concept1:6 Concept2:15.5 Concept3:19",
            ["CharcoalBurningExperiment"] = "Concept0:9",
            ["CompositionOfMatter"] = "Introduce0:13 Concept0:15",
            ["DrainageGasCollectionDevice"] = "Introduce0:13",
            ["WireBurningExperiment"] = "Concept0:10",
            ["AtomicStructure"] = "Concept3:28",
        };

        // Lessons whose App has more pages than one (<class>: pages): their arrow handlers step on past the page they test
        // (RotationOfFigure: its shape exercise on page 0, its angle exercise, on OperatePanelII, past it).
        static readonly Dictionary<string, int> AppPages = new Dictionary<string, int>
        {
            ["RotationOfFigureController"] = 2,
        };

        // Arc sliders whose code waits for the exact end of their arc (value == 0, 1 == value) (<class>.<field>): the
        // scene set them untweened (isTween off), as a tweened handle only nears the end it is dragged past.
        static readonly HashSet<string> Untweened = new HashSet<string>
        {
            "DrainageGasCollectionDevice._shaobeiSlider", "ImproveOxygenContent.quHongLinSlider", "MeasureOxygenContent._rightDownSlider",
            "MeasureOxygenContent._leftDownSlider", "WashingGlassware._shiguandaoshuicaoSlider",
        };

        // The MIIIToggles that a lesson's scene held in one group (<lesson>: "a,b c,d,e", a group each): the options of one
        // choice, whose handlers each set one field of the lesson to a value of its own (KnowProjection's view _IsP and
        // object _S, KnowSquare's _IsFirstCase, Axisymmetric's shape, ThreeViews' _T1/_T2 and _T3/_T4, RotationOfFigure's shape
        // and angle) or show one model of the set (SJXProperty, CentralSymmetric); ThreeViews, SJXProperty and CentralSymmetric
        // clear their group's choice. The other MIIIToggles, each of which flips its own flag, held none.
        static readonly Dictionary<string, string> Groups = new Dictionary<string, string>
        {
            ["KnowProjectionController"] = "toggle1,toggle2 s,b,m",
            ["KnowSquareController"] = "t1_1,t1_2",
            ["AxisymmetricController"] = "toggle1,toggle2,toggle3",
            ["ThreeViewsController"] = "toggle1,toggle2 toggle3,toggle4",
            ["RotationOfFigureController"] = "to,tn,tm,tp t30,t45,t60,t90",
            ["SJXPropertyController"] = "toggle1,toggle2,toggle3",
            ["CentralSymmetricController"] = "to,tn,tm,tp",
        };

        static void MathsScene(Component lesson, Dictionary<string, UIBase> panels)
        {
            Type root = lesson.GetType();
            bool app = root.Namespace != null && root.Namespace.StartsWith("DRASALOR.App")
                && (lesson is MathCharacterBase || lesson is ChemistryCharacterBase);
            if (app || lesson is ChemistryCharacterBase || Cards.ContainsKey(root.Name) || root.Namespace == null)
            {
                foreach (string name in Args(root, "OpenUIView").Select(n => ((UIPanelName)n).ToString()).Where(n => Opens.ContainsKey(n) && !panels.ContainsKey(n)))
                    panels[name] = Panel(name, Opens[name]);
            }
            if (app)
            {
                SectionPages(lesson);
                IndexedArrays(lesson);
                if (lesson is PACChangeController pac)
                    DragItems(pac);
                if (lesson is ChemistryCharacterBase)
                    Holders(lesson);
                Quizzes(lesson);
                if (lesson is OxygenProperties labels)
                    Labels(labels);
            }
            foreach (Component c in UnityEngine.Object.FindObjectsOfType<UIBase>(true).Cast<Component>().Prepend(lesson))
                CoreControls(c);
            if (app && lesson is MathCharacterBase)
                AppControls(lesson, panels);
            if (lesson is InscribedQuadrilateralController quad)
            {
                panels["OperatePanel"].transform.GetAssignChildT<Button>("Btn1").onClick.AddListener(quad.Click);
                // Clip "a" of the App model, which the slider scrubs, turns t from 50 to 130 degrees.
                var t = (Transform)Fill(quad, quad.GetType().GetField("t"));
                var turned = (GameObject)Fill(quad, quad.GetType().GetField("app"));
                t.SetParent(turned.transform, false);
                (turned.GetComponent<Animation>() ?? turned.AddComponent<Animation>()).GetClip("a").SetCurve(t.name, typeof(Transform), "localEulerAngles.z", AnimationCurve.Linear(0, 50, 1, 130));
            }
            if (lesson is PACChangeController question)
            {
                foreach (TIToggle answer in new[] { question.t1, question.t2 })
                    answer.transform.SetParent(panels["OperatePanel"].transform, false);
            }
            Measures(lesson);
            foreach (string[] field in (Unshown.TryGetValue(root.Name, out string unshown) ? unshown.Split(' ') : new string[0]).Select(f => f.Split('.')))
            {
                Hide(Fill(lesson, Field(root, field[0])), field.Length == 1);
            }
            if (Taps.TryGetValue(root.Name, out string model))
            {
                GameObject tapped = (GameObject)Fill(lesson, root.GetField(model));
                tapped.AddComponent<BoxCollider>();
                tapped.AddComponent<MouseCheck>();
            }
            JoinHandlers(lesson);
        }

        // Section pages (Introduce, Concept, App), with their texts, narration clips and steps.
        static void SectionPages(Component lesson)
        {
            int concept = LastPage(lesson.GetType()) + 1, app = Args(lesson.GetType(), "SwitchAppTxt").DefaultIfEmpty(0).Max() + 1;
            var steps = lesson as CharacterCurrencyController;
            int[] pages = steps ? new[] { Pages, Math.Max(Pages, concept), Math.Max(Pages, app) }
                : new[] { 1, concept, AppPages.TryGetValue(lesson.GetType().Name, out int more) ? more : 1 };
            PhysicsTextData data = UnityEngine.Object.FindObjectOfType<PhysicsTextData>(true);
            TextData[] Section(int s) => Enumerable.Range(0, pages[s])
                .Select(i => new TextData { titleTxt = Sections[s] + " title " + i, detailTxt = Sections[s] + " detail " + i, isPoint = i == 0 }).ToArray();
            (data.IntroduceStrArr, data.ConceptStrArr, data.AppStrArr) = (Section(0), Section(1), Section(2));
            AudioMgr audio = UnityEngine.Object.FindObjectOfType<AudioMgr>(true);
            audio.audioClip = audio.audioClip.Concat(new[] { 1, 2 }.SelectMany(s => Enumerable.Range(Pages, Math.Max(0, pages[s] - Pages))
                .Select(i => Narration(lesson.GetType(), Sections[s] + i)))).ToArray();
            if (steps)
            {
                steps._ConceptArr = Steps("Concept", pages[1]);
                var model = steps.transform.Find("character").GetComponent<Animation>();
                model.clip = Resources.Load<AnimationClip>(steps._IntroduceArr[0].animals[0].animalName);
            }
        }

        // The largest page number that the lesson's arrow handlers compare their progress with (ldarg.2, or a local
        // that holds it, then a constant and a compare, or a switch over it) in a section (0 Introduce, 1 Concept, 2 App):
        // within that section's cases of their switch on btnState (ldarg.1, or a local that holds it, then a switch over
        // it, or a constant and a branch into the case, or past it), or outside any case.
        static int LastPage(Type root, int section = 1)
        {
            int last = 0;
            for (Type t = root; t != null && t.Assembly == App && t.Namespace != "DRASALOR.Core"; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(All).Where(m => m.Name == "ClickBtnRight" || m.Name == "ClickBtnLeft"))
                {
                    byte[] il = m.GetMethodBody()?.GetILAsByteArray() ?? new byte[0];
                    var copies = new[] { new HashSet<int>(), new HashSet<int>() };
                    var cases = new SortedDictionary<int, int>();
                    var pages = new List<(int at, int page)>();
                    void Case(int at, int s) => cases[at] = (cases.TryGetValue(at, out int had) ? had : 0) | (s < 0 ? 7 : 1 << s);
                    int Jump(int at) => il[at] < 0x38 ? at + 2 + (sbyte)il[at + 1] : at + 5 + BitConverter.ToInt32(il, at + 1);
                    foreach (int i in Starts(il).Where(i => i + 6 < il.Length))
                    {
                        int v = il[i] == 0x03 || il[i] == 0x04 ? il[i] - 0x03 : -1, load = v >= 0 ? 1 : 0;
                        for (int k = 0; k < 2 && load == 0; k++)
                        {
                            load = il[i] >= 0x06 && il[i] <= 0x09 && copies[k].Contains(il[i] - 0x06) ? 1 : il[i] == 0x11 && copies[k].Contains(il[i + 1]) ? 2 : 0;
                            v = load > 0 ? k : -1;
                        }
                        if (load == 0)
                            continue;
                        // A switch at il[at], over the value less from (ldc from; sub; switch); a compare or branch at il[b], or a
                        // compare's result kept in a local and then branched on (ceq; stloc; ldloc; brfalse): that branch.
                        int j = i + load, s = Ldc(il, j, out int n), b = j + s, at = s > 0 && il[b] == 0x59 ? b + 1 : j, from = at > j ? n : 0;
                        if (s > 0 && il[b] == 0xFE && il[b + 1] == 0x01 && v == 0)
                            b = Enumerable.Range(b + 2, 6).FirstOrDefault(k => k + 1 < il.Length && (il[k] >= 0x2C && il[k] <= 0x2D || il[k] >= 0x39 && il[k] <= 0x3A));
                        if (il[j] >= 0x0A && il[j] <= 0x0D)
                            copies[v].Add(il[j] - 0x0A);
                        else if (il[j] == 0x13)
                            copies[v].Add(il[j + 1]);
                        else if (il[at] == 0x45 && v == 1)
                            pages.Add((i, from + BitConverter.ToInt32(il, at + 1) - 1));
                        else if (il[at] == 0x45)
                        {
                            int count = BitConverter.ToInt32(il, at + 1), next = at + 5 + 4 * count;
                            for (int k = 0; k < count; k++)
                                Case(next + BitConverter.ToInt32(il, at + 5 + 4 * k), from + k);
                            if (il[next] == 0x2B || il[next] == 0x38)
                                Case(Jump(next), -1);
                        }
                        else if (s > 0 && v == 1 && Compares(il, b))
                            pages.Add((i, n));
                        // beq, brtrue: the branch goes into the case; bne.un, brfalse: the case follows, the branch goes past it.
                        else if (s > 0 && b > 0 && Array.IndexOf(new byte[] { 0x2D, 0x2E, 0x3A, 0x3B }, il[b]) >= 0)
                            Case(Jump(b), n);
                        else if (s > 0 && b > 0 && Array.IndexOf(new byte[] { 0x2C, 0x33, 0x39, 0x40 }, il[b]) >= 0)
                        {
                            Case(b + (il[b] < 0x38 ? 2 : 5), n);
                            Case(Jump(b), -1);
                        }
                    }
                    foreach ((int at, int page) in pages.Where(p => (cases.Where(c => c.Key <= p.at).Select(c => c.Value).DefaultIfEmpty(7).Last() >> section & 1) == 1))
                        last = Math.Max(last, page);
                }
            }
            return last;
        }

        // The constant (ldc.i4 forms) at il[at]: its size in bytes, 0 if there is none.
        static int Ldc(byte[] il, int at, out int n)
        {
            n = 0;
            if (at < il.Length && il[at] >= 0x15 && il[at] <= 0x1E)
                n = il[at] - 0x16;
            else if (at + 1 < il.Length && il[at] == 0x1F)
                n = (sbyte)il[at + 1];
            else if (at + 4 < il.Length && il[at] == 0x20)
                n = BitConverter.ToInt32(il, at + 1);
            else
                return 0;
            return il[at] == 0x1F ? 2 : il[at] == 0x20 ? 5 : 1;
        }

        // A compare or a conditional branch on two values at il[at] (ceq, cgt, clt, beq ... blt.un).
        static bool Compares(byte[] il, int at)
        {
            return at + 1 < il.Length && (il[at] >= 0x2E && il[at] <= 0x37 || il[at] >= 0x3B && il[at] <= 0x44
                || il[at] == 0xFE && il[at + 1] >= 0x01 && il[at + 1] <= 0x05);
        }

        // Arrays that the code indexes by a field (ldfld a; ...; ldelem with the index from ldfld i, or from a local
        // that holds it, or n from "% n"), and the rows of a grid (arrays that go into a dictionary, whose values
        // the code indexes so after get_Item): sized by the largest value the index reaches, the largest constant
        // that the code compares the field with (ldfld i; ldc n; compare) or draws it below (Random.Range), plus one.
        static void IndexedArrays(Component c)
        {
            var bound = new Dictionary<int, int>();
            var size = new Dictionary<int, int>();
            var rows = new List<int>();
            int cells = 0;
            var arrays = Fields(c.GetType()).Where(f => f.FieldType.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType.GetElementType()))
                .ToDictionary(f => f.MetadataToken);
            void Bound(int field, int n) => bound[field] = Math.Max(n, bound.TryGetValue(field, out int b) ? b : 0);
            var bodies = Bodies(c.GetType()).ToList();
            foreach ((MethodBase body, byte[] il) in bodies)
            {
                foreach (int i in Starts(il).Where(i => i + 11 < il.Length))
                {
                    int field = BitConverter.ToInt32(il, i + 1), s = Ldc(il, i + 5, out int n);
                    if (il[i] == 0x7B && s > 0 && Compares(il, i + 5 + s))
                        Bound(field, n);
                    if (il[i] == 0x7B && il[i + 5] == 0x6F && arrays.ContainsKey(field) && Token(body.Module, il, i + 6) == "Add")
                        rows.Add(field);
                    if (i > 0 && il[i] == 0x28 && il[i + 5] == 0x7D && Ldc(il, i - 1, out n) == 1 && Token(body.Module, il, i + 1) == "Range")
                        Bound(BitConverter.ToInt32(il, i + 6), n - 1);
                }
            }
            foreach ((MethodBase body, byte[] il) in bodies)
            {
                var locals = new Dictionary<int, int>();
                foreach (int i in Starts(il).Where(i => i >= 6 && i + 5 < il.Length))
                {
                    int local = il[i + 5] >= 0x0A && il[i + 5] <= 0x0D ? il[i + 5] - 0x0A : il[i + 5] == 0x13 ? il[i + 6] : -1;
                    if (il[i] == 0x7B && local >= 0)
                        locals[local] = BitConverter.ToInt32(il, i + 1);
                    if (!(il[i] == 0x8F || il[i] >= 0x90 && il[i] <= 0x9A || il[i] == 0xA3))
                        continue;
                    int last = -1, start = -1, field = -1;
                    if (il[i - 5] == 0x7B)
                    {
                        field = BitConverter.ToInt32(il, i - 4);
                        start = il[i - 10] == 0x7B && il[i - 11] >= 0x02 && il[i - 11] <= 0x09 ? i - 11 : il[i - 6] >= 0x02 && il[i - 6] <= 0x09 ? i - 6 : -1;
                    }
                    else if (il[i - 1] >= 0x06 && il[i - 1] <= 0x09 || il[i - 2] == 0x11)
                    {
                        start = il[i - 2] == 0x11 ? i - 2 : i - 1;
                        field = locals.TryGetValue(il[i - 2] == 0x11 ? il[i - 1] : il[i - 1] - 0x06, out int f) ? f : -1;
                    }
                    else if (il[i - 1] == 0x5D && Ldc(il, i - 2, out int n) == 1)
                        last = n - 1;
                    if (field >= 0 && bound.TryGetValue(field, out int b))
                        last = b;
                    if (last < 0)
                        continue;
                    if (start >= 5 && (il[start - 5] == 0x6F || il[start - 5] == 0x28) && Token(body.Module, il, start - 4) == "get_Item")
                        cells = Math.Max(cells, last + 1);
                    else
                    {
                        int at = Enumerable.Range(1, Math.Min(40, i - 1)).Select(k => i - k).FirstOrDefault(k => il[k] == 0x7B && arrays.ContainsKey(BitConverter.ToInt32(il, k + 1)));
                        int array = at > 0 ? BitConverter.ToInt32(il, at + 1) : 0;
                        if (at > 0)
                            size[array] = Math.Max(last + 1, size.TryGetValue(array, out int m) ? m : 0);
                    }
                }
            }
            foreach (int row in rows.Where(r => cells > 0))
                size[row] = Math.Max(cells, size.TryGetValue(row, out int m) ? m : 0);
            foreach (FieldInfo f in arrays.Values.Where(f => Entries.ContainsKey(c.GetType().Name + "." + f.Name)))
                size[f.MetadataToken] = Math.Max(Entries[c.GetType().Name + "." + f.Name].Split(',').Length, size.TryGetValue(f.MetadataToken, out int m) ? m : 0);
            foreach (FieldInfo f in arrays.Values.Where(f => size.ContainsKey(f.MetadataToken)))
            {
                string[] names = Entries.TryGetValue(c.GetType().Name + "." + f.Name, out string e) ? e.Split(',') : new string[0];
                var old = (Array)f.GetValue(c) ?? Array.CreateInstance(f.FieldType.GetElementType(), 0);
                Array a = Array.CreateInstance(f.FieldType.GetElementType(), Math.Max(old.Length, size[f.MetadataToken]));
                old.CopyTo(a, 0);
                for (int i = 0; i < a.Length; i++)
                {
                    object cell = i < old.Length ? old.GetValue(i) : Placeholder(f.Name + "_" + i, f.FieldType.GetElementType(), c.transform);
                    if (cell is Component t && rows.Contains(f.MetadataToken) && i >= old.Length)
                        t.transform.localPosition = new Vector3(i, 0, -rows.IndexOf(f.MetadataToken));
                    if (i < names.Length)
                        ((UnityEngine.Object)cell).name = names[i];
                    a.SetValue(cell, i);
                }
                f.SetValue(c, a);
            }
        }

        // The entries of arrays that the code tells apart by their names (<class>.<field>: the names in index order): CAAAngle's
        // angles; the vertices (dian, dianE) of SpatialGeometry's cuboid ABCD-EFGH, whose picked pair it looks up by its two
        // letters in the edges (lengE, AE one), the face diagonals (mian) and the body diagonals (ti); the points of
        // TrustumStructuralFeaturesII's upper base (up, upE: O', A'..F') and lower base (down, downE: O, A..F); the edges and
        // faces that the step lessons compare their picks with, the one their App starts on first; and InscribedQuadrilateral's
        // angle marks (g), which its Click hides.
        static readonly Dictionary<string, string> Entries = new Dictionary<string, string>
        {
            ["CAAAngleController.jiao"] = "1,2,3,4,5,6,7,8",
            ["SpatialGeometryController.dian"] = "A,B,C,D,E,F,G,H",
            ["SpatialGeometryController.dianE"] = "A,B,C,D,E,F,G,H",
            ["SpatialGeometryController.lengE"] = "AB,BC,CD,DA,EF,FG,GH,HE,AE,BF,CG,DH",
            ["SpatialGeometryController.mian"] = "AC,BD,EG,FH,AF,BE,BG,CF,CH,DG,AH,DE",
            ["SpatialGeometryController.ti"] = "AG,BH,CE,DF",
            ["TrustumStructuralFeaturesIIController.up"] = "O',A',B',C',D',E',F'",
            ["TrustumStructuralFeaturesIIController.upE"] = "O',A',B',C',D',E',F'",
            ["TrustumStructuralFeaturesIIController.down"] = "O,A,B,C,D,E,F",
            ["TrustumStructuralFeaturesIIController.downE"] = "O,A,B,C,D,E,F",
            ["CubeExpansionDiagramIIController.xian"] = "BB',A'B',B'D',C'D',DD'",
            ["PrismStructuralFeaturesIIController.xianE"] = "AA,BB,CC,DD,EE,FF",
            ["PyramidStructuralFeaturesIController.xianE"] = "abc,sac,sab,sbc",
            ["PyramidStructuralFeaturesIIController.xianE"] = "SA 1,SB 1,SC 1,SD 1",
            ["SolidFgureExpansionDiagramController.xian"] = "AD,AB,AC,BC,BD,CD",
            ["InscribedQuadrilateralController.g"] = "g",
        };

        // PACChange's App model (the one held hidden at open): the three drag items (its models of those names) beside the
        // target they are dropped on.
        static void DragItems(PACChangeController pac)
        {
            var app = (GameObject)Fill(pac, pac.GetType().GetField("app"));
            var target = Blank("target", app.transform).AddComponent<BoxCollider>();
            target.isTrigger = true;
            target.transform.localPosition = new Vector3(0, 2, -2);
            string[] items = { "huocai", "jiandao", "shuibei" };
            for (int i = 0; i < items.Length; i++)
            {
                Transform model = pac.transform.Find(items[i]);
                GameObject go = model ? model.gameObject : Blank(items[i], app.transform);
                go.transform.SetParent(app.transform, false);
                go.transform.localPosition = new Vector3(2 * i - 2, 0, -2);
                go.AddComponent<BoxCollider>();
                var item = go.AddComponent<ChemistryDragItemByTrigger>();
                go.GetComponent<Rigidbody>().isKinematic = true;
                item.matchs = new[] { target.name };
                item.onDragStart = new StringEvent();
                item.onDragStart.AddListener(pac.OnDragStart);
                item.onMatchSuccess = new ChemistryDragItemByTrigger.MatchEvent();
                item.onMatchSuccess.AddListener(pac.MatchSuccess);
            }
        }

        // App controls that the scene held elsewhere than under the panel that the maths lesson's App opens (<class>:
        // "holder:control,control ..."): RotationOfFigure's angle exercise on its second page, KnowAngle's sliders in the
        // model UI that its App shows.
        static readonly Dictionary<string, string> AppHolders = new Dictionary<string, string>
        {
            ["RotationOfFigureController"] = "OperatePanelII:t2,t30,t45,t60,t90",
            ["KnowAngleController"] = "UI:s1,s2",
        };

        // A maths lesson's App controls (its serialized toggles, sliders and buttons; a slider with the canvas of its own that it
        // sits on) under the panel that its App opens (OperatePanel, RotationOfFigure's OperatePanelI), else where AppHolders
        // puts them: they show, and can be pressed, only while it is open.
        static void AppControls(Component lesson, Dictionary<string, UIBase> panels)
        {
            string[] held = AppHolders.TryGetValue(lesson.GetType().Name, out string h) ? h.Split(':') : new[] { "", "" };
            Transform panel = new[] { "OperatePanel", "OperatePanelI" }.Where(panels.ContainsKey).Select(n => panels[n].transform).FirstOrDefault();
            foreach (FieldInfo f in Fields(lesson.GetType()).Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                && (f.FieldType.Name.EndsWith("Toggle") || f.FieldType.Name.EndsWith("Slider") || typeof(Selectable).IsAssignableFrom(f.FieldType))))
            {
                Transform control = ((Component)Fill(lesson, f)).transform;
                Transform at = !held[1].Split(',').Contains(f.Name) ? panel
                    : panels.TryGetValue(held[0], out UIBase p) ? p.transform : ((GameObject)Fill(lesson, lesson.GetType().GetField(held[0]))).transform;
                if (at)
                    (control.parent == lesson.transform ? control : control.parent).SetParent(at, false);
            }
        }

        // Controls that the code shows only from its App (or a later step) on, held hidden until then (<class>: fields), and
        // those that it turns on there (<field>.enabled), held off: SolidDrugsAccess's choices, which its App turns on.
        static readonly Dictionary<string, string> Unshown = new Dictionary<string, string>
        {
            ["MoleculeRunController"] = "shuiBtn",
            ["SolidDrugsAccess"] = "fenmoBtn.enabled kuaiBtn.enabled",
            ["ChemistryElementController"] = "refreshBtn",
            ["UseGraduateController"] = "handClickUI freshUI freshUI2",
            ["TestSolidMassController"] = "caozuoUIPanel uiBtnfama uiBtnyouma",
            ["BalanceUseController"] = "slider",
        };

        // The weights of a balance's box, named by their masses as the weighing lessons compare them (a second 20 g).
        static readonly string[] Weights = { "200g", "100g", "50g", "20g", "20g2", "10g", "5g" };

        // The scene parts and joins of the measuring and chemistry lessons at the top level, as their scenes held them:
        // - The weighing lessons: the rider slider, which the code reads on 0..10, in the panel of its rider button (bg, a
        //   BalanceExtendUI's BG), its release the lesson's sliderPointUp (TestSolidMass's value its OnvalueChanged); the
        //   weights (Weights), each a toggle that reports to the lesson (TestSolidMassFamaToggle), in the panel of the weights
        //   button, whose press opens it (TestSolidMass's and the BalanceExtendUIs' join; the others join their own); TestMass's
        //   weights button is its operate panel's xuanfamaBtn, its box without the 5 g, which its code never reads.
        //   TestSolidMass's three block buttons (uiBtn_lvkuai1..3) in its operate panel, button i placing block i
        //   (lvkuaiBtnClicked(i), the scene's saved call), its blocks named as it compares them (lvkuai (1) ..).
        //   TestVolumeMass's blocks, named by their volumes as it compares them, under its operate UI; BalanceUse's beaker,
        //   dragged (QuickDrag) onto the right pan (BalanceColliderTrack) above it; TestStoneDensity's two cards in kapian,
        //   named (our names) by the mass and volume its density is worked from (30.2, 11), each dragged (QuickDrag) onto the
        //   slot of its name (TestStoneCardCollider) under kacao above them, on the Ignore Raycast layer (2) so that a card on
        //   it takes the mouse; getDrug's powder dials, whose release takes
        //   (quyaoPointUp) or puts back (fangyaoPointUp) the powder, and its rider and weights buttons in its operate UI.
        // - UseGraduate: its pour clip's volume (0..50 ml); two buttons under clickBtns for the cylinder picked
        //   (checkLiantong(true), checkLiantong(false)), shown by the tap on handClickUI; its retry buttons (freshUI:
        //   daoshuiAgain, freshUI2: shixianAdjustAgain), its pipette (dianguanUI: diguanClick) and dropper (ditouUI: ditouClick).
        // - ConvesLensImage: the candle and screen sliders (0..48, the code reads them on 48 cm) in its operate UI, each
        //   moved (DingSliderlazhu, DingSliderguangping), pressed (DingDown) and let go (DingUplz, DingUpgp) through the
        //   lesson; its lens toggles in the lens menu (xuanfamaBtn's bg), in one group (one lens at a time, none at the App's
        //   start).
        // - Pressure, PressureAbount and GasPressure: the direction toggles (zhengfangToggle, daofangToggle) in the direction
        //   UI (togglecaozuoUI), which the code hides while a weight is on or water pours, in one group (one direction at a
        //   time; its start turns zhengfang on); the weight counter (countToggle) in its UI (countcaozuoUI), which the code
        //   hides for a weight's clip; both UIs in the App's operate UI (caozuoUI). GasPressure's pour button (daoshuiBtn),
        //   which the code hides while the cup is covered, is the operate UI's xuanfamaBtn, whose click pours.
        // - The game pieces, each tapped (the scene's EventTrigger) to the lesson while its QuickTap is on: PeriodicTable's
        //   nine pieces (yuansu1..9) and their places (yuansu1_pos ..., as the code splits the name at '_') in yanshiObj
        //   (caozuoClicked); ChemistryElementSymbol's cards in kapian, each a card under a holder (its Animation) named
        //   "<symbol>_<n>", four each of the symbols whose second card is a wrong one (cardClicked); ChemistryElement's atoms
        //   C, H, O and S (its highlights, fxs) in its operate UI (clickYuanZi).
        static void Measures(Component lesson)
        {
            T Held<T>(string field) where T : class => Fill(lesson, Field(lesson.GetType(), field)) as T;
            Transform Panel(object button) => button is BalanceExtendUI extend ? extend.transform.Find("BG") : ((GameObject)button).transform.Find("bg");
            void Rider(string field, object button, UnityAction release)
            {
                var slider = Held<Slider>(field);
                (slider.minValue, slider.maxValue) = (0, 10);
                if (button != null)
                    slider.transform.SetParent(Panel(button), false);
                if (release != null)
                    DalvidorRig.On(slider.gameObject, EventTriggerType.PointerUp, release);
            }
            void Box(object button, IEnumerable<string> weights = null)
            {
                foreach (string weight in weights ?? Weights)
                    Blank(weight, Panel(button)).AddComponent<Toggle>().gameObject.AddComponent<TestSolidMassFamaToggle>();
                if (button is BalanceExtendUI extend)
                    extend.GetComponent<Button>().onClick.AddListener(extend.famaBtnClick);
            }
            void Tap(GameObject piece, UnityAction handler)
            {
                piece.AddComponent<BoxCollider>();
                var tap = piece.AddComponent<QuickTap>();
                DalvidorRig.OnClick(piece, () => { if (tap.enabled) handler(); });
            }
            switch (lesson)
            {
                case TestSolidMassController solid:
                    Rider("youmaSlider", Held<GameObject>("uiBtnyouma"), solid.sliderPointUp);
                    solid.youmaSlider.onValueChanged.AddListener(solid.OnvalueChanged);
                    Box(Held<GameObject>("uiBtnfama"));
                    solid.uiBtnfama.GetComponent<Button>().onClick.AddListener(solid.famaBtnClick);
                    solid.uiBtnyouma.GetComponent<Button>().onClick.AddListener(solid.youmamaBtnClick);
                    var place = (UnityAction<int>)Delegate.CreateDelegate(typeof(UnityAction<int>), solid, "lvkuaiBtnClicked");
                    solid.uiBtn_lvkuais = new GameObject[3];
                    Transform panel = Held<GameObject>("caozuoUIPanel").transform;
                    foreach (int i in new[] { 0, 1, 2 })
                    {
                        solid.uiBtn_lvkuais[i] = Blank("uiBtn_lvkuai" + (i + 1), panel);
                        solid.uiBtn_lvkuais[i].GetComponent<Button>().onClick.AddListener(() => place(i));
                        Held<HighlightPlus.HighlightEffect>("dragLvkuai" + (i + 1)).name = "lvkuai (" + (i + 1) + ")";
                    }
                    break;
                case TestMassController mass:
                    mass.famaUIbtn = lesson.transform.Find("xuanfamaBtn").GetComponent<Button>();
                    mass.famaUIbtn.transform.SetParent(Held<GameObject>("caozuoUIPanel").transform, false);
                    lesson.transform.Find("bg").SetParent(mass.famaUIbtn.transform, false);
                    Box(mass.famaUIbtn.gameObject, Weights.Where(w => w != "5g"));
                    break;
                case TestStoneDensity _:
                case TestVolumeMassController _:
                case TestWaterMassController _:
                    Rider("youmaSlider", Held<GameObject>("youmauibtn"), (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), lesson, "sliderPointUp"));
                    Box(Held<GameObject>("famauibtn"));
                    if (lesson is TestVolumeMassController volumes)
                        volumes.lvkuaiUIBtns = new[] { "5", "10", "15" }.Select(v => Blank(v, Held<GameObject>("caozuoUI").transform)).ToArray();
                    if (lesson is TestStoneDensity)
                    {
                        Transform cards = Held<GameObject>("kapian").transform, slots = Blank("kacao", cards).transform;
                        foreach ((string value, float x) in new[] { ("30.2", -1f), ("11", 1f) })
                        {
                            GameObject card = Blank(value, cards), slot = Blank(value, slots);
                            card.transform.localPosition = new Vector3(2 * x, 0, -2);
                            slot.transform.localPosition = new Vector3(x, 2, -2);
                            slot.layer = 2;
                            slot.AddComponent<BoxCollider>().isTrigger = true;
                            slot.AddComponent<TestStoneCardCollider>();
                            card.AddComponent<BoxCollider>();
                            card.AddComponent<Rigidbody>().isKinematic = true;
                            card.AddComponent<QuickDrag>();
                        }
                    }
                    break;
                case BalanceUseController balance:
                    Rider("slider", null, null);
                    Rider("slideryouma2", null, balance.sliderPointUp);
                    Box(Held<BalanceExtendUI>("famaBtn"));
                    GameObject beaker = Held<GameObject>("shaobeiObj"), pan = Blank("tuopan", lesson.transform);
                    beaker.transform.localPosition = new Vector3(-2, 0, -2);
                    pan.transform.localPosition = new Vector3(0, 2, -2);
                    pan.AddComponent<BoxCollider>().isTrigger = true;
                    pan.AddComponent<BalanceColliderTrack>()._isTrueChose = true;
                    beaker.AddComponent<BoxCollider>();
                    beaker.AddComponent<Rigidbody>().isKinematic = true;
                    balance.quickDrag = beaker.AddComponent<QuickDrag>();
                    break;
                case getDrugController drug:
                    Transform operate = Held<GameObject>("operateUI").transform;
                    foreach (BalanceExtendUI button in new[] { Held<BalanceExtendUI>("sliderBtn"), Held<BalanceExtendUI>("famaBtn") })
                        button.transform.SetParent(operate, false);
                    Rider("slider", drug.sliderBtn, null);
                    drug.sliderBtn.GetComponent<Button>().onClick.AddListener(drug.sliderBtn.famaBtnClick);
                    Box(drug.famaBtn);
                    drug.quyaoCircle.onPointerUp.AddListener(drug.quyaoPointUp);
                    drug.fangyaoCircle.onPointerUp.AddListener(drug.fangyaoPointUp);
                    break;
                case UseGraduateController graduate:
                    // The pour (clip "daoshui", which the dial scrubs) fills the cylinder's volume marker, its x
                    // scale in ml, from 0 to 50 ml.
                    Transform model = lesson.transform.Find("character");
                    Held<Transform>("mlFlagTf").SetParent(model, false);
                    model.GetComponent<Animation>().GetClip("daoshui").SetCurve("mlFlagTf", typeof(Transform), "localScale.x", AnimationCurve.Linear(0, 0, 1, 50));
                    Button Btn(GameObject go) => go.GetComponent<Button>();
                    foreach (bool right in new[] { true, false })
                        Btn(Blank(right + "Btn", Held<GameObject>("clickBtns").transform)).onClick.AddListener(() => graduate.checkLiantong(right));
                    Btn(Held<GameObject>("handClickUI")).onClick.AddListener(() => graduate.clickBtns.SetActive(true));
                    Btn(Held<GameObject>("freshUI")).onClick.AddListener(graduate.daoshuiAgain);
                    Btn(Held<GameObject>("freshUI2")).onClick.AddListener(graduate.shixianAdjustAgain);
                    Btn(Held<GameObject>("dianguanUI")).onClick.AddListener(graduate.diguanClick);
                    Btn(Held<GameObject>("ditouUI")).onClick.AddListener(graduate.ditouClick);
                    break;
                case ConvesLensImageController lens:
                    Transform ui = Held<GameObject>("caozuoUI").transform;
                    foreach ((string field, UnityAction<float> moved, UnityAction<PointerEventData> up) in new (string, UnityAction<float>, UnityAction<PointerEventData>)[]
                        { ("sliderLz", lens.DingSliderlazhu, lens.DingUplz), ("slidergp", lens.DingSliderguangping, lens.DingUpgp) })
                    {
                        var slider = Held<Slider>(field);
                        (slider.minValue, slider.maxValue) = (0, 48);
                        slider.transform.SetParent(ui, false);
                        slider.onValueChanged.AddListener(moved);
                        foreach ((EventTriggerType id, UnityAction<PointerEventData> handler) in new[] { (EventTriggerType.PointerDown, (UnityAction<PointerEventData>)lens.DingDown), (EventTriggerType.PointerUp, up) })
                        {
                            var entry = new EventTrigger.Entry { eventID = id };
                            entry.callback.AddListener(e => handler((PointerEventData)e));
                            (slider.GetComponent<EventTrigger>() ?? slider.gameObject.AddComponent<EventTrigger>()).triggers.Add(entry);
                        }
                    }
                    Group(ui.Find("xuanfamaBtn").Find("bg").gameObject, Held<CToggle>("tu10tg"), Held<CToggle>("tu5tg")).allowSwitchOff = true;
                    break;
                case PressureController _:
                case PressureAbountController _:
                case GasPressureController _:
                    Transform app = Held<GameObject>("caozuoUI").transform;
                    Group(Held<GameObject>("togglecaozuoUI"), Held<CToggle>("zhengfangToggle"), Held<CToggle>("daofangToggle")).transform.SetParent(app, false);
                    if (lesson is GasPressureController gas)
                        gas.daoshuiBtn = app.Find("xuanfamaBtn").gameObject;
                    else
                    {
                        Transform count = Held<GameObject>("countcaozuoUI").transform;
                        count.SetParent(app, false);
                        Held<CountToggle>("countToggle").transform.SetParent(count, false);
                    }
                    break;
                case PeriodicTableController table:
                    Transform pieces = Held<GameObject>("yanshiObj").transform, places = Held<GameObject>("destPositionObj").transform;
                    places.SetParent(pieces, false);
                    for (int i = 1; i <= 9; i++)
                    {
                        foreach (GameObject piece in new[] { Blank("yuansu" + i, pieces), Blank("yuansu" + i + "_pos", places) })
                        {
                            piece.AddComponent<HighlightPlus.HighlightEffect>();
                            Tap(piece, () => table.caozuoClicked(piece));
                        }
                    }
                    break;
                case ChemistryElementSymbolController symbols:
                    foreach (string symbol in new[] { "fe", "cl", "h", "na" })
                    {
                        for (int i = 1; i <= 4; i++)
                        {
                            GameObject card = Blank("card", Blank(symbol + "_" + i, Held<GameObject>("kapian").transform).transform);
                            card.transform.parent.gameObject.AddComponent<Animation>();
                            card.AddComponent<MeshRenderer>();
                            Tap(card, () => symbols.cardClicked(card));
                        }
                    }
                    break;
                case ChemistryElementController atoms:
                    atoms.fxs = new[] { "C", "H", "O", "S" }.Select(n =>
                    {
                        GameObject atom = Blank(n, Held<GameObject>("operateUI").transform);
                        Tap(atom, () => atoms.clickYuanZi(atom));
                        return atom.AddComponent<HighlightPlus.HighlightEffect>();
                    }).ToArray();
                    break;
            }
        }

        // Toggles put under their holder, in one group on it (the lessons' lens and direction toggles, ProvincialWork's
        // lifting ways).
        static ToggleGroup Group(GameObject holder, params CToggle[] toggles)
        {
            ToggleGroup group = holder.AddComponent<ToggleGroup>();
            foreach (CToggle toggle in toggles)
            {
                toggle.transform.SetParent(holder.transform, false);
                toggle.group = group;
            }
            return group;
        }

        // Each null serialized field of c that holds a DRASALOR.Core control: the control on its own object, with a
        // child for each identifier-like literal of the control's code; each MIIIToggle in its group of Groups, else none.
        static void CoreControls(Component c)
        {
            foreach (FieldInfo f in Fields(c.GetType()).Where(f => f.FieldType.Namespace == "DRASALOR.Core" && !f.FieldType.IsAbstract
                && typeof(Component).IsAssignableFrom(f.FieldType) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && f.GetValue(c) == null))
            {
                GameObject go = Blank(f.Name, c.transform);
                var names = new List<string>();
                for (Type t = f.FieldType; t != null && t.Assembly == App && t != typeof(MonoBase); t = t.BaseType)
                {
                    foreach (MethodBase m in t.GetMethods(All).Cast<MethodBase>().Concat(t.GetConstructors(All)))
                    {
                        byte[] il = m.GetMethodBody()?.GetILAsByteArray() ?? new byte[0];
                        foreach (int i in Starts(il).Where(i => i + 4 < il.Length))
                            names.Add(il[i] == 0x72 && il[i + 4] == 0x70 ? Token(m.Module, il, i + 1, true) : null);
                    }
                }
                foreach (string name in names.Where(s => s != null && Identifier.IsMatch(s) && !s.Contains('/')).Distinct())
                    Kind(Blank(name, go.transform), name, false);
                f.SetValue(c, go.GetComponent(f.FieldType));
                if (go.GetComponent(f.FieldType) is CountToggle counter && Starts.TryGetValue(c.GetType().Name + "." + f.Name, out int start))
                    counter.startNum = start;
            }
            // A toggle of Groups shares the group of its set's first; another's blank group goes (a missing reference, as none).
            string[][] sets = (Groups.TryGetValue(c.GetType().Name, out string g) ? g.Split(' ') : new string[0]).Select(s => s.Split(',')).ToArray();
            foreach (FieldInfo f in Fields(c.GetType()).Where(f => f.GetValue(c) is MIIIToggle t && t.group))
            {
                var toggle = (MIIIToggle)f.GetValue(c);
                string[] set = sets.FirstOrDefault(s => s.Contains(f.Name));
                if (set == null)
                    UnityEngine.Object.DestroyImmediate(toggle.group.gameObject);
                else
                    toggle.group = ((MIIIToggle)Field(c.GetType(), set[0]).GetValue(c)).group;
            }
        }

        // Each control of a chemistry lesson whose parent its code shows and hides (ldfld s; then get_parent within
        // its next calls: the sliders, WireBurning's timer label) sits under a holder of its own where it was (an arc
        // or circle slider on its canvas), hidden until the code shows it; an arc or circle slider has its handle
        // beside it there. Each control that the code shows itself (ldfld b; [get_gameObject;] ldc.i4.1; SetObjActive)
        // is hidden until then too, unless repeatApp shows it again (the controls that the App starts with).
        static void Holders(Component lesson)
        {
            var shown = new HashSet<int>();
            var revealed = new HashSet<int>();
            var first = new HashSet<int>();
            foreach ((MethodBase body, byte[] il) in Bodies(lesson.GetType()))
            {
                foreach (int i in Starts(il).Where(i => i + 16 < il.Length))
                {
                    if (il[i] == 0x7B && Enumerable.Range(1, 3).Any(k => (il[i + 5 * k] == 0x6F || il[i + 5 * k] == 0x28)
                        && Token(body.Module, il, i + 5 * k + 1) == "get_parent"))
                        shown.Add(BitConverter.ToInt32(il, i + 1));
                    int at = il[i + 5] == 0x6F && Token(body.Module, il, i + 6) == "get_gameObject" ? i + 10 : i + 5;
                    if (il[i] == 0x7B && il[at] == 0x17 && (il[at + 1] == 0x28 || il[at + 1] == 0x6F) && Token(body.Module, il, at + 2) == "SetObjActive")
                        (body.Name == "repeatApp" ? first : revealed).Add(BitConverter.ToInt32(il, i + 1));
                }
            }
            foreach (FieldInfo f in Fields(lesson.GetType()).Where(f => revealed.Contains(f.MetadataToken) && !first.Contains(f.MetadataToken)
                && !shown.Contains(f.MetadataToken) && typeof(Component).IsAssignableFrom(f.FieldType)))
                ((Component)Fill(lesson, f)).gameObject.SetActive(false);
            foreach (FieldInfo f in Fields(lesson.GetType()).Where(f => shown.Contains(f.MetadataToken) && typeof(Component).IsAssignableFrom(f.FieldType)))
            {
                GameObject holder = Blank(f.Name + "Holder", f.GetValue(lesson) is Component placed ? placed.transform.parent : lesson.transform);
                holder.SetActive(false);
                Component control = (Component)f.GetValue(lesson) ?? (Component)Placeholder(f.Name, f.FieldType, holder.transform);
                control.transform.SetParent(holder.transform, false);
                f.SetValue(lesson, control);
                if (control is ArcSlider || control is CircleSlider)
                    new GameObject("Handle", typeof(RectTransform)).transform.SetParent(holder.transform, false);
                if (control is ArcSlider arc && Untweened.Contains(lesson.GetType().Name + "." + f.Name))
                    arc.isTween = false;
            }
        }

        // A formula quiz (each model of Hidden, e.g. AtomicStructure's gongshiH) whose pickers are not the lesson's
        // own fields (as WireBurning's check1 and check2 are): its tick (RightImage) and three pickers (ScrollView0..2),
        // each a looping list of the numbers that the lesson's code names (its answers).
        static void Quizzes(Component lesson)
        {
            if (!Hidden.TryGetValue(lesson.GetType().Name, out string[] quizzes) || Fields(lesson.GetType()).Any(f => f.FieldType == typeof(ChemistryItemCheck)))
                return;
            string[] numbers = Bodies(lesson.GetType()).SelectMany(b => Enumerable.Range(0, Math.Max(0, b.Item2.Length - 4)).Where(i => b.Item2[i] == 0x72 && b.Item2[i + 4] == 0x70)
                .Select(i => Token(b.Item1.Module, b.Item2, i + 1, true))).Where(n => !string.IsNullOrEmpty(n) && n.All(char.IsDigit))
                .Distinct().OrderBy(int.Parse).ToArray();
            foreach (string name in quizzes)
            {
                var quiz = (GameObject)lesson.GetType().GetField(name).GetValue(lesson);
                Blank("RightImage", quiz.transform).AddComponent<Image>();
                for (int i = 0; i < 3; i++)
                    Picker("ScrollView" + i, quiz.transform, numbers);
            }
        }

        // OxygenProperties' labels: each jar's label spot (_qitiaBiaoQian ...) a trigger whose CollidersABC waits for
        // its label, the air label (_kongqiBiaoQian, to which its guide points) for jar B, and a label of its own for
        // jars A (o2) and C (co2), named as their sliders; each label, beside its jar, dragged (QuickDrag).
        static void Labels(OxygenProperties lesson)
        {
            string[] jars = { "_qitiaBiaoQian", "_qitibBiaoQian", "_qiticBiaoQian" };
            for (int i = 0; i < jars.Length; i++)
            {
                GameObject jar = (GameObject)Fill(lesson, lesson.GetType().GetField(jars[i]));
                jar.transform.localPosition = new Vector3(2 * i - 2, 2, -2);
                jar.AddComponent<BoxCollider>().isTrigger = true;
                GameObject label = i == 1 ? (GameObject)Fill(lesson, lesson.GetType().GetField("_kongqiBiaoQian"))
                    : Blank(i == 0 ? "_o2BiaoQian" : "_co2BiaoQian", lesson.transform);
                label.transform.localPosition = new Vector3(2 * i - 2, 0, -2);
                label.AddComponent<BoxCollider>();
                label.AddComponent<Rigidbody>().isKinematic = true;
                label.AddComponent<QuickDrag>();
                jar.AddComponent<CollidersABC>()._targetObj = label;
            }
        }

        // The joins of Handlers for the lesson.
        static void JoinHandlers(Component lesson)
        {
            foreach (var h in Handlers.Where(h => h.lesson == lesson.GetType().Name).SelectMany(h => h.evt.Split(' ').Zip(h.handler.Split(' '), (e, m) => (h.source, evt: e, handler: m))))
            {
                foreach (Component source in UnityEngine.Object.FindObjectsOfType<Component>(true).Where(h.source.IsInstanceOfType))
                {
                    FieldInfo f = Field(h.source, h.evt);
                    object e = f.GetValue(source) ?? Activator.CreateInstance(f.FieldType);
                    f.SetValue(source, e);
                    Wire(e, lesson, h.handler, source.name);
                    if (e is AudioPlayProgressEvent)
                        ((AudioMgr)source).isCallBackProgress = true;
                }
            }
        }
    }
}
