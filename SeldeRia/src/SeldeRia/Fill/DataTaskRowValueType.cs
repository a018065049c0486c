namespace SeldeRia.Fill
{
    /// <summary>
    /// 回写规则中一列的取值类型; BackValueCell takes the value from the cells in FillField.CellValue.
    /// </summary>
    public enum DataTaskRowValueType
    {
        BackValueCell
    }
}
