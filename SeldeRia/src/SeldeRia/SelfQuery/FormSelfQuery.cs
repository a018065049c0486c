using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using Talsarix.WebClient.Util;

namespace SeldeRia.SelfQuery
{
    /// <summary>
    /// Edits a self query on the server's editor page for its query type (url from the self-query
    /// menu). The page reads the query through the script host's getData (null for a new one) and
    /// hands the saved query to doOk, which raises SaveSelfQueryEvent with it and closes. Without
    /// the WebView2 runtime the form closes at once.
    /// </summary>
    public partial class FormSelfQuery : FormBase
    {
        public event EventHandler<SelfQueryResourcePanel.SelfQueryArgs> SaveSelfQueryEvent;

        private string url;
        private string queryType;
        private SeldeRia.Module.SelfQuery selfQuery;

        public FormSelfQuery(string url, string queryType, SeldeRia.Module.SelfQuery selfQuery)
        {
            InitializeComponent();
            this.url = url;
            this.queryType = queryType;
            this.selfQuery = selfQuery;
        }

        /// <summary>
        /// The page's address: the menu url, on the server when it is relative, with the UI
        /// language added.
        /// </summary>
        private string RequestUrl
        {
            get
            {
                string address = url.StartsWith("http", StringComparison.OrdinalIgnoreCase) ? url
                    : ExcelAddin.ThisAddin.WebConnect.getServerInfo().serverURL + (url.StartsWith("/") ? "" : "/") + url;
                string l = Thread.CurrentThread.CurrentUICulture.Name;
                if (l == "zh-Hant") l = "tw";
                return address + (address.Contains("?") ? "&" : "?") + "l=" + l;
            }
        }

        private void FormSelfQuery_Load(object sender, EventArgs e)
        {
            if (!WebView2Util.checkWebView2Exist(ExcelAddin.ThisAddin.WebConnect))
            {
                Close();
                return;
            }
            ExcelAddin.ThisAddin.WebConnect.CheckLogin();
            WebView2Util.InitializeWebView2Async(this.webView2Control);
            this.webView2Control.CoreWebView2InitializationCompleted += WebView2InitializationCompleted;
        }

        private void WebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            webView2Control.CoreWebView2.AddHostObjectToScript("customHost", new ScriptHelper(this));
            string requestUrl = RequestUrl;
            Uri destUrl = new Uri(requestUrl);
            Dictionary<string, string> cookies = ExcelAddin.ThisAddin.WebConnect.GetCookies();
            foreach (string name in cookies.Keys)
            {
                var cookie = webView2Control.CoreWebView2.CookieManager.CreateCookie(name, cookies[name], destUrl.Host, "/");
                webView2Control.CoreWebView2.CookieManager.AddOrUpdateCookie(cookie);
            }
            webView2Control.CoreWebView2.Navigate(requestUrl);
        }

        /// <summary>
        /// The page's start data: the query type and the query being edited (null when new).
        /// </summary>
        public string getData()
        {
            return JsonConvert.SerializeObject(new { queryType = queryType, selfQuery = selfQuery });
        }

        public void doOk(string data)
        {
            SeldeRia.Module.SelfQuery saved = JsonConvert.DeserializeObject<SeldeRia.Module.SelfQuery>(data);
            if (SaveSelfQueryEvent != null)
            {
                SaveSelfQueryEvent(this, new SelfQueryResourcePanel.SelfQueryArgs() { SelfQuery = saved });
            }
            DialogResult = DialogResult.OK;
        }

        [System.Runtime.InteropServices.ComVisible(true)]
        public class ScriptHelper
        {
            FormSelfQuery form;
            public ScriptHelper(FormSelfQuery form)
            {
                this.form = form;
            }
            public void doCancel()
            {
                form.DialogResult = DialogResult.Cancel;
            }
            public void doOk(string data)
            {
                form.doOk(data);
            }
            public string getData()
            {
                return form.getData();
            }
        }
    }
}
