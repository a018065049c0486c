/*
 * Implements a NetOffice COM add-in for Excel. The constructor sets up the language, logging, the
 * SciLexer editor library, the resource and property services and the extension controls, and it
 * does this before Excel raises the connection event. The connection handler then records the host
 * version, and on older hosts that are not WPS it adds buttons to the cell context menu. Controls
 * found by reflection are kept in one list and reached by id through OnEvent, which refreshes the
 * shared AddinContext before each dispatch. The static update methods read Culture and ThisAddin,
 * and the constructor assigns both.
 */
using Microsoft.Web.WebView2.Core;
using NetOffice;
using NetOffice.ExcelApi;
using NetOffice.ExcelApi.Enums;
using NetOffice.ExcelApi.Tools;
using NetOffice.OfficeApi;
using NetOffice.OfficeApi.Enums;
using NetOffice.OfficeApi.Tools;
using Newtonsoft.Json;
using NLog;
using SeldeRia.Controls;
using SeldeRia.ECharts;
using SeldeRia.FiledProperty;
using SeldeRia.Helper;
using SeldeRia.Module;
using PelraVio;
using Talsarix.AutoUpdate;
using Talsarix.Core;
using Talsarix.ExtensionWrapper;
using Talsarix.ExtensionWrapper.ControlsInterface;
using Talsarix.ExtensionWrapper.Loader;
using Talsarix.WebClient;
using Talsarix.WebClient.Http;
using Talsarix.WebClient.Update;
using Talsarix.WebClient.Util;
using SourceGrid;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using System.Xml;
using WordAddInBase.DocEdit;
using SheetChartOptions=System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<int, string>>;
using WebView2Control = Microsoft.Web.WebView2.WinForms.WebView2;

namespace SeldeRia
{
    [NetOffice.Tools.COMAddin("SeldeRia", "Talsarix Excel插件", 3)]
    [Guid("F60AC2C5-A121-4813-842C-F2E57D38CDE9")]
    [ProgId("SeldeRia.ExcelAddin")]
    [ComVisible(true)]
    [NetOffice.Tools.RegistryLocation(NetOffice.Tools.RegistrySaveLocation.LocalMachine)]
    public partial class ExcelAddin : COMAddin, IExcelAddinInternal
    {
        /// <summary>
        /// When true, FreeCOMProxy writes the proxy counts into the Excel window caption after each
        /// call.
        /// </summary>
        private bool AddinDebug = false;
        private OpenDocDialog openDocDialog;
        private SaveDocDialog saveDocDialog;

        public IRibbonUI RibbionUi { get; set; }

        /// <summary>
        /// The logger is created on the first read and cached in _logger for every later read.
        /// </summary>
        public static NLog.Logger Log
        {
            get
            {
                if (_logger == null)
                {
                    _logger = NLog.LogManager.GetCurrentClassLogger();
                }
                return _logger;
            }
        }

        /// <summary>
        /// These three read SeldaRa on every access instead of caching a value, so
        /// ResourceService_LanguageChanged can copy them again into slots 0 to 2 of both lists.
        /// </summary>
        public static string ParentNone { get { return SeldaRa.ParentCell_None; } }
        public static string ParentDefault { get { return SeldaRa.ParentCell_Default; } }
        public static string ParentCustom { get { return SeldaRa.ParentCell_Custom; } }
        private DatasetField[] selectField;

        /// <summary>
        /// The constructor fills both lists in the order None, Default, Custom. The language-change
        /// handler overwrites indexes 0, 1 and 2 by position, so that order and that count of three
        /// must stay.
        /// </summary>
        public List<string> leftParentItems = new List<string>();
        public List<string> topParentItems = new List<string>();
        /// <summary>
        /// The constructor overwrites this default with AddinSettings.Instance.ListenOnSheetChange.
        /// </summary>
        public bool listenOnSheetChange = true;
        private string assemblyPath = "";
        /*扩展点*/
        public int excelMaxRow = 100;

        public bool webSheetHiddenCheck = true;

        /// <summary>
        /// FreeCOMProxy does nothing while this is false.
        /// </summary>
        private bool _freeCOM = true;

