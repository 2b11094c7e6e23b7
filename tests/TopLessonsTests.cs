// Tests of the top-level lesson scripts of src/, each opened through TopLessonsRig as its scene.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Tests.AppTest;

namespace Tests
{
    /// <summary>
    /// xUnit builds a new instance of this class for each test, so the constructor and Dispose run
    /// around every test, and the errors list never carries entries from one test into the next.
    /// </summary>
    public class TopLessonsTests : IDisposable
    {
        /// <summary>
        /// Collects only the log lines that the constructor's hook sees starting with "Exception".
        /// NoErrors fails on the first one, and other log output is ignored.
        /// </summary>
        readonly System.Collections.Generic.List<string> errors = new System.Collections.Generic.List<string>();

        /// <summary>
        /// Order matters here: the engine loop is reset and the static name list is emptied before
        /// the rig registers its scenes, so no scene load in the test can meet a leftover from an
        /// earlier test.
        /// </summary>
        public TopLessonsTests()
        {
            EngineLoop.Reset();
            DoNotDestroyOnLoad_perName.list.Clear();
            Host.TopLessonsRig.Register();
            // The hook is replaced in every constructor, so each test's exceptions land in its own
            // list; Dispose puts console logging back.
            EngineLoop.Log = s => { if (s.StartsWith("Exception")) errors.Add(s); };
        }

        /// <summary>
        /// Restores the platform, the Vuforia fusion provider and DeviceSupportCheck.inArmodel,
        /// which the Android jilong step and the toast step change. These are statics, so without
        /// this a later test would open its scene as if on an AR phone.
        /// </summary>
        public void Dispose()
        {
            Application.platform = RuntimePlatform.LinuxPlayer;
            Vuforia.VuforiaRuntimeUtilities.FusionProvider = Vuforia.FusionProviderType.VUFORIA_VISION_ONLY;
            DeviceSupportCheck.inArmodel = false;
            EngineLoop.Reset();
            EngineLoop.Log = Console.WriteLine;
        }

        /// <summary>
        /// Passes with an empty list. On failure the first logged exception becomes the assertion
        /// message, so the report shows the first cause rather than a count.
        /// </summary>
        void NoErrors()
        {
            Assert.True(errors.Count == 0, errors.FirstOrDefault());
        }

        /// <summary>
        /// Frames run at a fixed rate that the helper tests pin down: SelfRotate's 60 degrees a
        /// second gives 30 degrees in 15 frames, so one frame is 1/30 s.
        /// </summary>
        static void Run(int frames)
        {
            EngineLoop.RunFrames(frames);
        }

        // Every lesson opens as its scene and runs a while, then each button it shows is pressed in
        // turn, without an exception.
        [Theory]
        [InlineData("BallonController")]
        [InlineData("LaunchController")]
        [InlineData("CopterController")]
        [InlineData("DaFenQiController")]
        [InlineData("BaolongRunController")]
        [InlineData("BeStartManager")]
        [InlineData("WLStartApp")]
        [InlineData("SiStartManager")]
        [InlineData("HLPMainUI")]
        [InlineData("drasalor_danaoController")]
        [InlineData("drasalor_feiController")]
        [InlineData("drasalor_gugeController")]
        [InlineData("drasalor_xiaohuaController")]
        [InlineData("drasalor_xueyexunhuanController")]
        [InlineData("xitongController")]
        [InlineData("drasalor_baolong")]
        [InlineData("drasalor_BaolongAnimatorSceneController")]
        [InlineData("drasalor_jilongController")]
        [InlineData("drasalor_chunfen")]
        [InlineData("GameManager")]
        public void LessonOpensWithoutErrors(string scene)
        {
            // Loads by scene name. The name also serves below as the name of the scene's root
            // object, with "Manager" and "sceneManager" as the fallbacks tried in that order.
            SceneManager.LoadScene(scene);
            Run(60);
            NoErrors();
            // GameObject.Find returns null when nothing active has that name, so the ?? chain
            // passes if any one of the three names exists.
            Assert.NotNull(GameObject.Find(scene) ?? GameObject.Find("Manager") ?? GameObject.Find("sceneManager"));
            // The button list is taken once, before any press. A press can destroy, hide or lock
            // later buttons, so each one is checked (Unity's bool test is false for a destroyed
            // object) just before it is pressed.
            foreach (Button b in UnityEngine.Object.FindObjectsOfType<Button>())
            {
                if (b && b.gameObject.activeInHierarchy && b.interactable)
                {
                    Press(b, 30);
                }
            }
            NoErrors();
        }

