/*
 * Keeps a rectangular grid of Cell objects addressed by 1-based row and column, and records merged
 * regions on the cells themselves. Build fills a new grid from a flat sequence of ITableCell items
 * in reading order. It skips positions already covered by earlier spans and calls Merge for each
 * item spanning more than one row or column. Merge marks the covered block so that later placement
 * can tell which positions are free.
 */
using System;
using System.Collections;

namespace Talsarix.WebClient.Data
{
    /// <summary>
    /// 表格
    /// </summary>
    public class Table
    {
        /// <summary>
        /// 对象的用户自定义的特定类型对象
        /// </summary>
        public string Tag;
        private int rownum;
        private int colnum;
        private int headRowCount;
        /// <summary>
        /// 所有行
        /// </summary>
        private System.Collections.Generic.List<System.Collections.Generic.List<Cell>> cells;
        /// <summary>
        /// Leaves Cells null, so Cell and the indexer cannot be used until Cells is assigned.
        /// </summary>
        public Table()
        {
        }
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="nRow"></param>
        /// <param name="nCol"></param>
        public Table(int nRow, int nCol)
        {
            this.RowCount = nRow;
            this.ColCount = nCol;
            // Defaults to one header row; callers with a different layout overwrite it.
            this.HeadRowCount = 1;
            Cells = new System.Collections.Generic.List<System.Collections.Generic.List<Cell>>();
            for (int i = 0; i < nRow; i++)
            {
                System.Collections.Generic.List<Cell> row = new System.Collections.Generic.List<Cell>();
                for (int j = 0; j < nCol; j++)
                {
                    row.Add(new Cell(i + 1, j + 1));
                }
                Cells.Add(row);
            }
        }

        /// <summary>
        /// The items, with their spans, must fit in nRow by nCol, since placement indexes Cells
        /// directly. Example: in a 3×3 table, an item with RowSpan 2 lands at (1,1) and marks (2,1)
        /// as Continue. After a row-end item, the search in row 2 starts at column 1, sees
        /// Continue, jumps to column 2 and places the next item there.
        /// </summary>
        public static Table Build(int nRow, int nCol, System.Collections.ICollection cells)
        {
            Table table = new Table(nRow, nCol);
            int row = 1, col = 1;
            foreach (ITableCell cell in cells)
            {
                //从左到右，从上到下　find null
                while (true)
                {
                    // Steps by ColTo + 1, so a widened block is passed in one jump. Any cell whose
                    // VerticalMerge is not Null, including a Restart cell, counts as taken.
                    for (; col <= table.ColCount; col = table.Cell(row, col).ColTo + 1)
                    {
                        //find null
                        if (table.Cell(row, col).VerticalMerge == VMerge.Null) break;
                    }
                    if (col <= table.ColCount) break;
                    row++;
                    col = 1;
                }
                Cell tableCell = table.Cell(row, col);
                tableCell.Text = cell.GetText();
                tableCell.Value = cell.GetValue();
                tableCell.CellStyle = cell.CellStyle;
                tableCell.PictureData = cell.PictureData;
                tableCell.PictureSize = cell.PictureSize;
                if (cell.RowSpan > 1 || cell.ColSpan > 1)
                {
                    // Spans below 1 are treated as 1, so the far corner sits span minus one rows
                    // and columns from the start cell.
                    table.Merge(table.Cell(row, col), table.Cell(row + Math.Max(cell.RowSpan, 1) - 1, col + Math.Max(cell.ColSpan, 1) - 1));
                }
                col += Math.Max(cell.ColSpan, 1);
                // A row-end item moves the next item to a new row even when columns remain free in
                // this one.
                if (cell.IsRowEnd)
                {
                    row++;
                    col = 1;
                }
            }
            return table;
        }

        /// <summary>
        /// 行数
        /// </summary>
        public int RowCount
        {
            get { return rownum; }
            set { rownum = value; }
        }

        /// <summary>
        /// 列数
        /// </summary>
        public int ColCount
        {
            get { return colnum; }
            set { colnum = value; }
        }

        /// <summary>
        /// 表头行数
        /// </summary>
        public int HeadRowCount
        {
            get { return headRowCount; }
            set { headRowCount = value; }
        }

        /// <summary>
        /// 提取单元格数据
        /// </summary>
        /// <param name="row">行号，Excel的起始行号为1</param>
        /// <param name="col">列号，Excel的起始行号为1</param>
        /// <returns>单元格数据</returns>
        public Cell this[int row, int col]
        {
            get
            {
                return this.Cell(row, col);
            }
        }

        public Cell Cell(int row, int col)
        {
            return this.Cells[row - 1][col - 1];
        }

        public System.Collections.Generic.List<System.Collections.Generic.List<Cell>> Cells
        {
            get
            {
                return cells;
            }
            set
            {
                cells = value;
            }
        }

        /// <summary>
        /// 合并单元格
        /// </summary>
        /// <param name="from">第一个单元格</param>
        /// <param name="to">第二个单元格</param>
        public void Merge(Cell from, Cell to)
        {
            // The order of the two arguments does not matter, because Min and Max give the bounds.
            // Using ColTo keeps the full width of a cell that was already widened.
            int top = Math.Min(from.Row, to.Row), bottom = Math.Max(from.Row, to.Row);
            int left = Math.Min(from.ColFrom, to.ColFrom), right = Math.Max(from.ColTo, to.ColTo);
            for (int j = top; j <= bottom; j++)
            {
                // Only the leftmost cell of each row changes; cells to its right stay in the list
                // but are hidden by the widened ColTo. A single-row merge leaves VerticalMerge as
                // it was.
                Cell cell = this[j, left];
                if (top != bottom)
                {
                    if (j == top) cell.VerticalMerge = VMerge.Restart;
                    else cell.VerticalMerge = VMerge.Continue;
                }
                cell.ColTo = right;
            }
        }
        public string[] Heads { get; set; }
    }
}
