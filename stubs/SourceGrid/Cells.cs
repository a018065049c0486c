// Stands in for the SourceGrid grid library (cells and their views); written from the project's
// callers, with only the members they use.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevAge.Drawing;
using SourceGrid.Cells.Controllers;
using SourceGrid.Cells.Editors;

namespace SourceGrid.Cells
{
    /// <summary>A cell placed in a grid. A spanned cell is returned for every position it covers.</summary>
    public interface ICell
    {
        object Value { get; set; }
        object Tag { get; set; }
        string DisplayText { get; }
        string ToolTipText { get; set; }
        bool ResizeEnabled { get; set; }
        Views.IView View { get; set; }
        EditorBase Editor { get; set; }
        ControllerContainer Controller { get; }
        void AddController(ControllerBase controller);
        RowInfo Row { get; }
        ColumnInfo Column { get; }
        int RowSpan { get; set; }
        int ColumnSpan { get; set; }
        Range Range { get; }
        void SetSpan(int rowSpan, int columnSpan);
    }

    /// <summary>A cell holding a value; with an editor it can be edited in place.</summary>
    public class Cell : ICell
    {
        private object value;
        private Views.IView view;
        internal int rowSpan = 1;
        internal int columnSpan = 1;

        public Cell()
            : this(null)
        {
        }

        public Cell(object value)
        {
            this.value = value;
            view = Views.Cell.Default;
            ResizeEnabled = true;
        }

        /// <summary>The editor is the one the editor factory gives for the type.</summary>
        public Cell(object value, Type type)
            : this(value)
        {
            Editor = Factory.Create(type);
        }

        public Cell(object value, EditorBase editor)
            : this(value)
        {
            Editor = editor;
        }

        internal Grid Grid { get; set; }

        public object Value
        {
            get { return value; }
            set
            {
                this.value = value;
                if (Grid != null)
                    Grid.Invalidate();
            }
        }

        public object Tag { get; set; }
        public string ToolTipText { get; set; }

        /// <summary>Whether the user may resize the column at this cell; the grid has no
        /// resizing by mouse, so no cell is resized.</summary>
        public bool ResizeEnabled { get; set; }

        public EditorBase Editor { get; set; }

        public Views.IView View
        {
            get { return view; }
            set
            {
                view = value;
                if (Grid != null)
                    Grid.Invalidate();
            }
        }

        public ControllerContainer Controller { get; private set; }

        public void AddController(ControllerBase controller)
        {
            if (Controller == null)
                Controller = new ControllerContainer();
            Controller.AddController(controller);
        }

        public RowInfo Row { get; internal set; }
        public ColumnInfo Column { get; internal set; }

        public int RowSpan
        {
            get { return rowSpan; }
            set { SetSpan(value, columnSpan); }
        }

        public int ColumnSpan
        {
            get { return columnSpan; }
            set { SetSpan(rowSpan, value); }
        }

        public Range Range
        {
            get
            {
                int row = Row != null ? Row.Index : 0;
                int column = Column != null ? Column.Index : 0;
                return new Range(row, column, row + rowSpan - 1, column + columnSpan - 1);
            }
        }

        /// <summary>Spans the cell over more rows or columns; throws when the span leaves the grid or
        /// would cover another cell.</summary>
        public void SetSpan(int rowSpan, int columnSpan)
        {
            if (rowSpan < 1 || columnSpan < 1)
                throw new ArgumentOutOfRangeException("rowSpan");
            if (Grid != null)
                Grid.ChangeSpan(this, rowSpan, columnSpan);
            else
            {
                this.rowSpan = rowSpan;
                this.columnSpan = columnSpan;
            }
        }

        /// <summary>The text shown: the editor's display string, else the value's ToString.</summary>
        public string DisplayText
        {
            get
            {
                if (Editor != null)
                    return Editor.ValueToDisplayString(value);
                return (value == null ? null : value.ToString()) ?? string.Empty;
            }
        }

        public override string ToString()
        {
            return DisplayText;
        }
    }

    /// <summary>A header cell: shown in the header colours, centred.</summary>
    public class ColumnHeader : Cell
    {
        public ColumnHeader(object value)
            : base(value)
        {
            View = (Views.IView)Views.Cell.Header.Clone();
        }
    }
}

namespace SourceGrid.Cells.Views
{
    /// <summary>How a cell looks. Clone gives an independent copy.</summary>
    public interface IView : ICloneable
    {
        DevAge.Drawing.ContentAlignment TextAlignment { get; set; }
        IBorder Border { get; set; }
    }

    /// <summary>The plain cell look. Default is shared by every new cell, so callers clone it
    /// before changing it for one cell.</summary>
    public class Cell : IView
    {
        public static readonly Cell Default = new Cell();

        internal static readonly Cell Header = new Cell
        {
            BackColor = SystemColors.Control,
            TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter,
            Border = new RectangleBorder(SystemColors.ControlDark, 1)
        };

        public Cell()
        {
            TextAlignment = DevAge.Drawing.ContentAlignment.MiddleLeft;
            Border = new RectangleBorder(Color.LightGray, 1);
        }

        public DevAge.Drawing.ContentAlignment TextAlignment { get; set; }
        public IBorder Border { get; set; }

        /// <summary>Empty colours and a null font take the grid's.</summary>
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public Font Font { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }

        internal void Paint(Graphics graphics, Rectangle rectangle, string text, bool selected, Control grid)
        {
            using (Brush back = new SolidBrush(BackColor.IsEmpty ? grid.BackColor : BackColor))
                graphics.FillRectangle(back, rectangle);
            if (selected)
            {
                using (Brush highlight = new SolidBrush(Color.FromArgb(90, SystemColors.Highlight)))
                    graphics.FillRectangle(highlight, rectangle);
            }
            if (Border != null)
                Border.Draw(graphics, rectangle);

            TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine
                | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix;
            if (TextAlignment == DevAge.Drawing.ContentAlignment.MiddleCenter)
                flags |= TextFormatFlags.HorizontalCenter;
            else if (TextAlignment == DevAge.Drawing.ContentAlignment.MiddleRight)
                flags |= TextFormatFlags.Right;
            Rectangle textArea = Rectangle.Inflate(rectangle, -2, 0);
            TextRenderer.DrawText(graphics, text, Font ?? grid.Font, textArea, ForeColor.IsEmpty ? grid.ForeColor : ForeColor, flags);
        }
    }
}
