/*
 * Drives a modal WebView2 page where the user edits query parameter definitions for the active
 * workbook. InitData gathers public parameters, stored defaults and this workbook's own
 * definitions into one JSON string. The page reads that string through the "customHost" object
 * (ScriptHelper), and on OK sends back an array that doOk splits into private ParamDefine objects
 * and a public-defaults JSON string (paramvalues), which WriteSetting can store in the workbook
 * settings XML. A single form instance is shared through Instance: closing only hides it, and
 * DestoryForm is the one path that really disposes it.
 */
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using Talsarix.WebClient;
using Talsarix.WebClient.Util;
using SeldeRia.Helper;
using SeldeRia.Module;
using SeldeRia.FiledProperty;
using SeldeRia.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using WordAddInBase.Util;
using Workbook = NetOffice.ExcelApi.Workbook;

namespace SeldeRia.SelfQuery
{
    public partial class FormParamDefine : FormBase
    {
        /// <summary>
        /// Own, non-public parameter definitions; InitData sends them to the page, and doOk
        /// replaces the list with the ones the page returns.
        /// </summary>
        public List<ParamDefine> paramDeinfes;
        public List<Module.SelfQuery> selfQuerys;
        /// <summary>
        /// Shared form reused across calls, so the WebView2 page is loaded once and then only reset
        /// on later opens.
        /// </summary>
        static FormParamDefine Instance;
        /// <summary>
        /// Set only by DestoryForm; while false, FormParamDefine_FormClosing turns a close into a
        /// hide.
        /// </summary>
        bool forceClose = false;
        /// <summary>
        /// True until the first ShowDialog returns; gates WebView2 initialization and navigation so
        /// they happen once.
        /// </summary>
        bool isFirstOpen = true;
        /// <summary>
        /// Set by ScriptHelper before it closes the form; ShowForm resets it to Cancel so a plain
        /// close returns Cancel.
        /// </summary>
        DialogResult Result = DialogResult.Cancel;
        /// <summary>
        /// Workbook resource objects loaded by InitGlobalRes; stays null when that load throws,
        /// which changes how InitData filters queries.
        /// </summary>
        GlobalResObjDict objs;
        /// <summary>
        /// JSON with "parameters" and "querys" arrays, built by InitData and handed to the page by
        /// getData.
        /// </summary>
        String InitDataString;
        /// <summary>
        /// Public parameter defaults keyed by alias, produced by ConvertPublicParam and written
        /// into the settings XML by WriteSetting.
        /// </summary>
        public String paramvalues { get; set; }


        /// <summary>
        /// Lazily creates the shared form; DestoryForm clears Instance, so the next call builds a
        /// new one.
        /// </summary>
        public static FormParamDefine GetInstance()
        {
            if (Instance != null)
            {
                return Instance;
            }

            var newForm = new FormParamDefine();
            Instance = newForm;
            return newForm;
        }

        /// <summary>
        /// Init runs on the form receiving the call, while display uses Instance; calling this
        /// through GetInstance keeps them the same object.
        /// </summary>
        public DialogResult ShowForm(List<Module.SelfQuery> selfQuerys, List<ParamDefine> paramDeinfes)
        {
            
            Init(selfQuerys, paramDeinfes);
            // InitData always adds "querys", so an empty array here means no saved query matched
            // this workbook's datasets.
            JArray querys = JsonConvert.DeserializeObject<JObject>(InitDataString)["querys"] as JArray;
            if (querys == null || querys.Count == 0)
            {
                MessageBox.Show(SeldaRa.FormParamDefine_NoCellFieldWarnning, SeldaRa.System_Tip);
                return DialogResult.Cancel;

            }
            if (Instance != null)
            {

                // On reopen the page is already loaded, so it is reattached and reset by script
                // instead of being navigated again.
                if (!Instance.isFirstOpen)
                {
                    // FormClosing detached the control from panel1 when the form was hidden, so it
                    // must be put back before showing.
                    Instance.webView2Control.Parent = Instance.panel1;
                    var t = "window.resetData();" +
                         "var catalogFilterExcelPlugin = document.querySelector('[qtp=\"catalogueFilterIcon\"]'); " +
                         "catalogFilterExcelPlugin && (~catalogFilterExcelPlugin.className.indexOf('active')) && catalogFilterExcelPlugin.click(); ";// 刷新状态
                    Instance.webView2Control.ExecuteScriptAsync(t);
                }


                // Cleared first so a close that skips both ScriptHelper calls still returns
                // Cancel.
                Instance.Result = DialogResult.Cancel;
                // Blocks until the page calls doOk or doCancel, or the user closes the window;
                // each of these only hides the form.
                Instance.ShowDialog();
                // Set after the first dialog returns, so Load and initialization-completed
                // handlers see true only on the first open.
                Instance.isFirstOpen = false;
                return Instance.Result;
            }
            return DialogResult.Cancel;
        }

