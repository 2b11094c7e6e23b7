// The AR layer: the support check without AR, the card book's tracker, the QR scans and the
// resource opener, each from its scene through the stand-ins.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class ARTests : AppTest
    {
        // Stands in for the toast box: keeps every toast the app shows.
        class ToastLog : MonoBehaviour
        {
            public List<string> shown = new List<string>();
            void toast(string text) { shown.Add(text); }
        }

        class MemberPage : MonoBehaviour
        {
            public string code;
            void memberScancodeBack(string s) { code = s; }
        }

        readonly List<string> toasts;

        public ARTests()
        {
            Host.ARRig.Register();
            DeviceSupportCheck.inArmodel = true;
            var box = new GameObject("ToastCanvas");
            Object.DontDestroyOnLoad(box);
            toasts = box.AddComponent<ToastLog>().shown;
        }

        // Leaving the scenes runs their OnDestroy, which lets go of the static tracker events
        // (EngineLoop.Reset does not).
        public override void Dispose()
        {
            SceneTable.Register("ARTestsEnd", () => { });
            SceneManager.LoadScene("ARTestsEnd");
            EngineLoop.RunFrames(1);
            base.Dispose();
        }

        // A plain bundle whose one scene is a blank lesson scene of that name.
        static byte[] Bundle(string lesson)
        {
            SceneTable.Register(lesson, () => new GameObject(lesson + "Root"));
            return Encoding.UTF8.GetBytes("{\"scenes\":[\"Assets/Scenes/" + lesson + ".unity\"]}");
        }

        static void Track(string card)
        {
            var target = new GameObject("ImageTarget-" + card).AddComponent<easyar.ImageTargetController>();
            target.ImageFileSource.Name = card;
            target.OnTracking(true);
        }

        [Fact]
        public void NoARSupportStartsTheLessonInItsNonARView()
        {
            SceneMgr mgr = null;
            GameObject model = null;
            bool? lessonSawAR = null;
            SceneTable.Register("ARLesson", () =>
            {
                var cam = new GameObject("Main Camera");
                cam.tag = "MainCamera";
                var camera = cam.AddComponent<Camera>();
                model = new GameObject("Character");
                model.transform.position = new Vector3(0, 0, 10);
                mgr = new GameObject("SceneMgr").AddComponent<SceneMgr>();
                // The scene file's reference to the lesson camera.
                typeof(SceneMgr).GetField("m_MainCam", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(mgr, camera);
                mgr.onCheckARCallBack.AddListener((isAR, c) => lessonSawAR = isAR);
                Host.ARRig.ARLayer(model, mgr.CheckARCallBack, mgr.PlacedCallBack);
            });
            SceneManager.LoadScene("ARLesson");
            EngineLoop.RunFrames(10);

            Assert.False(lessonSawAR);
            Assert.False(mgr.IsARMode);
            Assert.Same(Camera.main, mgr.CurrentCam);
            Assert.True(model.activeSelf);
            Assert.False(DeviceSupportCheck.inArmodel);
            Assert.Contains("手机不支持AR模式，将会进入非AR模式。", toasts);
            var orbit = Object.FindObjectOfType<CameraRotateAround>();
            Assert.Same(model.transform, orbit.targetPos);
            Assert.Equal(10f, Vector3.Distance(orbit.transform.position, model.transform.position), 3);
            Assert.True(GameObject.Find("noARrotateBtn").activeSelf);

            // The toolbar's AR button reaches the lesson's Interface object.
            bool arAsked = false;
            GameObject.FindGameObjectWithTag("Interface").GetComponent<CommonUISceneInterface>().onArClickAction.AddListener(() => arAsked = true);
            Object.FindObjectOfType<DeviceSupportCheck>().uiController.arClick();
            Assert.True(arAsked);
            Assert.True(DeviceSupportCheck.inArmodel);
        }

        [Fact]
        public void CardFoundByTheTrackerOpensItsLesson()
        {
            byte[] bundle = Bundle("CardLesson");
            Server.Route("res/CardLesson.unity3d", r => new global::Server.Reply { ContentType = "application/octet-stream", Data = bundle });
            string url = Server.BaseUrl + "res/CardLesson.unity3d";
            OpenItemAction.curCardBookName = "卡片书";
            OpenItemAction.mCardBookList = new List<BookResourceItemBean> { new BookResourceItemBean { name = "huojian", resAndroidUrl = url, resIosUrl = url, version = "1.0" } };
            SceneManager.LoadScene("CardBookMain");
            EngineLoop.RunFrames(3);
            Assert.Equal("《卡片书》", GameObject.Find("TitleText").GetComponent<UnityEngine.UI.Text>().text);

            Track("huojian_scaled");
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetSceneByName("CardLesson").isLoaded, 10));
            Assert.Equal(url, LoadingScreen.url);
            Assert.Contains("识别成功，正在加载知识，请勿移动卡片", toasts);
        }

        [Fact]
        public void UnknownCardOpensNothing()
        {
            OpenItemAction.mCardBookList = new List<BookResourceItemBean> { new BookResourceItemBean { name = "feichuan", resAndroidUrl = "", resIosUrl = "" } };
            LoadingScreen.url = null;
            SceneManager.LoadScene("CardBookMain");
            EngineLoop.RunFrames(3);

            Track("xiaoche");
            Track("feichuan");
            EngineLoop.RunFrames(5);
            Assert.Contains("没有这张卡片对应的资源", toasts);
            Assert.DoesNotContain("识别成功，正在加载知识，请勿移动卡片", toasts);
            Assert.Null(LoadingScreen.url);
            Assert.True(SceneManager.GetSceneByName("CardBookMain").isLoaded);
        }

        // A redeem code goes to the server, which knows none; a book licence code is refused with
        // the licence stand-in's answer; a code without parameters is rejected without asking.
        [Theory]
        [InlineData("DHM0001", "GET app/book/codeQuery", "二维码无效")]
        [InlineData("https://app.example/?qrtype=book&activecode=K1&bookId=7", "POST app/book/active", "你输入的激活码不存在")]
        [InlineData("https://app.example/?qrtype=dhm", null, "二维码无效")]
        public void QRScanResultIsHandled(string code, string request, string toast)
        {
            SceneManager.LoadScene("QRcodeScanScene");
            EngineLoop.RunFrames(2);
            var scanner = Object.FindObjectOfType<QRCodeDecodeController>();
            Assert.True(scanner.ScanFinished(code));
            Assert.True(EngineLoop.RunUntil(() => toasts.Contains(toast), 10));
            if (request != null)
                Assert.Contains(request, Server.Requests);
            Assert.Equal("", GameObject.Find("bookSuccessContentText").GetComponent<UnityEngine.UI.Text>().text);
            // The scanner is armed again for the next code.
            Assert.True(scanner.ScanFinished(code));
            Assert.True(EngineLoop.RunUntil(() => toasts.Count(t => t == toast) == 2, 10));
        }

        [Fact]
        public void ImageTargetFoundAsksForItsResource()
        {
            SceneManager.LoadScene("QRcodeScanScene");
            EngineLoop.RunFrames(2);
            Object.FindObjectOfType<QRImageScanController>().toggleValueChanged(false);
            var target = new GameObject("huojian").AddComponent<Vuforia.TrackableBehaviour>();
            target.gameObject.AddComponent<DefaultTrackableEventHandler>();
            EngineLoop.RunFrames(1);
            target.OnTrackerUpdate(Vuforia.TrackableBehaviour.Status.TRACKED);
            Assert.True(EngineLoop.RunUntil(() => Server.Requests.Contains("GET app/product/imageRecognition"), 10));
            // The first toast is the data set's; the second is the server's answer (no such resource).
            Assert.True(EngineLoop.RunUntil(() => toasts.Count > 1, 10));
        }

        [Fact]
        public void BookPageCodeOfAnotherBookIsRefused()
        {
            SceneManager.LoadScene("TushuBQRcodeScanScene");
            EngineLoop.RunFrames(2);
            Object.FindObjectOfType<QRCodeDecodeController>().ScanFinished("https://app.example/?bookId=5&productId=9");
            Assert.Equal("二维码与图书不匹配，请确认选择的图书是否与当前图书一致。", GameObject.Find("digText").GetComponent<UnityEngine.UI.Text>().text);
            Assert.DoesNotContain(Server.Requests, r => r.Contains("book/resource"));
        }

        [Fact]
        public void MemberCodeGoesBackToTheUserCentre()
        {
            SceneTable.Register("MemberBase", () => new GameObject("userCenterManager").AddComponent<MemberPage>());
            SceneManager.LoadScene("MemberBase");
            SceneManager.LoadScene("MemberCodeScanScene", LoadSceneMode.Additive);
            EngineLoop.RunFrames(2);
            Object.FindObjectOfType<QRCodeDecodeController>().ScanFinished("VIP-42");
            EngineLoop.RunFrames(2);
            Assert.Equal("VIP-42", Object.FindObjectOfType<MemberPage>().code);
            Assert.False(SceneManager.GetSceneByName("MemberCodeScanScene").isLoaded);
        }

        [Theory]
        [InlineData("scan", "QRcodeScanScene")]
        [InlineData("qrbook", "TushuBQRcodeScanScene")]
        [InlineData("FILE", "PathLesson")]
        public void OpenResourceGoesToItsScene(string path, string scene)
        {
            if (path == "FILE")
            {
                Directory.CreateDirectory(DataDir);
                path = Path.Combine(DataDir, "PathLesson.unity3d");
                File.WriteAllBytes(path, Bundle("PathLesson"));
            }
            SceneManager.LoadScene("ARLibStartUp");
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetSceneByName("ARLibResourceOpen").isLoaded, 5));
            EngineLoop.RunFrames(1);
            GameObject.Find("ARLibOpenResource").SendMessage("open", path);
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetSceneByName(scene).isLoaded, 20));
        }

        // The ARCore install prompt: off Android no check runs; "cancel" goes on without AR.
        [Fact]
        public void ARCorePromptCancelGoesOnWithoutAR()
        {
            SceneTable.Register("ARCoreDig", typeof(AndroidARcoreCheckDig));
            SceneManager.LoadScene("ARCoreDig");
            EngineLoop.RunFrames(2);
            var dig = Object.FindObjectOfType<AndroidARcoreCheckDig>();
            bool goneOn = false;
            dig.onPlacedAction.AddListener(() => goneOn = true);
            dig.androidCheckArcore();
            EngineLoop.RunFrames(2);
            Assert.False(goneOn);
            dig.cancelClickEvent();
            Assert.True(goneOn);
            Assert.False(dig.dig.activeSelf);
            Assert.False(AppSetting.showARCoreStatusWindow);
            AppSetting.showARCoreStatusWindow = true;
        }

        // The toolbar's plane toggle (CommonPlaneGroundScript, DeviceTrackModeUtil) in a lesson
        // scene: on puts the model on the floor plane, off back on the page's image target.
        [Fact]
        public void PlaneToggleMovesTheModelBetweenFloorAndPage()
        {
            SceneManager.LoadScene("CopterController");
            EngineLoop.RunFrames(3);
            var gps = Object.FindObjectOfType<CommonPlaneGroundScript>();
            Assert.True(gps.imagePlaneToggle.gameObject.activeSelf);
            gps.imagePlaneToggle.isOn = true;
            gps.ImagePlaneToogle();
            Assert.Same(gps.planeTransform, gps.mainModel.parent);
            Assert.True(gps.planeFinder.activeSelf);
            Assert.False(gps.imageTargetTransform.gameObject.activeSelf);
            gps.imagePlaneToggle.isOn = false;
            gps.ImagePlaneToogle();
            Assert.Same(gps.imageTargetTransform, gps.mainModel.parent);
            Assert.False(gps.planeFinder.activeSelf);
        }

        // The native bridge on this (desktop) player takes its non-mobile branches.
        [Fact]
        public void NativeBridgeFallsBackOffMobile()
        {
            Assert.Equal(SystemInfo.deviceUniqueIdentifier, DeviceIdGetUtils.deviceUniqueIdentifier());
            Assert.Equal("", DeviceIdGetUtils.getUserToken11());
            Assert.Equal("", DeviceIdGetUtils.getAppVersion11());
            Assert.False(DeviceIdGetUtils.isHuaWeiDevice());
            DeviceIdGetUtils.closeUnity11();
        }
    }
}
