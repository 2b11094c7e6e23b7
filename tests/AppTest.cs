// Base of the tests: each test gets a fresh engine, its own data folder (UNITY_DATA_DIR), the app's
// session statics and the kept-object names cleared, and its own web-server stand-in that the app's URL settings point at.
// Tests run one at a time, since the engine is static.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public abstract class AppTest : IDisposable
    {
        protected readonly Server.AppServer Server = new Server.AppServer();
        protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "app-tests", Guid.NewGuid().ToString("N"));

        protected AppTest()
        {
            Environment.SetEnvironmentVariable("UNITY_DATA_DIR", DataDir);
            PlayerPrefs.Reload();
            EngineLoop.Reset();
            NewWebRequestModel.Token = "";
            NewWebRequestModel.UserId = "";
            DoNotDestroyOnLoad_perName.list.Clear();
            Server.Log = s => Console.WriteLine("[server] " + s);
            Host.Scenes.Setup(Server.Start());
        }

        public virtual void Dispose()
        {
            EngineLoop.Reset();
            Server.Dispose();
            try { Directory.Delete(DataDir, true); } catch (IOException) { }
        }
    }
}
