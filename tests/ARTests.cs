// The AR layer: the support check without AR, the card book's tracker, the QR scans and the
// resource opener, each from its scene through the stand-ins.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class ARTests : AppTest
    {
        readonly List<string> toasts;

        public ARTests()
        {
            Host.ARRig.Register();
            // As the app starts (the flag's first value): its first lesson checks for AR.
            DeviceSupportCheck.inArmodel = true;
            toasts = KeepToasts();
        }

        // Leaving the scenes runs their OnDestroy, which lets go of the static tracker events
        // (EngineLoop.Reset does not).
        public override void Dispose()
        {
            Application.platform = RuntimePlatform.LinuxPlayer;
            GoogleARCore.Session.Availability = GoogleARCore.ApkAvailabilityStatus.UnsupportedDeviceNotCapable;
            HuaweiARUnitySDK.AREnginesApk.Ready = false;
            AndroidJavaObject.Answers.Clear();
            Vuforia.VuforiaRuntimeUtilities.FusionProvider = Vuforia.FusionProviderType.VUFORIA_VISION_ONLY;
            SceneTable.Register("ARTestsEnd", () => { });
            Open("ARTestsEnd", 1);
            base.Dispose();
        }

        // The card images the app carries in StreamingAssets/easyar/cardbook (art, not in the
        // project), of which CardBookMain makes its easyar targets as it opens.
        static void Cards(params string[] cards)
        {
            string dir = Path.Combine(Application.streamingAssetsPath, "easyar", "cardbook");
            Directory.CreateDirectory(dir);
            foreach (string card in cards)
                File.WriteAllBytes(Path.Combine(dir, card + ".jpg"), new byte[0]);
        }

        // The camera sees the card: the easyar tracker (the stand-in) finds the scene's target of it.
        static void Track(string card) => GameObject.Find("ImageTarget-" + card).GetComponent<easyar.ImageTargetController>().OnTracking(true);

        // The data set that Vuforia's image mode recognises: the one the app carries
        // (StreamingAssets/Vuforia/ARwall.xml, which Vuforia loads) and its copy in
        // persistentDataPath, from which the image mode reads the target names off the editor.
        static void DataSet(params string[] images)
        {
            foreach (string root in new[] { Application.streamingAssetsPath, Application.persistentDataPath })
            {
                string dir = Path.Combine(root, "Vuforia");
                Directory.CreateDirectory(dir);
                File.WriteAllText(Path.Combine(dir, "ARwall.xml"), "<?xml version=\"1.0\"?><QCARConfig><Tracking>"
                    + string.Concat(images.Select(i => "<ImageTarget name=\"" + i + "\" size=\"1 1\"/>")) + "</Tracking></QCARConfig>");
            }
        }

        // A lesson the app opens through LoadingScene: the AR layer's first check finds no AR and
        // tells the lesson (SceneMgr), which opens its main panel; the orbit camera turns around the
        // lesson's model and the toolbar's AR button reaches the lesson's Interface object.
        [Fact]
        public void NoARSupportStartsTheLessonInItsNonARView()
        {
            OpenLesson("AmpereRuleController");
            Assert.True(Wait(() => UIMgr.Instance.HasItBeenOpened("MainPanel")));
            SceneMgr mgr = SceneMgr.Instance;
            Assert.False(mgr.IsARMode);
            Assert.Same(Camera.main, mgr.CurrentCam);
            GameObject model = GameObject.Find("shadowPlane");
            Assert.True(model.activeSelf && CharacterMgr.Instance.GetCharacter("Character").gameObject.activeSelf);
            Assert.False(DeviceSupportCheck.inArmodel);
            Assert.Contains("手机不支持AR模式，将会进入非AR模式。", toasts);
            var orbit = Find<CameraRotateAround>();
            Transform character = CharacterMgr.Instance.GetCharacter("Character").transform;
            Assert.Same(character, orbit.targetPos);
            Assert.Equal(5f, Vector3.Distance(orbit.transform.position, character.position), 3);
            Assert.True(GameObject.Find("noARrotateBtn").activeSelf);

            bool arAsked = false;
            GameObject.FindGameObjectWithTag("Interface").GetComponent<CommonUISceneInterface>().onArClickAction.AddListener(() => arAsked = true);
            Press(Find<DeviceSupportCheck>().uiController.toolBtns[1].GetComponent<UnityEngine.UI.Button>());
            Assert.True(arAsked);
            Assert.True(DeviceSupportCheck.inArmodel);
        }

        // The AR library's start, then the native app's call to open a path (UnitySendMessage).
        void OpenFromLibrary(string path)
        {
            SceneManager.LoadScene("ARLibStartUp");
            Assert.True(Wait(() => Loaded("ARLibResourceOpen"), 5));
            EngineLoop.RunFrames(1);
            GameObject.Find("ARLibOpenResource").SendMessage("open", path);
        }

        // The card book that the phone hands over (getCardbookJson, asked on Android): its cards,
        // each opening its bundle (none if empty), opened by the AR library.
        void OpenCardBook(params (string card, string url)[] cards)
        {
            var resources = cards.Select(c => new { resourceName = c.card, pageNumber = 1, recognitionImageUrl = "", bookResourceDetail = new { androidResourceUrl = c.url, iosResourceUrl = c.url, resourceVersion = "1.0" } });
            AndroidJavaObject.Answers["getCardbookJson"] = System.Text.Json.JsonSerializer.Serialize(new
            {
                id = 2, type = 20, title = "卡片书", subTitle = "", summary = "", aRIntroduce = "", minAndroidAppVersion = "1.0.0", miniOSAppVersion = "1.0.0",
                flagDeviceActived = false, iconImageUrl = "", detailImageUrl = "", aRIntroduceImageUrl = "", extendList = new object[0], bookResourceList = resources,
            });
            Application.platform = RuntimePlatform.Android;
            OpenFromLibrary("cardbook");
            Application.platform = RuntimePlatform.LinuxPlayer;
            Assert.True(Wait(() => Loaded("CardBookMain")));
            EngineLoop.RunFrames(3);
        }

        [Fact]
        public void CardFoundByTheTrackerOpensItsLesson()
        {
            Cards("huojian_scaled", "feichuan_scaled");
            string url = Server.BaseUrl + "res/LaunchController.unity3d";
            OpenCardBook(("huojian", url));
            Assert.Equal("《卡片书》", GameObject.Find("TitleText").GetComponent<UnityEngine.UI.Text>().text);

            Track("huojian_scaled");
            Assert.True(Wait(() => Loaded("LaunchController")));
            Assert.Equal(url, LoadingScreen.url);
            Assert.Contains("识别成功，正在加载知识，请勿移动卡片", toasts);
        }

        [Fact]
        public void UnknownCardOpensNothing()
        {
            LoadingScreen.url = null;
            Cards("xiaoche", "feichuan");
            OpenCardBook(("feichuan", ""));

            Track("xiaoche");
            Track("feichuan");
            EngineLoop.RunFrames(5);
            Assert.Contains("没有这张卡片对应的资源", toasts);
            Assert.DoesNotContain("识别成功，正在加载知识，请勿移动卡片", toasts);
            Assert.Null(LoadingScreen.url);
            Assert.True(Loaded("CardBookMain"));
        }

        // A redeem code goes to the server, which knows none; a book licence code is refused with
        // the licence stand-in's answer; a code without parameters is rejected without asking.
        [Theory]
        [InlineData("DHM0001", "GET app/book/codeQuery", "二维码无效")]
        [InlineData("https://app.example/?qrtype=book&activecode=K1&bookId=7", "POST app/book/active", "你输入的激活码不存在")]
        [InlineData("https://app.example/?qrtype=dhm", null, "二维码无效")]
        public void QRScanResultIsHandled(string code, string request, string toast)
        {
            Open("QRcodeScanScene", 2);
            var scanner = Find<QRCodeDecodeController>();
            Assert.True(scanner.ScanFinished(code));
            Assert.True(Wait(() => toasts.Contains(toast)));
            if (request != null)
                Assert.True(Asked(request));
            // The scanner is armed again for the next code.
            Assert.True(scanner.ScanFinished(code));
            Assert.True(Wait(() => toasts.Count(t => t == toast) == 2));
        }

        // With the mode toggle tapped off, the image mode turns Vuforia on, which makes a target of
        // each image of its data set, and reads the data set's target names (Vuforia.CreaterImageTarget),
        // giving the targets their handler; the tracker finding an image asks the server for its
        // resource and opens that lesson; an unknown one gets the server's refusal.
        [Theory]
        [InlineData("huojian", "LaunchController", null)]
        [InlineData("xiaoche", null, "没有你要找的图像识别资源")]
        public void ImageTargetFoundAsksForItsResource(string image, string lesson, string toast)
        {
            DataSet("huojian", "xiaoche");
            Open("QRcodeScanScene", 2);
            Press(GameObject.Find("modeToggle").GetComponent<UnityEngine.UI.Toggle>());
            EngineLoop.RunFrames(2);
            Object.FindObjectsOfType<Vuforia.TrackableBehaviour>().Single(t => t.TrackableName == image).OnTrackerUpdate(Vuforia.TrackableBehaviour.Status.TRACKED);
            Assert.True(Wait(() => Asked("GET app/product/imageRecognition")));
            if (lesson != null)
                Assert.True(Wait(() => Loaded(lesson)));
            else
                Assert.True(Wait(() => toasts.Contains(toast)));
            Assert.Equal(lesson == null, Loaded("QRcodeScanScene"));
        }

        // An image the server finds no resource for (an empty list) leaves the scan open: the image
        // found again asks again.
        [Fact]
        public void ImageTargetWithNoResourceIsAskedForAgain()
        {
            DataSet("huojian");
            Server.Route("GET app/product/imageRecognition", r => global::Server.AppServer.Ok(new { records = new object[0] }));
            Open("QRcodeScanScene", 2);
            Press(GameObject.Find("modeToggle").GetComponent<UnityEngine.UI.Toggle>());
            EngineLoop.RunFrames(2);
            var target = Object.FindObjectsOfType<Vuforia.TrackableBehaviour>().Single(t => t.TrackableName == "huojian");
            int Asks() { lock (Server.Requests) return Server.Requests.Count(q => q == "GET app/product/imageRecognition"); }
            target.OnTrackerUpdate(Vuforia.TrackableBehaviour.Status.TRACKED);
            Assert.True(Wait(() => Asks() == 1));
            // The camera keeps finding the image, frame after frame.
            Assert.True(Wait(() =>
            {
                target.OnTrackerUpdate(Vuforia.TrackableBehaviour.Status.NO_POSE);
                target.OnTrackerUpdate(Vuforia.TrackableBehaviour.Status.TRACKED);
                return Asks() == 2;
            }));
            Assert.True(Loaded("QRcodeScanScene"));
        }

        // A page code of another book is refused by the dialog, whose close has the next code read.
        [Fact]
        public void BookPageCodeOfAnotherBookIsRefusedAndTheNextRead()
        {
            Open("TushuBQRcodeScanScene", 2);
            var scan = Find<TushuQRcodeController>();
            scan.qrcodecontroller.ScanFinished("https://app.example/?bookId=5&productId=9");
            Assert.Equal("二维码与图书不匹配，请确认选择的图书是否与当前图书一致。", scan.digText.text);
            Assert.DoesNotContain(Server.Requests, r => r.Contains("book/resource"));
            Press(scan.dig.transform.Find("close"));
            Assert.False(scan.dig.activeSelf);
            Assert.True(scan.qrcodecontroller.ScanFinished("https://app.example/?bookId=0&productId=4"));
            Assert.True(Wait(() => Loaded("AmpereRuleController")));
        }

        // A page code of the book the device opened (off a phone the native app gives no book, id
        // 0) asks the server for the page's resource and opens its lesson; an unknown page is refused.
        [Theory]
        [InlineData("4", "AmpereRuleController", null)]
        [InlineData("99", null, "没有找到对应的资源")]
        public void BookPageCodeOpensItsLesson(string product, string lesson, string toast)
        {
            Open("TushuBQRcodeScanScene", 2);
            Find<QRCodeDecodeController>().ScanFinished("https://app.example/?bookId=0&productId=" + product);
            Assert.True(Wait(() => Asked("POST app/book/resource")));
            if (lesson != null)
                Assert.True(Wait(() => Loaded(lesson)));
            else
            {
                // Refused with a toast, not with the book licence's contact.
                Assert.True(Wait(() => toasts.Contains(toast)));
                Assert.Equal("", Find<TushuQRcodeController>().digText.text);
            }
        }

        // Opened a second time, the lesson loads again: the running bundle is let go first.
        [Fact]
        public void LessonOpensTwice()
        {
            OpenLesson("AmpereRuleController");
            OpenLesson("AmpereRuleController");
            Assert.DoesNotContain("知识加载失败(1)", toasts);
            Assert.True(Wait(() => UIMgr.Instance.HasItBeenOpened("MainPanel")));
        }

        // The QR scan scene opens scanning QR codes, its image-mode screen, Vuforia, progress bar and
        // dialogs hidden; its back button leaves for the AR library's start.
        [Fact]
        public void QRScanOpensInQRModeAndLeavesByBack()
        {
            Open("QRcodeScanScene", 2);
            var scan = Find<QRImageScanController>();
            Assert.True(scan.qrScanUI.activeSelf);
            Assert.All(new[] { scan.imageScanUI, scan.vuforiaCompont, scan.progress, scan.tushubdig, scan.bookActiveSuccessDig, scan.bookActiveFaileDig }, d => Assert.False(d.activeSelf));
            Press(scan.transform.Find("back"));
            Assert.True(Wait(() => Loaded("ARLibResourceOpen") && !Loaded("QRcodeScanScene")));
        }

        [Theory]
        [InlineData("scan", "QRcodeScanScene")]
        [InlineData("qrbook", "TushuBQRcodeScanScene")]
        [InlineData("FILE", "LaunchController")]
        public void OpenResourceGoesToItsScene(string path, string scene)
        {
            OpenFromLibrary(path == "FILE" ? Downloaded(scene) : path);
            Assert.True(Wait(() => Loaded(scene), 20));
        }

        // A lesson's bundle that the native app downloaded from the server.
        string Downloaded(string lesson)
        {
            Directory.CreateDirectory(DataDir);
            string path = Path.Combine(DataDir, lesson + ".unity3d");
            File.WriteAllBytes(path, new System.Net.Http.HttpClient().GetByteArrayAsync(Server.BaseUrl + "res/" + lesson + ".unity3d").Result);
            return path;
        }

        // The toolbar's plane toggle (CommonPlaneGroundScript, DeviceTrackModeUtil) in a lesson
        // scene: tapped on it puts the lesson's model (the one the AR layer shows) on the floor plane, tapped
        // off back on the page's image target.
        [Fact]
        public void PlaneToggleMovesTheModelBetweenFloorAndPage()
        {
            Open("CopterController", 3);
            var gps = Find<CommonPlaneGroundScript>();
            Transform model = Find<ARInterface>().mainShowModel.transform;
            Press(gps.imagePlaneToggle);
            Assert.Same(gps.planeTransform, model.parent);
            Assert.True(gps.planeFinder.activeSelf);
            Assert.False(gps.imageTargetTransform.gameObject.activeSelf);
            Press(gps.imagePlaneToggle);
            Assert.Same(gps.imageTargetTransform, model.parent);
            Assert.False(gps.planeFinder.activeSelf);
        }

        static AutoScaledPanel Toolbar() => SceneManager.GetSceneByName("ResourceCommonUIScene").GetRootGameObjects()[0].GetComponent<AutoScaledPanel>();

        // The shared toolbar scene (ResourceCommonUIScene, loaded by the lesson's Interface) of a
        // lesson that the AR library opens: in the sky state without AR (its sky button off); tapped,
        // it shrinks to its strip and the strip widens it again; refresh reloads the lesson scene,
        // which loads the toolbar again; its close leaves the lesson for the AR library's opener,
        // which lets the lesson's bundle go.
        [Fact]
        public void ToolbarShrinksExtendsRefreshesAndCloses()
        {
            OpenFromLibrary(Downloaded("AmpereRuleController"));
            Assert.True(Wait(() => Loaded("AmpereRuleController"), 20));
            Assert.True(Wait(() => UIMgr.Instance.HasItBeenOpened("MainPanel") && Loaded("ResourceCommonUIScene")));
            AutoScaledPanel bar = Toolbar();
            Assert.True(Wait(() => bar.refreshText.text == "刷新"));
            Assert.False(bar.toolBtns[2].GetComponent<UnityEngine.UI.Button>().interactable);
            Assert.True(bar.toolBtns[1].GetComponent<UnityEngine.UI.Button>().interactable);
            Press(bar.extendObj.transform.Find("shrinkBtn"));
            Assert.True(Wait(() => bar.shrinkObj.activeSelf));
            Assert.False(bar.extendObj.activeSelf || bar.toolBtns.Any(b => b.activeSelf));
            Press(bar.shrinkObj.transform);
            Assert.True(Wait(() => bar.toolBtns.All(b => b.activeSelf)));
            Assert.False(bar.shrinkObj.activeSelf);

            SceneMgr before = SceneMgr.Instance;
            Press(bar.toolBtns[0].transform);
            Assert.True(Wait(() => SceneMgr.Instance != before && UIMgr.Instance.HasItBeenOpened("MainPanel")));
            Assert.False(SceneMgr.Instance.IsARMode);
            Assert.True(Wait(() => Loaded("ResourceCommonUIScene")));
            Press(Toolbar().transform.Find("closeBtn"));
            Assert.True(DeviceSupportCheck.inArmodel);
            Assert.True(Wait(() => Loaded("ARLibResourceOpen") && OpenItemAction.runningAS == null));
            Assert.False(Loaded("AmpereRuleController") || Loaded("ResourceCommonUIScene"));
        }

        // On an Android phone without ARCore whose Vuforia has ground plane, the lesson opens in
        // Vuforia's AR view, its model hidden; a tap on the floor (Vuforia's plane finder, through
        // GroundPlaneClickWhenWaitTime) places the stage there, shows the model and tells the lesson,
        // but not while the forced rest page (zz_ForceWaitTime, after 15 minutes) is up.
        [Fact]
        public void FloorTapPlacesTheStageExceptDuringTheRestPage()
        {
            Application.platform = RuntimePlatform.Android;
            Vuforia.VuforiaRuntimeUtilities.FusionProvider = Vuforia.FusionProviderType.PLATFORM_SENSOR_FUSION;
            OpenLesson("AmpereRuleController");
            EngineLoop.RunFrames(3);
            var check = Find<DeviceSupportCheck>();
            Assert.True(SceneMgr.Instance.IsARMode && check.vuforia.activeSelf);
            Assert.Same(check.arCameras[0], SceneMgr.Instance.CurrentCam);
            GameObject model = Find<ARInterface>().mainShowModel;
            Assert.False(model.activeSelf);
            int placed = 0;
            SceneMgr.Instance.onPlacedCallBack.AddListener(() => placed++);
            Tap(new Vector2(960, 200));
            Vector3 spot = check.vuforiaPlane.position;
            Assert.Equal(0f, spot.y, 3);
            Assert.True(spot.z > 1);
            Assert.True(placed == 1 && model.activeSelf);
            Assert.True(Wait(() => Loaded("zz_ForceWaitTime"), 60));
            Tap(new Vector2(400, 100));
            Assert.Equal(spot, check.vuforiaPlane.position);
            Assert.Equal(1, placed);
        }

        static void Tap(Vector2 point)
        {
            Input.SetTouches(new Touch { phase = TouchPhase.Began, position = point });
            EngineLoop.RunFrames(2);
            Input.SetTouches();
        }

        // On an Android phone the lesson's AR start asks the Huawei AR Engine (on a Huawei phone whose
        // AR Engine is ready), else ARCore. ARCore not capable: the lesson starts in its non-AR view
        // (Vuforia has no ground plane either). Installed: ARCore is turned on; on the Huawei phone the
        // AR Engine is, and its search tips change after 10 s. Either way the lesson is told AR with
        // that part's camera and waits, its model hidden and no main panel; a tap on the screen while
        // no plane is found places nothing.
        [Theory]
        [InlineData(GoogleARCore.ApkAvailabilityStatus.UnsupportedDeviceNotCapable, false)]
        [InlineData(GoogleARCore.ApkAvailabilityStatus.SupportedInstalled, false)]
        [InlineData(GoogleARCore.ApkAvailabilityStatus.UnsupportedDeviceNotCapable, true)]
        public void AndroidStartAsksARCore(GoogleARCore.ApkAvailabilityStatus arcore, bool huawei)
        {
            Application.platform = RuntimePlatform.Android;
            GoogleARCore.Session.Availability = arcore;
            AndroidJavaObject.Answers["isHuaWeiDevice"] = HuaweiARUnitySDK.AREnginesApk.Ready = huawei;
            bool ar = huawei || arcore == GoogleARCore.ApkAvailabilityStatus.SupportedInstalled;
            OpenLesson("AmpereRuleController");
            EngineLoop.RunFrames(3);
            var check = Find<DeviceSupportCheck>();
            SceneMgr mgr = SceneMgr.Instance;
            bool placed = false;
            mgr.onPlacedCallBack.AddListener(() => placed = true);
            Assert.Equal(ar, mgr.IsARMode && (huawei ? check.huaweiar : check.ARCore).activeSelf);
            Assert.Same(ar ? check.arCameras[huawei ? 3 : 2] : mgr.MainCam, mgr.CurrentCam);
            Assert.False(check.huaweiar.activeSelf != huawei || check.vuforia.activeSelf);
            Assert.Equal(ar, DeviceSupportCheck.inArmodel);
            Input.SetTouches(new Touch { phase = TouchPhase.Began, position = new Vector2(400, 300) });
            EngineLoop.RunFrames(2);
            Input.SetTouches();
            Assert.False(placed);
            Assert.Equal(!ar, Find<ARInterface>().mainShowModel.activeSelf && UIMgr.Instance.HasItBeenOpened("MainPanel"));
            if (huawei)
            {
                Assert.Equal("trackString1", check.trackTipText.text);
                EngineLoop.RunFrames(300);
                Assert.Equal("trackString2", check.trackTipText.text);
                Assert.Same(check.trackAudio2, check.tipAudioPlayer.clip);
            }
        }

        // The guide page of a book lesson (guidePageController, in CopterController's scene): the
        // menu's help button opens the page with its narration, its close button hides it and shows
        // the dotted frame, which turns still after 5 s; the tracker losing the book page shows the
        // "find the page" window and hides the menu, finding it again undoes that.
        [Fact]
        public void GuidePageHelpCloseAndPageTracking()
        {
            Open("CopterController", 3);
            var guide = Find<guidePageController>();
            Assert.False(guide.guiPageMain.activeSelf);
            Press(GameObject.Find("CommonUICanvas/helpBtn").transform);
            AudioSource voice = guide.GetComponent<AudioSource>();
            Assert.True(guide.guiPageMain.activeSelf && guide.btns.activeSelf && voice.isPlaying);
            Assert.False(guide.suggestArea.activeSelf);
            Assert.Equal("0-3.使用说明", voice.clip.name);
            Press(guide.btns.transform.Find("closeBtn"));
            Assert.False(voice.isPlaying || guide.guiPageMain.activeSelf);
            Assert.True(guide.suggestArea.activeSelf);
            EngineLoop.RunFrames(160);
            Assert.Equal("图书虚线框7", guide.suggestArea.transform.Find("Image").GetComponent<UnityEngine.UI.Image>().sprite.name);

            var page = Find<CommonPlaneGroundScript>().imageTargetTransform.GetComponent<Vuforia.TrackableBehaviour>();
            Canvas menu = GameObject.Find("CommonUICanvas").GetComponent<Canvas>();
            page.OnTrackerUpdate(Vuforia.TrackableBehaviour.Status.TRACKED);
            page.OnTrackerUpdate(Vuforia.TrackableBehaviour.Status.NO_POSE);
            Assert.True(guide.windowUIMain.activeSelf);
            Assert.False(menu.enabled);
            page.OnTrackerUpdate(Vuforia.TrackableBehaviour.Status.TRACKED);
            Assert.False(guide.windowUIMain.activeSelf);
            Assert.True(menu.enabled);
        }

        // CacheManager: a picture is downloaded once into persistentDataPath/Cache/<ext>/<id>.<ext>,
        // and asked again it comes from that file; asked after that as a texture under another id,
        // it is downloaded and kept too.
        [Fact]
        public void CacheManagerDownloadsOnceThenReadsItsFile()
        {
            byte[] png = new Texture2D(3, 2).EncodeToPNG();
            Server.Route("img/cover.png", r => new global::Server.Reply { ContentType = "image/png", Data = png });
            string url = Server.BaseUrl + "img/cover.png";
            var got = new List<Sprite>();
            CacheManager.GetCache().DownLoad(url, "42", (Sprite s) => got.Add(s));
            Assert.True(Wait(() => got.Count == 1));
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Cache", "png", "42.png")));
            int asked = Server.Requests.Count;
            CacheManager.GetCache().DownLoad(url, "42", (Sprite s) => got.Add(s));
            Assert.True(Wait(() => got.Count == 2));
            Assert.Equal(asked, Server.Requests.Count);
            Assert.All(got, s => Assert.Equal(new Rect(0, 0, 3, 2), s.rect));
            Texture2D tex = null;
            CacheManager.GetCache().DownLoad(url, "43", (Texture2D t) => tex = t);
            Assert.True(Wait(() => File.Exists(Path.Combine(Application.persistentDataPath, "Cache", "png", "43.png"))));
            Assert.Equal(3, tex.width);
        }

        // CacheManager: two pictures asked at once each reach their own caller, and a later load
        // calls neither of them again.
        [Fact]
        public void CacheManagerGivesEachDownloadItsOwnCallback()
        {
            Server.Route("img/a.png", r => new global::Server.Reply { ContentType = "image/png", Data = new Texture2D(3, 2).EncodeToPNG() });
            Server.Route("img/b.png", r => new global::Server.Reply { ContentType = "image/png", Data = new Texture2D(5, 4).EncodeToPNG() });
            var got = new List<string>();
            CacheManager.GetCache().DownLoad(Server.BaseUrl + "img/a.png", "1", (Texture2D t) => got.Add("a" + t.width));
            CacheManager.GetCache().DownLoad(Server.BaseUrl + "img/b.png", "2", (Texture2D t) => got.Add("b" + t.width));
            Assert.True(Wait(() => got.Count == 2));
            Assert.Equal(new[] { "a3", "b5" }, got.OrderBy(g => g));
            Sprite sprite = null;
            CacheManager.GetCache().DownLoad(Server.BaseUrl + "img/a.png", "3", (Sprite s) => sprite = s);
            Assert.True(Wait(() => sprite != null));
            Assert.Equal(2, got.Count);
        }

        // The splash scene's toast box (DoNotDestroyOnLoad_perName) is kept across scenes; opening
        // the splash again does not add a second one.
        [Fact]
        public void ToastBoxIsKeptOncePerName()
        {
            Host.Scenes.OpenSplash();
            EngineLoop.RunFrames(2);
            ToastUtils kept = Find<ToastUtils>();
            Host.Scenes.OpenSplash();
            EngineLoop.RunFrames(2);
            Assert.Same(kept, Object.FindObjectsOfType<ToastUtils>(true).Single());
        }

        // The native bridge on this (desktop) player takes its non-mobile branches: no native app
        // gives a token, version, base URL or opened resource.
        [Fact]
        public void NativeBridgeFallsBackOffMobile()
        {
            Assert.Equal(SystemInfo.deviceUniqueIdentifier, DeviceIdGetUtils.deviceUniqueIdentifier());
            Assert.Equal("", DeviceIdGetUtils.getUserToken11());
            Assert.Equal("", DeviceIdGetUtils.getAppVersion11());
            Assert.Equal("", DeviceIdGetUtils.getBaseUrl11());
            Assert.Equal(0, DeviceIdGetUtils.getResourceId11());
            Assert.False(DeviceIdGetUtils.isHuaWeiDevice());
        }
    }
}
