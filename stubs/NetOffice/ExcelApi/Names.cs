// Stands in for Excel's object model (NetOffice wrapper), written from the project's callers:
// a workbook's defined names.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace NetOffice.ExcelApi
{
    /// <summary>
    /// Keeps a workbook's defined names in one list, found by 1-based position or case-blind name.
    /// </summary>
    public class Names : COMObject, IEnumerable<Name>
    {
        internal readonly Workbook wb;
        internal readonly List<Name> list = new List<Name>();

        internal Names(Workbook wb)
        {
            this.wb = wb;
            Parent = wb;
        }

        public Application Application => wb.app;
        public int Count => list.Count;

        /// <summary>By 1-based position or by name.</summary>
        public Name this[object Index]
        {
            get
            {
                var n = Index is string s ? Find(s, null) : (Convert.ToInt32(Index) >= 1 && Convert.ToInt32(Index) <= list.Count ? list[Convert.ToInt32(Index) - 1] : null);
                if (n == null)
                    throw new COMException("Subscript out of range", unchecked((int)0x8002000B));
                return n;
            }
        }

        /// <summary>Defines (or redefines) a name for a Range or a "=Sheet1!$A$1"-style reference (other text is kept as a constant formula).</summary>
        public Name Add(object Name = null, object RefersTo = null, object Visible = null, object MacroType = null, object ShortcutKey = null,
            object Category = null, object NameLocal = null, object RefersToLocal = null, object CategoryLocal = null,
            object RefersToR1C1 = null, object RefersToR1C1Local = null)
        {
            // Unlike Excel, which rejects an invalid name such as one with a space, this stub does
            // not check the name.
            string name = Convert.ToString(Name ?? NameLocal);
            var n = Find(name, null);
            if (n == null)
            {
                n = new Name(this, name);
                list.Add(n);
            }
            n.RefersTo = RefersTo ?? RefersToLocal;
            if (Visible is bool v)
                n.Visible = v;
            wb.saved = false;
            return n;
        }

        internal Name Add(string name, Range range) => Add(name, (object)range);

        internal Name Find(string name, Worksheet scope) =>
            list.FirstOrDefault(n => string.Equals(n.Name, name, StringComparison.OrdinalIgnoreCase));

        public IEnumerator<Name> GetEnumerator() => list.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
