// Stands in for Excel's object model (NetOffice wrapper), written from the project's callers:
// a sheet's print titles.
namespace NetOffice.ExcelApi
{
    public class PageSetup : COMObject
    {
        internal PageSetup(Worksheet sheet) { Parent = sheet; }

        public string PrintTitleRows { get; set; } = "";
        public string PrintTitleColumns { get; set; } = "";
    }
}
