// Stand-in for Unity's UnityEngine.Networking.UnityWebRequest, UnityWebRequestAsyncOperation,
// UnityWebRequestTexture and UnityWebRequestAssetBundle (engine stand-in). Requests really go out over
// HttpClient (file:// URLs and rooted local paths are read from disk) on a worker task; the result is handed
// to the download handler and the request completes on the player loop's thread (EngineLoop.Poster: not after a Reset), so a
// coroutine that yields SendWebRequest() resumes on a later frame with the response.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError,
            DataProcessingError
        }

        static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        Dictionary<string, string> responseHeaders;
        CancellationTokenSource cancel;
        UnityWebRequestAsyncOperation operation;
        long received;
        long expected = -1;

        public UnityWebRequest()
        {
        }

        public UnityWebRequest(string url)
        {
            this.url = url;
        }

        public UnityWebRequest(Uri uri)
        {
            url = uri.OriginalString;
        }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url;
            this.method = method;
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public string url { get; set; }
        public Uri uri
        {
            get { return new Uri(url); }
            set { url = value.OriginalString; }
        }
        public string method { get; set; } = "GET";
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public int timeout { get; set; }
        public bool isDone { get; private set; }
        public Result result { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public bool isNetworkError { get { return result == Result.ConnectionError; } }
        public bool isHttpError { get { return result == Result.ProtocolError; } }
        public ulong downloadedBytes { get { return (ulong)Interlocked.Read(ref received); } }

        public float downloadProgress
        {
            get
            {
                if (isDone)
                    return 1f;
                long total = Interlocked.Read(ref expected);
                return total > 0 ? Math.Min(1f, Interlocked.Read(ref received) / (float)total) : (operation == null ? -1f : 0f);
            }
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, "GET", new DownloadHandlerBuffer(), null);
        }

        public static UnityWebRequest Delete(string uri)
        {
            return new UnityWebRequest(uri, "DELETE");
        }

        public static UnityWebRequest Head(string uri)
        {
            return new UnityWebRequest(uri, "HEAD");
        }

        public static UnityWebRequest Put(string uri, byte[] bodyData)
        {
            return new UnityWebRequest(uri, "PUT", new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData));
        }

        public static UnityWebRequest Put(string uri, string bodyData)
        {
            return Put(uri, System.Text.Encoding.UTF8.GetBytes(bodyData ?? ""));
        }

        public static UnityWebRequest Post(string uri, string postData)
        {
            byte[] body = System.Text.Encoding.UTF8.GetBytes(WWWForm.Escape(postData ?? ""));
            var r = new UnityWebRequest(uri, "POST", new DownloadHandlerBuffer(), new UploadHandlerRaw(body));
            r.uploadHandler.contentType = "application/x-www-form-urlencoded";
            return r;
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            var r = new UnityWebRequest(uri, "POST", new DownloadHandlerBuffer(), new UploadHandlerRaw(formData.data));
            foreach (var h in formData.headers)
                r.SetRequestHeader(h.Key, h.Value);
            return r;
        }

        public void SetRequestHeader(string name, string value)
        {
            if (operation != null)
                throw new InvalidOperationException("UnityWebRequest has already been sent; its request headers cannot be altered");
            requestHeaders[name] = value;
        }

        public string GetRequestHeader(string name)
        {
            return requestHeaders.TryGetValue(name, out string v) ? v : null;
        }

        public string GetResponseHeader(string name)
        {
            return responseHeaders != null && responseHeaders.TryGetValue(name, out string v) ? v : null;
        }

        public Dictionary<string, string> GetResponseHeaders()
        {
            return responseHeaders == null ? null : new Dictionary<string, string>(responseHeaders);
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null)
                throw new InvalidOperationException("UnityWebRequest has already been sent; a request cannot be sent more than once");
            operation = new UnityWebRequestAsyncOperation { webRequest = this };
            cancel = new CancellationTokenSource();
            if (timeout > 0)
                cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
            string target = url ?? "";
            DownloadHandler handler = downloadHandler;
            Action<Action> post = EngineLoop.Poster();
            Task.Run(() => Run(target, handler, cancel.Token, post));
            return operation;
        }

        public void Abort()
        {
            if (operation == null || isDone)
                return;
            cancel.Cancel();
            Finish(Result.ConnectionError, "Request aborted", 0, null, null);
        }

        public void Dispose()
        {
            Abort();
            downloadHandler?.Dispose();
            uploadHandler?.Dispose();
        }

        async Task Run(string target, DownloadHandler handler, CancellationToken token, Action<Action> post)
        {
            Result res = Result.Success;
            string err = null;
            long code = 0;
            byte[] body = null;
            Dictionary<string, string> headers = null;
            try
            {
                string local = LocalPath(target);
                Stream sink = handler?.OpenSink();
                using (sink)
                {
                    if (local != null)
                    {
                        if (!File.Exists(local))
                            throw new FileNotFoundException(local);
                        using (Stream s = File.OpenRead(local))
                            body = await Copy(s, s.Length, sink, token);
                        code = 200;
                    }
                    else
                    {
                        using (HttpRequestMessage msg = BuildMessage(target))
                        using (HttpResponseMessage resp = await client.SendAsync(msg, HttpCompletionOption.ResponseHeadersRead, token))
                        {
                            code = (long)resp.StatusCode;
                            headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                            foreach (var h in resp.Headers)
                                headers[h.Key] = string.Join(", ", h.Value);
                            foreach (var h in resp.Content.Headers)
                                headers[h.Key] = string.Join(", ", h.Value);
                            using (Stream s = await resp.Content.ReadAsStreamAsync(token))
                                body = await Copy(s, resp.Content.Headers.ContentLength ?? -1, sink, token);
                            if (code >= 400)
                            {
                                res = Result.ProtocolError;
                                err = "HTTP/1.1 " + code + " " + resp.ReasonPhrase;
                            }
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                res = Result.ConnectionError;
                err = "Request timeout";
            }
            catch (FileNotFoundException)
            {
                res = Result.ConnectionError;
                err = "Cannot connect to destination host";
            }
            catch (DirectoryNotFoundException)
            {
                res = Result.ConnectionError;
                err = "Cannot connect to destination host";
            }
            catch (HttpRequestException e)
            {
                res = Result.ConnectionError;
                err = e.InnerException is System.Net.Sockets.SocketException se && se.SocketErrorCode == System.Net.Sockets.SocketError.HostNotFound
                    ? "Cannot resolve destination host" : "Cannot connect to destination host";
            }
            catch (Exception e)
            {
                res = Result.ConnectionError;
                err = e.Message;
            }
            post(() => Finish(res, err, code, body, headers));
        }

        static string LocalPath(string target)
        {
            if (target.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                string path = target.Substring(5);
                while (path.StartsWith("//"))
                    path = path.Substring(1);
                if (Path.DirectorySeparatorChar == '\\' && path.Length > 2 && path[0] == '/' && path[2] == ':')
                    path = path.Substring(1);
                return Uri.UnescapeDataString(path);
            }
            return !target.Contains("://") && Path.IsPathRooted(target) ? target : null;
        }

        HttpRequestMessage BuildMessage(string target)
        {
            var msg = new HttpRequestMessage(new HttpMethod(method ?? "GET"), target);
            if (uploadHandler != null && uploadHandler.data != null)
            {
                msg.Content = new ByteArrayContent(uploadHandler.data);
                string type = GetRequestHeader("Content-Type") ?? uploadHandler.contentType;
                if (!string.IsNullOrEmpty(type))
                    msg.Content.Headers.TryAddWithoutValidation("Content-Type", type);
            }
            foreach (var h in requestHeaders)
            {
                if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase) && msg.Content != null)
                    continue;
                if (!msg.Headers.TryAddWithoutValidation(h.Key, h.Value) && msg.Content != null)
                    msg.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
            }
            return msg;
        }

        // Reads the body in chunks (updating the progress); it goes to the sink if the handler has one,
        // otherwise it is kept and returned.
        async Task<byte[]> Copy(Stream source, long length, Stream sink, CancellationToken token)
        {
            Interlocked.Exchange(ref expected, length);
            var kept = sink == null ? new MemoryStream() : null;
            byte[] buffer = new byte[81920];
            int n;
            while ((n = await source.ReadAsync(buffer, 0, buffer.Length, token)) > 0)
            {
                (sink ?? kept).Write(buffer, 0, n);
                Interlocked.Add(ref received, n);
            }
            return kept?.ToArray();
        }

        void Finish(Result res, string err, long code, byte[] body, Dictionary<string, string> headers)
        {
            if (isDone)
                return;
            responseCode = code;
            responseHeaders = headers;
            if (res != Result.ConnectionError && downloadHandler != null)
            {
                string handlerError = downloadHandler.Receive(body);
                if (handlerError != null && res == Result.Success)
                {
                    res = Result.DataProcessingError;
                    err = handlerError;
                }
            }
            result = res;
            error = err;
            isDone = true;
            operation.Complete();
        }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri)
        {
            return GetTexture(uri, false);
        }

        public static UnityWebRequest GetTexture(string uri, bool nonReadable)
        {
            return new UnityWebRequest(uri, "GET", new DownloadHandlerTexture(!nonReadable), null);
        }
    }

    public static class UnityWebRequestAssetBundle
    {
        public static UnityWebRequest GetAssetBundle(string uri)
        {
            return GetAssetBundle(uri, 0u);
        }

        public static UnityWebRequest GetAssetBundle(string uri, uint crc)
        {
            return new UnityWebRequest(uri, "GET", new DownloadHandlerAssetBundle(uri, crc), null);
        }

        public static UnityWebRequest GetAssetBundle(string uri, uint version, uint crc)
        {
            // The version is ignored, so nothing is cached and every call downloads the bundle
            // again, unlike Unity, which keeps versioned bundles in its cache and loads them from
            // there on later calls.
            return GetAssetBundle(uri, crc);
        }
    }
}
