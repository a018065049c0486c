/*
 * Signs the add-in in to a report server and sets up the workbook, task pane and ribbon
 * afterwards. AsynLogin shows a modal waiting form and runs Login on a background task. Login
 * calls back into the form with Invoke for every message box and UI update, so that work runs on
 * the form's thread. Login goes through these steps in order: server reachability, credentials,
 * forced password change, account license, and the spreadsheet function check. Only when all pass
 * does it mark the connection as logged in, create the catalog cache, raise ServerActionEvent and
 * run the one-time FirstUpdate. The catalog lookups read CatalogElementCache when it reports
 * Cached, otherwise they query CatalogService; loginResult and _isFirstLogin are shared across
 * these methods.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using WordAddInBase.Util;
using NetOffice.OfficeApi;
using NetOffice.ExcelApi;
using Talsarix.WebClient;
using Talsarix.WebClient.Util;
using SeldeRia.Helper;
using SeldeRia.Util;
using Talsarix.ExtensionWrapper;
using NLog;
using Talsarix.Core;
using Newtonsoft.Json.Linq;
using System.ComponentModel;
using System.Collections.Generic;
using SeldeRia.Module;
using Talsarix.WebClient.Http;
using System.Diagnostics;
using Talsarix.WebClient.Data;
using Talsarix.WebClient.Authentication;
using System.Net;
using Microsoft.Win32;
using System.Text;

namespace SeldeRia
{
    #region ExcelAddin
    /// <summary>
    /// ExcelAddin
    /// </summary>
    public partial class ExcelAddin : NetOffice.ExcelApi.Tools.COMAddin, IExcelAddinInternal
    {
        #region ****************Fields****************
        /// <summary>
        /// 业务端业务缓存数据
        /// </summary>
        private CatalogElementCache CatalogElementCache
        {
            // Created only by UpdateCatalogElementCache, which a successful Login calls; the three
            // catalog lookups below dereference it without a null check, so they must not run
            // before that.
            get;
            set;
        }

        /// <summary>
        /// 是否为Excel2013及更高的版本
        /// </summary>
        public bool IsExcel2013OrLater
        {
            get
            {
                // Office major version 15.0 is 2013, so 16.0 also passes and 14.0 does not.
                return ApplicationVersion >= 15.0;
            }
            
        }

        /// <summary>
        /// 是否为Excel2010及更高的版本
        /// </summary>
        public bool IsExcel2010OrLater
        {
            get
            {
                return ApplicationVersion >= 14.0;
            }
        }
        #endregion

        #region ****************Methods****************
        /// <summary>
        /// 异步登录
        /// </summary>
        private void AsynLogin()
        {
            // The form is created on the calling thread; ShowDialog at the end of this method
            // blocks that thread until the background task closes the form.
            WordAddInBase.Util.Waiting waiting = new WordAddInBase.Util.Waiting("", SeldaRa.DoLogin_Doing, false);
            waiting.Activate();  //将waiting置顶
           
            Task task = new Task(() =>
            {
                try
                {
                    DateTime dt = DateTime.Now;
                    // Login marshals through waiting.Invoke, which needs the form's window handle;
                    // ShowDialog only runs after task.Start, so the task polls every 100 ms for up
                    // to 5000 ms for the handle to appear.
                    while (!waiting.IsHandleCreated && dt.AddMilliseconds(5000) > DateTime.Now)
                    {
                        System.Threading.Thread.Sleep(100);
                    }

                    this.Login(waiting);
                    
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                }
                finally
                {
                    // Runs whether Login returned true, returned false or threw; closing the form
                    // ends the ShowDialog below and lets AsynLogin return.
                    waiting.Invoke((Action)(() => { waiting.Close(); }));
                }
            });
            // The task is started before ShowDialog because ShowDialog does not return until the
            // form is closed.
            task.Start();
            waiting.ShowDialog();
        }

        /// <summary>
        /// 登录或者注销时将会触发该事件
        /// </summary>
        /// <param name="action"></param>
        private void OnServerAction(ServerActionEventArgs action)
        {
            // With no subscribers the event is simply not raised.
            if (ServerActionEvent != null)
            {
                ServerActionEvent(this, action);
            }
        }

        /// <summary>
        /// 登录
        /// </summary>
        /// <param name="waiting"></param>
        /// <returns></returns>
        public bool Login(Form waiting)
        { 
            //测试报表服务器是否在线
            try
            {
                // If the connectivity test fails, the user gets a message and Login returns before
                // any credentials are sent.
                if (!WebConnect.TestServerConnect(5000))
                {
                    waiting.Invoke((Action)(() =>
                    {
                      MessageBox.Show(SeldaRa.ExcelAddin_Login_ConnectErr, StringResource.SystemTip);
                    }));
                 
                    loginResult = false;
                    return false;
                }
                waiting.Invoke((Action)(() =>
                {
                    var pluginClassName = AuthManager.ClassName;
                    if (!string.IsNullOrEmpty(pluginClassName))
                    {
                        var plugin = AuthManager.CurrentPlugin;
                    }
                }));

                // False from login() is reported as a wrong user name or password.
                if (!WebConnect.login())
                {
                    waiting.Invoke((Action)(() =>
                    {
                        MessageBox.Show(SeldaRa.ExcelAddin_Login_Err_UsernameOrPass, StringResource.SystemTip);
                    }));
                    loginResult = false;
                    return false;
                }
                // The user is not logged in here; the password page opens with the current user
                // name as a query parameter, and a new login is needed after the change.
                if (WebConnect.isNeedEnforceChangePassword())
                {
                    loginResult = false;
                    waiting.Invoke((Action)(() =>
                    {
                        ThisAddin.NavigateUrl("/vision/password.jsp?", new Dictionary<string, string> { { "UserName", WebConnect.getServerInfo().userName } });
                    }));
                   
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Picks the message by exception type: a RemoteInvokerException shows its Result,
                // a WebException with ConnectFailure status shows the connection message, and
                // anything else appends ex.Message.
                loginResult = false;
                waiting.Invoke((Action)(() =>
                {
                    if (ex is RemoteInvokerException)
                    {
                        MessageBox.Show(SeldaRa.ExcelAddin_Login_Err_Server + (ex as RemoteInvokerException).Result);
                    }
                    else if (ex is WebException && (ex as WebException).Status == WebExceptionStatus.ConnectFailure)
                    {
                        MessageBox.Show(SeldaRa.ExcelAddin_Login_Err_connect, StringResource.SystemTip);
                    }
                    else
                        MessageBox.Show(SeldaRa.ExcelAddin_Login_Err_Unknown + ex.Message);
                }));
                return false;
            }

            //获取license信息
            try
            {
                // The account call runs on the UI thread through Invoke. An exception thrown
                // inside is rethrown to this thread by Invoke. A RemoteInvokerException then
                // propagates out of Login. Any other exception is only logged, and the license
                // check below runs with whatever LicenseHelper already holds.
                UserManagerService userServ = new UserManagerService(WebConnect);
                JObject jLicense = null;
                waiting.Invoke((Action)(() =>
                {
                    try
                    {
                        jLicense = userServ.InvokeMethod<JObject>("getMyAccountInfo");
                    }
                    catch (Exception ex)
                    {
                        loginResult = false;
                        throw ex;
                    }
                }));
                // A null account result ends the login without a message.
                if (jLicense == null)
                {
                    loginResult = false;
                    return false;
                }
                LicenseHelper.ProcessLicenseInfo(jLicense);  //处理license

            }
            catch (RemoteInvokerException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                LogManager.GetCurrentClassLogger().Error("UserManagerService.getMyAccountInfo" + ex);
            }



            // Login completes only when a license exists and it lists this function code;
            // otherwise the else branch explains why and logs out.
            if (LicenseHelper.License.HasLicense && LicenseHelper.HasFunction("CUSTOM_DISPLAYCUSTOM_SPREADSHEET"))
            {
                LoginHelper.ProcessLoginAction(WebConnect,waiting);
                // About reads hasLogging to decide whether to query license and system properties
                // from the server.
                WebConnect.hasLogging = true;
                waiting.Invoke((Action)(() =>
                {
                    // The cache is created before OnServerAction, so Login event handlers that use
                    // the catalog lookups find a non-null CatalogElementCache.
                    OnUpateUI();
                    UpdateCatalogElementCache();
                    OnServerAction(new ServerActionEventArgs(ServerAction.Login, WebConnect.getServerInfo()));
                }));
                // Stores the server URL from the connection's current server info in the add-in
                // settings.
                AddinSettings.Instance.UpdateServUrl(WebConnect.getServerInfo().serverURL);

                // FirstUpdate runs once per add-in lifetime and only if a workbook is open;
                // LoginTureHandle clears the same flag on its own path.
                if (ActiveWorkbook != null && _isFirstLogin)
                {
                    FirstUpdate();
                    _isFirstLogin = false;
                }

                waiting.Invoke((Action)(() =>
                {
                    if (WindowHelper.getResourcePane() != null)
                    {
                        WindowHelper.showCustomTaskPane();

                        // Feeds the current selection into the selection-change handler so the
                        // pane matches the range already selected.
                        if (Application.Selection as Range != null)
                        {
                            var range = Application.Selection as Range;
                            WindowHelper.Application_SheetSelectionChangeEvent(range.Worksheet, range);
                        }
                    }
                }));
                loginResult = true;
            }
            else //license功能列表为空或不包含自定义展现功能
            {
                // Without a license the user sees the no-license message; with a license lacking
                // the function they see the no-permission message. Both cases log out.
                waiting.Invoke((Action)(() =>
                {
                    if(!LicenseHelper.License.HasLicense)
                        MessageBox.Show(SeldaRa.ExcelAddin_No_License, StringResource.SystemTip);
                    else
                        MessageBox.Show(SeldaRa.ExcelAddin_NoPermission, StringResource.SystemTip);

                    doLogout();

                    loginResult = false;
                }));
                
            }
            // Returns the shared field, which each branch above has set.
            return loginResult;
        }

        #region 服务端模块功能

        /// <summary>
        /// 得到根据父节点得到所有的子节点
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public List<ICatalogElement> GetAllCatalogElementChildrenElement(string id)
        {
            // Uncached path: walks the catalog depth first and flattens it. Only DEFAULT_TREENODE
            // and PROC_SUBQUERY children are descended into. Example: a root with folder A
            // (DEFAULT_TREENODE) holding r1, followed by r2, yields [A, r1, r2].
            List<ICatalogElement> list = new List<ICatalogElement>();
            if (CatalogElementCache.Cached)
            {
                List<ICatalogElement> tree = null;
                // On a hit the dictionary's own list is returned, not a copy; a miss falls through
                // to the empty list.
                CatalogElementCache.Trees.TryGetValue(id, out tree);
                if (tree != null)
                    return tree;
            }
            else
            {
                var elements = this.CatalogService.getChildElements(id);
                foreach (var rv in elements)
                {
                    list.Add(rv);
                    //查找根目录下二级子目录
                    if (rv.type == "DEFAULT_TREENODE" || rv.type == "PROC_SUBQUERY")
                        list.AddRange(GetAllCatalogElementChildrenElement(rv.id));
                    
                }
            }
            
            return list;
        }

        /// <summary>
        /// 得到目录树
        /// </summary>
        /// <param name="id">查询节点的id</param>
        /// <returns></returns>
        public ICatalogElement GetCatalogElement(string id)
        {
            if (CatalogElementCache.Cached)
            {
                ICatalogElement node = null;
                // A cache miss returns null; there is no fallback to the service while the cache
                // is marked Cached.
                CatalogElementCache.NodeDict.TryGetValue(id, out node);
                return node;
            }
            else
            {
                return this.CatalogService.getCatalogElementById(id);
            }
           
        }

        /// <summary>
        /// 得到目录树子节点
        /// </summary>
        /// <param name="id">查询父节点的id</param>
        /// <returns></returns>
        public ICatalogElement[] GetCatalogElementChildrenElement(string id)
        {
            if (CatalogElementCache.Cached)
            {
                List<ICatalogElement> tree = null;
                CatalogElementCache.Trees.TryGetValue(id, out tree);
                // Cached results are copied into a new array, and an unknown id gives an empty
                // array rather than null.
                if (tree != null)
                    return tree.ToArray();
                else
                    return new ICatalogElement[0];
            }
            else
            {
                return this.CatalogService.getChildElements(id);
            }

        }

        /// <summary>
        /// 初始化CatalogElementCache缓存
        /// </summary>
        public void UpdateCatalogElementCache()
        {
            // Creates the cache only once; later calls keep the existing instance untouched.
            if (CatalogElementCache == null)
            {
                CatalogElementCache = new CatalogElementCache();
            }
        }
        /// <summary>
        /// CatalogService
        /// </summary>
        public CatalogService CatalogService
        {
            get
            {
                // Built on first access with the connection WebConnect returns at that moment,
                // then reused.
                if (_catalogSvr == null)
                {
                    _catalogSvr = new CatalogService(WebConnect);
                }
                return _catalogSvr;
            }
        }
        #endregion

        #region 工具栏事件

        #region BoolAction
        /// <summary>
        /// WebConnect
        /// </summary>
        public AddinWebConnect WebConnect { get { return _addInStatus; } }
        #endregion

        #region NotifyAction
        /// <summary>
        /// 当RibbonUI加载完成之后
        /// </summary>
        /// <param name="ribbon"></param>
        public void OnRibbonLoaded(IRibbonUI ribbon)
        {
            RibbionUi = ribbon;
        }
        #region VoidAction

        /// <summary>
        /// 操作手册
        /// </summary>
        public void doOpenHelp()
        {
            //如果支持扩展接口则返回扩展接口提供的帮助地址
            string helpUrl = ResourceService.GetString("System.HelpUrl", "http://wiki.reporting.example:18081/");
            // The resource value is the default; the extension service replaces it only when it
            // exists and returns a non-empty string.
            SpreadsheetReportExtendOptionService service = new SpreadsheetReportExtendOptionService(WebConnect);
            if (service.HasExtend)
            {   
                string tmpStr = service.getHelpUrl();
                if (tmpStr != "")
                    helpUrl = tmpStr;
            }
            
            // Starts IExplore.exe with the help URL as its command-line argument.
            ProcessStartInfo startInfo = new ProcessStartInfo("IExplore.exe");
            startInfo.WindowStyle = ProcessWindowStyle.Normal;
            startInfo.Arguments = helpUrl;
            Process.Start(startInfo);
        }

        /// <summary>
        /// 设置
        /// </summary>
        public bool doSetting()
        {
            // OK reruns the post-login setup with workbook scanning, Yes reruns it without
            // scanning, and any other result returns false with nothing changed.
            var dialogResult = SettingsForm.getInstance().ShowDialog();
            if (dialogResult == DialogResult.OK)
            {
                LoginTureHandle(isScanWorkbook: true);

                return true;
            }
            else if (dialogResult == DialogResult.Yes)
            {
                LoginTureHandle(isScanWorkbook: false);

                return true;
            }

            return false;
        }
        
        /// <summary>
        /// 连接服务器
        /// </summary>
        public bool doSetLogin()
        {
            // Returns false unconditionally.
            return false;
        }

        /// <summary>
        /// 关于
        /// </summary>
        public virtual void About()
        {
            // Falls back to the development version text when ReadVersion returns null; otherwise
            // the text is "V" plus the version.
            Version ver = ReadVersion();

            String verText = SeldaRa.Develop_Version;
            if (ver != null)
            {
                verText = "V" + ver.ToString();
            }
            JObject obj = null;
            List<List<string>> tList = null;
            // Server details are only requested after a completed login; if the calls fail, the
            // form is shown with null license and property data.
            if ((WebConnect as AddinWebConnect).hasLogging)
            {
                try
                {
                    CommonService service = new CommonService(WebConnect);
                    obj = service.getLicenseInfo();
                    tList = service.getSystemProperties();
                }
                catch (Exception ex)
                {
                    Log.Error(ex);//返回异常,则表示版本信息读取受限,等登录后重新读取
                }
            }

            ThisAddin.SetBrowserEmulation();
            using (Talsarix.WebClient.Util.FormAbout frm = new Talsarix.WebClient.Util.FormAbout(WebConnect, this.GetType().Assembly, verText, obj, tList))
            {
                frm.ShowDialog();
            }
        }
        
        
        /// <summary>
        /// 导航地址
        /// </summary>
        /// <param name="path"></param>
        public void NavigateUrl(string path, Dictionary<string, string> paramDict = null)
        {
            // SetBrowserEmulation is called before every navigation through this method.
            this.SetBrowserEmulation();
            WebConnect.NavigateUrl(path, paramDict);
        }

        private void OpenModule(string path, string funcId)
        {
            // An empty funcId skips the license check; otherwise the function must be in the
            // license.
            if (funcId == "" || LicenseHelper.HasFunction(funcId))
            {
                NavigateUrl(path);
            }
            else
            {
                MessageBox.Show(SeldaRa.ExcelAddin_OnAction_NoAccess, StringResource.SystemTip);
            }
        }
        #endregion
        #endregion

        #endregion

        /// <summary>
        /// 登录失败处理函数
        /// </summary>
        public void LoginFalseHandle()
        {
            // Opens the settings dialog when either the server URL or the user name is empty,
            // meaning login details were never entered.
            bool hasSetInfo = true;
            ServerInfo thisInfo = new ServerInfo();
            thisInfo =WebConnect.getServerInfo();
            if (String.IsNullOrEmpty(thisInfo.serverURL))
            {
                hasSetInfo = false;
            }
            if (hasSetInfo && String.IsNullOrEmpty(thisInfo.userName))
            {
                hasSetInfo = false;
            }
            //没有设置过正确登录信息的话则提示用户去登录
            if (!hasSetInfo)
            {
                this.doSetting();
            }
        }

        /// <summary>
        /// 登录成功之后TaskPane和Ribbon处理函数
        /// </summary>
        public void LoginTureHandle( bool fromRibbon = false, bool isScanWorkbook = true)
        {
            // The upload type is changed only when the config value parses as an UploadType name;
            // a missing or unparsable value leaves the current setting.
            SystemConfigProvider.Initialize(WebConnect);
            var uploadTypeConfig = SystemConfigProvider.Retrieve<string>("SPREAD_SHEET_EXCELADDIN_REPORT_PUBLISH_UPLOADTYPE");
            if (uploadTypeConfig != null && uploadTypeConfig.Value != null)
            {
                var uploadType = default(UploadType);
                if (Enum.TryParse(uploadTypeConfig.Value,out uploadType))
                {
                    WebConnect.UploadType = uploadType;
                    LogManager.GetCurrentClassLogger().Debug("current uploadtype is: " + uploadType.ToString());
                }
            }

            bool needInit = false;
            WorkbookHelper.OpenMacro();
            if (isWps())
            {
                UpdateUIByCurrentSelection();
            }
            else if (ActiveWorkbook == null)
            {
                // With no workbook open, a blank one is added. needInit then skips the report
                // license check on this new workbook and triggers FirstUpdate at the end.
                needInit = true;
                Application.Workbooks.Add();  //如果未打开文件,需要新建空白excel
            }
            ReportType reportType = getDefaultTypeFromLicense();
            // If any selected report type is not covered by the license, all three flags are reset
            // so only the license default type is on.
            if ((GlobalConfig.Settings.ExcelReport && !LicenseHelper.License.HasExcelAnalysisLicense)
            || (GlobalConfig.Settings.ListReport && !LicenseHelper.License.HasListReportLicense)
            || (GlobalConfig.Settings.GroupReport && !LicenseHelper.License.HasGroupReportLicense))
            {
                GlobalConfig.Settings.ExcelReport = reportType == ReportType.EXCEL;
                GlobalConfig.Settings.ListReport = reportType == ReportType.LIST;
                GlobalConfig.Settings.GroupReport = reportType == ReportType.GROUP;
            }

            if (!needInit)
            {
                ReportHelper.CheckReportLicense(ActiveWorkbook);
            }
            setDefalutReportType(false, fromRibbon);
            if (this.ActiveWorkbook != null)
            {
                // An unsaved active workbook is not passed to Open, even when isScanWorkbook is
                // true; the task pane is shown either way.
                if (this.Application.ActiveWorkbook.Saved)
                {
                    if (isScanWorkbook)
                    {
                        this.Open(this.ActiveWorkbook);
                    }
                 }
                
                WindowHelper.showCustomTaskPane();
            }
            ActiveRibbonTab();
            
            // Only the new blank workbook path runs FirstUpdate here; Login handles the case where
            // a workbook was already open.
            if(needInit && _isFirstLogin)
            {
                FirstUpdate();
                _isFirstLogin = false;
            }
        }
        #endregion
    }
    #endregion

}
