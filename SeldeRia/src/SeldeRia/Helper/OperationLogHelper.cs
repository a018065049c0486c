/*
 * Sends operation log entries for spreadsheet report actions to the server, using the add-in's web
 * connection. getLogHeaders makes the batch-id headers that callers can pass along with an entry.
 */
using NLog;
using Talsarix.WebClient;
using Talsarix.WebClient.Http;
using System;
using System.Collections.Generic;
using SeldeRia.Module;
namespace SeldeRia.Helper
{
    class OperationLogHelper
    {
        public static void addSpreadsheetReportDesignerLog(String reportid, String tempReportid, OperationLogType operationLogType, Dictionary<String, String> headers = null)
        {
            try
            {
                // A new service is created for every entry. Any failure is logged as an error
                // together with the operation type and is not passed on to the caller.
                Talsarix.WebClient.Http.SpreadSheetReportModuleService service =
                     new SpreadSheetReportModuleService(ExcelAddin.ThisAddin.WebConnect);
                service.addSpreadsheetReportDesignerLog(reportid, tempReportid, operationLogType.ToString(), headers);
            }
            catch (Exception e)
            {
                LogManager.GetCurrentClassLogger().Error("addSpreadsheetReportDesignerLog Error : " + operationLogType.ToString() + "\r\n" + e.ToString());
            }
        }
        /// <summary>
        /// 打印报表的操作日志: printing runs the report on the server, so it is logged as an
        /// execution. A temporary report (saved only to be printed) is logged under its temporary id.
        /// </summary>
        public static void addPrintReportLog(String reportid, Dictionary<String, String> headers, bool isTempReport)
        {
            addSpreadsheetReportDesignerLog(isTempReport ? "" : reportid, isTempReport ? reportid : "", OperationLogType.SPREAD_SHEET_REPORT_DESIGNER_EXECUTE, headers);
        }
        public static Dictionary<string, string> getLogHeaders()
        {
            // Both ids are new GUIDs in "N" format, which is 32 hex digits without hyphens, and
            // they are uppercased. Every call therefore starts a new log batch and a new refresh
            // batch.
            string logBatchId = Guid.NewGuid().ToString("N").ToUpper();
            string refreshBatchId = Guid.NewGuid().ToString("N").ToUpper();

            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("sm-oplog-batch-id", logBatchId);
            headers.Add("sm-oplog-refresh-batch-id", refreshBatchId);

            return headers;
        }
    }
}
