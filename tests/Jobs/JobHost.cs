using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NetOffice.OfficeApi;
using SeldeRia;
using Talsarix.WebClient;
using Tests.Server;
using Excel = NetOffice.ExcelApi;

namespace Tests.Jobs
{
    /// <summary>
    /// The add-in connected to the Excel stand-in and pointed at the server stand-in (started on a free
    /// loopback port) as user admin, Chinese UI, settings in a temporary folder. Modal windows are
    /// answered by Answer; the pages the add-in opens in a browser are read by Browsed.
    /// </summary>
    public class JobHost : IDisposable
    {
        public readonly ServerFixture Server = new ServerFixture();
        public readonly string DataDir = Path.Combine(Path.GetTempPath(), "selderia-jobs-" + Guid.NewGuid().ToString("N"));
        public readonly Excel.Application App = new Excel.Application();
        public readonly ExcelAddin Addin;

        // Browsers the add-in starts: IExplore.exe (help) found on PATH, and its own WebBrowser.exe beside the
        // web client library (server pages), which it prefers when that file exists. Both are scripts here
        // that record their command line.
        private static readonly string BrowserLog = Path.Combine(Path.GetTempPath(), "selderia-browser-" + Guid.NewGuid().ToString("N"));
        private static readonly string WebBrowser = Path.Combine(Path.GetDirectoryName(typeof(WebConnect).Assembly.Location), "WebBrowser.exe");

        static JobHost()
        {
            string bin = BrowserLog + ".bin";
            Directory.CreateDirectory(bin);
            Script(Path.Combine(bin, "IExplore.exe"));
            Environment.SetEnvironmentVariable("PATH", bin + ":" + Environment.GetEnvironmentVariable("PATH"));
        }

        private static void Script(string file)
        {
            File.WriteAllText(file, "#!/bin/sh\necho \"$(basename \"$0\") $*\" >> '" + BrowserLog + "'\n");
            using (var p = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("chmod", "755 \"" + file + "\"") { UseShellExecute = false }))
                p.WaitForExit();
        }

