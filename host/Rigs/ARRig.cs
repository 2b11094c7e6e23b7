// Rig of the AR layer: the scenes that the AR library loads by name (start-up, resource opening, QR
// scans, card book, the shared lesson toolbar, the card book's loading screen), and ARLayer, the AR
// start that a lesson scene holds: the object tagged "Interface" (ARInterface, whose check result
// and placement go to the lesson, and the close that leaves the lesson) and DeviceSupportCheck with
// the AR roots it may turn on (left inactive, as in the scene files), the toolbar, the exam buttons
// and the non-AR orbit camera; in a lesson that a book page carries, also the page's image target
// and the guide page.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.XR.ARFoundation;
using static Host.SceneParts;

namespace Host
{
    public static class ARRig
    {
        public static void Register()
        {
            SceneTable.Register("ARLibStartUp", typeof(ARLibStartUp));
            SceneTable.Register("ARLibResourceOpen", typeof(ARLibOpenResource));
            // The QR scan scene's mode toggle: on (as it opens) scans QR codes, off looks for image targets.
            // The image-mode screen, Vuforia, the progress bar and the book and activation dialogs
            // (each with its text; the success dialog's button tells the app, the book dialog's close
            // hides it) are hidden until its code shows them; its back button leaves the scanner.
            SceneTable.Register("QRcodeScanScene", () =>
            {
                var scan = new GameObject("QRImageScanController").AddComponent<QRImageScanController>();
                var mode = Child(scan.gameObject, "modeToggle").AddComponent<Toggle>();
                mode.isOn = true;
                mode.onValueChanged.AddListener(scan.toggleValueChanged);
                foreach (string page in new[] { "imageScanUI", "progress" })
                    Scenes.Page(scan, page);
                // The image mode's Vuforia part reads the target names of its data set (the downloaded
                // persistentDataPath/Vuforia/ARwall.xml) as it wakes.
                Child(Scenes.Page(scan, "vuforiaCompont"), "ImageTargetCreater").AddComponent<Vuforia.CreaterImageTarget>();
                CloseButton(Scenes.Page(scan, "tushubdig", "tushubTipText"));
                Scenes.Page(scan, "bookActiveFaileDig", "bookFaileContentText");
                GameObject activated = Scenes.Page(scan, "bookActiveSuccessDig", "bookSuccessContentText");
                Child(activated, "notifyBookHadActived").AddComponent<Button>().onClick.AddListener(scan.notifyBookHadActived);
                Child(scan.gameObject, "back").AddComponent<Button>().onClick.AddListener(scan.back);
            });
            // The book scan scene's dialog (with its text) and progress bar, hidden until its code
            // shows them; the dialog's close arms the scanner again for the next code.
            SceneTable.Register("TushuBQRcodeScanScene", () =>
            {
                var scan = new GameObject("TushuQRcodeController").AddComponent<TushuQRcodeController>();
                CloseButton(Scenes.Page(scan, "dig", "digText")).onClick.AddListener(() => scan.qrcodecontroller.Reset());
                Scenes.Page(scan, "progress");
            });
            // The member-code scanner's back button leaves it without a code.
            SceneTable.Register("MemberCodeScanScene", () =>
            {
                var scan = new GameObject("MemBerCodeScanController").AddComponent<MemBerCodeScanController>();
                Scenes.Key(scan.gameObject, "back", scan.back);
            });
            SceneTable.Register("cardbookLoadingScene", typeof(LoadingScreen));
            SceneTable.Register("CardBookMain", () =>
            {
                Camera();
                ARSession();
                var main = new GameObject("CardBookMainController");
                main.AddComponent<ImageTragetAddAndTrackInterface>();
                main.AddComponent<CardBookMainController>();
            });
            // The card book's content scene: its Interface loads CardBookCommonUIscene over it.
            SceneTable.Register("CardBookCommonUISceneInterface", () =>
            {
                Camera();
                ARSession();
                new GameObject("Interface").AddComponent<CardBookCommonUISceneInterface>();
            });
            SceneTable.Register("CardBookCommonUIscene", () =>
            {
                var panel = new GameObject("CardBookPanel");
                panel.AddComponent<CardBookPanel>();
                panel.AddComponent<CloseSlefCommon>();
            });
            SceneTable.Register("ResourceCommonUIScene", () => Toolbar(null));
        }

