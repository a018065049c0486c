namespace SeldeRia.ExcelCharts
{
    /// <summary>
    /// 表示一个Excel图形对象
    /// </summary>
    public class ExcelChart
    {
        /// <summary>
        /// Chart identifier. The members below carry the regeneration flag, the style id and the
        /// chart JSON.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 导出Excel模板重新生成时候，此项为True。在点击刷新时候，此项为False
        /// </summary>
        public bool IsExtend { get; set; }

        /// <summary>
        /// 样式Id，用于控制工作簿中的统一颜色，目前此项没有使用
        /// </summary>
        public string ChartStyle { get; set; }

        /// <summary>
        /// 图形对象的Json数据，字段为报表mdx语句，数据集xml，和图形json等
        /// </summary>
        public string ChartJson { get; set; }
    }
}
