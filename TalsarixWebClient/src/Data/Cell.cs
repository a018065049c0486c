/*
 * Holds one position of a Table grid: its 1-based row, the column range it covers, its text, raw
 * value, picture and style, and a vertical-merge marker. A cell that spans columns keeps its first
 * column in ColFrom and its last covered column in ColTo. A vertical span is marked Restart on its
 * top cell and Continue on the cells below. Table.Merge writes these fields, and Table.Build reads
 * them to skip covered positions.
 */
namespace Talsarix.WebClient.Data
{
    public class Cell
    {
        private int row;
        private int colFrom;
        /// <summary>
        /// ColTo is widened only on the leftmost cell of a span, and Table.Build jumps to ColTo + 1
        /// to pass over the covered columns.
        /// </summary>
        private int colTo;
        private string text;
        private object value;
        private VMerge verticalMerge;
        private string pictureData;
        private System.Drawing.Size pictureSize;
        private object cellStyle;

        /// <summary>
        /// 初始化
        /// </summary>
        public Cell() : this(1, 1)
        {
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="row"></param>
        /// <param name="col"></param>
        public Cell(int row, int col)
        {
            this.Row = row;
            // A new cell covers only its own column and is marked VMerge.Null, which is the state
            // Table.Build looks for when it searches for a free slot.
            ColFrom = this.ColTo = col;
            this.VerticalMerge = VMerge.Null;
        }

        /// <summary>
        /// 行
        /// </summary>
        public int Row
        {
            get { return row; }
            set { row = value; }
        }

        /// <summary>
        /// 起始列
        /// </summary>
        public int ColFrom
        {
            get { return colFrom; }
            set { colFrom = value; }
        }

        /// <summary>
        /// 结束列
        /// </summary>
        public int ColTo
        {
            get { return colTo; }
            set { colTo = value; }
        }

        /// <summary>
        /// 文本
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// 值
        /// </summary>
        public object Value
        {
            get { return value; }
            set { this.value = value; }
        }

        /// <summary>
        /// 垂直合并
        /// </summary>
        public VMerge VerticalMerge
        {
            get { return verticalMerge; }
            set { verticalMerge = value; }
        }

        /// <summary>
        /// 单元格显示文本
        /// </summary>
        /// <returns></returns>
        public string GetDisplayValue()
        {
            // Text wins over Value, so a set Text is shown even when Value holds a number. With
            // neither set, the result is an empty string rather than null.
            if (this.Text != null) return this.Text;
            else if (this.Value != null) return this.Value.ToString();
            else return string.Empty;
        }

        /// <summary>
        /// 是否图表类型
        /// </summary>
        public bool HasPicture
        {
            get
            {
                // An empty string counts as no picture, the same as null.
                return !string.IsNullOrEmpty(this.PictureData);
            }
        }

        /// <summary>
        /// 图片数据，是Base64编码的字符串
        /// </summary>
        public string PictureData
        {
            get { return pictureData; }
            set { pictureData = value; }
        }

        /// <summary>
        /// 图片的大小
        /// </summary>
        public System.Drawing.Size PictureSize
        {
            get { return pictureSize; }
            set { pictureSize = value; }
        }

        /// <summary>
        /// 背景颜色，边框颜色
        /// </summary>
        public object CellStyle
        {
            get { return cellStyle; }
            set { cellStyle = value; }
        }   
    }
}
