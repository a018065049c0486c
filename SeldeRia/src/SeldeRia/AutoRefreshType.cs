namespace SeldeRia
{
    /// <summary>
    /// 参数改变后的刷新方式
    /// </summary>
    public enum AutoRefreshType
    {
        AUTO,
        MANUAL,
        AJAX
    }
}
