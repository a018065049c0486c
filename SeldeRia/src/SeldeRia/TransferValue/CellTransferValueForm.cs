/*
 * Hosts a web page in a WebView2 dialog for editing a cell's transfer-value JSON, which it hands
 * back to the caller through CellJson. On load it checks the login and that WebView2 is present,
 * copies the add-in's cookies for the page URL and starts WebView2. Once WebView2 is ready, a
 * CellTransferScriptHelper is registered as customHost and the page is opened. When the page's DOM
 * has loaded, the current JSON and the selected cell address are pushed into it. The page calls
 * back through the helper to pick a cell in Excel or to list workbook parameters, and OK reads the
 * JSON back from the page and refuses it when CellHelper reports a cross-sheet reference.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using SeldeRia.FiledProperty;
using Talsarix.WebClient;
using Talsarix.WebClient.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Web.UI;
using System.Windows;
using System.Windows.Forms;
using NetOffice.ExcelApi;
using Application = NetOffice.ExcelApi.Application;
using Color = System.Drawing.Color;
using Label = System.Windows.Forms.Label;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;

namespace SeldeRia.TransferValue
{
    /// <summary>
    /// 编辑传值控件
    /// </summary>
    public class CellTransferValueForm : FormBase
    {
        #region 窗体设计器生成的代码
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private IContainer components;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        /// <summary>
        /// JSON 数据
        /// </summary>
        public string CellJson { get; private set; }
        /// <summary>
        /// WinINet call that stores one cookie for a URL; the load handler uses it to pass the
        /// add-in's session cookies for the page.
        /// </summary>
        [DllImport("wininet.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool InternetSetCookie(string lpszUrlName, string lbszCookieName, string lpszCookieData);
        private Microsoft.Web.WebView2.WinForms.WebView2 webView2Control;
        delegate void HideInvoke();
        /// <summary>
        /// Runs on a background thread started by selectRelatedCell; after a 200 ms pause it hides
        /// the form, marshalling to the UI thread when needed.
        /// </summary>
        internal void HideLazy()
        {
            Thread.Sleep(200);
            if (InvokeRequired)
            {
                Invoke(new HideInvoke(Hide));
                return;
            }
            Hide();
        }
        /// <summary>
        /// 获取页面URL
        /// </summary>
        /// <returns></returns>
        private string UrlPath
        {
            get
            {
                // The base URL ends in '?', so the parameter appended at navigation gives
                // "...jsp?&isWebBrowserCrl=true".
                string url = ExcelAddin.ThisAddin.WebConnect.getServerInfo().serverURL + "/vision/spreadsheetreportCellSendData.jsp?";
                return url;
            }
        }
        /// <summary>
        /// 传值控件窗体
        /// </summary>
        /// <param name="json">json数据</param>
        public CellTransferValueForm(string json)
        {
            // A null or empty argument becomes "{}", so the page always receives a JSON object.
            CellJson = string.IsNullOrEmpty(json) ? "{}" : json;
            InitializeComponent();
        }

        private void CellTransferValueForm_Load(object sender, EventArgs e)
        {
            ExcelAddin.ThisAddin.WebConnect.CheckLogin();
            // Without WebView2 the dialog closes before any cookie or navigation work.
            if (!WebView2Util.checkWebView2Exist((WebConnect)ExcelAddin.ThisAddin.WebConnect))
            {
                this.Close();
                return;
            }
            WebView2Util.InitializeWebView2Async(this.webView2Control);
            this.webView2Control.CoreWebView2InitializationCompleted += this.WebView2InitializationCompleted;
            var cookies = ExcelAddin.ThisAddin.WebConnect.GetCookies();
            foreach (var key in cookies.Keys)
            {
                // Each cookie from the web connection is set under the page URL so the page
                // request can carry the same session.
                InternetSetCookie(this.UrlPath, key, cookies[key]);
            }

        }
        private void WebView2InitializationCompleted(object sender, Microsoft.Web.WebView2.Core.CoreWebView2InitializationCompletedEventArgs e)
        {
            CellTransferScriptHelper cellTransferScriptHelper = new CellTransferScriptHelper(this);
            // The host object is registered before Navigate, so the page's script can call
            // selectRelatedCell and getParameters through customHost.
            this.webView2Control.CoreWebView2.AddHostObjectToScript("customHost", cellTransferScriptHelper);
            this.webView2Control.CoreWebView2.Navigate(this.UrlPath + "&isWebBrowserCrl=true");
            this.webView2Control.CoreWebView2.DOMContentLoaded += this.CoreWebView2_DOMContentLoaded;
        }
        private async void CoreWebView2_DOMContentLoaded(object sender, Microsoft.Web.WebView2.Core.CoreWebView2DOMContentLoadedEventArgs e)
        {
            if (this.webView2Control != null)
            {
                //激活传值画面时，加载数据
                var dataJson = string.Format("setValue({0})", JsonConvert.SerializeObject(this.CellJson));
                this.webView2Control.ExecuteScriptAsync(dataJson);
                //选中当前的单元格
                var cellAddress = ((ExcelAddin.ThisAddin.Application.Selection as Range)[1] as Range).Address;
                var selectCell = string.Format("setCellPosition({0})", JsonConvert.SerializeObject(cellAddress));
                this.webView2Control.ExecuteScriptAsync(selectCell);
                //获取宽和高
                var js = "getSize()";
                var result = await this.webView2Control.ExecuteScriptAsync(js);
                // ExecuteScriptAsync returns its result JSON-encoded, so the string is decoded
                // first and then parsed again as an object.
                var r = JsonConvert.DeserializeObject<string>(result);
                JObject json = null;
                if (r != null)
                {
                    json = JsonConvert.DeserializeObject<JObject>(r);
                    if (json != null)
                    {
                        var width = this.Height;
                        var webViewWidth = this.webView2Control.Height;
                        var height = this.Width;
                        var webViewHeight = this.webView2Control.Width;
                        int iheight = this.Height;
                        int iwidth = this.Width;
                        if (int.TryParse(json["height"].ToString(), out iheight))
                        {
                            int.TryParse(json["width"].ToString(), out iwidth);
                        }
                    }
                }
            }
        }
        private async void buttonOK_Click(object sender, System.EventArgs e)
        {
            var js = "getValue()";
            // getValue's result is JSON-encoded like every script result, so it is decoded back
            // into the plain JSON text kept in CellJson.
            CellJson = JsonConvert.DeserializeObject<string>(await this.webView2Control.ExecuteScriptAsync(js));
            // 增加单元格不能为当前格子
            Worksheet sheet = (ExcelAddin.ThisAddin.ActiveWorkbook as Workbook).ActiveSheet as Worksheet;
            // When the JSON is reported as crossing sheets, a message is shown and the dialog
            // stays open with CellJson already updated.
            if (SeldeRia.Helper.CellHelper.CheckIsCrossSheet(sheet, CellJson))
            {
                System.Windows.Forms.MessageBox.Show(SeldaRa.CellTransfer_Across_Sheet, SeldaRa.System_Tip);
                return;
            }

            // The caller sees OK only after the cross-sheet check has passed.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }
        /// <summary>
        /// 单元格定位
        /// </summary>
        public string selectRelatedCell(string address = "")
        {
            // With no open workbook the page gets "[]" and the form is never hidden.
            if (ExcelAddin.ThisAddin.ActiveWorkbook == null)
            {
                return "[]";
            }
            // The form hides itself shortly after, so the cell-picking box can be used without the
            // dialog in the way.
            new Thread(HideLazy).Start();
            try
            {
                Range cell;
                // Repeats the picking box until one single cell is chosen; a multi-cell range
                // shows a message and asks again, and a cancelled box returns an empty string.
                while (true)
                {
                    cell = WordAddInBase.Util.SelectCellBoxUtil.ShowSelectParentCellBox(SeldaRa.FieldEditControl_SelectCell, SeldaRa.ControlsSettingForm_FieldAddress, address);
                    if (cell == null)
                    {
                        return string.Empty;
                    }
                    else if (cell.Cells.Count > 1)
                    {
                        System.Windows.Forms.MessageBox.Show(SeldaRa.ControlsSettingForm_SelectCell_MoreOne);
                    }
                    else
                        break;
                }
                // Result is "SheetName!Address", for example "Sheet1!$B$2".
                return cell.Worksheet.Name + "!" + cell.Address;
            }
            finally
            {
                // Runs on every exit path, including a cancelled pick, so the dialog comes back.
                this.Show();
            }
        }

        /// <summary>
        /// 获取输出参数
        /// </summary>
        public string GetOutputParameters()
        {
            try
            {
                var wdata = ExcelAddin.GetWorkbookResObjects(ExcelAddin.ThisAddin.ActiveWorkbook, ExcelAddin.ThisAddin.WebConnect, false, true);
                if (wdata.ParamDict != null)
                {
                    foreach (KeyValuePair<string, ResObject> param in wdata.ParamDict)
                    {
                        // Drops the second dot-separated segment of each Id: "a.b.c" becomes
                        // "a.c", "a.b" becomes "a", and an Id without dots stays as it is.
                        string[] oldids = param.Value.Id.Split('.');
                        string newids = string.Empty;
                        for (int i = 0; i < oldids.Length; i++)
                        {
                            if (i != 1)
                            {
                                if (!string.IsNullOrEmpty(newids))
                                    newids += ".";
                                newids += oldids[i];
                            }
                        }
                        // The shortened Id is written back onto the parameter object before
                        // serializing.
                        param.Value.Id = newids;
                    }
                    // Property names are serialized in camelCase.
                    return JsonConvert.SerializeObject(wdata.ParamDict.Values, new JsonSerializerSettings { ContractResolver = new CamelCasePropertyNamesContractResolver() });
                }
            }
            catch
            { }
            // Reached when ParamDict is null or any step above threw, so the page always gets a
            // JSON array.
            return "[]";
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CellTransferValueForm));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.webView2Control = new Microsoft.Web.WebView2.WinForms.WebView2();
            ((System.ComponentModel.ISupportInitialize)(this.webView2Control)).BeginInit();
            this.SuspendLayout();
            //
            // buttonOK
            //
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            //
            // buttonCancel
            //
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            //
            // webView2Control
            //
            this.webView2Control.AllowExternalDrop = true;
            this.webView2Control.CreationProperties = null;
            this.webView2Control.DefaultBackgroundColor = System.Drawing.Color.White;
            resources.ApplyResources(this.webView2Control, "webView2Control");
            this.webView2Control.Name = "webView2Control";
            this.webView2Control.ZoomFactor = 1D;
            //
            // CellTransferValueForm
            //
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.webView2Control);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.MinimizeBox = false;
            this.Name = "CellTransferValueForm";
            this.Load += new System.EventHandler(this.CellTransferValueForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.webView2Control)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }

    /// <summary>
    /// 接收Javascript脚本的辅助类
    /// 要想l让JavaScript能够更随意地调用C#方法，
    /// 我们还需要实现一个辅助类，
    /// 辅助类最终会被传递给脚本，让其作为当前页面的window脚本对象.
    /// </summary>
    [ComVisible(true)]
    public class CellTransferScriptHelper
    {
        /// <summary>
        /// webView2Control控件
        /// </summary>
        public CellTransferValueForm ValueForm;
        /// <summary>
        /// 构造CellTransferScriptHelper实例
        /// </summary>
        /// <param name="valueForm"></param>
        public CellTransferScriptHelper(CellTransferValueForm valueForm)
        {
            // The form reference is what each call below forwards to.
            ValueForm = valueForm;
        }

        /// <summary>
        /// Called by the page script through the customHost object registered in
        /// WebView2InitializationCompleted.
        /// </summary>
        public string selectRelatedCell(string address = "")
        {
            return ValueForm.selectRelatedCell(address);
        }

        /// <summary>
        /// Returns the workbook parameters as a camelCase JSON array, or "[]" when there are none.
        /// </summary>
        public string getParameters()
        {
            return ValueForm.GetOutputParameters();
        }
    }
    #endregion
}
