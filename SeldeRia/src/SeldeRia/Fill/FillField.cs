namespace SeldeRia.Fill
{
    /// <summary>
    /// 回写规则中的一列. For BackValueCell, CellValue holds the cell addresses, e.g. "A1:B3,C5".
    /// </summary>
    public class FillField
    {
        public DataTaskRowValueType ValueType { get; set; }

        public string CellValue { get; set; }
    }
}
