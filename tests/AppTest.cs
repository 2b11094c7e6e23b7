// Base of the tests: each test gets a fresh engine, its own data folder (UNITY_DATA_DIR), the app's
// session statics and the kept-object names cleared, and its own web-server stand-in that the app's URL settings point at.
// Tests run one at a time, since the engine is static. Below, the helpers the test classes share.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public abstract class AppTest : IDisposable
    {
        protected readonly Server.AppServer Server = new Server.AppServer();
        protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "app-tests", Guid.NewGuid().ToString("N"));
        protected const string Phone = "13800000001", Pwd = "secret1";

        protected AppTest()
        {
            Environment.SetEnvironmentVariable("UNITY_DATA_DIR", DataDir);
            PlayerPrefs.Reload();
            EngineLoop.Reset();
            NewWebRequestModel.Token = "";
            NewWebRequestModel.UserId = "";
            // As after the app's first lesson on this player: the AR check found no AR.
            DeviceSupportCheck.inArmodel = false;
            OpenItemAction.mData = null;
            DoNotDestroyOnLoad_perName.list.Clear();
            Server.Log = s => Console.WriteLine("[server] " + s);
            Host.Scenes.Setup(Server.Start());
        }

        public virtual void Dispose()
        {
            EngineLoop.Reset();
            // Lessons opened by path ask for their quiz: the next test's lessons are not.
            OpenItemAction.libOPenType = null;
            Server.Dispose();
            try { Directory.Delete(DataDir, true); } catch (IOException) { }
        }

        protected static bool Wait(Func<bool> done, double seconds = 10) { return EngineLoop.RunUntil(done, seconds); }
        protected static bool Loaded(string scene) { return SceneManager.GetSceneByName(scene).isLoaded; }
        protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }
        protected static void Open(string scene, int frames, LoadSceneMode mode = LoadSceneMode.Single) { SceneManager.LoadScene(scene, mode); EngineLoop.RunFrames(frames); }
        // A user's touch on a button or a part of a model: a pointer click (or the pointer event
        // given), once it is shown and, for a control, enabled (a user waits for that, here up to
        // 300 frames); then the given frames run.
        public static void Press(Component c, int frames = 1) => Press(c, ExecuteEvents.pointerClickHandler, frames);

        public static void Press<T>(Component c, ExecuteEvents.EventFunction<T> e, int frames = 1) where T : IEventSystemHandler
        {
            Selectable control = c.GetComponent<Selectable>();
            Func<bool> ready = () => c.gameObject.activeInHierarchy && (control == null || control.IsInteractable());
            for (int i = 0; i < 300 && !ready(); i++)
                EngineLoop.Step();
            Assert.True(ready(), c.name + " can't be pressed");
            ExecuteEvents.Execute(c.gameObject, new PointerEventData(EventSystem.current), e);
            EngineLoop.RunFrames(frames);
        }

        // A part of an assembly dragged from its button (strip) to the place of the given number:
        // the drag begins with the mouse on that place and ends there.
        public static void DragToPlace(Button button, int place)
        {
            Input.mousePosition = Camera.main.WorldToScreenPoint(GameObject.Find("place" + place).transform.position);
            Press(button, ExecuteEvents.beginDragHandler, 3);
            Press(button, ExecuteEvents.endDragHandler, 0);
        }

        // A user's mouse drag in the main camera's view: pressed on one world point, moved to
        // another and let go; then the given frames run.
        public static void MouseDrag(Vector3 from, Vector3 to, int frames = 2)
        {
            AppLesson.Mouse(from, true, 2);
            AppLesson.Mouse(to, true, 3);
            AppLesson.Mouse(to, false, frames);
        }

        protected bool Asked(string request) { lock (Server.Requests) return Server.Requests.Contains(request); }

        // A lesson the app opens through LoadingScene, from its bundle on the server.
        protected void OpenLesson(string lesson)
        {
            LoadingScreen.url = Server.BaseUrl + "res/" + lesson + ".unity3d";
            Open("LoadingScene", 1);
            Assert.True(Wait(() => Loaded(lesson) && !Loaded("LoadingScene")));
        }

        // Stands in for the splash's toast box: keeps every toast shown.
        protected class ToastLog : MonoBehaviour
        {
            public List<string> shown = new List<string>();
            void toast(string text) { shown.Add(text); }
        }

        protected static List<string> KeepToasts()
        {
            var box = new GameObject("ToastCanvas");
            UnityEngine.Object.DontDestroyOnLoad(box);
            return box.AddComponent<ToastLog>().shown;
        }

        // The last toast: of the kept list if the test keeps one, else the splash's toast box's text.
        protected static string Toast
        {
            get
            {
                var box = GameObject.Find("ToastCanvas");
                var log = box.GetComponent<ToastLog>();
                return log ? log.shown.LastOrDefault() ?? "" : box.GetComponent<ToastUtils>().toastText.text;
            }
        }

        // The splash as the host opens it (with the toast box), handing over to LoginScene.
        protected static void OpenSplash()
        {
            Host.Scenes.OpenSplash();
            Assert.True(Wait(() => Loaded("LoginScene")));
        }

        // A user with these coins logs in through the app's model, after the splash if asked.
        protected Server.User LogIn(int coins = 0, bool splash = false)
        {
            if (splash)
                OpenSplash();
            var u = Server.AddUser(Phone, Pwd);
            u.Coins = coins;
            bool ok = false;
            NewWebRequestModel.doLogin(Phone, Pwd, (s, r, m) => ok = s);
            Assert.True(Wait(() => ok));
            return u;
        }
    }
}
