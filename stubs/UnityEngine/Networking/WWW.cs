// Stand-in for Unity's legacy UnityEngine.WWW and UnityEngine.WWWForm (engine stand-in). WWW runs a
// UnityWebRequest (so it is real HTTP or a file read) and is a CustomYieldInstruction that a coroutine waits on;
// WWWForm builds a url-encoded body, or a multipart one when binary data is added.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<(string name, byte[] value, string file, string mime)> fields = new List<(string, byte[], string, string)>();
        readonly string boundary = "----UnityForm" + Guid.NewGuid().ToString("N").Substring(0, 24);
        bool multipart;

        internal static string Escape(string s)
        {
            return WebUtility.UrlEncode(s);
        }

        public void AddField(string fieldName, string value)
        {
            fields.Add((fieldName, Encoding.UTF8.GetBytes(value ?? ""), null, null));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
        {
            multipart = true;
            fields.Add((fieldName, contents ?? new byte[0], fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));
        }

        public Dictionary<string, string> headers
        {
            get
            {
                return new Dictionary<string, string>
                {
                    ["Content-Type"] = multipart ? "multipart/form-data; boundary=\"" + boundary + "\"" : "application/x-www-form-urlencoded"
                };
            }
        }

        public byte[] data
        {
            get
            {
                var body = new MemoryStream();
                void Put(string s)
                {
                    byte[] b = Encoding.UTF8.GetBytes(s);
                    body.Write(b, 0, b.Length);
                }
                for (int i = 0; i < fields.Count; i++)
                {
                    var f = fields[i];
                    if (!multipart)
                    {
                        Put((i > 0 ? "&" : "") + Escape(f.name) + "=" + Escape(Encoding.UTF8.GetString(f.value)));
                        continue;
                    }
                    Put("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.name + "\"");
                    Put(f.file != null ? "; filename=\"" + f.file + "\"\r\nContent-Type: " + f.mime + "\r\n\r\n" : "\r\nContent-Type: text/plain; charset=\"utf-8\"\r\n\r\n");
                    body.Write(f.value, 0, f.value.Length);
                    Put("\r\n");
                }
                if (multipart)
                    Put("--" + boundary + "--\r\n");
                return body.ToArray();
            }
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly UnityWebRequest request;
        AssetBundle bundle;
        bool bundleRead;

        public WWW(string url) : this(url, null, null)
        {
        }

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
        {
        }

        public WWW(string url, byte[] postData) : this(url, postData, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            request = new UnityWebRequest(url, postData == null ? "GET" : "POST", new DownloadHandlerBuffer(), postData == null ? null : new UploadHandlerRaw(postData));
            if (headers != null)
                foreach (var h in headers)
                    request.SetRequestHeader(h.Key, h.Value);
            request.SendWebRequest();
        }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            // The version (and the crc in the overload below) is ignored and no cache is kept, so
            // this always downloads afresh, unlike Unity, which serves a cached copy of the same
            // version.
            return new WWW(url);
        }

        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc)
        {
            return new WWW(url);
        }

        public string url { get; }
        public bool isDone { get { return request.isDone; } }
        public float progress { get { return Math.Max(0f, request.downloadProgress); } }
        public override bool keepWaiting { get { return !request.isDone; } }
        public byte[] bytes { get { return isDone ? request.downloadHandler.data : null; } }
        public string text { get { return isDone ? request.downloadHandler.text : null; } }
        public int bytesDownloaded { get { return (int)request.downloadedBytes; } }

        public string error
        {
            get
            {
                if (!isDone || request.result == UnityWebRequest.Result.Success)
                    return null;
                string e = request.error ?? "";
                return e.StartsWith("HTTP/1.1 ") ? e.Substring(9) : e;
            }
        }

        public Dictionary<string, string> responseHeaders
        {
            get { return request.GetResponseHeaders() ?? new Dictionary<string, string>(); }
        }

        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                if (bytes != null)
                    t.LoadImage(bytes);
                return t;
            }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (!bundleRead && isDone)
                {
                    bundleRead = true;
                    bundle = bytes == null || bytes.Length == 0 ? null : AssetBundle.Load(bytes, url);
                }
                return bundle;
            }
        }

        public AudioClip GetAudioClip()
        {
            return GetAudioClip(true, false, AudioType.UNKNOWN);
        }

        public AudioClip GetAudioClip(bool threeD, bool stream = false, AudioType audioType = AudioType.UNKNOWN)
        {
            byte[] d = bytes;
            if (d == null || !AudioHeader.Read(d, audioType, out int samples, out int channels, out int rate))
                return null;
            return AudioClip.Create(Path.GetFileNameWithoutExtension(url), samples, channels, rate, stream);
        }

        public void Dispose()
        {
            request.Dispose();
        }
    }
}
