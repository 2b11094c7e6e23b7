// Tests of the DRASALOR.Core framework and the App lesson rig as the lessons use them, through
// DrasalorRig: each opens the AmpereRuleController scene (managers, texts, "MainPanel", "OperatePanel",
// "Character"; the no-AR start runs one frame after the load), or TestSolidMass's for its tag panel, and
// presses the main panel's, the operate panel's or the toolbar's buttons.
using System.Reflection;
using DRASALOR.App;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class CoreFrameworkTests
    {
        const string Lesson = "AmpereRuleController";

        static void Open() => AppLesson.Open(Lesson, 5);

        static void Run(float seconds)
        {
            EngineLoop.RunFrames((int)(seconds * 30) + 1);
        }

        static T Field<T>(object target, string name)
        {
            for (System.Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (f != null) return (T)f.GetValue(target);
            }
            throw new System.MissingFieldException(name);
        }

        static UIBase Main => UIMgr.Instance.GetPanel("MainPanel");
        static CharacterBase Lead => CharacterMgr.Instance.GetCharacter("Character");
        static string Title => Field<Text>(Main, "m_TitleTxt").text;
        static Transform Child(string name) => Lead.transform.GetAssignChild(name);

        static void Click(string button) => AppLesson.Click(Main.transform.GetAssignChild(button).GetComponent<Button>(), 31);

        // The visits SceneMgr keeps: on the first the right arrow waits for the opening narration; the toolbar's
        // refresh reloads the lesson, and on that later visit the arrow is on at once.
        [Fact]
        public void RevisitedLessonSkipsTheNarrationWait()
        {
            EngineLoop.Reset();
            PlayerPrefs.DeleteKey(ProConst.FIRST_ENTER_SCENE);
            Open();
            Run(1);
            Assert.False(AppLesson.Btn("SwitchRBtn").interactable);
            AppTest.Press(Object.FindObjectOfType<AutoScaledPanel>().toolBtns[0].GetComponent<Button>(), 5);
            Assert.True(AppLesson.Btn("SwitchRBtn").interactable);
        }

        // A panel hidden by its name (TestSolidMass's tags): the opening clip's end opens the tag panel, and
        // Concept hides it.
        [Fact]
        public void ConceptHidesTheTagPanel()
        {
            AppLesson.Open("TestSolidMassController");
            CanvasGroup tags = UIMgr.Instance.GetPanel("TagPanel").GetComponent<CanvasGroup>();
            Assert.True(EngineLoop.RunUntil(() => tags.gameObject.activeSelf && tags.alpha == 1f, 10));
            AppLesson.Click("ConceptBtn", 1);
            Assert.Equal(0f, tags.alpha);
            Assert.Empty(AppLesson.Errors);
        }

        [Fact]
        public void MainPanelButtonsReachLessonAndPageTexts()
        {
            Open();
            Run(1);
            Assert.Equal("Introduce title 0", Title);
            Click("ConceptBtn");
            Assert.Equal("Concept title 0", Title);
            Assert.True(Child("test").gameObject.activeSelf);
            Click("AppBtn");
            Assert.Equal("App title 0", Title);
            Assert.True(UIMgr.Instance.HasItBeenOpened("OperatePanel"));
            Click("SwitchRBtn");
            Assert.Equal("App title 1", Title);
            Click("IntroduceBtn");
            Assert.Equal("Introduce title 0", Title);
            Assert.False(UIMgr.Instance.HasItBeenOpened("OperatePanel"));
            Assert.True(Child("character").gameObject.activeSelf);
            Assert.False(Child("test").gameObject.activeSelf);
            // Back from the first concept page goes to the last introduction page.
            Click("ConceptBtn");
            Click("SwitchLBtn");
            Assert.Equal("Introduce title " + (Host.DrasalorRig.Pages - 1), Title);
            Assert.Equal(BtnState.Introduce, Field<BtnState>(Main, "m_BtnState"));
        }

        // The lesson end to end: open, Introduce, Concept, App (left once before the hand's turns and
        // entered again); the App step's operate panel turns the wire hand three times, back to its
        // pose, the wire clip plays, and at its end the main panel shows the first extend text.
        [Fact]
        public void AmpereRuleRunsToItsAppStep()
        {
            Open();
            Assert.True(Lead.gameObject.activeSelf);
            Click("IntroduceBtn");
            Assert.True(Child("character").GetComponent<Animation>().IsPlaying("ci"));
            Click("ConceptBtn");
            Animation wire = Child("test").GetComponent<Animation>();
            Assert.True(wire.IsPlaying("ci"));
            Transform hand = Object.FindObjectOfType<AmpereRuleController>().daoxianHand;
            Quaternion pose = hand.localRotation;
            Click("AppBtn");
            Click("ConceptBtn");
            Click("AppBtn");
            UIBase op = UIMgr.Instance.GetPanel("OperatePanel");
            Assert.True(op.gameObject.activeSelf);
            Assert.False(op.transform.Find("Btn2").gameObject.activeSelf);
            Button btn1 = op.transform.Find("Btn1").GetComponent<Button>();
            for (int i = 0; i < 3; i++)
                AppLesson.Click(btn1, 0);
            EngineLoop.RunFrames(1);
            Assert.False(btn1.gameObject.activeSelf);
            Assert.True(wire.IsPlaying("ci"));
            Assert.True(hand.localRotation == pose, "wire hand at " + hand.localRotation.eulerAngles);
            Assert.True(EngineLoop.RunUntil(() => Title == "Extend title 0"));
            Assert.Equal("Extend0", AudioMgr.Instance.UIEffectAudio.clip.name);
        }

        // SetTextDOScale, with a string and with a string array and index: the given transform starts at zero scale and
        // grows back to full size, with the text set.
        [Fact]
        public void SetTextDOScaleGrowsTheGivenTransform()
        {
            Open();
            Text txt = new GameObject("Txt").AddComponent<Text>();
            txt.transform.SetParent(Main.transform);
            MethodInfo str = typeof(UIBase).GetMethod("SetTextDOScale", BindingFlags.Instance | BindingFlags.NonPublic, null,
                new[] { typeof(Transform), typeof(Text), typeof(string), typeof(float) }, null);
            MethodInfo arr = typeof(UIBase).GetMethod("SetTextDOScale", BindingFlags.Instance | BindingFlags.NonPublic, null,
                new[] { typeof(Transform), typeof(Text), typeof(string[]), typeof(int), typeof(float) }, null);
            str.Invoke(Main, new object[] { txt.transform, txt, "a", 0.4f });
            Run(1);
            Assert.True(txt.transform.localScale == Vector3.one, "string: " + txt.transform.localScale);
            Assert.Equal("a", txt.text);
            arr.Invoke(Main, new object[] { txt.transform, txt, new[] { "a", "b" }, 1, 0.4f });
            Run(1);
            Assert.True(txt.transform.localScale == Vector3.one, "string array: " + txt.transform.localScale);
            Assert.Equal("b", txt.text);
        }

        // Vector3Ex.Invert negates the caller's vector.
        [Fact]
        public void InvertNegatesTheVector()
        {
            Vector3 v = new Vector3(1, -2, 3);
            v.Invert();
            Assert.Equal(new Vector3(-1, 2, -3), v);
        }

        // Two end callbacks on the concept's wire clip, the first a one-shot that removes itself as it runs: the
        // second still runs at the same end.
        [Fact]
        public void OneShotClipEndCallbackLetsTheNextOneRun()
        {
            Open();
            Click("ConceptBtn");
            Animation wire = Child("test").GetComponent<Animation>();
            int first = 0, second = 0;
            System.Action once = null;
            once = () => { first++; wire.RemoveClipEndCallback("ci", once); };
            wire.AddClipEndCallback("ci", once).AddClipEndCallback("ci", () => second++);
            wire.Play("ci");
            Assert.True(EngineLoop.RunUntil(() => first == 1, 10));
            Assert.Equal(1, second);
            Assert.Empty(AppLesson.Errors);
        }
    }
}
