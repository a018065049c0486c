/*
 * Drives the add-in's forms against a fresh workbook from the shared JobHost fixture. Each test
 * fills controls through Drive, clicks a button, then checks what the form wrote back: page
 * settings stored in the workbook, cell IDs holding serialized DatasetField JSON, shapes placed or
 * resized, and catalog entries on the server. Tests that need the server call LoggedIn first.
 * Dispose logs out when a session is open and clears the licence, so the next test starts signed
 * out.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeldeRia;
using SeldeRia.Controls;
using SeldeRia.Helper;
using SeldeRia.TransferValue;
using NetOffice.OfficeApi.Enums;
using Talsarix.WebClient.Http;
using WordAddInBase.DocEdit;
using WordAddInBase.Tree;
using Tests.Jobs;
using Xunit;
using Excel = NetOffice.ExcelApi;

namespace Tests.Forms
{
    /// <summary>The forms that read and write the active workbook, on the add-in connected to the Excel stand-in.</summary>
    public class AddinFormTests : IClassFixture<JobHost>, IDisposable
    {
        private readonly JobHost host;
        private readonly Excel.Workbook book;
        private readonly Excel.Worksheet sheet;

        public AddinFormTests(JobHost host)
        {
            this.host = host;
            // xUnit builds the class once per test, so each test gets its own workbook, and cell
            // IDs and shapes from earlier tests stay out of it.
            book = host.App.Workbooks.Add();
            sheet = (Excel.Worksheet)book.Worksheets[1];
            // Activating the first sheet lets forms that act on the active sheet work on this one.
            sheet.Activate();
        }

        public void Dispose()
        {
            // Only some tests log in, so logout runs only when a session exists.
            if (host.Addin.WebConnect.hasLogging)
                host.Addin.doLogout();
            // Resets the licence so that a test which skips LoggedIn does not inherit one.
            LicenseHelper.License = null;
        }

        /// <summary>Behind the licence check, as the program is after a login: a server session for admin.</summary>
        private void LoggedIn()
        {
            host.LogIn(new string[0], "SpreadSheet");
        }

        /// <summary>A1 bound to the server's dataset BV_SALES, whose parameters are Region and Month.</summary>
        private void BindRegionCell()
        {
            sheet.Range("A1").Value = "Region";
            // A cell's ID holds its DatasetField as JSON. The field id follows the server's
            // prefix.dataset.field pattern, so forms reading this cell reach dataset BV_SALES and
            // its parameters.
            sheet.Range("A1").ID = JsonConvert.SerializeObject(new DatasetField
            {
                Field = new ResObject { Id = "BizViewOutField.BV_SALES.region", Name = "region", Alias = "Region" },
                BizView = new ResObject { Id = "BV_SALES", Name = "sales_data", Alias = "Sales data" },
            });
        }

        [Fact]
        public void SheetPageForm_RefusesRowsOutOfRange_WritesChoiceIntoPageConfig()
        {
            LoggedIn();
            using (var form = new SheetPageForm())
            {
                form.Show();
                var rows = Drive.Get<TextBox>(form, "textBoxRowsPerPage");
                // 2001 and 0 fall outside the rows the form accepts, and x is not a number. Each
                // must raise only the rows-per-page message.
                foreach (string bad in new[] { "2001", "0", "x" })
                {
                    rows.Text = bad;
                    Assert.Equal(new[] { SeldaRa.PageCongif_RowsPerPage }, Drive.Click(form));
                }
                rows.Text = "150";
                Drive.Get<ComboBox>(form, "comboBoxOpenRefresh").SelectedIndex = 1;
                // The chosen item is read back from the combo, so the test does not depend on the
                // order of the OpenRefreshType items.
                OpenRefreshType chosen = (OpenRefreshType)Drive.Get<ComboBox>(form, "comboBoxOpenRefresh").SelectedItem;
                Assert.Empty(Drive.Click(form));
                Assert.Equal(DialogResult.OK, form.DialogResult);

                // A new PageConfig read from the workbook proves the choice was saved into the
                // workbook, not only kept in the form.
                var read = new PageConfig();
                read.Read(book);
                Assert.Equal(150, read.RowsPerPage);
                Assert.Equal(chosen, read.OpenRefresh);
            }
        }

        [Fact]
        public void RegionsForm_HandsBackRegionsOfThisWorkbookAndMarksTheirFirstCell()
        {
            // The first entry names a sheet this workbook lacks. The form is expected to drop it
            // and keep only the active sheet's regions.
            var regions = new Dictionary<string, List<string>>
            {
                { "Gone", new List<string> { "C3" } },
                { sheet.Name, new List<string> { "B2:C4", "E5" } },
            };
            using (var form = new RegionsForm(regions))
            {
                Drive.Click(form);
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal(new[] { sheet.Name }, form.Regions.Keys);
                Assert.Equal(new[] { "B2:C4", "E5" }, form.Regions[sheet.Name]);
                // The first cell of each region gets a DatasetField with 1-based Row and Column,
                // so B2 gives row 2, column 2. C3 lies inside B2:C4 but is not its first cell, so
                // it stays without an ID.
                DatasetField field = JsonConvert.DeserializeObject<DatasetField>(sheet.Range("B2").ID);
                Assert.Equal(2, field.Row);
                Assert.Equal(2, field.Column);
                Assert.True(string.IsNullOrEmpty(sheet.Range("C3").ID));
            }
        }

        [Fact]
        public void ButtonSettingForm_PlacesPictureAndWritesStyle_BadColourRefused()
        {
            // The selected range decides where the button picture goes. The shape count is kept to
            // show that a refused click adds no shape.
            sheet.Range("B2:C3").Select();
            int shapes = sheet.Shapes.Count;
            using (var form = new ButtonSettingForm(null))
            {
                form.controlField.SetControlType("button");
                form.Show();
                var colour = Drive.Get<TextBox>(form, "textBoxFontColor");
                // A colour name is refused with a single message ending in the RGB hint text, and
                // no shape is placed.
                colour.Text = "red";
                List<string> texts = Drive.Click(form);
                Assert.Single(texts);
                Assert.EndsWith(SeldaRa.ControlsSettingForm_RGB, texts[0]);
                Assert.Equal(shapes, sheet.Shapes.Count);

                // Hex FF8000 is stored as the decimal triple 255,128,0, from FF=255, 80=128 and
                // 00=0.
                colour.Text = "FF8000";
                Assert.Empty(Drive.Click(form));
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal("255,128,0", form.controlField.Style.FontColor);
                // The control field keeps the placed shape's ID. The shape's top-left must match
                // the selection's when both are rounded to one decimal place.
                Excel.Shape shape = sheet.Shapes.Cast<Excel.Shape>().Single(s => s.ID == form.controlField.ShapeId);
                Assert.StartsWith("button", shape.Name);
                Assert.Equal((float)sheet.Range("B2:C3").Left, shape.Left, 1);
                Assert.Equal((float)sheet.Range("B2:C3").Top, shape.Top, 1);
            }
        }

        [Fact]
        public void AdjustSizeForm_FixedSizeResizesPicture_AutoKeepsPlaceholder_ZeroRefused()
        {
            // A 10x10 PNG is written only to be inserted. AddPicture sizes the shape 100x50 at
            // (10,20), and that size is what the form shows.
            string png = Path.GetTempFileName();
            using (var bitmap = new Bitmap(10, 10)) bitmap.Save(png, ImageFormat.Png);
            Excel.Shape shape = sheet.Shapes.AddPicture(png, MsoTriState.msoFalse, MsoTriState.msoCTrue, 10, 20, 100, 50);
            File.Delete(png);
            var field = new ControlField();
            field.SetControlType("swiper");
            // Registers the shape under its ID in the add-in's control-picture map with a swiper
            // ControlField, whose SwiperStyle the form writes to.
            host.Addin.GetControlPictures(sheet)[shape.ID] = field;
            shape.Select();
            using (var form = new AdjustSizeForm())
            {
                form.Show();
                Assert.Equal("100", Drive.Get<TextBox>(form, "textBoxWidth").Text);
                Drive.Get<RadioButton>(form, "radioButtonFixed").Checked = true;
                // Zero width with Fixed checked gives only the width-must-be-positive message.
                Drive.Get<TextBox>(form, "textBoxWidth").Text = "0";
                Assert.Equal(new[] { SeldaRa.AdjustSizeForm_WidthMustGreaterThanZero }, Drive.Click(form));
                Drive.Get<TextBox>(form, "textBoxWidth").Text = "200";
                Drive.Get<TextBox>(form, "textBoxHeight").Text = "80";
                Drive.Click(form);
                Assert.Equal("fixed", field.SwiperStyle.TempSizeType);
                Assert.Equal(200f, shape.Width);
                Assert.Equal(80f, shape.Height);
            }
            // A second form on the same shape must open with Fixed checked, so the size type is
            // read back from the field. Choosing Auto then records the shape's ID as TempShapeId.
            using (var form = new AdjustSizeForm())
            {
                form.Show();
                Assert.True(Drive.Get<RadioButton>(form, "radioButtonFixed").Checked);
                Drive.Get<RadioButton>(form, "radioButtonAuto").Checked = true;
                Drive.Click(form);
                Assert.Equal("auto", field.SwiperStyle.TempSizeType);
                Assert.Equal(shape.ID, field.SwiperStyle.TempShapeId);
            }
        }

        [Fact]
        public void CellTransferManagerForm_ListsCellsWithSendData_DeleteClearsAfterYes()
        {
            // Only B2 carries CellSendData. C3 has an ID without it, so the list should name B2
            // alone.
            var sending = new DatasetField { CellSendData = "{\"target\":\"Sheet2!A1\"}" };
            sheet.Range("B2").Value = "north";
            sheet.Range("B2").ID = JsonConvert.SerializeObject(sending);
            sheet.Range("C3").Value = "south";
            sheet.Range("C3").ID = JsonConvert.SerializeObject(new DatasetField());
            using (var form = new CellTransferManagerForm())
            {
                form.Show();
                var list = Drive.Get<ListView>(form, "listViewCells");
                Assert.Equal(new[] { "B2" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
                list.Items[0].Selected = true;
                // JobHost answers the confirmation box with No. Exactly one message opens, and B2
                // keeps its send data.
                Assert.Single(JobHost.Answer(() => Drive.Get<Button>(form, "buttonDelete").PerformClick(), null, 0, DialogResult.No));
                Assert.Equal(sending.CellSendData, JsonConvert.DeserializeObject<DatasetField>(sheet.Range("B2").ID).CellSendData);
                list.Items[0].Selected = true;
                // After Yes, B2's CellSendData is emptied and its row leaves the list.
                Assert.Single(JobHost.Answer(() => Drive.Get<Button>(form, "buttonDelete").PerformClick(), null, 0, DialogResult.Yes));
                Assert.Equal("", JsonConvert.DeserializeObject<DatasetField>(sheet.Range("B2").ID).CellSendData);
                Assert.Empty(list.Items);
            }
        }

        [Fact]
        public void OpenDocDialog_OKOnAFolderOpensIt_WithoutAReportRefuses()
        {
            LoggedIn();
            using (var form = new OpenDocDialog(host.Addin.WebConnect))
            {
                form.Show();
                var control = Drive.Get<ResourceSelectControl>(form, "resourceSelectControl1");
                ListView list = control.ResListView;
                // Sales is a folder in the server's catalog. OK on it opens the folder, making
                // selectNode SALES, with no message. A second OK without a report chosen gives the
                // must-select-report message and leaves selectResource null.
                list.Items.Cast<ListViewItem>().Single(i => i.Text == "Sales").Selected = true;
                Assert.Empty(Drive.Click(form));
                Assert.Equal("SALES", control.selectNode.NodeId);
                Assert.Equal(new[] { SeldaRa.OpenDocDialog_MustSelectReport }, Drive.Click(form));
                Assert.Null(form.selectResource);
                Assert.NotEqual(DialogResult.OK, form.DialogResult);
            }
        }
        [Fact]
        public void SliderSettingForm_BindsTheChosenParameter_CellBoundsBecomeCellSources()
        {
            LoggedIn();
            BindRegionCell();
            sheet.Range("B2").Select();
            using (var form = new SliderSettingForm(null))
            {
                form.controlField.SetControlType("slider");
                form.Show();
                var param = Drive.Get<ComboBox>(form, "comboBoxDataParam");
                // The parameter list comes from BV_SALES through the cell bound in BindRegionCell,
                // which is why Month appears.
                Assert.Contains("Month", param.Items.Cast<string>());
                param.SelectedItem = "Month";
                // A sheet-qualified address makes the minimum a cell source, SourceType "1". The
                // plain 100 stays a fixed value, SourceType "0", with 100 kept in ValueRange.
                Drive.Get<TextBox>(form, "textBoxMinValue").Text = sheet.Name + "!C1";
                Drive.Get<TextBox>(form, "textBoxMaxValue").Text = "100";
                Assert.Empty(Drive.Click(form));
                Assert.Equal("PARAM.BV_SALES.P_MONTH", form.controlField.DataSource.ParamID);
                Assert.Equal("1", form.controlField.SliderStyle.MinValue.SourceType);
                Assert.Equal("0", form.controlField.SliderStyle.MaxValue.SourceType);
                Assert.Equal("100", form.controlField.SliderStyle.MaxValue.ValueRange);
            }
        }
        [Fact]
        public void ParamBroadcastForm_SavesCheckedTargetsInTheReportSettings()
        {
            LoggedIn();
            BindRegionCell();
            using (var form = new ParamBroadcastForm())
            {
                form.Show();
                // With Region as the source, Month is the only target offered, so the source is
                // not listed as its own target.
                Drive.Get<ComboBox>(form, "comboBoxSource").SelectedItem = "Region";
                var targets = Drive.Get<CheckedListBox>(form, "checkedListBoxTargets");
                Assert.Equal(new object[] { "Month" }, targets.Items.Cast<object>());
                targets.SetItemChecked(0, true);
                Assert.Empty(Drive.Click(form));
            }
            // A second form reading the same workbook shows Month already checked, so the first OK
            // stored the choice beyond the form.
            using (var form = new ParamBroadcastForm())
            {
                form.Show();
                Drive.Get<ComboBox>(form, "comboBoxSource").SelectedItem = "Region";
                Assert.True(Drive.Get<CheckedListBox>(form, "checkedListBoxTargets").GetItemChecked(0));
            }
        }

        [Fact]
        public void DeleteTipForm_OKDeletesOnTheServerAndFromTheTree_CancelKeeps()
        {
            LoggedIn();
            var tree = new TreeView();
            // The tree mirrors the server's SALES folder holding RPT_SALES, so the test can see
            // the node leave its parent.
            var folder = new AsyncTreeNode("Sales") { NodeId = "SALES" };
            var report = new AsyncTreeNode("Sales list") { NodeId = "RPT_SALES", NodeAlias = "Sales list" };
            tree.Nodes.Add(folder);
            folder.Nodes.Add(report);
            var catalog = new CatalogService(host.Addin.WebConnect);
            // Starts as true, so Assert.False proves that Cancel actually set the result.
            bool deleted = true;
            // Cancel must return false and leave the report on the server, as checked through a
            // separate CatalogService.
            JobHost.Answer(() => deleted = DeleteTipForm.ShowDeleteDlg(host.Addin.WebConnect, report), f => Drive.Get<Button>(f, "buttonCancel").PerformClick());
            Assert.False(deleted);
            Assert.NotNull(catalog.getCatalogElementById("RPT_SALES"));
            // OK must delete the report on the server and also remove its node from the folder in
            // the tree.
            JobHost.Answer(() => deleted = DeleteTipForm.ShowDeleteDlg(host.Addin.WebConnect, report), f => Drive.Get<Button>(f, "buttonOK").PerformClick());
            Assert.True(deleted);
            Assert.Empty(folder.Nodes);
            Assert.Null(catalog.getCatalogElementById("RPT_SALES"));
        }
    }
}
