namespace SeldeRia.Controls
{
    /// <summary>
    /// 网页/报表链接图片: the linked resource (a report id, or the URL when ResType is "WEBURL"), whether the
    /// login is passed on and whether the page is opened by POST (the default).
    /// </summary>
    public class URLField
    {
        public URLField()
        {
            ResId = ResType = string.Empty;
            IsPost = true;
        }

        public string ResId { get; set; }

        public string ResType { get; set; }

        public bool IsPost { get; set; }

        public bool IsLogin { get; set; }

        public URLField DeepClone()
        {
            return (URLField)MemberwiseClone();
        }
    }
}
