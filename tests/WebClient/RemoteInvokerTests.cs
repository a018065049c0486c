/*
 * Runs RemoteInvoker and WebConnect against RmiTestServer, whose reply function decides each
 * answer and whose Calls list records every request. The tests check that login sends the
 * credentials and picks up the session cookie, that arguments go as one positional JSON array and
 * large bodies as multipart, and that the retCode envelope is unwrapped. They also check that a
 * server error is retried once before a RemoteInvokerException carrying the server's text, and
 * that a reply that is not JSON fails.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Talsarix.WebClient;
using Talsarix.WebClient.Http;
using Xunit;

namespace Tests.WebClient
{
    public class RemoteInvokerTests
    {
        public static WebConnect Connect(RmiTestServer server)
        {
            WebConnect conn = new WebConnect();
            // The password holds a space so the tests can see it survive form encoding; it arrives
            // as "p w".
            conn.updateServerInfo(new ServerInfo { serverURL = server.Url, userName = "u1", password = "p w" });
            return conn;
        }

        [Fact]
        public void Login_SendsUserAndPasswordAndKeepsTheSession()
        {
            using (var server = new RmiTestServer(call => RmiTestServer.Ok(call.MethodName == "login")))
            {
                WebConnect conn = Connect(server);

                Assert.True(conn.login());

                RmiCall login = server.Calls.Single();
                Assert.Equal("application/x-www-form-urlencoded", login.ContentType);
                Assert.Equal("UserManagerService", login.ClassName);
                Assert.Equal(new[] { "u1", "p w" }, login.Params.ToObject<string[]>());
                // "s1" is the JSESSIONID cookie RmiTestServer sets on every login reply.
                Assert.Equal("s1", conn.SessionId);
            }
        }

        [Fact]
        public void Arguments_GoAsOnePositionalJsonArray_LargeBodiesAsMultipart()
        {
            using (var server = new RmiTestServer(call => RmiTestServer.Ok(null)))
            {
                WebConnect conn = Connect(server);
                // One character over 500,000, so this call goes as multipart while the small call
                // before it goes urlencoded.
                string big = new string('x', 500001);

                // An array argument goes as a JArray; a plain string[] would be spliced into the list.
                RemoteInvoker.InvokeMethod(conn, "CatalogService", "m", null, true, 3, new JArray("a", "b"), "x&y=z");
                RemoteInvoker.InvokeMethod(conn, "CatalogService", "big", big);

                // Null, bool, int, array and string stay in one ordered array, and the '&' and '='
                // in the string come through form encoding unchanged.
                Assert.Equal("[null,true,3,[\"a\",\"b\"],\"x&y=z\"]", server.Calls[0].Params.ToString(Newtonsoft.Json.Formatting.None));
                Assert.StartsWith("multipart/form-data; boundary=", server.Calls[1].ContentType);
                Assert.Equal("big", server.Calls[1].MethodName);
                Assert.Equal(big, (string)server.Calls[1].Params[0]);
            }
        }

        [Fact]
        public void Envelope_RetCodeZeroGivesResult_MissingResultGivesDefault()
        {
            // Success is accepted with retCode as the number 0 or the string "0". When "result" is
            // missing, the call returns default: 0 for int, null for an array.
            using (var server = new RmiTestServer(call => call.MethodName == "count"
                ? "{\"retCode\":0,\"result\":5}"
                : "{\"retCode\":\"0\"}"))
            {
                WebConnect conn = Connect(server);

                Assert.Equal(5, RemoteInvoker.InvokeMethod<int>(conn, "S", "count"));
                Assert.Equal(0, RemoteInvoker.InvokeMethod<int>(conn, "S", "none"));
                Assert.Null(RemoteInvoker.InvokeMethod<string[]>(conn, "S", "none"));
            }
        }

        [Fact]
        public void ServerError_IsTriedOnceMoreThenRaisedWithTheServerText()
        {
            // isLogged answers true, so only the catalog call fails; it is sent exactly twice
            // before the exception surfaces.
            using (var server = new RmiTestServer(call => call.MethodName == "isLogged"
                ? RmiTestServer.Ok(true)
                : RmiTestServer.Error("bad id", "no element x")))
            {
                WebConnect conn = Connect(server);

                var ex = Assert.Throws<RemoteInvokerException>(() => new CatalogService(conn).getCatalogElementById("x"));

                Assert.Equal("bad id", ex.Result);
                Assert.Equal("no element x", ex.ServerDetail);
                Assert.Equal("at Server", ex.ServerStackTrace);
                Assert.Equal(2, server.Calls.Count(c => c.MethodName == "getCatalogElementById"));
            }
        }

        [Fact]
        public void ReplyThatIsNotJson_Fails()
        {
            using (var server = new RmiTestServer(call => "<html>login</html>"))
            {
                // A reply such as an HTML page cannot be read as the JSON envelope, so the call
                // throws.
                Assert.ThrowsAny<Exception>(() => RemoteInvoker.InvokeMethod<int>(Connect(server), "S", "count"));
            }
        }
    }
}
