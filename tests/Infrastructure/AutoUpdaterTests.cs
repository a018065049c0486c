using System;
using System.Threading;
using Talsarix.AutoUpdate;
using Tests.Server;
using Xunit;

namespace Tests.Infrastructure
{
    /// <summary>The update check against the update file of the server stand-in.</summary>
    public class AutoUpdaterTests
    {
        /// <summary>Runs the add-in's check against a stand-in offering version and returns its outcome.</summary>
        private static UpdateInfoEventArgs Check(Version version)
        {
            using (var server = new ServerFixture(version.ToString()))
            {
                UpdateInfoEventArgs result = null;
                var done = new ManualResetEvent(false);
                AutoUpdater.CheckForUpdateEventHandler handler = args => { result = args; done.Set(); };
                AutoUpdater.CheckForUpdateEvent += handler;
                try
                {
                    AutoUpdater.ServerUrl = server.Url;
                    AutoUpdater.Start(server.Url + "/vision/addin/update.xml", true, server.Connect("admin", "admin"), false);
                    // Fails if the event has not fired within 20 seconds; result is read only
                    // after this.
                    Assert.True(done.WaitOne(20000));
                }
                finally
                {
                    // The event is static, so the handler is removed to keep later checks from
                    // calling it.
                    AutoUpdater.CheckForUpdateEvent -= handler;
                }
                Assert.Null(result.Exception);
                Assert.Equal(version, result.CurrentVersion);
                return result;
            }
        }

        [Fact]
        public void NewerServerVersion_OffersTheUpdate()
        {
            Version installed = AutoUpdater.ReadVersion();

            UpdateInfoEventArgs newer = Check(new Version(installed.Major, installed.Minor, installed.Build + 1, 0));
            Assert.True(newer.IsUpdateAvailable);
            Assert.Equal(installed, newer.InstalledVersion);
            Assert.StartsWith(AutoUpdater.ServerUrl + "/vision/addin/", newer.DownloadURL);
        }
    }
}
