using System.Globalization;
using System.Threading;
using ExcelHost;
using Xunit;
using Excel = NetOffice.ExcelApi;

namespace Tests.Host
{
    public class HostTests
    {
        /// <summary>
        /// The Excel host example's own start (the add-in connected to the Excel stand-in, an empty workbook, the
        /// window with the ribbon from GetCustomUI): a cell selected as the grid does, then a click on the ribbon's
        /// "clear binding" button reaches OnAction, which takes the binding off the selected cell.
        /// </summary>
        [Fact]
        public void RibbonClickReachesOnAction()
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("zh-CN");
            var app = new Excel.Application();
            var addin = Program.Connect(app);
            try
            {
                using (var form = new HostForm(app, addin))
                {
                    var cell = ((Excel.Worksheet)app.ActiveSheet).Range("B2");
                    cell.Value = "Amount";
                    cell.ID = "{\"fieldName\":\"amount\"}";
                    cell.Select();
                    form.ClickControl("PelraVio2007.clearCell");
                    Assert.True(string.IsNullOrEmpty(cell.ID));
                    Assert.Equal("Amount", cell.Value);
                }
            }
            finally
            {
                addin.Disconnect();
            }
        }
    }
}
