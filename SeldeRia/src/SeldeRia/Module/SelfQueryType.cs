namespace SeldeRia.Module
{
    /// <summary>
    /// 自助查询类型; stored by name in SelfQuery.queryType.
    /// </summary>
    public enum SelfQueryType
    {
        MODEL_VIEW,
        SQL_VIEW
    }
}
