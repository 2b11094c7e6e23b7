// Lesson rig of the DRASALOR.Legacy lessons: one scene per lesson, named after its root class. A scene
// holds the main camera (tagged MainCamera), the shadow plane, the Legacy managers (LegacyAppMgr adds
// the UI and character managers; LegacySceneMgr and LegacyAudioMgr), the lesson's root on the object
// "Character" with its named children, and its panels, each named as the lesson opens it, with the
// children their Start looks up, and what every lesson scene holds (LessonScene), whose AR check
// tells LegacySceneMgr "no AR": it opens the introduce panel and shows the character.
using System;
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
        const string Info = "InfoPanel=LegacyCharacterAndTagInfoPanel:SwitchLBtn,SwitchRBtn,DetailsTxt,TipTxt";
        const string Achievement = "AchievementPanel=LegacyAchievementPanel:AgainBtn,CloseBtn";

        static readonly Type[] Planets =
        {
            typeof(SolarSystemSunController), typeof(SolarSystemMercuryController), typeof(SolarSystemVenusController),
            typeof(SolarSystemEarthController), typeof(SolarSystemMoonController), typeof(SolarSystemMarsController),
            typeof(SolarSystemJupiterController), typeof(SolarSystemSaturnController), typeof(SolarSystemUranusController),
            typeof(SolarSystemNeptuneController),
        };

        public static void Register()
        {
            foreach (Type planet in Planets)
                Lesson(planet, "character", "MainPanel=SolarSystemMainPanel:InitBtn",
                    "IntroducePanel=SolarSystemIntroducePanel:StruBtn,TipTxt,DetailsTxt", Info);
            foreach (Type element in new[] { typeof(ElementHController), typeof(ElementOController), typeof(ElementClController) })
                Lesson(element, "character,drag,other", Info, "GuidePathPanel=LegacyShowGuidePathPanel:Hand");
            Lesson(typeof(LockController), "character,replace,drag", Info, Achievement);
            Lesson(typeof(ShenZhouController), "character,replace,earth,diqiu", "AnimPanel=LegacyAnimPanel");
            Lesson(typeof(VinciPanzerController), "character,replace,drag", "MainPanel=VinciMainPanel:InitBtn",
                "OperatePanel=VinciPanzerOperatePanel:Hand,Guide,DetailsTxt,SliderL,SliderR", Achievement);
            Lesson(typeof(VinciMilemeterController), "character,replace,drag", "MainPanel=VinciMainPanel:InitBtn",
                "OperatePanel=VinciMachineGunOperatePanel:DetailsTxt,Joystick,ClickRBtn");
        }

        static void Lesson(Type root, string children, params string[] panels)
        {
            SceneTable.Register(root.Name, () =>
            {
                var cam = new GameObject("Main Camera");
                cam.tag = "MainCamera";
                Camera camera = cam.AddComponent<Camera>();
                var plane = new GameObject("shadowPlane");
                var mgr = new GameObject("LegacyMgr");
                mgr.AddComponent<LegacyAppMgr>();
                mgr.AddComponent<LegacyAudioMgr>();
                LegacySceneMgr sceneMgr = mgr.AddComponent<LegacySceneMgr>();
                sceneMgr.onPlaced = new UnityEvent();
                sceneMgr.noAR = new UnityEvent();
                var character = new GameObject("Character");
                // The tank's pack step hides the plane while its model plays on, so that model stands beside it.
                if (!typeof(VinciCharacterBase).IsAssignableFrom(root))
                    character.transform.SetParent(plane.transform, false);
                foreach (string child in children.Split(','))
                    new GameObject(child).transform.SetParent(character.transform, false);
                Component lesson = character.AddComponent(root);
                if (lesson is ElementCharacterBase)
                    DragItems(character.transform, lesson);
                else if (lesson is VinciCharacterBase)
                    typeof(VinciCharacterBase).GetField("m_DragItemCount", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(lesson, 1);
                Set(sceneMgr, "m_MainCam", camera);
                Set(sceneMgr, "m_Character", character.transform);
                Set(sceneMgr, "m_ShadowPlane", plane.transform);
                foreach (string panel in panels)
                    Panel(panel);
                LessonScene.Common(plane, sceneMgr.CheckARCallBack, sceneMgr.PlacedCallBack);
            });
        }

        // "Name=Type:Child,Child": a child named ...Btn gets a Button, ...Txt a Text, Slider... a
        // Slider (at its centre, 0.5), Joystick an ETCJoystick; any other is a plain object.
        static void Panel(string spec)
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
                        c.AddComponent<Slider>().value = 0.5f;
                    else if (child == "Joystick")
                        c.AddComponent<ETCJoystick>();
                }
            }
            go.AddComponent(typeof(LegacyAppMgr).Assembly.GetTypes().First(t => t.Name == parts[1]));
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

        static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }
    }
}
