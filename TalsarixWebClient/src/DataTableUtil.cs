/*
 * Turns report results of several shapes into Table grids and shows a Table in a WinForms
 * DataGridView. OLAP-style data (AnalysisReportData or IResult) is first flattened into
 * OlapTableCell items in reading order, with each row closed by an isRowEnd flag. GetTable then
 * sizes the grid from those items and fills it through Table.Build. Flat report rows (CellData or
 * CellWrapper arrays) are written straight into a Table, under either one header row of field
 * aliases or several header rows parsed from a JSON multi-header string. In the multi-header case,
 * neighbouring headers with equal Ids are merged. InitGridView copies a finished Table's text into
 * the grid view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talsarix.WebClient.Http;
using Talsarix.WebClient.Data;
using Talsarix.WebClient.Util;
using WordAddInBase.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Talsarix.WebClient
{
    public class DataTableUtil
    {
        /// <summary>
        /// data.cells is read as a row-major array of rowCount × columnSize entries, any of which
        /// may be null; row r, column c is data.cells[r * columnSize + c]. The output is a header
        /// row when hasHead is set, then for each row its row-member captions followed by one value
        /// cell per column.
        /// </summary>
        private static OlapTableCell[] GetOlapTableCells(AnalysisReportData data, bool hasHead)
        {
            List<OlapTableCell> tableCells = new List<OlapTableCell> { };
            AnalysisReportCell cell = null;
            if (hasHead)
            {
                // Row-dimension captions come from the first non-null cell, so with hasHead the
                // array needs at least one non-null entry.
                foreach (var lcell in data.cells)
                {
                    if (lcell != null)
                    {
                        cell = lcell;
                        break;
                    }
                }

                foreach (var member in cell.rowMembers)
                {
                    OlapTableCell tableCell = new OlapTableCell();
                    tableCell.Value = tableCell.textContent = member.level.hierarchy.dimensionCaption;
                    tableCells.Add(tableCell);
                }
                //输出column表头
                for (int i = 0; i < data.columnSize; i++)
                {
                    OlapTableCell tableCell = new OlapTableCell();
                    
                    
                    //多级嵌套的情况下可能有空白行，空白行的表头要取下一行的数据
                    cell = data.cells[i];
                    int j = 0;
                    // Walks down column i until it finds a non-null entry. A column that is null
                    // in every row gets a blank header cell.
                    while (cell == null && j < data.rowCount)
                    {
                        cell = data.cells[i + j * data.columnSize];
                        j++;
                    }
                     
                    if (cell != null) tableCell.Value = tableCell.textContent = cell.columnMembers[0].caption;
                    
                    
                    tableCells.Add(tableCell);
                }
                // Flagging the last header item as row end is what makes GetTable and Table.Build
                // treat the header items as one row.
                tableCells[tableCells.Count - 1].isRowEnd = true;
            }
            for (int i = 0; i < data.rowCount; i++)
            {
                cell = data.cells[i * data.columnSize];

                //多级嵌套的情况下可能有空白行，空白行的表头要取下一行的数据
                int j = 0;
                // Scans across row i for the first non-null entry to get the row labels. If the
                // whole row is null, no label cells are emitted and that row is shorter than the
                // others.
                while (cell == null && j < data.columnSize)
                {
                    cell = data.cells[i * data.columnSize + j];
                    j++;
                }

                if (cell != null)
                {
                    foreach (IMember member in cell.rowMembers)
                    {
                        OlapTableCell tableCell = new OlapTableCell();
                        tableCell.Value = tableCell.textContent = member.caption;
                        tableCells.Add(tableCell);
                    }
                }
                for (int j2 = 0; j2 < data.columnSize; j2++)
                {
                    OlapTableCell tableCell = new OlapTableCell();
                    // A null entry still adds an empty cell, which keeps the value columns
                    // aligned.
                    if (data.cells[i * data.columnSize + j2] != null)
                    {
                        tableCell.Value = data.cells[i * data.columnSize + j2].doubleValue;
                        tableCell.textContent = data.cells[i * data.columnSize + j2].doubleValue.ToString();
                    }

                    tableCells.Add(tableCell);
                }
                tableCells[tableCells.Count - 1].isRowEnd = true;
            }
            return tableCells.ToArray();
        }


        /// <summary>
        /// Every item must be an OlapTableCell. The column count is the sum of colSpan (at least 1
        /// each) up to the first row end, and the row count is the number of row-end flags.
        /// Example: 2 row captions plus 3 column heads closed by a row end give nCol 5; followed by
        /// 4 data rows, nRow is 5.
        /// </summary>
        public static Table GetTable(System.Collections.ICollection cells)
        {
            int nRow = 0;
            int nHead = 1;
            int nCol = 0;
            bool isHead = true;
            foreach (OlapTableCell cell in cells)
            {
                if (isHead) nCol += (cell.colSpan > 1 ? cell.colSpan : 1);
                if (cell.isRowEnd)
                {
                    isHead = false;
                    nRow++;
                }
            }
            Table result = Table.Build(nRow, nCol, cells);
            // nHead is fixed at 1, so the result reports one header row unless the caller changes
            // it.
            result.HeadRowCount = nHead;
            return result;

        }
        private static Table GetTable(AnalysisReportData data)
        {
            OlapTableCell[] cells = GetOlapTableCells(data, true);

            return GetTable(cells);
        }
        /// <summary>
        /// The header texts are the field aliases in field order; the string[] overload then lays
        /// out the rows.
        /// </summary>
        protected static Table generateTableData(CellData[][] cellData, ReportField[] fields)
        {
            //预取表头字段
            string[] fieldArray = new string[fields.Length];
            for (int j = 0; j < fields.Length; j++)
            {
                fieldArray[j] = fields[j].alias;
            }
            
            return generateTableData(cellData, fieldArray);
        }

        protected static void Set(Cell cell, CellData data)
        {
            // A null entry leaves the cell as it was.
            if (data == null)
                return;
            // The typed member that matches type goes into Value. With no type set, Value is left
            // alone, but Text is still overwritten below.
            if (data.type != null)
            {
                if (data.type.Value == ValueType.DOUBLE)
                {
                    cell.Value = data.doubleValue;
                }
                else if (data.type.Value == ValueType.INTEGER)
                {
                    cell.Value = data.intValue;
                }
                else if (data.type.Value == ValueType.LONG)
                {
                    cell.Value = data.longValue;
                }
                else if (data.type.Value == ValueType.STRING)
                {
                    cell.Value = data.stringValue;
                }
                else
                {
                    cell.Value = data.value;
                }
            }
            // Text is set even when displayValue is null. Since GetDisplayValue prefers Text, a
            // non-null displayValue is what gets shown, and Value is only the fallback.
            cell.Text = data.displayValue;
        }

        protected static Table generateTableData(CellData[][] cellData, string[] heads)
        {
            // One header row plus one row per data row; the width comes from heads, so extra data
            // columns are ignored. Example: 3 data rows and 4 heads give a 4×4 table, and cell
            // (3,2) reads cellData[1][1].
            Table dataTable = new Table(cellData.GetLength(0) + 1, heads.Length);
            dataTable.HeadRowCount = 1;
            for (int i = 1; i <= cellData.GetLength(0) + 1; i++)
            {
                //输出column表头
                for (int j = 1; j <= heads.Length; j++)
                {
                    if (i == 1)
                    {
                        dataTable.Cell(i, j).Text = heads[j - 1];
                    }
                    else
                    {
                        try
                        {
                            // Data rows shorter than heads are padded with empty-string cells.
                            if (i-2 < cellData.Length && j-1 < cellData[i - 2].Length)
                                Set(dataTable.Cell(i, j), cellData[i - 2][j - 1]);
                            else
                                Set(dataTable.Cell(i, j), new CellData() { type = ValueType.STRING,stringValue = string.Empty});
                        }
                        catch (Exception e)
                        {
                            throw e;
                        }
                    }
                }
            }
            return dataTable;
        }

        /// <summary>
        /// multiHeads holds one array per column, listing that column's headers from top level to
        /// leaf. The length of the first array sets the number of header rows for every column.
        /// Each data row must have at least as many entries as there are columns.
        /// </summary>
        protected static Table generateMultiHeadTableData(CellData[][] cellData, List<MultiHead[]> multiHeads)
        {
            int num_rows = cellData.GetLength(0) + multiHeads[0].Length;
            int num_head_rows = multiHeads[0].Length;
            int num_cols = multiHeads.Count;

            Table dataTable = new Table(num_rows, num_cols);
            dataTable.HeadRowCount = num_head_rows;

            //输出行数据
            for (int i = 0; i < cellData.GetLength(0); i++)
            {
                for (int j = 0; j < num_cols; j++)
                {
                    // Data starts right after the header rows: data row i goes to table row i +
                    // header rows + 1.
                    Set(dataTable.Cell(i + multiHeads[0].Length + 1, j + 1), cellData[i][j]);
                }
            }

            //输入表头数据
            int mergeStart = -1, mergeEnd = -1;


            for (int i = 0; i < num_head_rows; i++)
            {
                for (int j = 0; j < num_cols; j++)
                {
                    // The leaf level shows the field label, and the upper levels show the group
                    // label.
                    if (multiHeads[j][i].Isleaf)
                    {
                        dataTable.Cell(i + 1, j + 1).Text = multiHeads[j][i].Fieldlabel;
                    }
                    else
                    {
                        dataTable.Cell(i + 1, j + 1).Text = multiHeads[j][i].Label;
                    }
                }
            }

            //多级横向列头合并
            for (int j = num_cols - 1; j >= 0; j--)
            {
                // Within each column, walks the header rows from bottom to top. A run of rows
                // whose Id equals the row below moves mergeStart upward, and the run becomes one
                // vertical block when the Id changes or the top is passed. Example: with Ids A, B,
                // B, index 1 matches index 2 so mergeStart is 1. At 0, A differs, so table rows
                // 2–3 merge. At -1 nothing is pending.
                mergeEnd = num_head_rows - 1;
                mergeStart = -1;
                // The extra pass at -1 closes a run that reaches the top row.
                for (int i = num_head_rows - 1; i >= -1; i--)
                {
                    //特殊情况：最后一个字段和前面的字段都相同，触发合并
                    if (i == -1 && mergeStart != -1)
                    {
                        // mergeStart is 0 here, so the run reaches table row 1, and the top cell
                        // keeps its own text.
                        string label = dataTable.Cell(mergeStart + 1, j + 1).Text;
                        dataTable.Merge(dataTable.Cell(mergeStart + 1, j + 1), dataTable.Cell(mergeEnd + 1, j + 1));

                        //合并了表头之后补上文本
                        dataTable.Cell(mergeStart + 1, j + 1).Text = label;
                        break;
                    }
                    else if (i == -1)
                    {
                        break;
                    }
                    else if (i != num_head_rows - 1)
                    {
                        if (multiHeads[j][i].Id == multiHeads[j][i + 1].Id)
                        {
                            mergeStart = i;
                        }
                        else
                        {
                            if (mergeStart != -1)
                            {
                                // The bottom cell's text (the field label at the leaf level) is
                                // copied into the top cell, which is the one that heads the merged
                                // block.
                                string label = dataTable.Cell(mergeEnd + 1, j + 1).Text;
                                dataTable.Merge(dataTable.Cell(mergeStart + 1, j + 1), dataTable.Cell(mergeEnd + 1, j + 1));

                                //合并了表头之后补上文本
                                dataTable.Cell(mergeStart + 1, j + 1).Text = label;
                            }
                            mergeEnd = i;
                            mergeStart = -1;
                        }
                    }
                }
            }
            //多级竖向列头合并
            for (int i = 0; i < num_head_rows; i++)
            {
                // Within each header row, walks columns right to left and merges runs of columns
                // whose Id matches the column to the right into one horizontal span. This runs
                // after the vertical merges, and a single-row Merge leaves their markers in place.
                mergeEnd = num_cols - 1;
                mergeStart = -1;
                for (int j = num_cols - 1; j >= -1; j--)
                {
                    //特殊情况：最后一个字段和前面的字段都相同，触发合并
                    if (j == -1 && mergeStart != -1)
                    {
                        dataTable.Merge(dataTable.Cell(i + 1, mergeStart + 1), dataTable.Cell(i + 1, mergeEnd + 1));
                        // j + 1 is 0 here, the leftmost column of the run, and its Label is shown
                        // across the span, even on the leaf row.
                        dataTable.Cell(i + 1, mergeStart + 1).Text = multiHeads[j + 1][i].Label;
                        break;
                    }
                    else if (j == -1)
                    {
                        break;
                    }
                    else if (j != num_cols - 1)
                    {
                        if (multiHeads[j][i].Id == multiHeads[j + 1][i].Id)
                        {
                            mergeStart = j;
                        }
                        else
                        {
                            if (mergeStart != -1)
                            {
                                dataTable.Merge(dataTable.Cell(i + 1, mergeStart + 1), dataTable.Cell(i + 1, mergeEnd + 1));
                                // j + 1 equals mergeStart, so the leftmost column of the run
                                // supplies the Label.
                                dataTable.Cell(i + 1, mergeStart + 1).Text = multiHeads[j + 1][i].Label;
                            }
                            mergeEnd = j;
                            mergeStart = -1;
                        }
                    }
                }
            }
            return dataTable;
        }

        /// <summary>
        /// Both branches take the column header text from table row 1 only, so lower header rows do
        /// not appear as headers. Column j is named C followed by j + 1, so column 1 is named C2.
        /// </summary>
        public static void InitGridView(System.Windows.Forms.DataGridView dataGridView, Table dataTable)
        {
            dataGridView.Rows.Clear();
            dataGridView.Columns.Clear();
            if (dataTable.HeadRowCount == 1)
            {
                for (int j = 1; j <= dataTable.ColCount; j++)
                {
                    string columnName = string.Format("C{0}", j + 1);
                    dataGridView.Columns.Add(columnName, dataTable[1, j].GetDisplayValue());
                }
            }
            else
            {
                for (int j = 1; j <= dataTable.ColCount; j++)
                {
                    string columnName = string.Format("C{0}", j + 1);
                    dataGridView.Columns.Add(columnName, dataTable[1, j].GetDisplayValue());
                }
            }
            // Only rows after the header rows become grid rows, numbered from 1 in the row header.
            // Example: RowCount 5 with HeadRowCount 2 adds 3 grid rows, and table row 3 becomes
            // grid row 0, labelled 1.
            if (dataTable.RowCount > dataTable.HeadRowCount)
            {
                dataGridView.Rows.Add(dataTable.RowCount - dataTable.HeadRowCount);
                for (int i = dataTable.HeadRowCount + 1; i <= dataTable.RowCount; i++)
                {
                    dataGridView.Rows[i - (dataTable.HeadRowCount + 1)].HeaderCell.Value = (i - dataTable.HeadRowCount).ToString();
                    // The grid indexer takes the column first, then the row. Merges are not
                    // reproduced; each position shows its own cell's display value.
                    for (int j = 1; j <= dataTable.ColCount; j++) dataGridView[j-1, i - (dataTable.HeadRowCount + 1)].Value = dataTable[i, j].GetDisplayValue();
                }
            }
            foreach (System.Windows.Forms.DataGridViewColumn column in dataGridView.Columns)
            {
                column.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            }
        }

        protected static OlapTableCell[] GetTableCells(IResult data)
        {
            return GetTableCells(data, true);
        }

        /// <summary>
        /// The heads are the row-level aliases followed by the caption of the first member of each
        /// position on axis 0. This matches the order GetTableCells writes in each row: row labels
        /// first, then values.
        /// </summary>
        protected static string[] GetHeads(IResult data)
        {
            List<string> heads = new List<string>();
            foreach (var levelInfo in data.levelInfos)
            {
                heads.Add(levelInfo.alias);
            }
            foreach (var position in data.axes[0].positions)
            {
                heads.Add(position.members[0].caption);
            }
            return heads.ToArray();
        }

        protected static OlapTableCell[] GetTableCells(IResult data, bool hasHead)
        {
            List<OlapTableCell> tableCells = new List<OlapTableCell> { };
            ICell cell;
            string[] heads = GetHeads(data);
            if (hasHead)
            {
                //输出column表头
                foreach (string head in heads)
                {
                    OlapTableCell tableCell = new OlapTableCell();
                    
                    tableCell.Value = tableCell.textContent = head;
                    tableCells.Add(tableCell);
                    
                }
                if (tableCells.Count > 0)
                    tableCells[tableCells.Count - 1].isRowEnd = true;
            }
            for (int i = 0; i < data.rowCount; i++)
            {
                // The first cell of each row supplies the row labels through rowsPosition, so it
                // must be non-null. Later null cells give blank value cells.
                cell = data.cells[i * data.columnSize];
                foreach (IMember member in cell.rowsPosition.members)
                {
                    OlapTableCell tableCell = new OlapTableCell();
                    tableCell.Value = tableCell.textContent = member.caption;
                    tableCells.Add(tableCell);
                }
                for (int j = 0; j < data.columnSize; j++)
                {
                    OlapTableCell tableCell = new OlapTableCell();
                    if (data.cells[i * data.columnSize + j] != null)
                    {
                        tableCell.Value = data.cells[i * data.columnSize + j].value;
                        // Value keeps the raw value, while the text is formattedValue passed
                        // through StringUtil.Default.
                        tableCell.textContent = StringUtil.Default(data.cells[i * data.columnSize + j].formattedValue);
                    }

                    tableCells.Add(tableCell);
                }
                tableCells[tableCells.Count - 1].isRowEnd = true;
            }
            return tableCells.ToArray();
        }
        public static Table GetTable(IResult data)
        {
            return GetTable(data, true);
        }
        public static Table GetTable(IResult data, bool hasHead)
        {
            Table result = GetTable(GetTableCells(data, hasHead));
            // Without the head row the first row holds data, so no row counts as a header.
            if (!hasHead) result.HeadRowCount = 0;
            // Heads is filled even when no header row is written, so the column names stay
            // available.
            result.Heads = GetHeads(data);
            return result;
        }

        /// <summary>
        /// Without a multi-header definition the table gets one header row of field aliases;
        /// otherwise its header rows come from the parsed definition. Heads is set to the aliases
        /// in both cases.
        /// </summary>
        public static Table generateTableData(CellData[][] cellData, ClientReportView reportView)
        {
            List<MultiHead[]> multiHeads = getMultiHead(reportView);
            Table dataTable = null;
            ReportField[] fields = reportView.reportBean.fields;
            string[] fieldArray = new string[fields.Length];
            for (int i = 0; i < fields.Length; i++)
            {
                fieldArray[i] = fields[i].alias;
            }
            if (multiHeads == null)
            {
                dataTable = generateTableData(cellData, fieldArray);
            }
            else
            {
                dataTable = generateMultiHeadTableData(cellData, multiHeads);
            }
            dataTable.Heads = fieldArray;
            return dataTable;
        }

        /// <summary>
        /// multiHeaders is a JSON array of arrays, where each inner array is one column's header
        /// path, top to leaf, made of objects with id, label, fieldid and fieldlabel. Null or empty
        /// text returns null, which makes the caller use a single header row.
        /// </summary>
        protected static List<MultiHead[]> getMultiHead(ClientReportView reportView) 
        {
            string multiHeads = reportView.multiHeaders;

            List<MultiHead[]> allMultiHeads = null;
            if (!string.IsNullOrEmpty(multiHeads))
            {
                JArray multiarray = JArray.Parse(multiHeads);
                allMultiHeads = new List<MultiHead[]>();
                // Each top-level element must itself be a JSON array.
                foreach (JArray arr in multiarray)
                {
                    MultiHead[] multiHead = new MultiHead[arr.Count];
                    for (int i = 0; i < arr.Count; i++)
                    {

                        multiHead[i] = new MultiHead();
                        multiHead[i].Id = (string)arr[i]["id"];
                        multiHead[i].Label = (string)arr[i]["label"];
                        multiHead[i].Fieldid = (string)arr[i]["fieldid"];
                        multiHead[i].Fieldlabel = (string)arr[i]["fieldlabel"];
                        // The last entry of each path is the leaf; Isleaf stays false on the
                        // others.
                        if (i == arr.Count - 1)
                            multiHead[i].Isleaf = true;
                    }
                    allMultiHeads.Add(multiHead);
                }
                // Reorders the paths to follow reportBean.fields: for each field, the first path
                // with an entry whose Fieldid equals the field id is appended. Paths that match no
                // field are dropped, and a path matching two fields is added twice. A field with
                // no path adds nothing, so the count can differ from the field count.
                List<MultiHead[]> temp = new List<MultiHead[]>();

                //解决可能会移动字段的问题
                for (int j = 0; j < reportView.reportBean.fields.Length; j++)
                {
                    foreach (MultiHead[] head in allMultiHeads)
                    {
                        bool m = false;
                        foreach (MultiHead oneHead in head)
                        {
                            if (oneHead.Fieldid == reportView.reportBean.fields[j].id)
                            {
                                temp.Add(head);
                                m = true;
                                break;
                            }
                        }
                        if (m)
                        {
                            break;
                        }
                    }
                }
                allMultiHeads = temp;
            }
            return allMultiHeads;
        }

        /// <summary>
        /// Same layout and merging as generateMultiHeadTableData, except that each value is read
        /// from the wrapper's cellData. Every wrapper up to the column count must therefore be
        /// non-null.
        /// </summary>
        public static Table generateTableData(CellWrapper[][] cellData, List<MultiHead[]> multiHeads)
        {
            int num_rows = cellData.GetLength(0) + multiHeads[0].Length;
            int num_head_rows = multiHeads[0].Length;
            int num_cols = multiHeads.Count;

            Table dataTable = new Table(num_rows, num_cols);
            dataTable.HeadRowCount = num_head_rows;

            //输出行数据
            for (int i = 0; i < cellData.GetLength(0); i++)
            {
                for (int j = 0; j < num_cols; j++)
                {
                    Set(dataTable.Cell(i + multiHeads[0].Length + 1, j + 1), cellData[i][j].cellData);
                }
            }

            //输入表头数据
            int mergeStart = -1, mergeEnd = -1;


            for (int i = 0; i < num_head_rows; i++)
            {
                for (int j = 0; j < num_cols; j++)
                {
                    if (multiHeads[j][i].Isleaf)
                    {
                        dataTable.Cell(i + 1, j + 1).Text = multiHeads[j][i].Fieldlabel;
                    }
                    else
                    {
                        dataTable.Cell(i + 1, j + 1).Text = multiHeads[j][i].Label;
                    }
                }
            }

            //多级横向列头合并
            for (int j = num_cols - 1; j >= 0; j--)
            {
                mergeEnd = num_head_rows - 1;
                mergeStart = -1;
                for (int i = num_head_rows - 1; i >= -1; i--)
                {
                    //特殊情况：最后一个字段和前面的字段都相同，触发合并
                    if (i == -1 && mergeStart != -1)
                    {
                        string label = dataTable.Cell(mergeStart + 1, j + 1).Text;
                        dataTable.Merge(dataTable.Cell(mergeStart + 1, j + 1), dataTable.Cell(mergeEnd + 1, j + 1));

                        //合并了表头之后补上文本
                        dataTable.Cell(mergeStart + 1, j + 1).Text = label;
                        break;
                    }
                    else if (i == -1)
                    {
                        break;
                    }
                    else if (i != num_head_rows - 1)
                    {
                        if (multiHeads[j][i].Id == multiHeads[j][i + 1].Id)
                        {
                            mergeStart = i;
                        }
                        else
                        {
                            if (mergeStart != -1)
                            {
                                string label = dataTable.Cell(mergeEnd + 1, j + 1).Text;
                                dataTable.Merge(dataTable.Cell(mergeStart + 1, j + 1), dataTable.Cell(mergeEnd + 1, j + 1));

                                //合并了表头之后补上文本
                                dataTable.Cell(mergeStart + 1, j + 1).Text = label;
                            }
                            mergeEnd = i;
                            mergeStart = -1;
                        }
                    }
                }
            }
            //多级竖向列头合并
            for (int i = 0; i < num_head_rows; i++)
            {
                mergeEnd = num_cols - 1;
                mergeStart = -1;
                for (int j = num_cols - 1; j >= -1; j--)
                {
                    //特殊情况：最后一个字段和前面的字段都相同，触发合并
                    if (j == -1 && mergeStart != -1)
                    {
                        dataTable.Merge(dataTable.Cell(i + 1, mergeStart + 1), dataTable.Cell(i + 1, mergeEnd + 1));
                        dataTable.Cell(i + 1, mergeStart + 1).Text = multiHeads[j + 1][i].Label;
                        break;
                    }
                    else if (j == -1)
                    {
                        break;
                    }
                    else if (j != num_cols - 1)
                    {
                        if (multiHeads[j][i].Id == multiHeads[j + 1][i].Id)
                        {
                            mergeStart = j;
                        }
                        else
                        {
                            if (mergeStart != -1)
                            {
                                dataTable.Merge(dataTable.Cell(i + 1, mergeStart + 1), dataTable.Cell(i + 1, mergeEnd + 1));
                                dataTable.Cell(i + 1, mergeStart + 1).Text = multiHeads[j + 1][i].Label;
                            }
                            mergeEnd = j;
                            mergeStart = -1;
                        }
                    }
                }
            }
            return dataTable;
        }
    }
}
