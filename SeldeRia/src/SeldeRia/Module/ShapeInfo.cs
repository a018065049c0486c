namespace SeldeRia.Module
{
    /// <summary>
    /// 非单元格模式(文本/图片/ECharts/组合图/扩展组件)右上角缩放按钮浮窗的入参
    /// </summary>
    internal class ShapeInfo
    {
        /// <summary>
        /// 缩放按钮浮窗所依附的Worksheet
        /// </summary>
        public string SheetName { get; set; }

        /// <summary>
        /// 浮窗所依附的Shape的Id
        /// </summary>
        public int ShapeId { get; set; }

        /// <summary>
        /// 浮窗所依附的Shape的Name
        /// </summary>
        public string ShapeName { get; set; }

        /// <summary>
        /// 浮窗所依附的Shape的LeftTopCell，位于A1区域内时生成的目录ID为空
        /// </summary>
        public string LeftTopCellAdress { get; set; }
    }
}