        // One step of each lesson, driven through its buttons and controls as a user presses them.
        public static TheoryData<string, Action> Steps => new TheoryData<string, Action>
        {
            { "CopterController: the structure button fades the parts in; fly opens the flight scene behind a fade, where the move stick tilts the copter and its release levels it", () =>
            {
                // Open runs only 5 frames, so the structure parts are still transparent here
                // (alpha 0) and become opaque after the structure press and its 125-frame wait.
                CopterController c = Open<CopterController>("CopterController");
                Assert.Equal(0f, c.jishenM[1].material.color.a);
                Press(c.constructObj.transform, 125);
                Assert.Equal(1f, c.jishenM[1].material.color.a);
                Assert.Equal("隐藏结构", c.constructbtn.text);
                // Entering play mode swaps the show objects for the play ones. stopFlag is read
                // right after, while the rotors still spin down on the ground.
                Press(c.showBtns.transform.Find("toPlaySceneBtn"), 40);
                Assert.True(c.playMain.activeSelf && c.playBtns.activeSelf && c.Joystick.activeSelf);
                Assert.False(c.showMain.activeSelf || c.constructObj.activeSelf);
                Assert.True(c.stopFlag); // on the ground: the rotors spin down for 4 s
                // The joystick's axis is set directly instead of through touches. It holds up for
                // 240 frames (8 s), which must lift the copter above 0.05, and is then put back to
                // 0 so the later tilt is not mixed with a climb.
                ETCInput.GetControlJoystick("upDownController").axisY.axisValue = 1;
                Run(240);
                Assert.True(c.copter.transform.localPosition.y > 0.05f);
                ETCInput.GetControlJoystick("upDownController").axisY.axisValue = 0;
                ETCJoystick stick = ETCInput.GetControlJoystick("moveController");
                // A 100-pixel push to the right must tilt actionMain to 18 degrees of z, compared
                // to one decimal place.
                Stick(stick, new Vector2(100, 0), 20);
                Assert.Equal(18f, c.actionMain.localEulerAngles.z, 1);
                Press(stick, ExecuteEvents.pointerUpHandler, 20);
                // DeltaAngle folds the euler angle into -180..180, so a level copter reading
                // 359.98 compares as about 0 instead of failing against 0.
                Assert.Equal(0f, Mathf.DeltaAngle(0, c.actionMain.localEulerAngles.z), 1);
                Press(c.playBtns.transform.Find("toShowSceneBtn"), 40);
                Assert.True(c.showMain.activeSelf && c.showBtns.activeSelf);
            } },
            { "DaFenQiController: holding PressBtn shows the tip, release coasts the spinner", () =>
            {
                // Takes the first ETCButton found in the scene as the press button. Pointer down
                // alone, held for 3 frames, must already show the tip.
                DaFenQiController c = Open<DaFenQiController>("DaFenQiController");
                ETCButton press = UnityEngine.Object.FindObjectOfType<ETCButton>();
                Press(press, UnityEngine.EventSystems.ExecuteEvents.pointerDownHandler, 3);
                Assert.True(c.tipImage.activeSelf);
                // The rotation is recorded before the release and compared 2 frames after it, so a
                // spinner that stopped dead on release would fail.
                Quaternion before = c.rotateObj.localRotation;
                Press(press, UnityEngine.EventSystems.ExecuteEvents.pointerUpHandler, 2);
                Assert.NotEqual(before, c.rotateObj.localRotation);
                // After 20 more frames with no press the tip must be gone again.
                Run(20);
                Assert.False(c.tipImage.activeSelf);
            } },
            { "BaolongRunController: in walk mode the third tap on the body sets the animator's Attack for 2 s", () =>
            {
                BaolongRunController c = Open<BaolongRunController>("BaolongRunController");
                // The walk-mode button is followed by 250 frames so that the dinosaur's entrance
                // ends before any tap is made.
                Press(c.GetComponent<drasalor_baolong>().FirstUI.transform.Find("modelControlClickBtn"), 250);
                // The pointer is aimed at the screen point of the first model collider. Each tap
                // is one frame down and one frame up, and Attack is checked before each tap, so it
                // must stay off after taps one and two.
                Input.mousePosition = Camera.main.WorldToScreenPoint(c.modelCollider[0].transform.position);
                for (int i = 0; i < 3; i++)
                {
                    Assert.False(c.ani.GetBool("Attack"));
                    Input.SetMouseButton(0, true);
                    Run(1);
                    Input.SetMouseButton(0, false);
                    Run(1);
                }
                Assert.True(c.ani.GetBool("Attack"));
                // 70 frames is about 2.3 s, past the 2 s that Attack stays set after the third
                // tap.
                Run(70);
                Assert.False(c.ani.GetBool("Attack"));
            } },
            { "drasalor_baolong: details page steps its text and locks the arrows for the construct", () =>
            {
                drasalor_baolong c = Open<drasalor_baolong>("drasalor_baolong");
                Text progress = c.detailsUI.transform.GetChild(0).Find("progressText").GetComponent<Text>();
                // n is the number of introduce texts, so the progress label reads "1/n" on opening
                // and "2/n" after one right arrow.
                int n = c.GetComponent<drasalor_baolongTexts>().introduceTexts.Length;
                Press(c.FirstUI.transform.Find("textControlClickBtn"), 0);
                Assert.True(c.detailsUI.activeSelf);
                Assert.Equal("1/" + n, progress.text);
                Press(c.rightArrowBtn, 0);
                Assert.Equal("2/" + n, progress.text);
                // Right after a step the right arrow is locked; 60 frames (2 s) later it must be
                // usable again.
                Assert.False(c.rightArrowBtn.interactable);
                Run(60);
                Assert.True(c.rightArrowBtn.interactable);
            } },
            { "drasalor_baolongConstructShow: the teeth step (the eighth) turns the teeth camera on, and the next step turns it off", () =>
            {
                drasalor_baolong c = Open<drasalor_baolong>("drasalor_baolong");
                Press(c.FirstUI.transform.Find("textControlClickBtn"), 0);
                // The details page opens on step 1, so seven right presses reach step 8, the teeth
                // step. One more press leaves it and turns the camera off.
                for (int i = 0; i < 7; i++)
                    Press(c.rightArrowBtn, 0);
                Assert.True(c.yachiCamera.activeSelf);
                Press(c.rightArrowBtn, 0);
                Assert.False(c.yachiCamera.activeSelf);
            } },
            { "drasalor_baolongAniTextShowController: its pages open hidden; walk mode's attack button attacks and shows an attack caption in the bubble beside it, sized to the text, for 4 s; back leaves walk mode", () =>
            {
                // Same scene as the other baolong steps, opened through a different component
                // type. rex is that object's drasalor_baolong, which owns the pages.
                var c = Open<drasalor_baolongAniTextShowController>("drasalor_baolong");
                drasalor_baolong rex = c.GetComponent<drasalor_baolong>();
                // With Open's 5 frames every page is still hidden, including the hint (inTip) and
                // the revive button on BaolongRunController.
                Assert.False(rex.FirstUI.activeSelf || rex.aniUI.activeSelf || rex.detailsUI.activeSelf || rex.inTip.activeSelf);
                Assert.False(c.GetComponent<BaolongRunController>().fuhuoBtn.activeSelf);
                Press(rex.FirstUI.transform.Find("modelControlClickBtn"), 0);
                Assert.True(rex.aniUI.activeSelf && !rex.FirstUI.activeSelf);
                Transform attack = c.aniBtnParent.Find("ani1");
                Press(attack, 2);
                // The caption object is moved under the pressed attack button, which is how it
                // ends up beside it.
                Assert.Same(attack, c.textDig.parent);
                Assert.True(c.textDig.gameObject.activeSelf);
                RectTransform bg = (RectTransform)c.textDig.Find("textImgbg");
                Text caption = bg.Find("Text").GetComponent<Text>();
                Assert.Contains(caption.text, c.GetComponent<drasalor_baolongTexts>().attackTexts);
                // The bubble is 82 wider than its text: a caption 200 wide gives a background 282
                // wide.
                Assert.Equal(caption.rectTransform.sizeDelta.x + 82, bg.sizeDelta.x);
                Assert.True(c.GetComponent<BaolongRunController>().ani.GetBool("Attack"));
                // 125 frames is about 4.2 s, just past the caption's 4 s.
                Run(125);
                Assert.False(c.textDig.gameObject.activeSelf);
                Press(rex.aniUI.transform.Find("backBtn"), 0);
                Assert.True(rex.FirstUI.activeSelf && !rex.aniUI.activeSelf);
            } },
            { "drasalor_baolongTrack/ThrowObj: the text page's second step throws the meat; in model mode the camera walks into the portal", () =>
            {
                drasalor_baolong c = Open<drasalor_baolong>("drasalor_baolong");
                // The text page is opened only after the 250-frame entrance.
                Run(250); // the dinosaur's entrance
                Press(c.FirstUI.transform.Find("textControlClickBtn"), 0);
                // One right arrow is the second step; after 120 frames the meat is shown resting
                // at its ThrowObj jumpTo local position, and the animator's Idle integer is 5.
                Press(c.rightArrowBtn, 120);
                Assert.True(c.rouObj.activeSelf);
                Assert.Equal(c.rouObj.GetComponent<ThrowObj>().jumpTo.localPosition, c.rouObj.transform.localPosition);
                Assert.Equal(5, c.GetComponent<BaolongRunController>().ani.GetInteger("Idle"));
                Press(c.detailsUI.transform.Find("backFormTextControlBtn"), 0);
                Press(c.FirstUI.transform.Find("modelControlClickBtn"), 60);
                Assert.True(c.chufaqi.activeSelf);
                // Moving the main camera onto the portal's root is what sets it off. Three frames
                // later the portal is gone, the terrain and follow camera are on, and the skybox
                // camera has given up its MainCamera tag.
                Camera.main.transform.position = c.chufaqi.transform.Find("root").position;
                Run(3);
                Assert.False(c.chufaqi.activeSelf);
                Assert.True(c.dixing.activeSelf && c.fallowCamera.activeSelf);
                Assert.Equal("Untagged", c.skyboxCamera.tag);
            } },
            { "drasalor_BaolongAnimatorSceneController: play, then next, then nothing past the last step; back puts the meteor back at its start", () =>
            {
                var c = Open<drasalor_BaolongAnimatorSceneController>("drasalor_BaolongAnimatorSceneController");
                string[] texts = c.GetComponent<drasalor_baolongTexts>().aniStepTexts;
                // The meteor's local position is recorded before play so that back can be checked
                // to restore exactly this value.
                Vector3 start = c.yunshiObj.transform.localPosition;
                Assert.False(c.nextBtn.activeSelf);
                Press(c.transform.Find("startPlayBtn"), 0);
                Assert.Equal(texts[0], c.introduceText.text);
                // The next button stays hidden until the first step has played; 130 frames (about
                // 4.3 s) is the wait that must show it.
                Run(130);
                Assert.True(c.nextBtn.activeSelf);
                Press(c.nextBtn.transform, 0);
                Assert.Equal(texts[1], c.introduceText.text);
                for (int i = 0; i < 3; i++)
                    Press(c.nextBtn.transform, 0);
                Assert.Equal(texts[5], c.introduceText.text);
                Assert.True(c.yunshiObj.activeSelf);
                // 190 frames let the meteor run end, after which back and the explosion effect are
                // both shown.
                Run(190);
                Assert.True(c.backBtn.activeSelf && c.baozhaEffect.activeSelf);
                Press(c.backBtn.transform, 0);
                Assert.Equal(start, c.yunshiObj.transform.localPosition);
            } },
            { "drasalor_jilongController: without AR it opens in its sky view and the dinosaur walks in; then eat shows the fish, construct and eat locked until it is eaten; the AR toggle reloads it, back in the sky view", () =>
            {
                Open<drasalor_jilongController>("drasalor_jilongController");
                // The controller is read through its static instance, not through Open's return
                // value, because the AR toggle later replaces it.
                drasalor_jilongController c = drasalor_jilongController.instance;
                // Without AR the sky toggle starts on and the skybox camera holds the MainCamera
                // tag. Eat and construct stay locked until the 300-frame walk-in ends.
                Assert.True(c.skyToggle.isOn && c.skyboxCamera.CompareTag("MainCamera"));
                Assert.False(c.Button_eat.interactable || c.constructBtn.interactable);
                Run(300); // the walk-in
                Press(c.Button_eat, 0);
                // While the fish is out, construct stays locked. After 130 frames (about 4.3 s)
                // the fish is eaten and both buttons unlock.
                Assert.True(c.fish_obj.activeSelf && !c.constructBtn.interactable);
                Run(130);
                Assert.False(c.fish_obj.activeSelf);
                Assert.True(c.Button_eat.interactable && c.constructBtn.interactable);
                // The AR toggle reloads the lesson, so the static instance must be a new object,
                // which again starts with the sky view on.
                Press(c.arToggle, 6);
                Assert.NotSame(c, drasalor_jilongController.instance);
                Assert.True(drasalor_jilongController.instance.skyToggle.isOn);
            } },
            { "drasalor_chunfen: next shows the ecliptic page", () =>
            {
                drasalor_chunfen c = Open<drasalor_chunfen>("drasalor_chunfen");
                // The right arrow, given 2 frames, shows the second title; the left arrow, with no
                // wait, shows the first again.
                Press(c.rightArrow, 2);
                Assert.Equal("黄道", c.firstTitleText.text);
                Press(c.leftArrow, 0);
                Assert.Equal("赤道", c.firstTitleText.text);
            } },
            { "drasalor_chunfen: in AR mode (the default) the model sits under the plane finder's parent", () =>
            {
                drasalor_chunfen c = Open<drasalor_chunfen>("drasalor_chunfen");
                Assert.True(c.planeFinder.activeSelf);
                // In AR mode the main model is parented under planePatent (named as in the code)
                // while the plane finder is active.
                Assert.Same(c.planePatent.transform, c.mainModel.parent);
            } },
            { "xitongController: the slider names the system and ends on the flag, with every system hidden", () =>
            {
                xitongController c = Open<xitongController>("xitongController");
                // Setting Slider.value fires onValueChanged at once when the value changes, so no
                // frames are needed. A value of 2.3 must name the skeleton system's text.
                c.bottomSlider.value = 2.3f;
                Assert.Equal("骨骼系统", c.sliderText.text);
                Assert.False(c.flagEffect.activeSelf);
                // At maxValue the flag effect shows and the skeleton, breathing and brain models
                // are all hidden.
                c.bottomSlider.value = c.bottomSlider.maxValue;
                Assert.True(c.flagEffect.activeSelf);
                Assert.False(c.gugeObj.activeSelf || c.huxiObj.activeSelf || c.danaoObj.activeSelf);
            } },
            { "xitongController: the switch button shows the system toggles with the whole body; a toggle shows its system alone, and with none on the flag shows", () =>
            {
                xitongController c = Open<xitongController>("xitongController");
                Assert.False(c.toggleGroup.activeSelf);
                // The switch button trades the slider bar for the toggle group and starts with the
                // whole body (renti) shown.
                Press(c.transform.Find("changeBottomjiaohuBtn"), 0);
                Assert.True(c.toggleGroup.activeSelf && !c.sliderBar.activeSelf);
                Assert.True(c.rentiObj.activeSelf && !c.huxiObj.activeSelf);
                // Toggle 3 shows the breathing system alone: the body is hidden and toggle 0 is
                // off. Pressing it again leaves no toggle on, which shows the flag.
                Press(c.rentiToggle[3], 0);
                Assert.True(c.huxiObj.activeSelf && !c.rentiObj.activeSelf && !c.rentiToggle[0].isOn && !c.flagEffect.activeSelf);
                Press(c.rentiToggle[3], 0);
                Assert.True(c.flagEffect.activeSelf && !c.huxiObj.activeSelf);
            } },
            { "BallonController: the flight shows its ground and controls, not the details button; up lifts the balloon with the fire on, down at once lands it on the ground (fail); back ends the flight; down later lands it on the target", () =>
            {
                BallonController c = Open<BallonController>("BallonController");
                // GameObject.Find only finds active objects, so a null result for the dialog path
                // means the details dialog is not showing before the flight starts.
                Assert.False(c.ControllerButtonParent.activeSelf || c.groundPlane.activeSelf || c.fireParticle.activeSelf || GameObject.Find("textCanvas/dialog"));
                Press(c.gameBtn, 0);
                Assert.True(c.ControllerButtonParent.activeSelf && c.ControllerBtns.activeSelf && c.groundPlane.activeSelf);
                Assert.False(c.mainIntroduceObj.activeSelf || c.construBtn.gameObject.activeInHierarchy);
                Transform up = c.ControllerBtns.transform.Find("upPowerClickBtn"), down = c.ControllerBtns.transform.Find("downClickBtn");
                Press(up, 2);
                Assert.True(c.fireParticle.activeSelf);
                // Down pressed right after the lift, with 90 frames to land, must give the fail
                // sprite. The dialog is looked up only now because Find cannot reach it while it
                // is hidden.
                Press(down, 90);
                Image landing = GameObject.Find("textCanvas/dialog/ContentImage").GetComponent<Image>();
                Assert.Same(c.landFaile, landing.sprite);
                Press(landing.transform.parent.Find("dismissDigBtn"), 0);
                Press(c.ControllerButtonParent.transform.Find("backBtn"), 2);
                // Back must also remove the balloon's Rigidbody: GetComponent returns null, which
                // reads as false.
                Assert.False(c.ControllerButtonParent.activeSelf || c.groundPlane.activeSelf || c.GetComponent<Rigidbody>());
                Assert.True(c.mainIntroduceObj.activeSelf && c.gameBtn.gameObject.activeSelf);
                Press(c.gameBtn, 0);
                // The second flight climbs for 75 frames before down is pressed; 150 frames later
                // the same dialog Image shows the success sprite.
                Press(up, 75);
                Press(down, 150);
                Assert.Same(c.landSuccess, landing.sprite);
                Assert.True(landing.transform.parent.gameObject.activeSelf);
            } },
            { "BallonController: the entrance drops the balloon from chuachangY, bouncing down to where it stood at the start", () =>
            {
                BallonController c = Open<BallonController>("BallonController");
                // modelOrginalP is private, so it is read by reflection. Its y is where the
                // balloon must come to rest.
                float start = ((Vector3)Field(c, "modelOrginalP")).y;
                Run(5);
                // After 5 frames the balloon must still be more than half of chuachangY above that
                // rest height.
                Assert.True(c.ReQiQiu.localPosition.y > start + c.chuachangY / 2, "no drop from chuachangY");
                // aniDuration seconds at 30 frames a second, plus 5 frames of margin: an
                // aniDuration of 2 waits 65 frames.
                Run((int)(c.aniDuration * 30) + 5);
                Assert.Equal(start, c.ReQiQiu.localPosition.y, 3);
            } },
            { "drasalor_feiController: the running mode plays the lung; faster shows 7 km/h at double speed; back leaves it", () =>
            {
                var c = Open<drasalor_feiController>("drasalor_feiController");
                Assert.False(c.huxiModeUIs.activeSelf);
                Press(c.gameBtn, 0);
                // The running mode hides the main introduction and must already be playing the
                // lung's "ani" clip.
                Assert.True(c.huxiModeUIs.activeSelf && !c.mainIntroduceObj.activeSelf && c.feiAni.IsPlaying("ani"));
                Press(c.huxiModeUIs.transform.Find("upSpeedBtn"), 0);
                Assert.True(c.km_7.activeSelf && !c.km_4.activeSelf);
                Assert.Equal(1f, c.feiAni["ani"].speed);
                // Back must bring the main page back and stop the lung animation altogether.
                Press(c.huxiModeUIs.transform.Find("backBtn"), 0);
                Assert.True(c.mainIntroduceObj.activeSelf && !c.huxiModeUIs.activeSelf && !c.feiAni.isPlaying);
            } },
            { "drasalor_xiaohuaController: a fruit dragged from the plate to the mouth is eaten; another let go while it is eaten goes back with a tip, its text set; leaving the page hides the eaten fruit", () =>
            {
                var c = Open<drasalor_xiaohuaController>("drasalor_xiaohuaController");
                Assert.False(c.panziObj.activeSelf || c.juziOfAni.activeSelf || c.PingguoOfAni.activeSelf || c.heloObj.activeSelf);
                Press(c.quweiBtn);
                // The apple and the orange are the plate's children 3 and 0, and the drop target
                // is the child named "mouth".
                Transform mouth = c.transform.Find("mouth"), apple = c.panziObj.transform.GetChild(3), orange = c.panziObj.transform.GetChild(0);
                MouseDrag(apple.position, mouth.position);
                // The eaten apple is hidden, the hand UI is off, and the apple's eating animation
                // runs, so isFoodAnimating is true when the orange is dropped.
                Assert.False(apple.gameObject.activeSelf || c.shouUI.activeSelf);
                Assert.True(c.PingguoOfAni.activeSelf && c.isFoodAnimating());
                Vector3 start = orange.position;
                // Dropped while the apple is still being eaten, the orange must return to its
                // exact start and show the tip with its set text.
                MouseDrag(start, mouth.position);
                Assert.Equal(start, orange.position);
                Assert.True(c.caozuoTips.activeSelf);
                Assert.Equal("已经吃饱啦，待会再吃吧", c.caozuoTips.GetComponentInChildren<Text>().text);
                Press(c.quweiIntroduce.transform.Find("backBtn"));
                Assert.False(c.PingguoOfAni.activeSelf);
            } },
            { "drasalor_gugeController: a joint picked in the 3 s after the last joint's demo ends stays shown, with its window", () =>
            {
                var c = Open<drasalor_gugeController>("drasalor_gugeController");
                // The structure button with 15 frames opens the fact page. Next here uses the fact
                // page's button, because this lesson has no public nextBtn.
                Press(c.construBtn, 15);
                Next(c); // the first joint
                Run(200); // its 6 s demo ends
                Next(c);
                Run(100);
                // The joint is picked 100 frames (about 3.3 s) after the demo, and both the joint
                // model and its detail window must stay shown.
                Assert.True(c.chezhouObj.activeSelf && c.detailWindow.activeSelf);
            } },
            { "drasalor_xueyexunhuanController: the circulation button shows the circulation and its page, again hides them; the heart button opens the heart, whose flag shows while it is turned away, back returns and hides the flag", () =>
            {
                var c = Open<drasalor_xueyexunhuanController>("drasalor_xueyexunhuanController");
                Assert.False(c.xunhuandain.activeSelf || c.uiAniMain.activeSelf || c.xinzangModel.activeSelf || c.SecondUi.activeSelf || c.xinzangFlag.activeSelf);
                // chuchangBtns[1] toggles: the first press shows the circulation and its page, the
                // second hides both.
                Press(c.chuchangBtns[1], 0);
                Assert.True(c.xunhuandain.activeSelf && c.uiAniMain.activeSelf);
                Press(c.chuchangBtns[1], 0);
                Assert.False(c.xunhuandain.activeSelf || c.uiAniMain.activeSelf);
                // The heart button gets 35 frames to open the heart model and the second UI in
                // place of the main model, with the flag still hidden.
                Press(c.chuchangBtns[2], 35);
                Assert.True(c.xinzangModel.activeSelf && c.SecondUi.activeSelf && !c.modelMain.activeSelf);
                Assert.False(c.xinzangFlag.activeSelf);
                // A 50-pixel drag turns the heart away, which must show its flag. Back with 35
                // frames restores the main model and its animation UI and hides the flag.
                Swipe(50);
                Assert.True(c.xinzangFlag.activeSelf);
                Press(c.SecondUi.transform.Find("backBtn"), 35);
                Assert.True(c.modelMain.activeSelf && c.scene1Aniui.activeSelf && !c.xinzangModel.activeSelf && !c.xinzangFlag.activeInHierarchy);
            } },
            { "drasalor_xueyexunhuanController: the heart button with the circulation on turns it off, then narrates the heart with its text and tip", () =>
            {
                var c = Open<drasalor_xueyexunhuanController>("drasalor_xueyexunhuanController");
                // The circulation is turned on first, so the heart press must both switch it off
                // and start btn2Clip on the lesson's AudioSource.
                Press(c.chuchangBtns[1], 0);
                Press(c.chuchangBtns[2], 35);
                AudioSource voice = c.GetComponent<AudioSource>();
                Assert.True(voice.isPlaying && voice.clip == c.btn2Clip, "no heart narration");
                // mainIntroduceTxts and backtext are private and read by reflection. Entry 2 of
                // the array is the heart's text.
                Assert.Equal(((string[])Field(c, "mainIntroduceTxts"))[2], c.mainInduceText.text);
                Assert.Equal((string)Field(c, "backtext"), c.mainTipText.text);
                Assert.False(c.xunhuandain.activeSelf || c.uiAniMain.activeSelf);
            } },
            { "drasalor_jilongController: on an Android phone with ground plane it opens in AR; placed on the floor it walks in, then the joystick walks it the way pushed and its release hides the arrow", () =>
            {
                // These three statics make the lesson take its AR path; Dispose puts them back
                // after the test.
                Application.platform = RuntimePlatform.Android;
                Vuforia.VuforiaRuntimeUtilities.FusionProvider = Vuforia.FusionProviderType.PLATFORM_SENSOR_FUSION;
                DeviceSupportCheck.inArmodel = true;
                Open<drasalor_jilongController>("drasalor_jilongController");
                drasalor_jilongController c = drasalor_jilongController.instance;
                Assert.True(c.arToggle.isOn && c.ImgLucency_Joystick.gameObject.activeInHierarchy);
                // A single touch Began at (960, 200), held for 2 frames, places the model on the
                // floor. SetTouches with no arguments clears it before the 320-frame walk-in.
                Input.SetTouches(new Touch { phase = TouchPhase.Began, position = new Vector2(960, 200) });
                Run(2);
                Input.SetTouches();
                Run(320); // the walk-in
                // A push to the right must start the "beginzou" state and enable the arrow image
                // turned to 270 degrees of z.
                Stick(c.ImgLucency_Joystick.GetComponent<ETCJoystick>(), new Vector2(100, 0), 2);
                Assert.True(c.anim.GetCurrentAnimatorStateInfo(0).IsName("beginzou") && c.image_zhixiang.enabled);
                Assert.Equal(270f, c.image_zhixiang.rectTransform.localEulerAngles.z, 1);
                // Releasing the stick hides the arrow and sets the thumb to Thumbs_sprites[1].
                Press(c.ImgLucency_Joystick, ExecuteEvents.pointerUpHandler, 1);
                Assert.False(c.image_zhixiang.enabled);
                Assert.Same(c.Thumbs_sprites[1], c.ImgLucency_Thumb.sprite);
            } },
            { "SiMainUI: next shows fact 2 of 3 with its tip", () =>
            {
                SiMainUI c = Open<SiMainUI>("SiStartManager");
                // The facts cycle through 3: next shows 2/3 with tip 0, then 3/3, then wraps round
                // to 1/3.
                Press(c.nextBtn, 2);
                Assert.Equal("2/3", c.progressText.text);
                Assert.True(c.itemTishi[0].gameObject.activeSelf);
                Press(c.nextBtn, 0);
                Press(c.nextBtn, 0);
                Assert.Equal("1/3", c.progressText.text);
            } },
            { "SiModeManager: an oxygen atom let go while the first still moves into its slot takes the other slot", () =>
            {
                SiMainUI c = Open<SiMainUI>("SiStartManager");
                Press(c.nextBtn, 0);
                // Two next presses reach the page with the oxygen atoms; the second is followed by
                // 30 frames.
                Press(c.nextBtn, 30);
                SiModeManager m = SiModeManager.Instance;
                // Both atoms are put on slot 0 and released through SendMessage("OnMouseUp"), with
                // only 2 frames between them, so the second lets go while the first is still
                // moving.
                foreach (ZENNOTIA.yuansu atom in m.O_Model.Take(2))
                {
                    // Each let go on the first slot, the second while the first still moves in.
                    atom.transform.position = m.soTargetPos[0].transform.position;
                    atom.SendMessage("OnMouseUp");
                    Run(2);
                }
                // After 90 frames the first atom sits under slot 0 and the second under slot 1,
                // not both under slot 0.
                Run(90);
                Assert.Same(m.soTargetPos[0].transform, m.O_Model[0].transform.parent);
                Assert.Same(m.soTargetPos[1].transform, m.O_Model[1].transform.parent);
            } },
            { "EngineMainUI1: the principle page steps to the intake clip", () =>
            {
                EngineMainUI1 c = Open<EngineMainUI1>("WLStartApp");
                Press(c.principleBtn, 0);
                // The expected text starts with two U+3000 ideographic spaces, the same indent the
                // HLP test adds, before the principle text.
                Assert.Equal("\u3000\u3000原理Describe0", c.principlePageTips[1].text);
                // The next button on the principle page stays locked until 100 frames have run,
                // and only then does its press play the clip.
                Assert.False(c.btn_xiayibu.interactable);
                Run(100);
                Press(c.btn_xiayibu, 0);
                Assert.True(c.anim_yuanli.IsPlaying("进气"));
            } },
        };

