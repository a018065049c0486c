using NetOffice.ExcelApi;
using Talsarix.ExtensionWrapper;
using Talsarix.WebClient;
using Xunit;

namespace Tests.ExtensionWrapper
{
    public class AddinContextTests
    {
        private class Addin : NetOffice.ExcelApi.Tools.COMAddin, IExcelAddinInternal
        {
            public WebConnect ExcelWebConnect => null;
            public Application ExcelApplication => Application;
        }

        [Fact]
        public void ExcelAddinInternal_IsTheConnectedAddin_OnlyWhenItImplementsTheInterface()
        {
            var app = new Application();
            var addin = new Addin();
            addin.Connect(app);
            try
            {
                AddinContext.ExcelAddin = addin;
                Assert.Same(app, AddinContext.ExcelAddinInternal.ExcelApplication);

                AddinContext.ExcelAddin = new object();
                Assert.Null(AddinContext.ExcelAddinInternal);
            }
            finally
            {
                AddinContext.ExcelAddin = null;
            }
        }
    }
}