        // The AR start of a lesson scene (LessonScene.Common builds it), after its main camera.
        // model is the lesson's shown model; onCheck gets (AR or not, AR camera) and onPlaced the
        // placement, e.g. SceneMgr.CheckARCallBack / PlacedCallBack or the lesson's checkAREnable /
        // groundPlaneFirstUse.
        public static DeviceSupportCheck ARLayer(GameObject model, UnityAction<bool, Camera> onCheck, UnityAction onPlaced)
        {
            var inter = new GameObject("Interface");
            inter.tag = "Interface";
            var ar = inter.AddComponent<ARInterface>();
            ar.mainShowModel = model;
            if (onCheck != null)
                ar.onARCheckAction.AddListener(onCheck);
            if (onPlaced != null)
                ar.onPlacedAction.AddListener(onPlaced);
            // The toolbar's close leaves the lesson: opened by the AR library, back to its opener
            // scene; from the store, back to the item page or theme pack that opened it, its bundle let go.
            var close = inter.AddComponent<CloseSlefCommon>();
            inter.AddComponent<CommonUISceneInterface>().onCloseClickAction.AddListener(() =>
            {
                if (OpenItemAction.libOPenType != null)
                {
                    close.closeSelf();
                    return;
                }
                foreach (ItemSceneController item in Object.FindObjectsOfType<ItemSceneController>())
                    item.backFormOthers();
                foreach (ZhuTiSceneController pack in Object.FindObjectsOfType<ZhuTiSceneController>())
                {
                    pack.intoResourceUiState(false);
                    if (OpenItemAction.runningAS != null)
                    {
                        OpenItemAction.runningAS.Unload(true);
                        OpenItemAction.runningAS = null;
                    }
                }
                close.closeEndScene();
            });

            // The lessons hook their AR callbacks in Start: the check wakes once the lesson has started.
            var root = new GameObject("DeviceSupportCheck");
            root.SetActive(false);
            EngineLoop.Post(() =>
            {
                if (root)
                    root.SetActive(true);
            });
            var check = root.AddComponent<DeviceSupportCheck>();
            check.uiController = Toolbar(root.transform);
            check.examBtnParent = Child(root, "examBtnParent");
            Child(check.examBtnParent, "examBtn");
            check.noARrotateBtn = Child(root, "noARrotateBtn");
            check.CameraControl = UnityEngine.Camera.main.gameObject.AddComponent<CameraRotateAround>();

            check.vuforia = Child(root, "Vuforia", false);
            check.vuforiaPlane = Child(check.vuforia, "GroundPlaneStage").transform;
            // Vuforia's plane finder: a tap on the floor (its interactive hit test) places the stage,
            // unless the rest page is up; the placed stage shows the model and tells the lesson.
            var finder = Child(check.vuforia, "PlaneFinder");
            var cpb = finder.AddComponent<Vuforia.ContentPositioningBehaviour>();
            cpb.AnchorStage = check.vuforiaPlane.gameObject.AddComponent<Vuforia.AnchorBehaviour>();
            cpb.OnContentPlaced.AddListener(stage => check.vuforiaOnContentPlaced());
            var tap = finder.AddComponent<GroundPlaneClickWhenWaitTime>();
            tap.cpb = cpb;
            finder.AddComponent<Vuforia.PlaneFinderBehaviour>().OnInteractiveHitTest.AddListener(tap.PositionContentAtPlaneAnchor);
            check.ARKit = Child(root, "ARFoundation", false);
            check.ARKitSetting = check.ARKit.AddComponent<PlaceOnPlane>();
            check.ARKitSetting.mpc = check.ARKit.AddComponent<PlaneDetectionController>();
            check.m_ARPlaneManager = check.ARKit.GetComponent<ARPlaneManager>();
            check.ARKitSetting.onPlacedAction.AddListener(check.arkitOnContentPlaced);
            check.ARCore = Child(root, "ARCore", false);
            check.ARCoreSetting = check.ARCore.AddComponent<EasyArCoreController>();
            check.ARCoreSetting.onPlacedAction.AddListener(check.arcoreOnContentPlaced);
            check.huaweiar = Child(root, "HuaweiAR", false);
            check.mHuaweiController = check.huaweiar.AddComponent<Preview.WorldARController>();
            check.mHuaweiController.audio = check;
            check.mHuaweiController.findAni = Child(check.huaweiar, "findAni");
            check.mHuaweiController.placedAni = Child(check.huaweiar, "placedAni");
            // The plane-search tips: texts and clips of the scene file, named after their fields.
            check.tipAudioPlayer = root.AddComponent<AudioSource>();
            check.trackTipText = Child(root, "trackTipText").AddComponent<Text>();
            check.trackString1 = "trackString1";
            check.trackString2 = "trackString2";
            check.trackAudio1 = Resources.Load<AudioClip>("trackAudio1");
            check.trackAudio2 = Resources.Load<AudioClip>("trackAudio2");
            check.placedAudio = Resources.Load<AudioClip>("placedAudio");
            check.mHuaweiController.onPlacedAction.AddListener(check.HuaweiAROnContentPlaced);
            check.arCameras = new[] { check.vuforia, check.ARKit, check.ARCore, check.huaweiar }
                .Select(g => Child(g, "ARCamera").AddComponent<Camera>()).ToArray();
            check.ARCoreSetting.FirstPersonCamera = check.arCameras[2];
            // Vuforia's AR camera, held at a phone's height above the floor.
            check.arCameras[0].gameObject.AddComponent<Vuforia.VuforiaBehaviour>();
            check.arCameras[0].transform.localPosition = new Vector3(0, 1.4f, 0);

            var arrow = Child(root, "arrowTip");
            arrow.AddComponent<Image>();
            check.arrowTip = arrow.AddComponent<ARArrowTip>();
            check.arrowTip.selfChild = Child(arrow, "tip");
            check.arrowTip.selfChild.AddComponent<Image>();
            // A lesson that a book page carries (its plane manager puts the model on the page or the floor).
            GameObject ground = GameObject.Find("GroundPlaneManager");
            if (ground)
                BookPage(ground.GetComponent<CommonPlaneGroundScript>());
            return check;
        }

