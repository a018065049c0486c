/*
 * Hosts a server page for editing report parameters in a WebView2 control and moves parameter
 * values between that page and the workbook. Calls must come in order: construct the form, call
 * initWebBrower to build the URL, copy cookies and start WebView2 setup, then show the form; Load
 * closes the form when initWebBrower found no WebView2. When initialization completes, the page is
 * navigated. On the first DOMContentLoaded the stored paramvalues are pushed in through setValue,
 * and documentReady is set. OK reads the values back through getValue, and WriteSetting stores
 * them in the workbook's settings XML under Params/DefaultParamSetting.
 */
using SeldeRia.Helper;
using static SeldeRia.ExcelAddin;
using Newtonsoft.Json;
using NetOffice.ExcelApi;
using NetOffice.ExcelApi.Enums;
using Talsarix.WebClient;
using Talsarix.WebClient.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using App = NetOffice.ExcelApi.Application;
using Point = System.Drawing.Point;
using Process = System.Diagnostics.Process;
using Bitmap = System.Drawing.Bitmap;
using Graph = System.Drawing.Graphics;
using System.Xml;
using NLog.LayoutRenderers;
using SeldeRia.Module;
using System.Windows;
using Microsoft.Web.WebView2;
using Microsoft.Web.WebView2.Core;

namespace SeldeRia.ParameterSetting
{
    public class ParameterSettingForm : FormBase
    {
        /// <summary>
        /// A JSON string exchanged with the page; null means there are no values to push or none
        /// were returned.
        /// </summary>
        public string paramvalues { get; set; }
        /// <summary>
        /// Set only after the first DOMContentLoaded; it lets OK read values and stops later loads
        /// from pushing values again.
        /// </summary>
        private bool documentReady;
        private bool isFromExcute;
        public bool isParamListChanged;
        public bool syncExecParamsInfoToDefault = false; // 同步执行参数设置到默认参数值
        private bool forceUnDefault;
        private bool showSyncToDefault;
        private String navigateUrlStr;
        private bool isExistWebView2 = false;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonDefaultValue;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.CheckBox checkBoxSyncToDefault;
        private Microsoft.Web.WebView2.WinForms.WebView2 webView2Control;

        public ParameterSettingForm(bool isFromExcute = false)
        {
            this.isFromExcute = isFromExcute;
            InitializeComponent();
            Size defaultSize = this.Size;
            Graphics g = Graphics.FromHwnd(this.Handle);
            // Only the width is rescaled by 96/DpiX, in float and then truncated; for example, 800
            // at 144 DPI becomes 533.
            defaultSize.Width = (int)(defaultSize.Width * 96 / g.DpiX);
            this.Size = defaultSize;
            // Assumed present until initWebBrower finds otherwise; the Load handler closes the
            // form when this is false.
            isExistWebView2 = true;
        }

