namespace SeldeRia
{
    /// <summary>
    /// 页面缩放方式, written in lower case and parsed upper-cased.
    /// </summary>
    public enum AutoSizeType
    {
        SYSTEM,
        ZOOM,
        ZOOMIN,
        ZOOMOUT,
        FIX
    }
}
