/*
 * Shows a server data view in an embedded WebView2 browser and hands the value the user selects
 * there back to subscribers of SelectCompleted. On Load, Init checks that WebView2 is present,
 * copies the session cookies into the WinINet store, and works out which id to open. A temporary
 * business view is created for dataset fields, base tables and base views, and a default tree node
 * is swapped for its parent. Init then builds the URL and starts WebView2 initialization;
 * navigation waits for that to finish, and the OK and Add buttons stay inert until the page's DOM
 * has loaded. After a successful selection, OK, Add and Cancel set the DialogResult and close any
 * temporary business view.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Talsarix.WebClient;
using Talsarix.WebClient.Http;
using Newtonsoft.Json;
using NLog;
using Talsarix.WebClient.Util;
using System.Runtime.InteropServices;
using System.Web;
using SeldeRia.Util;

namespace SeldeRia.FiledProperty
{
    public partial class DataViewForm : FormBase
    {
        // Insight 操作区 URL
        private readonly string insightUrlFormat = "{0}/vision/openresource.jsp?"
                               + "resid={1}&isFilterRequirement=true&hidetoolbaritems=SAVE+SAVEAS+MYFAVORITE+EXPORT+VIEW+SELECTFIELD+CHARTSETTING+PRINT+PARAMSETTING+SUBTOTAL+REPORTSETTING+BACKWARD+FORWARD+PANEL+BTNPARAMSETTING+WARNING+SETUSERPARAM+QUERYVIEWSETTING+FILTERRELATION+RESOURCETREE&filterRequirementId={2}&filterRequirementAlias={3}" + "&showLeftTree=false";

        // 通用操作区 URL
        private readonly string commomUrlFormat = "{0}/vision/createresource.jsp?restype=simple_report"
                               + "&isFilterRequirement=true&bizqueryid={1}&hideToolbarItems=CREATEINSIGHTINQUERY+SAVE+SAVEAS+MYFAVORITE+EXPORT+VIEW+SELECTFIELD+CHARTSETTING+PRINT+PARAMSETTING+SUBTOTAL+REPORTSETTING+BACKWARD+FORWARD+EDITDATASET+TIMECONSUMING&filterRequirementId={2}&filterRequirementAlias={3}" + "&showLeftTree=false";

        /// <summary>
        /// Reads the server URL afresh on every access; SetCookies uses it as the URL each cookie
        /// is set for.
        /// </summary>
        private string Domain { get { return ExcelAddin.ThisAddin.WebConnect.getServerInfo().serverURL; } }

        /// <summary>
        /// Both formats take the same four arguments: {0} server URL, {1} resource or query id, {2}
        /// encoded field id, {3} encoded alias.
        /// </summary>
        private string UrlFormat
        {
            get
            {
                string format = commomUrlFormat;
                // The test upper-cases FieldId first, so a field id starting with the insight
                // element name in lower case still selects insightUrlFormat.
                if (paramInfo.FieldId.ToUpper().StartsWith(CatalogElementType.INDEX_INSIGHT.ToString())
                    || paramInfo.FieldId.ToUpper().StartsWith(CatalogElementType.INDEX_INSIGHT_WITHOUT_CHART.ToString()))
                {
                    format = insightUrlFormat;
                }

                return format;
            }
        }

        /// <summary>
        /// WinINet call that sets one cookie for the given URL and returns whether it succeeded.
        /// </summary>
        [DllImport("wininet.dll", EntryPoint = "InternetSetCookie", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool InternetSetCookie(string lpszUrlName, string lbszCookieName, string lpszCookieData);

        // 判断加载是否完成
        private bool isDocumentReady = false;

        /// <summary>
        /// Subscribers receive the selected value as a string, plus true when it came from the Add
        /// button and false when it came from OK.
        /// </summary>
        public event Action<string, bool> SelectCompleted
        {
            add { fw += value; }
            remove { fw -= value; }
        }

        /// <summary>
        /// Set once in the constructor; FieldId must be non-null because UrlFormat and Init call
        /// string methods on it.
        /// </summary>
        private readonly DataViewParams paramInfo;
        private string navigateUrl;
        /// <summary>
        /// Backing delegate for SelectCompleted; while it is null, AddValue skips the callback but
        /// still reports success.
        /// </summary>
        private Action<string, bool> fw;
        /// <summary>
        /// Created only when Init needs a temporary business view, so CloseBusinessView does
        /// nothing when it is null.
        /// </summary>
        private BusinessViewService bvs;

        /// <summary>
        /// Only stores the parameters; server calls wait until the Load event.
        /// </summary>
        public DataViewForm(DataViewParams info)
        {
            InitializeComponent();
            this.paramInfo = info;
        }

        private void DataViewForm_Load(object sender, EventArgs e)
        {
            this.Init();
        }

        private void Init()
        {
            // Leaves before any cookies are set or temporary views are created.
            if(!WebView2Util.checkWebView2Exist(ExcelAddin.ThisAddin.WebConnect))
            {
                this.Close();
                return;
            }
            // 设置cookie
            this.SetCookies();

            string domain = ExcelAddin.ThisAddin.WebConnect.getServerInfo().serverURL;
            // Starts as DataSetId and may be replaced by the steps below; its final value fills
            // {1} of the URL.
            string bizviewid = paramInfo.DataSetId;
            // 如果选中的是动态数据集，则先创建临时的数据集
            if (paramInfo.FieldId.StartsWith("TALSARIXX_DATASET_FIELD"))
            {
                if (bvs == null)
                {
                    bvs = new BusinessViewService(ExcelAddin.ThisAddin.WebConnect);
                }
                var temp = bvs.createBusinessViewBO(paramInfo.DataSetId);
                bizviewid = temp.id;
            }

            CatalogService catalogService = new CatalogService(ExcelAddin.ThisAddin.WebConnect);
            // Looks up the current bizviewid, which may already be the id of the temporary view
            // created above.
            var parentNode = catalogService.getCatalogElementById(bizviewid);
            if (parentNode != null && parentNode.type == "DEFAULT_TREENODE")
            {
                // When the parent lookup returns null, the tree node's own id is kept.
                var tempTopic = catalogService.getParentCatalogElement(bizviewid);
                if (tempTopic != null)
                {
                    bizviewid = tempTopic.id;
                }
            }

            // 如果选中的是基础表或视图，则先从中创建临时的数据集
            if (parentNode != null && (parentNode.type == "BASETABLE" || parentNode.type == "BASEVIEW"))
            {
                if (bvs == null)
                {
                    bvs = new BusinessViewService(ExcelAddin.ThisAddin.WebConnect);
                }
                var temp = bvs.createBusinessViewBOFromBaseTable(paramInfo.DataSetId);
                bizviewid = temp.id;
            }

            string url = string.Format(UrlFormat, domain, bizviewid,
               HttpUtility.UrlEncode(paramInfo.FieldId, Encoding.UTF8),
               HttpUtility.UrlEncode(paramInfo.FieldAlias, Encoding.UTF8)
           );

            // The EndsWith guard keeps repeated openings of the form from appending the suffix
            // more than once.
            if (!UserAgentUtil.GetDefaultUserAgent().EndsWith("ExcelPlugin"))
            {
                UserAgentUtil.AppendUserAgent("ExcelPlugin");
            }

            Tuple<string, string> cookie = ExcelAddin.ThisAddin.WebConnect.GetSessionID();
            // Passes the session id to the page as a name=value pair without URL-encoding it.
            url += string.Format("&talsarixCookie={0}={1}", cookie.Item1, cookie.Item2);

            this.navigateUrl = url;

            // CoreWebView2 is not available until initialization completes, so navigation happens
            // in the completion handler.
            WebView2Util.InitializeWebView2Async(webView2Control);
            webView2Control.CoreWebView2InitializationCompleted += WebView2InitializationCompleted;
        }

        private void WebView2InitializationCompleted(object sender, Microsoft.Web.WebView2.Core.CoreWebView2InitializationCompletedEventArgs e)
        {
            webView2Control.CoreWebView2.Navigate(navigateUrl);
            // isDocumentReady is set only in this handler, which is what enables the OK and Add
            // buttons.
            webView2Control.CoreWebView2.DOMContentLoaded += CoreWebView2_DOMContentLoaded;
        }

        private void CoreWebView2_DOMContentLoaded(object sender, Microsoft.Web.WebView2.Core.CoreWebView2DOMContentLoadedEventArgs e)
        {
            //滚动条设置
            if (webView2Control != null)
            {
                // Lets the loaded page scroll inside the panel.
                string scriptLoad = "document.getElementsByTagName('body')[0].style.overflow = 'auto'";
                webView2Control.ExecuteScriptAsync(scriptLoad);
            }
            isDocumentReady = true;
        }

        /// <summary>
        /// 设置cookie
        /// </summary>
        private void SetCookies()
        {
            // Runs before GetCookies so that the cookies being copied belong to a checked login.
            ExcelAddin.ThisAddin.WebConnect.CheckLogin();
            Dictionary<string, string> cookies = ExcelAddin.ThisAddin.WebConnect.GetCookies();
            foreach (string cookieName in cookies.Keys)
            {
                InternetSetCookie(Domain, cookieName, cookies[cookieName]);
            }
        }

        /// <summary>
        /// Fails, and shows a prompt, only when the script result deserialized to null.
        /// </summary>
        private bool ValiadInput(object obj)
        {
            bool flag = true;
            string msg = string.Empty;
            if (obj == null)
            {
                flag = false;
                msg = SeldaRa.DataViewForm_PleaseSelectData;
            }
            if (!flag)
            {
                MessageBox.Show(msg, SeldaRa.System_Tip, MessageBoxButtons.OK);
            }
            return flag;
        }

        /// <summary>
        /// 判断上下文中是否有选中字段
        /// </summary>
        private async Task<bool> AddValue(bool isIncrease = false)
        {
            // The loaded page must define this function; ExecuteScriptAsync returns its result as
            // JSON, and "null" (also produced for undefined) deserializes to null, which fails
            // validation.
            string jsmethod = "getSelectedValue()";

            var task = await webView2Control.ExecuteScriptAsync(jsmethod);
            string jsonstr = task;
            var val = JsonConvert.DeserializeObject<object>(jsonstr);
            if (ValiadInput(val))
            {
                //执行选中成功的委托方法
                if (fw != null)
                {
                    // A JSON string arrives here as a plain string; a JSON object or array becomes
                    // a JSON.NET token whose ToString is its JSON text.
                    string result = val == null ? "" : val.ToString();
                    fw(result, isIncrease);
                }
                return true;
            }   
            return false;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // When the form is shown with ShowDialog, setting DialogResult closes it once the
            // handler returns.
            this.DialogResult = DialogResult.Cancel;
            CloseBusinessView();
        }

        private async void btnOK_Click(object sender, EventArgs e)
        {
            // Clicks made before the DOM has loaded are ignored without any message.
            if (isDocumentReady)
            {
                if (await AddValue(false))
                {
                    this.DialogResult = DialogResult.OK;
                    // The temporary view is closed only with the dialog; it stays open for another try.
                    CloseBusinessView();
                }
            }
        }

        /// <summary>
        /// Errors are logged and swallowed, so a failed close never escapes into the button
        /// handlers.
        /// </summary>
        private void CloseBusinessView()
        {
            try
            {
                if (bvs != null)
                {
                    bvs.closeBusinessView();
                }
            }
            catch (Exception ex)
            {
                LogManager.GetCurrentClassLogger().Error("CloseBusinessView Error" + ex);
            }
        }

        /// <summary>
        /// Same flow as OK, except that subscribers receive true as the second argument.
        /// </summary>
        private async void btnAdd_Click(object sender, EventArgs e)
        {
            if (isDocumentReady)
            {
                if (await AddValue(true))
                {
                    this.DialogResult = DialogResult.OK;
                    CloseBusinessView();
                }
            }
        }

        /// <summary>
        /// Takes the same steps as CoreWebView2_DOMContentLoaded: it enables scrolling and marks
        /// the document ready.
        /// </summary>
        private void webBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            //滚动条设置
            if (webView2Control != null)
            {
                string scriptLoad = "document.getElementsByTagName('body')[0].style.overflow = 'auto'";
                webView2Control.ExecuteScriptAsync(scriptLoad);
            }
            isDocumentReady = true;
        }

    }

    /// <summary>
    /// Input for DataViewForm: the dataset to open, plus the field id and alias that are
    /// URL-encoded into the filter parameters.
    /// </summary>
    public class DataViewParams
    {
        public string DataSetId { get; set; }
        public string FieldId { get; set; }

        public string FieldAlias { get; set; }
    }
}
