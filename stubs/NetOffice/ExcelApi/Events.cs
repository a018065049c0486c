// Stands in for Excel's object model (NetOffice wrapper), written from the project's callers:
// the delegates of the Application and Workbook events the add-in handles.
namespace NetOffice.ExcelApi
{
    public delegate void Application_WorkbookNewChartEventHandler(Workbook Wb, Chart Ch);
    public delegate void Application_NewWorkbookEventHandler(Workbook Wb);
    public delegate void Application_WorkbookOpenEventHandler(Workbook Wb);
    public delegate void Application_SheetSelectionChangeEventHandler(COMObject Sh, Range Target);
    public delegate void Application_WorkbookBeforeCloseEventHandler(Workbook Wb, ref bool Cancel);
    public delegate void Application_WorkbookBeforeSaveEventHandler(Workbook Wb, bool SaveAsUI, ref bool Cancel);
    public delegate void Application_SheetBeforeDoubleClickEventHandler(COMObject Sh, Range Target, ref bool Cancel);
    public delegate void Application_WorkbookAfterSaveEventHandler(Workbook Wb, bool Success);
    public delegate void Application_WorkbookDeactivateEventHandler(Workbook Wb);
    public delegate void Application_WorkbookActivateEventHandler(Workbook Wb);
    public delegate void Application_SheetActivateEventHandler(COMObject Sh);
    public delegate void Application_SheetDeactivateEventHandler(COMObject Sh);
    public delegate void Application_SheetChangeEventHandler(COMObject Sh, Range Target);
    public delegate void Application_SheetBeforeRightClickEventHandler(COMObject Sh, Range Target, ref bool Cancel);
    public delegate void Workbook_NewSheetEventHandler(COMObject Sh);
}
