// Tests of the DRASALOR.Core framework and the App lesson rig (issue 7), through DrasalorRig: each opens
// the AmpereRuleController scene (managers, texts, "MainPanel", "OperatePanel", "Character"; the
// no-AR start runs one frame after the load), then drives the framework and checks the result.
using System.Collections.Generic;
using System.Reflection;
using DRASALOR.App;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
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

        [Fact]
        public void MessageBusRoutesByIdBlock()
        {
            Open();
            // 3022 goes to the UI block, where the main panel registered it; the panel then sends
            // 6065 to the character block, where the lesson registered it.
            AppMgr.Instance.SendMsg(new MsgBase((ushort)PhysicsUIEvent.ConceptEvent));
            Run(1);
            Assert.Equal(BtnState.Concept, Field<BtnState>(Main, "m_BtnState"));
            Assert.Equal("Concept title 0", Title);
            Assert.True(Child("test").gameObject.activeSelf);
            Assert.False(Child("character").gameObject.activeSelf);
        }

        [Fact]
        public void UnregisteredIdIsDropped()
        {
            Open();
            foreach (ushort id in new ushort[] { 3998, 3999, 6999, 2999, 12000 })
                AppMgr.Instance.SendMsg(new MsgBase(id));
            Run(0.5f);
            Assert.Equal(BtnState.Introduce, Field<BtnState>(Main, "m_BtnState"));
            Assert.True(Lead.gameObject.activeSelf);
            Assert.Empty(AppLesson.Errors);
        }

        [Fact]
        public void UIPanelsByName()
        {
            Open();
            UIBase op = UIMgr.Instance.GetPanel(UIPanelName.OperatePanel.ToString());
            Assert.IsType<AmpereRuleOperatePanel>(op);
            Assert.False(UIMgr.Instance.HasItBeenOpened("OperatePanel"));
            UIMgr.Instance.OpenPanel("OperatePanel");
            Run(1);
            CanvasGroup group = op.GetComponent<CanvasGroup>();
            Assert.True(op.gameObject.activeSelf);
            Assert.Equal(1f, group.alpha);
            // Init shows the wire hand's button only.
            Assert.True(op.transform.Find("Btn1").gameObject.activeSelf);
            Assert.False(op.transform.Find("Btn2").gameObject.activeSelf);
            UIMgr.Instance.HidePanel("OperatePanel");
            Assert.Equal(0f, group.alpha);
            UIMgr.Instance.ShowPanel("OperatePanel");
            Assert.Equal(1f, group.alpha);
            UIMgr.Instance.ClosePanel("OperatePanel");
            Assert.False(UIMgr.Instance.HasItBeenOpened("OperatePanel"));
            // The main panel is fixed, so closing all leaves it open.
            UIMgr.Instance.CloseAllUIPanel();
            Assert.True(UIMgr.Instance.HasItBeenOpened("MainPanel"));
        }

        [Fact]
        public void CharactersByName()
        {
            Open();
            Assert.IsType<AmpereRuleController>(Lead);
            CharacterMgr.Instance.HideCharacter("Character");
            Assert.False(Lead.gameObject.activeSelf);
            CharacterMgr.Instance.ShowCharacter("Character");
            Assert.True(Lead.gameObject.activeSelf);
            Assert.Equal(Vector3.zero, Lead.transform.localScale);
            Run(1);
            Assert.Equal(Vector3.one, Lead.transform.localScale);
            // The App step opens the operate panel; init and refresh close it again.
            UIMgr.Instance.GetPanel("OperatePanel").OpenPanel();
            CharacterMgr.Instance.InitCharacter("Character");
            Assert.False(UIMgr.Instance.HasItBeenOpened("OperatePanel"));
            UIMgr.Instance.GetPanel("OperatePanel").OpenPanel();
            CharacterMgr.Instance.RefreshCharacter("Character");
            Assert.False(UIMgr.Instance.HasItBeenOpened("OperatePanel"));
            CharacterMgr.Instance.HideAllCharacter();
            Assert.False(Lead.gameObject.activeSelf);
        }

        [Fact]
        public void NoARStartShowsPanelAndCharacter()
        {
            EngineLoop.Reset();
            PlayerPrefs.DeleteKey(ProConst.FIRST_ENTER_SCENE);
            Open();
            SceneMgr scene = SceneMgr.Instance;
            Assert.False(scene.IsARMode);
            Assert.Same(Camera.main, scene.CurrentCam);
            Assert.Equal("Character", scene.MainCharacter.name);
            Assert.True(scene.IsFirstEnterScene);
            Assert.True(UIMgr.Instance.HasItBeenOpened("MainPanel"));
            Assert.True(Lead.gameObject.activeSelf);
            // Leaving records the visit, so the next entry is not the first.
            SceneManager.LoadScene(Lesson);
            EngineLoop.RunFrames(3);
            Assert.False(SceneMgr.Instance.IsFirstEnterScene);
        }

        [Fact]
        public void AudioChannelsPlayClipsByName()
        {
            Open();
            AudioMgr audio = AudioMgr.Instance;
            var ended = new List<string>();
            audio.onCharacterAudioPlayEnd.AddListener(ended.Add);
            Assert.Equal(2f, audio.PlayCharacterEffectMusic("Concept1"));
            Assert.Equal(0f, audio.PlayOtherEffectMusic("NoSuchClip"));
            Assert.True(audio.CharacterEffectAudio.isPlaying);
            Assert.Equal("Concept1", audio.CharacterEffectAudio.clip.name);
            Assert.False(audio.OtherEffectAudio.isPlaying);
            Run(1);
            Assert.Empty(ended);
            Run(1.2f);
            Assert.Equal(new[] { "Concept1" }, ended);
            Assert.False(audio.CharacterEffectAudio.isPlaying);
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
            Assert.True(Child("character").gameObject.activeSelf);
            Assert.False(Child("test").gameObject.activeSelf);
            // Back from the first concept page goes to the last introduction page.
            Click("ConceptBtn");
            Click("SwitchLBtn");
            Assert.Equal("Introduce title " + (Host.DrasalorRig.Pages - 1), Title);
            Assert.Equal(BtnState.Introduce, Field<BtnState>(Main, "m_BtnState"));
        }

        // The lesson end to end: open, Introduce, Concept, App; the App step's operate panel turns
        // the wire hand three times, the wire clip plays, and at its end the main panel shows the
        // first extend text.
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
            Click("AppBtn");
            UIBase op = UIMgr.Instance.GetPanel("OperatePanel");
            Assert.True(op.gameObject.activeSelf);
            Button btn1 = op.transform.Find("Btn1").GetComponent<Button>();
            for (int i = 0; i < 3; i++)
                AppLesson.Click(btn1, 0);
            EngineLoop.RunFrames(1);
            Assert.False(btn1.gameObject.activeSelf);
            Assert.True(wire.IsPlaying("ci"));
            Assert.True(EngineLoop.RunUntil(() => Title == "Extend title 0"));
            Assert.Equal("Extend0", AudioMgr.Instance.UIEffectAudio.clip.name);
        }
    }
}
