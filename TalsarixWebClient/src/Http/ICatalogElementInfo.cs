namespace Talsarix.WebClient.Http
{
    /// <summary>
    /// 类目信息，包含启动定位信息和要显示的子类目列表
    /// </summary>
    public class ICatalogElementInfo
    {
        /// <summary>
        /// 当前类目 
        /// </summary>
        public ICatalogElement element;

        /// <summary>
        /// 子类目
        /// </summary>
        public ICatalogElement[] children;

        /// <summary>
        /// 初始化ICatalogElementInfo类的新实例
        /// </summary>
        public ICatalogElementInfo()
        {
        }
    }
}
