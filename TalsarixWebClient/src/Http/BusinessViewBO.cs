namespace Talsarix.WebClient.Http
{
    /// <summary>
    /// 业务视图
    /// </summary>
    public class BusinessViewBO
    {
        /// <summary>
        /// 业务视图ID
        /// </summary>
        public string id;

        /// <summary>
        /// 业务视图的数据表别名
        /// </summary>
        public string alias;

        /// <summary>
        /// 描述
        /// </summary>
        public string desc;

        /// <summary>
        /// 数据格式
        /// </summary>
        public string dataFormat;

        /// <summary>
        /// 名称
        /// </summary>
        public string name;

        /// <summary>
        /// 字段列表
        /// </summary>
        public BusinessViewOutputFieldBO[] fields;
    }
}
