/*
 * Tests of session handling in the add-in: logging in and out, the settings dialog, help, about,
 * update checks, server pages opened in a browser, and clearing the local cache. Most tests press
 * a ribbon button through JobHost and compare the message texts or recorded browser launches it
 * returns. Some need a licensed session. LoggedInWith makes one directly, without the ribbon's
 * licence check. Dispose logs out only when a session exists, clears the licence and puts the
 * admin credentials back, because several tests change the server info.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using SeldeRia;
using SeldeRia.Helper;
using Talsarix.WebClient;
using Talsarix.WebClient.Data;
using Talsarix.WebClient.Forms;
using Talsarix.WebClient.Http;
using Xunit;

namespace Tests.Jobs
{
    /// <summary>Log in and out, settings, help and about, updates, the server's pages, the local cache.</summary>
    public class SessionTests : IClassFixture<JobHost>, IDisposable
    {
        /// <summary>
        /// Shared fixture: its connection, settings and caches persist between tests, so Dispose
        /// restores them.
        /// </summary>
        private readonly JobHost host;

        public SessionTests(JobHost host)
        {
            this.host = host;
        }

        public void Dispose()
        {
            // Only a logged-in session is ended. Several tests fail their login on purpose and
            // leave none.
            if (host.Addin.WebConnect.hasLogging)
                host.Addin.doLogout();
            LicenseHelper.License = null;
            // Puts back admin/admin on the fixture's server, undoing the wrong-password,
            // unreachable-port, newcomer and viewer credentials set by the tests.
            host.Addin.WebConnect.updateServerInfo(new ServerInfo { serverURL = host.Server.Url, userName = "admin", password = "admin" });
            JobHost.Browsed(0);
        }

        /// <summary>Behind the licence check: a server session for admin, licensed with functions.</summary>
        private void LoggedInWith(params string[] functions)
        {
            // Logs in on the server directly, then builds the licence from the given functions
            // plus two licences. hasLogging is set by hand to mark the session as logged in.
            Assert.True(host.Addin.WebConnect.login());
            LicenseHelper.ProcessLicenseInfo(new JObject { ["functions"] = new JArray(functions), ["licenses"] = new JArray("SpreadSheet", "SqlQuery") });
            host.Addin.WebConnect.hasLogging = true;
        }

        private static System.Collections.Generic.IEnumerable<Control> Descendants(Control c)
        {
            // Recursive and depth-first: every control at any depth, unlike a one-level scan of
            // children.
            return c.Controls.Cast<Control>().SelectMany(d => new[] { d }.Concat(Descendants(d)));
        }

        private static T Find<T>(Control form, string name) where T : Control
        {
            // Single requires exactly one control with that name anywhere under the form, and
            // throws otherwise.
            return (T)form.Controls.Find(name, true).Single();
        }

        [Fact]
        public void Login_WithoutLicence_TellsSoAndLogsOut()
        {
            // Admin logs in but has no licence, so the add-in reports it and the session is ended
            // on both flags.
            var texts = JobHost.Answer(() => host.Click("loginlogoutBtn"));
            Assert.Equal(new[] { SeldaRa.ExcelAddin_No_License }, texts);
            Assert.False(host.Addin.WebConnect.hasLogging);
            Assert.False(host.Addin.WebConnect.isLogged());
        }

        [Fact]
        public void Login_WrongPasswordAndUnreachableServer_GiveTheirOwnMessages()
        {
            // The wrong password gets the username-or-password message.
            host.Addin.WebConnect.updateServerInfo(new ServerInfo { serverURL = host.Server.Url, userName = "admin", password = "nope" });
            Assert.Equal(new[] { SeldaRa.ExcelAddin_Login_Err_UsernameOrPass }, JobHost.Answer(() => host.Click("loginBtn")));

            // Binding to port 0 lets the system pick a free port. Stopping the listener leaves
            // nothing there, so the login's connection fails with ConnectErr rather than an
            // authentication error.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            host.Addin.WebConnect.updateServerInfo(new ServerInfo { serverURL = "http://127.0.0.1:" + port, userName = "admin", password = "admin" });
            Assert.Equal(new[] { SeldaRa.ExcelAddin_Login_ConnectErr }, JobHost.Answer(() => host.Click("loginBtn")));
            Assert.False(host.Addin.WebConnect.hasLogging);
        }

        [Fact]
        public void Login_WithNoServerSet_OpensTheSettings()
        {
            // The server address is cleared both in the settings and in the connection, so the
            // login opens SettingsForm. The form is cancelled.
            AddinSettings.Instance.UpdateServUrl("");
            host.Addin.WebConnect.updateServerInfo(new ServerInfo());
            Form shown = null;
            JobHost.Answer(() => host.Click("loginBtn"), form =>
            {
                shown = form;
                form.BeginInvoke((Action)(() => Find<Button>(form, "buttonCancel").PerformClick()));
            });
            Assert.IsType<SettingsForm>(shown);
        }

        [Fact]
        public void Login_WithAPasswordToChange_OpensThePasswordPageInstead()
        {
            // The newcomer account logs in without a message and without being marked logged in.
            // The browser opens the password page with the session cookie.
            host.Addin.WebConnect.updateServerInfo(new ServerInfo { serverURL = host.Server.Url, userName = "newcomer", password = "newcomer" });
            Assert.Empty(JobHost.Answer(() => host.Click("loginBtn")));
            Assert.False(host.Addin.WebConnect.hasLogging);
            Assert.Equal(new[] { "WebBrowser.exe " + host.Server.Url + "/vision/password.jsp?&UserName=newcomer&talsarixCookie=JSESSIONID="
                + host.Addin.WebConnect.SessionId + "&isWebBrowserCrl=true" }, JobHost.Browsed());
        }

        [Fact]
        public void LicensedLogin_OpensAWorkbookAndTheResourcePane_LogoutEndsTheSessionAndClearsCaches()
        {
            LoggedInWith("CUSTOM_DISPLAYCUSTOM_SPREADSHEET");
            AddinSettings.Instance.UpdateServUrl(host.Server.Url);
            // Runs the post-login handling directly, since LoggedInWith skips the ribbon's login.
            JobHost.Answer(() => host.Addin.LoginTureHandle());
            Assert.NotNull(host.App.ActiveWorkbook);
            Assert.Equal(UploadType.FormUpload, host.Addin.WebConnect.UploadType);
            var pane = (ResourcePanelControl)host.Addin.TaskPaneFactory.Panes.Single(p => p.Visible && p.ContentControl is ResourcePanelControl).ContentControl;
            Assert.Contains(Descendants(pane).OfType<TreeView>(), t => t.Nodes.Count > 0);
            // The first login's silent update check asked the server.
            Assert.Equal(host.Server.Url, Talsarix.AutoUpdate.AutoUpdater.ServerUrl);
            // System configs are cached at login, and logging out empties them again.
            Assert.NotEmpty(CacheManager.SystemConfigs);

            JobHost.Answer(() => host.Click("logoutBtn"));
            Assert.False(host.Addin.WebConnect.hasLogging);
            Assert.False(host.Addin.WebConnect.isLogged());
            Assert.Empty(CacheManager.SystemConfigs);
        }

        [Fact]
        public void Settings_StoresAndAppliesServerUserTimeOutAndDataFolder_ThenTriesTheLogin()
        {
            // oldDir is kept to move the add-in folder back at the end.
            string oldDir = AddinSettings.Instance.AppDataDir, dataPath = System.IO.Path.Combine(host.DataDir, "data");
            var texts = JobHost.Answer(() => host.Click("configBtn"), form =>
            {
                if (!(form is SettingsForm)) return;
                Find<ComboBox>(form, "comboBoxServUrl").Text = host.Server.Url;
                Find<TextBox>(form, "textBoxUser").Text = "viewer";
                Find<TextBox>(form, "textBoxPassword").Text = "viewer";
                var advanced = form.Controls.Find("serverAdvancedConfigControl1", true).OfType<ServerAdvancedConfigControl>().Single();
                advanced.TimeOut = 45000;
                advanced.textBoxDataPath.Text = dataPath;
                form.BeginInvoke((Action)(() =>
                {
                    // The login that follows OK stops at the licence; the dialog stays open for another try.
                    Find<Button>(form, "buttonOK").PerformClick();
                    Find<Button>(form, "buttonCancel").PerformClick();
                }));
            }, 0, DialogResult.Yes);
            Assert.Equal(new[] { SeldaRa.SettingForm_WarningCopyPath, SeldaRa.ExcelAddin_No_License }, texts);
            // The add-in's folder moved into the new data folder, its files copied along.
            Assert.Equal(System.IO.Path.Combine(dataPath, "SeldeRia"), AddinSettings.Instance.AppDataDir);
            // Same file names in both folders, so the old folder's files were copied along.
            Assert.Equal(System.IO.Directory.GetFiles(oldDir).Select(System.IO.Path.GetFileName), System.IO.Directory.GetFiles(AddinSettings.Instance.AppDataDir).Select(System.IO.Path.GetFileName));
            // Resets the data path and folders to oldDir, so later tests don't work inside this
            // test's data folder.
            AddinSettings.Instance.DataPath = "";
            AddinSettings.Instance.InitDir();
            Talsarix.Core.PropertyService.ChangeDirectory(oldDir, oldDir);
            // The user is both stored and applied to the connection; the timeout reaches both the
            // settings and RemoteInvoker.
            ServerInfo stored = AddinSettings.Instance.ReadServInfo();
            Assert.Equal("viewer", stored.userName);
            Assert.Equal("viewer", host.Addin.WebConnect.getServerInfo().userName);
            Assert.Equal(45000, AddinSettings.Instance.TimeOut);
            Assert.Equal(45000, RemoteInvoker.TimeOut);
        }

        [Fact]
        public void Help_OpensTheHelpPageInTheBrowser()
        {
            host.Click("helpBtn");
            // The help button launches the browser with a fixed help address and needs no session.
            Assert.Equal(new[] { "IExplore.exe http://wiki.reporting.example:18081/" }, JobHost.Browsed());
        }

        [Fact]
        public void About_ShowsTheVersion_AndLoggedInTheServersLicenceAndProperties()
        {
            // No functions: the About dialog still lists the logged-in user and the server's
            // properties.
            LoggedInWith();
            string version = null;
            string[] rows = null;
            JobHost.Answer(() => host.Click("aboutBtn"), form =>
            {
                version = Find<Label>(form, "labelVersion").Text;
                // Each row is read as first column "=" second column, e.g. "userName=admin".
                rows = Find<ListView>(form, "listViewInfo").Items.Cast<ListViewItem>().Select(i => i.Text + "=" + i.SubItems[1].Text).ToArray();
                form.Close();
            });
            // The label is "V" followed by the add-in assembly's version.
            Assert.Equal("V" + typeof(ExcelAddin).Assembly.GetName().Version, version);
            Assert.Contains("userName=admin", rows);
            Assert.Contains("server.name=Talsarix report server stand-in", rows);
        }

        [Fact]
        public void CheckUpdate_ComparesWithTheServersUpdateFile()
        {
            // The server offers 1.0.0.0, the add-in's own version.
            Assert.Equal(new Version(1, 0, 0, 0), typeof(ExcelAddin).Assembly.GetName().Version);
            // Since both versions match, the check reports the latest-version message.
            Assert.Equal(new[] { SeldaRa.ExcelAddin_AutoUpdater_LatestVersion }, JobHost.Answer(() => host.Click("checkUpdate"), null, 1));
        }

        [Fact]
        public void ServerPages_OpenWithTheSessionCookie_OnlyWithTheirFunction()
        {
            LoggedInWith("CUSTOM_DEFINEDATASET");
            Assert.NotEmpty(host.Addin.WebConnect.SessionId);
            // Each server page URL carries this cookie and isWebBrowserCrl=true; the two launches
            // are compared in click order.
            string cookie = "&talsarixCookie=JSESSIONID=" + host.Addin.WebConnect.SessionId;
            host.Click("datasetMgr");
            host.Click("importFile");
            Assert.Equal(new[] { "WebBrowser.exe " + host.Server.Url + "/vision/openmodule.jsp?id=dataset" + cookie + "&isWebBrowserCrl=true",
                "WebBrowser.exe " + host.Server.Url + "/vision/datapackage.jsp?&fromexcel=true" + cookie + "&isWebBrowserCrl=true" }, JobHost.Browsed(2));

            // mgr.user needs a function not in this licence, so it reports no access instead of
            // opening a page.
            Assert.Equal(new[] { SeldaRa.ExcelAddin_OnAction_NoAccess }, JobHost.Answer(() => host.Click("mgr.user")));
        }

        [Fact]
        public void ClearLocalCache_EmptiesTheCaches()
        {
            // An entry is added first, so the clear has something to remove.
            CacheManager.DataSetParameters["x"] = null;
            Assert.Equal(new[] { SeldaRa.Emptythecacheiscomplete }, JobHost.Answer(() => host.Click("clearLocalCache")));
            Assert.Empty(CacheManager.DataSetParameters);
        }
    }
}
