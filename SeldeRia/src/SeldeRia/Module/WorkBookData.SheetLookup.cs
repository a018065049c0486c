using NetOffice.ExcelApi;

namespace SeldeRia.Module
{
    public partial class WorkBookData
    {
        /// <summary>
        /// The data of the sheet now named sheetname, or null when there is none.
        /// </summary>
        public WorkSheetData GetSheetData(string sheetname)
        {
            return this.SheetDatas.Find(d => d.SheetName == sheetname);
        }

        /// <summary>
        /// The data of the sheet: the entry holding this wrapper (compared by reference, like the
        /// workbook), else the entry with its name. A sheet without one gets it here, so one always
        /// exists.
        /// </summary>
        public WorkSheetData GetSheetData(Worksheet sheet)
        {
            WorkSheetData data = this.SheetDatas.Find(d => d.Sheet == sheet) ?? GetSheetData(sheet.Name);
            if (data == null)
            {
                data = new WorkSheetData(sheet);
                this.SheetDatas.Add(data);
            }
            return data;
        }
    }
}
