/*
 * Shows a maximized dialog that hosts a server web page in WebView2 and passes the caller's
 * key/value dictionary to it as URL query parameters. Loading first checks that WebView2 is
 * available; once the control finishes initializing, the form copies the connection's cookies into
 * the browser, exposes a RowScriptHelper to page script as "customHost", and navigates. The page
 * then drives the form through that helper (button state, size, closing). The form calls page
 * functions such as SaveConfig() and CheckCanClose() through ExecuteScriptMethod. A timer re-sends
 * the session cookie through WinINet while the form is open.
 */
using static SeldeRia.ExcelAddin;
using Microsoft.Win32;
using Newtonsoft.Json;
using Talsarix.WebClient.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Forms;

namespace SeldeRia
{
    public partial class RowPermission : FormBase
    {
        /// <summary>
        /// WinINet import used only by the timer to set the session cookie for UrlPath.
        /// </summary>
        [DllImport("wininet.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool InternetSetCookie(string lpszUrlName, string lbszCookieName, string lpszCookieData);

        /// <summary>
        /// url
        /// </summary>
        private string UrlPath
        {
            // The trailing "?" lets every parameter be appended with a leading "&", giving for
            // example "...RowPermission.jsp?&id=7&isWebBrowserCrl=true".
            get { return ExcelAddin.ThisAddin.WebConnect.getServerInfo().serverURL + "/vision/spreadsheetreportRowPermission.jsp?"; }
        }

        /// <summary>
        /// Becomes true only once the page's DOM has loaded; closing asks the page for permission
        /// only while this is true.
        /// </summary>
        private bool initFinish;
        /// <summary>
        /// Query parameters for the page; the constructor replaces this empty dictionary with the
        /// caller's.
        /// </summary>
        private Dictionary<string, string> dic = new Dictionary<string, string>();

        /// <summary>
        /// 构造函数
        /// </summary>
        public RowPermission(Dictionary<string, string> dic)
        {
            InitializeComponent();
            this.dic = dic;
        }

        /// <summary>
        /// If WebView2 is missing the form closes before any browser setup; otherwise the remaining
        /// setup runs in WebView2InitializationCompleted.
        /// </summary>
        private void RowPermission_Load(object sender, EventArgs e)
        {
            if (!Talsarix.WebClient.Util.WebView2Util.checkWebView2Exist(ExcelAddin.ThisAddin.WebConnect))
            {
                this.Close();
                return;
            }

            Talsarix.WebClient.Util.WebView2Util.InitializeWebView2Async(webView2Control);
            webView2Control.CoreWebView2InitializationCompleted += WebView2InitializationCompleted;
            WindowState = FormWindowState.Maximized;
        }

        private void WebView2InitializationCompleted(object sender, Microsoft.Web.WebView2.Core.CoreWebView2InitializationCompletedEventArgs e)
        {
            ExcelAddin.ThisAddin.WebConnect.CheckLogin();
            // This local shadows the field; each connection cookie is added for the host of
            // UrlPath with path "/".
            Dictionary<string, string> dic = ExcelAddin.ThisAddin.WebConnect.GetCookies();
            Uri httpPath = new Uri(UrlPath);
            foreach (string key in dic.Keys)
            {
                Microsoft.Web.WebView2.Core.CoreWebView2Cookie cookie = webView2Control.CoreWebView2.CookieManager.CreateCookie(key, dic[key], httpPath.Host, "/");
                webView2Control.CoreWebView2.CookieManager.AddOrUpdateCookie(cookie);
            }

            var param = "";
            // Values are URL-encoded as UTF-8 but keys are not; for example {"name": "a b"}
            // becomes "&name=a+b".
            foreach (var item in this.dic)
            {
                param += "&" + item.Key + "=" + HttpUtility.UrlEncode(item.Value, Encoding.UTF8);
            }
            var url = UrlPath + param + "&isWebBrowserCrl=true";
            // The add-in's UI culture, where zh-TW is set as "zh-Hant". Only "zh-Hant" is mapped,
            // to "tw"; every other culture name such as "en-US" is passed on unchanged.
            var l = System.Globalization.CultureInfo.CurrentUICulture.Name;
            l = l.Equals("zh-Hant") ? "tw" : l;
            url += "&l=" + l;
            var sessionID = ThisAddin.WebConnect.GetSessionID();
            // Appends the session name and value as "talsarixCookie=NAME=VALUE", without encoding.
            url += string.Format("&talsarixCookie={0}={1}", sessionID.Item1, sessionID.Item2);

            // Registered before Navigate so the loaded page can reach the helper through the
            // WebView2 host-object bridge.
            var scriptHelper = new RowScriptHelper(this);
            webView2Control.CoreWebView2.AddHostObjectToScript("customHost", scriptHelper);

            webView2Control.CoreWebView2.Navigate(url);
            // The page title becomes the form caption, and DOMContentLoaded marks the page as
            // ready for the close check.
            webView2Control.CoreWebView2.DocumentTitleChanged += WebView2_DocumentTitleChanged;
            webView2Control.CoreWebView2.DOMContentLoaded += CoreWebView2_DOMContentLoaded;

        }

        private void CoreWebView2_DOMContentLoaded(object sender, Microsoft.Web.WebView2.Core.CoreWebView2DOMContentLoadedEventArgs e)
        {
            initFinish = true;
        }

        private void WebView2_DocumentTitleChanged(object sender, object e)
        {
            Text = webView2Control.CoreWebView2.DocumentTitle;
        }

        /// <summary>
        /// 表单错误事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Window_Error(object sender, HtmlElementErrorEventArgs e)
        {
            e.Handled = true;
            ExcelAddin.Log.Error("File:NewReportForm.cs|Description:" + e.Description + ";" + "LineNumber:" + e.LineNumber);
        }

        /// <summary>
        /// Before the page loads, the form closes normally. Afterwards the close is cancelled and
        /// the page's CheckCanClose() is awaited. A null result or "true" in any case clears
        /// initFinish and calls Close again, which then takes the first branch; any other answer
        /// keeps the form open.
        /// </summary>
        private async void NewReportForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!initFinish)
            {
                e.Cancel = false;
                return;
            }
            e.Cancel = true;
            string str = await ExecuteScriptMethod("CheckCanClose()");
            if (str == null || str.ToLower() == "true")
            {
                initFinish = false;
                Close();
            }
            else
            {
                e.Cancel = true;
            }
        }

