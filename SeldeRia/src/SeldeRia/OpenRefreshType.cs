namespace SeldeRia
{
    /// <summary>
    /// 页面打开时的刷新方式, written by name. NORMAL (the default) is never written.
    /// </summary>
    public enum OpenRefreshType
    {
        NORMAL,
        AUTO,
        MANUAL,
        SYSTEM,
        REFRESHSTYLE
    }
}
