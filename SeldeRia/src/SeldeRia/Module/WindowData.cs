using NetOffice.ExcelApi;
using NetOffice.OfficeApi;

namespace SeldeRia.Module
{
    /// <summary>
    /// WindowData用于存储布局信息等各种必要信息
    /// </summary>
    public class WindowData
    {
        /// <summary>
        /// 属性面板
        /// </summary>
        public CustomTaskPane TaskPane { get; set; }

        /// <summary>
        /// 规则面板
        /// </summary>
        public CustomTaskPane RestrictedRulePane { get; set; }

        /// <summary>
        /// Excel window the two panes belong to.
        /// </summary>
        public Window Window { get; set; }
    }
}
