namespace SeldeRia.Module
{
    /// <summary>
    /// 参数定义来源; written by name as sourceType.
    /// </summary>
    public enum ParamDefineType
    {
        PUBLIC,
        SELF_PRIVATE
    }
}