        // The book page's image target (DefaultTrackableEventHandler tells the scene when the tracker
        // finds or loses it), which holds the model in page mode, and the guide page
        // (guidePageController): the lesson menu's help button opens it, its close button closes it,
        // and losing the page shows its "find the page" window (hidden until then) and hides the menu.
        static void BookPage(CommonPlaneGroundScript ground)
        {
            var page = new GameObject("ImageTarget");
            page.AddComponent<Vuforia.TrackableBehaviour>();
            page.AddComponent<DefaultTrackableEventHandler>();
            ground.imageTargetTransform = page.transform;
            GameObject menu = GameObject.Find("CommonUICanvas");
            var guide = new GameObject("guidePage").AddComponent<guidePageController>();
            guide.needHideUIs = new[] { menu.GetComponent<Canvas>() };
            Scenes.Page(guide, "windowUIMain");
            Scenes.Page(guide, "guiPageMain", "btns");
            Child(guide.btns, "closeBtn").AddComponent<Button>().onClick.AddListener(guide.closePage);
            Child(menu, "helpBtn").AddComponent<Button>().onClick.AddListener(guide.visiableGuidePage);
        }

        // The toolbar (refresh, AR, sky) with its four refresh sprites: relocate, relocate pressed,
        // refresh, refresh pressed. It opens extended (600 wide, its buttons shown) until its Start
        // shrinks it; the extended strip's shrink button shrinks it, the shrunk strip is the button
        // that shows the extended one again and widens it, and the close button stays on the bar.
        public static AutoScaledPanel Toolbar(Transform parent)
        {
            var bar = new GameObject("AutoScaledPanel");
            bar.transform.SetParent(parent, false);
            var panel = bar.AddComponent<AutoScaledPanel>();
            panel.extendObj = Child(bar, "extendObj");
            panel.extendRT = panel.extendObj.AddComponent<RectTransform>();
            panel.extendRT.sizeDelta = new Vector2(600, 110);
            panel.shrinkObj = Child(bar, "shrinkObj", false);
            UnityAction[] clicks = { panel.refresh, panel.arClick, panel.skyClick };
            panel.toolBtns = new[] { "refreshBtn", "arBtn", "skyBtn" }.Select((n, i) =>
            {
                var b = Child(panel.extendObj, n);
                b.AddComponent<Image>();
                b.AddComponent<Button>().onClick.AddListener(clicks[i]);
                return b;
            }).ToArray();
            Child(panel.extendObj, "shrinkBtn").AddComponent<Button>().onClick.AddListener(panel.shrink);
            panel.shrinkObj.AddComponent<Button>().onClick.AddListener(() =>
            {
                panel.shrinkObj.SetActive(false);
                panel.extendObj.SetActive(true);
                panel.extend();
            });
            Child(bar, "closeBtn").AddComponent<Button>().onClick.AddListener(panel.closeClick);
            panel.refreshImg = panel.toolBtns[0].GetComponent<Image>();
            panel.refreshText = Child(panel.toolBtns[0], "refreshText").AddComponent<Text>();
            panel.refreshSprites = new[] { "relocate", "relocatePressed", "refresh", "refreshPressed" }
                .Select(n => Resources.Load<Sprite>(n)).ToArray();
            return panel;
        }

        static void Camera()
        {
            var cam = new GameObject("Main Camera");
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
        }

        // easyar's session with its image tracker, where the card targets are added.
        static void ARSession()
        {
            var session = new GameObject("ARSession");
            session.AddComponent<easyar.ARSession>();
            Child(session, "ImageTracker").AddComponent<easyar.ImageTrackerFrameFilter>();
        }

    }
}
