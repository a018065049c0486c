// Stands in for Excel's object model (NetOffice wrapper), written from the project's callers:
// a workbook's sheets (all worksheets here). Add raises the workbook's NewSheet event and activates the new sheet.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace NetOffice.ExcelApi
{
    public class Sheets : COMObject, IEnumerable
    {
        private readonly Workbook wb;
        internal readonly List<Worksheet> list = new List<Worksheet>();

        internal Sheets(Workbook wb)
        {
            this.wb = wb;
            Parent = wb;
        }

        public Application Application => wb.app;
        public int Count => list.Count;

        /// <summary>By 1-based position or by name.</summary>
        public object this[object Index]
        {
            get
            {
                Worksheet sh = Index is string name
                    ? list.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase))
                    : (Convert.ToInt32(Index) >= 1 && Convert.ToInt32(Index) <= list.Count ? list[Convert.ToInt32(Index) - 1] : null);
                if (sh == null)
                    throw new COMException("Subscript out of range", unchecked((int)0x8002000B));
                return sh;
            }
        }

        /// <summary>Adds Count new sheets before Before (or after After; default: before the active sheet) and activates the last one.</summary>
        public object Add(object Before = null, object After = null, object Count = null, object Type = null)
        {
            int n = Count == null || Count == System.Type.Missing ? 1 : Convert.ToInt32(Count);
            Worksheet added = null;
            for (int i = 0; i < n; i++)
            {
                Worksheet before = Before as Worksheet;
                if (before == null && After is Worksheet after)
                {
                    int at = list.IndexOf(after) + 1;
                    before = at < list.Count ? list[at] : null;
                }
                else if (before == null && After == null)
                    before = wb.activeSheet;
                int k = list.Count + 1;
                while (list.Any(s => string.Equals(s.Name, "Sheet" + k, StringComparison.OrdinalIgnoreCase)))
                    k++;
                added = wb.AddSheet("Sheet" + k, before);
                wb.saved = false;
                wb.RaiseNewSheet(added);
                added.Activate();
            }
            return added;
        }

        public IEnumerator GetEnumerator() => list.ToList().GetEnumerator();
    }
}
