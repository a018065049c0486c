using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace Talsarix.WebClient.Http
{
    /// <summary>
    /// 电子表格报表服务: opening, saving and running spreadsheet reports and templates. The
    /// op-log headers (batch ids of one user action) travel as the last argument of the calls that
    /// take them, as a JSON object or null.
    /// </summary>
    public class SpreadSheetReportModuleService : SessionService
    {
        public static readonly string SERVICE_NAME = "SpreadSheetReportModuleService";

        public override string ServiceName { get { return SERVICE_NAME; } }

        public SpreadSheetReportModuleService(WebConnect webConnect)
            : base(webConnect)
        {
        }

        /// <summary>
        /// Set by openQuery; used by exportToType.
        /// </summary>
        public string ClientId { get; protected set; }

        /// <summary>
        /// The page exportToType returns (list reports), from 0.
        /// </summary>
        public int PageId { get; set; }

        private static JObject Headers(Dictionary<string, string> headers)
        {
            return headers == null ? null : JObject.FromObject(headers);
        }

        public override void OpenSession(string resId)
        {
            openQuery(resId, null);
        }

        public override void CloseSession()
        {
            closeQuery(ClientId, null);
        }

        public ReportContext openQuery(string reportId, Dictionary<string, string> headers)
        {
            ReportContext context = InvokeMethod<ReportContext>("openQuery", reportId, Headers(headers));
            ResId = reportId;
            ClientId = context.clientId;
            ParameterPanelService.ParameterPanelId = context.parameterPanelId;
            return context;
        }

        public void closeQuery(string clientId, Dictionary<string, string> headers)
        {
            InvokeMethod("closeQuery", clientId, Headers(headers));
        }

        /// <summary>
        /// Closes without waiting for the server; a failure is of no interest to the caller.
        /// </summary>
        public void closeQueryAnsy(string clientId)
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    InvokeMethod("closeQueryAnsy", clientId);
                }
                catch (Exception)
                {
                }
            });
        }

        public SpreadSheetReport getSpreadSheetReport(string reportId)
        {
            return InvokeMethod<SpreadSheetReport>("getSpreadSheetReport", reportId);
        }

        /// <summary>
        /// Returns the id of the new report.
        /// </summary>
        public string createSpreadsheetReport(string folderId, SpreadSheetReport report, Dictionary<string, string> headers)
        {
            return InvokeMethod<string>("createSpreadsheetReport", folderId, JObject.FromObject(report), Headers(headers));
        }

        public string saveAsSpreadsheetReport(string folderId, SpreadSheetReport report, Dictionary<string, string> headers)
        {
            return InvokeMethod<string>("saveAsSpreadsheetReport", folderId, JObject.FromObject(report), Headers(headers));
        }

        public void updateSpreadSheetReport(SpreadSheetReport report, Dictionary<string, string> headers)
        {
            InvokeMethod("updateSpreadSheetReport", JObject.FromObject(report), Headers(headers));
        }

        public void overwriteSpreadsheetReport(string folderId, string curReportId, SpreadSheetReport report, Dictionary<string, string> headers)
        {
            InvokeMethod("overwriteSpreadsheetReport", folderId, curReportId, JObject.FromObject(report), Headers(headers));
        }

        /// <summary>
        /// Chart ids by sheet index (from 1) and picture index.
        /// </summary>
        public Dictionary<int, Dictionary<int, string>> getEChartsIds(string reportId)
        {
            return InvokeMethod<Dictionary<int, Dictionary<int, string>>>("getEChartsIds", reportId);
        }

        /// <summary>
        /// Runs the opened report with the given parameter values ({paramId: [value, display,
        /// alias]}) and returns the path of a local file holding the result workbook, without
        /// extension. The server answers {file: base64, pageCount, pageCountClosed}; pageCount is
        /// int.MaxValue when the number of pages is not known.
        /// </summary>
        public string exportToType(Dictionary<string, string[]> paramsInfo, string type, ref int pageCount, ref bool pageCountClosed, JObject options, Dictionary<string, string> headers)
        {
            JObject ret = InvokeMethod<JObject>("exportToType", ClientId, paramsInfo == null ? null : JObject.FromObject(paramsInfo), type, PageId, options, Headers(headers));
            pageCount = ret.Value<int?>("pageCount") ?? int.MaxValue;
            pageCountClosed = ret.Value<bool?>("pageCountClosed") ?? false;
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            File.WriteAllBytes(path, Convert.FromBase64String(ret.Value<string>("file") ?? ""));
            return path;
        }

        /// <summary>
        /// The rows of a dataset as CSV text, columns in the order of fields.
        /// </summary>
        public string getCSVData(string datasetId, JArray fields, JArray paramsArr, JArray selfQuerys, JArray paramDefines, int maxRow, Dictionary<string, string> headers)
        {
            return InvokeMethod<string>("getCSVData", datasetId, fields, paramsArr, selfQuerys, paramDefines, maxRow, Headers(headers));
        }

        public void saveWriteBack(string clientId, JObject options, string data, Dictionary<string, string> headers)
        {
            InvokeMethod("saveWriteBack", clientId, options, data, Headers(headers));
        }

        public SpreadSheetTemplate getSpreadSheetTemplate(string id)
        {
            return InvokeMethod<SpreadSheetTemplate>("getSpreadSheetTemplate", id);
        }

        public void createSpreadSheetTemplate(string categoryId, SpreadSheetTemplate template)
        {
            InvokeMethod("createSpreadSheetTemplate", categoryId, JObject.FromObject(template));
        }

        public void updateSpreadSheetTemplate(SpreadSheetTemplate template)
        {
            InvokeMethod("updateSpreadSheetTemplate", JObject.FromObject(template));
        }

        public string getReportDefinedXml(string reportId)
        {
            return InvokeMethod<string>("getReportDefinedXml", reportId);
        }

        /// <summary>
        /// JSON text of the upload addresses, [{Id,Name,AddressType}].
        /// </summary>
        public string GetFileUploadConfigs()
        {
            return InvokeMethod<string>("GetFileUploadConfigs");
        }

        public List<ICatalogElement> getAllAccessibleDataSource()
        {
            return InvokeMethod<List<ICatalogElement>>("getAllAccessibleDataSource");
        }

        /// <summary>
        /// The report using reportId that nodeId already embeds, or null.
        /// </summary>
        public ICatalogElement checkSubResourceUseParent(string reportId, string nodeId)
        {
            return InvokeMethod<ICatalogElement>("checkSubResourceUseParent", reportId, nodeId);
        }

        public void addSpreadsheetReportDesignerLog(string reportId, string tempReportId, string operationType, Dictionary<string, string> headers)
        {
            InvokeMethod("addSpreadsheetReportDesignerLog", reportId, tempReportId, operationType, Headers(headers));
        }
    }
}
