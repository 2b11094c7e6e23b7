// The rig of the top-level lesson scripts of src/: one scene per lesson, named after its root class.
// Each scene has a main camera, the CommonAudioManager, the lesson's objects and what every lesson
// scene holds (LessonScene), whose AR check (no AR here) goes to checkAREnable and groundPlaneFirstUse
// of the first root that has them, as the scene file binds them. What a scene
// file would hold besides objects (materials, clips, sprites, texts, and the arrays of them) is given
// blank entries, ArrayLength to an array; the engine then fills the remaining object fields.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Host.SceneParts;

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
            Type[] rex = { typeof(drasalor_baolong), typeof(BaolongRunController), typeof(drasalor_baolongTexts), typeof(drasalor_baolongConstructShow),
                typeof(drasalor_baolongAniTextShowController), typeof(drasalor_BaolongAnimatorSceneController) };
            Lesson("BaolongRunController", rex, typeof(PeiYinAudioManager));
            Lesson("BeStartManager", typeof(BeStartManager), typeof(BeMainUI), typeof(BeModeManager), typeof(BeCount), typeof(BeGesture));
            Lesson("WLStartApp", typeof(jixie.StartManager), typeof(WLStartApp), typeof(PlaneController), typeof(EngineMainUI1), typeof(EngineModeManager), typeof(EngineAnimaModelPlay), typeof(EngineTagsManager));
            Lesson("SiStartManager", typeof(SiStartManager), typeof(SiMainUI), typeof(SiModeManager), typeof(SiCount), typeof(SiGesture), typeof(ZENNOTIA.HandTopicUI));
            Lesson("HLPMainUI", typeof(HLPMainUI), typeof(HLPModelManager), typeof(PeiyinStepExtrea));
            Lesson("drasalor_danaoController", typeof(drasalor_danaoController));
            Lesson("drasalor_feiController", typeof(drasalor_feiController));
            Lesson("drasalor_gugeController", typeof(drasalor_gugeController));
            Lesson("drasalor_xiaohuaController", typeof(drasalor_xiaohuaController));
            Lesson("drasalor_xueyexunhuanController", typeof(drasalor_xueyexunhuanController));
            Lesson("xitongController", typeof(xitongController));
            Lesson("drasalor_baolong", rex, typeof(PeiYinAudioManager));
            Lesson("drasalor_BaolongAnimatorSceneController", new[] { typeof(drasalor_BaolongAnimatorSceneController), typeof(drasalor_baolongTexts) });
            Lesson("drasalor_jilongController", typeof(drasalor_jilongController));
            Lesson("drasalor_chunfen", typeof(drasalor_chunfen));
            Lesson("GameManager", typeof(GameManager));
        }

        // Objects the lessons look up by name, as their scenes hold them; the plane toggle is returned.
        static CommonPlaneGroundScript Shared()
        {
            // The camera and the touch input that turns the models (ZennotiaRig.Camera).
            ZennotiaRig.Camera().AddComponent<UnityStandardAssets.ImageEffects.ColorCorrectionCurves>();
            // The plane toggle (on: the lesson's model on the floor, off: on the page), joined as the scene binds it.
            var ground = new GameObject("GroundPlaneManager").AddComponent<CommonPlaneGroundScript>();
            ground.imagePlaneToggle = Blank("imagePlaneToggle", ground.transform).AddComponent<Toggle>();
            ground.imagePlaneToggle.onValueChanged.AddListener(on => ground.ImagePlaneToogle());
            GameObject audio = new GameObject("CommonAudioManager");
            audio.AddComponent<AudioSource>();
            audio.AddComponent<CommonAudioManager>();
            GameObject textCanvas = new GameObject("textCanvas");
            textCanvas.AddComponent<Image>();
            // The balloon's landing dialog (its frame and the landing's picture, ContentImage) and
            // play hint, hidden until its flight shows them.
            GameObject dialog = Child(textCanvas, "dialog", false);
            dialog.AddComponent<Image>();
            Child(dialog, "ContentImage").AddComponent<Image>();
            Child(textCanvas, "playImg", false);
            GameObject ui = new GameObject("CommonUICanvas");
            ui.AddComponent<Canvas>();
            ui.AddComponent<Image>();
            return ground;
        }

        // What a lesson's own prefabs and objects hold beyond blank entries.
        static void Setup(Component root)
        {
            DetailsPage(root);
            if (root is GameManager game)
            {
                GameObject card = new GameObject("CardPre");
                Card c = card.AddComponent<Card>();
                c.cardImg = card.AddComponent<Image>();
                c.cardBtn = card.AddComponent<Button>();
                game.CardPre = card;
                // The win/lose dialog, hidden until the round ends, with its two images.
                game.dialog = Hidden("dialog", root.transform);
                game.victoryImg = Blank("victoryImg", game.dialog.transform);
                game.failImg = Hidden("failImg", game.dialog.transform);
                CloseButton(game.dialog);
            }
            if (root is drasalor_baolong rex)
            {
                rex.detailsUI = new GameObject("detailsUI");
                GameObject panel = Child(rex.detailsUI, "panel");
                Child(panel, "progressText").AddComponent<Text>();
                Child(panel, "mianIntroduceText").AddComponent<Text>();
                // The text page's arrows, in its lower corners, step its texts.
                rex.leftArrowBtn = Child(rex.detailsUI, "leftArrowBtn").AddComponent<Button>();
                rex.rightArrowBtn = Child(rex.detailsUI, "rightArrowBtn").AddComponent<Button>();
                // The sky-box camera is the main camera; it carries the tracker (its collider and
                // kinematic body) that enters the portal: the portal's trigger, "root", under
                // chufaqi (shown once the portal opens), 2 in front of the camera.
                rex.skyboxCamera = Camera.main.gameObject;
                rex.skyboxCamera.AddComponent<BoxCollider>().size = Vector3.one * 0.1f;
                rex.skyboxCamera.AddComponent<Rigidbody>().isKinematic = true;
                rex.skyboxCamera.AddComponent<drasalor_baolongTrack>();
                rex.chufaqi = Child(root.gameObject, "chufaqi", false);
                GameObject portal = Child(rex.chufaqi, "root");
                portal.transform.position = new Vector3(0, 0, 2);
                portal.AddComponent<BoxCollider>().isTrigger = true;
                RexPages(rex);
            }
            if (root is BaolongRunController run)
            {
                // The dinosaur's body, tapped in walk mode (Walk), 3 in front of the camera.
                run.modelCollider[0].transform.position = new Vector3(0, 0, 3);
            }
            if (root is drasalor_BaolongAnimatorSceneController hunt)
            {
                // The flying creature's path (its points lost with the scene: it holds its place
                // for the path's time), played by the second step; its end starts the chase, as
                // the scene binds it.
                hunt.flyAni = Child(root.gameObject, "flyAni").AddComponent<Animator>();
                var path = hunt.flyAni.gameObject.AddComponent<DG.Tweening.DOTweenPath>();
                path.autoPlay = false;
                path.relative = true;
                path.wps.Add(Vector3.zero);
                path.onComplete = new UnityEngine.Events.UnityEvent();
                path.onComplete.AddListener(hunt.pathOver);
                // Its next button shows once a step has played.
                hunt.nextBtn = Hidden("nextBtn", root.transform);
                // The meteor, hidden above the scene until the fifth step drops it to the dinosaur.
                hunt.yunshiObj = Hidden("yunshiObj", root.transform);
                hunt.yunshiObj.transform.localPosition = new Vector3(0, 10, 0);
            }
            if (root is drasalor_jilongController dino)
            {
                // Its own LeanTouch, which its code switches with its rotation, in place of the scene's (two would read
                // each finger twice a frame, so its move would read none).
                UnityEngine.Object.DestroyImmediate(GameObject.Find("LeanTouch"));
                root.gameObject.AddComponent<Lean.Touch.LeanTouch>();
                root.gameObject.AddComponent<LeanTouchRotate>();
                // The dinosaur (jilong_obj) and its holder (p), outside the lesson's object, which
                // the walk-in hangs between them.
                dino.p = new GameObject("p");
                dino.jilong_obj = Child(dino.p, "jilong_obj");
                // Its AR and sky toggles, one group (AR on) on ToggleAr: the AR toggle's value is
                // the mode it switches to.
                dino.ToggleAr = Child(root.gameObject, "ToggleAr");
                ToggleGroup modes = dino.ToggleAr.AddComponent<ToggleGroup>();
                dino.arToggle = Child(dino.ToggleAr, "arToggle").AddComponent<Toggle>();
                dino.arToggle.isOn = true;
                dino.skyToggle = Child(dino.ToggleAr, "skyToggle").AddComponent<Toggle>();
                dino.arToggle.group = dino.skyToggle.group = modes;
                dino.arToggle.onValueChanged.AddListener(dino.ArSkyModeValueChanged);
                // The AR view's joystick (ImgLucency_Joystick, on the screen) walks the dinosaur: its
                // press, move and release are joined to MoveStart, move2 and MoveEnd.
                dino.ImgLucency_Joystick = new GameObject("ImgLucency_Joystick").AddComponent<Image>();
                ETCJoystick stick = dino.ImgLucency_Joystick.gameObject.AddComponent<ETCJoystick>();
                stick.onMoveStart.AddListener(dino.MoveStart);
                stick.onMove.AddListener(dino.move2);
                stick.onMoveEnd.AddListener(dino.MoveEnd);
            }
            if (root is drasalor_xiaohuaController digestion)
            {
                // The fun-fact button opens the fruit page; the page's back button closes it.
                digestion.quweiBtn = Child(root.gameObject, "quweiBtn").AddComponent<Button>();
                digestion.quweiBtn.onClick.AddListener(() => digestion.intoQuwei(true));
                digestion.quweiIntroduce = Child(root.gameObject, "quweiIntroduce", false);
                Child(digestion.quweiIntroduce, "backBtn").AddComponent<Button>().onClick.AddListener(() => digestion.intoQuwei(false));
                // The page's plate (shown with it) holds six fruits, three oranges (juzi) and three
                // apples (pingguo), in a row 3 in front of the camera; each follows the mouse
                // (QuickDrag: its start hides the hand hint, unableRotate; its end sends a fruit let
                // go while one is eaten back, foodOndeselectListener). The mouth above them is the
                // trigger (xiaohuaColliderTrack) that hands a fruit to the lesson's object, which it
                // finds by the name sceneManager. The sky-box camera is the main camera.
                root.gameObject.name = "sceneManager";
                digestion.skyboxCamera = Camera.main.gameObject;
                digestion.panziObj = Child(root.gameObject, "panziObj", false);
                // The eaten fruit's animations and heloObj, hidden until the code shows them (the tip
                // stays shown: the code sets its text before it shows it).
                foreach (string page in new[] { "juziOfAni", "PingguoOfAni", "heloObj" })
                {
                    Scenes.Page(digestion, page);
                }
                for (int i = 0; i < 6; i++)
                {
                    GameObject fruit = Child(digestion.panziObj, i < 3 ? "juzi" : "pingguo");
                    fruit.transform.position = new Vector3(i * 0.4f - 1, -1, 3);
                    fruit.AddComponent<BoxCollider>().size = Vector3.one * 0.3f;
                    fruit.AddComponent<Rigidbody>().isKinematic = true;
                    var drag = fruit.AddComponent<HedgehogTeam.EasyTouch.QuickDrag>();
                    var back = fruit.AddComponent<foodOndeselectListener>();
                    back.xiaohuaScript = digestion;
                    drag.onDragStart.AddListener(_ => digestion.unableRotate());
                    drag.onDragEnd.AddListener(_ => back.onDeselect());
                }
                GameObject mouth = Child(root.gameObject, "mouth");
                mouth.transform.position = new Vector3(0, 1, 3);
                BoxCollider trigger = mouth.AddComponent<BoxCollider>();
                trigger.size = Vector3.one * 0.3f;
                trigger.isTrigger = true;
                mouth.AddComponent<xiaohuaColliderTrack>();
            }
            if (root is ZENNOTIA.HandTopicUI)
            {
                Child(Child(root.gameObject, "hand"), "handImg");
            }
            if (root is EngineMainUI1 engine)
            {
                new GameObject("UIinterface");
                // The page texts of the scene, one page per UIPageType.
                engine.pages = Array.ConvertAll((UIPageType[])Enum.GetValues(typeof(UIPageType)), t => new jixie.TablePage
                {
                    pageName = t, pageObj = Child(engine.gameObject, t + "Page"),
                    topTips = (string[])Entries(engine, t + "TopTip", typeof(string)),
                    describe = (string[])Entries(engine, t + "Describe", typeof(string)),
                    bottomTips = (string[])Entries(engine, t + "BottomTip", typeof(string)),
                });
            }
            if (root is PlaneController planes)
            {
                Assembly(planes);
            }
            if (root is CopterController copter)
            {
                // The move stick's release levels the copter (moveend).
                new GameObject("moveController").AddComponent<ETCJoystick>().onMoveEnd.AddListener(copter.moveend);
                new GameObject("upDownController").AddComponent<ETCJoystick>();
                // The rotor (xuanyi) on the copter's body, and under it the rotor's smoke (lamSmoke).
                copter.copter = Blank("copter", root.transform);
                copter.xuanyi = Child(Child(copter.copter, "body"), "xuanyi");
                Child(copter.xuanyi, "smoke").AddComponent<lamSmoke>().cc = copter;
            }
            if (root is xitongController body)
            {
                // The bottom slider over the systems (0 to 8, the flag at its end) on its bar, with
                // its label above it.
                body.sliderBar = Child(root.gameObject, "sliderBar");
                body.bottomSlider = Child(body.sliderBar, "bottomSlider").AddComponent<Slider>();
                body.bottomSlider.maxValue = 8;
                body.bottomSlider.onValueChanged.AddListener(body.mainSlideChangeListener);
                body.sliderText = Child(Child(body.sliderBar, "sliderTip"), "sliderText").AddComponent<Text>();
                // The toggle bar (toggleGroup, its toggleParent), which the switch button shows, holds
                // a toggle per system in the slider's order: it shows its system with it, turns the
                // others off (toggleItemSelect) and shows the flag when none is on (checkToggleState).
                // The lesson's Start lists its toggles, so it is hidden once that has run.
                body.toggleGroup = body.toggleParent = Child(root.gameObject, "toggleGroup");
                string[] systems = { "rentiObj", "jirouObj", "gugeObj", "huxiObj", "xiaohuaObj", "xueyeObj", "mianyiObj", "danaoObj" };
                body.rentiToggle = new Toggle[systems.Length];
                for (int i = 0; i < systems.Length; i++)
                {
                    int index = i;
                    FieldInfo system = typeof(xitongController).GetField(systems[i]);
                    Toggle toggle = body.rentiToggle[i] = Child(body.toggleGroup, systems[i] + "Toggle").AddComponent<Toggle>();
                    toggle.onValueChanged.AddListener(on => ((GameObject)system.GetValue(body)).SetActive(on));
                    toggle.onValueChanged.AddListener(on => body.toggleItemSelect(index));
                    toggle.onValueChanged.AddListener(on => body.checkToggleState());
                }
                EngineLoop.Post(() => body.toggleGroup.SetActive(false));
            }
            if (root is drasalor_baolongAniTextShowController captions)
            {
                // The behaviour buttons on the walk mode's page (attack, defend, alert, sleep, relax):
                // each plays its clip on the dinosaur and shows one of its captions in the bubble
                // (textDig, hidden until then: its background and text), which moves beside it.
                GameObject page = root.GetComponent<drasalor_baolong>().aniUI;
                captions.aniBtnParent = Child(page, "aniBtnParent").transform;
                RectTransform bubble = Child(page, "textDig", false).AddComponent<RectTransform>();
                Child(Child(bubble.gameObject, "textImgbg").AddComponent<Image>().gameObject, "Text").AddComponent<Text>();
                captions.textDig = bubble;
                foreach (string[] b in new[] { new[] { "ani1", "aniAttack", "jingongtext" }, new[] { "ani2", "anifangyu", "fangshoutext" },
                    new[] { "ani3", "anijingti", "jingtiTexts" }, new[] { "ani4", "aniSleep", "sleapTexts" }, new[] { "ani7", "aniReleax", "relaxTexts" } })
                {
                    Button btn = Child(captions.aniBtnParent.gameObject, b[0]).AddComponent<Button>();
                    btn.onClick.AddListener((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), root.GetComponent<BaolongRunController>(), b[1]));
                    btn.onClick.AddListener((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), captions, b[2]));
                }
            }
            if (root is PeiyinStepExtrea voice)
            {
                // The voices of the craft lesson's type steps: its type button starts them and the
                // type page's arrows step them, once the engine has filled the lesson's buttons.
                voice.audioPlayer = root.GetComponent<AudioSource>();
                voice.stepClips = Array.ConvertAll(new[] { "stepClips0", "stepClips1", "stepClips2" }, Resources.Load<AudioClip>);
                EngineLoop.Post(() =>
                {
                    HLPMainUI hlp = UnityEngine.Object.FindObjectOfType<HLPMainUI>();
                    hlp.Btn_Leixing.onClick.AddListener(voice.intoConstruct);
                    hlp.Btn_You.onClick.AddListener(voice.nextZhishi);
                    hlp.Btn_Zuo.onClick.AddListener(voice.preZhishi);
                });
            }
            if (root is HLPMainUI craft)
            {
                // The texts of the three types that its type page steps through.
                craft.Star_Leixing = new[] { "类型1", "类型2", "类型3" };
            }
            if (root is BallonController balloon)
            {
                // The balloon (ReQiQiu, turned by touch) and the lesson's pinch scale. Its flight
                // (gameBtn) shows the ground and the flight's controls, hidden until then: the up and
                // down buttons and a back button (UpDwonBackButton); up lights the fire, hidden too.
                // The flying balloon (the lesson's object, its collider 0.1 high and wide) lands on
                // the ground (its top at 0) or on the landing target on it (0.05 high), 0.15 to 0.35
                // to the right of the start.
                root.gameObject.AddComponent<Lean.Touch.LeanScale>();
                BoxCollider hull = root.gameObject.AddComponent<BoxCollider>();
                hull.center = new Vector3(0, 0.05f, 0);
                hull.size = Vector3.one * 0.1f;
                balloon.ReQiQiu = Child(root.gameObject, "ReQiQiu").transform;
                balloon.ReQiQiu.gameObject.AddComponent<LeanTouchRotateX>();
                balloon.gameBtn = Scenes.Key(root.gameObject, "gameBtn", () => balloon.switchScene(false));
                balloon.groundPlane = Hidden("groundPlane", null);
                balloon.groundPlane.AddComponent<BoxCollider>().size = new Vector3(2, 0, 2);
                GameObject target = Child(balloon.groundPlane, "CubeLandTarget");
                target.transform.position = new Vector3(0.25f, 0.025f, 0);
                target.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.05f, 0.2f);
                Scenes.Page(balloon, "fireParticle");
                balloon.ControllerButtonParent = Hidden("ControllerButtonParent", root.transform);
                balloon.ControllerBtns = Hidden("ControllerBtns", balloon.ControllerButtonParent.transform);
                Scenes.Key(balloon.ControllerButtonParent, "backBtn", () => balloon.UpDwonBackButton(false));
            }
            if (root is drasalor_feiController lung)
            {
                // The running mode (gameBtn) and its page, hidden until then, with the back and
                // speed buttons.
                lung.gameBtn = Scenes.Key(root.gameObject, "gameBtn", () => lung.intoHuxiMode(true));
                lung.huxiModeUIs = Hidden("huxiModeUIs", root.transform);
                Scenes.Key(lung.huxiModeUIs, "backBtn", () => lung.intoHuxiMode(false));
                Scenes.Key(lung.huxiModeUIs, "upSpeedBtn", lung.upSpeed);
                Scenes.Key(lung.huxiModeUIs, "downSpeedBtn", lung.downSpeed);
            }
            if (root is drasalor_xueyexunhuanController heart)
            {
                // The first view's buttons on its page (scene1Aniui): the details (clickModel), the
                // circulation (playAni, whose line and page are hidden until then) and the heart.
                heart.scene1Aniui = Blank("scene1Aniui", root.transform);
                heart.chuchangBtns = new[] { Scenes.Key(heart.scene1Aniui, "clickModelBtn", heart.clickModel),
                    Scenes.Key(heart.scene1Aniui, "playAniBtn", heart.playAni), Scenes.Key(heart.scene1Aniui, "xinzangBtn", heart.xinzangbtnclick) };
                heart.xunhuandain = Hidden("xunhuandain", root.transform);
                heart.uiAniMain = Hidden("uiAniMain", root.transform);
                // The heart's view (xinzangModel, turned by a drag, and its page, SecondUi), hidden until its
                // button, and the heart's flag on the heart, which the lesson sets only while that view is up.
                Scenes.Page(heart, "xinzangModel").AddComponent<LeanTouchRotateX>();
                Scenes.Page(heart, "xinzangFlag").transform.SetParent(heart.xinzangModel.transform, false);
                Scenes.Page(heart, "SecondUi");
            }
            Walk(root);
            if (root.GetType().GetField("constructbtn") is FieldInfo structure)
            {
                // The structure button's text sits on the bottom bar, which the flight hides; the
                // bar is the details button (construBtn) where the lesson has one.
                Text text = Child(new GameObject("bottomBar"), "constructbtn").AddComponent<Text>();
                structure.SetValue(root, text);
                root.GetType().GetField("construBtn")?.SetValue(root, text.transform.parent.gameObject.AddComponent<Button>());
            }
            if (root is CopterController flier)
            {
                // The copter's structure button (hidden in the flight) carries that text and fades
                // its parts in and out (showTagOrder).
                flier.constructObj = flier.constructbtn.gameObject;
                flier.constructObj.AddComponent<Button>().onClick.AddListener(flier.showTagOrder);
            }
            if (root is LaunchController launch)
            {
                // The EasyTouch Controls canvas, on in the flight: the steering joystick and the
                // ahead button.
                GameObject controls = new GameObject("EasyTouchControlsCanvas");
                controls.AddComponent<Canvas>().enabled = false;
                launch.rotateJoystick = Child(controls, "rotateJoystick");
                launch.rotateJoystick.AddComponent<ETCJoystick>();
                Child(controls, "goaheadBtn").AddComponent<ETCButton>();
            }
            if (root is BeCount || root is SiCount)
            {
                Crystal(root, root is BeCount ? typeof(BeOnTrageer) : typeof(SiOnTrageer));
            }
            if (root is DaFenQiController)
            {
                new GameObject("PressBtn").AddComponent<ETCButton>();
            }
            if (root is EngineAnimaModelPlay)
            {
                root.gameObject.AddComponent<Animation>();
            }
            if (root is SiModeManager si)
            {
                si.MainMode.game_waike = Child(si.MainMode.gameObject, "game_waike");
                si.MainMode.game_waike.AddComponent<MeshRenderer>();
                // The two oxygen atoms that fact 3 brings in, each dragged (SiDrag) and let go by
                // the silicon atom, and their two slots, either side of it.
                for (int i = 0; i < 2; i++)
                {
                    SiDrag drag = si.O_Model[i].gameObject.AddComponent<SiDrag>();
                    drag._index = i;
                    drag.targetPos = si.MainMode.transform;
                    si.soTargetPos[i].transform.localPosition = new Vector3(i * 0.6f - 0.3f, 0, 0);
                }
            }
        }

        // A tap's ripple (the dinosaur's walk mode, the skeleton lesson), and the body tapped and the
        // ground that the dinosaur walks to in walk mode: the top-level tour's and the DALVIDOR tours'
        // (DalvidorRig.Dinosaur).
        public static void Walk(Component root)
        {
            if (root.GetType().GetField("prefabRippleEffect") is FieldInfo ripple)
            {
                // The tap's water ripple (a prefab, kept under an inactive holder): its effect plays
                // ClickEffect2 at double speed (ClickEffectAni), over as the lesson destroys the
                // ripple at half the clip's length.
                GameObject prefab = Child(Child(root.gameObject, "prefabs", false), "prefabRippleEffect");
                GameObject effect = Child(prefab, "effect");
                effect.AddComponent<MeshRenderer>();
                effect.AddComponent<Animation>().clip = Resources.Load<AnimationClip>("ClickEffect2");
                effect.AddComponent<ClickEffectAni>();
                ripple.SetValue(root, prefab);
            }
            if (root is BaolongRunController walk)
            {
                // The body's collider is on the layer that the tap's raycast takes (2, Ignore Raycast).
                walk.modelCollider[0].AddComponent<BoxCollider>();
                walk.modelCollider[0].layer = 2;
                // The ground the dinosaur walks on, tapped in walk mode, below the camera and to the
                // right of the body.
                walk.ground = Child(root.gameObject, "ground");
                walk.ground.transform.position = new Vector3(3, -1, 5);
                walk.ground.AddComponent<BoxCollider>().size = new Vector3(4, 0.1f, 4);
            }
        }

        // A lesson's details page (itemZhishiIndtroduceObj), hidden until its button opens it, holds
        // its arrows and a close button (showDetailsTxts(false)). Its button is joined to clickModel
        // where the lesson has one (in DalvidorRig's table, or the first view's button below); else
        // it is the structure button (construBtn), joined to showDetailsTxts(true).
        static void DetailsPage(Component root)
        {
            Type t = root.GetType();
            if (t.GetMethod("showDetailsTxts") is not MethodInfo show)
            {
                return;
            }
            var details = (UnityAction<bool>)Delegate.CreateDelegate(typeof(UnityAction<bool>), root, show);
            GameObject page = Scenes.Page(root, "itemZhishiIndtroduceObj");
            Scenes.Key(page, "closeBtn", () => details(false));
            foreach (string arrow in new[] { "nextBtn", "preBtn" })
            {
                t.GetField(arrow)?.SetValue(root, Child(page, arrow).AddComponent<Button>());
            }
            if (t.GetMethod("clickModel") == null)
            {
                t.GetField("construBtn").SetValue(root, Scenes.Key(root.gameObject, "construBtn", () => details(true)));
            }
        }

        // The dinosaur's pages, which its code shows (FirstUI once its show ends, the text page and
        // aniUI, the walk mode's page, from it, inTip in the portal), and its revive button (after a
        // death): hidden at the start. aniUI holds a back button (modelControlBack).
        public static void RexPages(drasalor_baolong rex)
        {
            foreach (string page in new[] { "FirstUI", "aniUI", "inTip" })
            {
                Scenes.Page(rex, page);
            }
            rex.detailsUI.SetActive(false);
            Scenes.Key(rex.aniUI, "backBtn", rex.modelControlBack);
            Scenes.Page(rex.GetComponent<BaolongRunController>(), "fuhuoBtn");
        }

        // A blank placeholder object that the scene holds hidden.
        static GameObject Hidden(string name, Transform parent)
        {
            GameObject go = Blank(name, parent);
            go.SetActive(false);
            return go;
        }

        // The crystal of a count game: the count's children are its faces (BeOnTrageer or
        // SiOnTrageer, each with its renderer, collider and materials: hover, idle and the three
        // gem colours), in a row 1.5 apart on the layer the gems' raycast takes and listed as the
        // faces still to colour (boxs), so its panels, buttons and crystal sit elsewhere in the
        // scene; the face it holds as picked (curTargeer) is the first, not yet hovered. The colour
        // panel holds the gems, one per gem colour its drag reads (BeDrag two, SiDragBaoshi three),
        // whose begin and end drag the gem's EventTrigger joins to the gem dragged over the faces
        // (hidden until then, at the crystal's depth); its end reaches the narration object.
        static void Crystal(Component count, Type face)
        {
            ZennotiaRig.Narration("uiInterface");
            Transform ui = new GameObject(count.GetType().Name + "UI").transform;
            foreach (FieldInfo f in count.GetType().GetFields())
            {
                if (f.FieldType == typeof(GameObject) || f.FieldType == typeof(Button))
                {
                    f.SetValue(count, Entry(ui, f.Name, f.FieldType));
                }
            }
            // The colour panel and the done panel are closed until colouring starts and ends.
            ((GameObject)count.GetType().GetField("game_02").GetValue(count)).SetActive(false);
            ((GameObject)count.GetType().GetField("game_03").GetValue(count)).SetActive(false);
            FieldInfo picked = count.GetType().GetField("curTargeer");
            UnityEngine.Object.DestroyImmediate(((Component)picked.GetValue(count)).gameObject);
            FieldInfo boxs = count.GetType().GetField("boxs");
            var faces = (System.Collections.IList)Activator.CreateInstance(boxs.FieldType);
            boxs.SetValue(count, faces);
            for (int i = 0; i < 4; i++)
            {
                GameObject go = Child(count.gameObject, "face" + i);
                go.transform.localPosition = new Vector3(i * 1.5f - 2.25f, 0, 0);
                go.layer = LayerMask.NameToLayer("layername");
                go.AddComponent<MeshRenderer>();
                go.AddComponent<BoxCollider>();
                Component c = go.AddComponent(face);
                SceneData(c, new List<Component> { count }, 1);
                faces.Add(c);
                if (i == 0)
                {
                    picked.SetValue(count, c);
                }
            }
            GameObject panel = (GameObject)count.GetType().GetField("game_02").GetValue(count);
            Type drag = face == typeof(BeOnTrageer) ? typeof(BeDrag) : typeof(SiDragBaoshi);
            for (int i = 0; i < (drag == typeof(BeDrag) ? 2 : 3); i++)
            {
                int index = i;
                GameObject gem = Child(ui.gameObject, "gem" + i);
                Component d = gem.AddComponent(drag);
                drag.GetField("Index").SetValue(d, i);
                drag.GetField("int_Time").SetValue(d, count);
                gem.SetActive(false);
                GameObject button = Child(panel, "gem" + i);
                button.AddComponent<Image>();
                var end = (UnityAction<int>)Delegate.CreateDelegate(typeof(UnityAction<int>), d, "EndDrag");
                DalvidorRig.On(button, EventTriggerType.BeginDrag, (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), d, "BeginDrag"));
                DalvidorRig.On(button, EventTriggerType.EndDrag, () => end(index));
            }
        }

        // The jet engine's assembly (ZennotiaRig.Assembly): its five part types, as the scene lists
        // them in PlaneController.planes. Their buttons are the strip's (EngineMainUI1.btn1) and their
        // pieces the assembly model's (EngineModeManager.Game_pingzhuang), set before those two get
        // their scene data (PlaneController is made before them); once the model has its own, their
        // places with the pieces are under it (zuzhuang, hidden outside the assembly). Once the engine
        // has filled the page's controls, the strip, the pause and self-assembly buttons, the opening
        // panel and the finish panel (with again and back) are on the experiment page, whose clip
        // brings the strip.
        static void Assembly(PlaneController planes)
        {
            EngineMainUI1 ui = UnityEngine.Object.FindObjectOfType<EngineMainUI1>();
            EngineModeManager model = UnityEngine.Object.FindObjectOfType<EngineModeManager>();
            ui.btn1 = ZennotiaRig.Assembly(planes, typeof(EngineDrag), typeof(EngineOnTrageer), 5, model, () => model.zuzhuang, "Game_pingzhuang");
            EngineLoop.Post(() => ZennotiaRig.AssemblyPage(ui.GetPage(UIPageType.实验).pageObj, ui, new[] { "pingzhuangBtn", "pzCsBtn" }, "btn_zanting", "btn_zhijizuzhuang"));
        }

        // The first type is the lesson's root; the others are the managers of its scene, each on
        // its own object named after it.
        static void Lesson(string scene, Type root, params Type[] types)
        {
            Lesson(scene, new[] { root }, types);
        }

        // The scripts in "manager" find each other by GetComponent, so the scene holds them on one
        // object, "Manager"; the root (first) alone is on an object named after it.
        static void Lesson(string scene, Type[] manager, params Type[] types)
        {
            SceneTable.Register(scene, () =>
            {
                CommonPlaneGroundScript ground = Shared();
                EngineLoop.Post(DalvidorRig.JoinButtons);
                var roots = new List<Component>();
                GameObject main = new GameObject(manager.Length > 1 ? "Manager" : manager[0].Name);
                main.AddComponent<AudioSource>();
                ground.mainModel = main.transform;
                foreach (Type t in manager)
                {
                    roots.Add(main.AddComponent(t));
                }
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
                if (roots[0] is drasalor_jilongController dino)
                {
                    // The dinosaur lesson, which has no AR callbacks either, takes the AR check as
                    // its mode (no AR: its sky view, which it reloads into, with the toolbar scene
                    // loaded at its start, and which plays the opening) and opens when placed. The
                    // mode is set after the check, whose AR start hides the lesson until placed.
                    LessonScene.Common(main, (isAR, camera) => EngineLoop.Post(() => dino.ArSkyModeValueChanged(isAR)), dino.OpeningFound);
                    return;
                }
                if (roots[0] is HLPMainUI hlp)
                {
                    // The craft lesson, which has no AR callbacks, opens its first page at the AR
                    // check (as its twin SLPMainUI does through its StartApp).
                    LessonScene.Common(main, (isAR, camera) => hlp.Show(), null);
                    return;
                }
                LessonScene.Common(main, roots);
            });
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

        // A blank asset, a text, a child object (with the component asked for) or an object.
        static object Entry(Component owner, string name, Type type)
        {
            if (type == typeof(string))
            {
                return name;
            }
            if (type == typeof(GameObject) || (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract))
            {
                GameObject go = Blank(name, owner.transform);
                return type == typeof(GameObject) ? go : (object)go.AddComponent(type);
            }
            if (type.IsClass && type.IsSerializable && type.Assembly == typeof(Card).Assembly && type.GetConstructor(Type.EmptyTypes) != null)
            {
                // An entry of a serialized class of the app's, with its own fields' entries.
                object o = Activator.CreateInstance(type);
                foreach (FieldInfo f in type.GetFields())
                {
                    if (f.GetValue(o) == null)
                    {
                        f.SetValue(o, f.FieldType.IsArray ? Entries(owner, name + f.Name, f.FieldType.GetElementType()) : Entry(owner, name + f.Name, f.FieldType));
                    }
                }
                return o;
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
