// Stand-in for the BestHTTP plugin's HTTPRequest, HTTPMethods, HTTPRequestStates and
// OnRequestFinishedDelegate: Send() really sends over HttpClient on a background task and
// delivers the callback on the player loop's thread (UnityEngine.EngineLoop.Poster: none after a Reset). A server
// answer of any status gives State=Finished with a Response; a failed connection gives Response
// null and State=Error with Exception set, or ConnectionTimedOut, TimedOut or Aborted with Exception
// null, as the plugin does.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
    public enum HTTPMethods
    {
        Get,
        Head,
        Post,
        Put,
        Delete,
        Patch,
        Merge,
        Options
    }

    public enum HTTPRequestStates
    {
        Initial,
        Queued,
        Processing,
        Finished,
        Error,
        Aborted,
        ConnectionTimedOut,
        TimedOut
    }

    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public class HTTPRequest
    {
        static readonly CookieContainer cookies = new CookieContainer();
        static readonly Dictionary<TimeSpan, HttpClient> clients = new Dictionary<TimeSpan, HttpClient>();

        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        readonly List<Tuple<string, byte[], string, string>> binaries = new List<Tuple<string, byte[], string, string>>();
        readonly Dictionary<string, List<string>> headers = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
        CancellationTokenSource abort;

        public Uri Uri { get; set; }
        public HTTPMethods MethodType { get; set; }
        public OnRequestFinishedDelegate Callback { get; set; }
        public byte[] RawData { get; set; }
        public TimeSpan ConnectTimeout { get; set; } = TimeSpan.FromSeconds(20);
        public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(60);
        public HTTPRequestStates State { get; internal set; }
        public HTTPResponse Response { get; internal set; }
        public Exception Exception { get; internal set; }
        public object Tag { get; set; }

        public HTTPRequest(Uri uri) : this(uri, HTTPMethods.Get, null)
        {
        }

        public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback) : this(uri, HTTPMethods.Get, callback)
        {
        }

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            MethodType = methodType;
            Callback = callback;
        }

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        }

        public void AddBinaryData(string fieldName, byte[] content, string fileName = null, string mimeType = null)
        {
            binaries.Add(Tuple.Create(fieldName, content ?? new byte[0], fileName ?? fieldName, mimeType ?? "application/octet-stream"));
        }

        public void AddHeader(string name, string value)
        {
            if (!headers.TryGetValue(name, out List<string> values))
            {
                headers[name] = values = new List<string>();
            }
            values.Add(value ?? "");
        }

        public void SetHeader(string name, string value)
        {
            headers[name] = new List<string> { value ?? "" };
        }

        public HTTPRequest Send()
        {
            State = HTTPRequestStates.Queued;
            Response = null;
            Exception = null;
            abort = new CancellationTokenSource();
            HttpRequestMessage message = BuildMessage();
            HttpClient client = ClientFor(ConnectTimeout);
            CancellationTokenSource cts = abort;
            Action<Action> post = EngineLoop.Poster();
            Task.Run(() => Run(client, message, cts, post));
            return this;
        }

        public void Abort()
        {
            if (abort != null)
            {
                abort.Cancel();
            }
        }

        static HttpClient ClientFor(TimeSpan connectTimeout)
        {
            lock (clients)
            {
                if (!clients.TryGetValue(connectTimeout, out HttpClient client))
                {
                    SocketsHttpHandler handler = new SocketsHttpHandler
                    {
                        ConnectTimeout = connectTimeout > TimeSpan.Zero ? connectTimeout : System.Threading.Timeout.InfiniteTimeSpan,
                        CookieContainer = cookies,
                        UseProxy = false,
                        RequestHeaderEncodingSelector = (name, req) => Encoding.UTF8
                    };
                    client = new HttpClient(handler) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
                    clients[connectTimeout] = client;
                }
                return client;
            }
        }

        HttpRequestMessage BuildMessage()
        {
            HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(MethodType.ToString().ToUpperInvariant()), Uri);
            if (MethodType != HTTPMethods.Get && MethodType != HTTPMethods.Head)
            {
                if (RawData != null)
                {
                    message.Content = new ByteArrayContent(RawData);
                }
                else if (binaries.Count > 0)
                {
                    MultipartFormDataContent multipart = new MultipartFormDataContent();
                    foreach (KeyValuePair<string, string> field in fields)
                    {
                        multipart.Add(new StringContent(field.Value, Encoding.UTF8), field.Key);
                    }
                    foreach (Tuple<string, byte[], string, string> bin in binaries)
                    {
                        ByteArrayContent part = new ByteArrayContent(bin.Item2);
                        part.Headers.ContentType = MediaTypeHeaderValue.Parse(bin.Item4);
                        multipart.Add(part, bin.Item1, bin.Item3);
                    }
                    message.Content = multipart;
                }
                else if (fields.Count > 0)
                {
                    message.Content = new FormUrlEncodedContent(fields);
                }
            }
            foreach (KeyValuePair<string, List<string>> header in headers)
            {
                string name = header.Key;
                if (name.Equals("content-length", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                if (name.StartsWith("content-", StringComparison.OrdinalIgnoreCase))
                {
                    if (message.Content != null)
                    {
                        message.Content.Headers.Remove(name);
                        message.Content.Headers.TryAddWithoutValidation(name, header.Value);
                    }
                }
                else
                {
                    message.Headers.TryAddWithoutValidation(name, header.Value);
                }
            }
            return message;
        }

        async Task Run(HttpClient client, HttpRequestMessage message, CancellationTokenSource cts, Action<Action> post)
        {
            State = HTTPRequestStates.Processing;
            HTTPResponse response = null;
            HTTPRequestStates state;
            Exception error = null;
            using (CancellationTokenSource timeout = new CancellationTokenSource())
            using (CancellationTokenSource linked = CancellationTokenSource.CreateLinkedTokenSource(cts.Token, timeout.Token))
            {
                if (Timeout > TimeSpan.Zero)
                {
                    timeout.CancelAfter(Timeout);
                }
                try
                {
                    using (HttpResponseMessage answer = await client.SendAsync(message, linked.Token).ConfigureAwait(false))
                    {
                        byte[] data = await answer.Content.ReadAsByteArrayAsync(linked.Token).ConfigureAwait(false);
                        response = new HTTPResponse(answer, data);
                    }
                    state = HTTPRequestStates.Finished;
                }
                catch (Exception e)
                {
                    if (cts.IsCancellationRequested)
                    {
                        state = HTTPRequestStates.Aborted;
                    }
                    else if (timeout.IsCancellationRequested)
                    {
                        state = HTTPRequestStates.TimedOut;
                    }
                    else if (e is OperationCanceledException || e.InnerException is TimeoutException)
                    {
                        state = HTTPRequestStates.ConnectionTimedOut;
                    }
                    else
                    {
                        state = HTTPRequestStates.Error;
                        error = e;
                    }
                }
                finally
                {
                    message.Dispose();
                }
            }
            post(() =>
            {
                Response = response;
                Exception = error;
                State = state;
                if (Callback != null)
                {
                    Callback(this, response);
                }
            });
        }
    }
}
