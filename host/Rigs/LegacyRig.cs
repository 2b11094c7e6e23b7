// Lesson rig of the DRASALOR.Legacy lessons: one scene per lesson, named after its root class. A scene
// holds the main camera (tagged MainCamera), the shadow plane, the Legacy managers (LegacyAppMgr adds
// the UI and character managers; LegacySceneMgr and LegacyAudioMgr), the lesson's root on the object
// "Character" with its named children, and its panels, each named as the lesson opens it, with the
// children their Start looks up, and what every lesson scene holds (LessonScene), whose AR check
// tells LegacySceneMgr "no AR": it opens the introduce panel and shows the character.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DRASALOR.Legacy;
using DRASALOR.Legacy.App;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    public static class LegacyRig
    {
        const string Introduce = "IntroducePanel=SolarSystemIntroducePanel:StruBtn,TipTxt,DetailsTxt", Tag = "TagPanel=LegacyTagPanel";
        const string Info = "InfoPanel=LegacyCharacterAndTagInfoPanel:SwitchLBtn,SwitchRBtn,DetailsTxt,TipTxt";
        const string Achievement = "AchievementPanel=LegacyAchievementPanel:AgainBtn,CloseBtn";
        const string Assemble = "AssemblePanel=LegacyAssemblePanel:DragItem";
        const string VinciMain = "MainPanel=VinciMainPanel:InitBtn,OperateBtn,PackBtn";
        const string Pack = "PackPanel=LegacyAgainShowAndPlayAnimPackPanel:PlayBtn,NextBtn,PlayTxt,NextTxt,DetailsTxt,TipTxt";
        const string Tip = "TipPanel=LegacyTipPanel:AgainBtn,CloseBtn", Pop = "PopPanel=LegacyTipPanel:AgainBtn,CloseBtn";

        // The steps of each lesson's info panel (those its ShowStruRight takes; the right arrow goes
        // back to step 0 after the last), one text and one tag each.
        static readonly Dictionary<Type, int> Steps = new Dictionary<Type, int>
        {
            [typeof(SolarSystemSunController)] = 6, [typeof(SolarSystemMercuryController)] = 4,
            [typeof(SolarSystemVenusController)] = 4, [typeof(SolarSystemEarthController)] = 6,
            [typeof(SolarSystemMoonController)] = 4, [typeof(SolarSystemMarsController)] = 5,
            [typeof(SolarSystemJupiterController)] = 6, [typeof(SolarSystemSaturnController)] = 5,
            [typeof(SolarSystemUranusController)] = 4, [typeof(SolarSystemNeptuneController)] = 3,
            [typeof(ElementHController)] = 3, [typeof(ElementOController)] = 4, [typeof(ElementClController)] = 3,
            [typeof(LockController)] = 5, [typeof(VinciPanzerController)] = 4,
        };

        // The clip events of the models' clips that the receivers (VinciAnimEvent) take and that no
        // lesson adds itself: lesson, clip, method, each at mid-clip. LeftLight and RightLight, which
        // stop the moves (6043), are on no clip of these models, nor ActiveOperate (3019), which the
        // milemeter sends itself when its slide-in, which plays "move", ends.
        static readonly (Type, string, string)[] ClipEvents =
        {
            (typeof(VinciPanzerController), "pack", "ShowTagOne"), (typeof(VinciPanzerController), "walk", "WaNiEnd"),
            (typeof(VinciMilemeterController), "move", "ReadyFire"),
            (typeof(VinciMilemeterController), "move", "GunParticle"), (typeof(VinciMilemeterController), "move", "ExplodeParticle"),
        };

        // The clips that loop, as their lost assets did: the milemeter's walk, played on while it moves.
        static readonly (Type, string)[] Looping = { (typeof(VinciMilemeterController), "move") };

        public static void Register()
        {
            foreach (Type planet in Steps.Keys.Where(t => typeof(SolarSystemCharacterBase).IsAssignableFrom(t)))
                Lesson(planet, "character", "MainPanel=SolarSystemMainPanel:InitBtn", Introduce, Info, Tag);
            foreach (var (element, feature) in new[]
            {
                (typeof(ElementHController), "AgainBtn,BackBtn,ChongBtn,FangBtn,ExplodeBtn,SlowFlyBtn0,SlowFlyBtn1,SlowFlyBtn2,QuickFlyBtn0,QuickFlyBtn1,QuickFlyBtn2"),
                (typeof(ElementOController), "BackBtn,Slider"), (typeof(ElementClController), "AgainBtn,BackBtn"),
            })
            {
                string[] panels = { "MainPanel=LegacyMainPanel:InitBtn,FeatureBtn", Introduce, Info,
                    "GuidePathPanel=LegacyShowGuidePathPanel:Hand", "FeaturePanel=ElementFeaturePanel:" + feature };
                // The hydrogen's feature opens a pop panel too, a tip panel as the lock's.
                Lesson(element, "character,drag,other", element == typeof(ElementHController) ? panels.Append(Pop).ToArray() : panels);
            }
            Lesson(typeof(LockController), "character,replace,drag", "MainPanel=LegacyMainPanel:InitBtn,OperateBtn,PackBtn",
                Introduce, Info, Tag, Assemble, Achievement, Tip, Pop);
            Lesson(typeof(ShenZhouController), "character,replace,earth,diqiu",
                "MainPanel=SpaceExploreMainPanel:InitBtn,FeatureBtn,NextBtn", "AnimPanel=LegacyAnimPanel");
            Lesson(typeof(VinciPanzerController), "character,replace,drag", VinciMain,
                "OperatePanel=VinciPanzerOperatePanel:Hand,Guide,DetailsTxt,SliderL,SliderR", Pack, Assemble, Achievement,
                Introduce, Info, Tag);
            Lesson(typeof(VinciMilemeterController), "character,replace,drag", VinciMain,
                "OperatePanel=VinciMachineGunOperatePanel:DetailsTxt,Joystick,ClickRBtn", Pack, Assemble, Achievement);
        }

        static void Lesson(Type root, string children, params string[] panels)
        {
            SceneTable.Register(root.Name, () =>
            {
                var cam = new GameObject("Main Camera");
                cam.tag = "MainCamera";
                cam.transform.position = new Vector3(0, 0, -3);
                Camera camera = cam.AddComponent<Camera>();
                var plane = new GameObject("shadowPlane");
                var mgr = new GameObject("LegacyMgr");
                mgr.AddComponent<LegacyAppMgr>();
                mgr.AddComponent<LegacyAudioMgr>();
                LegacySceneMgr sceneMgr = mgr.AddComponent<LegacySceneMgr>();
                sceneMgr.onPlaced = new UnityEvent();
                sceneMgr.noAR = new UnityEvent();
                // The start, with AR or without, saves the visit.
                sceneMgr.onPlaced.AddListener(sceneMgr.SaveFirstEnter);
                sceneMgr.noAR.AddListener(sceneMgr.SaveFirstEnter);
                var character = new GameObject("Character");
                // The Da Vinci machines' pack step and the flight's launch hide the plane while their
                // model plays on, so those models stand beside it.
                if (!typeof(VinciCharacterBase).IsAssignableFrom(root) && !typeof(SpaceExploreCharacterBase).IsAssignableFrom(root))
                    character.transform.SetParent(plane.transform, false);
                foreach (string child in children.Split(','))
                    new GameObject(child).transform.SetParent(character.transform, false);
                Component lesson = character.AddComponent(root);
                if (lesson is ElementCharacterBase)
                {
                    // The effects that the structure steps show, hidden until then.
                    Set(lesson, "m_Effects", new Component[] { SceneParts.Child(character, "m_Effects", false).transform });
                    DragItems(character.transform, lesson);
                    Demo(character, lesson);
                }
                else if (lesson is VinciCharacterBase)
                    typeof(VinciCharacterBase).GetField("m_DragItemCount", BindingFlags.Instance | BindingFlags.NonPublic)
                        .SetValue(lesson, Parts(character.transform, "part", 1));
                else if (lesson is LockController lockLesson)
                {
                    lockLesson.dragItemCount = Parts(character.transform, "pin", 2);
                    // The two keys to pick, side by side (the lesson gives each its collider and click).
                    lockLesson.yaoshiReady1 = SceneParts.Child(character, "yaoshiReady1").transform;
                    lockLesson.yaoshiReady1.localPosition = new Vector3(-0.6f, 0, 0);
                    lockLesson.yaoshiReady2 = SceneParts.Child(character, "yaoshiReady2").transform;
                    lockLesson.yaoshiReady2.localPosition = new Vector3(0.6f, 0, 0);
                }
                foreach (var (_, clip, method) in ClipEvents.Where(e => e.Item1 == root))
                {
                    GameObject model = character.transform.Find("character").gameObject;
                    AnimationClip c = (model.GetComponent<Animation>() ?? model.AddComponent<Animation>()).GetClip(clip);
                    c.AddEvent(new AnimationEvent { functionName = method, time = c.length / 2 });
                }
                foreach (var (_, clip) in Looping.Where(e => e.Item1 == root))
                    character.transform.Find("character").GetComponent<Animation>().GetClip(clip).wrapMode = WrapMode.Loop;
                Set(sceneMgr, "m_MainCam", camera);
                Set(sceneMgr, "m_Character", character.transform);
                Set(sceneMgr, "m_ShadowPlane", plane.transform);
                // The panels that the lesson opens later (the info panel after the introduce panel, the
                // lock's tips, the hydrogen's pop) take their names at their Awake and are hidden
                // before the lesson shows.
                var later = new List<GameObject>();
                foreach (string panel in panels)
                {
                    GameObject go = Panel(panel);
                    if (panel == Tip || panel == Pop || panel == Info && panels.Contains(Introduce))
                        later.Add(go);
                }
                LessonScene.Common(plane, (isAR, cam) =>
                {
                    later.ForEach(go => go.SetActive(false));
                    sceneMgr.CheckARCallBack(isAR, cam);
                }, sceneMgr.PlacedCallBack);
            });
        }

        // "Name=Type:Child,Child": a child named ...Btn gets a Button, ...Txt a Text, Slider... a
        // Slider (the wheels' SliderL/R at their centre, 0.5; Slider at 0), Joystick an ETCJoystick;
        // any other is a plain object.
        static GameObject Panel(string spec)
        {
            string[] parts = spec.Split('=', ':');
            var go = new GameObject(parts[0]);
            if (parts.Length > 2)
            {
                foreach (string child in parts[2].Split(','))
                {
                    var c = new GameObject(child);
                    c.transform.SetParent(go.transform, false);
                    if (child.EndsWith("Btn"))
                        c.AddComponent<Button>();
                    else if (child.EndsWith("Txt"))
                        c.AddComponent<Text>();
                    else if (child.StartsWith("Slider"))
                        c.AddComponent<Slider>().value = child == LegacyUIName.SLIDER ? 0 : 0.5f;
                    else if (child == "Joystick")
                        c.AddComponent<ETCJoystick>();
                }
            }
            Texts(go.AddComponent(typeof(LegacyAppMgr).Assembly.GetTypes().First(t => t.Name == parts[1])),
                GameObject.Find("Character").transform);
            return go;
        }

        // The panels' data that the lost scene held: the texts of the info panels' steps and of the
        // operate and pack panels, the tags (each pointing at the model), and the assemble
        // panel's parts to drag, named as the parts under "drag".
        static void Texts(Component panel, Transform character)
        {
            Steps.TryGetValue(character.GetComponent<LegacyCharacterBase>().GetType(), out int steps);
            switch (panel)
            {
                case LegacyTagInfoPanel info:
                    Set(info, "m_DetailsTxtArr", Enumerable.Range(1, steps).Select(i => "Step " + i + " of " + steps + ".").ToArray());
                    break;
                case LegacyTagPanel:
                    for (int i = 0; i < steps; i++)
                    {
                        var tag = new GameObject("Tag" + i, typeof(RectTransform), typeof(CanvasGroup));
                        tag.transform.SetParent(panel.transform, false);
                        LegacyTagItem item = tag.AddComponent<LegacyTagItem>();
                        item.id = i;
                        item.targets = new[] { character.Find("character") };
                    }
                    break;
                case VinciPanzerOperatePanel tank:
                    tank.detailTxtArr = new[]
                    {
                        "Push a wheel slider up or down to drive the tank.", "Both wheels forward: the tank drives fast.",
                        "Left wheel forward: the tank drives slowly.", "Right wheel forward: the tank drives slowly.",
                        "Both wheels back: the tank backs fast.", "Left wheel back: the tank backs slowly.",
                        "Right wheel back: the tank backs slowly.", "Left back, right forward: the tank turns left.",
                        "Left forward, right back: the tank turns right.",
                    };
                    break;
                case VinciMachineGunOperatePanel gun:
                    gun.detailArr = new[] { "Move the stick to roll the gun, then press fire.", "The gun rolls.", "The gun fires." };
                    break;
                case LegacyAgainShowAndPlayAnimPackPanel pack:
                    pack.detailStrArr = new[] { "The machine comes apart; then drag its parts back into place." };
                    pack.btnStrArr = new[] { "Assemble" };
                    break;
                case LegacyAssemblePanel:
                    foreach (Transform part in character.Find("drag"))
                    {
                        var item = new GameObject(part.name, typeof(RectTransform), typeof(Image));
                        item.transform.SetParent(panel.transform.Find("DragItem"), false);
                    }
                    break;
            }
        }

        // The parts to drag ("drag/name0", ...), each with its trigger box and body, and their places
        // ("replace/name0", ...), a trigger box each, above them; returns their count.
        static int Parts(Transform character, string name, int count)
        {
            for (int i = 0; i < count; i++)
            {
                var part = new GameObject(name + i);
                part.transform.SetParent(character.Find("drag"), false);
                part.transform.localPosition = new Vector3(i * 1.5f, -1, 0);
                part.AddComponent<BoxCollider>();
                part.AddComponent<Rigidbody>().isKinematic = true;
                part.AddComponent<LegacyDragItemByTrigger>();
                var place = new GameObject(name + i);
                place.transform.SetParent(character.Find("replace"), false);
                place.transform.localPosition = new Vector3(i * 1.5f, 1, 0);
                place.AddComponent<BoxCollider>().isTrigger = true;
            }
            return count;
        }

        // The element lessons' electrons to drag: "drag" and two more pieces, each with its
        // collider and drag item, in the arrays the scene file fills.
        static void DragItems(Transform character, Component lesson)
        {
            Transform[] items = { character.Find("drag"), new GameObject("drag1").transform, new GameObject("drag2").transform };
            foreach (Transform t in items)
            {
                t.SetParent(character, false);
                t.gameObject.AddComponent<SphereCollider>();
            }
            Set(lesson, "m_SphereColl", items.Select(t => (Collider)t.GetComponent<SphereCollider>()).ToArray());
            Set(lesson, "m_DragItems", items.Select(t => t.gameObject.AddComponent<LegacyDraggableItem>()).ToArray());
        }

        // The elements' demo ("m_Test"), hidden while the atom shows: the chlorine's bottle, beside
        // the atom's collider, taking clicks once the demo's pop-in ends and turns its collider on
        // (it is built off), and the hydrogen's balloon, each with its collider.
        static void Demo(GameObject character, Component lesson)
        {
            GameObject test = SceneParts.Child(character, "m_Test", false);
            Set(lesson, "m_Test", test.transform);
            if (lesson is ElementClController chlorine)
            {
                GameObject bottle = SceneParts.Child(test, "pingziBox");
                bottle.transform.localPosition = new Vector3(1, 0, 0);
                chlorine.pingziBox = bottle.AddComponent<BoxCollider>();
                chlorine.pingziBox.enabled = false;
                bottle.AddComponent<LegacyClickModel>();
            }
            else if (lesson is ElementHController hydrogen)
            {
                hydrogen.fly = SceneParts.Child(test, "fly").transform;
                hydrogen.box = hydrogen.fly.gameObject.AddComponent<BoxCollider>();
            }
        }

        static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }
    }
}
