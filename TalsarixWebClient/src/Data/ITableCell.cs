using System.Drawing;

namespace Talsarix.WebClient.Data
{
    /// <summary>
    /// 表格单元格接口
    /// </summary>
    public interface ITableCell
    {
        /// <summary>
        /// 获取显示文本.
        /// </summary>
        string GetText();

        /// <summary>
        /// 获取实际值
        /// </summary>
        object GetValue();

        /// <summary>
        /// 获取行方向单元格合并的数量
        /// </summary>
        int RowSpan { get; }

        /// <summary>
        /// 获取列方向单元格合并的数量
        /// </summary>
        int ColSpan { get; }

        /// <summary>
        /// 是否行结束
        /// </summary>
        bool IsRowEnd { get; }

        /// <summary>
        /// 如果当前Cell并不是显示文本，而是一个二进制数据时,PictureData描述的就是图像数据或者其他的流数据
        /// 但是在实际的报表运算和生成的时候是不能进行运算的，只有在生成HTML页面或者Excel，Word的时候需要转化图片数
        /// 据对相应的格式.
        /// WritePostion为1时该图片在报表的当前位置插入一个报表对象;如果为2,需要在当前Cell的末尾中插入该图片;如果
        /// 为3，需要在当前Cell的左部插入该图片，左部的位置根据字体大小可以进行调整.
        /// </summary>
        string PictureData { get; }

        /// <summary>
        /// 获取图片大小
        /// </summary>
        Size PictureSize { get; }

        /// <summary>
        /// 一个对象只是在Excel一种格式中进行识别，是Excel中存储的一个动态样式，这个属性不是一个XML片段，而是一个结
        /// 构化的对象.
        /// </summary>
        object CellStyle { get; }
    }

    /// <summary>
    /// Null is member 0, so a default VMerge is a single, unmerged cell. A vertical merge starts
    /// with one Restart cell, and the Continue cells beneath it in the same column extend it.
    /// </summary>
    public enum VMerge
    {
        /// <summary>
        /// A single cell. 
        /// </summary>
        Null,

        /// <summary>
        /// The beginning of a range of vmerged cells. 
        /// </summary>
        Restart,

        /// <summary>
        /// A vmerged cell whose content is merged with the content of previous cells.
        /// Contents of the top vmerged cell are merged with contents of the above row.
        /// </summary>
        Continue,
    }
}
