/*
 * Tests that drive the add-in's ribbon buttons against an Excel session held by the shared JobHost
 * fixture. Most tests follow the same pattern. Design builds a bound design workbook. Click
 * presses a button and answers the dialogs it raises. Cells reads values back from the active
 * workbook. The fixture outlives each test, so the constructor logs in before every test. Dispose
 * closes every workbook, logs out and clears the licence, so that no workbook, session or licence
 * carries over.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeldeRia;
using SeldeRia.Helper;
using SeldeRia.Module;
using Talsarix.WebClient.Data;
using WordAddInBase.DocEdit;
using Xunit;
using Excel = NetOffice.ExcelApi;

namespace Tests.Jobs
{
    /// <summary>Run a report in Excel, page it, reset it, write results back.</summary>
    public class RunTests : IClassFixture<JobHost>, IDisposable
    {
        /// <summary>
        /// Shared across all tests in the class; its App and Addin keep their state between tests,
        /// so Dispose has to undo each test's changes.
        /// </summary>
        private readonly JobHost host;

        public RunTests(JobHost host)
        {
            this.host = host;
            // xUnit builds a new instance for each test, so every test starts logged in with the
            // spreadsheet function and the three report licences.
            host.LogIn(new[] { "CUSTOM_DISPLAYCUSTOM_SPREADSHEET" }, "SpreadSheet", "GroupReport", "ListReport");
        }

        public void Dispose()
        {
            // Excel events are off while closing, so the add-in's workbook handlers don't react to
            // each close; Close(false) discards unsaved edits. Events are turned back on for the
            // next test.
            host.App.EnableEvents = false;
            // ToList takes a snapshot first, because closing a workbook changes the Workbooks
            // collection being enumerated.
            foreach (Excel.Workbook wb in host.App.Workbooks.Cast<Excel.Workbook>().ToList()) wb.Close(false);
            host.App.EnableEvents = true;
            // Logging out and then clearing the licence means a later test that logs in with other
            // functions starts with no leftover licence.
            host.Addin.doLogout();
            LicenseHelper.License = null;
        }

        /// <summary>A new design workbook of the type: a title, then in row 2 the cells bound to the sales fields (name, type), extending down.</summary>
        private Excel.Workbook Design(ReportType type, params object[] cells)
        {
            // A1 gets a title, and each (name, DataConfigType) pair in cells binds one cell of row
            // 2. The pairs fill columns from A onward.
            Excel.Workbook wb = host.App.Workbooks.Add();
            var sheet = (Excel.Worksheet)wb.Sheets[1];
            sheet.Range("A1").Value = "Sales";
            // Steps over the pairs, so cells must alternate field name and type. The column is 'A'
            // + i/2: with i = 2 that gives 'B', so the second pair ("amount") binds B2.
            for (int i = 0; i < cells.Length; i += 2)
            {
                // The field id is "BizViewOutField.BV_SALES." plus the name, e.g.
                // "BizViewOutField.BV_SALES.region". The reset tests compare against this id to
                // show that a design was reloaded.
                var field = new DatasetField { Field = new ResObject { Id = "BizViewOutField.BV_SALES." + cells[i], Name = (string)cells[i], Alias = (string)cells[i] },
                    BizView = new ResObject { Id = "BV_SALES", Name = "sales_data", Alias = "Sales data" }, ExtensionDir = ExtensionDirection.TopToBottom };
                field.DataConfig.Type = (DataConfigType)cells[i + 1];
                // The binding is stored as JSON in the cell's ID property. Other tests deserialize
                // it from the same property to read or rewrite a binding.
                sheet.Range((char)('A' + i / 2) + "2").ID = JsonConvert.SerializeObject(field);
            }
            host.Addin.GetWorkbookBindData(wb).ReportType = type;
            // Only list reports get a page layout: 4 rows per page, which the paging test relies
            // on for its page count and row positions.
            if (type == ReportType.LIST) host.Addin.GetWorkbookBindData(wb).ParamLayout = "<Settings><PageSetting reportType=\"LIST\" rowsPerPage=\"4\"/></Settings>";
            return wb;
        }

        /// <summary>Clicks the button; a save dialog saves the design as name; returns the message boxes' texts.</summary>
        private List<string> Click(string button, string name = "run", params DialogResult[] answers)
        {
            // Collects every form that is neither the save dialog nor the parameter form; any
            // entry fails the test at the Assert.Empty below.
            var other = new List<string>();
            var texts = JobHost.Answer(() => host.Click(button), form =>
            {
                if (form is SaveDocDialog dlg)
                {
                    dlg.FileName = name;
                    // OK is clicked through BeginInvoke, so the click is posted to the form's
                    // message queue instead of running inside this callback.
                    form.BeginInvoke((Action)(() => ((Button)form.Controls.Find("buttonOK", true).Single()).PerformClick()));
                    return;
                }
                // Without the WebView2 runtime the parameter form closes itself.
                if (form is SeldeRia.ParameterSetting.ParameterSettingForm) return;
                // Records the form's type and the texts of its controls and their direct children,
                // one level deep, so a failing assertion shows what appeared.
                other.Add(form.GetType().Name + ": " + string.Join(" / ", form.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(c.Controls.Cast<Control>())).Select(c => c.Text)));
                form.BeginInvoke((Action)form.Close);
            }, 0, answers);
            // The list of message-box texts is returned only when no unexpected form came up.
            Assert.Empty(other);
            return texts;
        }

        private static string[] Cells(Excel.Workbook wb, string from, string to)
        {
            // Excel enumerates a multi-column range row by row, so A1:B5 gives A1, B1, A2, B2 and
            // so on. Convert.ToString turns an empty cell's null into "", and numbers come back as
            // text such as "401".
            return ((Excel.Worksheet)wb.Sheets[1]).Range(from + ":" + to).Cells.Cast<Excel.Range>().Select(c => Convert.ToString(c.Value)).ToArray();
        }

        [Fact]
        public void ExecExcel_SavesTheDesign_OpensItsFilledResult_RunsTheSnapshot()
        {
            // An empty workbook is saved under the macro book's name in the data folder. This
            // makes the run find it, unlike the later tests that see ExcelAddin_XlsbFileNotExist.
            string macroBook = Path.Combine(host.DataDir, "SpreadsheetReportExcelAddIn.XLSB");
            Directory.CreateDirectory(host.DataDir);
            host.App.Workbooks.Add().SaveAs(macroBook);
            int snapshots = 0;
            // The lambda counts calls: the pre-increment makes the result true after the first
            // call, so the macro always reports success.
            host.App.Macros["SSR_Exec_Snapshot"] = args => ++snapshots > 0;
            Excel.Workbook design = Design(ReportType.GROUP, "region", DataConfigType.Group, "amount", DataConfigType.Aggregation);

            // With the macro book in place the run shows no message box at all.
            Assert.Empty(Click("execExcel", "run1"));
            Excel.Workbook result = host.App.ActiveWorkbook;
            WorkbookBindData data = host.Addin.GetWorkbookBindData(result);
            // Read row by row: the title and an empty B1, three region/amount rows, then an empty
            // row 5.
            Assert.Equal(new[] { "Sales", "", "North", "401", "South", "445", "East", "135", "", "" }, Cells(result, "A1", "B5"));
            // The result is saved as the given name, the executed-result text and page number 1.
            Assert.EndsWith("run1_" + SeldaRa.ExcelAddin_ExecutedResult + "_1.xlsx", result.FullName);
            // The result keeps the design's id as DesignReportId, has no ReportId of its own and
            // carries the executed file bytes.
            Assert.Equal(host.Addin.GetWorkbookBindData(design).ReportId, data.DesignReportId);
            Assert.Null(data.ReportId);
            Assert.NotNull(data.execExcelFileByte);
            // After the run the design's window is hidden, and the snapshot macro has run once.
            Assert.False(design.Windows[1].Visible);
            Assert.Equal(1, snapshots);
            Assert.Equal("SeldeRia2007", host.Addin.RibbionUi.ActiveTab);
        }

        [Fact]
        public void ExecExcel_FiltersByTheStoredParameterValues_TheParameterFormNeedsWebView2()
        {
            Excel.Workbook design = Design(ReportType.GROUP, "region", DataConfigType.Group, "qty", DataConfigType.Aggregation);
            // The stored parameters pick Month = Feb, so the quantities below are February's.
            host.Addin.GetWorkbookBindData(design).ExecParamsInfo = "{\"Month\":{\"paramId\":\"PARAM.BV_SALES.P_MONTH\",\"alias\":\"Month\",\"isDefault\":false,\"values\":{\"value\":\"Feb\",\"displayValue\":\"Feb\"}}}";
            // Without the macro book the run still fills the result, but reports one
            // XlsbFileNotExist message.
            Assert.Equal(new[] { SeldaRa.ExcelAddin_XlsbFileNotExist }, Click("execExcel", "run2"));
            Assert.Equal(new[] { "North", "20", "South", "22", "East", "7" }, Cells(host.App.ActiveWorkbook, "A2", "B4"));

            // Without the WebView2 runtime the parameter form closes itself: the run stops there.
            host.App.ActiveWorkbook.Close(false);
            design.Activate();
            int books = host.App.Workbooks.Count;
            Click("execExcelWithParams");
            Assert.Equal(books, host.App.Workbooks.Count);
            Assert.Equal(design, host.App.ActiveWorkbook);
        }

        [Fact]
        public void ExecExcel_FillsCellsBoundToASelfQuery_WithTheRowsOfItsDataset()
        {
            Excel.Workbook design = Design(ReportType.GROUP, "region", DataConfigType.Group, "amount", DataConfigType.Aggregation);
            var sheet = (Excel.Worksheet)design.Sheets[1];
            // Rebinds A2 and B2 to the index view IV_SALES, setting each field's row and column to
            // its own cell.
            for (int column = 1; column <= 2; column++)
            {
                var cell = (Excel.Range)sheet.Cells[2, column];
                var field = JsonConvert.DeserializeObject<DatasetField>(cell.ID);
                field.Field.Id = "INDEX_VIEW.IV_SALES." + field.Field.Name;
                field.BizView = new ResObject { Id = "IV_SALES", Name = "sales_index", Alias = "Sales index" };
                field.Row = 2;
                field.Column = column;
                cell.ID = JsonConvert.SerializeObject(field);
            }
            // The conversion asks two questions, both answered Yes. B2's field id then starts with
            // "BIZVIEWELEMENT.".
            Assert.Equal(2, JobHost.Answer(() => host.Click("convertAugmentedToSelfQuery"), null, 2, DialogResult.Yes).Count);
            Assert.StartsWith("BIZVIEWELEMENT.", JsonConvert.DeserializeObject<DatasetField>(sheet.Range("B2").ID).Field.Id);

            Assert.Equal(new[] { SeldaRa.ExcelAddin_XlsbFileNotExist }, Click("execExcel", "run5"));
            // The converted query yields the same sums as the plain run in the first test.
            Assert.Equal(new[] { "North", "401", "South", "445", "East", "135" }, Cells(host.App.ActiveWorkbook, "A2", "B4"));
        }

        [Fact]
        public void ListResult_PagesByItsRowsPerPage_EachPageReplacingTheLast()
        {
            // Three list columns with the 4 rows per page set in Design. The result has 3 pages,
            // and page 1 fills rows 2 to 5.
            Design(ReportType.LIST, "region", DataConfigType.List, "product", DataConfigType.List, "amount", DataConfigType.List);
            Click("execExcel", "list");
            WorkbookBindData data = host.Addin.GetWorkbookBindData(host.App.ActiveWorkbook);
            Assert.Equal(3, data.TotalPage);
            Assert.Equal("TalsarixExcelResult", host.Addin.RibbionUi.ActiveTab);
            Assert.Equal(new[] { "North", "Tea", "120.5" }, Cells(host.App.ActiveWorkbook, "A2", "C2"));
            Assert.Equal(new[] { "South", "Coffee", "130" }, Cells(host.App.ActiveWorkbook, "A5", "C5"));
            int books = host.App.Workbooks.Count;

            Click("NextPage");
            Click("NextPage");
            // Two NextPage clicks reach page 3, which has only two rows; row 4 reads empty.
            Assert.Equal(new[] { "East", "Tea", "60", "East", "Coffee", "75", "", "", "" }, Cells(host.App.ActiveWorkbook, "A2", "C4"));
            Assert.EndsWith("_3.xlsx", host.App.ActiveWorkbook.Name);
            // Stepping back from page 3 shows page 2, where PageId reads 1. The workbook count is
            // unchanged, so each page replaces the result workbook instead of adding one.
            Click("PrevPage");
            Assert.Equal(new[] { "North", "Tea", "110" }, Cells(host.App.ActiveWorkbook, "A2", "C2"));
            Assert.Equal(1, host.Addin.GetWorkbookBindData(host.App.ActiveWorkbook).PageId);
            Assert.Equal(books, host.App.Workbooks.Count);
        }

        [Fact]
        public void Reset_OnAResult_AsksThenReloadsTheDesign_CancelKeepsTheResult()
        {
            Design(ReportType.GROUP, "region", DataConfigType.Group);
            Click("execExcel", "reset");
            Excel.Workbook result = host.App.ActiveWorkbook;
            string designId = host.Addin.GetWorkbookBindData(result).DesignReportId;
            // Marking the result unsaved makes reset ask ExcelAddin_Reload before reloading.
            result.Saved = false;

            // Cancel keeps the result: A2 still holds the value North.
            Assert.Equal(new[] { SeldaRa.ExcelAddin_Reload }, Click("reset", null, DialogResult.Cancel));
            Assert.Equal("North", Cells(result, "A2", "A2")[0]);

            // Answering No still reloads the design. A2 is bound again to the region field, and
            // the reloaded workbook's ReportId equals the result's DesignReportId.
            Assert.Equal(new[] { SeldaRa.ExcelAddin_Reload }, Click("resetExcel", null, DialogResult.No));
            Excel.Range bound = ((Excel.Worksheet)host.App.ActiveWorkbook.Sheets[1]).Range("A2");
            Assert.Equal("BizViewOutField.BV_SALES.region", JsonConvert.DeserializeObject<DatasetField>(bound.ID).Field.Id);
            Assert.Equal(designId, host.Addin.GetWorkbookBindData(host.App.ActiveWorkbook).ReportId);
        }

        [Fact]
        public void ResetAndApplyChart_WithoutCharts_AsksNothing_KeepsTheValuesUnderTheDesign()
        {
            Design(ReportType.GROUP, "region", DataConfigType.Group);
            Click("execExcel", "applyChart");
            // Without charts no question is asked. The values stay in the cells (South in A3)
            // while A2 carries the binding again.
            Assert.Empty(Click("resetAndApplyChart"));
            var sheet = (Excel.Worksheet)host.App.ActiveWorkbook.Sheets[1];
            Assert.Equal("South", sheet.Range("A3").Value);
            Assert.Equal("BizViewOutField.BV_SALES.region", JsonConvert.DeserializeObject<DatasetField>(sheet.Range("A2").ID).Field.Id);
        }

        [Fact]
        public void Upload_WritesTheEditedResultBack_AndRunsAgain()
        {
            Design(ReportType.GROUP, "region", DataConfigType.Group, "amount", DataConfigType.Aggregation);
            Click("execExcel", "upload");
            ((Excel.Worksheet)host.App.ActiveWorkbook.Sheets[1]).Range("B3").Value = 999.0;

            // The two queued answers are OK, then Yes; the first message is SaveSuccess. After the
            // rerun B3 shows 999.
            var texts = Click("upload", "upload", DialogResult.OK, DialogResult.Yes);
            Assert.Equal(SeldaRa.SaveSuccess, texts[0]);
            Assert.Equal(new[] { "North", "401", "South", "999" }, Cells(host.App.ActiveWorkbook, "A2", "B3"));
        }

        [Fact]
        public void CtrlS_OnAResult_UploadsFromTheSecondSave_OnlyWhenTheServerAllowsWriteBack()
        {
            Design(ReportType.GROUP, "region", DataConfigType.Group, "amount", DataConfigType.Aggregation);
            Click("execExcel", "ctrls");
            Excel.Workbook result = host.App.ActiveWorkbook;
            ((Excel.Worksheet)result.Sheets[1]).Range("B4").Value = 1.0;
            // The first save of the result shows no message.
            Assert.Empty(JobHost.Answer(() => result.Save()));

            // With write-back switched off in the cached system configs, a later save shows
            // nothing either. The setting is then switched back on.
            CacheManager.SystemConfigs[SystemConfigProvider.SPREAD_SHEET_REPORT_ALLOW_WRITEBACK] = new SystemConfig<bool> { Value = false };
            Assert.Empty(JobHost.Answer(() => result.Save()));
            CacheManager.SystemConfigs[SystemConfigProvider.SPREAD_SHEET_REPORT_ALLOW_WRITEBACK] = new SystemConfig<bool> { Value = true };

            // With write-back allowed the save uploads: SaveSuccess, and after the rerun East's
            // amount reads 1.
            Assert.Equal(SeldaRa.SaveSuccess, JobHost.Answer(() => result.Save(), null, 0, DialogResult.OK, DialogResult.Yes)[0]);
            Assert.Equal(new[] { "East", "1" }, Cells(host.App.ActiveWorkbook, "A4", "B4"));
        }
    }
}
