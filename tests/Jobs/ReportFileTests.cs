/*
 * Drives the spreadsheet add-in's report file commands end to end against the JobHost fixture.
 * Ribbon clicks go through host.Click, and JobHost.Answer runs them while handler delegates answer
 * the modal dialogs they open. Results are checked in the Excel workbook and through the server's
 * report, catalog and template services. Each instance logs in with spreadsheet rights in its
 * constructor; Dispose logs out if still logged in, clears the license and data path, and disposes
 * the collected save dialogs. Published designs a workbook and saves it as a new report, giving
 * later steps an id to open, overwrite, delete, preview or reopen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeldeRia;
using SeldeRia.Helper;
using Talsarix.WebClient.Http;
using Talsarix.WebClient.Util;
using WordAddInBase.DocEdit;
using WordAddInBase.Tree;
using Xunit;
using Excel = NetOffice.ExcelApi;

namespace Tests.Jobs
{
    /// <summary>New, open, save, save as, template, definition XML, preview, parameter reference.</summary>
    public class ReportFileTests : IClassFixture<JobHost>, IDisposable
    {
        private readonly JobHost host;
        /// <summary>
        /// Save dialogs met by the handlers, kept here so Dispose can dispose each of them after
        /// the test.
        /// </summary>
        private readonly List<Form> dialogs = new List<Form>();

        public ReportFileTests(JobHost host)
        {
            this.host = host;
            // Local copies of opened reports are stored under this directory, which the open test
            // checks by path; Dispose sets it back to an empty string.
            GlobalConfig.Settings.DataPath = host.DataDir;
            // Logs in before each test with the custom display right and the three report modules,
            // so the ribbon commands used below are available.
            host.LogIn(new[] { "CUSTOM_DISPLAYCUSTOM_SPREADSHEET" }, "SpreadSheet", "GroupReport", "ListReport");
        }

        public void Dispose()
        {
            // Some tests log out on their own, so logout only runs while the connection still
            // reports a session.
            if (host.Addin.WebConnect.hasLogging)
                host.Addin.doLogout();
            LicenseHelper.License = null;
            GlobalConfig.Settings.DataPath = "";
            // The add-in leaves its save dialogs undisposed; Mono's finalizer would lay them out after the display is gone.
            dialogs.ForEach(f => f.Dispose());
        }

        /// <summary>
        /// Builds a new service client on each access, bound to the current connection.
        /// </summary>
        private SpreadSheetReportModuleService Reports => new SpreadSheetReportModuleService(host.Addin.WebConnect);
        private Excel.Worksheet Sheet => (Excel.Worksheet)host.App.ActiveSheet;
        /// <summary>
        /// The report id bound to the active workbook; it is null while that workbook is not bound
        /// to a published report, as the logged-out test expects.
        /// </summary>
        private string ReportId => host.Addin.GetWorkbookBindData(host.App.ActiveWorkbook).ReportId;
        /// <summary>
        /// Searches the whole control tree and demands exactly one match, so a missing or
        /// duplicated control name fails at once.
        /// </summary>
        private static T Find<T>(Control c, string name) where T : Control => (T)c.Controls.Find(name, true).Single();
        /// <summary>
        /// Queues the click on the form's message loop instead of pressing it inside the handler,
        /// so the modal dialog is shown before it is answered.
        /// </summary>
        private static void Click(Form form, string button) => form.BeginInvoke((Action)(() => Find<Button>(form, button).PerformClick()));

        /// <summary>A new design workbook: a title and A2 bound to the sales dataset's region.</summary>
        private Excel.Worksheet Design(string title = "Sales")
        {
            // Adding the workbook makes it the active one that Sheet, ReportId and the ribbon
            // commands act on.
            var sheet = (Excel.Worksheet)host.App.Workbooks.Add().Sheets[1];
            sheet.Range("A1").Value = title;
            var field = new DatasetField { Field = new ResObject { Id = "BizViewOutField.BV_SALES.region", Name = "region", Alias = "Region" },
                BizView = new ResObject { Id = "BV_SALES", Name = "sales_data", Alias = "Sales data" }, ExtensionDir = ExtensionDirection.TopToBottom };
            // The cell's ID carries the field binding as JSON; the definition XML and the open
            // test read the field id and name back from it.
            sheet.Range("A2").ID = JsonConvert.SerializeObject(field);
            return sheet;
        }

        /// <summary>Answers the save dialog with name (in the first folder), the open dialog with report id.</summary>
        private Action<Form> Dialogs(string name, string id = null)
        {
            // Only save and open dialogs are answered here; any other form is left untouched by
            // this handler.
            return form =>
            {
                if (form is SaveDocDialog save)
                {
                    dialogs.Add(form);
                    save.FileName = name;
                    Click(form, "buttonOK");
                }
                else if (form is OpenDocDialog)
                {
                    // Selects only the list item whose catalog element id equals id and deselects
                    // every other one; with a null id nothing ends up selected.
                    foreach (ListViewItem item in form.Controls.Find("resourceSelectControl1", true).OfType<ResourceSelectControl>().Single().ResListView.Items)
                        item.Selected = ((ICatalogElement)item.Tag).id == id;
                    Click(form, "buttonOK");
                }
            };
        }

        private string Published(string name)
        {
            Design();
            // Save as shows the save dialog, answered with name, and must end with exactly one
            // message box, the save success text.
            Assert.Equal(new[] { SeldaRa.SaveSuccess }, JobHost.Answer(() => host.Click("saveas"), Dialogs(name)));
            return ReportId;
        }

        [Fact]
        public void SaveAs_PublishesAndKeepsTheId_OpenRestoresTheReportFromTheServer()
        {
            string id = Published("round");
            Assert.NotNull(id);
            Assert.Contains("BizViewOutField.BV_SALES.region", Reports.getReportDefinedXml(id));
            host.App.ActiveWorkbook.Close(false);

            // Open must raise no message box; the handler picks the report by its id in the open
            // dialog.
            Assert.Empty(JobHost.Answer(() => host.Click("open"), Dialogs(null, id)));
            Excel.Workbook wb = host.App.ActiveWorkbook;
            Assert.Equal(id, ReportId);
            // The downloaded copy lies in a TalsarixSpreadSheetReport folder under the data path
            // and is named after the report; only the extension is left unchecked.
            Assert.StartsWith(Path.Combine(host.DataDir, "TalsarixSpreadSheetReport", "round."), wb.FullName);
            Assert.Equal("Sales", Sheet.Range("A1").Value);
            Assert.Equal("region", JsonConvert.DeserializeObject<DatasetField>(Sheet.Range("A2").ID).Field.Name);
            // The opened report carries exactly two custom XML parts, in this order: the report
            // definition and the chart settings.
            Assert.Equal(new[] { "Report", "ECharts" }, wb.CustomXMLParts.Cast<NetOffice.OfficeApi.CustomXMLPart>().Select(p => p.DocumentElement.BaseName));
        }

        [Fact]
        public void SaveAs_UnderAnExistingReportsName_IsRefused_UnderItsShownNameOverwritesItAfterAsking()
        {
            string id = Published("twice");
            // Gives the published report a shown name that differs from the name it was saved
            // under, so the dialog can be tried with both.
            new CatalogService(host.Addin.WebConnect).updateCatalogNode(id, "{\"alias\":\"TwiceShown\"}");
            Design("Other");
            var texts = JobHost.Answer(() => host.Click("saveasM"), form =>
            {
                if (!(form is SaveDocDialog dlg)) return;
                dialogs.Add(form);
                dlg.FileName = "twice";
                // Both OK presses are queued together: the first is refused with the same-name
                // message and leaves the dialog open, so the name can be changed and OK pressed
                // again.
                form.BeginInvoke((Action)(() =>
                {
                    Find<Button>(form, "buttonOK").PerformClick();
                    dlg.FileName = "TwiceShown";
                    Find<Button>(form, "buttonOK").PerformClick();
                }));
            }, 0, DialogResult.OK, DialogResult.Yes);
            // The trailing answers give OK to the same-name refusal and Yes to the overwrite
            // question, yielding these three texts in order; the id stays the same and the
            // server's template now holds the new title Other.
            Assert.Equal(new[] { SeldaRa.SaveDocDialog_OnSave_HasSameName, SeldaRa.SaveDocDialog_OnSave_TipOverwrite, SeldaRa.SaveSuccess }, texts);
            Assert.Equal(id, ReportId);
            Assert.Contains("Other", Encoding.UTF8.GetString(Convert.FromBase64String(Reports.getSpreadSheetReport(id).template)));
        }

        [Fact]
        public void Save_AndExcelsOwnSave_UploadTheChangedWorkbook()
        {
            string id = Published("saved");
            // Fetches the stored template anew on each call and decodes it from Base64 as UTF-8
            // text, so a cell value can be searched for in it.
            Func<string> onServer = () => Encoding.UTF8.GetString(Convert.FromBase64String(Reports.getSpreadSheetReport(id).template));
            Sheet.Range("A1").Value = "First change";
            Assert.Equal(new[] { SeldaRa.SaveSuccess }, JobHost.Answer(() => host.Click("save")));
            Assert.Contains("First change", onServer());

            Sheet.Range("A1").Value = "Second change";
            // Excel's own Save also uploads the change, and unlike the ribbon save it shows no
            // message box.
            Assert.Empty(JobHost.Answer(() => host.App.ActiveWorkbook.Save()));
            Assert.Contains("Second change", onServer());
        }

        [Fact]
        public void Save_OfAReportGoneFromTheServer_OffersSaveAs()
        {
            string id = Published("gone");
            // Removes the report from the catalog while the workbook still holds its id.
            new CatalogService(host.Addin.WebConnect).deleteCatalogElement(id);
            // Saving then reports that the workbook's report no longer exists; answering No to the
            // save-as offer keeps the old id bound.
            Assert.Equal(new[] { string.Format(SeldaRa.ExcelAddin_ReportErr_NotExist, host.App.ActiveWorkbook.Name) },
                JobHost.Answer(() => host.Click("save"), null, 0, DialogResult.No));
            Assert.Equal(id, ReportId);
        }

        [Fact]
        public void SaveAsTemplate_StoresTheWorkbookAsAReportTemplate()
        {
            Design("Template title");
            var catalog = new CatalogService(host.Addin.WebConnect);
            // Counts the general template folder's children first, so the single element added by
            // the save is found with Skip(before).Single().
            int before = catalog.getChildElements("TPLCAT_GENERAL").Length;
            // The template dialog is accepted with OK, and no message box may appear.
            Assert.Empty(JobHost.Answer(() => host.Click("saveasTemplate"), f => Click(f, "buttonOK")));
            ICatalogElement added = catalog.getChildElements("TPLCAT_GENERAL").Skip(before).Single();
            SpreadSheetTemplate template = Reports.getSpreadSheetTemplate(added.id);
            Assert.Equal("REPORT", template.type);
            Assert.Contains("Template title", Encoding.UTF8.GetString(Convert.FromBase64String(template.template)));
        }

        [Fact]
        public void New_WithoutTheWebView2Runtime_TheTemplateDialogClosesItselfAndAddsNothing()
        {
            int books = host.App.Workbooks.Count;
            bool closedByTest = false;
            // Mono may show the dialog for a moment before the Close of its Load handler takes effect: it must close by itself.
            using (var late = new System.Windows.Forms.Timer { Interval = 3000 })
            {
                // Any modal form still open after three seconds is closed here and sets
                // closedByTest, which fails the check below: the template dialog must close on its
                // own.
                late.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()) { closedByTest = true; f.Close(); } };
                late.Start();
                Assert.Empty(JobHost.Answer(() => host.Click("new")));
            }
            Assert.False(closedByTest);
            // No workbook was added, so the count is unchanged.
            Assert.Equal(books, host.App.Workbooks.Count);
        }

        [Fact]
        public void SeedTemplates_TheReportTemplateOpensAsANewWorkbook_TheChartTemplateAppliesToAChart()
        {
            // As NewReport takes the template chosen in its picker (a WebView2 form): its bytes in a file, added as a workbook, opened.
            byte[] body = Convert.FromBase64String(Reports.getSpreadSheetTemplate("TPL_PLAIN").template);
            // The template's first byte chooses the extension: 80 gives plain.xltx, any other
            // value plain.xlt.
            string file = Path.Combine(host.DataDir, "plain" + (body[0] == 80 ? ".xltx" : ".xlt"));
            File.WriteAllBytes(file, body);
            // With events off, Excel raises no workbook events for this Add; the add-in's Open is
            // called directly, and events are turned back on afterwards.
            host.App.EnableEvents = false;
            Excel.Workbook book = host.App.Workbooks.Add(file);
            host.Addin.Open(book);
            host.App.EnableEvents = true;
            Assert.Equal("Title", Sheet.Range("A1").Value);
            // As a chart is inserted from a chart template: the template in a .crtx file, applied to the new chart.
            Excel.Chart chart = Sheet.Shapes.AddChart2().Chart;
            // Starts as a pie chart, so the clustered-column type checked below can only come from
            // the applied template.
            chart.ChartType = NetOffice.ExcelApi.Enums.XlChartType.xlPie;
            file = Path.Combine(host.DataDir, "bar.crtx");
            File.WriteAllBytes(file, Convert.FromBase64String(Reports.getSpreadSheetTemplate("TPL_BAR").template));
            chart.ApplyChartTemplate(file);
            Assert.Equal(NetOffice.ExcelApi.Enums.XlChartType.xlColumnClustered, chart.ChartType);
        }

        [Fact]
        public void ViewAndExportXml_ShowAndWriteTheDefinition()
        {
            Design();
            string shown = null;
            // The view dialog's single text box holds the definition XML; its text is read and the
            // form closed.
            JobHost.Answer(() => host.Click("viewXml"), f => { shown = f.Controls.OfType<TextBox>().Single().Text; f.Close(); });
            Assert.Contains("<V f=\"BizViewOutField.BV_SALES.region\"", shown);

            string file = Path.Combine(host.DataDir, "define.xml");
            JobHost.Answer(() => host.Click("exportXml"), f =>
            {
                // The export dialog's combo box whose text ends in .xml is its file name box; it
                // is set to the full target path before Save is queued.
                f.Controls.OfType<ComboBox>().Single(c => c.Text.EndsWith(".xml")).Text = file;
                f.BeginInvoke((Action)(() => f.Controls.OfType<Button>().Single(b => b.Text == "Save").PerformClick()));
            });
            Assert.Contains("<V f=\"BizViewOutField.BV_SALES.region\"", File.ReadAllText(file));
        }

        [Fact]
        public void Preview_PublishesFirstThenSavesKeepingTheDirtyFlag_AndOpensThePreviewUrl()
        {
            Design();
            // The first preview of an unpublished design runs save as, answered with the name
            // shown, and then opens the preview page.
            Assert.Empty(JobHost.Answer(() => host.Click("preview"), Dialogs("shown")));
            string id = ReportId;
            Assert.NotNull(id);
            // Exactly one URL was browsed, carrying the preview flags, the new report id and the
            // session cookie.
            Assert.Single(JobHost.Browsed(), u => u.Contains("/vision/openresource.jsp?&showToolbar=true&showLocationBar=false&previewReport=true&")
                && u.Contains("&resid=" + id + "&talsarixCookie=JSESSIONID=" + host.Addin.WebConnect.SessionId));

            Sheet.Range("A1").Value = "Unsaved";
            Assert.False(host.App.ActiveWorkbook.Saved);
            // The second preview uploads the edit while leaving the workbook marked unsaved, as
            // the checks on either side show.
            Assert.Empty(JobHost.Answer(() => host.Click("preview")));
            Assert.False(host.App.ActiveWorkbook.Saved);
            Assert.Contains("Unsaved", Encoding.UTF8.GetString(Convert.FromBase64String(Reports.getSpreadSheetReport(id).template)));
            Assert.Single(JobHost.Browsed());
        }

        [Fact]
        public void RefParam_WritesTheChosenParametersFormula_OrSaysThereIsNone()
        {
            // Design returns the new sheet; C5 is selected as the cell that receives the formula.
            Design().Range("C5").Select();
            string[] offered = null;
            JobHost.Answer(() => host.Click("refParam"), f =>
            {
                var list = Find<ListBox>(f, "listBoxParams");
                offered = list.Items.Cast<ResObject>().Select(p => p.Alias).ToArray();
                // Index 1 picks the second offered parameter, Month, and the display radio makes
                // the written formula return its display value.
                list.SelectedIndex = 1;
                Find<RadioButton>(f, "radioButtonDisplay").Checked = true;
                Click(f, "buttonOK");
            });
            Assert.Equal(new[] { "Region", "Month" }, offered);
            Assert.Equal("=SSR_GetParamDisplayValue(\"Month\")", Sheet.Range("C5").Formula);

            // A fresh workbook offers no parameters, so the same command only shows the
            // no-parameter message.
            host.App.Workbooks.Add();
            Assert.Equal(new[] { SeldaRa.ExcelAddin_ReferenceParam_NoParam }, JobHost.Answer(() => host.Click("refParam")));
        }

        [Fact]
        public void ResourcePaneOpen_OpensTheReport_AndAgainOnlyActivatesIt()
        {
            string id = Published("pane");
            host.App.ActiveWorkbook.Close(false);
            // Takes the first task pane whose content is a resource panel.
            var pane = host.Addin.TaskPaneFactory.Panes.Select(p => p.ContentControl).OfType<ResourcePanelControl>().First();
            // The panel's handler for opening a report from its tree is private, so it is invoked
            // by reflection with a node that carries only the report id.
            MethodInfo open = typeof(ResourcePanelControl).GetMethod("treeDataset_OpenReportEvent", BindingFlags.NonPublic | BindingFlags.Instance);
            var args = new AsyncTreeNodeEventArgs { Node = new AsyncTreeNode { NodeId = id } };
            JobHost.Answer(() => open.Invoke(pane, new object[] { pane, args }));
            Excel.Workbook opened = host.App.ActiveWorkbook;
            Assert.Equal(id, ReportId);

            int books = host.App.Workbooks.Count;
            host.App.Workbooks.Add();
            // Opening the same id again, after another workbook was added, activates the report
            // already open instead of opening a copy, so the count rises only by the added
            // workbook.
            JobHost.Answer(() => open.Invoke(pane, new object[] { pane, args }));
            Assert.Same(opened, host.App.ActiveWorkbook);
            Assert.Equal(books + 1, host.App.Workbooks.Count);
        }

        [Fact]
        public void OpeningLoggedOut_OffersLoginOnlyForAPublishedReport_DeclinedLeavesItUnbound()
        {
            Design("Draft");
            string draft = Path.Combine(host.DataDir, "draft.xlsx");
            host.App.ActiveWorkbook.SaveAs(draft);
            // Reads the report definition part; a design saved locally without publishing records
            // isPublish as False.
            string define = host.App.ActiveWorkbook.CustomXMLParts.Cast<NetOffice.OfficeApi.CustomXMLPart>().Single(p => p.DocumentElement.BaseName == "Report").XML;
            Assert.Contains("isPublish=\"False\"", define);
            host.App.ActiveWorkbook.Close(false);
            string published = Path.Combine(host.DataDir, "published.xlsx");
            // Publishes a second design and writes the server's stored template to a local file,
            // giving a workbook marked as published.
            File.WriteAllBytes(published, Convert.FromBase64String(Reports.getSpreadSheetReport(Published("offline")).template));
            host.Addin.doLogout();

            // While logged out, the unpublished draft opens without any message, whereas the
            // published file offers a login; answering No leaves that workbook with no report id.
            Assert.Empty(JobHost.Answer(() => host.App.Workbooks.Open(draft)));
            Assert.Equal(new[] { SeldaRa.NotLogined + SeldaRa.NotLoginedWarnning },
                JobHost.Answer(() => host.App.Workbooks.Open(published), null, 0, DialogResult.No));
            Assert.Null(ReportId);
        }
    }
}