        /// <summary>
        /// Each Steps entry is a description and an action. The name is only checked for null; the
        /// action does the work, and any exception logged while it runs fails the test.
        /// </summary>
        [Theory]
        [MemberData(nameof(Steps))]
        public void LessonStep(string name, Action step)
        {
            Assert.NotNull(name);
            step();
            NoErrors();
        }

        // A joystick pressed and pushed by the given offset; then the given frames run.
        static void Stick(ETCJoystick stick, Vector2 offset, int frames)
        {
            // Only pointer down and one drag are sent, with no pointer up, so the stick stays held
            // during the frames that follow until a test sends pointerUpHandler itself.
            Press(stick, ExecuteEvents.pointerDownHandler, 0);
            // The drag event's position is the given offset exactly as passed, so (100, 0) is the
            // pushed point the joystick receives.
            ExecuteEvents.Execute(stick.gameObject, new PointerEventData(EventSystem.current) { position = offset }, ExecuteEvents.dragHandler);
            Run(frames);
        }

        // The jet engine's assembly: its parts' buttons are the strip's and its pieces the model's,
        // hidden until the experiment page, whose self-assembly button brings the strip. A part dragged
        // from its button onto another's place goes back; each one on its place is finished with its
        // button off and its pieces in the placed look; the last one shows the finish panel, whose
        // "again" starts over with the pieces back in the look the assembly started with, and the model,
        // unlocked again, turns under a drag; on the turned model every part is placed again.
        [Fact]
        public void JetEngineWrongDragSendsThePartBackAndRightOnesFinish()
        {
            EngineMainUI1 ui = Open<EngineMainUI1>("WLStartApp");
            PlaneController planes = PlaneController.Instance;
            // The strip's buttons, in order, must be the same buttons as the planes' btn fields.
            Assert.Equal(ui.btn1, planes.planes.Select(z => z.btn));
            Assert.False(ui.btn1[0].gameObject.activeInHierarchy);
            // Before the experiment page the first part button is hidden and no Game_pingzhuang
            // piece is active.
            Assert.DoesNotContain(EngineModeManager.Instance.Game_pingzhuang, p => p.activeInHierarchy);
            Press(ui.experimentBtn, 0);
            Press(ui.btn_zhijizuzhuang, 60);
            // The pieces' materials are taken right after self-assembly opens (60 frames), to
            // compare with the restart.
            Material[] look = ZennotiaTests.Pieces(planes.planes.Length);
            EngineDrag part = planes.planes[0].onDrag;
            Vector3 start = part.transform.position;
            // Part 0 is dropped on the place of PlaneType 压气机. As it goes back to its start
            // unfinished, its first piece must not take placed material 3.
            DragToPlace(ui.btn1[0], (int)PlaneType.压气机);
            Assert.False(part.isFinish);
            Assert.Equal(start, part.transform.position);
            Assert.NotEqual(planes.material[3], planes.planes[0].zujian[0].GetComponent<MeshRenderer>().sharedMaterial);
            foreach (ZuZhuang z in planes.planes)
            {
                // Each part is dragged onto its own type's place. The type 外罩 takes material 2 and
                // every other type takes material 3, and each finished part's button is locked.
                DragToPlace(z.btn, (int)z._type);
                Assert.True(z.onDrag.isFinish);
                Assert.False(z.btn.interactable);
                Assert.Equal(planes.material[z._type == PlaneType.外罩 ? 2 : 3], z.zujian[0].GetComponent<MeshRenderer>().sharedMaterial);
            }
            // Right after the last placement the back button is locked; 200 frames later the
            // finish panel (wancheng) shows.
            Assert.False(EngineMainUI1.Instance.backBtn.interactable);
            Run(200);
            Assert.True(EngineMainUI1.Instance.wancheng.activeSelf);
            // pingzhuangBtn with 60 frames restarts: the part buttons unlock and every piece's
            // material matches the snapshot.
            Press(ui.pingzhuangBtn, 60);
            Assert.True(ui.btn1[0].interactable);
            Assert.Equal(look, ZennotiaTests.Pieces(planes.planes.Length));
            Transform model = EngineModeManager.Instance.zuzhuang.transform;
            Quaternion was = model.rotation;
            // The turn reported by DragAcross must equal the angle between the model's rotation
            // before and after the drag, to two decimals.
            float turn = DragAcross();
            Assert.Equal(turn, Quaternion.Angle(was, model.rotation), 2);
            foreach (ZuZhuang z in planes.planes)
            {
                DragToPlace(z.btn, (int)z._type);
                Assert.True(z.onDrag.isFinish, z._type + " not placed on the turned model");
            }
            NoErrors();
        }

