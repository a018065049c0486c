namespace SeldeRia
{
    /// <summary>
    /// 服务器操作类型, raised through ExcelAddin.ServerActionEvent.
    /// </summary>
    public enum ServerAction
    {
        Login
    }
}
