using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using NetOffice.OfficeApi.Enums;
using SeldeRia;
using SeldeRia.Controls;
using SeldeRia.Helper;
using Tests.Forms;
using Xunit;
using Excel = NetOffice.ExcelApi;

namespace Tests.Jobs
{
    /// <summary>Charts, dashboard controls and the pictures they leave on the sheet.</summary>
    public class DashboardTests : IClassFixture<JobHost>, IDisposable
    {
        private readonly JobHost host;
        private readonly Excel.Workbook book;
        private readonly Excel.Worksheet sheet;

        public DashboardTests(JobHost host)
        {
            this.host = host;
            book = host.App.Workbooks.Add();
            sheet = (Excel.Worksheet)book.Worksheets[1];
            sheet.Activate();
        }

        public void Dispose()
        {
            if (host.Addin.WebConnect.hasLogging)
                host.Addin.doLogout();
            LicenseHelper.License = null;
        }

        private void LoggedIn()
        {
            host.LogIn(new string[0], "SpreadSheet");
        }

        /// <summary>Clicks the ribbon button; each form it opens is handed to fill, then OK is clicked (or it is closed). Returns the message boxes' texts and the forms' type names.</summary>
        private List<string> Click(string button, Action<Form> fill = null)
        {
            var seen = new List<string>();
            List<string> texts = JobHost.Answer(() => host.Click(button), f =>
            {
                seen.Add(f.GetType().Name);
                f.BeginInvoke((Action)(() =>
                {
                    // An unhandled exception's dialog is aborted (its name in the list fails the test).
                    if (f is ThreadExceptionDialog) { f.DialogResult = DialogResult.Abort; return; }
                    // BeginInvoke keeps a failure here to itself: the form is closed all the same.
                    try
                    {
                        fill?.Invoke(f);
                        if (fill != null) (f.Controls.Find("buttonOK", true).FirstOrDefault() as Button)?.PerformClick();
                    }
                    finally
                    {
                        if (f.Visible) f.Close();
                    }
                }));
            });
            return seen.Concat(texts).ToList();
        }

        private Excel.Shape Picture(float left, float top)
        {
            string png = Path.GetTempFileName();
            using (var bitmap = new Bitmap(10, 10)) bitmap.Save(png, ImageFormat.Png);
            Excel.Shape shape = sheet.Shapes.AddPicture(png, MsoTriState.msoFalse, MsoTriState.msoCTrue, left, top, 100, 50);
            File.Delete(png);
            return shape;
        }

        private Excel.Shape ShapeOf(ControlField field) => sheet.Shapes.Cast<Excel.Shape>().Single(s => s.ID == field.ShapeId);