        /// <summary>
        /// The {0} placeholder is filled with the language query ("l=...") by string.Format in
        /// WebView2InitializationCompleted.
        /// </summary>
        private string UrlPath
        {
            get
            {
                return ExcelAddin.ThisAddin.WebConnect.getServerInfo().serverURL + "/talsarixx/?integrated=true&{0}#/ssreportparammanager";
            }
        }

        /// <summary>
        /// 消毁窗口
        /// </summary>
        public void DestoryForm()
        {
            // The control is disposed with exceptions ignored, and the finally block clears the
            // field even if disposal throws.
            if (Instance != null)
            {
                try
                {
                    try
                    {
                        Instance.webView2Control.Dispose();
                    }
                    catch (Exception)
                    {
                    }
                }
                finally
                {
                    Instance.webView2Control = null;
                }
                // Lets FormParamDefine_FormClosing allow the close instead of turning it into a
                // hide.
                Instance.forceClose = true;
                Instance.Close();
                // Cleared so GetInstance creates a fresh form on the next call.
                Instance = null;
                GC.Collect();
            }
        }

        [System.Runtime.InteropServices.DllImport("wininet.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern bool InternetSetCookie(string lpszUrlName, string lbszCookieName, string lpszCookieData);

        public FormParamDefine()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A null definitions list becomes empty so InitData can call Exists and Count on it.
        /// </summary>
        public void Init(List<Module.SelfQuery> selfQuerys, List<ParamDefine> paramDeinfes)
        {
            if (paramDeinfes == null)
            {
                paramDeinfes = new List<ParamDefine>();
            }
            this.paramDeinfes = paramDeinfes;
            this.selfQuerys = selfQuerys;
            InitData();
        }
        private void FormParamDefine_Load(object sender, EventArgs e)
        {
            // Without the WebView2 runtime the form closes at once and shows no page.
            if (!WebView2Util.checkWebView2Exist(ExcelAddin.ThisAddin.WebConnect))
            {
                base.Close();
                return;
            }
            ExcelAddin.ThisAddin.WebConnect.CheckLogin();
            // 新窗口才初始化和设置webview和自定义界面URL
            if (Instance.isFirstOpen)
            {
                // Started only on the first open; later opens reuse the initialized control.
                WebView2Util.InitializeWebView2Async(this.webView2Control);
            }
            this.webView2Control.CoreWebView2InitializationCompleted += WebView2InitializationCompleted;

        }
        private void WebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            // The page reaches ScriptHelper under the name "customHost"; it must be registered
            // before navigation so the page can call getData once loaded.
            webView2Control.CoreWebView2.AddHostObjectToScript("customHost", new ScriptHelper(this));
            // 初始化cookies
            Uri destUrl = new Uri(this.UrlPath);
            // The connection's session cookies are copied into WebView2 for the server host, so
            // the page request carries the same session.
            Dictionary<string, string> cookies = ExcelAddin.ThisAddin.WebConnect.GetCookies();
            foreach (string name in cookies.Keys)
            {
                var cookie = webView2Control.CoreWebView2.CookieManager.CreateCookie(name, cookies[name], destUrl.Host, "/");
                webView2Control.CoreWebView2.CookieManager.AddOrUpdateCookie(cookie);
            }
            var l = Thread.CurrentThread.CurrentUICulture.Name;
            // The culture name is used as the page language, with "zh-Hant" replaced by "tw"; for
            // example "zh-Hant" yields "l=tw" in the URL.
            if (l == "zh-Hant") l = "tw";
            var requestUrl = string.Format(this.UrlPath, "l=" + l);
            if (isFirstOpen)
            {
                // The wait form stays up until the page calls getData, which closes it.
                WaitService.CreateWaitForm("", SeldaRa.FormSelfQuery_Loading, false, (waiting, eventArgs) =>
                {
                    var waitingForm = waiting as Waiting;
                    waitingForm.FormBorderStyle = FormBorderStyle.None;
                    waitingForm.BackColor = Color.White;
                });
                UserAgentUtil.ChangeExcelUserAgent();
                webView2Control.CoreWebView2.Navigate(requestUrl);
            }
        }
        private void InitGlobalRes()
        {
            try
            {
                // On failure the error is logged and objs is left as it was; InitData then uses
                // whatever objs holds.
                objs = ExcelAddin.GetWorkbookResObjects(ExcelAddin.ThisAddin.ActiveWorkbook, ExcelAddin.ThisAddin.WebConnect, false, true);
            }
            catch (Exception ex)
            {
                LogManager.GetCurrentClassLogger().Error(ex);
            }
        }

        /// <summary>
        /// Returns the dataset keys whose first field is not a self-query field, separated by ";";
        /// for example keys A and B both passing give "A;B". Empty string when nothing qualifies or
        /// objs is null.
        /// </summary>
        public string getPublicDatasetIds()
        {
            var list = new List<string>();
            if (objs != null && objs.ReportFieldsDict != null)
            {
                foreach (var kv in objs.ReportFieldsDict)
                {
                    // Entries with no fields are skipped, since only the first field decides the
                    // kind of dataset.
                    if (kv.Value != null && kv.Value.Length > 0)
                    {
                        if (!FieldHelper.IsSelfQuertField(kv.Value[0].Id))
                        {
                            list.Add(kv.Key);
                        }
                    }
                }
            }
            return String.Join(";", list);
        }

        /// <summary>
        /// Called by the page once it has loaded, so it also closes the wait form opened before
        /// navigation.
        /// </summary>
        public string getData()
        {
            WaitService.CloseWaitForm();
            return InitDataString;
        }
        /// <summary>
        /// Builds InitDataString: public parameters first, then own definitions, then the queries
        /// the page may list.
        /// </summary>
        private void InitData()
        {
            InitGlobalRes();
            var datas = new List<JObject>();
            List<Parameter> publicParam = new List<Parameter>();
            if (objs != null)
            {
                if (objs.WholeParamDict != null)
                {
                    //查询单一公共参数（比如D1格子绑定公共参数A；在参数管理界面设置默认值为B，此时应打开参数界面，查询A参数的各值，并不需要看默认值B）
                    foreach (var kv in objs.WholeParamDict)
                    {
                        if (kv.Value != null)
                        {
                            // Public parameters that already have an own definition with the same
                            // id are left out, so each id appears once.
                            if (!paramDeinfes.Exists(t => t.id == kv.Value.id))
                            {
                                publicParam.Add(kv.Value);
                            }
                        }
                    }
                }
            }


            //获取公共参数的设置
            WorkbookBindData wbData = ExcelAddin.ThisAddin.GetWorkbookBindData(ExcelAddin.ThisAddin.ActiveWorkbook);
            // Stored defaults are a JSON object keyed by parameter id or alias, in the form that
            // ConvertPublicParam writes.
            string defaultParams = wbData.DefaultParamsInfo;

            JObject defaultParamParsed = null;
            if (!string.IsNullOrEmpty(defaultParams))
            {
                defaultParamParsed = JsonConvert.DeserializeObject<JObject>(defaultParams);
            }

            for (int i = 0; i < publicParam.Count; i++)
            {
                var m = publicParam[i];
                var o = new JObject();
                o["id"] = m.id;
                o["alias"] = m.alias;
                o["name"] = m.name;
                o["multSelect"] = m.multSelect;

                o["publicComponentType"] = m.componentType.ToString();
                o["publicComponentDefine"] = m.componentDefine == null ? "" : m.componentDefine.ToString();
                o["publicExtension"] = m.extension == null ? "" : m.extension.ToString();
                if (m.componentDefine != null)
                {
                    // componentDefine is parsed as JSON only to copy its optional "dateType" to
                    // the top level.
                    JObject obj = JObject.Parse(m.componentDefine);
                    var jvalue = obj["dateType"];
                    if (jvalue != null)
                    {
                        string dateType = jvalue.ToString();
                        o["dateType"] = dateType;
                    }
                }
                o["sourceType"] = ParamDefineType.PUBLIC.ToString("F");
                o["referenceParameters"] = new JArray();

                //因为OBJ里已经有了，第二次不用读取
                var mergedParameters = new JArray();
                // publicParam is filled only when objs is not null, so objs can be used here
                // without a null check.
                if (objs.AllParamDict != null && objs.AllParamDict.ContainsKey(m.alias))
                {
                    var allParams = objs.AllParamDict[m.alias];
                    for (var j = 0; j < allParams.Count(); j++)
                    {
                        var jParam = new JObject();
                        var id = allParams[j].id;
                        jParam["id"] = id;
                        jParam["alias"] = allParams[j].id;
                        jParam["name"] = allParams[j].name;
                        if (objs.AllParamReportDict.ContainsKey(id))
                        {
                            var jrpDataSetInfo = new JObject();
                            jrpDataSetInfo["id"] = objs.AllParamReportDict[id].Id;
                            jrpDataSetInfo["alias"] = objs.AllParamReportDict[id].Alias;
                            jrpDataSetInfo["name"] = objs.AllParamReportDict[id].Name;
                            jParam["datasetInfo"] = jrpDataSetInfo;
                        }
                        mergedParameters.Add(jParam);
                    }
                }
                o["mergedParameters"] = mergedParameters;

                JObject cParam = null;
                if (defaultParamParsed != null)
                {
                    // The id key is tried first, then the alias; ConvertPublicParam writes by
                    // alias.
                    if (defaultParamParsed[publicParam[i].id] != null)
                    {
                        cParam = (JObject)defaultParamParsed[publicParam[i].id];
                    }
                    else if (defaultParamParsed[publicParam[i].alias] != null)
                    {
                        cParam = (JObject)defaultParamParsed[publicParam[i].alias];
                    }
                }

                // Without a stored setting the parameter is shown as using its default.
                o["defaultType"] = "DEFAULT";

                if (cParam != null)
                {
                    var value = cParam["values"]["value"].ToString();
                    var displayValue = cParam["values"]["displayValue"].ToString();
                    // isDefault is stored as the strings "true" or "false", which bool.Parse reads
                    // case-insensitively.
                    var isDefault = cParam["isDefault"].ToString().ToLower();
                    if (bool.Parse(isDefault))
                    {
                        o["defaultType"] = "DEFAULT";
                    }
                    else
                    {
                        o["defaultType"] = "CUSTOM";

                    }
                    var defaultValues = new JArray();
                    // Each default value becomes a [value, displayValue] pair; multi-select string
                    // parameters are split into one pair per item.
                    if ((m.type == null || m.type.ToString().ToLower() == "string") && m.multSelect)
                    {
                        var valueArray = StringUtil.SplitMultiValueString(value);
                        var displaValueArray = StringUtil.SplitMultiValueString(displayValue);
                        for (int j = 0; j < valueArray.Length; j++)
                        {
                            var vA = valueArray[j];
                            // 不同的参数值中的数量可能不一样，导致索引越界
                            var dA = new JArray();
                            dA.Add(vA);
                            // If there are fewer display items than values, the whole display
                            // string is used; for example 2 values with 1 display item give
                            // [v0,d0] and [v1, displayValue].
                            if (displaValueArray.Length > j)
                            {
                                dA.Add(displaValueArray[j]);
                            }
                            else
                            {
                                dA.Add(displayValue);
                            }
                            defaultValues.Add(dA);
                        }
                    }
                    else
                    {
                        var vAList = new JArray();

                        vAList.Add(value);
                        vAList.Add(displayValue);
                        defaultValues.Add(vAList);
                    }

                    var defaultValue = new JObject();
                    defaultValue["value"] = defaultValues;
                    o["defaultValue"] = defaultValue;
                }
                datas.Add(o);

            }


            for (int i = 0; i < paramDeinfes.Count; i++)
            {
                datas.Add(ParamDefineToJson(paramDeinfes[i]));
            }

            var middleValue = new JObject();
            // The round trip through JSON turns the JObject list into one JArray for the
            // "parameters" key.
            middleValue.Add("parameters", JsonConvert.DeserializeObject<JArray>(JsonConvert.SerializeObject(datas)));
            if (objs != null)
            {
                var dataSetContainsRpSelfQueryId = new List<Module.SelfQuery>();
                // Only queries whose id is a dataset id of the workbook or a key of
                // ReportFieldsDict are kept; when objs is null every query is sent.
                for (var i = 0; i < selfQuerys.Count; i++)
                {
                    if (objs.listDatasetIds.Contains(selfQuerys[i].id))
                    {
                        dataSetContainsRpSelfQueryId.Add(selfQuerys[i]);
                    }
                    else if (objs.ReportFieldsDict != null && objs.ReportFieldsDict.ContainsKey(selfQuerys[i].id))
                    {
                        dataSetContainsRpSelfQueryId.Add(selfQuerys[i]);
                    }
                }
                middleValue.Add("querys", JsonConvert.DeserializeObject<JArray>(JsonConvert.SerializeObject(dataSetContainsRpSelfQueryId)));
            }
            else
            {
                middleValue.Add("querys", JsonConvert.DeserializeObject<JArray>(JsonConvert.SerializeObject(selfQuerys)));

            }
            InitDataString = JsonConvert.SerializeObject(middleValue);

        }


        /// <summary>
        /// Parses a stored definition and fills in name and alias for each reference from the
        /// referenced query's filters or parameters.
        /// </summary>
        private JObject ParamDefineToJson(ParamDefine paramDefine)
        {
            var jobjects = JsonConvert.DeserializeObject<JObject>(paramDefine.paramDefine);
            var referenceParameters = (JArray)jobjects["referenceParameters"];
            for (var i = 0; i < referenceParameters.Count; i++)
            {
                var viewId = referenceParameters[i]["queryId"].ToString();
                var parameterId = referenceParameters[i]["parameterId"].ToString();
                var viewInfo = selfQuerys.Where(_ => _.id == viewId);

                // References whose queryId matches no loaded query are left unchanged.
                if (viewInfo.Count() > 0)
                {
                    var name = "";
                    var alias = "";
                    if (viewInfo.First().filters != null)
                    {
                        var filter = viewInfo.First().filters.Where(t => t.id == parameterId);
                        if (filter.Count() > 0)
                        {
                            name = filter.First().name;
                            alias = filter.First().alias;
                        }
                        referenceParameters[i]["name"] = name;
                        referenceParameters[i]["alias"] = alias;
                    }

                    // Both lists are searched in turn with the same name and alias variables, so a
                    // parameter match overrides a filter match, and a miss keeps the earlier
                    // result.
                    if (viewInfo.First().parameters != null)
                    {
                        var filter = viewInfo.First().parameters.Where(t => t.id == parameterId);
                        if (filter.Count() > 0)
                        {
                            name = filter.First().name;
                            alias = filter.First().alias;
                        }
                        referenceParameters[i]["name"] = name;
                        referenceParameters[i]["alias"] = alias;
                    }
                }
            }
            return jobjects;
        }

        /// <summary>
        /// Replaces the DefaultParamSetting text in the workbook settings XML with paramvalues, or
        /// leaves it empty when setNull is true.
        /// </summary>
        public void WriteSetting(Workbook Wb, bool setNull)
        {
            String settingXmlString = ReportHelper.GetSettingsXml(Wb);
            XmlDocument doc = new XmlDocument();
            // Without a resolver, external references in the settings XML are not fetched while
            // loading.
            doc.XmlResolver = null;
            doc.LoadXml(settingXmlString);
            XmlElement Params = doc.SelectSingleNode("//Params") as XmlElement;

            if (Params == null)
            {
                Params = doc.CreateElement("Params");
                doc.DocumentElement.AppendChild(Params);
            }

            // The "//" path searches the whole document, so an existing DefaultParamSetting
            // anywhere is reused rather than only one under Params.
            XmlElement DefaultParamSetting = Params.SelectSingleNode("//DefaultParamSetting") as XmlElement;
            if (DefaultParamSetting == null)
            {
                DefaultParamSetting = doc.CreateElement("DefaultParamSetting");
                Params.AppendChild(DefaultParamSetting);
            }

            // All existing children and attributes are cleared first, so the element holds only
            // the new text or nothing.
            DefaultParamSetting.RemoveAll();
            if (!setNull)
            {
                DefaultParamSetting.AppendChild(doc.CreateTextNode(paramvalues));
            }
            ReportHelper.SetSettingsXml(Wb, doc.InnerXml);
        }

        /// <summary>
        /// Called from the page through ScriptHelper with the edited parameter array; an empty
        /// string keeps the previous definitions and paramvalues.
        /// </summary>
        private void doOk(string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return;
            }
            JArray json = JsonConvert.DeserializeObject<JArray>(data);
            this.paramDeinfes = new List<ParamDefine>();
            for (int i = 0; i < json.Count; i++)
            {
                JObject obj = (JObject)json[i];
                // Items with a sourceType other than PUBLIC become ParamDefine objects; items with
                // no sourceType are skipped here and handled as public by ConvertPublicParam.
                if (obj.SelectToken("sourceType") != null && obj.SelectToken("sourceType").ToString() != ParamDefineType.PUBLIC.ToString("F"))
                {
                    //只保存非公共参数的类型,公共参数通过paramvalues保存
                    this.paramDeinfes.Add(SelfQueryHelper.JobjectToParamDefine(obj));
                }
            }

            this.paramvalues = ConvertPublicParam(json);
        }

