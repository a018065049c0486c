namespace SeldeRia.Fill
{
    /// <summary>
    /// 回写类型, written by name. The order matches the type captions FillPropListForm indexes by value.
    /// </summary>
    public enum CellWriteBackType
    {
        NUMBER,
        DATE,
        TEXT,
        TEXTAREA,
        PARAM,
        PARAM_DISPLAY,
        FILE,
        VALIDATION
    }
}