        public JobHost()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", DataDir);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("zh-CN");
            Script(WebBrowser);
            // The add-in keeps its panes in static fields: a new add-in in this process must not take the last one's.
            Type windows = typeof(ExcelAddin).Assembly.GetType("SeldeRia.Helper.WindowHelper");
            windows.GetField("taskPane").SetValue(null, null);
            ((System.Collections.IList)windows.GetField("_paneList").GetValue(null)).Clear();
            Addin = new ExcelAddin();
            Addin.Connect(App);
            Addin.WebConnect.updateServerInfo(new ServerInfo { serverURL = Server.Url, userName = "admin", password = "admin" });
        }

        /// <summary>Behind the licence check, as the program is after a login: a server session for admin, the given
        /// functions and licences set by the test, then the add-in's own LoginTureHandle.</summary>
        public void LogIn(string[] functions, params string[] licenses)
        {
            Xunit.Assert.True(Addin.WebConnect.login());
            SeldeRia.Helper.LicenseHelper.ProcessLicenseInfo(new Newtonsoft.Json.Linq.JObject { ["functions"] = new Newtonsoft.Json.Linq.JArray(functions), ["licenses"] = new Newtonsoft.Json.Linq.JArray(licenses) });
            Addin.WebConnect.hasLogging = true;
            Answer(() => Addin.LoginTureHandle());
        }

        /// <summary>The active workbook's definition as the add-in writes it into the report.</summary>
        public string DefineXml() => (string)typeof(ExcelAddin).Assembly.GetType("SeldeRia.Helper.ReportHelper")
            .GetMethod("GetDefineXml").Invoke(null, new object[] { App.ActiveWorkbook, false, "" });

        /// <summary>A ribbon click on PelraVio2007.name.</summary>
        public void Click(string name)
        {
            Addin.InvokeCallback("OnAction", new IRibbonControl("PelraVio2007." + name, null, App.ActiveWindow));
        }

        /// <summary>The resource pane beside the sheet.</summary>
        public SeldeRia.ResourcePanelControl Pane => Addin.TaskPaneFactory.Panes.Where(p => p.Visible).Select(p => p.ContentControl).OfType<SeldeRia.ResourcePanelControl>().Last();

        /// <summary>Locates the fields (by id) in the pane's tree and drops them at the cell: raises the tree's drop event as
        /// DatasetResourceTree does once DoDragDrop (a mouse drag, not possible here) returns. Returns the message boxes' texts.</summary>
        public List<string> Drop(Excel.Range at, params string[] fieldIds)
        {
            var tree = (SeldeRia.MultiSelectResourceControl)Pane.Controls.Find("multiSelectResourceControl1", true).Single();
            at.Select();
            var texts = Answer(() => Pane.Locate(fieldIds));
            var nodes = ((MWControlSuite.MWTreeView)tree.TreeView).SelNodes.Values.Cast<MWControlSuite.MWTreeNodeWrapper>()
                .Select(w => (WordAddInBase.Tree.AsyncTreeNode)w.Node).Where(n => n.NodeType == "BUSINESS_VIEW_FIELD").ToList();
            texts.AddRange(Drop(nodes));
            return texts;
        }

        /// <summary>Drops the tree nodes at the selected cell, as the pane's tree hands them on.</summary>
        public List<string> Drop(List<WordAddInBase.Tree.AsyncTreeNode> nodes)
        {
            var tree = (SeldeRia.MultiSelectResourceControl)Pane.Controls.Find("multiSelectResourceControl1", true).Single();
            var raise = (EventHandler<SeldeRia.DragDropArgs>)typeof(SeldeRia.DatasetResourceTree).GetField("dragAndDropEvent", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tree.treeDataset);
            return Answer(() => raise(tree.treeDataset, new SeldeRia.DragDropArgs { nodes = nodes, addinStatus = Addin.WebConnect }));
        }

        /// <summary>The browsers' command lines since the last call, after waiting up to 5 s for count of them.</summary>
        public static List<string> Browsed(int count = 1)
        {
            for (int i = 0; i < 50 && (File.Exists(BrowserLog) ? File.ReadAllLines(BrowserLog).Length : 0) < count; i++) Thread.Sleep(100);
            if (!File.Exists(BrowserLog)) return new List<string>();
            List<string> lines = File.ReadAllLines(BrowserLog).ToList();
            File.Delete(BrowserLog);
            return lines;
        }

        private static readonly FieldInfo MessageText = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic)
            ?.GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>
        /// Runs action on this thread; each message box it opens is closed with the next of results (then
        /// OK), each other new modal form is handed once to drive (none: left to close itself). Returns the
        /// message boxes' texts, after waiting up to 20 s for at least waitFor of them.
        /// </summary>
        public static List<string> Answer(Action action, Action<Form> drive = null, int waitFor = 0, params DialogResult[] results)
        {
            var texts = new List<string>();
            var seen = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (!f.Visible || !f.Modal || !seen.Add(f)) continue;
                        if (MessageText != null && MessageText.DeclaringType.IsInstanceOfType(f))
                        {
                            texts.Add((string)MessageText.GetValue(f));
                            DialogResult r = texts.Count <= results.Length ? results[texts.Count - 1] : DialogResult.OK;
                            // A box shown by a background thread is closed on that thread.
                            f.BeginInvoke((Action)(() => f.DialogResult = r));
                        }
                        else if (drive != null)
                            drive(f);
                    }
                };
                timer.Start();
                action();
                for (int i = 0; i < 200 && texts.Count < waitFor; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(100);
                }
            }
            return texts;
        }

        public void Dispose()
        {
            Addin.Disconnect();
            Server.Dispose();
            File.Delete(WebBrowser);
            try { Directory.Delete(DataDir, true); } catch (IOException) { }
        }
    }
}
