/*
 * Checks that server details saved by the add-in survive a fresh start, and that with none saved
 * the address comes from a text file beside the add-in assembly. Each test points XDG_CONFIG_HOME
 * at its own temporary folder and restores the old value afterwards.
 */
using System;
using System.IO;
using SeldeRia;
using Talsarix.WebClient;
using Xunit;

namespace Tests.Infrastructure
{
    /// <summary>
    /// The add-in's settings file under the user's application data (Mono: $XDG_CONFIG_HOME, set to a
    /// temporary folder here and put back after) and the DefaultServerUrl.txt beside the add-in.
    /// </summary>
    public class AddinSettingsTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own folder.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "selderia-settings-" + Guid.NewGuid().ToString("N"));
        private readonly string oldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        public AddinSettingsTests()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dir);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfig);
            // The folder may never have been created, so an IOException here is ignored.
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }

        /// <summary>The settings as the add-in finds them when it starts (Instance is made once per process).</summary>
        private static AddinSettings Start()
        {
            // The true argument lets Activator call the non-public constructor, so each call
            // builds a new object that reads the stored file again.
            return (AddinSettings)Activator.CreateInstance(typeof(AddinSettings), true);
        }

        [Fact]
        public void SavedServers_ComeBackAtTheNextStart_LastUsedFirst_PasswordOnlyWhenChosen()
        {
            const string a = "http://a.example:8080", b = "http://b.example:8080";
            AddinSettings settings = Start();
            // Passing false keeps the password out of the file, as the null read back at the next
            // start shows.
            settings.SaveServerInfo(new ServerInfo { serverURL = a, userName = "u", password = "p" }, false);
            Assert.Null(Start().ReadServInfo().password);

            settings.UpdateServUrl(b);
            // Saving a after switching to b puts a first in the list, because the last used server
            // comes first.
            settings.SaveServerInfo(new ServerInfo { serverURL = a, userName = "u", password = "p", useCode = true }, true);

            AddinSettings next = Start();
            Assert.Equal(new[] { a, b }, next.GetServList());
            ServerInfo info = next.ReadServInfo();
            Assert.Equal(new[] { a, "u", "p" }, new[] { info.serverURL, info.userName, info.password });
            Assert.True(info.useCode);
            Assert.True(File.Exists(Path.Combine(dir, "SeldeRia", "AddinSettings.xml")));
        }

        [Fact]
        public void NoServerStored_TheAddressComesFromDefaultServerUrlTxt_ElseThereIsNone()
        {
            string file = Path.Combine(Path.GetDirectoryName(typeof(AddinSettings).Assembly.Location), "DefaultServerUrl.txt");
            string shipped = File.Exists(file) ? File.ReadAllText(file) : null;
            try
            {
                File.Delete(file);
                Assert.Null(Start().ReadServInfo().serverURL);

                // Leading blank lines and the spaces around the address are dropped, and only the
                // first address counts.
                File.WriteAllText(file, "\n  http://reports.example:8080  \nhttp://other.example\n");
                Assert.Equal("http://reports.example:8080", Start().ReadServInfo().serverURL);
            }
            finally
            {
                if (shipped == null) File.Delete(file); else File.WriteAllText(file, shipped);
            }
        }
    }
}
