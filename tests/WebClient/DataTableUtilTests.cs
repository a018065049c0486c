/*
 * Turns server query results into Table objects through DataTableUtil and checks their layout cell
 * by cell. The OLAP tests run OlapQueryService against an RmiTestServer, whose handler answers
 * each remote method by name and records the calls. openOlapReport is called first and supplies
 * the cube id that the later level lookup sends. GetTable builds a head row from level aliases or
 * member captions plus measure captions, then one row per row position. The report-view tests feed
 * CellData rows and field lists to generateTableData, with and without multi-level header JSON.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Talsarix.WebClient;
using Talsarix.WebClient.Data;
using Talsarix.WebClient.Http;
using Xunit;

namespace Tests.WebClient
{
    public class DataTableUtilTests
    {
        private static string[] Row(Table t, int row)
        {
            // Rows and columns are 1-based, and the row is read across columns 1 to ColCount.
            return Enumerable.Range(1, t.ColCount).Select(c => t[row, c].GetDisplayValue()).ToArray();
        }

        private static JObject Member(string caption, string uniqueName)
        {
            return new JObject { { "caption", caption }, { "uniqueName", uniqueName } };
        }

        private static JObject Cell(object value, string text, JObject rowPosition)
        {
            // Each cell carries the very JObject used as its row position.
            return new JObject { { "value", JToken.FromObject(value) }, { "formattedValue", text }, { "rowsPosition", rowPosition } };
        }

        [Fact]
        public void OlapQueryResult_BecomesTableWithLevelHeadsAndRowCaptions()
        {
            // Each row position holds two members, a year and a region, which become the two
            // leading columns.
            JObject row1 = new JObject { { "members", new JArray(Member("2023", "[Year].[2023]"), Member("East", "[Region].[East]")) } };
            JObject row2 = new JObject { { "members", new JArray(Member("2024", "[Year].[2024]"), Member("West", "[Region].[West]")) } };
            // Axis 0 holds the column positions Sales and Cost, and axis 1 holds the row
            // positions. The four cells fill row1 and then row2, with a null in place of row1's
            // Cost.
            JObject result = new JObject
            {
                { "axes", new JArray(
                    new JObject { { "positions", new JArray(new JObject { { "members", new JArray(Member("Sales", "[Measures].[Sales]")) } },
                                                            new JObject { { "members", new JArray(Member("Cost", "[Measures].[Cost]")) } }) } },
                    new JObject { { "positions", new JArray(row1, row2) } }) },
                { "cells", new JArray(Cell(1000, "1,000", row1), null, Cell(3, "3", row2), Cell(4, "4", row2)) },
                { "columnSize", 1 }
            };
            using (var server = new RmiTestServer(call =>
            {
                switch (call.MethodName)
                {
                    // The reply carries the client, cube and parameter panel ids, which the
                    // service keeps.
                    case "openOlapReport": return RmiTestServer.Ok(new { clientId = "c1", cubeId = "cube1", parameterPanelId = "p1" });
                    case "executeQuery": return RmiTestServer.Ok(result);
                    case "isLogged": return RmiTestServer.Ok(true);
                    // Only the first row's year member is known; every other level lookup gets an
                    // error.
                    case "getLevelInfoListByCubeAndMemberName":
                        // The region level is gone on the server: the client falls back to the caption.
                        return (string)call.Params[1] == "[Year].[2023]"
                            ? RmiTestServer.Ok(new { name = "Year", alias = "Year of sale", desc = "" })
                            : RmiTestServer.Error("no such level", null);
                    // Any method name not handled above returns an error.
                    default: return RmiTestServer.Error("unknown " + call.MethodName, null);
                }
            }))
            {
                var service = new OlapQueryService(RemoteInvokerTests.Connect(server));
                service.openOlapReport("olap1");
                Table table = DataTableUtil.GetTable(service.ExecuteQuery());

                Assert.Equal("p1", service.ParameterPanelService.ParameterPanelId);
                // The first level lookup sends the cube id from openOlapReport and the unique name
                // of the first row's first member.
                Assert.Equal(new[] { "cube1", "[Year].[2023]" }, server.Calls.First(c => c.MethodName == "getLevelInfoListByCubeAndMemberName").Params.ToObject<string[]>());
                Assert.Equal(3, table.RowCount);
                Assert.Equal(1, table.HeadRowCount);
                // The head row holds the Year alias, then the caption East in place of the failed
                // region level, then the measure captions.
                Assert.Equal(new[] { "Year of sale", "East", "Sales", "Cost" }, Row(table, 1));
                // Values show their formattedValue, so 1000 appears as 1,000, and the null cell
                // shows as an empty string.
                Assert.Equal(new[] { "2023", "East", "1,000", "" }, Row(table, 2));
                Assert.Equal(new[] { "2024", "West", "3", "4" }, Row(table, 3));
                Assert.Equal(Row(table, 1), table.Heads);
                // Without the head row, every row is a data row.
                Table body = DataTableUtil.GetTable(service.ExecuteQuery(), false);
                // Without the head row there are two data rows and no head rows.
                Assert.Equal(new[] { 2, 0 }, new[] { body.RowCount, body.HeadRowCount });
                Assert.Equal(Row(table, 2), Row(body, 1));
            }
        }

        [Fact]
        public void OlapQueryResultWithNoRows_BecomesTheHeadRowOnly()
        {
            // One measure, an empty row axis and no cells.
            JObject result = new JObject
            {
                { "axes", new JArray(new JObject { { "positions", new JArray(new JObject { { "members", new JArray(Member("Sales", "[Measures].[Sales]")) } }) } },
                                     new JObject { { "positions", new JArray() } }) },
                { "cells", new JArray() }
            };
            // executeQuery and isLogged are answered by name; every other call, openOlapReport
            // included, gets the open-report reply.
            using (var server = new RmiTestServer(call => call.MethodName == "executeQuery" ? RmiTestServer.Ok(result)
                : call.MethodName == "isLogged" ? RmiTestServer.Ok(true) : RmiTestServer.Ok(new { clientId = "c1", cubeId = "cube1", parameterPanelId = "p1" })))
            {
                var service = new OlapQueryService(RemoteInvokerTests.Connect(server));
                service.openOlapReport("olap1");
                Table table = DataTableUtil.GetTable(service.ExecuteQuery());

                // Only the head row remains, holding the single measure caption and no level
                // columns.
                Assert.Equal(1, table.RowCount);
                Assert.Equal(new[] { "Sales" }, Row(table, 1));
            }
        }

        /// <summary>
        /// Each field's alias is its id in upper case, so f1 heads its column as F1.
        /// </summary>
        private static ClientReportView View(string multiHeaders, params string[] fieldIds)
        {
            return new ClientReportView
            {
                multiHeaders = multiHeaders,
                reportBean = new ClientReportBean { fields = fieldIds.Select(id => new ReportField { id = id, alias = id.ToUpper() }).ToArray() }
            };
        }

        /// <summary>
        /// One data row of three typed cells: a double, an integer and a string.
        /// </summary>
        private static readonly CellData[][] Data =
        {
            new[]
            {
                new CellData { type = Talsarix.WebClient.ValueType.DOUBLE, doubleValue = 1.5, displayValue = "1.5" },
                new CellData { type = Talsarix.WebClient.ValueType.INTEGER, intValue = 2, displayValue = "2" },
                new CellData { type = Talsarix.WebClient.ValueType.STRING, stringValue = "East", displayValue = "East" }
            }
        };

        [Fact]
        public void MultiHeaders_FollowFieldOrderAndMergeSameIds()
        {
            // Sent in another order than the fields: Region first, then the two Sales columns.
            string heads = new JArray(
                new JArray(JObject.FromObject(new { id = "f3", label = "Region", fieldid = "f3", fieldlabel = "Region" }),
                           JObject.FromObject(new { id = "f3", label = "Region", fieldid = "f3", fieldlabel = "Region" })),
                new JArray(JObject.FromObject(new { id = "g", label = "Sales", fieldid = "" }),
                           JObject.FromObject(new { id = "f1", label = "Q1", fieldid = "f1", fieldlabel = "Q1" })),
                new JArray(JObject.FromObject(new { id = "g", label = "Sales", fieldid = "" }),
                           JObject.FromObject(new { id = "f2", label = "Q2", fieldid = "f2", fieldlabel = "Q2" }))).ToString();

            // Each inner array is one column's header chain from top level to bottom. The arrays
            // arrive as f3, f1, f2, but the columns are laid out in field order f1, f2, f3.
            Table table = DataTableUtil.generateTableData(Data, View(heads, "f1", "f2", "f3"));

            // Two header levels plus the one data row give three rows.
            Assert.Equal(2, table.HeadRowCount);
            Assert.Equal(3, table.RowCount);
            Assert.Equal("Sales", table[1, 1].Text);
            // Q1 and Q2 share the top id g, so Sales is merged across columns 1 to 2.
            Assert.Equal(2, table[1, 1].ColTo);
            Assert.Equal(new[] { "Q1", "Q2" }, new[] { table[2, 1].Text, table[2, 2].Text });
            Assert.Equal("Region", table[1, 3].Text);
            // f3 has the same id on both levels, so Region is merged downward: Restart on row 1,
            // Continue on row 2.
            Assert.Equal(VMerge.Restart, table[1, 3].VerticalMerge);
            Assert.Equal(VMerge.Continue, table[2, 3].VerticalMerge);
            // Data cells keep their types: the DOUBLE cell gives 1.5, the INTEGER cell 2 and the
            // STRING cell East.
            Assert.Equal(new object[] { 1.5, 2, "East" }, new[] { table[3, 1].Value, table[3, 2].Value, table[3, 3].Value });
            // Heads are the field aliases, not the header labels.
            Assert.Equal(new[] { "F1", "F2", "F3" }, table.Heads);
        }

        [Fact]
        public void WithoutMultiHeaders_OneHeadRowAndShortRowsPadded()
        {
            // The second row has a single cell that carries only a display value.
            CellData[][] rows = { Data[0], new[] { new CellData { displayValue = "only" } } };

            Table table = DataTableUtil.generateTableData(rows, View(null, "f1", "f2", "f3"));

            Assert.Equal(1, table.HeadRowCount);
            Assert.Equal(new[] { "F1", "F2", "F3" }, Row(table, 1));
            Assert.Equal(new[] { "1.5", "2", "East" }, Row(table, 2));
            // Cells missing from a short row are padded out as empty strings up to the field
            // count.
            Assert.Equal(new[] { "only", "", "" }, Row(table, 3));
        }
    }
}
