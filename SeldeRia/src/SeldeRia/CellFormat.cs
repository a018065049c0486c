namespace SeldeRia
{
    /// <summary>
    /// 单元格格式, written by name. MONEY to FILE are the indexes of the cell menu's format buttons
    /// (ExcelAddin.btnFormatArr); Size means no format.
    /// </summary>
    public enum CellFormat
    {
        MONEY,
        IMAGE,
        QRCODE,
        CUSTOM,
        BIAS,
        FILE,
        Text,
        Size
    }
}
