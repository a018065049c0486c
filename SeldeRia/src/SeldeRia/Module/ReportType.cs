namespace SeldeRia.Module
{
    /// <summary>
    /// 报表类型. GROUP comes first: a PageSetting without reportType is a group report.
    /// </summary>
    public enum ReportType
    {
        GROUP,
        LIST,
        EXCEL
    }
}
