using NetOffice.ExcelApi;

namespace SeldeRia.ECharts
{
    /// <summary>
    /// 图表的一个数据区域: an address on a named worksheet of the active workbook, with the series title
    /// as Alias. FullAddress is "Sheet!Address", the form EChartsHelper.FromFullAddress reads.
    /// </summary>
    public class CellRange
    {
        public string WorksheetName { get; set; }

        public string Address { get; set; }

        public string Alias { get; set; }

        public string FullAddress
        {
            get { return WorksheetName + "!" + Address; }
        }

        /// <summary>
        /// The range on its worksheet in the active workbook, or null when the sheet or the address
        /// does not exist. The caller disposes it.
        /// </summary>
        public Range Cells
        {
            get
            {
                if (string.IsNullOrEmpty(WorksheetName) || string.IsNullOrEmpty(Address) || ExcelAddin.ThisAddin.ActiveWorkbook == null)
                    return null;
                try
                {
                    Worksheet sheet = SeldeRia.Helper.SheetHelper.GetWorkSheet(ExcelAddin.ThisAddin.ActiveWorkbook, WorksheetName);
                    return sheet == null ? null : sheet.Range(Address);
                }
                catch
                {
                    return null;
                }
            }
        }

        public bool IsAddressExist
        {
            get
            {
                Range range = Cells;
                if (range == null)
                    return false;
                range.Dispose();
                return true;
            }
        }

        /// <summary>
        /// The range's sheet and address, e.g. "Sheet1" and "$A$1"; the alias is left for the caller.
        /// </summary>
        public static CellRange Parse(Range range)
        {
            return new CellRange
            {
                WorksheetName = range.Worksheet.Name,
                Address = range.Address
            };
        }
    }
}
