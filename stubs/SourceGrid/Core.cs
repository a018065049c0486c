// Stands in for the SourceGrid grid library (positions, ranges, selection regions, grid events and
// enums); written from the project's callers, with only the members they use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace SourceGrid
{
    public enum GridSelectionMode
    {
        Cell,
        Row,
        Column
    }

    public enum CellOptimizeMode
    {
        ForRows
    }

    /// <summary>Which modifier keys change a mouse selection: Ctrl adds or removes a cell, Shift
    /// selects from the focused cell to the clicked one.</summary>
    [Flags]
    public enum GridSpecialKeys
    {
        None = 0,
        CtrlMouseSelection = 1,
        ShiftMouseSelection = 2
    }

    /// <summary>What starts editing a cell that has an editor.</summary>
    [Flags]
    public enum EditableMode
    {
        None = 0,
        Focus = 1,
        SingleClick = 2,
        DoubleClick = 4,
        AnyKey = 8,
        F2Key = 16,
        Default = DoubleClick | AnyKey | F2Key
    }

    /// <summary>A cell position; Empty (-1, -1) is no position.</summary>
    public struct Position : IEquatable<Position>
    {
        public static readonly Position Empty = new Position(-1, -1);

        public Position(int row, int column)
        {
            Row = row;
            Column = column;
        }

        public int Row { get; private set; }
        public int Column { get; private set; }

        public bool Equals(Position other)
        {
            return Row == other.Row && Column == other.Column;
        }

        public override bool Equals(object obj)
        {
            return obj is Position && Equals((Position)obj);
        }

        public override int GetHashCode()
        {
            return Row * 7919 + Column;
        }

        public static bool operator ==(Position a, Position b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(Position a, Position b)
        {
            return !a.Equals(b);
        }

        public override string ToString()
        {
            return Row + ";" + Column;
        }
    }

    /// <summary>A rectangle of cells, Start the top-left and End the bottom-right position
    /// (both included).</summary>
    public struct Range
    {
        public Range(int startRow, int startColumn, int endRow, int endColumn)
        {
            Start = new Position(Math.Min(startRow, endRow), Math.Min(startColumn, endColumn));
            End = new Position(Math.Max(startRow, endRow), Math.Max(startColumn, endColumn));
        }

        public Range(Position start, Position end)
            : this(start.Row, start.Column, end.Row, end.Column)
        {
        }

        public Position Start { get; private set; }
        public Position End { get; private set; }

        public int RowsCount
        {
            get { return End.Row - Start.Row + 1; }
        }

        public int ColumnsCount
        {
            get { return End.Column - Start.Column + 1; }
        }

        public bool Contains(Position position)
        {
            return position.Row >= Start.Row && position.Row <= End.Row
                && position.Column >= Start.Column && position.Column <= End.Column;
        }

        public static Range From(Position start, int rowsCount, int columnsCount)
        {
            return new Range(start.Row, start.Column, start.Row + rowsCount - 1, start.Column + columnsCount - 1);
        }

        public static Range FromPosition(Position position)
        {
            return new Range(position, position);
        }

        internal IEnumerable<Position> Positions()
        {
            for (int r = Start.Row; r <= End.Row; r++)
                for (int c = Start.Column; c <= End.Column; c++)
                    yield return new Position(r, c);
        }
    }

    /// <summary>A list of ranges, as the selection hands them out: ordered by start row, then
    /// column.</summary>
    public class RangeRegion : IEnumerable<Range>
    {
        private readonly List<Range> ranges;

        internal RangeRegion(IEnumerable<Range> ranges)
        {
            this.ranges = ranges.ToList();
        }

        public Range this[int index]
        {
            get { return ranges[index]; }
        }

        public int Count
        {
            get { return ranges.Count; }
        }

        public bool Contains(Position position)
        {
            return ranges.Any(r => r.Contains(position));
        }

        /// <summary>Every row that a range of the region covers, ascending.</summary>
        public int[] GetRowsIndex()
        {
            return ranges.SelectMany(r => Enumerable.Range(r.Start.Row, r.RowsCount)).Distinct().OrderBy(i => i).ToArray();
        }

        public IEnumerator<Range> GetEnumerator()
        {
            return ranges.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class RangeRegionChangedEventArgs : EventArgs
    {
    }

    public delegate void RangeRegionChangedEventHandler(object sender, RangeRegionChangedEventArgs e);

    /// <summary>Raised after the grid painted its cells; DrawingRange is the range painted.</summary>
    public class RangePaintEventArgs : EventArgs
    {
        public RangePaintEventArgs(Range drawingRange, DevAge.Drawing.GraphicsCache graphicsCache)
        {
            DrawingRange = drawingRange;
            GraphicsCache = graphicsCache;
        }

        public Range DrawingRange { get; private set; }
        public DevAge.Drawing.GraphicsCache GraphicsCache { get; private set; }
    }

    public delegate void RangePaintEventHandler(GridVirtual sender, RangePaintEventArgs e);

    /// <summary>The grid, position and cell a controller event is about. For a spanned cell the
    /// position is the cell's top-left position.</summary>
    public struct CellContext
    {
        public CellContext(GridVirtual grid, Position position, Cells.ICell cell)
        {
            Grid = grid;
            Position = position;
            Cell = cell;
        }

        public GridVirtual Grid { get; private set; }
        public Position Position { get; private set; }
        public Cells.ICell Cell { get; private set; }

        public Range CellRange
        {
            get { return Cell != null ? Cell.Range : Range.FromPosition(Position); }
        }
    }
}

namespace SourceGrid.Exceptions
{
    public class SourceGridException : Exception
    {
        public SourceGridException(string message)
            : base(message)
        {
        }
    }
}
