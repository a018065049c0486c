// Stands in for Excel's object model (NetOffice wrapper), written from the project's callers:
// the Excel enums used by the core objects (Application, Workbook, Worksheet, Range), with Excel's values.
namespace NetOffice.ExcelApi.Enums
{
    public enum Constants { xlNone = -4142 }

    public enum XlAutoFillType { xlFillDefault = 0 }

    public enum XlCalculation { xlCalculationAutomatic = -4105, xlCalculationManual = -4135, xlCalculationSemiautomatic = 2 }

    public enum XlCellType { xlCellTypeLastCell = 11 }

    public enum XlFileFormat { xlOpenXMLWorkbook = 51 }

    public enum XlRangeValueDataType { xlRangeValueDefault = 10, xlRangeValueXMLSpreadsheet = 11, xlRangeValueMSPersistXML = 12 }

    public enum XlReferenceStyle { xlA1 = 1, xlR1C1 = -4150 }

    public enum XlSheetVisibility { xlSheetVisible = -1, xlSheetHidden = 0, xlSheetVeryHidden = 2 }

    public enum XlWindowState { xlMaximized = -4137, xlMinimized = -4140, xlNormal = -4143 }
}