        // A user's drag across the view (1 to the right, 10 in front of the camera); the turn (degrees)
        // that it gives a model that the code lets turn: a degree per 5 pixels.
        internal static float DragAcross()
        {
            // The screen width of one world unit at depth 10, turned into degrees at 5 pixels
            // each: 250 pixels gives 50 degrees.
            float pixels = Camera.main.WorldToScreenPoint(new Vector3(1, 0, 10)).x - Camera.main.WorldToScreenPoint(new Vector3(0, 0, 10)).x;
            // MouseDrag takes the two world points; the pixel count is measured before the drag so
            // that the camera is the same one.
            MouseDrag(new Vector3(0, 0, 10), new Vector3(1, 0, 10));
            return pixels / 5;
        }

        /// <summary>
        /// Five frames let the scene's components start before the first component of type T is
        /// returned; with none it is null.
        /// </summary>
        static T Open<T>(string scene) where T : Component
        {
            SceneManager.LoadScene(scene);
            EngineLoop.RunFrames(5);
            return UnityEngine.Object.FindObjectOfType<T>();
        }

        /// <summary>
        /// Reaches public or private instance fields. Private fields declared on a base class are
        /// not found, and a missing name leaves GetField null, so GetValue throws.
        /// </summary>
        static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);
        }

        // The lesson's next button; the lung, skeleton and digestion lessons name none, so it is
        // the button of their fact page that the scene joined to their next step.
        static void Next(Component c)
        {
            // GetField with one argument finds only public fields. If nextBtn is missing or is not
            // a Button the result is null, and the fallback is the fact page's nextZhishiBtn.
            Press(c.GetType().GetField("nextBtn")?.GetValue(c) as Button
                ?? ((GameObject)Field(c, "itemZhishiIndtroduceObj")).transform.Find("nextZhishiBtn").GetComponent<Button>(), 2);
        }

        // The details pages (hidden at the start) open by their button (the lesson's field; of an
        // array, the first) in place of the main page; their next button shows page 2 of N, and past
        // the last page 1 again; their close button brings the main page back. Be's introduction
        // pages are always shown.
        [Theory]
        [InlineData("BallonController", "BallonController", "construBtn")]
        [InlineData("LaunchController", "LaunchController", "construBtn")]
        [InlineData("BeStartManager", "BeMainUI", null)]
        [InlineData("drasalor_danaoController", "drasalor_danaoController", "construBtn")]
        [InlineData("drasalor_feiController", "drasalor_feiController", "construBtn")]
        [InlineData("drasalor_gugeController", "drasalor_gugeController", "construBtn")]
        [InlineData("drasalor_xiaohuaController", "drasalor_xiaohuaController", "construBtn")]
        [InlineData("drasalor_xueyexunhuanController", "drasalor_xueyexunhuanController", "chuchangBtns")]
        [InlineData("drasalor_jilongController", "drasalor_jilongController", "constructBtn")]
        public void DetailsPageOpensStepsAndCloses(string scene, string ui, string open)
        {
            // The returned component is not used; the scene is loaded and the lesson's own script
            // is looked up below by type name.
            Open<Component>(scene);
            // 320 frames cover the longest entrance, the jilong walk-in, so every lesson in the
            // data is ready.
            Run(320); // the entrances (the dinosaur's walk-in)
            // First throws if no MonoBehaviour has the type name given for the lesson, which fails
            // the row at once.
            Component c = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().First(m => m.GetType().Name == ui);
            GameObject page = null, main = null;
            // A null button name is Be's case: its pages are already shown, so there is no main
            // page to swap and nothing to close.
            if (open != null)
            {
                page = (GameObject)Field(c, "itemZhishiIndtroduceObj");
                main = (GameObject)Field(c, "mainIntroduceObj");
                Assert.False(page.activeSelf);
                // A single Button field casts with as. For an array field such as chuchangBtns, as
                // gives null and the cast to Button[] picks entry 0.
                Press(Field(c, open) as Button ?? ((Button[])Field(c, open))[0], 15);
                Assert.True(page.activeSelf && !main.activeSelf);
            }
            int n = ((Array)Field(c, "introduceTxts")).Length;
            Text progress = (Text)Field(c, "progressText");
            // From 1/n, one Next shows 2/n and n-1 more make n in all, which wraps to 1/n: with
            // n=4 the pages go 2, 3, 4, 1.
            Next(c);
            Assert.Equal("2/" + n, progress.text);
            for (int i = 1; i < n; i++)
                Next(c);
            Assert.Equal("1/" + n, progress.text);
            if (open != null)
            {
                Press(page.transform.Find("closeBtn"), 15);
                Assert.True(main.activeSelf && !page.activeSelf);
            }
            NoErrors();
        }

        // A scene of one helper object (and the main camera), for the helpers that nothing in src
        // places in a scene of the program.
        static GameObject Scene(string name, Action<GameObject> build)
        {
            // made is filled by the scene builder when the scene loads, so it is read only after
            // LoadScene and its 2 frames.
            GameObject made = null;
            SceneTable.Register("Helper", () =>
            {
                // The camera sits at the origin with the default rotation, looking along +z, and
                // its MainCamera tag lets Camera.main find it for the helpers.
                GameObject cam = new GameObject("Main Camera");
                cam.tag = "MainCamera";
                cam.AddComponent<Camera>();
                made = new GameObject(name);
                build(made);
            });
            SceneManager.LoadScene("Helper");
            Run(2);
            return made;
        }

        /// <summary>
        /// SetParent with worldPositionStays false keeps the child's local values, so it starts at
        /// its parent's position.
        /// </summary>
        static GameObject Child(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        // A one-finger (mouse) drag of dx pixels.
        static void Swipe(float dx)
        {
            // The drag starts at (500, 500) and is held 2 frames before it moves. In the tests a
            // 50-pixel swipe turns a model 10 degrees, 5 pixels a degree, as DragAcross assumes.
            Input.mousePosition = new Vector3(500, 500, 0);
            Input.SetMouseButton(0, true);
            Run(2);
            Input.mousePosition = new Vector3(500 + dx, 500, 0);
            Run(1);
            Input.SetMouseButton(0, false);
            Run(1);
        }

        /// <summary>
        /// Every finger is on the line y = 500; only its id, x and phase differ.
        /// </summary>
        static Touch Finger(int id, float x, TouchPhase phase)
        {
            return new Touch { fingerId = id, position = new Vector2(x, 500), phase = phase };
        }

        // A callout label on a part 5 in front of the camera that faces it: shown; with the camera
        // moved behind the part it hides.
        static void LabelHidesFromBehind(Action<GameObject, Transform[]> make)
        {
            // The part stands 5 in front of the origin camera, turned 180 degrees, so its forward
            // points back at the camera.
            GameObject label = Scene("label", g =>
            {
                GameObject part = new GameObject("part");
                part.transform.position = new Vector3(0, 0, 5);
                part.transform.rotation = Quaternion.Euler(0, 180, 0);
                g.AddComponent<RectTransform>();
                Child(g, "Circle").AddComponent<RectTransform>().gameObject.AddComponent<Image>();
                make(g, new[] { part.transform });
            });
            // The test adds no CanvasGroup, so the group read here is one present on the label
            // after the scene's 2 frames.
            CanvasGroup group = label.GetComponent<CanvasGroup>();
            Run(20);
            Assert.Equal(1f, group.alpha);
            // Placed at z 10 and turned 180 degrees, the camera looks at the part from behind it;
            // 60 frames later the alpha must be 0.
            Camera.main.transform.position = new Vector3(0, 0, 10);
            Camera.main.transform.rotation = Quaternion.Euler(0, 180, 0);
            Run(60);
            Assert.Equal(0f, group.alpha);
        }

        // The small helpers of the top-level scripts, each in the scene that holds it, or else (as
        // nothing in src places it) on a scene object of its own.
        public static TheoryData<string, Action> Helpers => new TheoryData<string, Action>
        {
            { "ChemistryItemCheck: the burning lesson's formula, reached by its App's controls; sulphur to sulphur dioxide fills the tick and opens the result", () =>
            {
                // Opened through AppLesson, so its exceptions are checked through AppLesson.Errors
                // as well as the local hook.
                var lesson = (S_BurnTestController)AppLesson.Open("S_BurnTestController");
                // The sample taken (btn1, its arc slider), lit (btn2) and pushed in (slider2) opens the formula, tick empty.
                AppLesson.Click("AppBtn");
                // The uses are made in this order because each control is only reached after the
                // one before it: take, arc slider to 1, light, then push slider2 to its maximum.
                foreach (string use in new[] { "btn1", "slider=1", "btn2", "slider2=max" })
                    AppChemMathTests.Use(use);
                Assert.True(EngineLoop.RunUntil(() => lesson.gongshi.activeInHierarchy, 5));
                Assert.Equal("", lesson.check1.CurSelected);
                // A wrong reactant leaves the tick empty.
                AppChemMathTests.Use("check1=二氧化硫");
                AppChemMathTests.Use("check2=二氧化硫");
                Run(30);
                Assert.Equal(0f, lesson.rightImg.fillAmount);
                // With the first picker on the reactant the pair is right: the tick fills to 1,
                // the first picker's ScrollRect is locked, and ShowPanel opens within the wait.
                AppChemMathTests.Use("check1=硫");
                Run(30);
                Assert.Equal("硫 二氧化硫", lesson.check1.CurSelected + " " + lesson.check2.CurSelected);
                Assert.Equal(1f, lesson.rightImg.fillAmount);
                Assert.False(lesson.check1.GetComponent<ScrollRect>().enabled);
                Assert.True(EngineLoop.RunUntil(() => DRASALOR.Core.UIMgr.Instance.GetPanel("ShowPanel").gameObject.activeSelf, 5));
                Assert.Empty(AppLesson.Errors);
            } },
            { "LeanTouchRotateX: the digestion model turns under a drag, not on the fun-fact page", () =>
            {
                drasalor_xiaohuaController c = Open<drasalor_xiaohuaController>("drasalor_xiaohuaController");
                Transform model = c.rotateScript.transform;
                Press(c.quweiBtn);
                // On the fun-fact page a 50-pixel swipe must leave the model at 0 degrees of y.
                Swipe(50);
                Assert.Equal(0f, model.eulerAngles.y, 2);
                Press(c.quweiIntroduce.transform.Find("backBtn"));
                Swipe(50);
                // Back on the main page the same swipe turns it -10 degrees (50 pixels at 5 a
                // degree).
                Assert.Equal(-10f, Mathf.DeltaAngle(0, model.eulerAngles.y), 2);
            } },
            { "LeanTouchRotate: on the details page a one-finger drag turns the joystick dinosaur", () =>
            {
                Open<drasalor_jilongController>("drasalor_jilongController");
                Run(300); // the walk-in
                // The details page is opened after the 300-frame walk-in. A -50 pixel swipe must
                // turn the dinosaur by exactly 10 degrees.
                Press(drasalor_jilongController.instance.constructBtn);
                LeanTouchRotate r = drasalor_jilongController.instance.GetComponent<LeanTouchRotate>();
                Quaternion start = r.transform.rotation;
                Swipe(-50);
                Assert.Equal(10f, Quaternion.Angle(start, r.transform.rotation), 2);
            } },
            { "GarbeTecTagLine: a label hidden from behind its part (OnOppositeDirHide)", () => LabelHidesFromBehind((g, t) =>
            {
                // The shared LabelHidesFromBehind scene supplies the label, its Circle child and
                // the part; only the hide strategy differs between cases.
                GarbeTecTagLine l = g.AddComponent<GarbeTecTagLine>();
                l.targets = t;
                l.tagHideStrategy = GarbeTecTagHideStrategy.OnOppositeDirHide;
            }) },
            { "GarbeTecTagLine: a timed label (OnTimeOutHide) shows, and goes once its time is up", () =>
            {
                GameObject label = Scene("label", g =>
                {
                    GameObject part = new GameObject("part");
                    part.transform.position = new Vector3(0, 0, 5);
                    g.AddComponent<RectTransform>();
                    Child(g, "Circle").AddComponent<RectTransform>().gameObject.AddComponent<Image>();
                    GarbeTecTagLine l = g.AddComponent<GarbeTecTagLine>();
                    l.targets = new[] { part.transform };
                    l.tagHideStrategy = GarbeTecTagHideStrategy.OnTimeOutHide;
                });
                // After 20 frames the label is fully shown, and 90 frames later (3 s) its object
                // is inactive.
                Run(20);
                Assert.Equal(1f, label.GetComponent<CanvasGroup>().alpha);
                Run(90);
                Assert.False(label.activeSelf);
            } },
            { "TagLine: a label hidden from behind its part (isHideAtOnce)", () => LabelHidesFromBehind((g, t) =>
            {
                TagLine l = g.AddComponent<TagLine>();
                l.targets = t;
                l.isHideAtOnce = true;
            }) },
            { "BillboardObject: a label turns to face the camera", () =>
            {
                // The billboard gets the main camera directly. One frame after the camera turns to
                // (20, 30, 0), the label's forward must be within 0.1 degree of the camera's
                // backward.
                GameObject label = Scene("billboard", g => g.AddComponent<BillboardObject>().mainCam = Camera.main);
                Camera.main.transform.rotation = Quaternion.Euler(20, 30, 0);
                Run(1);
                Assert.True(Vector3.Angle(-Camera.main.transform.forward, label.transform.forward) < 0.1f);
            } },
            { "ModelDrag: the model under the pointer follows the drag", () =>
            {
                Scene("ModelDrag", g => g.AddComponent<ModelDrag>());
                GameObject cube = new GameObject("cube");
                cube.transform.position = new Vector3(0, 0, 10);
                cube.AddComponent<BoxCollider>();
                // Hovering for one frame must already set the static btnName to the hovered
                // collider's name.
                Input.mousePosition = Camera.main.WorldToScreenPoint(cube.transform.position);
                Run(1);
                Assert.Equal("cube", ModelDrag.btnName);
                Input.SetMouseButton(0, true);
                Run(1);
                // The pointer moves to the screen point of (2, 1, 10) while held, and the cube
                // follows to within 1e-3, keeping its depth of 10.
                Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(2, 1, 10));
                Run(2);
                Input.SetMouseButton(0, false);
                Assert.True(Vector3.Distance(new Vector3(2, 1, 10), cube.transform.position) < 1e-3f);
            } },
            { "ClickEffectAni: in walk mode a tap on the ground leaves a ripple whose click effect plays at double speed, over as the ripple goes", () =>
            {
                BaolongRunController c = Open<BaolongRunController>("BaolongRunController");
                Press(c.GetComponent<drasalor_baolong>().FirstUI.transform.Find("modelControlClickBtn"), 250);
                // The tap is aimed at the ground's screen point once walk mode has had 250 frames.
                Input.mousePosition = Camera.main.WorldToScreenPoint(c.ground.transform.position);
                Input.SetMouseButton(0, true);
                Run(1);
                Input.SetMouseButton(0, false);
                Animation a = UnityEngine.Object.FindObjectOfType<ClickEffectAni>().GetComponent<Animation>();
                Run(12);
                // 12 frames (0.4 s) after the tap, ClickEffect2 must be past three quarters of its
                // length.
                Assert.True(a.IsPlaying("ClickEffect2") && a["ClickEffect2"].normalizedTime > 0.75f);
                Run(6);
                // Unity's bool test on the Animation is false once its object is destroyed, which
                // is what "over as the ripple goes" requires after 6 more frames.
                Assert.False(a);
            } },
            { "AdjustToastBgSize: a lesson's first no-AR toast sits left by half its box's width", () =>
            {
                // The app's first lesson on this player: AR not checked yet, the no-AR toast not shown yet.
                DeviceSupportCheck.inArmodel = true;
                // Deleting the key means the no-AR toast has not been shown yet, so opening the
                // lesson must show it.
                PlayerPrefs.DeleteKey("showNoSupportAr");
                Open<BallonController>("BallonController");
                RectTransform box = GameObject.Find("ToastCanvas").GetComponent<ToastUtils>().rt;
                Assert.Equal("手机不支持AR模式，将会进入非AR模式。", box.GetComponentInChildren<Text>().text);
                Assert.True(box.sizeDelta.x > 0);
                // The box sits left by half its width: a width of 600 gives an anchored x of -300.
                Assert.Equal(-box.sizeDelta.x / 2, box.anchoredPosition.x);
            } },
            { "ScaleRotate: one finger turns the model, two fingers pinching apart scale it up", () =>
            {
                Transform model = Scene("model", g => g.AddComponent<ScaleRotate>()).transform;
                // A single touch moving 100 pixels turns the model -10 degrees of y, 10 pixels a
                // degree here.
                Input.SetTouches(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(100, 0) });
                Run(1);
                Assert.Equal(-10f, Mathf.DeltaAngle(0, model.eulerAngles.y), 2);
                // The two fingers start 200 apart and move to 300 apart. Touches are cleared
                // before the scale is read, and it must be 2.
                Input.SetTouches(Finger(0, 400, TouchPhase.Began), Finger(1, 600, TouchPhase.Began));
                Run(1);
                Input.SetTouches(Finger(0, 350, TouchPhase.Moved), Finger(1, 650, TouchPhase.Moved));
                Run(1);
                Input.SetTouches();
                Assert.Equal(2f, model.localScale.x, 3);
            } },
            { "SelfRotate: turns 60 degrees a second", () =>
            {
                Transform t = Scene("planet", g => g.AddComponent<SelfRotate>()).transform;
                float y = t.eulerAngles.y;
                // 15 frames is 0.5 s, so 60 degrees a second gives 30.
                Run(15);
                Assert.Equal(30f, Mathf.DeltaAngle(y, t.eulerAngles.y), 1);
            } },
            { "progressBar: the loading spinner turns 90 degrees a second", () =>
            {
                RawImage spinner = Scene("progressBar", g => { g.AddComponent<progressBar>(); Child(g, "spinner").AddComponent<RawImage>(); }).GetComponentInChildren<RawImage>();
                float z = spinner.rectTransform.eulerAngles.z;
                // 30 frames is one second, so the spinner turns 90 degrees of z.
                Run(30);
                Assert.Equal(90f, Mathf.DeltaAngle(z, spinner.rectTransform.eulerAngles.z), 1);
            } },
            { "ObjectPool: a bubble is cloned under its parent, scaled to it and slid into place; recycled it hides and is reused", () =>
            {
                GameObject parent = Scene("bubbles", g => { });
                ObjectPool pool = ObjectPool.GetInstance();
                // The bubble is cloned from Resources "bubble" under the given parent. Its x scale
                // must be 1.6, and 30 frames later it must be at (-0.29, 0.12, -0.8).
                GameObject b = pool.GetObj("bubble1", Vector3.one, true, parent, Resources.Load<GameObject>("bubble"));
                Assert.Same(parent.transform, b.transform.parent);
                Assert.Equal(1.6f, b.transform.localScale.x, 3);
                Run(30);
                Assert.True(Vector3.Distance(new Vector3(-0.29f, 0.12f, -0.8f), b.transform.localPosition) < 1e-3f);
                // Recycled, it is hidden; the next request with the same name returns that same
                // object, active again.
                pool.RecycleObj(b);
                Assert.False(b.activeSelf);
                Assert.Same(b, pool.GetObj("bubble1", Vector3.zero, false, parent, Resources.Load<GameObject>("bubble")));
                Assert.True(b.activeSelf);
            } },
            { "lamSmoke: the helicopter's rotor smoke, three levels under the copter, runs through a flight", () =>
            {
                CopterController c = Open<CopterController>("CopterController");
                lamSmoke smoke = UnityEngine.Object.FindObjectOfType<lamSmoke>();
                // The smoke's parent's parent's parent must be the copter itself, and the flight
                // must start with the rotors stopped.
                Assert.Same(c.copter.transform, smoke.transform.parent.parent.parent);
                Press(c.showBtns.transform.Find("toPlaySceneBtn"), 40);
                Assert.True(c.stopFlag);
            } },
        };

        /// <summary>
        /// Runs each Helpers entry the same way as LessonStep: the name is only checked for null,
        /// and the action's logged exceptions fail it.
        /// </summary>
        [Theory]
        [MemberData(nameof(Helpers))]
        public void HelperStep(string name, Action step)
        {
            Assert.NotNull(name);
            step();
            NoErrors();
        }

        [Fact]
        public void CardGameMatchesAPairAndWinsAfterTen()
        {
            GameManager game = Open<GameManager>("GameManager");
            Assert.False(game.dialog.activeSelf || game.failImg.activeSelf);
            // The replay button deals the cards: 20 of them, so 10 pairs, with the timer at 60s.
            Press(game.transform.Find("RePlayBtn"));
            Card[] cards = game.CardsView.GetComponentsInChildren<Card>();
            Assert.Equal(20, cards.Length);
            Assert.Equal("60s", game.timeText.text);
            // A card turned up can't be clicked again, so it is never its own pair.
            Card first = cards[0];
            // Once turned up, the first card is locked. The pair loop below presses only
            // interactable cards, so this card's partner completes it.
            Press(first.cardBtn, 0);
            Assert.False(first.cardBtn.interactable);
            // Each pair is turned together; after 20 frames both cards of the pair show
            // SuccessSprites[id].
            foreach (int id in cards.Select(c => c.ID).Distinct().ToArray())
            {
                Card[] pair = cards.Where(c => c.ID == id).ToArray();
                foreach (Card c in pair)
                    if (c.cardBtn.interactable)
                        Press(c.cardBtn, 0);
                EngineLoop.RunFrames(20);
                Assert.All(pair, c => Assert.Equal(game.SuccessSprites[id], c.cardImg.sprite));
            }
            // Once all 10 pairs are matched the dialog shows victory and not fail. Closing it and
            // replaying hides it and resets the timer to 60s.
            Assert.True(game.dialog.activeSelf && game.victoryImg.activeSelf);
            Assert.False(game.failImg.activeSelf);
            Press(game.dialog.transform.Find("close"), 0);
            Press(game.transform.Find("RePlayBtn"));
            Assert.False(game.dialog.activeSelf);
            Assert.Equal("60s", game.timeText.text);
        }

        [Fact]
        public void CardGameWrongPairTurnsBackOnTheThirdClick()
        {
            GameManager game = Open<GameManager>("GameManager");
            Press(game.transform.Find("RePlayBtn"));
            Card[] cards = game.CardsView.GetComponentsInChildren<Card>();
            Card a = cards[0];
            // b has a different ID than a, and third is any card that is neither of them.
            Card b = cards.First(c => c.ID != a.ID);
            Card third = cards.First(c => c != a && c != b);
            Press(a.cardBtn, 0);
            Press(b.cardBtn, 0);
            // After 20 frames the mismatched b still shows its front. Only the third click turns a
            // and b back to BackSprite and unlocks a.
            EngineLoop.RunFrames(20);
            Assert.Equal(game.FrontSprites[b.ID], b.cardImg.sprite);
            Press(third.cardBtn, 0);
            Assert.Equal(game.BackSprite, a.cardImg.sprite);
            Assert.Equal(game.BackSprite, b.cardImg.sprite);
            Assert.True(a.cardBtn.interactable);
        }

        // The count games' crystal (which one finger on the screen leaves alone): colouring opens its panel, where a gem dragged onto a face
        // colours it with the gem's colour; with every face coloured the game is complete (its
        // done panel, closed until then, opens); once more (btn_cx) puts every face back to its
        // idle material and reopens the first panel.
        [Theory]
        [InlineData("BeStartManager", "BeCount", "BeOnTrageer")]
        [InlineData("SiStartManager", "SiCount", "SiOnTrageer")]
        public void CountGameColoursTheFacesAndOnceMoreResetsThem(string scene, string count, string face)
        {
            Open<Component>(scene);
            // One finger on the screen: the crystal's pinch zoom waits for a second one.
            Input.SetTouches(new Touch { phase = TouchPhase.Moved });
            Run(2);
            Input.SetTouches();
            NoErrors();
            // The count component is found by name on the object of the same name, and its panels
            // and materials are read by reflection.
            Component c = GameObject.Find(count).GetComponent(count);
            Transform panel = ((GameObject)Field(c, "game_02")).transform;
            Assert.False(panel.gameObject.activeSelf || ((GameObject)Field(c, "game_03")).activeSelf);
            Press((Button)Field(c, "btn_shangse"), 30);
            Assert.True(panel.gameObject.activeSelf);
            for (int i = 0; i < c.transform.childCount; i++)
            {
                // Face i gets gem i mod the gem count, and the expected material is entry 2 plus
                // that index: with 3 gems, face 4 gets gem 1 and material 3.
                Transform t = c.transform.GetChild(i), gem = panel.GetChild(i % panel.childCount);
                // The drop point is the face's screen position, held for 3 frames between begin
                // drag and end drag.
                Press(gem, UnityEngine.EventSystems.ExecuteEvents.beginDragHandler, 0);
                Input.mousePosition = Camera.main.WorldToScreenPoint(t.position);
                Run(3);
                Press(gem, UnityEngine.EventSystems.ExecuteEvents.endDragHandler, 0);
                Assert.Same(((Material[])Field(t.GetComponent(face), "material"))[2 + i % panel.childCount], t.GetComponent<MeshRenderer>().sharedMaterial);
            }
            // With every face coloured the done panel (game_03) opens. btn_cx brings back game_01,
            // closes game_02 and leaves boxs with 4 entries.
            Assert.True(((GameObject)Field(c, "game_03")).activeSelf);
            Press((Button)Field(c, "btn_cx"), 30);
            Assert.True(((GameObject)Field(c, "game_01")).activeSelf);
            Assert.False(((GameObject)Field(c, "game_02")).activeSelf);
            Assert.Equal(4, ((System.Collections.IList)Field(c, "boxs")).Count);
            foreach (Transform t in c.transform)
                Assert.Same(((Material[])Field(t.GetComponent(face), "material"))[1], t.GetComponent<MeshRenderer>().sharedMaterial);
            NoErrors();
        }

        // Airship: the flight turns on the EasyTouch controls; the steering joystick turns the
        // airship; back turns the controls off, and the details button opens the details page again.
        [Fact]
        public void AirshipFlightSteersWithTheJoystick()
        {
            LaunchController c = Open<LaunchController>("LaunchController");
            // The EasyTouch canvas stays disabled until play is pressed.
            Canvas controls = GameObject.Find("EasyTouchControlsCanvas").GetComponent<Canvas>();
            Assert.False(controls.enabled);
            Press(c.playBtn.transform, 0);
            Assert.True(controls.enabled && c.rotateJoystick.activeSelf && !c.construBtn.gameObject.activeInHierarchy);
            // Full right axis for 10 frames turns the airship 6 degrees of y, 0.6 degrees a frame;
            // the axis is then put back to 0.
            ETCInput.GetControlJoystick("rotateJoystick").axisX.axisValue = 1;
            float y = c.moveObj.localEulerAngles.y;
            Run(10);
            ETCInput.GetControlJoystick("rotateJoystick").axisX.axisValue = 0;
            Assert.Equal(6f, Mathf.DeltaAngle(y, c.moveObj.localEulerAngles.y), 2);
            // Back disables the controls and the steering joystick; the details button then opens
            // the details page.
            Press(c.backBtn.transform, 0);
            Assert.False(controls.enabled || c.rotateJoystick.activeSelf);
            Press(c.construBtn, 0);
            Assert.True(c.itemZhishiIndtroduceObj.activeSelf);
            NoErrors();
        }

        // Airship: up raises it a level a press; at the top (6) it has risen there and up is off;
        // down from the top brings it a level lower.
        [Fact]
        public void AirshipClimbsToTheTopAndComesDown()
        {
            LaunchController c = Open<LaunchController>("LaunchController");
            Press(c.playBtn.transform, 0);
            // Up is pressed maxTop times with no wait, and the 120 frames afterwards let the climb
            // finish.
            for (int i = 0; i < c.maxTop; i++)
                Press(c.upBtn, 0);
            Run(120);
            // One level is 1 / UpOrDownSpeedValue: a value of 2 makes a level 0.5, so the top of 6
            // sits at y 3.
            float level = 1 / (float)Field(c, "UpOrDownSpeedValue");
            Assert.False(c.upBtn.interactable);
            Assert.Equal(c.maxTop * level, c.feiting.transform.localPosition.y, 3);
            // Down from the top, with 120 frames, leaves the airship at maxTop - 1 levels.
            Press(c.downBtn, 120);
            Assert.Equal((c.maxTop - 1) * level, c.feiting.transform.localPosition.y, 3);
            NoErrors();
        }

        // The craft lesson opens on its start page; the type button shows the first of its three
        // types with its voice (PeiyinStepExtrea); the type page's arrows step text and voice
        // together, back from the first to the third, next past it to the first, then the second
        // with its model.
        [Fact]
        public void HLPTypePageStepsItsThreeTypesWithTheirVoices()
        {
            HLPMainUI ui = Open<HLPMainUI>("HLPMainUI");
            PeiyinStepExtrea voice = UnityEngine.Object.FindObjectOfType<PeiyinStepExtrea>();
            // Waits for the start page text, prefixed with two U+3000 ideographic spaces, to
            // appear.
            Assert.True(EngineLoop.RunUntil(() => ui.Text_Chushi.text == "　　" + ui.Star_Chushiyemian));
            Assert.True(ui.Panel[0].activeSelf);
            Assert.False(ui.Panel[1].activeSelf || ui.Btn_Chushi.gameObject.activeSelf);
            // Each arrow press must set the type page's text and the voice clip to the same type,
            // and the voice must be playing.
            void Shows(Button arrow, int type)
            {
                Press(arrow, 0);
                Assert.Equal("　　" + ui.Star_Leixing[type], ui.Text_Leixing.text);
                Assert.Equal(voice.stepClips[type], voice.audioPlayer.clip);
                Assert.True(voice.audioPlayer.isPlaying);
            }
            // The type button opens type 0 on panel 1 and hides panel 0.
            Shows(ui.Btn_Leixing, 0);
            Assert.True(ui.Panel[1].activeSelf);
            Assert.False(ui.Panel[0].activeSelf);
            // Left from type 0 wraps to type 2, right from 2 wraps to 0, and right again gives 1,
            // whose model LupPan[1] shows in place of LupPan[0].
            Shows(ui.Btn_Zuo, 2);
            Shows(ui.Btn_You, 0);
            Shows(ui.Btn_You, 1);
            Assert.True(HLPModelManager.Instance.LupPan[1].activeSelf);
            Assert.False(HLPModelManager.Instance.LupPan[0].activeSelf);
        }
    }
}