        /// <summary>
        /// Writes a cookie into the WinINet store for the given URL; used below for each session
        /// cookie.
        /// </summary>
        [DllImport("wininet.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool InternetSetCookie(string lpszUrlName, string lbszCookieName, string lpszCookieData);
        
        public void initWebBrower(Workbook Wb, WebConnect WebConnect, string reportId, string paramsInfo = null, bool showSyncToDefault = false, bool syncToDefault = false, bool forceUnDefault = false)
        {
            if (!WebView2Util.checkWebView2Exist(WebConnect))
            {
                isExistWebView2 = false;
                return;
            }
            // Setup is asynchronous. Navigation waits for the completion handler, which reads
            // navigateUrlStr assigned at the end of this method.
            WebView2Util.InitializeWebView2Async(webView2Control);
            webView2Control.CoreWebView2InitializationCompleted += WebView2InitializationCompleted;
              
            string url = WebConnect.getServerInfo().serverURL + "/vision/spreadsheetreportEditParam.jsp?resid=" + reportId + "&isWebBrowserCrl=true";
            WorkbookBindData BindData = ExcelAddin.ThisAddin.GetWorkbookBindData(Wb);
            if (BindData.isExcelAnalysis)
            {
                url += "&isExcelAnalysis=true";
            }
            if (this.isFromExcute)
            {
                url += "&isFromExcute=true";
            }
            // IsSelfQueryReport is a string: any value other than "false", null included, adds the
            // flag when the license allows.
            if (BindData.IsSelfQueryReport!="false" && LicenseHelper.License.HasAugmentedDatasetLicense) 
            {
                url += "&isSelfQueryReport=true";
            }
            Dictionary<string, string> cookies = WebConnect.GetCookies();
            foreach (var cookieName in cookies.Keys)
            {
                InternetSetCookie(url, cookieName, cookies[cookieName]);
            }
            this.paramvalues = paramsInfo;
            buttonDefaultValue.Visible = false;
            this.showSyncToDefault = showSyncToDefault;
            this.checkBoxSyncToDefault.Visible = false;
            this.checkBoxSyncToDefault.Checked = false;
            this.forceUnDefault = forceUnDefault;
            Tuple<string, string> cookieValue = WebConnect.GetSessionID();
            // The session cookie is also passed in the query string as name=value, appended after
            // all the flags.
            url += string.Format("&talsarixCookie={0}={1}", cookieValue.Item1, cookieValue.Item2);
            // Reset so the next DOMContentLoaded pushes the parameters again.
            this.documentReady = false;
            navigateUrlStr = url;
        }

        private void ParameterSettingForm_Load(object sender, EventArgs e)
        {
            // Closing during Load ends the dialog before it is used when initWebBrower found no
            // WebView2.
            if (!isExistWebView2) {
                Close();
            }
        }

        private void WebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e) {
            webView2Control.CoreWebView2.Navigate(navigateUrlStr);
            webView2Control.CoreWebView2.DOMContentLoaded += CoreWebView2_DOMContentLoaded;
        }

        private async void CoreWebView2_DOMContentLoaded(object sender, CoreWebView2DOMContentLoadedEventArgs e)
        {
            if (!documentReady)
            {
                // forceUnDefault alone also triggers setValue, in which case the serialized
                // paramvalues is null.
                if (paramvalues != null || forceUnDefault)
                {
                    // Serializing the string yields a quoted, escaped script string literal and
                    // the bool yields true or false, giving a call such as setValue("{...}",
                    // false).
                    string param = JsonConvert.SerializeObject(paramvalues);
                    string paramForceUnDefault = JsonConvert.SerializeObject(forceUnDefault);
                    string js = string.Format("setValue({0}, {1})", param, paramForceUnDefault);

                    string result = await webView2Control.ExecuteScriptAsync(js);
                    string resultJsonStr = result;
                    // ExecuteScriptAsync returns the script's result as JSON, so the page's
                    // true/false reply deserializes directly to bool.
                    isParamListChanged = JsonConvert.DeserializeObject<bool>(resultJsonStr);
                }
                else
                {
                    // With nothing to push, the parameter list is treated as changed.
                    isParamListChanged = true;
                }


                if (showSyncToDefault == true)
                {
                    string js = "setUseOtherParam()";
                    // Not awaited; the script runs while this handler continues.
                    webView2Control.ExecuteScriptAsync(js);
                }
            
                documentReady = true;
                // Layout is sized only once the page is ready, passing the control height to the
                // page.
                AdjustAutoStyle();
            }
            return;
        }

        private async void buttonOK_Click(object sender, EventArgs e)
        {
            if (documentReady)
            {
                string js = "getValue()";
                string result = await webView2Control.ExecuteScriptAsync(js);
                string resultJsonStr = result;
                // getValue's result arrives JSON-encoded, so deserializing unwraps it to the raw
                // string; a script null becomes a C# null.
                this.paramvalues = JsonConvert.DeserializeObject<string>(resultJsonStr);
                // The page may also return the text "null", which is treated the same as no
                // values.
                if (this.paramvalues == "null")
                {
                    this.paramvalues = null;
                }
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                // Pressing OK before the page has loaded shows a notice and leaves the dialog
                // open.
                MessageBox.Show(SeldaRa.ParameterSettingForm_No_Initialize, StringResource.SystemTip);
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void AdjustAutoStyle()
        {
            //获取CONTENT高度
            int htmlHeight = this.webView2Control.Height;
            // Passes the control's current pixel height to the page's layout function without
            // awaiting it.
            String scriptStr = string.Format("adjustContentLayout({0})", htmlHeight);
            this.webView2Control.ExecuteScriptAsync(scriptStr);
        }

        private void AdjustTableHeight()
        {
            int htmlHeight = this.webView2Control.Height;
            // Called on every resize so the page can fit its content to the new height.
            String scriptStr = string.Format("adjustContentHeight({0})", htmlHeight);
            this.webView2Control.ExecuteScriptAsync(scriptStr);
        }

        public void WriteSetting(NetOffice.ExcelApi.Workbook Wb, bool setNull)
        {
            string settingstr = ReportHelper.GetSettingsXml(Wb);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(settingstr);
            // The XPath searches the whole document; when no Params element exists, one is
            // appended under the root element.
            XmlElement parentXmlE = doc.SelectSingleNode("//Params") as XmlElement;
            if (parentXmlE == null)
            {
                parentXmlE = doc.CreateElement("Params");
                doc.DocumentElement.AppendChild(parentXmlE);
            }
            // The path starts with //, so it matches a DefaultParamSetting anywhere in the
            // document, not only under parentXmlE.
            XmlElement xmle = parentXmlE.SelectSingleNode("//DefaultParamSetting") as XmlElement;
            if (xmle == null)
            {
                xmle = doc.CreateElement("DefaultParamSetting");
                parentXmlE.AppendChild(xmle);
            }
            // RemoveAll clears child nodes and attributes; when setNull is true the element is
            // left empty.
            xmle.RemoveAll();
            if (!setNull)
            {
                // The text node escapes any markup characters in the JSON when it is written out
                // as XML.
                XmlText text = doc.CreateTextNode(this.paramvalues);
                xmle.AppendChild(text);
            }
            ReportHelper.SetSettingsXml(Wb, doc.InnerXml);
        }
        
        ////初始化参数为默认值
        private void buttonDefaultValue_Click(object sender, EventArgs e)
        {
            // Returns No, a third outcome beside OK and Cancel.
            this.DialogResult = DialogResult.No;
        }

        private void ParameterSettingForm_SizeChanged(object sender, EventArgs e)
        {
            AdjustTableHeight();
        }

        private void checkBoxSyncToDefault_CheckedChanged(object sender, EventArgs e)
        {
            // Copies the check state into a public field that callers read after the dialog
            // closes.
            this.syncExecParamsInfoToDefault = this.checkBoxSyncToDefault.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParameterSettingForm));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonDefaultValue = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.webView2Control = new Microsoft.Web.WebView2.WinForms.WebView2();
            this.checkBoxSyncToDefault = new System.Windows.Forms.CheckBox();
            this.panel1.SuspendLayout();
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
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonDefaultValue
            // 
            resources.ApplyResources(this.buttonDefaultValue, "buttonDefaultValue");
            this.buttonDefaultValue.Name = "buttonDefaultValue";
            this.buttonDefaultValue.UseVisualStyleBackColor = true;
            this.buttonDefaultValue.Click += new System.EventHandler(this.buttonDefaultValue_Click);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.webView2Control);
            this.panel1.Name = "panel1";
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
            // checkBoxSyncToDefault
            // 
            resources.ApplyResources(this.checkBoxSyncToDefault, "checkBoxSyncToDefault");
            this.checkBoxSyncToDefault.Name = "checkBoxSyncToDefault";
            this.checkBoxSyncToDefault.UseVisualStyleBackColor = true;
            this.checkBoxSyncToDefault.CheckedChanged += new System.EventHandler(this.checkBoxSyncToDefault_CheckedChanged);
            // 
            // ParameterSettingForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBoxSyncToDefault);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonDefaultValue);
            this.Controls.Add(this.buttonOK);
            this.Name = "ParameterSettingForm";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.ParameterSettingForm_Load);
            this.SizeChanged += new System.EventHandler(this.ParameterSettingForm_SizeChanged);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.webView2Control)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
