/*
 * Checks the add-in's write-back (fill-in) and value-passing commands on a fresh workbook per
 * test, whose B2 the constructor binds to the sales dataset's region field. Each step clicks a
 * ribbon button through Click, which hands the modal forms that open, in order, to the given step
 * delegates and answers message boxes with the given results. Pick stands in for the user's choice
 * in Excel's range input box. Results are read back from the cells' JSON bindings through Field
 * and from the workbook's definition XML through DefineXml. Dispose removes the input box handler,
 * logs out if still logged in and clears the license.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeldeRia;
using SeldeRia.Fill;
using SeldeRia.Helper;
using SeldeRia.TransferValue;
using Xunit;
using Excel = NetOffice.ExcelApi;

namespace Tests.Jobs
{
    /// <summary>Write-back (fill-in) rules and value passing between cells and charts.</summary>
    public class WriteBackTests : IClassFixture<JobHost>, IDisposable
    {
        private readonly JobHost host;
        /// <summary>
        /// First sheet of the workbook added in the constructor; Bind, Field and Pick all work on
        /// it.
        /// </summary>
        private readonly Excel.Worksheet sheet;

        public WriteBackTests(JobHost host)
        {
            this.host = host;
            host.LogIn(new[] { "CUSTOM_DISPLAYCUSTOM_SPREADSHEET" }, "SpreadSheet", "GroupReport", "ListReport");
            sheet = (Excel.Worksheet)host.App.Workbooks.Add().Sheets[1];
            Bind("B2", "region");
        }

        public void Dispose()
        {
            host.App.InputBoxHandler = null;
            if (host.Addin.WebConnect.hasLogging)
                host.Addin.doLogout();
            LicenseHelper.License = null;
        }

        private static T Find<T>(Control c, string name) where T : Control => (T)c.Controls.Find(name, true).Single();

        private static void Press(Control c, string button) => Find<Button>(c, button).PerformClick();

        /// <summary>Binds the cell to a field of the server's sales dataset, optionally with more settings.</summary>
        private void Bind(string at, string name, Action<DatasetField> more = null)
        {
            // Row and Column come from the cell's own position, so a field bound at C2 records row
            // 2 and column 3.
            var field = new DatasetField { Field = new ResObject { Id = "BizViewOutField.BV_SALES." + name, Name = name, Alias = name },
                BizView = new ResObject { Id = "BV_SALES", Name = "sales_data", Alias = "Sales data" }, ExtensionDir = ExtensionDirection.TopToBottom,
                Row = sheet.Range(at).Row, Column = sheet.Range(at).Column };
            // Extra settings, such as a preset write-back or send-data JSON, are applied before
            // the field is serialised.
            more?.Invoke(field);
            sheet.Range(at).Value = name;
            // The cell shows the field name, and its ID holds the binding JSON that the commands
            // read and rewrite.
            sheet.Range(at).ID = JsonConvert.SerializeObject(field);
        }

        /// <summary>Types a value into a grid cell through its editor, as the user does.</summary>
        private static void Edit(SourceGrid.Grid g, int r, int c, object v) => g[r, c].Editor.SetCellValue(new SourceGrid.CellContext(g, new SourceGrid.Position(r, c), g[r, c]), v);

        private DatasetField Field(string at) => JsonConvert.DeserializeObject<DatasetField>(sheet.Range(at).ID);

        private string DefineXml() => host.DefineXml();

        /// <summary>
        /// Clicks the ribbon button; the modal forms it opens are driven by steps, in the order they
        /// open; message boxes get answers (then OK). Returns the message boxes' texts.
        /// </summary>
        private List<string> Click(string id, DialogResult[] answers, params Action<Form>[] steps)
        {
            int next = 0;
            // next counts the forms seen; each of the first steps.Length forms gets the next step,
            // queued with BeginInvoke so it runs once the form is shown, and any later form is
            // left alone.
            return JobHost.Answer(() => host.Click(id), f => { if (next < steps.Length) { var step = steps[next++]; f.BeginInvoke((Action)(() => step(f))); } }, 0, answers);
        }

        private List<string> Click(string id, params Action<Form>[] steps) => Click(id, new DialogResult[0], steps);

        /// <summary>The cells the user picks in Excel's input box; picking takes a moment, in which the form hides.</summary>
        private void Pick(string address)
        {
            host.App.InputBoxHandler = (prompt, title, value, type) =>
            {
                // Pumps messages for about 400 milliseconds, 20 rounds of 20, before handing back
                // the range, so the form can stay hidden while picking.
                for (int i = 0; i < 20; i++) { Application.DoEvents(); Thread.Sleep(20); }
                return sheet.Range(address);
            };
        }

        private static void AllowEdit(Form f, string radio)
        {
            Find<CheckBox>(f, "checkBoxAllowEdit").Checked = true;
            Find<RadioButton>(f, radio).Checked = true;
        }

        /// <summary>
        /// Lists each grid row below the header as its first two cells' texts joined by a space,
        /// such as a cell address and its write-back type.
        /// </summary>
        private static List<string> Rows(SourceGrid.Grid g) => Enumerable.Range(1, g.RowsCount - 1).Select(r => g[r, 0].DisplayText + " " + g[r, 1].DisplayText).ToList();

        [Fact]
        public void FillRule_StoresTheSheetsRule_TagsItsCells_AndFollowsInsertedRows()
        {
            // A BackValueCell rule over C5:D6 tags each of its cells with its own row and column
            // and an empty field id.
            Assert.Empty(Click("fillRule", f =>
            {
                Press(f, "buttonAdd");
                Find<DataGridView>(f, "dataGridViewColumns").Rows.Add("BackValueCell", "C5:D6");
                Press(f, "buttonOK");
            }));
            Assert.Equal(new[] { 5, 3, 6, 4 }, new[] { Field("C5").Row, Field("C5").Column, Field("D6").Row, Field("D6").Column });
            Assert.Equal("", Field("C5").Field.Id);

            ((Excel.Range)sheet.Rows[3]).Insert();
            // Inserting a row above moves the stored rule with its cells, from C5:D6 to C6:D7, in
            // the definition and in the reopened form alike.
            Assert.Contains("<WriteBack sheet=\"Sheet1\"><Column type=\"BackValueCell\" value=\"C6:D7\" /></WriteBack>", DefineXml());
            object shown = null;
            Click("fillRule", f => { shown = Find<DataGridView>(f, "dataGridViewColumns").Rows[0].Cells[1].Value; Press(f, "buttonCancel"); });
            Assert.Equal("C6:D7", shown);

            // A part that begins like another ("B2" in "B20") is replaced as a whole part only.
            Click("fillRule", f => { Find<DataGridView>(f, "dataGridViewColumns").Rows.Add("BackValueCell", "B2:B20"); Press(f, "buttonOK"); });
            ((Excel.Range)sheet.Rows[3]).Insert();
            // After a second insertion above row 3, only the B20 part becomes B21, although B20
            // begins with B2.
            Assert.Contains("<Column type=\"BackValueCell\" value=\"B2:B21\" />", DefineXml());
        }

        [Fact]
        public void CellWriteBack_SetsEachSelectedCell_PresetsItAgain_UncheckedClearsIt()
        {
            Bind("C2", "amount");
            sheet.Range("B2:C2").Select();
            // Both selected cells get single-line text write-back; the not-null box is stored as
            // Nullable false.
            Assert.Empty(Click("cellWriteBack", f => { AllowEdit(f, "radioSingleLine"); Find<CheckBox>(f, "checkBoxNotNull").Checked = true; Press(f, "buttonOK"); }));
            foreach (string at in new[] { "B2", "C2" })
                Assert.Equal(new object[] { CellWriteBackType.TEXT, false }, new object[] { Field(at).WriteBack.Type, Field(at).WriteBack.Nullable });
            Assert.Contains("<WriteBack type=\"TEXT\"", DefineXml());
            // An OK refused for its missing parameter, then Cancel, leaves the cells' write-back as it was.
            Assert.Equal(new[] { SeldaRa.FillPropForm_NoParam }, Click("cellWriteBack", f => { Find<RadioButton>(f, "radioParam").Checked = true; Press(f, "buttonOK"); Press(f, "buttonCancel"); }));

            bool preset = false;
            // Reopening shows the single-line choice preset; unchecking allow-edit and pressing OK
            // removes write-back from both cells.
            Click("cellWriteBack", f => { preset = Find<RadioButton>(f, "radioSingleLine").Checked; Find<CheckBox>(f, "checkBoxAllowEdit").Checked = false; Press(f, "buttonOK"); });
            Assert.True(preset);
            Assert.Null(Field("B2").WriteBack);
            Assert.Null(Field("C2").WriteBack);
        }

        [Fact]
        public void CellWriteBack_RefusesABadPatternAndAParameterTypeWithoutParameter()
        {
            sheet.Range("B2").Select();
            string home = null;
            // One form sees three OK presses: the invalid pattern [a- is refused, then the
            // parameter type without a parameter is refused, then, after the parameter button's
            // dialog is cancelled, the number type is accepted.
            var texts = Click("cellWriteBack", f =>
            {
                AllowEdit(f, "radioNumber");
                Find<TextBox>(f, "textBoxFormat").Text = "[a-";
                Press(f, "buttonOK");
                Find<TextBox>(f, "textBoxFormat").Text = @"^\d+$";
                Find<CheckBox>(f, "checkBoxFormat").Checked = false;
                Find<RadioButton>(f, "radioParam").Checked = true;
                Press(f, "buttonOK");
                Press(f, "buttonParam");
                Find<RadioButton>(f, "radioNumber").Checked = true;
                Press(f, "buttonOK");
            }, f => { home = Find<TreeView>(f, "treeView1").Nodes.Cast<TreeNode>().Single().Text; Press(f, "buttonCancel"); });
            Assert.Equal(new[] { SeldaRa.FillPropForm_Regex_Error, SeldaRa.FillPropForm_NoParam }, texts);
            Assert.Equal("Administrator", home);
            Assert.Equal(CellWriteBackType.NUMBER, Field("B2").WriteBack.Type);
            // The stored format keeps the pattern behind a prefix of i and a comma, though its
            // check box was cleared.
            Assert.Equal(@"i,^\d+$", Field("B2").WriteBack.Format);
        }

        [Fact]
        public void CellWriteBackList_AddsPickedCells_EditsAndDeletesARow()
        {
            // B2 is rebound with a preset date write-back, so the list starts with one row.
            Bind("B2", "region", f => f.WriteBack = new CellWriteBack { Type = CellWriteBackType.DATE });
            sheet.Range("A1").Select();
            // The add command takes B3:B4 from the input box.
            Pick("B3:B4");
            List<string> before = null, added = null, after = null;
            bool datePreset = false;
            // Yes answers the delete confirmation; the three steps drive, in order, the list form,
            // the add form and the edit form.
            var texts = Click("cellWriteBackList", new[] { DialogResult.Yes }, list =>
            {
                var grid = Find<SourceGrid.Grid>(list, "grid1");
                before = Rows(grid);
                Press(list, "buttonAdd");
                added = Rows(grid);
                // Row 1 is B2, edited to single-line text; then row 2, B3, is selected alone and
                // deleted.
                grid.Selection.SelectRow(1, true);
                Press(list, "buttonEdit");
                grid.Selection.ResetSelection(false);
                grid.Selection.SelectRow(2, true);
                Press(list, "buttonDelete");
                after = Rows(grid);
                list.Close();
            },
            add => { AllowEdit(add, "radioMultiLine"); Press(add, "buttonOK"); },
            edit => { datePreset = Find<RadioButton>(edit, "radioDate").Checked; AllowEdit(edit, "radioSingleLine"); Press(edit, "buttonOK"); });

            // Rows show type names as the form displays them: the date type for the preset,
            // multi-line text for the added cells, single-line after the edit.
            Assert.Equal(new[] { "B2 日期" }, before);
            Assert.Equal(new[] { "B2 日期", "B3 多行文本", "B4 多行文本" }, added);
            Assert.True(datePreset);
            Assert.Equal(new[] { SeldaRa.SaveTemplateForm_ConfirmDelete }, texts);
            Assert.Equal(new[] { "B2 单行文本", "B4 多行文本" }, after);
            Assert.Equal(CellWriteBackType.TEXT, Field("B2").WriteBack.Type);
            // Deleting B3's row clears its write-back, while B4 keeps multi-line text.
            Assert.Null(Field("B3").WriteBack);
            Assert.Equal(CellWriteBackType.TEXTAREA, Field("B4").WriteBack.Type);
        }

        [Fact]
        public void FileWriteBack_NeedsAnUploadAddressOfTheServer_ForTheModeChosen()
        {
            sheet.Range("B2").Select();
            Pick("B3");
            List<string> addresses = null;
            // OK without an upload address is refused; the upload settings form is then filled in,
            // switching to FTP ends in the type-changed tip, and switching back to FileSystem lets
            // OK succeed.
            var texts = Click("cellWriteBack", f =>
            {
                AllowEdit(f, "radioFile");
                var mode = Find<ComboBox>(f, "cmbUploadType");
                mode.SelectedValue = (int)UploadMode.FileSystem;
                Press(f, "buttonOK");
                Press(f, "btnUploadSetting");
                mode.SelectedValue = (int)UploadMode.FTP;
                Press(f, "buttonOK");
                mode.SelectedValue = (int)UploadMode.FileSystem;
                Press(f, "buttonOK");
            },
            upload =>
            {
                // The upload form lists the server's configurations, the first with a null id; OK
                // with none chosen is refused with the choose-one message, then UPLOAD_SHARED is
                // chosen and located to the picked cell B3.
                var configs = Find<ComboBox>(upload, "cmbConfig");
                addresses = configs.Items.Cast<Talsarix.WebClient.Http.FileUploadConfig>().Select(c => c.Id).ToList();
                Press(upload, "btnOK");
                configs.SelectedIndex = 1;
                Press(upload, "btnLocate");
                Press(upload, "btnOK");
            });
            Assert.Equal(new string[] { null, "UPLOAD_SHARED" }, addresses);
            Assert.Equal(3, texts.Count);
            Assert.Equal(SeldaRa.FillPropForm_File_UploadConfig, texts[0]);
            Assert.StartsWith(SeldaRa.FileUploadSettingForm_ChooseOne, texts[1]);
            Assert.Equal(SeldaRa.FillPropForm_Fill_TypeChangedTips, texts[2]);
            FileWriteBack file = Field("B2").WriteBack.FileWriteBack;
            Assert.Equal(CellWriteBackType.FILE, Field("B2").WriteBack.Type);
            // The relative path is built from the picked cell, as /[B3].
            Assert.Equal(new[] { "UPLOAD_SHARED", "FileSystem", "/[B3]" }, new[] { file.FileAddressId, file.FileServerType, file.FileRelativePath });
        }

        [Fact]
        public void CellSendData_EndsWithoutWebView2_ManagerListsSendersAfterASheetRename()
        {
            // Send-data JSON with Sheet1 addresses, preset on B2, so a sheet rename can be seen
            // rewriting them.
            const string sends = "{\"actioncell\":\"Sheet1!$B$2\",\"cellSendDataArray\":[{\"type\":\"cell\",\"actionscope\":\"Sheet1!$C$3\"}]}";
            Bind("B2", "region", f => f.CellSendData = sends);
            Bind("C2", "amount");
            sheet.Range("C2").Select();
            // The value-passing page needs the WebView2 runtime: without it the form closes itself.
            Assert.Empty(Click("cellSendData"));
            // The command closes without a change, leaving C2's send data as an empty string.
            Assert.Equal("", Field("C2").CellSendData);
            sheet.Shapes.AddChart().Select();
            // With a chart selected instead of a cell, the command only asks for a cell.
            Assert.Equal(new[] { SeldaRa.ExcelAddin_Select_Cell }, Click("cellSendData"));

            // After Sheet1 is renamed to Data, the manager lists B2 as the only sender and B2's
            // JSON uses Data in both addresses.
            sheet.Name = "Data";
            List<string> listed = null;
            Click("editCells", f => { listed = Find<ListView>(f, "listViewCells").Items.Cast<ListViewItem>().Select(i => i.Text).ToList(); f.Close(); });
            Assert.Equal(new[] { "B2" }, listed);
            var moved = JObject.Parse(Field("B2").CellSendData);
            Assert.Equal("Data!$B$2", (string)moved["actioncell"]);
            Assert.Equal("Data!$C$3", (string)moved["cellSendDataArray"][0]["actionscope"]);
        }

        [Fact]
        public void DataTransferValue_StoresTheChartsCells_CheckedAddress_KeptThroughSaveAndOpen()
        {
            sheet.Shapes.AddChart().Select();
            Pick("B3");
            object reverted = null;
            var texts = Click("dataTransferValue", f =>
            {
                var grid = Find<SourceGrid.Grid>(f, "gridRegion");
                Press(f, "buttonRegionAdd");
                // Typing A1 is refused as a bad address format and the cell reverts to its
                // previous value, Sheet1!$A$1; the choose button then takes B3 from the input box.
                Edit(grid, 1, 3, "A1");
                reverted = grid[1, 3].Value;
                Press(f, "buttonChooseRegion");
                Press(f, "buttonOK");
            });
            Assert.Equal(new[] { SeldaRa.ChartSelectValueForm_IncorrectCellAddressFormat }, texts);
            Assert.Equal("Sheet1!$A$1", reverted);
            // The chart's setting is stored under its shape id 1, with one x-axis cell row and no
            // parameter rows.
            Assert.Contains("<SendDataSetting>{\"1\":{\"shapeId\":1,\"cellData\":[{\"index\":1,\"actionscope\":\"Sheet1!$B$3\",\"senddatatype\":\"xAxis\",\"senddataway\":\"Real\"}],\"paramsData\":[]}}</SendDataSetting>", DefineXml());

            string file = Path.Combine(host.DataDir, "transfer.xlsx");
            var book = host.App.ActiveWorkbook;
            // Save as, close and reopen must keep the setting, which is read back from the
            // reopened chart's form.
            JobHost.Answer(() => book.SaveAs(file));
            book.Close();
            JobHost.Answer(() => host.App.Workbooks.Open(file));
            ((Excel.Worksheet)host.App.ActiveSheet).Shapes[1].Select();
            object kept = null;
            Click("dataTransferValue", f => { kept = Find<SourceGrid.Grid>(f, "gridRegion")[1, 3].Value; Press(f, "buttonCancel"); });
            Assert.Equal("Sheet1!$B$3", kept);
        }

        [Fact]
        public void DataTransferValue_DeleteRemovesTheClickedRowOnly()
        {
            sheet.Shapes.AddChart().Select();
            int left = -1;
            bool pickable = false;
            Click("dataTransferValue", f =>
            {
                var grid = Find<SourceGrid.Grid>(f, "gridRegion");
                Press(f, "buttonRegionAdd");
                Press(f, "buttonRegionAdd");
                // Focusing row 1's address cell enables the pick button; delete then removes that
                // one of the two rows, leaving one.
                grid.Selection.Focus(new SourceGrid.Position(1, 3), true);
                pickable = Find<Button>(f, "buttonChooseRegion").Enabled;
                Press(f, "buttonRegionDelete");
                left = grid.RowsCount - 1;
                Press(f, "buttonCancel");
            });
            Assert.True(pickable);
            Assert.Equal(1, left);
        }

        [Fact]
        public void DataTransferValue_AParameterRow_IsFoundAgainAmongTheWorkbooksParameters()
        {
            sheet.Shapes.AddChart().Select();
            Click("dataTransferValue", f =>
            {
                var grid = Find<SourceGrid.Grid>(f, "gridRegion");
                Press(f, "buttonRegionAdd");
                // Setting row 1's type to Parameter makes the value column offer the workbook's
                // parameters, from whose editor list Month is taken.
                Edit(grid, 1, 2, FillType.Parameter);
                var month = ((SelectValueForm)f)._editor_Value_Param.Control.Items.Cast<ResObject>().Single(p => p.Alias == "Month");
                Edit(grid, 1, 3, month);
                Press(f, "buttonOK");
            });
            // A parameter row is stored in paramsData by the parameter's id, and reopening maps
            // that id back to a parameter object with the same id.
            Assert.Contains("\"paramsData\":[{\"index\":1,\"actionscope\":\"PARAM.BV_SALES.P_MONTH\"", DefineXml());
            object kept = null;
            Click("dataTransferValue", f => { kept = Find<SourceGrid.Grid>(f, "gridRegion")[1, 3].Value; Press(f, "buttonCancel"); });
            Assert.Equal("PARAM.BV_SALES.P_MONTH", ((ResObject)kept).Id);
        }
    }
}