        /// <summary>
        /// Produces the same shape that InitData reads back: an object keyed by alias, each entry
        /// holding paramId, isDefault and a values object with value and displayValue.
        /// </summary>
        private string ConvertPublicParam(JArray paramDefines)
        {
            var jsonObj = new JObject();
            foreach (var paramDef in paramDefines)
            {
                if (paramDef["sourceType"] == null || paramDef["sourceType"].ToString() == ParamDefineType.PUBLIC.ToString("F"))
                {
                    var eachParamValue = new JObject();
                    eachParamValue["paramId"] = paramDef["id"].ToString();
                    // Any defaultType other than "DEFAULT", including a missing one, counts as
                    // custom and keeps its values.
                    bool isDefault = paramDef["defaultType"] != null && paramDef["defaultType"].ToString() == "DEFAULT";
                    eachParamValue["isDefault"] = isDefault.ToString().ToLower();
                    eachParamValue["alias"] = paramDef["alias"].ToString();
                    var defaultValue = paramDef["defaultValue"];
                    var valueDispValue = new JObject();
                    bool isSetValue = false;
                    if (!isDefault && defaultValue != null)
                    {
                        var value = defaultValue["value"];
                        if (value != null)
                        {
                            JArray valueArray = (JArray)value;
                            List<string> values = new List<string>();
                            List<string> dispValues = new List<string>();
                            for (var i = 0; i < valueArray.Count; i++)
                            {
                                // Each entry is a [value, displayValue] pair as built in InitData;
                                // the pairs are joined with commas, so [["a","A"],["b","B"]] gives
                                // value "a,b" and displayValue "A,B" when not encoded.
                                JArray arr = (JArray)valueArray[i];
                                values.Add(arr[0].ToString());
                                dispValues.Add(arr[1].ToString());
                            }

                            var needEncode = false;
                            if (objs != null && objs.WholeParamDict != null)
                            {
                                foreach (var kv in objs.WholeParamDict)
                                {
                                    // Encoding applies when the alias matches a public parameter
                                    // that is multi-select with a string or missing type, the same
                                    // case InitData splits with SplitMultiValueString.
                                    if (kv.Key == paramDef["alias"].ToString() && kv.Value.multSelect)
                                    {
                                        if (kv.Value.type == null || kv.Value.type.ToString().ToLower() == "string")
                                        {
                                            //需要编码
                                            needEncode = true;
                                        }
                                    }
                                }
                            }

                            if (needEncode)
                            {
                                valueDispValue["value"] = String.Join(",", values.Select(t => StringUtil.EncodeMultiValue(t)));
                                valueDispValue["displayValue"] = String.Join(",", dispValues.Select(t => StringUtil.EncodeMultiValue(t)));
                            }
                            else
                            {
                                valueDispValue["value"] = String.Join(",", values);
                                valueDispValue["displayValue"] = String.Join(",", dispValues);
                            }

                            isSetValue = true;

                        }
                    }
                    // Default parameters, and custom ones without values, are stored with empty
                    // strings.
                    if (!isSetValue)
                    {
                        valueDispValue["value"] = "";
                        valueDispValue["displayValue"] = "";
                    }
                    eachParamValue["values"] = valueDispValue;

                    // Keyed by alias, so two public entries with the same alias keep only the
                    // last.
                    jsonObj[paramDef["alias"].ToString()] = eachParamValue;
                }
            }

            return JsonConvert.SerializeObject(jsonObj);

        }