        [Fact]
        public void Controls_EachButtonOpensItsForm_OKLeavesAPictureOfItsType()
        {
            LoggedIn();
            sheet.Range("B2:C3").Select();
            Dictionary<int, ControlField> pictures = host.Addin.GetControlPictures(sheet);
            Action<Form> ok = f => { };  // OK as the form opens
            var forms = new Dictionary<string, string> { { "button", "ButtonSettingForm" }, { "radio", "ChoiceSettingForm" }, { "checkbox", "ChoiceSettingForm" },
                { "combobox", "ComboboxSettingForm" }, { "slider", "SliderSettingForm" }, { "marquee", "MarqueeSettingForm" } };
            foreach (var kv in forms)
            {
                int count = pictures.Count;
                sheet.Range("B2:C3").Select();
                Assert.Equal(new[] { kv.Value }, Click("control." + kv.Key, ok));
                ControlField field = pictures.Values.Single(p => p.Type == kv.Key.ToUpper());
                Assert.Equal(count + 1, pictures.Count);
                Assert.Equal(sheet.Range("B2").Left, ShapeOf(field).Left, 1);
            }
            // Text box, scroll bar and number box share the generic form, which wants a font.
            Action<Form> font = f =>
            {
                Drive.Get<TextBox>(f, "textBoxFont").Text = Drive.Get<ListBox>(f, "listBoxFont").Items[0].ToString();
                Drive.Get<TextBox>(f, "textBoxFontFigure").Text = Drive.Get<ListBox>(f, "listBoxFigure").Items[0].ToString();
                Drive.Get<TextBox>(f, "textBoxFontSize").Text = "12";
            };
            foreach (string generic in new[] { "textbox", "scrollbar", "numericalbox" })
            {
                Assert.Equal(new[] { "ControlsSettingForm" }, Click("control." + generic, font));
                Assert.Single(pictures.Values, p => p.Type == generic.ToUpper());
            }
            // An iframe shows a web address (or a server resource) in a picture of its own.
            Assert.Equal(new[] { "ChooseResourceForm" }, Click("control.iframe", f =>
            {
                var tabs = Drive.Get<TabControl>(f, "tabControl1");
                tabs.SelectedTab = tabs.TabPages["tabPageURL"];
                Drive.Get<TextBox>(f, "textBoxURL").Text = "http://127.0.0.1/page";
            }));
            var url = host.Addin._mgr.GetSheetData(sheet).URLPictures.Values.Single();
            Assert.Equal(new[] { "WEBURL", "http://127.0.0.1/page" }, new[] { url.ResType, url.ResId });
            // A date control needs a date parameter of a dataset bound on the sheet; this sheet has none.
            Assert.Equal(new[] { SeldaRa.DateSettingForm_HaveNoDateControl }, Click("control.date", ok));
            // Tab: the sheet's other objects are its targets; a named row becomes a tab.
            int button = pictures.Values.Single(p => p.Type == "BUTTON").ShapeId;
            Assert.Equal(new[] { "TabSettingForm" }, Click("control.tab", f =>
            {
                var grid = f.Controls.Find("dataGridViewTabs", true).OfType<DataGridView>().Single();
                grid.Rows.Cast<DataGridViewRow>().Single(r => ((TabSubSource)r.Tag).ShapeId == button.ToString()).Cells[0].Value = "First";
            }));
            Assert.Equal(new[] { "First" }, pictures.Values.Single(p => p.Type == "TAB").SubSources.Select(s => s.Key));
            // Swiper: the checked objects become its slides; the size form follows.
            Assert.Equal(new[] { "SwiperSettingForm", "AdjustSizeForm" }, Click("control.swiper", f =>
            {
                if (f is SwiperSettingForm) Drive.Get<CheckedListBox>(f, "checkedListBoxShapes").SetItemChecked(0, true);
            }));
            Assert.Single(pictures.Values.Single(p => p.Type == "SWIPER").SubSources);
        }

        [Fact]
        public void TextBoxControl_KeepsItsFontSizeStyleAndColours_InTheDefinitionAndOnReopening()
        {
            LoggedIn();
            sheet.Range("B2:C3").Select();
            string bold = SeldaRa.ControlsSettingForm_FontFigure_Bold;
            Assert.Equal(new[] { "ControlsSettingForm" }, Click("control.textbox", f =>
            {
                Drive.Get<TextBox>(f, "textBoxFont").Text = Drive.Get<ListBox>(f, "listBoxFont").Items[0].ToString();
                Drive.Get<TextBox>(f, "textBoxFontFigure").Text = bold;
                Drive.Get<TextBox>(f, "textBoxFontSize").Text = "15";
                Drive.Get<Label>(f, "labelFontColour").BackColor = System.Drawing.Color.FromArgb(255, 128, 0);
                Drive.Get<ComboBox>(f, "comboBoxFontAlpha").Text = "128";
            }));
            Assert.Contains("\"fontColor\":\"255,128,0\",\"fontFigure\":\"Bold\",\"fontSize\":\"15\",\"alpha\":\"128\"", host.DefineXml());
            ShapeOf(host.Addin.GetControlPictures(sheet).Values.Single(p => p.Type == "TEXTBOX")).Select();
            var shown = new List<string>();
            Assert.Equal(new[] { "ControlsSettingForm" }, Click("pictureExtraSettings", f =>
                shown.AddRange(new[] { Drive.Get<TextBox>(f, "textBoxFontSize").Text, Drive.Get<TextBox>(f, "textBoxFontFigure").Text,
                    Drive.Get<Label>(f, "labelFontColour").BackColor.ToArgb().ToString("X") })));
            Assert.Equal(new[] { "15", bold, "FFFF8000" }, shown);
        }

