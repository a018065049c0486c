/*
 * Tests how the licence helper turns the server's licence answer into flags and allowed functions,
 * and when it drops the licence because the server address does not match the one logged in. The
 * helper's state is static, so Dispose clears License after each test.
 */
using System.Reflection;
using Newtonsoft.Json.Linq;
using SeldeRia;
using SeldeRia.Helper;
using Talsarix.WebClient;
using Xunit;

namespace Tests.Infrastructure
{
    /// <summary>The licence and functions the add-in takes from the server's answer, and the server they hold for.</summary>
    public class LicenseHelperTests : System.IDisposable
    {
        public void Dispose()
        {
            LicenseHelper.License = null;
        }

        [Fact]
        public void LicenceNames_SetTheirFlags_FunctionsMayBeBareIds()
        {
            LicenseHelper.ProcessLicenseInfo(new JObject { ["functions"] = new JArray("F1"), ["licenses"] = new JArray("SpreadSheet", "ExcelAnalysis") });
            Assert.True(LicenseHelper.License.HasLicense);
            Assert.True(LicenseHelper.License.HasExcelAnalysisLicense);
            Assert.False(LicenseHelper.License.HasWriteBackLicense);
            Assert.False(LicenseHelper.hasOldDataSet());
            Assert.True(LicenseHelper.HasFunction("F1"));

            // A second answer replaces the first. With no functions array, F1 is no longer
            // allowed, and SqlQuery alone gives no general licence.
            LicenseHelper.ProcessLicenseInfo(new JObject { ["licenses"] = new JArray("SqlQuery") });
            Assert.False(LicenseHelper.License.HasLicense);
            Assert.True(LicenseHelper.hasOldDataSet());
            Assert.False(LicenseHelper.HasFunction("F1"));
        }

        [Fact]
        public void CheckUrlLicense_KeepsTheLicenceOnlyForTheServerLoggedIn()
        {
            AddinWebConnect conn = ExcelAddin._addInStatus;
            // The add-in's connection is shared: its state is put back afterwards (read without getServerInfo, which would load the settings).
            FieldInfo infoField = typeof(WebConnect).GetField("serverInfo", BindingFlags.NonPublic | BindingFlags.Instance);
            object oldInfo = infoField.GetValue(conn);
            bool oldLogging = conn.hasLogging;
            try
            {
                // The stored address has a trailing slash; the first address checked below has
                // none.
                conn.updateServerInfo(new ServerInfo { serverURL = "http://reports.example:8080/" });
                conn.hasLogging = true;
                LicenseHelper.License = new SeldeRia.Module.LicenseInfo { HasLicense = true };

                // Case, surrounding spaces and the trailing slash all differ from the stored
                // address, yet the licence is kept.
                LicenseHelper.CheckUrlLicense(" HTTP://reports.example:8080 ");
                Assert.True(LicenseHelper.License.HasLicense);
                // A different host drops the licence.
                LicenseHelper.CheckUrlLicense("http://other.example:8080/");
                Assert.False(LicenseHelper.License.HasLicense);

                LicenseHelper.License = new SeldeRia.Module.LicenseInfo { HasLicense = true };
                // When not logged in, even the matching address clears the licence.
                conn.hasLogging = false;
                LicenseHelper.CheckUrlLicense("http://reports.example:8080/");
                Assert.False(LicenseHelper.License.HasLicense);
            }
            finally
            {
                // Writes the field directly, putting back the original object rather than going
                // through updateServerInfo.
                infoField.SetValue(conn, oldInfo);
                conn.hasLogging = oldLogging;
            }
        }
    }
}
