// Stand-in for the app's web server: an HttpListener on 127.0.0.1 with a route table of handlers.
// The new API (NewUrlUtils) answers {"code","message","content"}; the old one (UrlUtils) answers
// {"status","msg","data"}. Handlers run one at a time under a lock; state is kept in memory.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Web;

namespace Server
{
    public class Request
    {
        public string Method, Path, Tail = "";
        public NameValueCollection Query, Headers, Form = new NameValueCollection();
        public JsonNode Body;

        // A value from the JSON body, the form fields or the query string, in that order.
        public string Arg(string name)
        {
            var n = Body is JsonObject o && o.TryGetPropertyValue(name, out var v) ? v : null;
            if (n != null) return n is JsonValue jv && jv.TryGetValue(out string s) ? s : n.ToJsonString();
            return Form[name] ?? Query[name];
        }
    }

    public class Reply
    {
        public int Status = 200;
        public string ContentType = "application/json; charset=utf-8";
        public byte[] Data;
    }

    public partial class AppServer : IDisposable
    {
        static readonly JsonSerializerOptions Json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        readonly Dictionary<string, Func<Request, Reply>> routes = new Dictionary<string, Func<Request, Reply>>();
        readonly object gate = new object();
        HttpListener listener;

        public string BaseUrl { get; private set; }
        public Action<string> Log = s => Console.WriteLine("[server] " + s);
        public readonly List<string> Requests = new List<string>();  // lock it to read while the app runs

        public AppServer()
        {
            AddAccountRoutes();
            AddLicenceRoutes();
            AddStoreRoutes();
            AddRecognitionRoutes();
            AddOrderRoutes();
        }

        // Routes are keyed "path" or "METHOD path"; a key ending in '/' also takes the rest of the
        // path (an id) as Request.Tail.
        public void Route(string key, Func<Request, Reply> handler) { routes[key] = handler; }

        public string Start()
        {
            for (int tries = 0; ; tries++)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                var l = new HttpListener();
                l.Prefixes.Add("http://127.0.0.1:" + port + "/");
                try { l.Start(); }
                catch (HttpListenerException) when (tries < 5) { continue; }
                listener = l;
                BaseUrl = "http://127.0.0.1:" + port + "/";
                break;
            }
            Task.Run(Loop);
            Log("listening on " + BaseUrl);
            return BaseUrl;
        }

        public void Dispose()
        {
            try { listener?.Close(); } catch (ObjectDisposedException) { }
            listener = null;
        }

        async Task Loop()
        {
            var l = listener;
            while (l != null && l.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await l.GetContextAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Serve(ctx));
            }
        }

        void Serve(HttpListenerContext ctx)
        {
            Reply reply;
            try
            {
                var req = Read(ctx.Request);
                lock (gate)
                {
                    lock (Requests) Requests.Add(req.Method + " " + req.Path);
                    var h = Find(req);
                    reply = h != null ? h(req) : new Reply { Status = 404, Data = Encoding.UTF8.GetBytes("{\"code\":404,\"message\":\"no such path: " + req.Path + "\"}") };
                    if (h == null) Log("404 " + req.Method + " " + req.Path);
                }
            }
            catch (Exception e)
            {
                Log("error: " + e);
                reply = new Reply { Status = 500, Data = Encoding.UTF8.GetBytes("{\"code\":500,\"message\":\"server error\"}") };
            }
            try
            {
                var r = ctx.Response;
                r.StatusCode = reply.Status;
                r.ContentType = reply.ContentType;
                r.ContentLength64 = reply.Data.Length;
                r.OutputStream.Write(reply.Data, 0, reply.Data.Length);
                r.Close();
            }
            catch (Exception) { }
        }

        static Request Read(HttpListenerRequest r)
        {
            var req = new Request { Method = r.HttpMethod, Path = r.Url.AbsolutePath.TrimStart('/'), Query = HttpUtility.ParseQueryString(r.Url.Query), Headers = r.Headers };
            string text;
            using (var sr = new StreamReader(r.InputStream, Encoding.UTF8)) text = sr.ReadToEnd();
            var type = r.ContentType ?? "";
            if (text.Length == 0) return req;
            if (type.StartsWith("application/x-www-form-urlencoded")) req.Form = HttpUtility.ParseQueryString(text);
            else if (type.StartsWith("multipart/form-data")) req.Form = ParseMultipart(text, type);
            else
            {
                try { req.Body = JsonNode.Parse(text); } catch (JsonException) { }
            }
            return req;
        }

        // Text fields of a multipart body (file parts are kept as their text, unused).
        static NameValueCollection ParseMultipart(string text, string type)
        {
            var form = new NameValueCollection();
            int b = type.IndexOf("boundary=");
            if (b < 0) return form;
            var boundary = "--" + type.Substring(b + 9).Trim('"');
            foreach (var part in text.Split(boundary))
            {
                int split = part.IndexOf("\r\n\r\n");
                int nameAt = part.IndexOf("name=\"");
                if (split < 0 || nameAt < 0 || nameAt > split) continue;
                var name = part.Substring(nameAt + 6, part.IndexOf('"', nameAt + 6) - nameAt - 6);
                var value = part.Substring(split + 4);
                form[name] = value.EndsWith("\r\n") ? value.Substring(0, value.Length - 2) : value;
            }
            return form;
        }

        Func<Request, Reply> Find(Request req)
        {
            if (routes.TryGetValue(req.Method + " " + req.Path, out var h) || routes.TryGetValue(req.Path, out h)) return h;
            for (int i = req.Path.LastIndexOf('/'); i > 0; i = req.Path.LastIndexOf('/', i - 1))
            {
                var prefix = req.Path.Substring(0, i + 1);
                if (routes.TryGetValue(req.Method + " " + prefix, out h) || routes.TryGetValue(prefix, out h))
                {
                    req.Tail = req.Path.Substring(i + 1);
                    return h;
                }
            }
            return null;
        }

        // Envelopes of the new API and of the old one.
        public static Reply Ok(object content = null, string message = "OK") { return JsonReply(new { code = 200, message, content }); }
        public static Reply Fail(int code, string message) { return JsonReply(new { code, message, content = (object)null }); }
        public static Reply OldReply(bool ok, string msg, object data = null) { return JsonReply(new { status = ok ? "true" : "false", msg, data }); }

        public static Reply JsonReply(object o)
        {
            return new Reply { Data = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(o, Json)) };
        }
    }
}
