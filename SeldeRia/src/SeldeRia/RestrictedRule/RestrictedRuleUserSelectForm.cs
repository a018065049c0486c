/*
 * Shows a server page in a WebView2 control to pick assignees, passing it the current selection
 * and reading back the choice. initWebBrower must run before the form is shown, since it sets the
 * flag Load checks; without that call the form closes on load. Control runs from initialization to
 * navigation, then the first DOMContentLoaded (setValue), then OK (getValue), with documentReady
 * gating OK.
 */
using System;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;
using NetOffice.ExcelApi;
using Newtonsoft.Json;
using Talsarix.WebClient;
using Talsarix.WebClient.Util;

namespace SeldeRia.RestrictedRule
{
    /// <summary>
    /// Picks a restricted rule's assignees (users, groups, roles) on the server's selection page.
    /// initWebBrower hands the page the current assignees as JSON; on OK selects holds the
    /// chosen ones as a JSON array. Without the WebView2 runtime the form closes at once.
    /// </summary>
    public partial class RestrictedRuleUserSelectForm : FormBase
    {
        public string selects { get; private set; }

        private string initData;
        private string navigateUrlStr;
        private bool documentReady;
        private bool isExistWebView2;

        public RestrictedRuleUserSelectForm()
        {
            InitializeComponent();
        }

        public void initWebBrower(Workbook Wb, WebConnect WebConnect, string initData)
        {
            this.initData = initData;
            // The result is kept for Load, which closes the form when the runtime is missing.
            isExistWebView2 = WebView2Util.checkWebView2Exist(WebConnect);
            if (!isExistWebView2)
            {
                return;
            }
            WebView2Util.InitializeWebView2Async(webView2Control);
            webView2Control.CoreWebView2InitializationCompleted += WebView2InitializationCompleted;
            Tuple<string, string> cookieValue = WebConnect.GetSessionID();
            // The session cookie's name and value travel in the query string: name SID with value
            // abc gives &talsarixCookie=SID=abc.
            navigateUrlStr = WebConnect.getServerInfo().serverURL + "/vision/spreadsheetreportRestrictedRuleUser.jsp?isWebBrowserCrl=true"
                + string.Format("&talsarixCookie={0}={1}", cookieValue.Item1, cookieValue.Item2);
            documentReady = false;
        }

        private void RestrictedRuleUserSelectForm_Load(object sender, EventArgs e)
        {
            if (!isExistWebView2)
            {
                Close();
            }
        }

        private void WebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            webView2Control.CoreWebView2.Navigate(navigateUrlStr);
            // DOMContentLoaded can fire on every page load, so documentReady limits setValue to
            // the first one.
            webView2Control.CoreWebView2.DOMContentLoaded += CoreWebView2_DOMContentLoaded;
        }

        private async void CoreWebView2_DOMContentLoaded(object sender, CoreWebView2DOMContentLoadedEventArgs e)
        {
            if (!documentReady)
            {
                // Serializing the string turns it into a quoted script literal, so the page
                // receives text: initData [1] becomes setValue("[1]").
                await webView2Control.ExecuteScriptAsync(string.Format("setValue({0})", JsonConvert.SerializeObject(initData)));
                // This is set only after the script has run, so OK is refused until the page holds
                // the initial data.
                documentReady = true;
            }
        }

        private async void buttonOK_Click(object sender, EventArgs e)
        {
            if (!documentReady)
            {
                MessageBox.Show(SeldaRa.RestrictedRuleUserSelectForm_No_Initialize, StringResource.SystemTip);
                return;
            }
            // The script result comes back JSON-encoded: a string holding the JSON array.
            string result = await webView2Control.ExecuteScriptAsync("getValue()");
            this.selects = JsonConvert.DeserializeObject<string>(result);
            // Setting DialogResult closes the modal form; selects is filled first so the caller
            // can read it.
            this.DialogResult = DialogResult.OK;
        }
    }
}
