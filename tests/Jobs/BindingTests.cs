/*
 * Tests binding sheet cells to dataset fields from the add-in's resource pane, and the jobs that
 * work on bound cells. These cover dropping and locating fields, pane menu commands and search,
 * the property form, cell formats, paging, macro guides, and how bindings and their references
 * follow inserted and deleted rows. A bound cell's DatasetField is stored as JSON in the cell's
 * ID, and Field reads it back for the assertions. Dispose logs out and drops the licence but
 * leaves workbooks open, so tests share the active workbook and mostly use their own cells. The
 * constructor adds a workbook only when none is active, for instance after the paging test closes
 * its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using SeldeRia;
using SeldeRia.Helper;
using WordAddInBase.Tree;
using Xunit;

namespace Tests.Jobs
{
    /// <summary>Binding cells to datasets and the cell's settings.</summary>
    public class BindingTests : IClassFixture<JobHost>, IDisposable
    {
        private readonly JobHost host;

        public BindingTests(JobHost host)
        {
            this.host = host;
            host.LogIn(new[] { "CUSTOM_DISPLAYCUSTOM_SPREADSHEET" }, "SpreadSheet", "VisualQuery", "CombinedQuery", "GroupReport", "ListReport");
            // A test that closes the active workbook leaves none, so the next test starts with a
            // new one.
            if (host.App.ActiveWorkbook == null)
                JobHost.Answer(() => host.App.Workbooks.Add());
        }

        /// <summary>
        /// Read on every use, so it follows whichever workbook and sheet are active.
        /// </summary>
        private NetOffice.ExcelApi.Worksheet Sheet => (NetOffice.ExcelApi.Worksheet)host.App.ActiveSheet;

        public void Dispose()
        {
            // Logs out only while a session is open; clearing the licence keeps one test's licence
            // changes from reaching the next.
            if (host.Addin.WebConnect.hasLogging)
                host.Addin.doLogout();
            LicenseHelper.License = null;
        }

        private ResourcePanelControl Pane => host.Pane;

        private static T Find<T>(Control c, string name) where T : Control => (T)c.Controls.Find(name, true).Single();

        /// <summary>
        /// Drop("B2", "region") drops "BizViewOutField.BV_SALES.region" at B2 and returns the texts
        /// JobHost reports, which are empty when nothing was shown.
        /// </summary>
        private List<string> Drop(string at, params string[] fields) => host.Drop(Sheet.Range(at), fields.Select(f => "BizViewOutField.BV_SALES." + f).ToArray());

        /// <summary>The pages handed to the browser, waiting a little longer than JobHost does (a save comes first).</summary>
        private static List<string> Browsed()
        {
            List<string> urls = JobHost.Browsed();
            // At most three more calls, stopping at the first non-empty list; if all are empty,
            // the empty list is returned.
            for (int i = 0; i < 3 && urls.Count == 0; i++) urls = JobHost.Browsed();
            return urls;
        }

        /// <summary>
        /// Deserializes the binding stored in the cell's ID.
        /// </summary>
        private DatasetField Field(string at) => JsonConvert.DeserializeObject<DatasetField>(Sheet.Range(at).ID);

        [Fact]
        public void Pane_DropsAFieldAtTheCell_SeveralThroughTheDirectionMenu_AndLocatesABoundCellsField()
        {
            Assert.Empty(Drop("B2", "region"));
            // A single field binds directly at the drop cell, with no menu.
            Assert.Equal("BizViewOutField.BV_SALES.region", Field("B2").Field.Id);
            Assert.Equal("BV_SALES", Field("B2").BizView.Id);

            // Two fields are dropped together, and the direction menu decides how they are laid
            // out.
            Drop("B3", "product", "qty");
            var menu = (ContextMenuStrip)typeof(ExcelAddin).Assembly.GetType("SeldeRia.Helper.WindowHelper").GetField("_insertDirPopmenu").GetValue(null);
            // T2B puts them down the column in B3 and B4, each bound field extending left to
            // right.
            JobHost.Answer(() => ((ToolStripMenuItem)menu.Items["T2B"]).PerformClick());
            Assert.Equal(ExtensionDirection.LeftToRight, Field("B4").ExtensionDir);
            Assert.All(new[] { "B3", "B4" }, a => Assert.StartsWith("BizViewOutField.BV_SALES.", Field(a).Field.Id));

            Sheet.Range("B2").Select();
            // As the login does: the server lets reports on system datasets be located.
            SelfQueryHelper.GetShowSystemDataset(host.Addin.WebConnect, null);
            Assert.Empty(JobHost.Answer(() => host.Click("fieldLocation1")));
            var tree = (MWControlSuite.MWTreeView)Find<MultiSelectResourceControl>(Pane, "multiSelectResourceControl1").TreeView;
            // Locating B2 selects exactly its field in the pane's tree and nothing else.
            Assert.Equal(new[] { "BizViewOutField.BV_SALES.region" }, tree.SelNodes.Values.Cast<MWControlSuite.MWTreeNodeWrapper>().Select(w => ((AsyncTreeNode)w.Node).NodeId));

            // A self-query field dropped into this column is refused, and the column keeps its binding.
            Func<int> columnB = () => host.App.Names.Cast<NetOffice.ExcelApi.Name>().Count(n => n.Comment == "SSRRANGE" && n.RefersToRange.Column == 2);
            Assert.Equal(1, columnB());
            var selfQueryField = new AsyncTreeNode { NodeId = "SELF_QUERY_SERVICE.q.region", NodeName = "region" };
            // Gives the field a parent node of type SELF_QUERY, which makes it a self-query field.
            new AsyncTreeNode { NodeId = "q", NodeType = "SELF_QUERY" }.Nodes.Add(selfQueryField);
            Sheet.Range("B5").Select();
            // The drop is refused with one message built from the resource strings, and no new
            // name appears in column B.
            Assert.Equal(new[] { string.Format(SeldaRa.ReportHelper_PublishReportTypeWarningOnly, SeldaRa.SelfQuery) }, host.Drop(new List<AsyncTreeNode> { selfQueryField }));
            Assert.Equal(1, columnB());
        }

        [Fact]
        public void Pane_DropsANumericFieldAsASum_AndATextFieldAsACount()
        {
            Drop("K2", "amount");
            Drop("L2", "region");
            // The numeric amount gets SUM and the text region gets COUNT.
            Assert.Equal(new[] { AggregationType.SUM, AggregationType.COUNT }, new[] { Field("K2").DataConfig.AggType, Field("L2").DataConfig.AggType });
        }

        /// <summary>Locates the node in the pane's tree and clicks the command in its context menu; returns the message boxes' texts.</summary>
        private List<string> PaneCommand(string nodeId, string command, Action<Form> drive = null)
        {
            // Locate selects the node in the tree; the next step also makes it the current node.
            JobHost.Answer(() => Pane.Locate(nodeId));
            var control = Find<MultiSelectResourceControl>(Pane, "multiSelectResourceControl1");
            var view = (MWControlSuite.MWTreeView)control.TreeView;
            // The right click that opens the menu makes the located node the current one.
            view.SelNode = view.SelNodes.Values.Cast<MWControlSuite.MWTreeNodeWrapper>().Select(w => w.Node).Single(n => ((AsyncTreeNode)n).NodeId == nodeId);
            // doOnItemClicked is private, so it is called by reflection with a null sender and a
            // menu item whose Name carries the command, as a click in the context menu would pass
            // it.
            var click = typeof(DatasetResourceTree).GetMethod("doOnItemClicked", BindingFlags.NonPublic | BindingFlags.Instance);
            return JobHost.Answer(() => click.Invoke(control.treeDataset, new object[] { null, new ToolStripItemClickedEventArgs(new ToolStripMenuItem { Name = command }) }), drive);
        }

        [Fact]
        public void Pane_OpenOnAQuery_ShowsItInTheBrowser()
        {
            // OPEN raises no message and hands the browser one page opening CQ_SALES.
            Assert.Empty(PaneCommand("CQ_SALES", "OPEN"));
            Assert.Single(Browsed(), u => u.Contains("/vision/openresource.jsp") && u.Contains("resid=CQ_SALES"));
        }

        [Fact]
        public void Pane_PropertiesOfAQuery_OkKeepsItsStoredShowOnPC()
        {
            var catalog = new Talsarix.WebClient.Http.CatalogService(host.Addin.WebConnect);
            // showOnPC is set to false on the server first, so the check below can tell a kept
            // value from a form default.
            catalog.updateCatalogNode("CQ_SALES", "{\"extended\":{\"showOnPC\":false}}");
            Assert.Empty(PaneCommand("CQ_SALES", "PROPERTY", f => f.BeginInvoke((Action)(() => Find<Button>(f, "buttonOK").PerformClick()))));
            // Re-read from the server: pressing OK did not overwrite the stored false.
            Assert.False((bool)JObject.Parse(catalog.getCatalogElementById("CQ_SALES").extended)["showOnPC"]);
        }

        [Fact]
        public void Search_ListsTheFieldsWhoseAliasMatches_UnderTheirDataset()
        {
            Find<TextBox>(Pane, "textBox1").Text = "amou";
            // The key handler is private, and an Enter keypress runs the search.
            typeof(ResourcePanelControl).GetMethod("textBox1_KeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Pane, new object[] { null, new KeyPressEventArgs('\r') });
            var found = new List<string>();
            Action<TreeNodeCollection> walk = null;
            // Declared first so the lambda can call itself; it descends the whole tree and keeps
            // the ids of nodes without children.
            walk = ns => { foreach (AsyncTreeNode n in ns) { if (n.Nodes.Count == 0) found.Add(n.NodeId); walk(n.Nodes); } };
            walk(Find<MultiSelectResourceControl>(Pane, "multiSelectResourceControl2").TreeView.Nodes);
            Assert.Contains("BizViewOutField.BV_SALES.amount", found);
            Assert.DoesNotContain("BizViewOutField.BV_SALES.qty", found);
            // Clears the search so the pane's second tree does not carry results into later tests.
            Find<Button>(Pane, "buttonClear").PerformClick();
        }

        [Fact]
        public void MoreConfigFilterAndDoubleClick_ShowThePropertyFormForTheBoundCell_OkWritesTheField()
        {
            Drop("C2", "amount");
            Sheet.Range("C2").Select();
            JobHost.Answer(() => host.Click("moreConfig"));
            var form = host.Addin.GetPropertyForm(false);
            Find<CheckBox>(form, "checkBoxLeftRight").Checked = false;
            Assert.Empty(JobHost.Answer(() => Find<Button>(form, "buttonOK").PerformClick()));
            // OK writes the unchecked left-right stretch into the binding and hides the form.
            Assert.False(Field("C2").StretchLeftRigth);
            Assert.False(form.Visible);

            // Both the filter job and a double-click on the bound cell must show the property
            // form; it is closed each time so the next opening starts from a hidden form.
            foreach (Action open in new Action[] { () => host.Click("filter"), () => host.App.DoubleClick(Sheet.Range("C2")) })
            {
                Sheet.Range("C2").Select();
                JobHost.Answer(open);
                Assert.True(host.Addin.GetPropertyForm(false).Visible);
                host.Addin.ClosePropertyForm();
            }

            // A bound cell typed over: double-click asks; No puts the field back, Yes unbinds it.
            string shown = (string)Sheet.Range("C2").Value;
            Sheet.Range("C2").Value = "typed";
            // One message, answered No, gives the cell back its shown value.
            Assert.Single(JobHost.Answer(() => host.App.DoubleClick(Sheet.Range("C2")), null, 1, DialogResult.No));
            Assert.Equal(shown, Sheet.Range("C2").Value);
            host.Addin.ClosePropertyForm();
            Sheet.Range("C2").Value = "typed";
            JobHost.Answer(() => host.App.DoubleClick(Sheet.Range("C2")), null, 1, DialogResult.Yes);
            // After Yes, the binding stays in the ID but its field id is empty.
            Assert.True(string.IsNullOrEmpty(Field("C2").Field.Id));
            host.Addin.ClosePropertyForm();
        }

        [Fact]
        public void CellFormats_AreSetAndClearedInTheField_ClearCellUnbinds()
        {
            Drop("D2", "amount");
            Sheet.Range("D2").Select();
            // Format buttons are pressed through the OnPressFormat callback, with a ribbon control
            // whose id names the format and a pressed state of true.
            host.Addin.InvokeCallback("OnPressFormat", new NetOffice.OfficeApi.IRibbonControl("PelraVio2007.cellFormat.MONEY", null, host.App.ActiveWindow), true);
            Assert.Equal(CellFormat.MONEY, Field("D2").Format);
            host.Click("cellFormat.clear");
            // Clearing leaves Format at CellFormat.Size; clearCellFormat below does the same after
            // a QRCODE format.
            Assert.Equal(CellFormat.Size, Field("D2").Format);
            host.Addin.InvokeCallback("OnPressFormat", new NetOffice.OfficeApi.IRibbonControl("PelraVio2007.cellFormat.QRCODE", null, host.App.ActiveWindow), true);
            host.Click("clearCellFormat");
            Assert.Equal(CellFormat.Size, Field("D2").Format);

            host.Click("clearCell");
            // clearCell removes the binding and leaves an empty ID.
            Assert.Equal("", Sheet.Range("D2").ID);
        }

        [Fact]
        public void InsertedAndDeletedRows_MoveTheBoundCellsAndTheirParentCell()
        {
            Drop("E2", "region");
            Drop("F2", "amount");
            DatasetField amount = Field("F2");
            // F2's left parent is set by hand to E2, so that reference must move with the rows.
            amount.LeftParentCell.Type = ParentCellType.Custom;
            amount.LeftParentCell.ParentName = "E2";
            // An action cell and an action scope given as sheet addresses, both of which the row
            // insert must shift.
            amount.CellSendData = "{\"actioncell\":\"Sheet1!$F$2\",\"cellSendDataArray\":[{\"type\":\"cell\",\"actionscope\":\"Sheet1!$H$4\"}]}";
            Sheet.Range("F2").ID = JsonConvert.SerializeObject(amount);
            var chart = new SeldeRia.ECharts.EChartsField { ChartOption = "{\"chartDatas\":{\"fieldList\":[{\"id\":\"Sheet1!$F$2\",\"alias\":\"amount\"}]}}" };
            chart.DataSourceChoosed.Add(new SeldeRia.ECharts.CellRange { WorksheetName = Sheet.Name, Address = "$F$2", Alias = "amount" });
            // Two charts that take their data from F2 and from E2; both must be rewritten when
            // rows move.
            host.Addin.GetEChartsPictures(Sheet)[99] = chart;
            // A chart whose symbol-size range was dropped before: its seriesOptions is the string "{}".
            var sized = new SeldeRia.ECharts.EChartsField { ChartOption = "{\"chartDatas\":{\"fieldList\":[{\"id\":\"Sheet1!$E$2\",\"alias\":\"region\",\"seriesOptions\":\"{}\"}]}}" };
            sized.DataSourceChoosed.Add(new SeldeRia.ECharts.CellRange { WorksheetName = Sheet.Name, Address = "$E$2", Alias = "region" });
            host.Addin.GetEChartsPictures(Sheet)[98] = sized;
            // ReportHelper is reached by reflection, and SetSettingsXml stores a parameter bound
            // to cell F2 for the insert to move.
            var settings = typeof(ExcelAddin).Assembly.GetType("SeldeRia.Helper.ReportHelper");
            settings.GetMethod("SetSettingsXml").Invoke(null, new object[] { host.App.ActiveWorkbook,
                "<Settings><Params><Binds><Bind id=\"PARAM.BV_SALES.P_REGION\" alias=\"Region\" name=\"region\" cell=\"Sheet1!F2\" /></Binds></Params></Settings>" });

            // Inserting a row above shifts every reference down by one: E2 to E3, F2 to F3 and H4
            // to H5.
            Sheet.Range("A1").EntireRow.Insert();
            Assert.Equal(3, Field("E3").Row);
            Assert.Equal("E3", Field("F3").LeftParentCell.ParentName);
            Assert.Equal("{\"actioncell\":\"Sheet1!$F$3\",\"cellSendDataArray\":[{\"type\":\"cell\",\"actionscope\":\"Sheet1!$H$5\"}]}", Field("F3").CellSendData);
            Assert.Equal(new[] { "$F$3", "Sheet1!$F$3" }, new[] { chart.DataSourceChoosed[0].Address, (string)chart.ChartOptionJObject["chartDatas"]["fieldList"][0]["id"] });
            // Even with seriesOptions held as a string, the chart's field id and source address
            // are moved.
            Assert.Equal(new[] { "$E$3", "Sheet1!$E$3" }, new[] { sized.DataSourceChoosed[0].Address, (string)sized.ChartOptionJObject["chartDatas"]["fieldList"][0]["id"] });
            // The stored parameter's cell moves too.
            Assert.Contains("cell=\"Sheet1!F3\"", (string)settings.GetMethod("GetSettingsXml").Invoke(null, new object[] { host.App.ActiveWorkbook }));

            // Deleting the row moves everything back.
            Sheet.Range("A1").EntireRow.Delete();
            Assert.Equal(2, Field("F2").Row);
            Assert.Equal("E2", Field("F2").LeftParentCell.ParentName);

            // Selecting a bound cell invalidates the ribbon at least once, so the counter must
            // grow.
            int invalidated = host.Addin.Ribbon.InvalidateCount;
            Sheet.Range("F2").Select();
            Assert.True(host.Addin.Ribbon.InvalidateCount > invalidated);
        }

        [Fact]
        public void CellPaging_WritesThePickedBreakIntoTheSelectedBoundCells_ASavedReportReadsItBack()
        {
            Drop("H2", "qty");
            // The AfterRow checkbox is found by its text inside flowLayoutPanel1.
            Func<Form, CheckBox> afterRow = f => f.Controls.Find("flowLayoutPanel1", true).Single().Controls.OfType<CheckBox>().Single(b => b.Text == "AfterRow");
            // Ticks AfterRow and clicks OK, which writes the break into H2's binding.
            Assert.Empty(JobHost.Answer(() => host.Click("cellPaging"), f => { afterRow(f).Checked = true; f.BeginInvoke((Action)(() => Find<Button>(f, "buttonOK").PerformClick())); }));
            Assert.Equal(CellPaging.AfterRow, Field("H2").Paging);

            // Saving asks for a name, and the dialog gets "paging" and OK.
            JobHost.Answer(() => host.Click("saveas"), f =>
            {
                ((WordAddInBase.DocEdit.SaveDocDialog)f).FileName = "paging";
                f.BeginInvoke((Action)(() => Find<Button>(f, "buttonOK").PerformClick()));
            });
            string id = host.Addin.GetWorkbookBindData(host.App.ActiveWorkbook).ReportId;
            // The saved definition carries the break in the pageBreak attribute.
            Assert.Contains("<Other pageBreak=\"AfterRow\"", new Talsarix.WebClient.Http.SpreadSheetReportModuleService(host.Addin.WebConnect).getReportDefinedXml(id));
            host.App.ActiveWorkbook.Close(false);
            // Reopens the report from the server by its id, so the field is read from the saved
            // definition.
            JobHost.Answer(() => host.Addin.OpenReport(host.Addin.WebConnect, id));
            Assert.Equal(CellPaging.AfterRow, Field("H2").Paging);
            Sheet.Range("H2").Select();
            bool shown = false;
            // The form shows AfterRow ticked and is closed without OK, so nothing is written
            // again.
            JobHost.Answer(() => host.Click("cellPaging"), f => { shown = afterRow(f).Checked; f.BeginInvoke((Action)f.Close); });
            Assert.True(shown);
            // Closing it leaves no active workbook, so the next test's constructor adds one.
            host.App.ActiveWorkbook.Close(false);
        }

        [Fact]
        public void EditCellMacroGuide_SavesTheReportAndOpensTheMacroEditorOnTheCell()
        {
            Drop("B2", "region");
            Sheet.Range("B2").Select();
            // Called once beforehand with its result ignored; the Single below then expects
            // exactly the page this job opens.
            JobHost.Browsed();
            JobHost.Answer(() => host.Click("editCellMacroGuide"), f =>
            {
                var dlg = f as WordAddInBase.DocEdit.SaveDocDialog;
                if (dlg == null) return;
                dlg.FileName = "macro1";
                f.BeginInvoke((Action)(() => Find<Button>(f, "buttonOK").PerformClick()));
            });
            string url = Assert.Single(Browsed());
            // The cell target Sheet!$B$2 is URL-encoded, then regex-escaped so it is matched
            // literally.
            Assert.Matches("/vision/macroide.jsp\\?id=[^&]+&notNeedLogon=true&isEditable=true&guideType=cell&guideTarget=" + System.Text.RegularExpressions.Regex.Escape(System.Web.HttpUtility.UrlEncode(Sheet.Name + "!$B$2")) + "&", url);
            // Keeps the report id from the URL, since the shape's macro must reuse it.
            string rid = System.Text.RegularExpressions.Regex.Match(url, "macroide.jsp\\?id=([^&]+)").Groups[1].Value;

            // A shape's macro: the saved report is saved again and the editor opens on the shape.
            string png = System.IO.Path.GetTempFileName();
            using (var bmp = new System.Drawing.Bitmap(4, 4)) bmp.Save(png, System.Drawing.Imaging.ImageFormat.Png);
            var picture = Sheet.Shapes.AddPicture(png, NetOffice.OfficeApi.Enums.MsoTriState.msoFalse, NetOffice.OfficeApi.Enums.MsoTriState.msoTrue, 10, 10, -1, -1);
            System.IO.File.Delete(png);
            picture.Select();
            JobHost.Answer(() => host.Click("editShapeMacroGuide1"));
            // The same report id, now with guideType=shape and the shape's name passed through
            // replaceShapeName.
            Assert.Matches("/vision/macroide.jsp\\?id=" + rid + "&notNeedLogon=true&isEditable=true&guideType=shape&guideTarget=" + System.Text.RegularExpressions.Regex.Escape(System.Web.HttpUtility.UrlEncode(WordAddInBase.Util.StringUtil.replaceShapeName(picture.Name))) + "&", Assert.Single(Browsed()));
        }
    
        [Fact]
        public void FieldLocation_OnAnEChartsPicture_SelectsTheFieldsOfItsSourceCells()
        {
            Drop("G2", "region");
            Drop("G3", "amount");
            string png = System.IO.Path.GetTempFileName();
            using (var bmp = new System.Drawing.Bitmap(4, 4)) bmp.Save(png, System.Drawing.Imaging.ImageFormat.Png);
            var picture = Sheet.Shapes.AddPicture(png, NetOffice.OfficeApi.Enums.MsoTriState.msoFalse, NetOffice.OfficeApi.Enums.MsoTriState.msoTrue, 10, 10, -1, -1);
            System.IO.File.Delete(png);
            var chart = new SeldeRia.ECharts.EChartsField();
            // The addresses carry no $ signs, yet locating still resolves them to the fields of G2
            // and G3.
            chart.DataSourceChoosed.Add(new SeldeRia.ECharts.CellRange { WorksheetName = Sheet.Name, Address = "G2" });
            chart.DataSourceChoosed.Add(new SeldeRia.ECharts.CellRange { WorksheetName = Sheet.Name, Address = "G3" });
            host.Addin.GetEChartsPictures(Sheet)[picture.ID] = chart;
            SelfQueryHelper.GetShowSystemDataset(host.Addin.WebConnect, null);
            var tree = (MWControlSuite.MWTreeView)Find<MultiSelectResourceControl>(Pane, "multiSelectResourceControl1").TreeView;
            // Each of the three location buttons is tried with the picture selected again.
            foreach (string id in new[] { "fieldLocation2", "fieldLocation3", "fieldLocation4" })
            {
                picture.Select();
                Assert.Empty(JobHost.Answer(() => host.Click(id)));
                // Sorted, because the tree's selection order is not fixed.
                Assert.Equal(new[] { "BizViewOutField.BV_SALES.amount", "BizViewOutField.BV_SALES.region" },
                    tree.SelNodes.Values.Cast<MWControlSuite.MWTreeNodeWrapper>().Select(w => ((AsyncTreeNode)w.Node).NodeId).OrderBy(n => n));
            }
        }
    }
}
