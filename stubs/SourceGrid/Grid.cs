// Stands in for the SourceGrid grid library (the grid control: rows and columns with sizes, cells,
// spans, painting, scrolling, mouse and keyboard handling); written from the project's callers, with
// only the members they use.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SourceGrid.Cells;
using SourceGrid.Cells.Controllers;
using SourceGrid.Cells.Edit;
using SourceGrid.Exceptions;
using SourceGrid.Selection;

namespace SourceGrid
{
    /// <summary>The part of the grid that selection and controllers work with.</summary>
    public abstract class GridVirtual : UserControl
    {
        private GridSelectionMode selectionMode;
        private string toolTipText = string.Empty;
        private readonly ToolTip toolTip = new ToolTip();

        protected GridVirtual()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint
                | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            Controller = new ControllerContainer();
            Controller.AddController(MouseSelection.Default);
            SpecialKeys = GridSpecialKeys.CtrlMouseSelection | GridSpecialKeys.ShiftMouseSelection;
            SelectionMode = GridSelectionMode.Cell;
        }

        /// <summary>The controllers that get the events of every cell; the mouse selection
        /// controller (MouseSelection.Default when the grid was made) is the first.</summary>
        public ControllerContainer Controller { get; private set; }

        public SelectionBase Selection { get; private set; }

        /// <summary>Cell selects cells, Row whole rows, Column whole columns. Handlers of
        /// SelectionChanged stay attached when the mode changes.</summary>
        public GridSelectionMode SelectionMode
        {
            get { return selectionMode; }
            set
            {
                selectionMode = value;
                SelectionBase old = Selection;
                if (value == GridSelectionMode.Row)
                    Selection = new RowSelection(this);
                else if (value == GridSelectionMode.Column)
                    Selection = new ColumnSelection(this);
                else
                    Selection = new FreeSelection(this);
                if (old != null)
                    Selection.CopyFrom(old);
                Invalidate();
            }
        }

        public GridSpecialKeys SpecialKeys { get; set; }

        public abstract int RowsCount { get; set; }
        public abstract int ColumnsCount { get; set; }

        /// <summary>Header rows at the top and columns at the left; they do not scroll.</summary>
        public int FixedRows { get; set; }
        public int FixedColumns { get; set; }

        /// <summary>Shown as the grid's tool tip where no cell shows its own.</summary>
        public string ToolTipText
        {
            get { return toolTipText; }
            set
            {
                toolTipText = value ?? string.Empty;
                toolTip.SetToolTip(this, toolTipText);
            }
        }

        /// <summary>Raised after the cells are painted, to draw over them.</summary>
        public event RangePaintEventHandler RangePaint;

        public abstract Position PositionAtPoint(Point point);
        public abstract Rectangle RangeToRectangle(Range range);

        /// <summary>The client area where the cells scroll (without the fixed rows and columns).</summary>
        public abstract Rectangle GetScrollableArea();

        internal abstract ICell CellAt(Position position);
        internal abstract void EnsureVisible(Position position);

        internal bool IsValidPosition(Position position)
        {
            return position.Row >= 0 && position.Column >= 0 && position.Row < RowsCount && position.Column < ColumnsCount;
        }

        internal void ShowToolTip(string text)
        {
            toolTip.SetToolTip(this, string.IsNullOrEmpty(text) ? toolTipText : text);
        }

        protected void OnRangePaint(RangePaintEventArgs e)
        {
            if (RangePaint != null)
                RangePaint(this, e);
        }

        /// <summary>Hands a cell event to the grid's controllers, then to the cell's own.</summary>
        internal void Dispatch(CellContext context, Action<ControllerBase> action)
        {
            foreach (ControllerBase controller in Controller.ToArray())
                action(controller);
            if (context.Cell != null && context.Cell.Controller != null)
                foreach (ControllerBase controller in context.Cell.Controller.ToArray())
                    action(controller);
        }

        internal CellContext ContextAt(Position position)
        {
            ICell cell = CellAt(position);
            return new CellContext(this, cell != null ? cell.Range.Start : position, cell);
        }

