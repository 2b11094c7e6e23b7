// Stand-in for Unity's com.unity.backgrounddownload package (Unity.Networking.BackgroundDownload,
// BackgroundDownloadConfig, BackgroundDownloadPolicy, BackgroundDownloadStatus) (engine stand-in). A download
// really fetches its URL over HttpClient (through UnityWebRequest) into Application.persistentDataPath +
// config.filePath; it is listed in backgroundDownloads until disposed and a coroutine can yield on it.
// Downloads do not outlive the process.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

namespace Unity.Networking
{
    public enum BackgroundDownloadPolicy
    {
        UnrestrictedOnly = 0,
        AllowMetered = 1,
        AlwaysAllow = 2,
        Default = AllowMetered
    }

    public enum BackgroundDownloadStatus
    {
        Downloading = 0,
        Done = 1,
        Failed = 2
    }

    public struct BackgroundDownloadConfig
    {
        public Uri url;
        public string filePath;
        /// <summary>
        /// The policy is never read in this stub, so a download goes out on whatever network is
        /// available, unlike the package, which uses the policy to keep downloads off metered
        /// networks on mobile platforms.
        /// </summary>
        public BackgroundDownloadPolicy policy;
        public Dictionary<string, List<string>> requestHeaders;

        public void AddRequestHeader(string header, string value)
        {
            if (requestHeaders == null)
                requestHeaders = new Dictionary<string, List<string>>();
            if (!requestHeaders.TryGetValue(header, out List<string> values))
                requestHeaders[header] = values = new List<string>();
            values.Add(value);
        }
    }

    public class BackgroundDownload : CustomYieldInstruction, IDisposable
    {
        static readonly List<BackgroundDownload> active = new List<BackgroundDownload>();

        readonly UnityWebRequest request;
        readonly string path;

        BackgroundDownload(BackgroundDownloadConfig config)
        {
            this.config = config;
            path = Path.Combine(Application.persistentDataPath, config.filePath);
            request = new UnityWebRequest(config.url.AbsoluteUri, "GET", new DownloadHandlerFile(path) { removeFileOnAbort = true }, null);
            if (config.requestHeaders != null)
                foreach (var h in config.requestHeaders)
                    request.SetRequestHeader(h.Key, string.Join(", ", h.Value));
            request.SendWebRequest();
        }

        public static BackgroundDownload[] backgroundDownloads
        {
            get { return active.ToArray(); }
        }

        public static BackgroundDownload Start(BackgroundDownloadConfig config)
        {
            if (config.url == null || string.IsNullOrEmpty(config.filePath) || Path.IsPathRooted(config.filePath))
                throw new ArgumentException("A background download needs a URL and a relative file path");
            var download = new BackgroundDownload(config);
            active.Add(download);
            return download;
        }

        public static BackgroundDownload Start(Uri url, string filePath)
        {
            return Start(new BackgroundDownloadConfig { url = url, filePath = filePath });
        }

        public BackgroundDownloadConfig config { get; }

        public BackgroundDownloadStatus status
        {
            get
            {
                if (!request.isDone)
                    return BackgroundDownloadStatus.Downloading;
                return request.result == UnityWebRequest.Result.Success ? BackgroundDownloadStatus.Done : BackgroundDownloadStatus.Failed;
            }
        }

        public float progress
        {
            get { return Math.Max(0f, request.downloadProgress); }
        }

        public string error
        {
            get { return status == BackgroundDownloadStatus.Failed ? request.error : null; }
        }

        public override bool keepWaiting
        {
            get { return status == BackgroundDownloadStatus.Downloading; }
        }

        public void Dispose()
        {
            active.Remove(this);
            if (status == BackgroundDownloadStatus.Failed && File.Exists(path))
                File.Delete(path);
            request.Dispose();
        }
    }
}
