// Stands in for Excel's object model (NetOffice wrapper), written from the project's callers:
// the Excel enums of the sheet objects (shapes, charts, tables, pivot tables), with Excel's values.
namespace NetOffice.ExcelApi.Enums
{
    public enum XlPlacement { xlMoveAndSize = 1, xlMove = 2, xlFreeFloating = 3 }

    public enum XlChartType
    {
        xlArea = 1, xlLine = 4, xlPie = 5, xlBubble = 15, xlColumnClustered = 51, xlBarClustered = 57,
        xlBubble3DEffect = 87, xlXYScatter = -4169
    }

    public enum XlRowCol { xlRows = 1, xlColumns = 2 }

    public enum XlListObjectSourceType { xlSrcExternal = 0, xlSrcRange = 1, xlSrcXml = 2, xlSrcQuery = 3 }

    public enum XlYesNoGuess { xlGuess = 0, xlYes = 1, xlNo = 2 }

    /// <summary>xlPivotFieldTypeDate is the name the add-in uses for a date field (Excel's xlDate).</summary>
    public enum XlPivotFieldDataType { xlDate = 2, xlPivotFieldTypeDate = 2, xlNumber = -4145, xlText = -4158 }

    public enum XlPivotFilterType
    {
        xlTopCount = 1, xlBottomCount = 2, xlTopPercent = 3, xlBottomPercent = 4, xlTopSum = 5, xlBottomSum = 6,
        xlValueEquals = 7, xlValueDoesNotEqual = 8, xlValueIsGreaterThan = 9, xlValueIsGreaterThanOrEqualTo = 10,
        xlValueIsLessThan = 11, xlValueIsLessThanOrEqualTo = 12, xlValueIsBetween = 13, xlValueIsNotBetween = 14,
        xlCaptionEquals = 15, xlCaptionDoesNotEqual = 16, xlCaptionBeginsWith = 17, xlCaptionDoesNotBeginWith = 18,
        xlCaptionEndsWith = 19, xlCaptionDoesNotEndWith = 20, xlCaptionContains = 21, xlCaptionDoesNotContain = 22
    }
}
