// Stands in for the Talsarix report server. Started as
//   mono TalsarixServer.exe <port> <data folder> [<work folder>]
// it listens on http://127.0.0.1:<port>/ only and serves what the web client and the add-in call:
// POST /vision/RMIServlet (className, methodName, positional JSON params; urlencoded or multipart)
// answered with {"retCode":"0","result":...} or an error envelope, the JSESSIONID session set at
// login, the catalog icons, the chart export servlets, the write-back import, the system log
// export and the add-in's update file. The remote methods are in the Handlers.*.cs files.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TalsarixServer
{
    /// <summary>A client's login: its user, and the queries and parameter panels it has open.</summary>
    class Session
    {
        public string Id;
        public User User;
        public readonly Dictionary<string, Query> Queries = new Dictionary<string, Query>();
        public readonly Dictionary<string, Panel> Panels = new Dictionary<string, Panel>();
    }

    /// <summary>An error the client gets as the error envelope: result is the message.</summary>
    class RmiException : Exception
    {
        public RmiException(string message) : base(message) { }
    }

    /// <summary>One remote call: its arguments and the caller's session.</summary>
    class Call
    {
        public Server Server;
        public Session Session;
        public JArray Args;
        public HttpListenerResponse Response;
        public Store Store { get { return Server.Store; } }
        public User User { get { return Session.User; } }

        public JToken Arg(int i) { return i < Args.Count && Args[i].Type != JTokenType.Null ? Args[i] : null; }
        public string Str(int i) { JToken t = Arg(i); return t == null ? null : t.Type == JTokenType.String ? (string)t : t.ToString(Formatting.None); }
        public int Int(int i, int def = 0) { JToken t = Arg(i); return t == null ? def : (int)t; }
        public JObject Obj(int i) { JToken t = Arg(i); return t == null ? null : t.Type == JTokenType.String ? JObject.Parse((string)t) : (JObject)t; }
        public JArray Arr(int i) { JToken t = Arg(i); return t == null ? new JArray() : t.Type == JTokenType.String ? JArray.Parse((string)t) : (JArray)t; }
    }

    partial class Server
    {
        public readonly Store Store;
        readonly Dictionary<string, Session> sessions = new Dictionary<string, Session>();
        readonly Dictionary<string, Func<Call, object>> methods = new Dictionary<string, Func<Call, object>>();
        readonly HashSet<string> open = new HashSet<string>();
        public readonly List<string> Log = new List<string>();

        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: mono TalsarixServer.exe <port> <data folder> [<work folder>]");
                return 2;
            }
            string work = args.Length > 2 ? args[2] : Path.Combine(Path.GetTempPath(), "TalsarixServer-" + Guid.NewGuid().ToString("N"));
            var server = new Server(new Store(args[1], work));
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + int.Parse(args[0]) + "/");
            listener.Start();
            Console.WriteLine("TalsarixServer listening on http://127.0.0.1:{0}/ (data {1}, work {2})", args[0], args[1], work);
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => server.Handle(ctx));
            }
        }

        public Server(Store store)
        {
            Store = store;
            AddUserServices();
            AddCatalogService();
            AddQueryServices();
            AddSpreadSheetServices();
        }

        /// <summary>Registers a remote method; open ones are answered without a session.</summary>
        void Add(string service, string method, Func<Call, object> handler, bool withoutSession = false)
        {
            methods[service + "." + method] = handler;
            if (withoutSession) open.Add(service + "." + method);
        }

        void Handle(HttpListenerContext ctx)
        {
            HttpListenerRequest req = ctx.Request;
            HttpListenerResponse resp = ctx.Response;
            try
            {
                byte[] body;
                using (var ms = new MemoryStream()) { req.InputStream.CopyTo(ms); body = ms.ToArray(); }
                string path = req.Url.AbsolutePath;
                Session session = SessionOf(req);
                if (path == "/vision/RMIServlet" && req.HttpMethod == "POST")
                    Rmi(req, resp, body, session);
                else if (path.StartsWith("/vision/img/catalogtree/"))
                    Send(resp, Images.Icon(Path.GetFileName(path)), Images.Mime(path));
                else if (path == "/vision/ExportServlet" || path == "/vision/OlapExportServlet")
                    ChartImage(resp, Form(req, body), session);
                else if (path == "/vision/ssreportImportServlet")
                    Send(resp, Encoding.UTF8.GetBytes(Import(Parts(req, body), session)), "text/plain; charset=UTF-8");
                else if (path == "/vision/MigrateServlet" && req.QueryString["type"] == "exportlog")
                    ExportLog(resp, session);
                else if (path == "/vision/addin/update.xml")
                    Send(resp, Encoding.UTF8.GetBytes(UpdateFile(req)), "text/xml; charset=UTF-8");
                else
                    resp.StatusCode = 404;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                try { resp.StatusCode = 500; } catch (Exception) { }
            }
            finally
            {
                try { resp.Close(); } catch (Exception) { }
            }
        }

        static void Send(HttpListenerResponse resp, byte[] data, string contentType)
        {
            resp.ContentType = contentType;
            resp.ContentLength64 = data.Length;
            resp.OutputStream.Write(data, 0, data.Length);
        }

        Session SessionOf(HttpListenerRequest req)
        {
            Cookie c = req.Cookies["JSESSIONID"];
            Session s = null;
            lock (sessions) if (c != null) sessions.TryGetValue(c.Value, out s);
            return s;
        }

        public Session NewSession(User user, HttpListenerResponse resp)
        {
            var s = new Session { Id = Guid.NewGuid().ToString("N").ToUpperInvariant(), User = user };
            lock (sessions) sessions[s.Id] = s;
            resp.AppendHeader("Set-Cookie", "JSESSIONID=" + s.Id + "; Path=/");
            return s;
        }

        public void EndSession(Session s)
        {
            lock (sessions) sessions.Remove(s.Id);
        }

        void Rmi(HttpListenerRequest req, HttpListenerResponse resp, byte[] body, Session session)
        {
            NameValueCollection form = Form(req, body);
            string key = form["className"] + "." + form["methodName"];
            JObject envelope;
            try
            {
                Func<Call, object> handler;
                if (!methods.TryGetValue(key, out handler))
                    throw new RmiException("Unknown remote method " + key);
                if (session == null && !open.Contains(key))
                    envelope = new JObject { ["retCode"] = "2", ["result"] = "Not logged in or the session has expired", ["detail"] = "NO_SESSION" };
                else
                {
                    var call = new Call { Server = this, Session = session, Args = string.IsNullOrEmpty(form["params"]) ? new JArray() : JArray.Parse(form["params"]) };
                    call.Response = resp;
                    object result;
                    lock (Store.Sync) result = handler(call);
                    envelope = new JObject { ["retCode"] = "0", ["result"] = result == null ? JValue.CreateNull() : JToken.FromObject(result) };
                }
            }
            catch (Exception e)
            {
                envelope = new JObject { ["retCode"] = "1", ["result"] = e.Message, ["detail"] = e.GetType().Name, ["stackTrace"] = e.StackTrace };
            }
            lock (Log) Log.Add(string.Format("{0:s} {1} {2} {3}", DateTime.Now, session == null ? "-" : session.User.name, key, envelope["retCode"]));
            Send(resp, Encoding.UTF8.GetBytes(envelope.ToString(Formatting.None)), "application/json; charset=UTF-8");
        }

        // ---- request bodies ----

        class Part { public string Name, FileName; public byte[] Data; }

        static NameValueCollection Form(HttpListenerRequest req, byte[] body)
        {
            if ((req.ContentType ?? "").StartsWith("multipart/form-data"))
            {
                var form = new NameValueCollection();
                foreach (Part p in Parts(req, body).Where(p => p.FileName == null)) form[p.Name] = Encoding.UTF8.GetString(p.Data);
                return form;
            }
            return HttpUtility.ParseQueryString(Encoding.UTF8.GetString(body), Encoding.UTF8);
        }

        /// <summary>The parts of a multipart/form-data body, each up to the line break before the next boundary.</summary>
        static List<Part> Parts(HttpListenerRequest req, byte[] body)
        {
            var parts = new List<Part>();
            string ct = req.ContentType ?? "";
            int b = ct.IndexOf("boundary=");
            if (b < 0) return parts;
            byte[] boundary = Encoding.ASCII.GetBytes("--" + ct.Substring(b + 9).Trim('"'));
            int pos = IndexOf(body, boundary, 0);
            while (pos >= 0)
            {
                int start = pos + boundary.Length;
                if (start + 1 < body.Length && body[start] == '-' && body[start + 1] == '-') break;
                int next = IndexOf(body, boundary, start);
                if (next < 0) break;
                int headEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), start);
                string head = Encoding.UTF8.GetString(body, start, headEnd - start);
                int end = next >= 2 && body[next - 2] == '\r' && body[next - 1] == '\n' ? next - 2 : next;
                var part = new Part { Data = body.Skip(headEnd + 4).Take(Math.Max(0, end - headEnd - 4)).ToArray() };
                part.Name = HeaderValue(head, "name");
                part.FileName = HeaderValue(head, "filename");
                parts.Add(part);
                pos = next;
            }
            return parts;
        }

        static string HeaderValue(string head, string name)
        {
            var m = System.Text.RegularExpressions.Regex.Match(head, "[; ]" + name + "=\"([^\"]*)\"");
            return m.Success ? m.Groups[1].Value : null;
        }

        static int IndexOf(byte[] data, byte[] pattern, int from)
        {
            for (int i = from; i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j]) j++;
                if (j == pattern.Length) return i;
            }
            return -1;
        }
    }
}
