/*
 * Bundles a service client, a worksheet and table, report and dataset ids, several JSON arrays and
 * a header map into one object with public fields and no behavior.
 */
using NetOffice.ExcelApi;
using NetOffice.ExcelApi.Enums;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace SeldeRia.Module
{
    public class ExcelAnalysisGetDataObject
    {
        public Talsarix.WebClient.Http.SpreadSheetReportModuleService service;
        public Worksheet ws;
        public ListObject lobj;
        public string reportid;
        public string datasetid;
        public JArray fieldArr;
        public JArray paramsArr;
        public JArray paramDefines;
        public JArray selfQuerys;
        public Dictionary<string, string> headers;
    }
}