        /// <summary>
        /// Unless DestoryForm set forceClose, closing is cancelled and the form hidden so the
        /// loaded page survives; the control is detached here and reattached by ShowForm.
        /// </summary>
        private void FormParamDefine_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!forceClose)
            {
                this.webView2Control.Parent = null;
                e.Cancel = true;
                this.Hide();
            }
        }
        /// <summary>
        /// Must be COM-visible for AddHostObjectToScript; the page calls these methods to read the
        /// data and to return a result.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public class ScriptHelper
        {
            FormParamDefine paramForm;
            public ScriptHelper(FormParamDefine paramForm)
            {
                this.paramForm = paramForm;
            }
            /// <summary>
            /// Result is set before Close, which hides the form and ends ShowDialog so ShowForm can
            /// return it.
            /// </summary>
            public void doCancel()
            {
                paramForm.Result = DialogResult.Cancel;
                paramForm.Close();
            }
            /// <summary>
            /// Parameters are converted before Result and Close, so ShowForm's caller sees the new
            /// paramDeinfes and paramvalues when it gets OK.
            /// </summary>
            public void doOk(string data)
            {
                paramForm.doOk(data);
                paramForm.Result = DialogResult.OK;
                paramForm.Close();
            }
            public string getData()
            {
                return paramForm.getData();
            }
            public string getPublicDatasetIds()
            {
                return paramForm.getPublicDatasetIds();
            }

        }
    }
}
