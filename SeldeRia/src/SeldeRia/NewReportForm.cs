/*
 * Drives a template dialog inside Excel with two tabs: a WebView2 page where an ECharts chart is
 * configured, and a list of report or chart templates loaded from the server catalog. The
 * constructor decides which tabs remain from chartTemplate, ChangeChart, the control id, the chart
 * license and the workbook's analysis flag. On the chart side, WebView2 initialisation copies
 * session cookies, exposes a ScriptHelper built on this form as "customHost", navigates, and on
 * DOMContentLoaded pushes the chart option and data in, then sets documentReady, which gates every
 * later script call. doEchartComfirmClick reads the result back from the page, and InsertECharts
 * adds it to the sheet as a picture; cell pickers hide the form from a worker thread and show it
 * again in finally.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Talsarix.WebClient.Http;
using NetOffice.ExcelApi;
using static SeldeRia.ExcelAddin;
using Talsarix.WebClient.Util;
using System.Runtime.CompilerServices;
using NetOffice.ExcelApi.Tools;
using SeldeRia.ECharts;
using SeldeRia;
using SeldeRia.Module;
using SeldeRia.FiledProperty;
using Microsoft.Web.WebView2.Core;
using System.Threading.Tasks;
using Microsoft.Web.WebView2.WinForms;
using SeldeRia.Helper;
using Talsarix.WebClient;
using Newtonsoft.Json;
using System.Text.RegularExpressions;
using System.IO;
using System.Web;
using Convert = System.Convert;
using NLog;

namespace SeldeRia
{
    public partial class NewReportForm : FormBase
    {
        /// <summary>
        /// Backing field for SelectedTemplate; write through the property so the OK button's
        /// Enabled state follows it.
        /// </summary>
        private ReportTemplate _SelectedTemplate;
        private AddinWebConnect addinWebConnect;
        private CatalogService catalogService;
        private SpreadSheetReportModuleService spreadSheetReportModuleService;
        /// <summary>
        /// True when the catalog root is the chart templates; it also switches the title, template
        /// previews and the top-right preview hotspot.
        /// </summary>
        private bool chartTemplate;
        /// <summary>
        /// Default top and left for a new picture; SetEChartPosition replaces both with an existing
        /// shape's position, and InsertECharts offsets them by the sheet's shape count for new
        /// charts.
        /// </summary>
        private float shapeTop = 60;
        private float shapeLeft = 350;
        /// <summary>
        /// False only when an EChartsField that already has a ChartOption is passed in; it decides
        /// naming, position offset, z-order restore and whether dataset parameters are added in
        /// GetOutputParameters.
        /// </summary>
        private bool IsAddNewEcharts = true;
        private EChartsField echarts = null;
        public NetOffice.ExcelApi.Application Application = null;
        private string shapeName = String.Empty;
        /// <summary>
        /// Set at the end of the DOMContentLoaded handler; until then ExecuteScriptMethod returns
        /// empty text and the OK paths show the still-initialising message.
        /// </summary>
        private bool documentReady = false;
        /// <summary>
        /// Starts as the control id given to the constructor, is replaced by the field's own mode
        /// in SetEChartPosition, and is passed to selection parsing and SetInsertMode.
        /// </summary>
        private string insertMode = string.Empty;
        //是否是修改图表
        private bool ChangeChart = false;
        /// <summary>
        /// Set only by tabPageChange after it builds the template tab, so that tab is built there
        /// at most once.
        /// </summary>
        private bool IsInitType = false;
        public string worksheetName = "";
        /// <summary>
        /// Cleared when the WebView2 runtime check fails; the Load handler then closes the form.
        /// </summary>
        private bool isExistWebView2 = true;
        private bool isWps;
        /// <summary>
        /// Stacking position of the replaced chart, recorded outside WPS so InsertECharts can step
        /// the new picture back to it.
        /// </summary>
        private int OldZOrderIndex;
        public NetOffice.ExcelApi.Worksheet worksheet;

        /// <summary>
        /// Rebuilt from the catalog on every category click in Type_Click.
        /// </summary>
        List<ReportTemplate> templates = new List<ReportTemplate>();
        /// <summary>
        /// Category panel currently highlighted; Type_Click ignores clicks on it and the hover
        /// handlers leave its colour alone.
        /// </summary>
        public Panel selectedPanel { get; set; }
        public ReportTemplate SelectedTemplate
        {
            get { return _SelectedTemplate; }
            set
            {
                _SelectedTemplate = value;
                // Any assignment, including null from Type_Click, updates the OK button at once.
                this.buttonOK.Enabled = _SelectedTemplate != null;
            }
        }

        /// <summary>
        /// Set in the constructor or tabPageChange; InsertECharts and the button logic read it, so
        /// it must exist before the chart page is used.
        /// </summary>
        public EChartsField echartsField { get; protected set; }

        /// <summary>
        /// Holds the ID of the picture shape created by the last InsertECharts call.
        /// </summary>
        public int echartsId { get; protected set; }

        /// <summary>
        /// The tab layout is chosen by branch: reports or chart edits keep only the template tab; a
        /// non-empty control id not ending in a digit (e.g. "abc", but not "abc1") keeps both tabs
        /// and selects the last; otherwise a licensed chart flow either edits the given field on
        /// the chart tab alone or starts a new field seeded from the current cell selection.
        /// </summary>
        public NewReportForm(AddinWebConnect addinWebConnect, bool chartTemplate = false, EChartsField echarts = null, bool ChangeChart = false, string controID = "", NetOffice.ExcelApi.Worksheet ws = null)
        {
            InitializeComponent();
            this.chartTemplate = chartTemplate;
            this.ChangeChart = ChangeChart;
            this.insertMode = controID;
            this.Text = chartTemplate ? SeldaRa.NewChartFromTemplate : SeldaRa.NewReportFromTemplate;
            this.addinWebConnect = addinWebConnect;
            this.isWps = ThisAddin.isWps();
            this.worksheet = ws;
            this.echarts = echarts;
            // Assumed present until the check below proves otherwise.
            isExistWebView2 = true;
            if (worksheet != null)
            {
                this.worksheetName = ws.Name;
            }
            // Returning here skips all tab setup; the form is closed as soon as it loads.
            if (!WebView2Util.checkWebView2Exist(ThisAddin.WebConnect))
            {
                isExistWebView2 = false;
                return;
            }
            if (!chartTemplate || ChangeChart)
            {
                this.InitExcelTagPage();
                // Index 0 is the chart tab, as the tabs are added in that order by
                // InitializeComponent.
                RemoveTagPage(0);

                buttonAddField.Visible = false;
                buttonChooseData.Visible = false;

                // The timer only refreshes the cookie for the chart page URL, which this mode does
                // not show.
                timerCookie.Stop();
            }
            else if (!string.IsNullOrEmpty(controID) && !Regex.IsMatch(controID, "[0-9]$")) { this.InitExcelTagPage(); buttonAddField.Visible = false; buttonChooseData.Visible = false; tabControl1.SelectedIndex = tabControl1.TabPages.Count - 1; }
            else if (LicenseHelper.License.HasChartLicense)
            {
                if (echarts != null)
                {
                    // An existing field without a ChartOption is still handled as a new chart.
                    IsAddNewEcharts = echarts.ChartOption != null ? false : true;
                    this.echartsField = echarts;
                    // Index 1 is the template tab; editing an existing chart keeps only the chart
                    // page.
                    RemoveTagPage(1);
                }
                else
                {
                    this.echartsField = new EChartsField();
                    // Seeds DataSourceChoosed from the cells selected in Excel, if any.
                    initDataSourceRegion();
                }

                WebView2Util.InitializeWebView2Async(webView2Control);
                this.webView2Control.CoreWebView2InitializationCompleted += WebView2InitializationCompleted;

                this.buttonOK.Enabled = true;
                // A count of zero means no region was taken from the selection, so the buttons
                // show their first-time labels.
                SetDataChooseButtonText(this.echartsField.DataSourceChoosed.Count == 0);
            }
            // Without a chart license the chart tab and its data buttons go away whatever branch
            // ran above; RemoveByKey does nothing if the tab is already gone.
            if (!LicenseHelper.License.HasChartLicense)
            {
                buttonAddField.Visible = false;
                buttonChooseData.Visible = false;
                this.tabControl1.TabPages.RemoveByKey("EChartsDrawing");
                if (tabControl1.TabPages.ContainsKey("ExcelDrawing")) { InitExcelTagPage(); }
            }
            // Analysis workbooks never show the chart tab; tabPageChange is called directly
            // because removing a tab here does not run the SelectedIndexChanged handler that would
            // build the template tab.
            if (ThisAddin.GetWorkbookBindData(ThisAddin.ActiveWorkbook).isExcelAnalysis)
            {
                this.tabControl1.TabPages.Remove(this.EChartsDrawing);
                tabPageChange(tabControl1);
            }
        }

        /// <summary>
        /// Marks the script error as handled and writes its description and line to the add-in log
        /// instead of showing it.
        /// </summary>
        private void Window_Error(object sender, HtmlElementErrorEventArgs e)
        {
            e.Handled = true;
            ExcelAddin.Log.Error("File:NewReportForm.cs|Description:" + e.Description + ";LineNumber:" + e.LineNumber);
        }

        private void NewReportForm_Load(object sender, EventArgs e)
        {
            // Closing from Load ends the dialog before it is used when the runtime check in the
            // constructor failed.
            if (!isExistWebView2) { this.Close(); }
        }

        /// <summary>
        /// Order matters: the ScriptHelper and cookies are registered before Navigate, so the first
        /// request carries the session and the page can reach "customHost"; DOMContentLoaded then
        /// feeds the page its data.
        /// </summary>
        private void WebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            ThisAddin.WebConnect.CheckLogin();
            string lang = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
            // The page takes "tw" for Traditional Chinese; other culture names such as "zh-CN" are
            // passed unchanged.
            if (lang == "zh-Hant") { lang = "tw"; }

            ScriptHelper script = new ScriptHelper(this);

            webView2Control.CoreWebView2.AddHostObjectToScript("customHost", script);
            // UrlPath ends with "?", so the result reads like
            // ".../EChartsSettingInOffice.jsp?&isWebBrowserCrl=true&l=zh-CN"; its host is used as
            // the cookie domain.
            Uri uri = new Uri(UrlPath + "&isWebBrowserCrl=true&l=" + lang);
            Dictionary<string, string> cookies = ThisAddin.WebConnect.GetCookies();
            foreach (string key in cookies.Keys)
            {
                // Each cookie is scoped to the page host with path "/", so every request to that
                // server gets it.
                CoreWebView2Cookie cookie = webView2Control.CoreWebView2.CookieManager.CreateCookie(key, cookies[key], uri.Host, "/");
                webView2Control.CoreWebView2.CookieManager.AddOrUpdateCookie(cookie);
            }
            webView2Control.CoreWebView2.Navigate(UrlPath + "&isWebBrowserCrl=true&l=" + lang);
            webView2Control.CoreWebView2.DOMContentLoaded += CoreWebView2_DOMContentLoaded;
        }

        /// <summary>
        /// Pushes the current chart option and data into the page, then enlarges the form to the
        /// page's suggested scale; documentReady is set after the try/catch, so an exception still
        /// marks the page ready.
        /// </summary>
        private async void CoreWebView2_DOMContentLoaded(object sender, CoreWebView2DOMContentLoadedEventArgs e)
        {
            try
            {
                if (webView2Control != null && echartsField != null)
                {
                    // Refreshes the workbook element info kept in
                    // EChartsHelper.CurrentDatasetEleInfos, which FormClosing clears.
                    EChartsHelper.initWorkbookEleInfos();

                    var chartOption = this.echartsField.ChartOptionAddDataType(false);
                    string dataset = null;
                    if (!string.IsNullOrEmpty(echartsField.DatasetId))
                    {
                        WorkbookBindData data = ThisAddin.GetWorkbookBindData(ThisAddin.ActiveWorkbook);
                        string type = "";

                        // A dataset defined in the workbook gives its type directly; otherwise the
                        // server catalog is asked, and a missing element stops here.
                        if (data.SelfQuerys.ContainsKey(this.echartsField.DatasetId))
                        {
                            type = data.SelfQuerys[this.echartsField.DatasetId].type;
                        }
                        else
                        {
                            if (catalogService == null)
                            {
                                catalogService = new CatalogService(addinWebConnect);
                            }
                            var datasetInfo = catalogService.getCatalogElementById(echartsField.DatasetId);
                            if (datasetInfo == null)
                            {
                                MessageBox.Show(string.Format(SeldaRa.NewReportForm_DatasetNotExist, echartsField.DatasetId));
                                // This return leaves the method before documentReady is set, so
                                // the page stays marked as not ready.
                                return;
                            }
                            type = datasetInfo.type;
                        }
                        // Besides building the JSON, GetDatasetSource records the dataset id and
                        // switches the buttons to dataset mode.
                        dataset = GetDatasetSource(type, echartsField.DatasetId);
                    }
                    else
                        dataset = echartsField.GetDataSourceJson();

                    if (!string.IsNullOrEmpty(chartOption) && !string.IsNullOrEmpty(dataset))
                    {
                        // Both values are already strings; serialising them again makes JavaScript
                        // string literals, so the page receives setChartOption("{...}", "[...]")
                        // rather than raw objects.
                        string chartOptionStr = JsonConvert.SerializeObject(chartOption);
                        string datasetStr = JsonConvert.SerializeObject(dataset);
                        string script = string.Format("setChartOption({0}, {1})", chartOptionStr, datasetStr);
                        webView2Control.ExecuteScriptAsync(script);
                    }
                    else if (string.IsNullOrEmpty(chartOption) && !string.IsNullOrEmpty(dataset))
                    {
                        string datasetStr = JsonConvert.SerializeObject(dataset);
                        string script = string.Format("setDataSource({0})", datasetStr);
                        webView2Control.ExecuteScriptAsync(script);
                    }
                    //解决插入图表时图表部分显示在表格外
                    webView2Control.ExecuteScriptAsync("document.querySelector('#dialogContainer').style.width = '100%';");

                    // getScale's result comes back as JSON text such as "1.5", which parses
                    // directly as a decimal.
                    var result = webView2Control.ExecuteScriptAsync("getScale()");
                    var _result = await result;
                    //缩放强度
                    string intensity = _result;
                    decimal reDrawIntensity = decimal.Parse(intensity.ToString());
                    // The form only grows: a scale of 1 or less keeps the designed size.
                    if (reDrawIntensity > 1)
                    {
                        //强度=建议尺寸/默认尺寸 
                        int newFormHeight = (int.Parse((440 * reDrawIntensity).ToString("#")) + (this.Height - webView2Control.Height));
                        int maxScreenHeight = Screen.PrimaryScreen.WorkingArea.Height;
                        if (newFormHeight > maxScreenHeight)
                        {
                            // Clamped to the working area and moved to the top edge so the
                            // enlarged form stays on screen.
                            this.Height = maxScreenHeight;//高度不超过屏幕最大高度
                            this.Top = 0;
                        }
                        else
                            this.Height = newFormHeight;

                        // Same rule for width: 980 * 1.5 = 1470 plus chrome, clamped to the
                        // working area and moved to the left edge.
                        int newFormWidth = (int.Parse((980 * reDrawIntensity).ToString("#")) + (this.Width - webView2Control.Width));
                        int maxScreenWidth = Screen.PrimaryScreen.WorkingArea.Width;
                        if (newFormWidth > maxScreenWidth)
                        {
                            this.Width = maxScreenWidth;//宽度不超过屏幕最大宽度
                            this.Left = 0;
                        }
                        else
                            this.Width = newFormWidth;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            documentReady = true;
        }

        /// <summary>
        /// Out-of-range indexes are ignored: with one tab left, index 1 fails Count &lt; index + 1
        /// (1 &lt; 2) and returns.
        /// </summary>
        public void RemoveTagPage(int index)
        {
            if (tabControl1.TabPages.Count < index+1)
            {
                return;
            }
            tabControl1.TabPages.RemoveAt(index);
        }
        /// <summary>
        /// Prepares the template tab: the form's mouse wheel scrolls the template list, the catalog
        /// service is created if still missing, and the categories are built and the first one
        /// selected.
        /// </summary>
        private void InitExcelTagPage()
        {
            this.MouseWheel += new MouseEventHandler(Panel_MouseWheel);
            if (catalogService == null)
            {
                this.catalogService = new CatalogService(addinWebConnect);
            }
            this.spreadSheetReportModuleService = new SpreadSheetReportModuleService(addinWebConnect);
            InitTypes();
        }

        /// <summary>
        /// One panel per catalog category is stacked 35 px apart from top 15, tagged with the
        /// category id for Type_Click; the first is selected at the end.
        /// </summary>
        private void InitTypes()
        {
            int top = 15;
            ICatalogElement[] types = catalogService.getChildElements(chartTemplate ? "SPREADSHEET_CHARTTEMPLATES" : "SPREADSHEET_REPORTTEMPLATES");
            int verticalScrollBarWidth = SystemInformation.VerticalScrollBarWidth;
            // Space for a scroll bar is kept only if the rows may overflow: with 5 categories the
            // threshold is 40 + 60 * 4 + 55 = 335 px of client height.
            if (this.panelType.ClientRectangle.Height > (40 + 60 * (types.Length - 1) + 55))
            {
                verticalScrollBarWidth = 0;
            }
            foreach (ICatalogElement type in types)
            {

                Panel panel = new DoubleBufferPanel();
                panel.SetBounds(0, top, this.panelType.ClientRectangle.Width - verticalScrollBarWidth, 25);
                panel.AutoSize = true;

                this.panelType.Controls.Add(panel);

                System.Windows.Forms.Label label = new System.Windows.Forms.Label();
                label.ForeColor = System.Drawing.Color.White;
                // Shows the alias, or the name when no alias is set.
                label.Text = type.alias ?? type.name;
                panel.Controls.Add(label);
                label.AutoSize = true;
                label.Top = 10;
                label.Left = 5;
                // Label and panel both get the handlers, because the label covers part of the
                // panel and would otherwise swallow hover and clicks.
                panel.MouseEnter += Type_Enter;
                panel.MouseLeave += Type_Leave;

                label.MouseEnter += Type_Enter;
                label.MouseLeave += Type_Leave;
                panel.Tag = type.id;
                panel.Click += Type_Click;
                label.Click += Type_Click;
                top += 35;
            }
            // Cleared so the click on the first panel below is not ignored as a repeat of the
            // current selection.
            selectedPanel = null;
            if (panelType.Controls.Count > 0)
            {
                // A null EventArgs tells ResizeTemplates not to resize the category panels on this
                // first load.
                this.Type_Click(panelType.Controls[0], null);
            }
        }

        void Type_Leave(object sender, EventArgs e)
        {
            // Walks up from the label to its panel, since both raise this event.
            for (; !(sender is Panel); sender = (sender as Control).Parent) ;
            Panel panel = (sender as Panel);
            if (panel != selectedPanel)
            {
                panel.BackColor = Color.Transparent;
            }
        }

        void Type_Enter(object sender, EventArgs e)
        {
            for (; !(sender is Panel); sender = (sender as Control).Parent) ;
            Panel panel = (sender as Panel);
            // Hover colour is skipped for the selected panel so its selection colour stays.
            if (panel != selectedPanel)
            {
                panel.BackColor = Color.FromArgb(10, 99, 50);
            }
        }

        /// <summary>
        /// Selecting a category clears the chosen template (disabling OK), reloads that category's
        /// templates from the catalog into panelMain and lays them out; panelMain is hidden while
        /// it is rebuilt.
        /// </summary>
        void Type_Click(object sender, EventArgs e)
        {
            for (; !(sender is Panel); sender = (sender as Control).Parent) ;
            if (sender == selectedPanel) { return; }
            if (selectedPanel != null)
            {
                selectedPanel.BackColor = Color.Transparent;
            }
            SelectedTemplate = null;
            selectedPanel = sender as Panel;
            selectedPanel.BackColor = Color.FromArgb(67, 148, 103);
            this.panelMain.Visible = false;
            // Scroll is reset before clearing so ResizeTemplates lays out from offset 0.
            this.panelMain.VerticalScroll.Value = 0;
            this.panelMain.Controls.Clear();

            templates.Clear();

            foreach (ICatalogElement element in catalogService.getChildElements(selectedPanel.Tag as string))
            {
                ReportTemplate template = new ReportTemplate(element, spreadSheetReportModuleService);
                // Chart templates show a preview image.
                if (chartTemplate) { template.usePreview = true; }
                template.InitEditMenu(catalogService);
                templates.Add(template);
                // MouseDown does the selecting and Click opens the preview; each is wired on the
                // template, its label and its picture so any part of the tile responds.
                template.MouseDown += this.ReportTemplate_Select;
                template.MouseMove += this.ReportTemplate_Move;
                template.picture.MouseMove += this.ReportTemplate_Move;

                template.label.MouseDown += this.ReportTemplate_Select;
                template.picture.MouseDown += this.ReportTemplate_Select;

                template.Click += this.ReportTemplate_Click;
                template.label.Click += this.ReportTemplate_Click;
                template.picture.Click += this.ReportTemplate_Click;

                this.panelMain.Controls.Add(template);
                // Loaded after the tile is added to panelMain.
                template.LoadImage();
            }
            // Category widths are adjusted only for real user clicks, not the automatic first
            // selection.
            ResizeTemplates(e != null);
            this.panelMain.Visible = true;
        }

        /// <summary>
        /// For chart templates, shows a hand cursor over the top-right hotspot: with a 200 px wide
        /// tile, X above 166 and Y below 24.
        /// </summary>
        private void ReportTemplate_Move(object sender, MouseEventArgs e)
        {
            if (!this.chartTemplate)
            {
                return;
            }
            // Moves over the picture are re-targeted to the tile that owns it.
            if (sender is PictureBox) { sender = (sender as PictureBox).Parent; }
            ReportTemplate _template = (sender as ReportTemplate);
            _template.Cursor = Cursors.Default;
            _template.picture.Cursor = Cursors.Default;
            if (e.X > _template.Width - 24 - 10 && e.Y < 24)
            {
                _template.Cursor = Cursors.Hand;
                _template.picture.Cursor = Cursors.Hand;
            }
            _template.Invalidate();
        }

        private string UrlPath
        {
            get
            {
                // Base of the chart page; callers append query parameters after the trailing "?".
                return ThisAddin.WebConnect.getServerInfo().serverURL + "/vision/EChartsSettingInOffice.jsp?";
            }
        }

        /// <summary>
        /// WinINet cookie call, used by the timer to keep the session cookie for UrlPath current.
        /// </summary>
        [DllImport("wininet.dll", SetLastError = true, CharSet = CharSet.Auto, EntryPoint = "InternetSetCookie")]
        public static extern bool InternetSetCookie(string lpszUrlName, string lbszCookieName, string lpszCookieData);
        
        /// <summary>
        /// Opens the server's HTML rendering of the selected template in the preview web view once
        /// its runtime is ready; a failed initialisation leaves it blank.
        /// </summary>
        private void ReportTemplate_WebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            string corewebviewUrl = ThisAddin.WebConnect.getServerInfo().serverURL + "/vision/ssreporttemplate/html/" + SelectedTemplate.Id + "/";
            if (e.IsSuccess) {
                WebView2 corewebview = (WebView2)sender;
                corewebview.CoreWebView2.Navigate(corewebviewUrl);
            }
        }

        /// <summary>
        /// A left click in the top-right corner of the selected chart template (X beyond width -
        /// 34, Y below 34) opens a preview web view over the whole tab area, with a back button
        /// placed where OK sits.
        /// </summary>
        private void ReportTemplate_Click(object sender, EventArgs e)
        {
            // MouseDown has already run ReportTemplate_Select, so SelectedTemplate is the tile
            // being clicked.
            if (SelectedTemplate != null && (e as MouseEventArgs).Button == MouseButtons.Left)
            {
                MouseEventArgs _e = (MouseEventArgs)e;
                if (!chartTemplate || _e.X <= SelectedTemplate.Width - 24 - 10 || _e.Y >= 34)
                {
                    return;
                }
                WebView2 corewebview = new WebView2();
                WebView2Util.InitializeWebView2Async(corewebview);
                corewebview.CoreWebView2InitializationCompleted += ReportTemplate_WebView2InitializationCompleted;
                // The names "browser" and "back" are what back_Click removes by.
                corewebview.Name = "browser";
                this.Controls.Add(corewebview);
                // Covers the form down to the bottom of the tab control, leaving the bottom button
                // row visible.
                corewebview.SetBounds(0, 0, this.ClientRectangle.Width, this.tabControl1.Height + this.tabControl1.Location.Y);
                corewebview.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right));
                corewebview.BringToFront();
                var back = new System.Windows.Forms.Button();
                back.ImageAlign = ContentAlignment.MiddleLeft;
                back.Name = "back";
                back.Text = SeldaRa.Back;
                back.Image = Resource.RibbonUI.back;
                this.Controls.Add(back);
                back.BringToFront();
                back.SetBounds(5, this.buttonOK.Top, this.buttonOK.Width, this.buttonOK.Height);
                back.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom)
                                       | AnchorStyles.Left)));
                back.Click += back_Click;
            }
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            TabControl tab = sender as TabControl;
            tabPageChange(tab);
        }
        
        /// <summary>
        /// Switching to the template tab builds it once and hides the chart buttons. Switching to
        /// the chart tab before its page is ready starts WebView2 with a fresh field; once ready,
        /// it asks the page for its data to set the button labels.
        /// </summary>
        private async void tabPageChange(TabControl tab)
        {
            if (tab.SelectedTab.Name == "ExcelDrawing")
            {
                if (!IsInitType)
                {
                    this.InitExcelTagPage();
                    this.IsInitType = true;
                }

                this.buttonAddField.Visible = false;
                this.buttonChooseData.Visible = false;
                // OK depends on a template being chosen here, unlike the chart tab.
                this.buttonOK.Enabled = _SelectedTemplate != null;

                buttonChooseDataSet.Visible = false;
                return;
            }
            if (tab.SelectedTab.Name != "EChartsDrawing")
            {
                return;
            }
            this.buttonAddField.Visible = true;
            this.buttonChooseData.Visible = true;
            this.buttonOK.Enabled = true;
            
            if (!documentReady)
            {
                this.echartsField = new EChartsField();
                WebView2Util.InitializeWebView2Async(webView2Control);
                this.webView2Control.CoreWebView2InitializationCompleted += this.WebView2InitializationCompleted;
                
                initDataSourceRegion();

                this.buttonOK.Enabled = true;

                SetDataChooseButtonText(this.echartsField.DataSourceChoosed.Count == 0);
                return;
            }
            
            string dataSourceStr = await ExecuteScriptMethod("getDataSource()");
            // Empty text or "[]" from the page counts as no data chosen.
            bool isShowDataChooseBtn = !string.IsNullOrEmpty(dataSourceStr) && dataSourceStr != "[]";
            this.SetDataChooseButtonText(!isShowDataChooseBtn);
        }

        /// <summary>
        /// Records name, position and (outside WPS) stacking position of the chart being replaced,
        /// so InsertECharts can put the new picture in its place; also adopts the field's insert
        /// mode.
        /// </summary>
        public void SetEChartPosition(Shape shape)
        {
            shapeName = shape.Name;
            shapeTop = shape.Top;
            shapeLeft = shape.Left;
            insertMode = echartsField.GetInsertMode();
            
            if (!isWps)
            {
                OldZOrderIndex = shape.ZOrderPosition;
            }
        }

        /// <summary>
        /// Seeds the new chart from the Excel selection: anything that is not a Range, or a single
        /// empty cell, is ignored.
        /// </summary>
        private void initDataSourceRegion()
        {
            if (!(ThisAddin.Application.Selection is NetOffice.ExcelApi.Range))
            {
                return;
            }
            NetOffice.ExcelApi.Range range = ThisAddin.Application.Selection as NetOffice.ExcelApi.Range;
            if (range == null)
            {
                return;
            }
            if (range.Count == 1 && range.Value == null)
            {
                return;
            }

            // Appends to any existing regions rather than replacing them.
            echartsField.DataSourceChoosed.AddRange(EChartsHelper.GetDatasourceListFromSelect(range, insertMode));
            range.Dispose();
        }

        /// <summary>
        /// Lets the user pick a region, repeating the prompt until it yields at least one area and
        /// no area holds more than 100 cells; cancelling returns without changes.
        /// </summary>
        private void chooseSource_Click(object sender, EventArgs e)
        {
            if (ThisAddin.ActiveWorkbook == null)
            {
                return;
            }
            // HideLazy hides the form from a worker thread after 200 ms, while this thread goes on
            // into the cell picker; finally shows it again.
            Thread thread = new Thread(new ThreadStart(HideLazy));
            thread.Start();
            try
            {
                Range range = null;
                List<CellRange> cellRange;
                while (true)
                {
                    range = WordAddInBase.Util.SelectCellBoxUtil.ShowSelectParentCellBox(SeldaRa.FieldEditControl_SelectCell, SeldaRa.NewReportForm_SelectRegion + ":",null);
                    if (range == null)
                    {
                        return;
                    }

                    cellRange = EChartsHelper.GetDatasourceListFromSelect(range, this.insertMode);
                    range.Dispose();
                    if (cellRange.Count == 0)
                    {
                        MessageBox.Show(SeldaRa.NewReportForm_Echarts_Emptyarea);
                        continue;
                    }

                    bool tooMuch = false;
                    for (int i = 0; i < cellRange.Count; i++)
                    {
                        // E.g. a 12 x 10 area has 120 cells and sends the user back to the picker.
                        if (cellRange[i].Cells.Count > 100)
                        {
                            MessageBox.Show(SeldaRa.NewReportForm_SelectCell_TooMuch, SeldaRa.System_Tip);
                            tooMuch = true;
                            break;
                        }
                    }
                    if (!tooMuch)
                    {
                        break;
                    }
                }
                // The new regions replace any earlier ones, then the page gets the refreshed data.
                this.echartsField.DataSourceChoosed.Clear();
                this.echartsField.DataSourceChoosed.AddRange(cellRange);
                this.buttonOK.Enabled = true;

                SetDataChooseButtonText(false);

                String js = this.echartsField.GetDataSourceJson();

                if (!string.IsNullOrEmpty(js))
                {
                    String dataJson= JsonConvert.SerializeObject(js);
                    String script = string.Format("setDataSource({0})", dataJson);
                    webView2Control.ExecuteScriptAsync(script);
                }
            }
            finally
            {
                Show();
            }
        }

        /// <summary>
        /// Returns "EChartsDrawing" or "ExcelDrawing", the names given in InitializeComponent.
        /// </summary>
        public String GetSelectTag()
        {
            return this.tabControl1.SelectedTab.Name;
        }

        /// <summary>
        /// Three modes: a bound dataset shows only the dataset button at the region button's spot;
        /// chosen regions show the add-field button; otherwise the dataset button shows. The flag
        /// then picks first-time or re-select labels and hides add-field when empty.
        /// </summary>
        public void SetDataChooseButtonText(bool isDataChooseEmpty)
        {
            if (!string.IsNullOrEmpty(this.echartsField.DatasetId))
            {
                buttonChooseData.Visible = false;
                buttonAddField.Visible = false;
                buttonChooseDataSet.Visible = true;
                buttonChooseDataSet.Location = buttonChooseData.Location;
            }
            else if (echartsField.DataSourceChoosed.Count > 0)
            {
                buttonChooseDataSet.Visible = false;
                buttonAddField.Visible = true;
            }
            else
            {
                buttonChooseDataSet.Visible = true;
                buttonAddField.Visible = false;
            }

            if (isDataChooseEmpty)
            {
                buttonChooseData.Text = SeldaRa.NewReportForm_SelectRegion;
                buttonChooseDataSet.Text = SeldaRa.NewReportForm_SelectDataSet;
                buttonAddField.Visible = false;
            }
            else
            {
                buttonChooseDataSet.Text = SeldaRa.NewReportForm_RelectDataSet;
                buttonChooseData.Text = SeldaRa.NewReportForm_RelectRegion;
            }

            if (buttonAddField.Visible)
            {
                // The final Left replaces the X set in the dataset branch: 130 px right of
                // add-field when it is visible, else at its left.
                buttonChooseDataSet.Left = buttonAddField.Left + 2 * 65;
            }
            else
                buttonChooseDataSet.Left = buttonAddField.Left;
        }

        /// <summary>
        /// Returns the workbook's parameters as a camel-case JSON array, with a new chart's dataset
        /// parameters added; errors are logged and give "[]".
        /// </summary>
        public string GetOutputParameters()
        {
            try
            {
                //获取所有相关数据集
                GlobalResObjDict dict = ExcelAddin.GetWorkbookResObjects(ThisAddin.ActiveWorkbook, ThisAddin.WebConnect,false,true);
                if (IsAddNewEcharts && !string.IsNullOrEmpty(echartsField.DatasetId))
                {
                    dict.AddParamByDatasetIds(new List<string>() { echartsField.DatasetId }, addinWebConnect);
                }
                if (dict.ParamDict != null)
                {
                    foreach (var pair in dict.ParamDict)
                    {
                        // Drops the second dot-separated segment of each Id: "a.b.c.d" becomes
                        // "a.c.d", "a.b" becomes "a". The rewrite is stored back on the
                        // dictionary's objects.
                        string[] len = pair.Value.Id.Split('.');
                        string path = string.Empty;
                        for (int i = 0; i < len.Length; i++)
                        {
                            if (i != 1)
                            {
                                if (!string.IsNullOrEmpty(path)) { path += "."; }
                                path += len[i];
                            }
                        }
                        pair.Value.Id = path;
                    }
                    string json = JsonConvert.SerializeObject(dict.ParamDict.Values, new JsonSerializerSettings
                    {
                        ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver()
                    });
                    return json;
                }
            }
            catch(Exception e) { LogManager.GetCurrentClassLogger().Error(e); }
            return "[]";
        }

        /// <summary>
        /// Lets the user pick one row or one column of at most 100 cells, starting from address,
        /// and returns it as typed data-source JSON; cancelling returns an empty string.
        /// </summary>
        public string editField(string address = "")
        {
            if (ThisAddin.ActiveWorkbook == null)
            {
                return string.Empty;
            }
            Thread thread = new Thread(new ThreadStart(HideLazy));
            thread.Start();
            try
            {
                Range range = null;
                while (true)
                {
                    range = WordAddInBase.Util.SelectCellBoxUtil.ShowSelectParentCellBox(SeldaRa.FieldEditControl_SelectCell, SeldaRa.ControlsSettingForm_FieldAddress, address);
                    if (range == null)
                    {
                        return string.Empty;
                    }
                    // Only blocks with more than one row and more than one column are refused; a 1
                    // x 150 row passes here and is stopped by the count check.
                    if (range.Rows.Count > 1 && range.Columns.Count > 1)
                    {
                        MessageBox.Show(SeldaRa.NewReportForm_AddOrEdit_Field);
                        continue;
                    }

                    if (range.Count <= 100)
                    {
                        break;
                    }
                    MessageBox.Show(SeldaRa.NewReportForm_SelectCell_TooMuch, SeldaRa.System_Tip);
                }
                List<CellRange> field = new List<CellRange> { EChartsHelper.AddOrEditField(range) };
                range.Dispose();
                return EChartsHelper.DataSourceAddDataType(field, true);
            }
            finally
            {
                Show();
            }
        }

        /// <summary>
        /// Lets the user pick exactly one cell and returns it as sheet name, "!" and its address;
        /// cancelling returns an empty string, a missing workbook "[]".
        /// </summary>
        public string selectRelatedCell(string address = "")
        {
            if (ThisAddin.ActiveWorkbook == null)
            {
                return "[]";
            }
            Thread thread = new Thread(new ThreadStart(HideLazy));
            thread.Start();
            try
            {
                Range range = null;
                while (true)
                {
                    range = WordAddInBase.Util.SelectCellBoxUtil.ShowSelectParentCellBox(SeldaRa.FieldEditControl_SelectCell, SeldaRa.ControlsSettingForm_FieldAddress, address);
                    if (range == null)
                    {
                        return string.Empty;
                    }
                    if (range.Cells.Count > 1)
                    {
                        MessageBox.Show(SeldaRa.ControlsSettingForm_SelectCell_MoreOne);
                        continue;
                    }
                    break;
                }
                return range.Worksheet.Name + "!" + range.Address;
            }
            finally
            {
                Show();
            }
        }

        /// <summary>
        /// For a new chart, OK only asks the page to confirm and render a preview; closing is left
        /// to doEchartComfirmClick. The template tab and chart edits close with OK directly, except
        /// when an Application is set and it has no active chart.
        /// </summary>
        private async void ok_click(object sender, EventArgs e)
        {
            if (this.tabControl1.SelectedTab.Name == "EChartsDrawing" && chartTemplate && !ChangeChart)
            {
                if (!documentReady)
                {
                    MessageBox.Show(SeldaRa.NewReportForm_ECharts_Initing);
                    return;
                }
                var IsChecked = await ExecuteScriptMethod("getIsChecked()");
                if (!string.IsNullOrEmpty(IsChecked) && IsChecked.ToLower() == "true")
                {
                    // Disabled so the preview request is not sent twice.
                    this.buttonOK.Enabled = false;
                    await ExecuteScriptMethod("getPreviewPicture()");
                }
                return;
            }
            else if (ChangeChart || this.tabControl1.SelectedTab.Name == "ExcelDrawing")
            {
                //工作簿打开时没有激活图表时提示
                if (Application!=null && Application.ActiveChart == null)
                {
                    MessageBox.Show(SeldaRa.NewReportForm_Select_Char);
                    return;
                }
            }
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Finishes a new chart once the page supplies its picture: re-checks the page's flag,
        /// reads back data (unless a dataset is bound) and option, inserts the picture, then closes
        /// with OK.
        /// </summary>
        public async void doEchartComfirmClick(string pictureData)
        {
            if (!documentReady)
            {
                MessageBox.Show(SeldaRa.NewReportForm_ECharts_Initing);
                return;
            }
            var IsChecked = await ExecuteScriptMethod("getIsChecked()");
            if (!string.IsNullOrEmpty(IsChecked) && IsChecked.ToLower() == "true")
            {
                if (string.IsNullOrEmpty(this.echartsField.DatasetId))
                {
                    this.echartsField.ReadDataSoureFromEChartsWeb(await ExecuteScriptMethod("getDataSource()"));
                }
                this.echartsField.ChartOption = await ExecuteScriptMethod("getChartOption()");

                echartsField.SetInsertMode(insertMode);
                echartsField.SetTokens();
                this.InsertECharts(pictureData);

                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// ExecuteScriptAsync returns JSON, so the result is unwrapped: "\"abc\"" gives abc, null
        /// gives "", and true gives "True", which is why callers compare with ToLower().
        /// </summary>
        public async Task<string> ExecuteScriptMethod(string method)
        {
            string json;
            if (webView2Control == null || !documentReady)
            {
                return string.Empty;
            }
            json = await webView2Control.ExecuteScriptAsync(method);
            var obj = JsonConvert.DeserializeObject<object>(json);
            return obj == null ?  "" : obj.ToString();
        }
        /// <summary>
        /// Writes the image as a timestamped PNG, adds it to the target sheet as a picture, names
        /// and orders it, records its ID, then deletes the file; empty input does nothing.
        /// </summary>
        public void InsertECharts(string viewpPcture)
        {
            if (string.IsNullOrEmpty(viewpPcture)) { return; }
            string img = viewpPcture;
            // Takes the text after the last comma, so "<prefix>,<base64>" and bare base64 both
            // decode.
            string[] strData = img.Split(',');
            byte[] imgBytes = Convert.FromBase64String(strData[strData.Length - 1]);
            Worksheet worksheet;
            if (this.worksheet != null)
            {
                worksheet = this.worksheet;
            }
            else
                worksheet = ThisAddin.ActiveWorkbook.ActiveSheet as NetOffice.ExcelApi.Worksheet;

            Worksheet ws = worksheet;

            string path = ThisAddin.GetExcelPath(DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".png");
            System.IO.File.WriteAllBytes(path, imgBytes);
            if (!System.IO.File.Exists(path))
            {
                return;
            }

            // If reading Shapes from the sheet throws, the sheet is looked up again by the stored
            // name, falling back to the active sheet.
            if (worksheetName != "")
            {
                try
                {
                    var shapes = ws.Shapes;
                }
                catch
                {
                    try
                    {
                        bool isExistWorksheetName = false;
                        foreach (Worksheet item in ThisAddin.ActiveWorkbook.Worksheets)
                        {
                            if (item.Name == worksheetName)
                            {
                                ws = item;
                                isExistWorksheetName = true;
                                break;
                            }
                        }
                        if (!isExistWorksheetName)
                        {
                            ws = ThisAddin.ActiveWorkbook.ActiveSheet as Worksheet;
                        }
                    }
                    catch
                    {
                        ws = ThisAddin.ActiveWorkbook.ActiveSheet as Worksheet;

                    }
                }
            }
            // New charts are offset by the shape count: with 3 shapes and the defaults, left 353
            // and top 63. The fields keep the new values.
            if (IsAddNewEcharts)
            {
                shapeTop = shapeTop + ws.Shapes.Count;
                shapeLeft = shapeLeft + ws.Shapes.Count;
            }

            float[] size = echartsField.GetPictureSizeFromOption();
            // Used when the option gives no size.
            float width = 450f;
            float height = 300f;
            if (size != null && size.Length >= 2)
            {
                width = size[0];
                height = size[1];
            }

            Shape shape = ws.Shapes.AddPicture(path, NetOffice.OfficeApi.Enums.MsoTriState.msoCTrue, NetOffice.OfficeApi.Enums.MsoTriState.msoCTrue, shapeLeft, shapeTop, width, height);

            // Under WPS the position is set again after adding; failures are only logged.
            if (isWps) {
                try
                {
                    shape.Top = shapeTop;
                    shape.Left = shapeLeft;
                }catch(Exception ex) { LogManager.GetCurrentClassLogger().Debug(ex); } 
            }         
            echartsId = shape.ID;
            if (IsAddNewEcharts)
            {
                // Names new charts "ECharts" plus an index from getSameSharpIndex.
                int shapeCount = ThisAddin.getSameSharpIndex(1, "ECharts", ws.Shapes);
                shape.Name = "ECharts" + shapeCount;
            }
            else
            {
                if (!string.IsNullOrEmpty(this.shapeName)) { shape.Name = this.shapeName; }
                if (!isWps) {
                    int newZOrderIndex = shape.ZOrderPosition;
                    // Steps the picture one layer at a time until it reaches the replaced chart's
                    // stacking position.
                    if (newZOrderIndex > OldZOrderIndex)
                    {
                        while (newZOrderIndex > OldZOrderIndex)
                        {
                            shape.ZOrder(NetOffice.OfficeApi.Enums.MsoZOrderCmd.msoSendBackward);
                            newZOrderIndex = shape.ZOrderPosition;
                        }
                    }
                    else if (newZOrderIndex < OldZOrderIndex)
                    {
                        while (newZOrderIndex < OldZOrderIndex)
                        {
                            shape.ZOrder(NetOffice.OfficeApi.Enums.MsoZOrderCmd.msoBringForward);
                            newZOrderIndex = shape.ZOrderPosition;
                        }
                    }
                }               
            }
            try
            {
                // Failure to delete the file is ignored; the picture has already been added.
                System.IO.File.Delete(path);
            }
            catch { }
        }

        /// <summary>
        /// Clears the shared element info filled by EChartsHelper.initWorkbookEleInfos and stops
        /// the cookie timer.
        /// </summary>
        private void NewReportForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            EChartsHelper.CurrentDatasetEleInfos.Clear();
            this.timerCookie.Dispose();
        }

        /// <summary>
        /// Runs on a worker thread: waits 200 ms, then marshals Hide onto the UI thread through
        /// Invoke.
        /// </summary>
        internal  void HideLazy()
        {
            Thread.Sleep(200);
            if (this.InvokeRequired)
            {
                this.Invoke(new HideInvoke(this.Hide));
                return;
            }
            this.Hide();
        }

        private delegate void HideInvoke();

        /// <summary>
        /// Removes the preview web view and back button by name, returning to the template list.
        /// </summary>
        private void back_Click(object sender, EventArgs e)
        {
            this.Controls.RemoveByKey("browser");
            this.Controls.RemoveByKey("back");
            this.Controls.RemoveByKey("ok");
        }

        /// <summary>
        /// Flows tiles left to right from (26, 10), wrapping when less than 26 px would remain on
        /// the right. In a 500 px panel with 150 px tiles: 26, then 191; the third needs 356 + 150
        /// = 506 &gt; 474 and wraps. Positions are shifted by the current scroll.
        /// </summary>
        private void ResizeTemplates(bool changeTypesWidth = true)
        {
            int left = 26;
            int top = 10;
            int wSpace = 15;
            int hSpace = 15;
            int currentLeft = left;
            int scrollTop = panelMain.VerticalScroll.Value;
            int currentTop = top - scrollTop;
            foreach (ReportTemplate template in this.panelMain.Controls)
            {
                // The first tile of a row never wraps, so an oversized tile is still placed.
                if (currentLeft != left && (panelMain.Width - (currentLeft + template.Width)) < left)
                {
                    currentLeft = left;
                    currentTop = currentTop + hSpace + template.Height;
                }
                template.Left = currentLeft;
                template.Top = currentTop;
                currentLeft = currentLeft + template.Width + wSpace;

            }
            if (changeTypesWidth)
            {
                // Stretches each category panel to the full client width of panelType.
                foreach (Control c in panelType.Controls)
                {
                    c.Width = panelType.ClientRectangle.Width;
                }
            }
        }

        /// <summary>
        /// Scrolls the template list by the wheel delta, clamped to the scroll range: value 200
        /// with delta 120 becomes 80; value 50 becomes 0.
        /// </summary>
        public void Panel_MouseWheel(Object sender, MouseEventArgs e)
        {
            //滚动条滚动的数值
            int s = panelMain.VerticalScroll.Value - e.Delta;
            s = Math.Max(panelMain.VerticalScroll.Minimum, s);
            s = Math.Min(panelMain.VerticalScroll.Maximum, s);
            panelMain.VerticalScroll.Value = s;
            panelMain.Refresh();
            panelMain.Invalidate();
            panelMain.Update();
        }

        /// <summary>
        /// Re-flows the templates and widens category panels to the new size.
        /// </summary>
        private void NewReportForm_Resize(object sender, EventArgs e)
        {
            this.ResizeTemplates(true);
        }

        /// <summary>
        /// Walks up to the owning tile, deselects the previous one and selects this one; the setter
        /// enables OK.
        /// </summary>
        public void ReportTemplate_Select(object sender, MouseEventArgs e)
        {
            for (; !(sender is ReportTemplate); sender = (sender as Control).Parent) ;
            if (sender == SelectedTemplate) { return; }
            if (SelectedTemplate != null)
            {
                SelectedTemplate.Selected = false;
            }
            SelectedTemplate = sender as ReportTemplate;
            SelectedTemplate.Selected = true;
        }

        private async void buttonAddField_Click(object sender, EventArgs e)
        {
            // editField's result is serialised as a string literal; a cancelled pick passes "".
            string dataSource = JsonConvert.SerializeObject(editField());
            string script = string.Format("addField({0})", dataSource);
            await webView2Control.ExecuteScriptAsync(script);
        }

        /// <summary>
        /// Every 2 minutes, checks the login and writes the session cookie (name, value) into
        /// WinINet for UrlPath; any error is swallowed.
        /// </summary>
        private void timerCookie_Tick(object sender, EventArgs e)
        {
            try
            {
                ThisAddin.WebConnect.CheckLogin();
                Tuple<string, string> SIDInfo = ThisAddin.WebConnect.GetSessionID();
                InternetSetCookie(UrlPath, SIDInfo.Item1, SIDInfo.Item2);
                return;
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Lets the user choose a dataset from a tree and sends its field JSON to the page as the
        /// data source; cancelling changes nothing.
        /// </summary>
        private void buttonChooseDataSet_Click(object sender, EventArgs e)
        {
            var dlg = new ECharts.ChooseDatasetForm();
            dlg.AddInStatus = this.addinWebConnect;
            dlg.InitTree();
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                string nodeType = dlg.selectNode.NodeType;
                string nodeId = dlg.selectNode.NodeId;
                string dataSource = GetDatasetSource(nodeType, nodeId);
                string dataJson = JsonConvert.SerializeObject(dataSource);
                string script = string.Format("setDataSource({0})", dataJson); 
                webView2Control.ExecuteScriptAsync(script);
            }
        }

        /// <summary>
        /// Builds the data-source JSON from the dataset's fields; it also stores the dataset id on
        /// the field, enables OK and switches the buttons to dataset mode.
        /// </summary>
        private string GetDatasetSource(string nodeType, string nodeId)
        {
            var fields = EChartsHelper.GetIfields(nodeType, nodeId);
            string dataSource = EChartsHelper.GetDataSetSourceJson(fields);
            this.echartsField.DatasetId = nodeId;

            this.buttonOK.Enabled = true;

            SetDataChooseButtonText(false);
            return dataSource;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Closes the dialog with Cancel.
            this.DialogResult = DialogResult.Cancel;
        }
    }
}