        internal void RaiseValueChanged(CellContext context)
        {
            Dispatch(context, c => c.OnValueChanged(context, EventArgs.Empty));
        }

        internal void RaiseEditStarting(CellContext context, CancelEventArgs e)
        {
            Dispatch(context, c => c.OnEditStarting(context, e));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                toolTip.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>A grid holding its cells: rows and columns with sizes, cells (a spanned cell is
    /// found at every position it covers), selection, in-place editing and scrolling.</summary>
    public class Grid : GridVirtual
    {
        internal readonly List<RowInfo> rows = new List<RowInfo>();
        internal readonly List<ColumnInfo> columns = new List<ColumnInfo>();
        private readonly List<List<ICell>> matrix = new List<List<ICell>>();
        private readonly VScrollBar vScroll = new VScrollBar { Dock = DockStyle.Right, Visible = false };
        private readonly HScrollBar hScroll = new HScrollBar { Dock = DockStyle.Bottom, Visible = false };
        private int[] rowOffsets;
        private int[] columnOffsets;
        private Position hoverPosition = Position.Empty;

        public Grid()
        {
            Rows = new GridRows(this);
            Columns = new GridColumns(this);
            SpannedCellReferences = new SpannedCellReferences(this);
            DefaultWidth = 50;
            DefaultHeight = 20;
            MouseCellPosition = Position.Empty;
            BackColor = SystemColors.Window;
            vScroll.ValueChanged += (s, e) => Invalidate();
            hScroll.ValueChanged += (s, e) => Invalidate();
            Controls.Add(vScroll);
            Controls.Add(hScroll);
        }

        public GridRows Rows { get; private set; }
        public GridColumns Columns { get; private set; }
        public SpannedCellReferences SpannedCellReferences { get; private set; }

        /// <summary>Width of new columns.</summary>
        public int DefaultWidth { get; set; }
        internal int DefaultHeight { get; set; }

        /// <summary>Kept for the callers; the grid keeps rows in the order they are placed.</summary>
        public bool EnableSort { get; set; }
        public CellOptimizeMode OptimizeMode { get; set; }
        /// <summary>
        /// This flag is only stored here, so columns keep their own widths. In SourceGrid, setting
        /// it stretches the columns to fill the available width, also when the grid is resized.
        /// </summary>
        public bool AutoStretchColumnsToFitWidth { get; set; }

        /// <summary>The cell position under the mouse (Empty when none).</summary>
        public Position MouseCellPosition { get; private set; }

        public override int RowsCount
        {
            get { return rows.Count; }
            set
            {
                while (rows.Count < value)
                    InsertRow(rows.Count);
                while (rows.Count > Math.Max(0, value))
                    RemoveRow(rows.Count - 1);
            }
        }

        public override int ColumnsCount
        {
            get { return columns.Count; }
            set
            {
                while (columns.Count < value)
                    InsertColumn(columns.Count);
                while (columns.Count > Math.Max(0, value))
                    RemoveColumn(columns.Count - 1);
            }
        }

        /// <summary>The cell at a position; a position covered by a span gives the spanned cell.
        /// Setting a cell replaces the cell there (a spanned one as a whole); setting null removes
        /// the cell that starts there and leaves a span that only covers the position.</summary>
        public ICell this[int row, int column]
        {
            get { return matrix[row][column]; }
            set
            {
                Cell old = matrix[row][column] as Cell;
                if (old != null && (value != null || old.Range.Start == new Position(row, column)))
                    RemoveCell(old);
                Cell cell = (Cell)value;
                if (cell != null)
                {
                    if (cell.Grid != null)
                        cell.Grid.RemoveCell(cell);
                    cell.Grid = this;
                    cell.Row = rows[row];
                    cell.Column = columns[column];
                    cell.rowSpan = Math.Min(cell.rowSpan, rows.Count - row);
                    cell.columnSpan = Math.Min(cell.columnSpan, columns.Count - column);
                    foreach (Position p in cell.Range.Positions())
                    {
                        Cell covered = matrix[p.Row][p.Column] as Cell;
                        if (covered != null)
                            RemoveCell(covered);
                        matrix[p.Row][p.Column] = cell;
                    }
                }
                Invalidate();
            }
        }

        public ICell this[Position position]
        {
            get { return this[position.Row, position.Column]; }
            set { this[position.Row, position.Column] = value; }
        }

        internal override ICell CellAt(Position position)
        {
            return IsValidPosition(position) ? matrix[position.Row][position.Column] : null;
        }

        private void RemoveCell(Cell cell)
        {
            foreach (List<ICell> row in matrix)
                for (int c = 0; c < row.Count; c++)
                    if (row[c] == cell)
                        row[c] = null;
            cell.Grid = null;
        }

        internal void ChangeSpan(Cell cell, int rowSpan, int columnSpan)
        {
            Range range = Range.From(cell.Range.Start, rowSpan, columnSpan);
            if (range.End.Row >= rows.Count || range.End.Column >= columns.Count)
                throw new SourceGridException("The span goes beyond the grid.");
            foreach (Position p in range.Positions())
                if (matrix[p.Row][p.Column] != null && matrix[p.Row][p.Column] != cell)
                    throw new SourceGridException("The span would cover another cell at " + p + ".");
            foreach (Position p in cell.Range.Positions())
                if (IsValidPosition(p) && matrix[p.Row][p.Column] == cell)
                    matrix[p.Row][p.Column] = null;
            cell.rowSpan = rowSpan;
            cell.columnSpan = columnSpan;
            foreach (Position p in range.Positions())
                matrix[p.Row][p.Column] = cell;
            Invalidate();
        }

        /// <summary>Lays every cell out again from its own row, column and span: cells whose row or
        /// column is gone leave the grid, spans are cut at the grid's edge.</summary>
        internal void Reflow()
        {
            List<Cell> cells = matrix.SelectMany(r => r).OfType<Cell>().Distinct().ToList();
            foreach (List<ICell> row in matrix)
                for (int c = 0; c < row.Count; c++)
                    row[c] = null;
            List<Cell> placed = new List<Cell>();
            foreach (Cell cell in cells)
            {
                int r = cell.Row.Index, c = cell.Column.Index;
                if (r < 0 || c < 0 || matrix[r][c] != null)
                {
                    cell.Grid = null;
                    continue;
                }
                matrix[r][c] = cell;
                cell.rowSpan = Math.Max(1, Math.Min(cell.rowSpan, rows.Count - r));
                cell.columnSpan = Math.Max(1, Math.Min(cell.columnSpan, columns.Count - c));
                placed.Add(cell);
            }
            foreach (Cell cell in placed)
                foreach (Position p in cell.Range.Positions())
                    if (matrix[p.Row][p.Column] == null)
                        matrix[p.Row][p.Column] = cell;
        }

        private IEnumerable<Cell> Origins()
        {
            return matrix.SelectMany(r => r).OfType<Cell>().Distinct().ToList();
        }

        internal void InsertRow(int index)
        {
            EditSession.End(true, false);
            foreach (Cell cell in Origins())
                if (cell.Row.Index < index && index < cell.Row.Index + cell.rowSpan)
                    cell.rowSpan++;
            rows.Insert(index, new RowInfo(this, DefaultHeight));
            matrix.Insert(index, Enumerable.Repeat<ICell>(null, columns.Count).ToList());
            Reflow();
            Selection.Remap(p => p.Row >= index ? new Position(p.Row + 1, p.Column) : p);
            LayoutChanged();
        }

        internal void RemoveRow(int index)
        {
            EditSession.End(true, false);
            foreach (Cell cell in Origins())
                if (cell.Row.Index < index && index < cell.Row.Index + cell.rowSpan)
                    cell.rowSpan--;
            rows.RemoveAt(index);
            matrix.RemoveAt(index);
            Reflow();
            Selection.Remap(p => p.Row == index ? Position.Empty : p.Row > index ? new Position(p.Row - 1, p.Column) : p);
            LayoutChanged();
        }

        /// <summary>Moves the row at from so that it ends up at index to.</summary>
        internal void MoveRow(int from, int to)
        {
            EditSession.End(true, false);
            RowInfo row = rows[from];
            List<ICell> cells = matrix[from];
            rows.RemoveAt(from);
            matrix.RemoveAt(from);
            rows.Insert(to, row);
            matrix.Insert(to, cells);
            Reflow();
            Selection.Remap(p =>
            {
                int r = p.Row;
                if (r == from)
                    r = to;
                else if (from < to && r > from && r <= to)
                    r--;
                else if (to < from && r >= to && r < from)
                    r++;
                return new Position(r, p.Column);
            });
            LayoutChanged();
        }

        internal void InsertColumn(int index)
        {
            EditSession.End(true, false);
            foreach (Cell cell in Origins())
                if (cell.Column.Index < index && index < cell.Column.Index + cell.columnSpan)
                    cell.columnSpan++;
            columns.Insert(index, new ColumnInfo(this, DefaultWidth));
            foreach (List<ICell> row in matrix)
                row.Insert(index, null);
            Reflow();
            Selection.Remap(p => p.Column >= index ? new Position(p.Row, p.Column + 1) : p);
            LayoutChanged();
        }

        internal void RemoveColumn(int index)
        {
            EditSession.End(true, false);
            foreach (Cell cell in Origins())
                if (cell.Column.Index < index && index < cell.Column.Index + cell.columnSpan)
                    cell.columnSpan--;
            columns.RemoveAt(index);
            foreach (List<ICell> row in matrix)
                row.RemoveAt(index);
            Reflow();
            Selection.Remap(p => p.Column == index ? Position.Empty : p.Column > index ? new Position(p.Row, p.Column - 1) : p);
            LayoutChanged();
        }

        #region Layout and scrolling

        /// <summary>Sizes changed: offsets and scroll bars are worked out again.</summary>
        internal void LayoutChanged()
        {
            rowOffsets = null;
            columnOffsets = null;
            UpdateScrollBars();
            Invalidate();
        }

        private int[] RowOffsets
        {
            get { return rowOffsets ?? (rowOffsets = Offsets(rows.Select(r => r.Height))); }
        }

        private int[] ColumnOffsets
        {
            get { return columnOffsets ?? (columnOffsets = Offsets(columns.Select(c => c.Width))); }
        }

        private static int[] Offsets(IEnumerable<int> sizes)
        {
            List<int> offsets = new List<int> { 0 };
            foreach (int size in sizes)
                offsets.Add(offsets[offsets.Count - 1] + size);
            return offsets.ToArray();
        }

        private int FixedHeight
        {
            get { return RowOffsets[Math.Min(FixedRows, rows.Count)]; }
        }

        private int FixedWidth
        {
            get { return ColumnOffsets[Math.Min(FixedColumns, columns.Count)]; }
        }

        private int RowTop(int row)
        {
            return RowOffsets[row] - (row >= FixedRows && vScroll.Visible ? vScroll.Value : 0);
        }

        private int ColumnLeft(int column)
        {
            return ColumnOffsets[column] - (column >= FixedColumns && hScroll.Visible ? hScroll.Value : 0);
        }

        /// <summary>The client area without the scroll bars.</summary>
        private Rectangle CellArea
        {
            get
            {
                return new Rectangle(0, 0, ClientSize.Width - (vScroll.Visible ? vScroll.Width : 0),
                    ClientSize.Height - (hScroll.Visible ? hScroll.Height : 0));
            }
        }

        private void UpdateScrollBars()
        {
            int totalHeight = RowOffsets[rows.Count], totalWidth = ColumnOffsets[columns.Count];
            bool needV = totalHeight > ClientSize.Height;
            bool needH = totalWidth > ClientSize.Width - (needV ? vScroll.Width : 0);
            if (needH && !needV)
                needV = totalHeight > ClientSize.Height - hScroll.Height;
            SetScrollBar(vScroll, needV, totalHeight - FixedHeight, ClientSize.Height - (needH ? hScroll.Height : 0) - FixedHeight);
            SetScrollBar(hScroll, needH, totalWidth - FixedWidth, ClientSize.Width - (needV ? vScroll.Width : 0) - FixedWidth);
        }

        private static void SetScrollBar(ScrollBar bar, bool needed, int total, int visible)
        {
            if (!needed || visible <= 0)
            {
                bar.Value = 0;
                bar.Visible = false;
                return;
            }
            bar.Minimum = 0;
            bar.Maximum = Math.Max(0, total - 1);
            bar.LargeChange = visible;
            bar.SmallChange = 20;
            bar.Value = Math.Min(bar.Value, Math.Max(0, total - visible));
            bar.Visible = true;
        }

        private static void ScrollTo(ScrollBar bar, int value)
        {
            bar.Value = Math.Max(0, Math.Min(value, bar.Maximum - bar.LargeChange + 1));
        }

        internal override void EnsureVisible(Position position)
        {
            if (!IsValidPosition(position))
                return;
            Rectangle scrollable = GetScrollableArea();
            if (vScroll.Visible && position.Row >= FixedRows)
            {
                int top = RowOffsets[position.Row] - FixedHeight, bottom = RowOffsets[position.Row + 1] - FixedHeight;
                if (top < vScroll.Value)
                    ScrollTo(vScroll, top);
                else if (bottom > vScroll.Value + scrollable.Height)
                    ScrollTo(vScroll, bottom - scrollable.Height);
            }
            if (hScroll.Visible && position.Column >= FixedColumns)
            {
                int left = ColumnOffsets[position.Column] - FixedWidth, right = ColumnOffsets[position.Column + 1] - FixedWidth;
                if (left < hScroll.Value)
                    ScrollTo(hScroll, left);
                else if (right > hScroll.Value + scrollable.Width)
                    ScrollTo(hScroll, right - scrollable.Width);
            }
        }

        public override Rectangle GetScrollableArea()
        {
            Rectangle area = CellArea;
            return new Rectangle(FixedWidth, FixedHeight, Math.Max(0, area.Width - FixedWidth), Math.Max(0, area.Height - FixedHeight));
        }

        public override Rectangle RangeToRectangle(Range range)
        {
            if (!IsValidPosition(range.Start))
                return Rectangle.Empty;
            int endRow = Math.Min(range.End.Row, rows.Count - 1), endColumn = Math.Min(range.End.Column, columns.Count - 1);
            int left = ColumnLeft(range.Start.Column), top = RowTop(range.Start.Row);
            return new Rectangle(left, top,
                ColumnOffsets[endColumn + 1] - ColumnOffsets[range.Start.Column],
                RowOffsets[endRow + 1] - RowOffsets[range.Start.Row]);
        }

        /// <summary>The position of the cell at a client point (a spanned cell's first position);
        /// Empty outside the cells.</summary>
        public override Position PositionAtPoint(Point point)
        {
            if (!CellArea.Contains(point))
                return Position.Empty;
            int row = Find(point.Y, rows.Count, FixedRows, FixedHeight, RowTop, i => rows[i].Height);
            int column = Find(point.X, columns.Count, FixedColumns, FixedWidth, ColumnLeft, i => columns[i].Width);
            if (row < 0 || column < 0)
                return Position.Empty;
            ICell cell = matrix[row][column];
            return cell != null ? cell.Range.Start : new Position(row, column);
        }

        private static int Find(int at, int count, int fixedCount, int fixedSize, Func<int, int> start, Func<int, int> size)
        {
            int from = at < fixedSize ? 0 : Math.Min(fixedCount, count);
            int to = at < fixedSize ? Math.Min(fixedCount, count) : count;
            for (int i = from; i < to; i++)
                if (at >= start(i) && at < start(i) + size(i))
                    return i;
            return -1;
        }

        protected override void OnResize(EventArgs e)
        {
            if (rows != null)
                UpdateScrollBars();
            base.OnResize(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (vScroll.Visible)
                ScrollTo(vScroll, vScroll.Value - e.Delta / 120 * vScroll.SmallChange * 3);
        }

        #endregion

        #region Painting

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SetClip(Rectangle.Intersect(e.ClipRectangle, CellArea));
            // Scrolling cells first, the fixed ones over them.
            PaintCells(g, false, false);
            PaintCells(g, false, true);
            PaintCells(g, true, false);
            PaintCells(g, true, true);

            Position active = Selection.ActivePosition;
            if (Focused && IsValidPosition(active))
            {
                Rectangle focus = RangeToRectangle(CellAt(active) != null ? CellAt(active).Range : Range.FromPosition(active));
                using (Pen pen = new Pen(SystemColors.Highlight))
                    g.DrawRectangle(pen, focus.X, focus.Y, focus.Width - 1, focus.Height - 1);
            }
            if (rows.Count > 0 && columns.Count > 0)
                OnRangePaint(new RangePaintEventArgs(new Range(0, 0, rows.Count - 1, columns.Count - 1), new DevAge.Drawing.GraphicsCache(g)));
        }

        private void PaintCells(Graphics g, bool fixedRows, bool fixedColumns)
        {
            for (int r = 0; r < rows.Count; r++)
            {
                if ((r < FixedRows) != fixedRows)
                    continue;
                for (int c = 0; c < columns.Count; c++)
                {
                    if ((c < FixedColumns) != fixedColumns)
                        continue;
                    ICell cell = matrix[r][c];
                    Position position = new Position(r, c);
                    if (cell != null && cell.Range.Start != position)
                        continue;
                    Rectangle rect = RangeToRectangle(cell != null ? cell.Range : Range.FromPosition(position));
                    if (!g.ClipBounds.IntersectsWith(rect))
                        continue;
                    Cells.Views.Cell view = (cell != null ? cell.View as Cells.Views.Cell : null) ?? Cells.Views.Cell.Default;
                    view.Paint(g, rect, cell != null ? cell.DisplayText : string.Empty, Selection.IsSelectedCell(position), this);
                }
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
        }

        #endregion

        #region Mouse and keyboard

        private void StartEdit(Position position, char? firstChar, EditableMode trigger)
        {
            ICell cell = CellAt(position);
            if (cell != null && cell.Editor != null && (cell.Editor.EditableMode & trigger) != 0)
                EditSession.Begin(ContextAt(position), firstChar);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (!Focused)
                Focus();
            base.OnMouseDown(e);
            Position position = PositionAtPoint(e.Location);
            MouseCellPosition = position;
            if (!IsValidPosition(position))
                return;
            CellContext context = ContextAt(position);
            Dispatch(context, c => c.OnMouseDown(context, e));
            if (e.Button == MouseButtons.Left)
                StartEdit(position, null, EditableMode.SingleClick | EditableMode.Focus);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            Position position = PositionAtPoint(e.Location);
            if (!IsValidPosition(position))
                return;
            CellContext context = ContextAt(position);
            Dispatch(context, c => c.OnMouseUp(context, e));
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Position position = PositionAtPoint(e.Location);
            MouseCellPosition = position;
            if (position != hoverPosition)
                ChangeHover(position);
            if (!IsValidPosition(position))
                return;
            CellContext context = ContextAt(position);
            Dispatch(context, c => c.OnMouseMove(context, e));
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            ChangeHover(Position.Empty);
        }

        private void ChangeHover(Position position)
        {
            if (IsValidPosition(hoverPosition))
            {
                CellContext left = ContextAt(hoverPosition);
                Dispatch(left, c => c.OnMouseLeave(left, EventArgs.Empty));
            }
            hoverPosition = position;
            if (IsValidPosition(position))
            {
                CellContext entered = ContextAt(position);
                Dispatch(entered, c => c.OnMouseEnter(entered, EventArgs.Empty));
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (e.Button == MouseButtons.Left)
                StartEdit(PositionAtPoint(e.Location), null, EditableMode.DoubleClick);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        /// <summary>Arrows move the focus (past a span); F2 starts editing.</summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Only the arrow keys and F2 are handled here, and SpecialKeys is never checked.
            // SourceGrid also moves the focus with keys such as Tab, Page Up and Page Down, and
            // turns each of these behaviours on or off by its SpecialKeys flags.
            Position active = Selection.ActivePosition;
            if (!IsValidPosition(active))
            {
                if (rows.Count > 0 && columns.Count > 0 && (e.KeyCode == Keys.Down || e.KeyCode == Keys.Right))
                    Selection.Focus(new Position(Math.Min(FixedRows, rows.Count - 1), Math.Min(FixedColumns, columns.Count - 1)), true);
                return;
            }
            Range range = CellAt(active) != null ? CellAt(active).Range : Range.FromPosition(active);
            Position next = active;
            if (e.KeyCode == Keys.Up)
                next = new Position(range.Start.Row - 1, active.Column);
            else if (e.KeyCode == Keys.Down)
                next = new Position(range.End.Row + 1, active.Column);
            else if (e.KeyCode == Keys.Left)
                next = new Position(active.Row, range.Start.Column - 1);
            else if (e.KeyCode == Keys.Right)
                next = new Position(active.Row, range.End.Column + 1);
            else if (e.KeyCode == Keys.F2)
                StartEdit(active, null, EditableMode.F2Key);
            if (next != active && IsValidPosition(next))
            {
                ICell cell = CellAt(next);
                Selection.Focus(cell != null ? cell.Range.Start : next, true);
                e.Handled = true;
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (!char.IsControl(e.KeyChar) && IsValidPosition(Selection.ActivePosition))
            {
                StartEdit(Selection.ActivePosition, e.KeyChar, EditableMode.AnyKey);
                e.Handled = true;
            }
        }

        #endregion
    }

    /// <summary>A grid row: its height and a value the caller keeps with it.</summary>
    public class RowInfo
    {
        private readonly Grid grid;
        private int height;

        internal RowInfo(Grid grid, int height)
        {
            this.grid = grid;
            this.height = height;
        }

        public int Height
        {
            get { return height; }
            set
            {
                height = Math.Max(0, value);
                grid.LayoutChanged();
            }
        }

        public object Tag { get; set; }

        /// <summary>The row's current index; -1 once removed.</summary>
        public int Index
        {
            get { return grid.rows.IndexOf(this); }
        }
    }

    /// <summary>A grid column and its width.</summary>
    public class ColumnInfo
    {
        private readonly Grid grid;
        private int width;

        internal ColumnInfo(Grid grid, int width)
        {
            this.grid = grid;
            this.width = width;
        }

        public int Width
        {
            get { return width; }
            set
            {
                width = Math.Max(0, value);
                grid.LayoutChanged();
            }
        }

        public int Index
        {
            get { return grid.columns.IndexOf(this); }
        }
    }

    /// <summary>The rows of a grid. Inserting, removing and moving rows carries the cells, spans
    /// and selection along.</summary>
    public class GridRows
    {
        private readonly Grid grid;

        internal GridRows(Grid grid)
        {
            this.grid = grid;
        }

        public RowInfo this[int index]
        {
            get { return grid.rows[index]; }
        }

        public int Count
        {
            get { return grid.rows.Count; }
        }

        public void Insert(int index)
        {
            grid.InsertRow(index);
        }

        public void Remove(int index)
        {
            grid.RemoveRow(index);
        }

        /// <summary>Moves the row at index from to index to.</summary>
        public void Move(int from, int to)
        {
            grid.MoveRow(from, to);
        }

        public void SetHeight(int index, int height)
        {
            grid.rows[index].Height = height;
        }
    }

    /// <summary>The columns of a grid.</summary>
    public class GridColumns
    {
        private readonly Grid grid;

        internal GridColumns(Grid grid)
        {
            this.grid = grid;
        }

        public ColumnInfo this[int index]
        {
            get { return grid.columns[index]; }
        }

        public int Count
        {
            get { return grid.columns.Count; }
        }

        public void Insert(int index)
        {
            grid.InsertColumn(index);
        }

        public void Remove(int index)
        {
            grid.RemoveColumn(index);
        }
    }

    /// <summary>The positions spanned cells cover.</summary>
    public class SpannedCellReferences
    {
        private readonly Grid grid;

        internal SpannedCellReferences(Grid grid)
        {
            this.grid = grid;
        }

        /// <summary>Brings the covered positions in line with the cells' spans again (the range
        /// names the cells that changed; the whole grid is laid out).</summary>
        public void Update(Range range)
        {
            grid.Reflow();
            grid.Invalidate();
        }
    }
}
