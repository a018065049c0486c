namespace SeldeRia.Module
{
    /// <summary>
    /// Designer operation log types; the name is sent to the server as is.
    /// </summary>
    public enum OperationLogType
    {
        SPREAD_SHEET_REPORT_DESIGNER_OPEN,
        SPREAD_SHEET_REPORT_DESIGNER_REFRESH,
        SPREAD_SHEET_REPORT_DESIGNER_PREVIEW,
        SPREAD_SHEET_REPORT_DESIGNER_EXECUTE,
        SPREAD_SHEET_REPORT_DESIGNER_RESET,
        SPREAD_SHEET_REPORT_DESIGNER_CLEAR,
        SPREAD_SHEET_REPORT_DESIGNER_CREARE_SELF_QUERY,
        SPREAD_SHEET_REPORT_DESIGNER_UPDATE_SELF_QUERY,
        SPREAD_SHEET_REPORT_DESIGNER_DELETE_SELF_QUERY
    }
}
