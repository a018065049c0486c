/*
 * Tests the add-in's page-setting, region, parameter-layout, broadcast and parameter-value ribbon
 * jobs against the shared JobHost. Each test builds a fresh design workbook whose A2 carries a
 * serialized DatasetField in its ID, then clicks a job through Click<T>. Click<T> hands the job's
 * dialog of the expected type to a driving action and closes any other modal form that is still
 * open after 2 s. The test then reads back the workbook's bind data and a freshly read PageConfig.
 * The constructor logs in before each test, and Dispose restores the shared add-in and Excel state
 * for the next one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeldeRia;
using SeldeRia.Helper;
using SeldeRia.Module;
using Talsarix.WebClient.Http;
using WordAddInBase.DocEdit;
using Xunit;
using Excel = NetOffice.ExcelApi;

namespace Tests.Jobs
{
    /// <summary>Parameter defaults, layout and broadcast; page settings, regions and hidden regions.</summary>
    public class ParamPageTests : IClassFixture<JobHost>, IDisposable
    {
        private readonly JobHost host;

        public ParamPageTests(JobHost host)
        {
            this.host = host;
            // xUnit builds a new instance of this class for every test while the JobHost fixture
            // is shared, so this login runs before each test and Dispose undoes it afterwards.
            host.LogIn(new[] { "CUSTOM_DISPLAYCUSTOM_SPREADSHEET" }, "SpreadSheet", "GroupReport", "ListReport");
        }

        public void Dispose()
        {
            // Events are off while closing so the add-in's workbook handlers do not run; closing
            // with false discards changes, and ToList snapshots the collection because closing a
            // workbook changes it.
            host.App.EnableEvents = false;
            foreach (Excel.Workbook wb in host.App.Workbooks.Cast<Excel.Workbook>().ToList()) wb.Close(false);
            host.App.EnableEvents = true;
            host.App.InputBoxHandler = null;
            // Logout only when a login is in effect; clearing the licence object keeps flags a
            // test sets on it, such as HasExcelAnalysisLicense, from reaching the next test.
            if (host.Addin.WebConnect.hasLogging) host.Addin.doLogout();
            LicenseHelper.License = null;
        }

        /// <summary>
        /// Searches all descendants and throws unless exactly one control has that name, so a
        /// renamed or duplicated control fails the test at once.
        /// </summary>
        private static T Find<T>(Control c, string name) where T : Control => (T)c.Controls.Find(name, true).Single();

        /// <summary>A new design workbook: a title and A2 bound to the sales dataset's region as a group (parameters Region and Month).</summary>
        private Excel.Worksheet Design()
        {
            // The new workbook becomes the active one, which is what Data and Settings read.
            var sheet = (Excel.Worksheet)host.App.Workbooks.Add().Sheets[1];
            sheet.Range("A1").Value = "Sales";
            // The binding lives as JSON in the cell's ID; it starts as a Group, which the first
            // test expects to be rewritten as List when the report type changes.
            var field = new DatasetField { Field = new ResObject { Id = "BizViewOutField.BV_SALES.region", Name = "region", Alias = "Region" },
                BizView = new ResObject { Id = "BV_SALES", Name = "sales_data", Alias = "Sales data" }, ExtensionDir = ExtensionDirection.TopToBottom };
            field.DataConfig.Type = DataConfigType.Group;
            sheet.Range("A2").ID = JsonConvert.SerializeObject(field);
            return sheet;
        }

        /// <summary>
        /// Fetched anew on each access, so assertions see what a dialog has just written.
        /// </summary>
        private WorkbookBindData Data => host.Addin.GetWorkbookBindData(host.App.ActiveWorkbook);

        private PageConfig Settings()
        {
            // Read again on every call rather than cached, so each assertion reflects the workbook
            // after the last dialog closed.
            var config = new PageConfig();
            config.Read(host.App.ActiveWorkbook);
            return config;
        }

        /// <summary>Clicks the button; its dialog (of type T) is handed to drive, no other may stay open; returns the message boxes' texts.</summary>
        private List<string> Click<T>(string button, Action<T> drive, params DialogResult[] answers) where T : Form
        {
            // Names of forms that were still visible when their 2 s ran out; the Assert.Empty
            // below then fails listing them.
            var other = new List<string>();
            var texts = JobHost.Answer(() => host.Click(button), f =>
            {
                // Queued rather than run inside the timer tick, so the tick returns and later
                // ticks can still answer the message boxes the driven dialog opens.
                if (f is T form) f.BeginInvoke((Action)(() => drive(form)));
                else
                {
                    // Any other form must close itself (as those needing WebView2 do) within 2 s.
                    var t = new System.Windows.Forms.Timer { Interval = 2000 };
                    // Disposed on its first tick so it fires only once; a form that has already
                    // hidden itself is left alone.
                    t.Tick += (s, e) => { t.Dispose(); if (f.Visible) { other.Add(f.GetType().Name); f.Close(); } };
                    t.Start();
                }
            }, 0, answers);
            Assert.Empty(other);
            return texts;
        }

        /// <summary>
        /// Presses the dialog's own OK button, so its click handler's checks and saving run as for
        /// a user.
        /// </summary>
        private static void OK(Form f) => Find<Button>(f, "buttonOK").PerformClick();

        [Fact]
        public void PageConfig_SwitchesTheReportType_AfterAsking_ListConvertsTheBoundCells()
        {
            Excel.Worksheet sheet = Design();
            string warning = SeldaRa.PageConfigForm_ConvertReportTypeWarning;
            bool listAfterNo = true;
            // Two warnings: the first switch to list is answered No and must fall back to group
            // (listAfterNo stays false); the second is answered Yes.
            Assert.Equal(new[] { warning, warning }, Click<PageConfigForm>("pageConfig", f =>
            {
                var list = Find<RadioButton>(f, "radioButtonListReport");
                list.Checked = true;
                listAfterNo = list.Checked || !Find<RadioButton>(f, "radioButtonGroupReport").Checked;
                list.Checked = true;
                Find<RadioButton>(f, "radioButtonRowsPerPage").Checked = true;
                Find<TextBox>(f, "textBoxRowsPerPage").Text = "25";
                OK(f);
            }, DialogResult.No, DialogResult.Yes));
            Assert.False(listAfterNo);
            Assert.Equal(ReportType.LIST, Data.ReportType);
            Assert.True(Settings().ListReport);
            Assert.Equal(25, Settings().RowsPerPage);
            Assert.Equal(DataConfigType.List, JsonConvert.DeserializeObject<DatasetField>(sheet.Range("A2").ID).DataConfig.Type);

            // The Excel report option depends on this licence flag; one confirmation switches the
            // type and sets paging to 1.
            LicenseHelper.License.HasExcelAnalysisLicense = true;
            Click<PageConfigForm>("pageConfig", f => { Find<RadioButton>(f, "radioButtonExcelReport").Checked = true; OK(f); }, DialogResult.Yes);
            Assert.Equal(ReportType.EXCEL, Data.ReportType);
            Assert.True(Data.isExcelAnalysis);
            Assert.Equal(1, Settings().Paging);

            // Going back to group needs one Yes and clears the Excel analysis mark.
            Click<PageConfigForm>("pageConfig", f => { Find<RadioButton>(f, "radioButtonGroupReport").Checked = true; OK(f); }, DialogResult.Yes);
            Assert.Equal(ReportType.GROUP, Data.ReportType);
            Assert.False(Data.isExcelAnalysis);
            Assert.True(Settings().GroupReport);
        }

        [Fact]
        public void RegionsAndHiddenRegions_AreStored_AndFollowInsertedRowsAndARenamedSheet()
        {
            Excel.Worksheet sheet = Design();
            string pick = null;
            // Excel's InputBox keeps the message loop running while the user picks the cells.
            host.App.InputBoxHandler = (prompt, title, value, type) =>
            {
                // Pumps messages for about half a second before answering, so the dialog behind
                // the input box keeps running as it would while a user picks.
                for (int i = 0; i < 5; i++) { Thread.Sleep(100); Application.DoEvents(); }
                return sheet.Range(pick);
            };
            // Set before each click; the Add button's input box returns this range of the sheet.
            pick = "B2:C4";
            Click<RegionsForm>("regionSetting", f => { Find<Button>(f, "buttonAdd").PerformClick(); OK(f); });
            pick = "D5";
            Click<RegionsHideForm>("regionHideSetting", f => { Find<Button>(f, "buttonAdd").PerformClick(); OK(f); });
            // Regions are keyed by sheet name.
            Assert.Equal(new[] { "B2:C4" }, Settings().Regions["Sheet1"]);
            Assert.Equal(new[] { "D5" }, Settings().HideRegions["Sheet1"]);

            // A row inserted above moves B2:C4 to B3:C5 and D5 to D6, so the stored regions must
            // follow the cells.
            sheet.Range("A1").EntireRow.Insert();
            Assert.Equal(new[] { "B3:C5" }, Settings().Regions["Sheet1"]);
            Assert.Equal(new[] { "D6" }, Settings().HideRegions["Sheet1"]);

            // After the rename the regions are keyed by "Data", and the hide form lists the region
            // with its sheet prefix, "Data!D6".
            sheet.Name = "Data";
            var listed = new List<string>();
            Click<RegionsHideForm>("regionHideSetting", f =>
            {
                listed.AddRange(Find<ListBox>(f, "listBoxRegions").Items.Cast<object>().Select(o => o.ToString()));
                // Closed rather than confirmed, so this visit saves nothing.
                f.Close();
            });
            Assert.Equal(new[] { "Data!D6" }, listed);
            Assert.Equal(new[] { "B3:C5" }, Settings().Regions["Data"]);

            // Whole columns beyond Z follow an inserted column with all their letters.
            pick = "AA:AB";
            Click<RegionsForm>("regionSetting", f => { Find<Button>(f, "buttonAdd").PerformClick(); OK(f); });
            Assert.Equal(new[] { "B3:C5", "AA:AB" }, Settings().Regions["Data"]);
            sheet.Range("A1").EntireColumn.Insert();
            // Inserting column A shifts B3:C5 to C3:D5 and AA:AB to AB:AC, checking that
            // two-letter columns are moved as a whole.
            Assert.Equal(new[] { "C3:D5", "AB:AC" }, Settings().Regions["Data"]);
        }

        [Fact]
        public void ParamLayout_WritesTheGridAndAlignment_NewParametersAreAppended_BroadcastIsSaved()
        {
            Design();
            Click<ParamLayoutForm>("paramLayout", f => { Find<RadioButton>(f, "rbtnAlignCenter").Checked = true; OK(f); });
            // Each parameter stands in its own row with left item alignment; the centre choice is
            // stored separately as the ParamLayout align attribute.
            string layout = "[[{\"id\":\"PARAM.BV_SALES.P_REGION\",\"name\":\"Region\",\"alias\":\"Region\",\"colspan\":1,\"align\":\"left\"}],"
                + "[{\"id\":\"PARAM.BV_SALES.P_MONTH\",\"name\":\"Month\",\"alias\":\"Month\",\"colspan\":1,\"align\":\"left\"}]]";
            Assert.Contains("<Layout>" + layout + "</Layout>", Data.ParamLayout);
            Assert.Contains("<ParamLayout align=\"center\" />", Data.ParamLayout);

            // A layout saved before Month existed: the form places Month after Region and keeps the alignment.
            Data.ParamLayout = Data.ParamLayout.Replace(layout, layout.Substring(0, layout.IndexOf("],") + 1) + "]");
            bool center = false;
            // Reopening must show the saved centre alignment and, on OK, write Month back as the
            // second row.
            Click<ParamLayoutForm>("paramLayout", f => { center = Find<RadioButton>(f, "rbtnAlignCenter").Checked; OK(f); });
            Assert.True(center);
            Assert.Contains("<Layout>" + layout + "</Layout>", Data.ParamLayout);

            Click<ParamBroadcastForm>("paramValueBroadcast", f =>
            {
                Find<ComboBox>(f, "comboBoxSource").SelectedItem = "Month";
                // Item 0 of the targets is Region, as the asserted broadcast entry shows.
                Find<CheckedListBox>(f, "checkedListBoxTargets").SetItemChecked(0, true);
                OK(f);
            });
            Assert.Contains("<ParamBroadcast><Param alias=\"Month\"><Target alias=\"Region\" /></Param></ParamBroadcast>", Data.ParamLayout);
        }

        [Fact]
        public void ParamValueSetting_SavesTheReportFirst_TheWebFormNeedsWebView2_SelfQueryNeedsCells()
        {
            Design();
            // The parameter page is a server page in WebView2: without its runtime the form closes itself and nothing is set.
            Assert.Empty(Click<SaveDocDialog>("paramValueSetting", f => { f.FileName = "params"; OK(f); }));
            Assert.NotNull(Data.ReportId);
            Assert.Equal("params", new CatalogService(host.Addin.WebConnect).getCatalogElementById(Data.ReportId).name);
            // With the parameter page closed unused, no default parameters or DefaultParamSetting
            // are written.
            Assert.Null(Data.DefaultParamsInfo);
            Assert.DoesNotContain("DefaultParamSetting", Data.ParamLayout);

            // A self-query report with the augmented dataset licence defines its parameters on its query cells.
            Data.IsSelfQueryReport = "true";
            LicenseHelper.License.HasAugmentedDatasetLicense = true;
            // The design's only bound cell is not a query cell, so the job shows the no-cell
            // warning; a save dialog, if one appears, is closed unsaved.
            Assert.Equal(new[] { SeldaRa.FormParamDefine_NoCellFieldWarnning }, Click<SaveDocDialog>("paramValueSetting", f => f.Close()));
        }
    }
}
