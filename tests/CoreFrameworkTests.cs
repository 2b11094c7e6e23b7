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
using CustomAnimEvent = DRASALOR.Core.CustomAnimEvent;
using SeqFramePlay = DRASALOR.Core.SeqFramePlay;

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

        static void Click(string button)
        {
            Main.transform.GetAssignChild(button).GetComponent<Button>().onClick.Invoke();
            Run(1);
        }

        [Fact]
        public void MessageBusRoutesByIdBlock()
        {
            Open();
            AppLesson.Probe app = AppLesson.Probe.On(5);
            AppMgr.Instance.SendMsg(new MsgBase(5));
            // 3022 goes to the UI block, where the main panel registered it; the panel then sends
            // 6065 to the character block, where the lesson registered it.
            AppMgr.Instance.SendMsg(new MsgBase((ushort)PhysicsUIEvent.ConceptEvent));
            Run(1);
            Assert.Equal(new ushort[] { 5 }, app.Got);
            Assert.Equal(BtnState.Concept, Field<BtnState>(Main, "m_BtnState"));
            Assert.Equal("Concept title 0", Title);
            Assert.True(Child("test").gameObject.activeSelf);
            Assert.False(Child("character").gameObject.activeSelf);
        }

        [Fact]
        public void UnregisteredIdIsDropped()
        {
            Open();
            AppLesson.Probe ui = AppLesson.Probe.On(3998);
            UIMgr.Instance.UnRegistMsg(ui, 3998);
            foreach (ushort id in new ushort[] { 3998, 3999, 6999, 2999, 12000 })
                AppMgr.Instance.SendMsg(new MsgBase(id));
            Run(0.5f);
            Assert.Empty(ui.Got);
            Assert.Equal(BtnState.Introduce, Field<BtnState>(Main, "m_BtnState"));
            Assert.True(Lead.gameObject.activeSelf);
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

        [Fact]
        public void CoreWidgets()
        {
            Open();
            var canvas = new GameObject("Canvas", typeof(RectTransform));
            GameObject Ui(string name, System.Type type)
            {
                var go = new GameObject(name, typeof(RectTransform), typeof(Image));
                go.transform.SetParent(canvas.transform, false);
                if (type != null) go.AddComponent(type);
                return go;
            }
            // Arc slider: a progress of 0.5 puts the handle half way along the arc.
            var handle = Ui("Handle", null);
            handle.transform.localPosition = new Vector3(100, 0, 0);
            ArcSlider arc = Ui("Arc", typeof(ArcSlider)).GetComponent<ArcSlider>();
            arc.startAngle = 0;
            arc.endAngle = 180;
            // Circle slider: Init puts its handle (a sibling of its own) back at initAngle.
            var circleBox = new GameObject("CircleBox", typeof(RectTransform));
            var circleHandle = new GameObject("Handle", typeof(RectTransform));
            circleHandle.transform.SetParent(circleBox.transform, false);
            circleHandle.transform.localPosition = new Vector3(0, 50, 0);
            var circleGo = new GameObject("Circle", typeof(RectTransform), typeof(Image));
            circleGo.transform.SetParent(circleBox.transform, false);
            CircleSlider circle = circleGo.AddComponent<CircleSlider>();
            // Texts: AnimationText counts up over its duration; TxtMesh under a MeshAnim counts
            // up to its number when the mesh animation plays forward.
            AnimationText count = Ui("Count", typeof(Text)).AddComponent<AnimationText>();
            count.startValue = 0;
            count.endValue = 10;
            var mesh = new GameObject("Mesh");
            mesh.transform.position = new Vector3(0, 0, 5);
            var txtGo = new GameObject("Len");
            txtGo.SetActive(false);
            txtGo.transform.SetParent(mesh.transform, false);
            TxtMesh txt = txtGo.AddComponent<TxtMesh>();
            txt.num = 12.5f;
            txt.unit = "m";
            txtGo.SetActive(true);
            MeshAnim meshAnim = mesh.AddComponent<MeshAnim>();
            // Sequence frames: three sprites shown in turn.
            SeqFramePlay seq = Ui("Seq", null).AddComponent<SeqFramePlay>();
            // Tag: fades in near its target, then hides when its time is out.
            var tagGo = Ui("Tag", typeof(CanvasGroup));
            tagGo.SetActive(false);
            TagItem tag = tagGo.AddComponent<TagItem>();
            tag.tagHideStrategy = TagHideStrategy.OnTimeOutHide;
            tag.showTime = 1;
            tag.targets = new[] { mesh.transform };
            // Clip events: CustomAnimEvent plays a clip and sets a text mesh by name.
            var animGo = new GameObject("Anim", typeof(Animation));
            CustomAnimEvent events = animGo.AddComponent<CustomAnimEvent>();
            events.txts = new[] { txtGo.GetComponent<TextMesh>() };
            EngineLoop.RunFrames(2);

            arc.Progress = 0.5f;
            Assert.Equal(0.5f, arc.Progress, 3);
            Assert.Equal(100f, handle.transform.localPosition.magnitude, 1);
            circle.initAngle = 90;
            circle.Init();
            Assert.Equal(50f, circleHandle.transform.localPosition.magnitude, 1);

            seq.sprites = new[] { new Sprite { name = "f0" }, new Sprite { name = "f1" }, new Sprite { name = "f2" } };
            int ends = 0;
            seq.onEndPlay = new UnityEngine.Events.UnityEvent();
            seq.onEndPlay.AddListener(() => ends++);
            seq.isLoopPlay = false;
            seq.StartPlay();
            meshAnim.OnStart();
            meshAnim.PlayAnim(true);
            tagGo.SetActive(true);
            Run(0.8f);
            Assert.Equal(1f, tagGo.GetComponent<CanvasGroup>().alpha);
            Run(1);
            Assert.Equal("10.0g", count.GetComponent<Text>().text);
            Assert.Equal("12.50m", txtGo.GetComponent<TextMesh>().text);
            Assert.Equal("f2", seq.GetComponent<Image>().sprite.name);
            Assert.Equal(1, ends);
            Assert.False(tagGo.activeSelf);

            events.PlayAnim("open;1");
            events.SetText("Len;done");
            Assert.True(animGo.GetComponent<Animation>().IsPlaying("open"));
            Assert.Equal("done", txtGo.GetComponent<TextMesh>().text);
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
                btn1.onClick.Invoke();
            EngineLoop.RunFrames(1);
            Assert.False(btn1.gameObject.activeSelf);
            Assert.True(wire.IsPlaying("ci"));
            Assert.True(EngineLoop.RunUntil(() => Title == "Extend title 0"));
            Assert.Equal("Extend0", AudioMgr.Instance.UIEffectAudio.clip.name);
        }
    }
}