        private void webBrowserECharts_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            if (e.Url.ToString().ToLower().StartsWith("javascript:;"))
            {
                e.Cancel = true;
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// ExecuteScriptAsync returns the script result as JSON, so it is parsed first. A JSON true
        /// becomes the bool true, and its ToString "True" is why callers compare lower-cased. A
        /// JSON string such as "\"ok\"" becomes ok, and JSON null becomes null.
        /// </summary>
        public async Task<string> ExecuteScriptMethod(string method)
        {
            if (webView2Control == null)
            {
                return null;
            }
            string str = await webView2Control.ExecuteScriptAsync(method);
            string returnStr = str;
            var deserializeObject = JsonConvert.DeserializeObject(returnStr);
            return deserializeObject == null ? null : deserializeObject.ToString();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Not awaited; whatever SaveConfig() returns is ignored.
            this.ExecuteScriptMethod("SaveConfig()");
        }

        private void RowPermission_SizeChanged(object sender, EventArgs e)
        {

        }

        private void RowPermission_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        /// <summary>
        /// Checks the login, then sets the current session cookie for UrlPath; any exception is
        /// caught and ignored.
        /// </summary>
        private void timerCookie_Tick(object sender, EventArgs e)
        {
            try
            {
                ExcelAddin.ThisAddin.WebConnect.CheckLogin();
                var c = ExcelAddin.ThisAddin.WebConnect.GetSessionID();
                SeldeRia.RowPermission.InternetSetCookie(UrlPath, c.Item1, c.Item2);
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Marked ComVisible so WebView2 can expose it to page script; each method acts directly on the
    /// owning form.
    /// </summary>
    [ComVisible(true)]
    public class RowScriptHelper
    {
        private RowPermission reportForm;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="report"></param>
        public RowScriptHelper(RowPermission report)
        {
            this.reportForm = report;
        }

        /// <summary>
        /// 设置确定按钮是否可用
        /// </summary>
        /// <param name="enable"></param>
        public void setOkButtonEnable(bool enable)
        {
            this.reportForm.buttonSave.Enabled = enable;
        }

        /// <summary>
        /// 设置取消按钮是否可用
        /// </summary>
        /// <param name="enable"></param>
        public void setCloseButtonEnable(bool enable)
        {
            this.reportForm.buttonClose.Enabled = true;
        }

        /// <summary>
        /// 设置窗体宽度
        /// </summary>
        /// <param name="width"></param>
        public void setFormWidth(int width)
        {
            this.reportForm.Width = width;
        }

        /// <summary>
        /// 设置窗体高度
        /// </summary>
        /// <param name="height"></param>
        public void setFormHeight(int height)
        {
            this.reportForm.Height = height;
        }

        /// <summary>
        /// 获取窗体宽度
        /// </summary>
        public int getFormWidth()
        {
            return this.reportForm.Width;
        }

        /// <summary>
        /// 获取窗体高度
        /// </summary>
        public int getFormHeight()
        {
            return this.reportForm.Height;
        }

        /// <summary>
        /// 关闭窗体
        /// </summary>
        public void doFormClose()
        {
            // Close still raises FormClosing, so once the page has loaded, CheckCanClose() is
            // consulted there as well.
            this.reportForm.Close();
        }

        /// <summary>
        /// 打开一个网页
        /// </summary>
        /// <param name="url"></param>
        public void openUrl(string url)
        {
            // Any exception from opening the URL is caught and ignored.
            try
            {
                ExcelAddin.ThisAddin.WebConnect.OpenBrowse(url);
            }
            catch
            {
            }
        }
    }
}