        /// <summary>A tab control over a button picture and a plain picture, both registered as the program leaves them.</summary>
        [Fact]
        public void TabContainer_SelectAlignEditMoveAndRefreshToggle()
        {
            LoggedIn();
            Dictionary<int, ControlField> pictures = host.Addin.GetControlPictures(sheet);
            Excel.Shape button = Picture(200, 200), plain = Picture(300, 300), tab = Picture(10, 20);
            var buttonField = new ControlField { ShapeId = button.ID };
            buttonField.SetControlType("button");
            pictures[button.ID] = buttonField;
            var tabField = new ControlField { ShapeId = tab.ID, TabStyle = new TabsStyle { TabType = "0" },
                SubSources = new List<TabSubSource> { new TabSubSource { Key = "a", ShapeId = button.ID.ToString() }, new TabSubSource { Key = "b", ShapeId = plain.ID.ToString() } } };
            tabField.SetControlType("tab");
            pictures[tab.ID] = tabField;

            tab.Select();
            host.Click("SelectTabs");
            Assert.Equal(new[] { button.Name, plain.Name, tab.Name }, ((Excel.ShapeRange)host.App.Selection).Cast<Excel.Shape>().Select(s => s.Name));
            // ViewTabs pops up a menu of the pages (found through Mono's list of tool strips); a page's item opens its editor.
            tab.Select();
            host.Click("ViewTabs");
            var menu = ((List<WeakReference>)typeof(ToolStripManager).GetField("toolstrips", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null))
                .Select(w => w.Target).OfType<ContextMenuStrip>().Last(m => m.Visible);
            Assert.Equal(new[] { button.ID.ToString(), plain.ID.ToString() }, menu.Items.Cast<ToolStripItem>().Select(i => i.Name));
            var opened = new List<string>();
            JobHost.Answer(() => menu.Items[0].PerformClick(), f => { opened.Add(f.GetType().Name); f.BeginInvoke((Action)f.Close); });
            menu.Close();
            Assert.Equal(new[] { "ButtonSettingForm" }, opened);
            tab.Select();
            host.Click("TabAlignAll");
            Assert.Equal(new[] { 10f, 70f, 10f, 70f }, new[] { button.Left, button.Top, plain.Left, plain.Top });
            host.Click("TabAlignBottom2");
            Assert.Equal(-30f, plain.Top);
            tabField.SetControlType("swiper");
            host.Click("SwiperAlignAll");
            Assert.Equal(new[] { 10f, 20f }, new[] { plain.Left, plain.Top });
            // The size form is for a swiper only.
            Assert.Equal(new[] { "AdjustSizeForm" }, Click("adjustSize"));
            tabField.SetControlType("tab");
            Assert.Empty(Click("adjustSize2"));

            // Refresh off adds the line to the picture's alternative text, on removes it.
            host.Click("pictureAjaxRefreshCancel");
            Assert.Equal("ajaxRefresh:false\n", tab.AlternativeText);
            host.Click("pictureAjaxRefresh1");
            Assert.Equal("", tab.AlternativeText);

            // Editing the button re-creates its picture; the tab follows it to the new shape.
            button.Select();
            Assert.Equal(new[] { "ButtonSettingForm" }, Click("pictureExtraSettings", f => { }));
            int edited = int.Parse(tabField.SubSources[0].ShapeId);
            Assert.NotEqual(button.ID, edited);
            Assert.True(pictures.ContainsKey(edited));
            Assert.DoesNotContain(sheet.Shapes.Cast<Excel.Shape>(), s => s.ID == button.ID);

            // Copying the tab to another sheet copies it and its pages there, keeping the originals.
            var other = (Excel.Worksheet)book.Worksheets.Add();
            sheet.Activate();
            tab.Select();
            int count = sheet.Shapes.Count;
            Assert.Equal(new[] { "ControlMoveToForm" }, Click("pictureExtraMoveTo1", f =>
            {
                Drive.Get<ListBox>(f, "listBoxSheets").SelectedItem = other.Name;
                Drive.Get<CheckBox>(f, "checkBoxCopy").Checked = true;
            }));
            Assert.Equal(count, sheet.Shapes.Count);
            Assert.Equal(3, other.Shapes.Count);
            ControlField copy = host.Addin.GetControlPictures(other).Values.Single(p => p.Type == "TAB");
            Assert.All(copy.SubSources, s => Assert.Contains(other.Shapes.Cast<Excel.Shape>(), o => o.ID.ToString() == s.ShapeId));
        }

