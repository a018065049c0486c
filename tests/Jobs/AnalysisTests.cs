/*
 * Drives the Excel add-in's analysis-table jobs end to end through the shared JobHost fixture.
 * Most tests build a workbook whose table has a header row and a second row of cells carrying a
 * serialized DatasetField in their ID. They then click a ribbon job by its id and check the
 * table's range, the cell values and the add-in's stored workbook data. JobHost.Answer wraps each
 * job, drives any forms through the optional callback and returns texts that the tests count, so
 * an empty result means the job raised no message. The constructor logs in before each test;
 * Dispose logs out, drops the licence and closes every workbook, so no test inherits another's
 * sheets or licence flags. Per the assertions, BV_SALES refreshes to ten rows, starting North
 * 120.5 and ending East 75.0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeldeRia;
using SeldeRia.Helper;
using Xunit;
using Excel = NetOffice.ExcelApi;

namespace Tests.Jobs
{
    /// <summary>Excel analysis tables: refresh, clear, insert a column, sheet settings, augmented → self query, SheetChange.</summary>
    public class AnalysisTests : IClassFixture<JobHost>, IDisposable
    {
        /// <summary>
        /// One fixture instance is shared by every test in the class, so its login, Excel
        /// application and pane carry over between tests unless Dispose resets them.
        /// </summary>
        private readonly JobHost host;

        public AnalysisTests(JobHost host)
        {
            this.host = host;
            // Runs before each test. AnalysisJobs_WithoutTheAnalysisLicence switches a licence
            // flag off, and Dispose clears LicenseHelper.License so that change doesn't outlive
            // the test.
            host.LogIn(new[] { "CUSTOM_DISPLAYCUSTOM_SPREADSHEET" }, "SpreadSheet", "ExcelAnalysis", "VisualQuery", "AugmentedDataset");
        }

        public void Dispose()
        {
            // Logs out only while the connection reports a session, so a test that already logged
            // out doesn't fail here.
            if (host.Addin.WebConnect.hasLogging)
                host.Addin.doLogout();
            LicenseHelper.License = null;
            // An open window would stay in WindowHelper's static pane list and hand its pane to the next class's add-in.
            foreach (Excel.Workbook wb in host.App.Workbooks.Cast<Excel.Workbook>().ToList())
                wb.Close(false);
        }

        /// <summary>
        /// Bind("region") gives a field id of "BizViewOutField.BV_SALES.region" under BizView
        /// "BV_SALES", extending top to bottom; the second argument puts the field under another
        /// dataset.
        /// </summary>
        private static string Bind(string field, string dataset = "BV_SALES") => JsonConvert.SerializeObject(new DatasetField
        {
            Field = new ResObject { Id = "BizViewOutField." + dataset + "." + field, Name = field, Alias = field },
            BizView = new ResObject { Id = dataset, Name = dataset, Alias = dataset },
            ExtensionDir = ExtensionDirection.TopToBottom
        });

        /// <summary>A new analysis workbook with a table at A1: a header row, then a row bound to the fields.</summary>
        private Excel.Worksheet Table(params string[] fields)
        {
            // Table("region", "amount") gives headers in A1:B1, bindings in A2:B2 and a table over
            // A1:B2.
            var wb = host.App.Workbooks.Add();
            var sheet = (Excel.Worksheet)wb.Sheets[1];
            for (int i = 0; i < fields.Length; i++)
            {
                sheet.Cells[1, i + 1].Value = fields[i];
                // The binding goes in the cell's ID, not its value, so row 2 stays empty until a
                // refresh.
                sheet.Cells[2, i + 1].ID = Bind(fields[i]);
            }
            // xlYes marks row 1 as the header row, so the bound row is the table's single data
            // row.
            sheet.ListObjects.Add(NetOffice.ExcelApi.Enums.XlListObjectSourceType.xlSrcRange, sheet.Range(sheet.Cells[1, 1], sheet.Cells[2, fields.Length]), "", NetOffice.ExcelApi.Enums.XlYesNoGuess.xlYes);
            return sheet;
        }

        /// <summary>
        /// Searches nested controls too; Single throws unless exactly one control has the name.
        /// </summary>
        private static T Find<T>(Control c, string name) where T : Control => (T)c.Controls.Find(name, true).Single();
        /// <summary>
        /// Posts the click to the form's thread rather than running it inside the callback, so it
        /// runs once the form is handling messages.
        /// </summary>
        private static void Click(Form form, string button) => form.BeginInvoke((Action)(() => Find<Button>(form, button).PerformClick()));

        [Fact]
        public void RefreshTable_FillsTheTableWithTheDatasetRows_AndClearTableEmptiesIt()
        {
            var sheet = Table("region", "amount");
            sheet.Range("A2").Select();
            // Ten dataset rows plus the header give A1:B11.
            Assert.Empty(JobHost.Answer(() => host.Click("refreshTable")));
            Assert.Equal("$A$1:$B$11", sheet.ListObjects[1].Range.Address);
            Assert.Equal(new object[] { "North", 120.5, "East", 75.0 }, new[] { sheet.Range("A2").Value, sheet.Range("B2").Value, sheet.Range("A11").Value, sheet.Range("B11").Value });

            Assert.Empty(JobHost.Answer(() => host.Click("clearTable")));
            // Clearing shrinks the table back to one data row, which holds a single space and
            // keeps its binding in the ID, while the rows below are emptied.
            Assert.Equal("$A$1:$B$2", sheet.ListObjects[1].Range.Address);
            Assert.Equal(" ", sheet.Range("A2").Value);
            Assert.Null(sheet.Range("A3").Value);
            Assert.Contains("region", sheet.Range("A2").ID);
        }

        [Fact]
        public void RefreshTable_RefreshesThePivotTableOnTheSheet()
        {
            // The Excel stand-in takes pivot tables from a saved workbook, as the add-in never creates one.
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "pivot" + Guid.NewGuid().ToString("N") + ".xlsx");
            // Builds the usual table, then saves and closes it so the pivot definition can be
            // edited in the saved file.
            Table("region", "amount");
            host.App.ActiveWorkbook.SaveAs(path);
            host.App.ActiveWorkbook.Close(false);
            var doc = System.Xml.Linq.XDocument.Load(path);
            // A pivot named Pivot1 over Table1 with a region field and a "Sum of amount" field on
            // amount; it replaces the PivotTables element that the save wrote under Sheet.
            var x = System.Xml.Linq.XElement.Parse("<PivotTables><PivotTables><PivotTable name='Pivot1' source='Table1' range='1,5,2,6'>"
                + "<Field name='region' orientation='1' position='1' source='region' formula='' numberFormat='' multi='false' sortOrder='1' sortField='region'/>"
                + "<Field name='Sum of amount' orientation='4' position='1' source='amount' formula='' numberFormat='' multi='false' sortOrder='1' sortField='amount'/>"
                + "</PivotTable></PivotTables></PivotTables>");
            doc.Root.Element("Sheet").Element("PivotTables").ReplaceWith(x);
            doc.Save(path);
            // Saved outside the add-in, the workbook reads back as a group report: the licence has analysis reports only.
            Excel.Worksheet sheet = null;
            // Opening raises one message, answered Yes, and the sheet is captured inside the job.
            Assert.Single(JobHost.Answer(() => sheet = (Excel.Worksheet)host.App.Workbooks.Open(path).Sheets[1], null, 0, DialogResult.Yes));
            sheet.Range("A2").Select();
            Assert.Empty(JobHost.Answer(() => host.Click("refreshTable")));
            Assert.Equal("$A$1:$B$11", sheet.ListObjects[1].Range.Address);
            var pivot = (Excel.PivotTable)sheet.PivotTables("Pivot1");
            int last = pivot.TableRange1.Rows.Count;
            // The pivot's last row is its grand total, which after the refresh must equal the sum
            // of B2:B11 to six decimal places.
            Assert.Equal("Grand Total", pivot.TableRange1.Cells[last, 1].Value);
            Assert.Equal(Enumerable.Range(2, 10).Sum(r => (double)sheet.Cells[r, 2].Value), (double)pivot.TableRange1.Cells[last, 2].Value, 6);
        }

        [Fact]
        public void RefreshDataSet_FillsOnlyTheTableAtTheCursor_WithTheStoredParameterValues()
        {
            var sheet = Table("region", "amount");
            sheet.Range("D1").Value = "product";
            sheet.Range("D2").ID = Bind("product");
            // A second, unfilled table in D1:D2 checks that refreshDataSet touches only the table
            // at the cursor.
            sheet.ListObjects.Add(NetOffice.ExcelApi.Enums.XlListObjectSourceType.xlSrcRange, sheet.Range("D1:D2"), "", NetOffice.ExcelApi.Enums.XlYesNoGuess.xlYes);
            // First all ten rows, formatted; the filtered refresh below shrinks the table to four.
            sheet.Range("A2").Select();
            Assert.Empty(JobHost.Answer(() => host.Click("refreshDataSet")));
            Assert.Equal("$A$1:$B$11", sheet.ListObjects[1].Range.Address);
            // Formats the filled rows so the later shrink can show what happens to formats.
            sheet.Range("B2:B11").NumberFormat = "0.00";
            // The stored parameter values set Region to South, which refreshDataSet applies; the
            // filtered result has four rows, A1:B5.
            host.Addin.GetWorkbookBindData(host.App.ActiveWorkbook).ExecParamsInfo =
                "{\"Region\":{\"id\":\"PARAM.BV_SALES.P_REGION\",\"alias\":\"Region\",\"values\":{\"value\":\"South\",\"displayValue\":\"South\"}}}";
            sheet.Range("A2").Select();
            Assert.Empty(JobHost.Answer(() => host.Click("refreshDataSet")));
            Assert.Equal("$A$1:$B$5", sheet.ListObjects[1].Range.Address);
            Assert.Equal(new object[] { "South", "South" }, new[] { sheet.Range("A2").Value, sheet.Range("A5").Value });
            // The last kept row keeps its format; only the rows below it are cleared.
            Assert.Equal(new object[] { "150.00", "" }, new object[] { sheet.Range("B5").Text, sheet.Range("B6").Text });
            Assert.Equal("$D$1:$D$2", sheet.ListObjects[2].Range.Address);
            // The second table is neither filled nor resized.
            Assert.Null(sheet.Range("D2").Value);
        }

        [Fact]
        public void RefreshAllTable_SavesTheReport_ThenStopsWhereTheParameterPanelHasNoWebView2()
        {
            var sheet = Table("region", "amount");
            sheet.Range("A2").Select();
            var errors = new List<string>();
            // Answers each form the job shows. The save dialog gets a name and OK, so the job can
            // carry on. Any form whose type name begins "ServerException" is recorded and closed,
            // so the test fails naming it.
            JobHost.Answer(() => host.Click("refreshAllTable"), f =>
            {
                if (f is WordAddInBase.DocEdit.SaveDocDialog save)
                {
                    save.FileName = "analysis1";
                    Click(f, "buttonOK");
                }
                else if (f.GetType().Name.StartsWith("ServerException"))
                {
                    errors.Add(f.GetType().Name);
                    f.BeginInvoke((Action)(() => f.Close()));
                }
            });
            Assert.Empty(errors);
            // The save gave the workbook a report id, and the server returns a definition for it.
            string id = host.Addin.GetWorkbookBindData(host.App.ActiveWorkbook).ReportId;
            Assert.NotNull(new Talsarix.WebClient.Http.SpreadSheetReportModuleService(host.Addin.WebConnect).getReportDefinedXml(id));
            // The table is left unfilled, at its header and bound row.
            Assert.Equal("$A$1:$B$2", sheet.ListObjects[1].Range.Address);
        }

        [Fact]
        public void ClearTables_AreRefusedForATableThatMixesDatasets()
        {
            var sheet = Table("region", "amount");
            // Column B now binds another dataset, so the table mixes two.
            sheet.Range("B2").ID = Bind("qty", "BV_OTHER");
            sheet.Range("A3").Value = "kept";
            // A3 becomes a plain data row that a clear would empty.
            sheet.ListObjects[1].Resize(sheet.Range("A1:B3"));
            foreach (string job in new[] { "clearTable", "clearAllTable" })
            {
                var texts = JobHost.Answer(() => host.Click(job));
                // Each clear job is refused with exactly one message naming the sheet's table.
                Assert.Contains("Sheet1!Table", Assert.Single(texts));
            }
            Assert.Equal("kept", sheet.Range("A3").Value);
        }

        [Fact]
        public void AnalysisJobs_WithoutTheAnalysisLicence_SaySoAndLeaveTheTable()
        {
            var sheet = Table("region");
            // Set on the logged-in licence; Dispose resets it.
            LicenseHelper.License.HasExcelAnalysisLicense = false;
            foreach (string job in new[] { "refreshTable", "refreshDataSet", "refreshAllTable", "clearTable", "clearAllTable", "sheetSetting", "webSheetDisplay" })
                Assert.Single(JobHost.Answer(() => host.Click(job)));
            Assert.Equal("$A$1:$A$2", sheet.ListObjects[1].Range.Address);
            // Nothing was refreshed into the bound row.
            Assert.Null(sheet.Range("A2").Value);
        }

        [Fact]
        public void InsertColumns_AddATableColumnBesideTheCursor()
        {
            var sheet = Table("region", "amount");
            sheet.Range("B2").Select();
            // With the cursor in B, the new column goes to its right: region, amount, blank.
            host.Click("insertRightColumn");
            sheet.Range("A2").Select();
            // With the cursor in A, the new column goes to its left: blank, region, amount, blank,
            // so the table spans A1:D2.
            host.Click("insertLeftColumn");
            Assert.Equal("$A$1:$D$2", sheet.ListObjects[1].Range.Address);
            Assert.Contains("region", sheet.Range("B2").ID);
            Assert.Contains("amount", sheet.Range("C2").ID);
            // The inserted columns have no binding, and the bound ones keep theirs in their new
            // places.
            Assert.True(string.IsNullOrEmpty(sheet.Range("A2").ID) && string.IsNullOrEmpty(sheet.Range("D2").ID));
        }

        [Fact]
        public void RefreshTable_AfterInsertedColumns_LeavesThemBlankAndTheBoundColumnsInPlace()
        {
            var sheet = Table("region", "product", "amount");
            sheet.Range("A2").Select();
            // Filled first, so the columns are inserted into a ten-row table.
            host.Click("refreshTable");
            // The cursor is still in A2, so a blank column goes left of region and shifts region,
            // product and amount to B, C and D.
            host.Click("insertLeftColumn");
            sheet.Range("C2").Select();
            // C2 now holds product, so the blank goes into D and amount moves to E.
            host.Click("insertRightColumn");
            Assert.Empty(JobHost.Answer(() => host.Click("refreshTable")));
            Assert.Equal("$A$1:$E$11", sheet.ListObjects[1].Range.Address);
            // Row 2 reads blank, North, Tea, blank, 120.5, because the refresh fills only bound
            // columns.
            Assert.Equal(new object[] { null, "North", "Tea", null, 120.5 }, Enumerable.Range(1, 5).Select(c => sheet.Cells[2, c].Value).ToArray());
        }

        [Fact]
        public void SheetSetting_StoresRowsPerPageInThePageConfig()
        {
            Table("region");
            JobHost.Answer(() => host.Click("sheetSetting"), f =>
            {
                Find<TextBox>(f, "textBoxRowsPerPage").Text = "50";
                Click(f, "buttonOK");
            });
            // A new form reading the workbook shows the value was stored in the workbook, not only
            // in the dialog.
            var config = new PageConfigForm();
            config.Init(host.App.ActiveWorkbook);
            Assert.Equal(50, config.PageConfig.RowsPerPage);
        }

        [Fact]
        public void WebSheetHidden_StoresTheHiddenSheets_AndKeepsAtLeastOneShown()
        {
            var first = Table("region");
            var wb = host.App.ActiveWorkbook;
            // Worksheets.Add activates the new sheet, so the first sheet is activated again before
            // the jobs run.
            string second = ((Excel.Worksheet)wb.Worksheets.Add()).Name;
            first.Activate();
            var data = host.Addin.GetWorkbookBindData(wb);
            // Writes "true" or "false" as text into the grid's second column: other for the added
            // sheet and one for every other row. For example, show("webSheetDisplay", true, false)
            // marks the first sheet true and the added one false.
            Func<string, bool, bool, List<string>> show = (job, one, other) => JobHost.Answer(() => host.Click(job), f =>
            {
                foreach (DataGridViewRow row in Find<DataGridView>(f, "dataGridView1").Rows)
                    row.Cells[1].Value = ((string)row.Cells[0].Value == second ? other : one).ToString().ToLower();
                // A refused OK leaves the form open: it is then cancelled.
                f.BeginInvoke((Action)(() => { Find<Button>(f, "buttonOK").PerformClick(); if (f.Visible) Find<Button>(f, "buttonCancel").PerformClick(); }));
            });
            Assert.Empty(show("webSheetDisplay", true, false));
            // The added sheet, marked false in the display grid, is stored as hidden, and the
            // first sheet as shown.
            Assert.True(data.WebSheetHidden[second]);
            Assert.False(data.WebSheetHidden[first.Name]);
            // Marking both sheets false is refused with one message, and the stored flags keep
            // their earlier values.
            Assert.Single(show("webSheetHiddenEdit", false, false));
            Assert.True(data.WebSheetHidden[second]);
            Assert.False(data.WebSheetHidden[first.Name]);
        }

        [Fact]
        public void SheetChange_TurnsTextFormattedEqualsCellsInATableIntoFormulas()
        {
            var sheet = Table("region", "amount");
            sheet.Range("C1").Value = "calc";
            // Widens the table to take column C, so C2 lies inside it while E2 stays outside.
            sheet.ListObjects[1].Resize(sheet.Range("A1:C2"));
            var cell = sheet.Range("C2");
            cell.NumberFormat = "@";
            cell.Value = "=B2*2";
            // Inside the table, the text format is switched to General and the typed text becomes
            // a formula.
            Assert.Equal("General", cell.NumberFormat);
            Assert.Equal("=B2*2", cell.Formula);
            Assert.True((bool)cell.HasFormula);
            var outside = sheet.Range("E2");
            outside.NumberFormat = "@";
            outside.Value = "=B2";
            // Outside any table, the same entry stays text.
            Assert.False((bool)outside.HasFormula);
        }

        [Fact]
        public void Pane_DropsAugmentedFieldsAsAnAnalysisTable_ThatConvertsToASelfQuery()
        {
            var sheet = (Excel.Worksheet)host.App.Workbooks.Add().Sheets[1];
            host.Drop(sheet.Range("B2"), "INDEX_VIEW.IV_SALES.region", "INDEX_VIEW.IV_SALES.amount");
            // The insert-direction menu sits in a static field of WindowHelper and is reached by
            // reflection; clicking L2R completes the drop.
            var menu = (ContextMenuStrip)typeof(ExcelAddin).Assembly.GetType("SeldeRia.Helper.WindowHelper").GetField("_insertDirPopmenu").GetValue(null);
            Assert.Empty(JobHost.Answer(() => ((ToolStripMenuItem)menu.Items["L2R"]).PerformClick()));
            // The drop builds a table over B2:C3, with its header in row 2 and its bound row in
            // row 3.
            Assert.Equal("$B$2:$C$3", sheet.ListObjects[1].Range.Address);
            string fieldId = JsonConvert.DeserializeObject<DatasetField>(sheet.Range("C3").ID).Field.Id;
            sheet.Range("C3").Select();
            SelfQueryHelper.GetShowSystemDataset(host.Addin.WebConnect, null);
            var forms = new List<string>();
            // Any form this job opens is recorded and closed, so the empty list shows that
            // locating the field needed none.
            Assert.Empty(JobHost.Answer(() => host.Click("fieldLocation1"), f => { forms.Add(f.Text); f.BeginInvoke((Action)f.Close); }));
            Assert.Empty(forms);
            var tree = (MWControlSuite.MWTreeView)Find<MultiSelectResourceControl>(host.Pane, "multiSelectResourceControl1").TreeView;
            Assert.Contains(fieldId, tree.SelNodes.Values.Cast<MWControlSuite.MWTreeNodeWrapper>().Select(w => ((WordAddInBase.Tree.AsyncTreeNode)w.Node).NodeId));
            // The conversion raises two messages, both answered Yes.
            Assert.Equal(2, JobHost.Answer(() => host.Click("convertAugmentedToSelfQuery"), null, 2, DialogResult.Yes).Count);
            var query = Assert.Single(host.Addin.GetWorkbookBindData(host.App.ActiveWorkbook).SelfQuerys.Values);
            Assert.Equal(new[] { "INDEX_VIEW.IV_SALES.amount", "INDEX_VIEW.IV_SALES.region" }, query.fields.Select(f => f.referenceFieldId).OrderBy(f => f));
            // C3's binding now points at the new self query instead of the augmented dataset.
            Assert.Equal(query.id, JsonConvert.DeserializeObject<DatasetField>(sheet.Range("C3").ID).BizView.Id);

            Assert.Empty(JobHost.Answer(() => host.Click("refreshTable")));
            // Ten rows under the header in row 2 give B2:C12.
            Assert.Equal("$B$2:$C$12", sheet.ListObjects[1].Range.Address);
            // The dropped fields' column order is the tree selection's, either way round.
            int region = sheet.Range("B3").Value is string ? 2 : 3;
            Assert.Equal(new object[] { "North", 120.5, "East", 75.0 }, new[] { sheet.Cells[3, region].Value, sheet.Cells[3, 5 - region].Value, sheet.Cells[12, region].Value, sheet.Cells[12, 5 - region].Value });
        }

        [Fact]
        public void ConvertAugmentedToSelfQuery_RebindsTheCellsToANewSelfQuery_AfterAYes()
        {
            var sheet = (Excel.Worksheet)host.App.Workbooks.Add().Sheets[1];
            // Row and Column match A2, where the binding is written.
            var field = new DatasetField { Field = new ResObject { Id = "INDEX_VIEW.IV_SALES.amount", Name = "amount", Alias = "Amount" },
                BizView = new ResObject { Id = "IV_SALES", Name = "sales_index", Alias = "Sales index" }, ExtensionDir = ExtensionDirection.TopToBottom, Row = 2, Column = 1 };
            string id = JsonConvert.SerializeObject(field);
            sheet.Range("A2").ID = id;
            // Answered No, the conversion raises one message and leaves the binding as it was.
            Assert.Single(JobHost.Answer(() => host.Click("convertAugmentedToSelfQuery"), null, 1, DialogResult.No));
            Assert.Equal(id, sheet.Range("A2").ID);
            // A chart on the dataset, sorted by a field it doesn't show.
            string png = System.IO.Path.GetTempFileName();
            // GetTempFileName creates an empty file, which is overwritten with a 4×4 PNG for
            // AddPicture.
            using (var bmp = new System.Drawing.Bitmap(4, 4)) bmp.Save(png, System.Drawing.Imaging.ImageFormat.Png);
            // The picture is not linked but saved with the document at its own size, so the
            // temporary file can be deleted straight after.
            var picture = sheet.Shapes.AddPicture(png, NetOffice.OfficeApi.Enums.MsoTriState.msoFalse, NetOffice.OfficeApi.Enums.MsoTriState.msoTrue, 10, 10, -1, -1);
            System.IO.File.Delete(png);
            var chart = new SeldeRia.ECharts.EChartsField { ChartOption = "{\"chartDatas\":{\"datasetMode\":\"true\",\"fieldList\":[{\"id\":\"INDEX_VIEW.IV_SALES.amount\"}]},"
                + "\"dataProcessing\":{\"sort\":{\"sortField\":\"INDEX_VIEW.IV_SALES.region\"}}}" };
            // Registered under the picture's shape ID, which ties the chart options to that shape.
            host.Addin.GetEChartsPictures(sheet)[picture.ID] = chart;

            // This time two messages are raised, both answered Yes.
            Assert.Equal(2, JobHost.Answer(() => host.Click("convertAugmentedToSelfQuery"), null, 2, DialogResult.Yes).Count);
            var data = host.Addin.GetWorkbookBindData(host.App.ActiveWorkbook);
            // The conversion set the chart's DatasetId to the key of the query made for it.
            var chartQuery = data.SelfQuerys[chart.DatasetId];
            // The chart's query holds the sort field too, in its stored definition and in the folder tree.
            Assert.Equal(new[] { "INDEX_VIEW.IV_SALES.amount", "INDEX_VIEW.IV_SALES.region" },
                JsonConvert.DeserializeObject<SeldeRia.Module.SelfQuery>((string)chartQuery.queryDefine).fields.Select(f => f.referenceFieldId));
            Assert.Equal(2, data.SelfQueryFolder.Tables["t_folder"].Select("parentid = '" + chartQuery.id + "'").Length);
            // The remaining query, made for the cell, holds only amount.
            var query = Assert.Single(data.SelfQuerys.Values, q => q != chartQuery);
            Assert.Equal("IV_SALES", query.viewId);
            Assert.Equal("INDEX_VIEW.IV_SALES.amount", Assert.Single(query.fields).referenceFieldId);
            var bound = JsonConvert.DeserializeObject<DatasetField>(sheet.Range("A2").ID);
            // A2 is rebound to the new query's id and to its field's id.
            Assert.Equal(new[] { query.id, query.fields[0].id }, new[] { bound.BizView.Id, bound.Field.Id });
            // The workbook is flagged as a self-query report, stored as the string "true".
            Assert.Equal("true", data.IsSelfQueryReport);
        }
    }
}
