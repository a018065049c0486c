// Stands in for Excel's object model (NetOffice wrapper), written from the project's callers:
// a workbook's window; Activate activates its workbook.
using NetOffice.ExcelApi.Enums;

namespace NetOffice.ExcelApi
{
    public class Window : COMObject
    {
        private readonly Workbook wb;

        internal Window(Workbook wb)
        {
            this.wb = wb;
            Parent = wb;
        }

        public Application Application => wb.app;
        public string Caption => wb.Name;
        public int Index => wb.app.Workbooks.list.IndexOf(wb) + 1;
        public bool Visible { get; set; } = true;
        public bool DisplayWorkbookTabs { get; set; } = true;
        public XlWindowState WindowState { get; set; } = XlWindowState.xlMaximized;
        public object ActiveSheet => wb.ActiveSheet;
        public Range ActiveCell => wb.activeSheet?.activeCell;

        public object Activate()
        {
            wb.Activate();
            return true;
        }
    }
}
