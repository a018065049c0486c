using System.Collections.Generic;

namespace Talsarix.WebClient.Http
{
    /// <summary>
    /// 电子表格报表: template is the workbook as base64 (.xlsx or .xls), define the report
    /// definition XML and ECharts the charts' options as JSON text. Sent and received with these
    /// field names.
    /// </summary>
    public class SpreadSheetReport
    {
        public string id;
        public string name;
        public string alias;
        public string desc;
        public string template;
        public string define;
        public string ECharts;
    }

    /// <summary>
    /// 报表或图表模板: template and thumb (a picture) are base64; type is "CHART" for chart
    /// templates.
    /// </summary>
    public class SpreadSheetTemplate
    {
        public string id;
        public string type;
        public string template;
        public string thumb;
    }

    /// <summary>
    /// An opened report on the server. settings is JSON (text or object) that may hold
    /// "paramsLayout"; outputParameters is an array of {id,value,displayValue,alias}.
    /// </summary>
    public class ReportContext
    {
        public string clientId;
        public string parameterPanelId;
        public object settings;
        public object outputParameters;
    }

    /// <summary>
    /// 文件上传地址: AddressType names the upload mode (FTP, SFTP, FileSystem...).
    /// </summary>
    public class FileUploadConfig
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string AddressType { get; set; }
    }
}