        [Fact]
        public void Charts_SaveTemplateToServer_ExtendToggles_InsertAndChangeStopWithoutWebView2()
        {
            Assert.Equal(new[] { SeldaRa.NotLogined }, JobHost.Answer(() => host.Click("InsertChart"), null, 0, DialogResult.No));
            LoggedIn();
            sheet.Range("A1").Value = "Month"; sheet.Range("B1").Value = "Sales";
            sheet.Range("A2").Value = "Jan"; sheet.Range("B2").Value = 5;
            Excel.Shape chart = sheet.Shapes.AddChart2();
            chart.Chart.SetSourceData(sheet.Range("A1:B2"));
            chart.Select();

            // Saved as a new template in the first chart category, with its picture.
            var catalog = new Talsarix.WebClient.Http.CatalogService(host.Addin.WebConnect);
            int before = catalog.getChildElements("TPLCAT_CHARTS").Length;
            Assert.Equal(new[] { "SaveTemplateForm" }, Click("saveChartTemplate2", f => { }));
            var saved = catalog.getChildElements("TPLCAT_CHARTS");
            Assert.Equal(before + 1, saved.Length);
            var template = new Talsarix.WebClient.Http.SpreadSheetReportModuleService(host.Addin.WebConnect).getSpreadSheetTemplate(saved.Last().id);
            Assert.Equal("CHART", template.type);
            Assert.NotEmpty(Convert.FromBase64String(template.thumb));
            chart.Chart.ChartType = NetOffice.ExcelApi.Enums.XlChartType.xlPie;
            string file = Path.GetTempFileName() + ".crtx";
            File.WriteAllBytes(file, Convert.FromBase64String(template.template));
            chart.Chart.ApplyChartTemplate(file);
            File.Delete(file);
            Assert.NotEqual(NetOffice.ExcelApi.Enums.XlChartType.xlPie, chart.Chart.ChartType);

            // The Excel chart extends with its data (and moves with its cells) after the first toggle; the second turns it off.
            var data = host.Addin._mgr.GetSheetData(sheet);
            host.Click("settingExChartParentCell");
            Assert.True(data.ExcelCharts[chart.ID].IsExtend);
            Assert.Equal(NetOffice.ExcelApi.Enums.XlPlacement.xlMove, chart.Placement);
            host.Click("unSettingExChartParentCell2");
            Assert.False(data.ExcelCharts[chart.ID].IsExtend);
            // An ECharts picture flips the same way.
            Excel.Shape picture = Picture(0, 0);
            data.EChartsPictures[picture.ID] = new SeldeRia.ECharts.EChartsField();
            picture.Select();
            host.Click("settingEChartsParentCell2");
            Assert.True(data.EChartsPictures[picture.ID].IsExtend);
            host.Click("unSettingEChartsParentCell");
            Assert.False(data.EChartsPictures[picture.ID].IsExtend);

            // Inserting or changing a chart shows the template picker, a WebView2 form: without the runtime it closes itself.
            int shapes = sheet.Shapes.Count;
            sheet.Range("A1:B2").Select();
            foreach (string id in new[] { "InsertChart", "InsertChartRows2", "InsertChartColumns" })
                Assert.Empty(JobHost.Answer(() => host.Click(id)));
            chart.Select();
            Assert.Empty(JobHost.Answer(() => host.Click("ChangeChart3")));
            Assert.Equal(shapes, sheet.Shapes.Count);
            // A chart with more than 100 cells in a series (a column here) is refused before the picker opens.
            for (int row = 1; row <= 110; row++) sheet.Range("D" + row).Value = sheet.Range("E" + row).Value = row;
            sheet.Range("D1:E110").Select();
            Assert.Equal(new[] { SeldaRa.NewReportForm_SelectCell_TooMuch }, JobHost.Answer(() => host.Click("InsertChartColumns2")));
        }

        [Fact]
        public void DateControl_OfferedTheBoundDatasetsDateParameter_OKLeavesADatePicture()
        {
            LoggedIn();
            sheet.Range("A1").Value = "Month";
            sheet.Range("A1").ID = Newtonsoft.Json.JsonConvert.SerializeObject(new DatasetField
            {
                Field = new ResObject { Id = "BizViewOutField.BV_DATES.month", Name = "month", Alias = "Month" },
                BizView = new ResObject { Id = "BV_DATES", Name = "sales_dates", Alias = "Sales dates" },
            });
            sheet.Range("B2:C3").Select();
            var offered = new List<string>();
            Assert.Equal(new[] { "DateSettingForm" }, Click("control.date", f => offered.AddRange(Drive.Get<ComboBox>(f, "comboBoxDataParam").Items.Cast<string>())));
            Assert.Equal(new[] { "Day" }, offered);
            ControlField field = host.Addin.GetControlPictures(sheet).Values.Single(p => p.Type == "DATE");
            Assert.Equal(sheet.Range("B2").Left, ShapeOf(field).Left, 1);
        }
    }
}