// Stands in for the SourceGrid grid library (the grid's selection: free cell, row and column
// selection); written from the project's callers, with only the members they use.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SourceGrid.Selection
{
    /// <summary>The selected cells of a grid and its focused cell (ActivePosition). Selecting a
    /// position selects what the selection mode makes of it: the cell, its row or its column.</summary>
    public abstract class SelectionBase
    {
        private HashSet<Position> cells = new HashSet<Position>();

        protected SelectionBase(GridVirtual grid)
        {
            Grid = grid;
            ActivePosition = Position.Empty;
            EnableMultiSelection = true;
        }

        protected GridVirtual Grid { get; private set; }

        public Position ActivePosition { get; private set; }

        public bool EnableMultiSelection { get; set; }

        internal RangeRegionChangedEventHandler selectionChanged;

        public event RangeRegionChangedEventHandler SelectionChanged
        {
            add { selectionChanged += value; }
            remove { selectionChanged -= value; }
        }

        /// <summary>The range selected for a position.</summary>
        protected abstract IEnumerable<Position> Expand(Position position);

        /// <summary>Moves the focus to the position; resetSelection first clears the selection.
        /// The focused position is selected. An invalid position only clears the focus.</summary>
        public void Focus(Position position, bool resetSelection)
        {
            if (resetSelection)
                cells.Clear();
            if (!Grid.IsValidPosition(position))
            {
                ActivePosition = Position.Empty;
                OnChanged();
                return;
            }
            ActivePosition = position;
            cells.UnionWith(Expand(position));
            Grid.EnsureVisible(position);
            OnChanged();
        }

        /// <summary>Focuses the first cell of the row, selecting only it (by the mode: the row in
        /// row mode).</summary>
        public void FocusRow(int row)
        {
            if (row < 0 || row >= Grid.RowsCount || Grid.ColumnsCount == 0)
                return;
            Focus(new Position(row, Math.Min(Grid.FixedColumns, Grid.ColumnsCount - 1)), true);
        }

        public void SelectCell(Position position, bool select)
        {
            if (!Grid.IsValidPosition(position))
                return;
            Change(Expand(position), select);
        }

        public void SelectRange(Range range, bool select)
        {
            Change(Clip(range).SelectMany(Expand).ToList(), select);
        }

        public void SelectRow(int row, bool select)
        {
            if (row < 0 || row >= Grid.RowsCount || Grid.ColumnsCount == 0)
                return;
            Change(new Range(row, 0, row, Grid.ColumnsCount - 1).Positions(), select);
        }

        public bool IsSelectedCell(Position position)
        {
            return cells.Contains(position);
        }

        /// <summary>Clears the selection; mantainFocus keeps the focused position.</summary>
        public void ResetSelection(bool mantainFocus)
        {
            cells.Clear();
            if (!mantainFocus)
                ActivePosition = Position.Empty;
            OnChanged();
        }

        /// <summary>The selection as ranges: the largest rectangles, taken in row order.</summary>
        public RangeRegion GetSelectionRegion()
        {
            HashSet<Position> left = new HashSet<Position>(cells);
            List<Range> ranges = new List<Range>();
            foreach (Position p in cells.OrderBy(c => c.Row).ThenBy(c => c.Column))
            {
                if (!left.Contains(p))
                    continue;
                int endColumn = p.Column;
                while (left.Contains(new Position(p.Row, endColumn + 1)))
                    endColumn++;
                int endRow = p.Row;
                while (Enumerable.Range(p.Column, endColumn - p.Column + 1).All(c => left.Contains(new Position(endRow + 1, c))))
                    endRow++;
                Range range = new Range(p.Row, p.Column, endRow, endColumn);
                left.ExceptWith(range.Positions());
                ranges.Add(range);
            }
            return new RangeRegion(ranges);
        }

        /// <summary>Follows rows or columns that moved: map gives a position's new place, or
        /// Empty when its row or column was removed.</summary>
        internal void Remap(Func<Position, Position> map)
        {
            int before = cells.Count;
            cells = new HashSet<Position>(cells.Select(map).Where(p => p != Position.Empty));
            if (ActivePosition != Position.Empty)
                ActivePosition = map(ActivePosition);
            if (cells.Count != before)
                OnChanged();
        }

        internal void CopyFrom(SelectionBase other)
        {
            selectionChanged = other.selectionChanged;
            EnableMultiSelection = other.EnableMultiSelection;
        }

        private IEnumerable<Position> Clip(Range range)
        {
            return range.Positions().Where(Grid.IsValidPosition);
        }

        private void Change(IEnumerable<Position> positions, bool select)
        {
            if (select)
                cells.UnionWith(positions);
            else
                cells.ExceptWith(positions);
            OnChanged();
        }

        private void OnChanged()
        {
            Grid.Invalidate();
            if (selectionChanged != null)
                selectionChanged(this, new RangeRegionChangedEventArgs());
        }
    }

    /// <summary>Selects single cells (a spanned cell with all it covers).</summary>
    public class FreeSelection : SelectionBase
    {
        public FreeSelection(GridVirtual grid)
            : base(grid)
        {
        }

        protected override IEnumerable<Position> Expand(Position position)
        {
            Cells.ICell cell = Grid.CellAt(position);
            if (cell == null)
                return new[] { position };
            return cell.Range.Positions().Where(Grid.IsValidPosition);
        }
    }

    /// <summary>Selects whole rows; the header (fixed) rows are not selected.</summary>
    public class RowSelection : SelectionBase
    {
        public RowSelection(GridVirtual grid)
            : base(grid)
        {
        }

        protected override IEnumerable<Position> Expand(Position position)
        {
            if (position.Row < Grid.FixedRows)
                return new Position[0];
            return new Range(position.Row, 0, position.Row, Grid.ColumnsCount - 1).Positions();
        }
    }

    /// <summary>Selects whole columns below the header (fixed) rows.</summary>
    public class ColumnSelection : SelectionBase
    {
        public ColumnSelection(GridVirtual grid)
            : base(grid)
        {
        }

        protected override IEnumerable<Position> Expand(Position position)
        {
            if (position.Column < Grid.FixedColumns || Grid.RowsCount <= Grid.FixedRows)
                return new Position[0];
            return new Range(Grid.FixedRows, position.Column, Grid.RowsCount - 1, position.Column).Positions();
        }
    }
}