        /// <summary>
        /// GetControls fills this with one instance of each class that implements IControl. OnEvent
        /// searches it in list order by Id.
        /// </summary>
        private List<IControl> controls = new List<IControl>();

        public Dictionary<string, string> SheetPage = new Dictionary<string, string>();

        /// <summary>
        /// 是否启动后首次登录
        /// </summary>
        public bool _isFirstLogin = true;
        public WorkBookManager _mgr = new WorkBookManager();
        /// <summary>
        /// GetPropertyForm creates this on demand. ClosePropertyForm and the language-change
        /// handler set it back to null, so the next GetPropertyForm call builds a fresh form.
        /// </summary>
        public FiledProperty.PropertyForm _proForm = null;

        private bool hasSetWebBrowserReg = false;

        private Dictionary<string, string> _customUIDict = new Dictionary<string, string>();
        private Dictionary<string, Tuple<string, string>[]> _customUIDrodownItemsDict = new Dictionary<string, Tuple<string, string>[]>();
        private Dictionary<string, List<Tuple<System.Drawing.Size, System.Drawing.Bitmap>>> imageCache = new Dictionary<string, List<Tuple<System.Drawing.Size, System.Drawing.Bitmap>>>();

        /// <summary>
        /// Addin_OnConnection creates these context-menu controls only when the host is older than
        /// Excel 2010 and is not WPS. Otherwise they stay null.
        /// </summary>
        public CommandBarButton btnLocation;
        public CommandBarButton editCellMacro;
        public CommandBarPopup popupFormat;
        public CommandBarButton btnClear;
        /// <summary>
        /// Indexed by the integer value of CellFormat and sized for six entries. AddFmtButton fills
        /// the slots for MONEY, IMAGE, QRCODE and BIAS, and the other slots stay null.
        /// </summary>
        public CommandBarButton[] btnFormatArr;

        public bool connect = false;
        public event EventHandler<ServerActionEventArgs> ServerActionEvent;

        /// <summary>
        /// Maps each sheet name of the active workbook to a map from chart key to chart option
        /// string, using the per-sheet data from _mgr. A sheet gets an entry only when its first
        /// chart is met, so sheets without charts are absent from the result. For example, one
        /// sheet with charts 1 and 2 and one empty sheet give a result with a single key.
        /// </summary>
        public SheetChartOptions GetAllEChartsOptions()
        {
            var charts = new SheetChartOptions();
            foreach (Worksheet sheet in ActiveWorkbook.Worksheets)
            {
                foreach (var chart in _mgr.GetSheetData(sheet).EChartsPictures)
                {
                    if (!charts.ContainsKey(sheet.Name))
                    {
                        charts.Add(sheet.Name, new Dictionary<int, string>());
                    }
                    // CheckMapId runs on each chart before its ChartOption is read into the
                    // result.
                    chart.Value.CheckMapId();
                    charts[sheet.Name].Add(chart.Key, chart.Value.ChartOption);
                }
            }
            return charts;
        }

        #region GC管理

        private CatalogService _catalogSvr;
        ExtensionLoader extensionLoader;
        /// <summary>
        /// 国家化信息集合
        /// </summary>
        private static CultureInfo Culture = null;

        /// <summary>
        /// Cached by the Application getter. BaseApplication overwrites it on every read.
        /// </summary>
        private NetOffice.ExcelApi.Application app;

        #endregion

        #region 构造与析构/初始化

