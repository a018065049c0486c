/*
 * Integration tests of the Talsarix web client against a separate server process and its data
 * folder. ServerFixture picks a free loopback port and can copy the server's data folder into a
 * temporary work folder with a different addinVersion in system.json. It then starts
 * TalsarixServer.exe under mono with the port, the data folder and the work folder as arguments,
 * and polls until the server answers. xUnit creates one fixture per test class and disposes it at
 * the end, which kills the process and removes the work folder. Tests log in as "admin" or
 * "viewer", with the password equal to the user name, and their expected values come from the data
 * folder's contents.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Talsarix.WebClient;
using Talsarix.WebClient.Data;
using Talsarix.WebClient.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.Server
{
    /// <summary>Starts the report server stand-in (build/TalsarixServer) once on a free loopback port and stops it at the end.</summary>
    public class ServerFixture : IDisposable
    {
        private readonly Process process;
        /// <summary>
        /// A scratch folder passed to the server as its last argument; it also holds the copied
        /// data folder when a version is given.
        /// </summary>
        private readonly string work = Path.Combine(Path.GetTempPath(), "TalsarixServerTests-" + Guid.NewGuid().ToString("N"));
        public readonly string Url;

        /// <summary>
        /// xUnit uses this public constructor, which runs the server on its own data folder
        /// unchanged.
        /// </summary>
        public ServerFixture() : this(null)
        {
        }

        /// <summary>addinVersion: the add-in version its update file offers (a copy of the data folder with that value).</summary>
        internal ServerFixture(string addinVersion)
        {
            // Binding to port 0 lets the operating system choose a free port. The listener is
            // stopped right away so the server process can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port;
            // The server folder sits beside the folder holding the test assembly: for
            // /x/build/Tests/Tests.dll this resolves to /x/build/TalsarixServer.
            string dir = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(ServerFixture).Assembly.Location), "..", "TalsarixServer"));
            string data = Path.Combine(dir, "data");
            if (addinVersion != null)
            {
                foreach (string f in Directory.GetFiles(data, "*", SearchOption.AllDirectories))
                {
                    // Substring(data.Length + 1) removes the data folder and its separator. For
                    // example, /s/data/a/b.json becomes a/b.json, which is copied to
                    // <work>/data/a/b.json.
                    string copy = Path.Combine(work, "data", f.Substring(data.Length + 1));
                    Directory.CreateDirectory(Path.GetDirectoryName(copy));
                    File.Copy(f, copy);
                }
                // The server is pointed at the copy, so editing system.json leaves the original
                // data folder untouched.
                data = Path.Combine(work, "data");
                JObject system = JObject.Parse(File.ReadAllText(Path.Combine(data, "system.json")));
                system["addinVersion"] = addinVersion;
                File.WriteAllText(Path.Combine(data, "system.json"), system.ToString());
            }
            // The arguments are the exe path, the port, the data folder and the work folder, with
            // the paths quoted in case they contain spaces. UseShellExecute false starts mono
            // directly instead of through the shell.
            process = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" {1} \"{2}\" \"{3}\"",
                Path.Combine(dir, "TalsarixServer.exe"), port, data, work)) { UseShellExecute = false });
            WebConnect probeConn = Connect("admin", "admin");
            // Polls up to 100 times with a 100 ms sleep between tries. If the server never
            // answers, the loop simply ends and the failure shows up in the tests.
            for (int i = 0; i < 100 && !probeConn.TestServerConnect(200); i++) Thread.Sleep(100);
        }

        public WebConnect Connect(string user, string password)
        {
            var conn = new WebConnect();
            // This only stores the address and credentials; no request reaches the server until
            // login or another call is made.
            conn.updateServerInfo(new ServerInfo { serverURL = Url, userName = user, password = password });
            return conn;
        }

        public WebConnect Login(string user = "admin")
        {
            // Uses the user name as the password, which is how the test accounts are set up, and
            // fails the test if login is refused.
            WebConnect conn = Connect(user, user);
            Assert.True(conn.login());
            return conn;
        }

        public void Dispose()
        {
            // Waits up to 5000 ms for the killed process to exit before deleting the work folder;
            // an IOException from the delete is ignored.
            process.Kill();
            process.WaitForExit(5000);
            try { Directory.Delete(work, true); } catch (IOException) { }
        }
    }

    public class ServerTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture server;

        public ServerTests(ServerFixture server)
        {
            this.server = server;
        }

        private static string[] Row(Table t, int row)
        {
            // Table cells are indexed from 1, so this returns the display text of every column in
            // one row, with row 1 holding the headers.
            return Enumerable.Range(1, t.ColCount).Select(c => t[row, c].GetDisplayValue()).ToArray();
        }

        [Fact]
        public void Login_GoodPasswordOpensASession_WrongPasswordIsRefused()
        {
            WebConnect wrong = server.Connect("admin", "nope");
            Assert.False(wrong.login());
            Assert.False(wrong.isLogged());
            // A refused login leaves SessionId as an empty string, not null.
            Assert.Equal(string.Empty, wrong.SessionId);

            WebConnect conn = server.Connect("admin", "admin");
            Assert.True(conn.login());
            Assert.True(conn.isLogged());
            Assert.NotEqual(string.Empty, conn.SessionId);
        }

        [Fact]
        public void Logout_EndsTheSession()
        {
            WebConnect conn = server.Login();
            // The old cookie container is put back after logout. If isLogged is still false with
            // the old cookies, the server itself ended the session; the client did not just drop
            // its cookie.
            CookieContainer old = conn.CookieContainer;

            Assert.True(conn.logout());

            Assert.False(conn.isLogged());
            conn.CookieContainer = old;
            Assert.False(conn.isLogged());
        }

        [Fact]
        public void CatalogBrowse_ShowsOnlyWhatTheUserMayRead()
        {
            WebConnect conn = server.Login();
            var admin = new CatalogService(conn);
            var viewer = new CatalogService(server.Login("viewer"));

            // Admin sees both SALES and MANAGEMENT in that order, while viewer sees only SALES. A
            // viewer lookup of MANAGEMENT by id returns null instead of throwing. The path runs
            // from the root down to and including the element itself.
            Assert.Contains(admin.getRootElements(), e => e.id == "DEFAULT_TREENODE" && e.hasChild);
            Assert.Equal(new[] { "SALES", "MANAGEMENT" }, admin.getChildElements("DEFAULT_TREENODE").Select(e => e.id));
            Assert.Equal(new[] { "SALES" }, viewer.getChildElements("DEFAULT_TREENODE").Select(e => e.id));
            Assert.Null(viewer.getCatalogElementById("MANAGEMENT"));
            Assert.Equal(new[] { "DEFAULT_TREENODE", "SALES", "RPT_SALES" }, admin.getCatalogElementPath("RPT_SALES").Select(e => e.id));
            Assert.Equal("BizViewOutField.BV_SALES.amount", admin.getChildElements("BV_SALES")[3].id);
            Assert.Equal(16, conn.GetCatalogTeeNodeImage("SIMPLE_REPORT").Width);
        }

        [Fact]
        public void ClientReport_GivesItsRowsByPageAndTheTotal()
        {
            var report = new ClientReportService(server.Login());
            ClientReportView view = report.openQuery("RPT_SALES");

            // Row 1 holds the headers, so a RowCount of 5 means four data rows on page 1. Page 3
            // holds 2 of the 10 rows, which matches pages of 4, 4 and 2.
            Table table = DataTableUtil.generateTableData(report.getRawReportData(1), view);

            Assert.Equal(new[] { "Region", "Product", "Amount" }, Row(table, 1));
            Assert.Equal(new[] { "North", "Tea", "120.5" }, Row(table, 2));
            Assert.Equal(5, table.RowCount);
            Assert.Equal(2, report.getRawReportData(3).Length);
            Assert.Equal(10, report.getTotalRows());
            report.closeQuery();
        }

        [Fact]
        public void ParameterPanel_ValuesFilterTheReportAndEachOther()
        {
            // BuildService picks the query service from the catalog type. For a simple report,
            // Serivce is the ClientReportService the panel drives.
            ParameterPanelService panel = ParameterPanelService.BuildService(CatalogElementType.SIMPLE_REPORT, server.Login());
            panel.openQuery("RPT_SALES");

            Assert.True(panel.setParamValue("PARAM.BV_SALES.P_REGION", "East", "East"));

            Parameter region = panel.getParameterList().Single(p => p.id == "PARAM.BV_SALES.P_REGION");
            Assert.Equal("East", region.value);
            // Setting the region to East narrows the report to 2 rows. The region's own standby
            // list still offers all three regions, and adding the month Feb narrows the report to
            // 1 row. Each standby value is an array whose first element is compared here.
            Assert.Equal(2, ((ClientReportService)panel.Serivce).getTotalRows());
            Assert.Equal(new[] { "North", "South", "East" }, panel.getParamStandbyValue("PARAM.BV_SALES.P_REGION").Select(v => v[0]));
            Assert.Equal(new[] { "Jan", "Feb" }, panel.getParamStandbyValue("PARAM.BV_SALES.P_MONTH").Select(v => v[0]));
            Assert.True(panel.setParamValue("PARAM.BV_SALES.P_MONTH", "Feb", "Feb"));
            Assert.Equal(1, ((ClientReportService)panel.Serivce).getTotalRows());
            panel.closeQuery();
        }

        [Fact]
        public void OlapQuery_BecomesATableOfLevelsAndMeasureSums()
        {
            var olap = new OlapQueryService(server.Login());
            olap.openOlapReport("OLAP_SALES");

            // The OLAP result becomes a table with Region and one column per month in row 1, then
            // one row per region with its summed measure; East is the third region row, at table
            // row 4.
            Table table = DataTableUtil.GetTable(olap.ExecuteQuery());

            Assert.Equal(new[] { "Region", "Jan", "Feb" }, Row(table, 1));
            Assert.Equal(new[] { "North", "200.5", "200.5" }, Row(table, 2));
            Assert.Equal(new[] { "East", "60", "75" }, Row(table, 4));
            olap.closeQuery();
        }

        [Fact]
        public void CombinedQuery_OpensAReportOverItsBusinessView()
        {
            WebConnect conn = server.Login();
            ParameterPanelService panel = ParameterPanelService.BuildService(CatalogElementType.COMBINED_QUERY, conn);
            panel.openQuery("CQ_SALES");
            var query = (CombinedQueryService)panel.Serivce;
            // A second ClientReportService is attached to the combined query's clientId, so it
            // reads the same server-side query. After closeCombinedQuery, calls through it throw
            // RemoteInvokerException.
            var report = new ClientReportService(conn, query.ReportView.clientId);

            Assert.Equal("BV_SALES", query.BizViewId);
            Assert.Equal(new[] { "Month", "Region", "Quantity" }, query.ReportView.reportBean.fields.Select(f => f.alias));
            Assert.Equal(10, report.getTotalRows());
            // The first row of page 1, third field (Quantity), read as an int.
            Assert.Equal(12, report.getRawReportData(1)[0][2].intValue);
            Assert.Contains(panel.getParameterList(), p => p.id == "PARAM.BV_SALES.P_MONTH");

            query.closeCombinedQuery();
            Assert.Throws<RemoteInvokerException>(() => report.getTotalRows());
        }

        [Fact]
        public void BusinessView_ListsItsFieldsAndParameters()
        {
            var view = new BusinessViewService(server.Login());
            view.openBusinessView("BV_SALES");

            IField[] fields = view.getOutputFieldList();
            Assert.Equal(new[] { "region", "product", "month", "amount", "qty" }, fields.Select(f => f.name));
            // The fourth output field, amount, has the DOUBLE type, and its alias can be found by
            // its full field id.
            Assert.Equal(Talsarix.WebClient.ValueType.DOUBLE, fields[3].dataType);
            Assert.Equal("Amount", view.getOutputFieldByID("BizViewOutField.BV_SALES.amount").alias);
            Assert.Equal(new[] { "PARAM.BV_SALES.P_REGION", "PARAM.BV_SALES.P_MONTH" }, view.getOutputParameters().Select(p => p.id));
            view.closeBusinessView();
        }

        [Fact]
        public void LostSession_LogsInAgainAndReplaysTheCall_OnAnyThread()
        {
            WebConnect conn = server.Connect("admin", "admin");
            // CheckLogin(false) logs conn in, and its session id is kept so the server-side
            // session can be ended from outside.
            Assert.True(conn.CheckLogin(false));
            string first = conn.SessionId;
            WebConnect other = server.Connect("admin", "admin");
            // A second connection carries the same JSESSIONID cookie, so its logout ends conn's
            // session on the server while conn still holds the old id.
            other.CookieContainer.Add(new Uri(server.Url), new Cookie("JSESSIONID", first));
            Assert.True(new UserManagerService(other).logout());

            // The call runs on a dedicated thread (LongRunning) rather than the test thread. It
            // must notice the lost session, log in again and replay the catalog request, which
            // leaves conn with a new, non-empty session id.
            ICatalogElement[] roots = Task.Factory.StartNew(() => new CatalogService(conn).getRootElements(), TaskCreationOptions.LongRunning).Result;

            Assert.Contains(roots, e => e.id == "SELF_ADMIN");
            Assert.NotEqual(string.Empty, conn.SessionId);
            Assert.NotEqual(first, conn.SessionId);
        }
    
        [Fact]
        public void SpreadsheetReport_IsSavedWhereTheUserMayAndOpenedAgain_LargeBooksGoAsMultipart()
        {
            WebConnect conn = server.Login("viewer");
            var service = new SpreadSheetReportModuleService(conn);
            // 400000 bytes encode to 533,336 base64 characters, which is more than the
            // 500,001-character argument that RemoteInvokerTests sees sent as multipart.
            string book = Convert.ToBase64String(Enumerable.Range(0, 400000).Select(i => (byte)i).ToArray());
            var report = new SpreadSheetReport { name = "mine", alias = "My sales", template = book, define = "<Report dataset=\"BV_SALES\"/>", ECharts = "{\"Sheet1\":{\"2\":{}}}" };

            // Viewer may not create reports under SALES, so the server refuses; under
            // CURRENT_USER_HOME the report is created, and its id becomes the only child of that
            // folder.
            Assert.Throws<RemoteInvokerException>(() => service.createSpreadsheetReport("SALES", report, null));
            string id = service.createSpreadsheetReport("CURRENT_USER_HOME", report, null);

            Assert.Equal(id, new CatalogService(conn).getChildElements("CURRENT_USER_HOME").Single().id);
            SpreadSheetReport opened = service.getSpreadSheetReport(id);
            Assert.Equal(book, opened.template);
            Assert.Equal("My sales", opened.alias);
            // The chart entry under "Sheet1" and key "2" comes back at [1][2] with the id "ECH_" +
            // report id + "_1_2".
            Assert.Equal("ECH_" + id + "_1_2", service.getEChartsIds(id)[1][2]);
            ReportContext context = service.openQuery(id, null);
            // The define names dataset BV_SALES, so opening the report exposes that business
            // view's two parameters in order.
            Assert.Equal(new[] { "PARAM.BV_SALES.P_REGION", "PARAM.BV_SALES.P_MONTH" }, ((JArray)context.outputParameters).Select(p => (string)p["id"]));
            service.closeQuery(context.clientId, null);
        }

        [Fact]
        public void WriteBack_TheImportedBookIsWhatTheReportRunsNext()
        {
            WebConnect conn = server.Login();
            var service = new SpreadSheetReportModuleService(conn);
            byte[] original = { 1, 2, 3 }, edited = { 1, 2, 4 };
            string id = service.createSpreadsheetReport("SALES", new SpreadSheetReport { name = "wb", template = Convert.ToBase64String(original), define = "BV_SALES" }, null);
            ReportContext context = service.openQuery(id, null);
            int pages = 0;
            bool closed = false;
            Func<byte[]> run = () =>
            {
                // Each run exports the open report to an Excel file, reads its bytes and deletes
                // the file. pages and closed are passed by ref to exportToType.
                string path = service.exportToType(null, "EXCEL", ref pages, ref closed, null, null);
                byte[] data = File.ReadAllBytes(path);
                File.Delete(path);
                return data;
            };
            // Posts the edited book and the original book as two files, plus the clientId and
            // doRemove, to the import servlet. The reply is returned as text.
            Func<byte[], string> import = book => RemoteInvoker.postMultipartData(conn.CookieContainer, server.Url + "/vision/ssreportImportServlet",
                new List<string> { "importFile", "orgImportFile" }, new List<string> { "importFile", "orgImportFile" },
                new List<Stream> { new MemoryStream(book), new MemoryStream(original) }, new NameValueCollection { { "clientId", context.clientId }, { "doRemove", "true" } });

            Assert.Equal(original, run());
            // Importing an unchanged book gives a writeBackCallback reply whose first argument is
            // null.
            Assert.StartsWith("writeBackCallback(null,", import(original));
            string reply = import(edited);
            // "writeBackCallback(" is 18 characters long, so this takes the text between it and
            // the final ')'. For example, "writeBackCallback(x,y)" (22 characters) gives
            // Substring(18, 3) = "x,y", which saveWriteBack then stores.
            service.saveWriteBack(context.clientId, null, reply.Substring(18, reply.Length - 19), null);

            Assert.Equal(edited, run());
            service.closeQuery(context.clientId, null);
        }
    }
}
