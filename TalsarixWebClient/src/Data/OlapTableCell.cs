using System.Drawing;

namespace Talsarix.WebClient.Data
{
    /// <summary>
    /// A text cell of a table built from an OLAP result, placed by Table.Build; isRowEnd closes
    /// its grid row.
    /// </summary>
    public class OlapTableCell : ITableCell
    {
        public object Value;
        public string textContent;
        public bool isRowEnd;
        public int colSpan = 1;

        public string GetText() { return textContent; }

        public object GetValue() { return Value; }

        public int RowSpan { get { return 1; } }

        public int ColSpan { get { return colSpan; } }

        public bool IsRowEnd { get { return isRowEnd; } }

        public string PictureData { get { return null; } }

        public Size PictureSize { get { return Size.Empty; } }

        public object CellStyle { get { return null; } }
    }
}
