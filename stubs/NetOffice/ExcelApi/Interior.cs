// Stands in for Excel's object model (NetOffice wrapper), written from the project's callers:
// a range's fill colour, kept per cell.
using System;
using System.Linq;

namespace NetOffice.ExcelApi
{
    public class Interior : COMObject
    {
        private readonly Range range;

        internal Interior(Range range)
        {
            this.range = range;
            Parent = range;
        }

        /// <summary>The RGB colour (white, 16777215, when none is set).</summary>
        public object Color
        {
            get { return range.sheet.store.Get(range.Row, range.Column)?.Color ?? 16777215.0; }
            set { Set(c => c.Color = value); }
        }

        /// <summary>The palette index (xlNone, -4142, when none is set).</summary>
        public object ColorIndex
        {
            get { return range.sheet.store.Get(range.Row, range.Column)?.ColorIndex ?? -4142; }
            set { Set(c => c.ColorIndex = Convert.ToInt32(value) == -4142 ? null : value); }
        }

        private void Set(Action<Cell> act)
        {
            foreach (Range a in range.Areas)
                for (int r = a.Row; r <= a.Row2; r++)
                    for (int c = a.Column; c <= a.Col2; c++)
                    {
                        act(range.sheet.store.GetOrAdd(r, c));
                        range.sheet.store.Trim(r, c);
                    }
            range.sheet.workbook.saved = false;
        }
    }
}
