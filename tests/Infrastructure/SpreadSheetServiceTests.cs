using System;
using Newtonsoft.Json.Linq;
using Talsarix.WebClient;
using Talsarix.WebClient.Http;
using Tests.Server;
using Xunit;

namespace Tests.Infrastructure
{
    /// <summary>Issue 7: the spreadsheet report calls an analysis refresh makes, against the server stand-in.</summary>
    public class SpreadSheetServiceTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture server;

        public SpreadSheetServiceTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void SavedReport_ReadBackAndOpened_GivesTheDatasetRowsAsCsv_UntilClosed()
        {
            var service = new SpreadSheetReportModuleService(server.Login());
            string book = Convert.ToBase64String(new byte[] { 7, 8, 9 });
            string id = service.createSpreadsheetReport("SALES", new SpreadSheetReport { name = "analysis", alias = "Analysis", template = book, define = "<Report dataset=\"BV_SALES\"/>" }, null);
            SpreadSheetReport saved = service.getSpreadSheetReport(id);
            Assert.Equal(new[] { "Analysis", book }, new[] { saved.alias, saved.template });

            ReportContext context = service.openQuery(id, null);
            var fields = new JArray(new JObject { ["id"] = "BizViewOutField.BV_SALES.product", ["name"] = "product", ["alias"] = "Product" },
                new JObject { ["id"] = "BizViewOutField.BV_SALES.amount", ["name"] = "amount", ["alias"] = "Amount" });
            string csv = service.getCSVData("BV_SALES", fields, new JArray(new JObject { ["id"] = "PARAM.BV_SALES.P_REGION", ["value"] = "South" }), new JArray(), new JArray(), 100, null);
            Assert.Equal("Tea,95\nCoffee,130\nTea,70\nCoffee,150", csv);

            service.closeQuery(context.clientId, null);
            int pages = 0;
            bool closed = false;
            Assert.Throws<RemoteInvokerException>(() => service.exportToType(null, "EXCEL", ref pages, ref closed, null, null));
        }
    }
}
