// Stands in for Excel's object model (NetOffice wrapper), written from the project's callers:
// the operator of Range.AutoFilter (also read back from a ListObject's filters), with Excel's values.
namespace NetOffice.ExcelApi.Enums
{
    public enum XlAutoFilterOperator
    {
        xlAnd = 1, xlOr = 2, xlTop10Items = 3, xlBottom10Items = 4, xlTop10Percent = 5, xlBottom10Percent = 6,
        xlFilterValues = 7, xlFilterCellColor = 8, xlFilterFontColor = 9, xlFilterIcon = 10, xlFilterDynamic = 11
    }
}