        /// <summary>
        /// The constructor lowercases the process command line and looks for -embedding. Excel uses
        /// that switch when it is started as a COM automation server.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetCommandLine")]
        private static extern string GetCommandLine();
        [DllImport("kernel32.dll", EntryPoint = "LoadLibrary", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr LoadLibrary(string lpLibFileName);
        /// <summary>
        /// Order matters here. UpdatePlugins.UpdateFile runs first, and the sheet-change setting is
        /// read before the -embedding check. When that switch is present, the constructor returns
        /// at once: no culture, services, events or controls are set up, and ThisAddin stays
        /// unassigned.
        /// </summary>
        public ExcelAddin()
        {
            UpdatePlugins.UpdateFile();
            listenOnSheetChange = AddinSettings.Instance.ListenOnSheetChange;

            if (GetCommandLine().ToLower().Contains("-embedding"))
            {
                return;
            }

            string language = AddinSettings.Instance.Language;
            Culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            // Worked cases: an empty or "default" setting with UI culture zh-CN gives zh-CN. A
            // setting of en-US gives "en". zh-TW is mapped to zh-Hant. Any other name goes
            // straight to the CultureInfo constructor, which throws on a name it does not know.
            string cultureName = (string.IsNullOrEmpty(language) || language == "default") ?
                Culture.Name : language;
            if (cultureName == "zh-TW")
            {
                Culture = new CultureInfo("zh-Hant");
            }
            else if (cultureName.StartsWith("en"))
            {
                Culture = new CultureInfo("en");
            }
            else
            {
                Culture = new CultureInfo(cultureName);
            }
            // One CultureInfo is shared by the thread UI culture, CultureInfoUtil, SeldaRa and
            // WebConnect.
            System.Threading.Thread.CurrentThread.CurrentUICulture = CultureInfoUtil.cultureInfo = SeldaRa.Culture = Culture;
            WebConnect.Culture = Culture;
            ThisAddin = this;
            // Must come after Culture is assigned, because IniMessageBox registers captions only
            // when Culture is non-null.
            IniMessageBox();

            System.Windows.Forms.Application.EnableVisualStyles();
            ExceptionUtil.InstallHandler();
            try
            {
                // A failure while wiring events or logging is reported through ExceptionUtil, and
                // construction then continues.
                base.OnStartupComplete += new NetOffice.Tools.OnStartupCompleteEventHandler(Addin_OnStartupComplete);
                base.OnConnection += new NetOffice.Tools.OnConnectionEventHandler(Addin_OnConnection);
                base.OnDisconnection += new NetOffice.Tools.OnDisconnectionEventHandler(Addin_OnDisconnection);
                // This handler is attached before ExtensionLoader.Load and GetControls further
                // down, so it is in place for any assembly loads they trigger.
                AppDomain.CurrentDomain.AssemblyResolve += UpdatePlugins.CurrentDomain_AssemblyResolve;
                //初始化日志对象
                LogConfigUtil.Config("ExcelAddin.NLog.config");
                LogConfigUtil.ConfigRemoteInvoker();
            }
            catch (Exception details)
            {
                ExceptionUtil.Application_ThreadException(null, new ThreadExceptionEventArgs(details));
            }

            // The directory of this assembly. It is the base path for the SciLexer DLLs, the
            // Resource folder and the ExtensionLoader.
            assemblyPath = Path.GetDirectoryName(this.GetType().Assembly.Location);

            #region 编辑器初始化

            // IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one, so the SciLexer DLL that
            // matches the bitness of the Excel process is preloaded.
            if (IntPtr.Size == 4)
            {
                // 32-bit
                string sciPath = Path.Combine(assemblyPath, "SciLexer.dll");
                LoadLibrary(sciPath);
            }
            else
            {
                // 64-bit
                string sciPath = Path.Combine(assemblyPath, "SciLexer64.dll");
                LoadLibrary(sciPath);
            }

            #endregion

            #region 初始化资源文件
            // The Initialized and IsInit guards stop a second initialisation of these process-wide
            // services. The LanguageChanged handler is attached only on the first initialisation,
            // and before PropertyService.Load runs.
            if (!PropertyService.Initialized)
            {
                PropertyService.InitializeService(AddinSettings.Instance.AppDataDir, AddinSettings.Instance.AppDataDir, "AddinConfig");
                ResourceService.LanguageChanged += ResourceService_LanguageChanged;
                PropertyService.Load();
            }

            if (!ResourceService.IsInit)
            {
                ResourceService.InitializeService(Path.Combine(assemblyPath, "Resource"));
            }

            RemoteInvoker.TimeOut = AddinSettings.Instance.TimeOut;
            RemoteInvoker.ReadWriteTimeout = AddinSettings.Instance.ReadWriteTimeOut;

            #endregion

            // The order None, Default, Custom fixes the indexes that
            // ResourceService_LanguageChanged overwrites.
            foreach (string str in new string[] { ParentNone, ParentDefault, ParentCustom })
            {
                leftParentItems.Add(str);
                topParentItems.Add(str);
            }

            // GetControls scans the assemblies loaded into the AppDomain at the moment it runs, so
            // it comes after extensionLoader.Load. A failure in any of these three steps skips the
            // steps after it and is reported, not rethrown.
            try
            {
                TalsarixEnvironment.Init(DocumentType.SpreadSheet);
                extensionLoader = new ExtensionLoader(assemblyPath);
                extensionLoader.Load();
                GetControls();
            }
            catch (Exception ex)
            {
                ExceptionUtil.Application_ThreadException(null, new ThreadExceptionEventArgs(ex));
            }
            // Every constructed instance starts out unlicensed.
            LicenseHelper.License.HasLicense = false;
        }

        /// <summary>
        /// Copies the localized button captions from SeldaRa into MessageBoxManager and then
        /// registers it. It does nothing while Culture is null, which is the case after the
        /// -embedding early return unless another instance set Culture first.
        /// </summary>
        public void IniMessageBox()
        {
            if (Culture != null)
            {
                MessageBoxManager.OK = SeldaRa.OK;
                MessageBoxManager.Cancel = SeldaRa.Cancel;
                MessageBoxManager.Retry = SeldaRa.Retry;
                MessageBoxManager.Ignore = SeldaRa.Ignore;
                MessageBoxManager.Abort = SeldaRa.Abort;
                MessageBoxManager.Yes = SeldaRa.Yes;
                MessageBoxManager.No = SeldaRa.No;
                MessageBoxManager.Register();
            }
        }

        /// <summary>
        /// Each level has its own catch, so a problem only drops that unit. An assembly whose
        /// GetTypes throws is skipped. So is a type whose interfaces cannot be read, and so is a
        /// class that Activator cannot create, such as an abstract class or one without a public
        /// parameterless constructor. Two classes with the same Id are both added, and OnEvent only
        /// ever reaches the first.
        /// </summary>
        private void GetControls()
        {
            try
            {
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    try
                    {
                        foreach (var type in asm.GetTypes())
                        {
                            try
                            {
                                // GetInterfaces also returns interfaces inherited from base
                                // classes, so subclasses of an IControl class are picked up too.
                                if (type.IsClass && type.GetInterfaces().Contains(typeof(IControl)))
                                {
                                    try
                                    {
                                        var control = (IControl) Activator.CreateInstance(type);
                                        controls.Add(control);
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// Finds the first control whose Id equals id and refreshes AddinContext before checking
        /// its type. If that control is not a T, the search stops and false is returned without
        /// trying later controls. An exception thrown by act is swallowed and also gives false,
        /// because handled is set only after act returns.
        /// </summary>
        private bool OnEvent<T>(string id, Action<T> act)
        {
            var handled = false;
            try
            {
                foreach (var control in controls)
                {
                    if (control.Id != id)
                    {
                        continue;
                    }
                    AddinContext.Application = Application;
                    AddinContext.WebConnect = WebConnect;
                    AddinContext.IsLogin = WebConnect.hasLogging;
                    AddinContext.ExcelAddin = this;
                    if (!(control is T ctrl))
                    {
                        break;
                    }
                    act(ctrl);
                    handled = true;
                    break;
                }
            }
            catch (Exception)
            {
            }

            return handled;
        }
        #endregion

        /// <summary>
        /// Clears the EnumComboItem cache and reloads the custom UI strings. It then copies the
        /// three parent strings again into both lists by index and refreshes the UI. A property
        /// form that was already created is closed and disposed, and any other error is ignored.
        /// _proForm is cleared in every case, so the next GetPropertyForm call builds a new form.
        /// </summary>
        public void ResourceService_LanguageChanged(object sender, EventArgs e)
        {
            EnumComboItem.ClearCache();
            LoadCustomUIStrings();
            leftParentItems[0] = topParentItems[0] = ParentNone;
            leftParentItems[1] = topParentItems[1] = ParentDefault;
            leftParentItems[2] = topParentItems[2] = ParentCustom;

            OnUpateUI();
            if (_proForm != null)
            {
                try
                {
                    if (_proForm.Created)
                    {
                        _proForm.Close();
                        _proForm.Dispose();
                    }
                }
                catch (Exception)
                {
                }
            }
            _proForm = null;
        }

        #region 升级处理

        /// <summary>
        /// Sets a default product name, and sets the installer location to the AutoUpdate folder
        /// under this assembly's directory joined with ApplicationName. It then starts a quiet
        /// update: with checkNewVersion false, no result callback is attached and a missing config
        /// file shows no message.
        /// </summary>
        public static void FirstUpdate()
        {
            #region 自动升级
            AutoUpdater.ProductName = "Talsarix SpreadSheet for Excel";
            string UpdaterPath = new FileInfo(Assembly.GetExecutingAssembly().Location).Directory + "\\" + AddinSettings.Instance.AddinInfo.ApplicationName;
            AutoUpdater.UpdateInstallerLocation = Path.Combine(UpdaterPath, "AutoUpdate");
            AutoUpdate(false, AddinSettings.Instance.ReadServInfo().serverURL, true);
            #endregion
        }

        public static void AutoUpdate(bool checkNewVersion, string serverUrl, bool silentNoUpdate)
        {
            try
            {
                string configPath = Path.Combine(Path.GetDirectoryName(typeof(LogConfigUtil).Assembly.Location), "SSReportConfig.xml");
                if (!File.Exists(configPath))
                {
                    if (checkNewVersion)
                    {
                        MessageBox.Show(string.Format(SeldaRa.ExcelAddin_AutoUpdate_ConfigFile_NotExist, configPath), StringResource.SystemTip);
                    }
                    return;
                }
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(configPath);
                XmlNode xmlNode = xmlDoc.DocumentElement.SelectSingleNode("//AutoUpdate/@url");
                if (xmlNode != null)
                {
                    XmlNode productName = xmlDoc.DocumentElement.SelectSingleNode("//ProductName/@value");
                    if (productName != null)
                    {
                        AutoUpdater.ProductName = productName.Value;
                    }
                    XmlNode downloadDialogTitle = xmlDoc.DocumentElement.SelectSingleNode("//DownloadDialogTitle/@value");
                    if (downloadDialogTitle!=null)
                    {
                        AutoUpdater.DownloadDialogTitle = downloadDialogTitle.Value;
                    }
                    string url = xmlNode.Value;
                    url = url.Replace("{server_url}", serverUrl);
                    if (checkNewVersion)
                    {
                        // The handler removes itself when it runs, so each manual check gets one
                        // callback.
                        AutoUpdater.CheckForUpdateEvent += new AutoUpdater.CheckForUpdateEventHandler(AutoUpdater_CheckForUpdateEvent);
                    }

                    AutoUpdater.ServerUrl = serverUrl;
                    AutoUpdater.Culture = Culture;
                    // Reads ThisAddin.WebConnect, so ThisAddin must have been assigned by the
                    // constructor.
                    AutoUpdater.Start(url, checkNewVersion, ThisAddin.WebConnect, silentNoUpdate);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Repeats the config lookup from AutoUpdate but applies only ProductName, and only when
        /// the AutoUpdate url attribute exists. It has no try block, so a read or parse error
        /// reaches ReadVersion.
        /// </summary>
        private static void ConfigProductName()
        {
            string configPath = Path.Combine(Path.GetDirectoryName(typeof(LogConfigUtil).Assembly.Location), "SSReportConfig.xml");
            if (!File.Exists(configPath))
            {
                return;
            }
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(configPath);
            XmlNode xmlNode = xmlDoc.DocumentElement.SelectSingleNode("//AutoUpdate/@url");
            if (xmlNode != null)
            {
                XmlNode productName = xmlDoc.DocumentElement.SelectSingleNode("//ProductName/@value");
                if (productName != null)
                {
                    AutoUpdater.ProductName = productName.Value;
                }
            }
        }

        /// <summary>
        /// Returns null when reading the config or the version throws, after logging the error.
        /// </summary>
        private static Version ReadVersion()
        {
            try
            {
                ConfigProductName();
                return AutoUpdater.ReadVersion();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            return null;
        }

        /// <summary>
        /// Sets both cultures on the thread that runs the callback and registers the captions again
        /// before any dialog appears. On success it opens the update dialog, or reports the latest
        /// version unless silent. On failure it logs the error, and unless silent it appends one of
        /// two texts. The CAS tip is appended when the server info has a non-empty addin and the
        /// user is not logged in; otherwise the exception message is appended.
        /// </summary>
        private static void AutoUpdater_CheckForUpdateEvent(UpdateInfoEventArgs args)
        {
            if (Culture != null)
            {
                System.Threading.Thread.CurrentThread.CurrentUICulture = Culture;
                System.Threading.Thread.CurrentThread.CurrentCulture = Culture;
                ThisAddin.IniMessageBox();
            }
            AutoUpdater.CheckForUpdateEvent -= AutoUpdater_CheckForUpdateEvent;

            if (args.Exception == null)
            {
                if (args.IsUpdateAvailable)
                {
                    AutoUpdater.OpenUpdateDialog();
                }
                else
                {
                    if (!args.SilentNoUpdate)
                    {
                        MessageBox.Show(SeldaRa.ExcelAddin_AutoUpdater_LatestVersion, StringResource.SystemTip);
                    }
                }
            }
            else
            {
                Log.Error(args.Exception);
                if (!args.SilentNoUpdate)
                {
                    string msg = SeldaRa.ExcelAddin_AutoUpdater_Error;
                    ServerInfo serInfo = ThisAddin.WebConnect.getServerInfo();
                    if (serInfo != null && !string.IsNullOrEmpty(serInfo.addin) && !ThisAddin.WebConnect.hasLogging)
                    {
                        msg += SeldaRa.ExcelAddin_AutoUpdater_CASTip;
                    }
                    else
                    {
                        msg += args.Exception.Message;
                    }
                    MessageBox.Show(msg, StringResource.SystemTip);
                }
            }
        }
        #endregion
        /// <summary>
        /// With createWhenNull false, it returns null when no form exists. A new form gets this
        /// add-in as its Addin.
        /// </summary>
        public FiledProperty.PropertyForm GetPropertyForm(bool createWhenNull = true)
        {
            if (_proForm == null)
            {
                if (createWhenNull)
                {
                    _proForm = new FiledProperty.PropertyForm();
                    _proForm.Addin = this;
                }
            }
            return _proForm;
        }

        /// <summary>
        /// Closes and disposes the form without checking Created, unlike the language-change
        /// handler.
        /// </summary>
        public void ClosePropertyForm()
        {
            if (_proForm != null)
            {
                _proForm.Close();
                _proForm.Dispose();
                _proForm = null;
            }
        }

        #region IExcelAddinSelf 成员

        /// <summary>
        /// Assigned in the constructor after the culture setup. It stays null if the constructor
        /// returned early for -embedding.
        /// </summary>
        public static ExcelAddin ThisAddin { get; set; }

        /// <summary>
        /// Caches base.Application on the first read and returns the cached proxy after that.
        /// </summary>
        public NetOffice.ExcelApi.Application Application
        {
            get
            {
                if (app != null)
                {
                    return app;
                }

                app = base.Application;
                return app;
            }
        }

        /// <summary>
        /// Reads base.Application again on every call and replaces the cached proxy used by
        /// Application.
        /// </summary>
        public NetOffice.ExcelApi.Application BaseApplication
        {
            get
            {
                app = base.Application;
                return app;
            }
        }

        public ICTPFactory GetTaskPaneFactory => base.TaskPaneFactory;
        public CustomTaskPaneCollection GetTaskPanes => base.TaskPanes;
        public List<ITaskPane> GetTaskPaneInstances => base.TaskPaneInstances;

        #region 移植扩展点1 CreateTaskPanes
        /// <summary>
        /// Wraps the factory Excel supplies and creates each registered task pane by type full name
        /// and title, then marks it loaded. If the pane's content is an ITaskPane, it is recorded
        /// and connected with an empty argument array. A null factory does nothing. The try wraps
        /// the whole loop, so one failing pane stops the panes after it, and the error goes to
        /// DebugConsole and the registered error method.
        /// </summary>
        public override void CTPFactoryAvailable(dynamic CTPFactoryInst)
        {
            try
            {
                if (null != CTPFactoryInst)
                {
                    base.TaskPaneFactory = new ICTPFactory(Application, CTPFactoryInst);
                    base.TaskPaneFactory.OnDispose += WindowHelper.Cancel_OnDispose;
                    foreach (TaskPaneInfo taskPaneInstance in TaskPanes)
                    {
                        string Title = taskPaneInstance.Title;
                        _CustomTaskPane customTaskPane = base.TaskPaneFactory.CreateCTP(taskPaneInstance.Type.FullName, Title);
                        taskPaneInstance.Pane = customTaskPane;
                        taskPaneInstance.IsLoaded = true;
                        ITaskPane taskPane = customTaskPane.ContentControl as ITaskPane;
                        if (taskPane != null)
                        {
                            TaskPaneInstances.Add(taskPane);
                            object[] array = new object[0];
                            taskPane.OnConnection(Application, array);
                        }

                        foreach (KeyValuePair<string, object> changedProperty in taskPaneInstance.ChangedProperties)
                        {
                            if (changedProperty.Key != "Title")
                            {
                                // Title is skipped because CreateCTP already received it. Any
                                // other recorded property is set by name through reflection, and a
                                // name the pane type lacks throws, which ends the loop.
                                customTaskPane.GetType().InvokeMember(changedProperty.Key, BindingFlags.SetProperty, null, customTaskPane, new object[1] { changedProperty.Value });
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                DebugConsole.WriteException(exception);
                RaiseErrorHandlerMethod(NetOffice.Tools.ErrorMethodKind.CTPFactoryAvailable, exception);
            }
        }
        #endregion

        #region 移植扩展点2 GetTaskPaneFactory
        /// <summary>
        /// Looks up the error method that NetOffice attributes register on this type and invokes it
        /// with the method kind and the exception. It does nothing when none is registered.
        /// </summary>
        private void RaiseErrorHandlerMethod(NetOffice.Tools.ErrorMethodKind methodKind, Exception exception)
        {
            MethodInfo registerErrorMethod = NetOffice.Tools.AttributeHelper.GetRegisterErrorMethod(GetType());
            if (registerErrorMethod != null)
            {
                registerErrorMethod.Invoke(this, new object[2] { methodKind, exception });
            }
        }

        /// <summary>
        /// Counts NetOffice proxies before and after disposing the application's child instances,
        /// even if the dispose throws. For example, 120 before and 95 after frees 25, which is
        /// added to totalFree.
        /// </summary>
        public void FreeCOMProxy()
        {
            if (_freeCOM)
            {
                int proxyCount = NetOffice.Factory.ProxyCount;
                try
                {
                    Application.DisposeChildInstances(false);
                }
                catch
                {
                }
                int remainingCount = NetOffice.Factory.ProxyCount;
                int freedCount = proxyCount - remainingCount;
                totalFree += freedCount;
                if (AddinDebug)
                {
                    Application.Caption = "After:" + remainingCount + ",TotalFree:" + totalFree + ",CurrentFree:" + freedCount;
                }
            }
        }

        /// <summary>
        /// The parameter named Application hides the property, so the body uses this.Application.
        /// The thread cultures are set before any localized caption is read.
        /// </summary>
        private void Addin_OnConnection(dynamic Application, NetOffice.Tools.ext_ConnectMode ConnectMode, dynamic AddInInst, ref Array custom)
        {
            this.connect = true;
            if (Culture != null)
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = Culture;
                System.Threading.Thread.CurrentThread.CurrentUICulture = Culture;
            }
            try
            {

                WindowHelper.RegisterAddinEvent();
                double v = 12;
                double.TryParse(this.Application.Version, out v);
                ApplicationVersion = v;
                // Context-menu buttons are added only for hosts before Excel 2010 that are not
                // WPS. The final true passes Temporary to CommandBarControls.Add, so Office
                // removes the controls when the application closes.
                if (!IsExcel2010OrLater && !isWps())
                {
                    var cw = this.Application.CommandBars["Cell"];

                    btnLocation = (CommandBarButton)cw.Controls.Add(MsoControlType.msoControlButton, null, null, null, true);
                    btnLocation.Caption = SeldaRa.ExcelAddin_LocationDataset;
                    btnLocation.ClickEvent += btnLocation_ClickEvent;
                    btnLocation.OnDispose += WindowHelper.Cancel_OnDispose;

                    editCellMacro = (CommandBarButton)cw.Controls.Add(MsoControlType.msoControlButton, null, null, null, true);
                    editCellMacro.Caption = SeldaRa.ExcelAddin_EditCellMacro;
                    editCellMacro.ClickEvent += editCellMacro_ClickEvent;
                    editCellMacro.OnDispose += WindowHelper.Cancel_OnDispose;

                    popupFormat = (CommandBarPopup)cw.Controls.Add(MsoControlType.msoControlPopup, null, null, null, true);
                    popupFormat.Caption = SeldaRa.ExcelAddin_CellFormat;
                    popupFormat.OnDispose += WindowHelper.Cancel_OnDispose;
                    // Must exist before the AddFmtButton calls, which write into it by CellFormat
                    // index.
                    btnFormatArr = new CommandBarButton[6];
                    AddFmtButton(CellFormat.MONEY, SeldaRa.ExcelAddin_PopMenu_Money);
                    AddFmtButton(CellFormat.IMAGE, SeldaRa.ExcelAddin_PopMenu_Image);
                    AddFmtButton(CellFormat.QRCODE, SeldaRa.ExcelAddin_PopMenu_QRCode);
                    AddFmtButton(CellFormat.BIAS, SeldaRa.ExcelAddin_PopMenu_Bias);

                    // btnClear uses the same FormatBtn_ClickEvent handler as the format buttons,
                    // so that handler is reached from both.
                    btnClear = (CommandBarButton)cw.Controls.Add(MsoControlType.msoControlButton, null, null, null, true);
                    btnClear.Caption = SeldaRa.ExcelAddin_PopMenu_Clear;
                    btnClear.ClickEvent += FormatBtn_ClickEvent;
                    btnClear.OnDispose += WindowHelper.Cancel_OnDispose;
                }

            }
            catch (Exception details)
            {
                ExceptionUtil.Application_ThreadException(this, new ThreadExceptionEventArgs(details));
            }
        }

        /// <summary>
        /// Needs popupFormat and btnFormatArr to exist already. The CellFormat value must be below
        /// 6, or the array write throws.
        /// </summary>
        private void AddFmtButton(CellFormat btn, string caption)
        {
            btnFormatArr[(int)btn] = (CommandBarButton)popupFormat.Controls.Add(MsoControlType.msoControlButton, null, null, null, true);
            btnFormatArr[(int)btn].Caption = caption;
            btnFormatArr[(int)btn].ClickEvent += FormatBtn_ClickEvent;
            btnFormatArr[(int)btn].OnDispose += WindowHelper.Cancel_OnDispose;
        }
        #endregion
        #endregion

        /// <summary>
        /// The running total of proxies freed across FreeCOMProxy calls. It is only shown in the
        /// caption when AddinDebug is true.
        /// </summary>
        private int totalFree;

        public Func<ServerInfo, ServerInfo> ServerInfoExtensionFunc;
        public Func<ServerInfo, ServerInfo> ServerInfoExtensionRevertFunc;
        private bool loginResult;
        private PageConfigForm form;
        private string excelDir;

        public NetOffice.ExcelApi.Workbook savingWorkbook = null;
    }
}
