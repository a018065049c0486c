/*
 * A small HTTP server for the web client tests. It binds an HttpListener to a free loopback port
 * and serves requests one at a time on a background thread. Each form body, urlencoded or
 * multipart, becomes an RmiCall in Calls, and the server answers with the string the reply
 * function returns. Ok and Error build the JSON envelopes with retCode "0" and "1". Dispose closes
 * the listener, which makes the waiting GetContext throw and ends the serving loop.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json.Linq;

namespace Tests.WebClient
{
    /// <summary>
    /// One RMI request as the server saw it.
    /// </summary>
    public class RmiCall
    {
        public string ContentType;
        public string ClassName;
        public string MethodName;
        public JArray Params;
    }

    /// <summary>
    /// A report server on a free loopback port for the tests: it parses each POST to
    /// /vision/RMIServlet (urlencoded or multipart), records it and answers with the body Reply
    /// gives. A login answer carries the JSESSIONID cookie "s1".
    /// </summary>
    public sealed class RmiTestServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Func<RmiCall, string> reply;
        /// <summary>
        /// Only the serving thread adds entries, under a lock on the list; tests read it after
        /// their call has returned.
        /// </summary>
        public readonly List<RmiCall> Calls = new List<RmiCall>();
        public readonly string Url;

        public RmiTestServer(Func<RmiCall, string> reply)
        {
            this.reply = reply;
            // The same free-port probe as the server fixture: the OS picks a port, and the probe
            // is stopped so HttpListener can take it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port;
            // HttpListener prefixes must end in '/'. This one matches every path on the port, not
            // only the RMI servlet path.
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            // A background thread does not keep the test process alive after the tests finish.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public static string Ok(object result)
        {
            // A null result is written as an explicit JSON null, so the "result" key is always
            // present.
            return new JObject { { "retCode", "0" }, { "result", result == null ? JValue.CreateNull() : JToken.FromObject(result) } }.ToString();
        }

        public static string Error(string result, string detail)
        {
            return new JObject { { "retCode", "1" }, { "result", result }, { "detail", detail }, { "stackTrace", "at Server" } }.ToString();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                // Once Dispose closes the listener, GetContext throws, and returning ends the
                // thread.
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }
                string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                // The boundary is everything after "boundary=" (9 characters):
                // "multipart/form-data; boundary=abc" gives "abc".
                NameValueCollection form = ctx.Request.ContentType.StartsWith("multipart/form-data")
                    ? ParseMultipart(body, ctx.Request.ContentType.Substring(ctx.Request.ContentType.IndexOf("boundary=") + 9))
                    : HttpUtility.ParseQueryString(body);
                RmiCall call = new RmiCall
                {
                    ContentType = ctx.Request.ContentType,
                    ClassName = form["className"],
                    MethodName = form["methodName"],
                    Params = JArray.Parse(form["params"])
                };
                lock (Calls) Calls.Add(call);
                if (call.MethodName == "login")
                    ctx.Response.Headers.Add("Set-Cookie", "JSESSIONID=s1; Path=/");
                byte[] answer = Encoding.UTF8.GetBytes(reply(call));
                // The length is set before the body is written, so the reply goes out with a
                // Content-Length instead of chunked.
                ctx.Response.ContentLength64 = answer.Length;
                ctx.Response.OutputStream.Write(answer, 0, answer.Length);
                ctx.Response.Close();
            }
        }

        /// <summary>
        /// Splits the body on "--" + boundary and skips pieces without both a name=" and a blank
        /// line, such as the preamble and the closing "--". The name runs up to the next quote. The
        /// value starts after the blank line and drops the last 2 characters, the CRLF before the
        /// next boundary. For a part "...name=\"m\"\r\n\r\nbig\r\n", Substring(valueAt + 4, length
        /// - valueAt - 6) gives "big".
        /// </summary>
        private static NameValueCollection ParseMultipart(string body, string boundary)
        {
            NameValueCollection form = new NameValueCollection();
            foreach (string part in body.Split(new[] { "--" + boundary }, StringSplitOptions.None))
            {
                int nameAt = part.IndexOf("name=\"");
                int valueAt = part.IndexOf("\r\n\r\n");
                if (nameAt < 0 || valueAt < 0)
                    continue;
                string name = part.Substring(nameAt + 6, part.IndexOf('"', nameAt + 6) - nameAt - 6);
                form[name] = part.Substring(valueAt + 4, part.Length - valueAt - 6);
            }
            return form;
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
