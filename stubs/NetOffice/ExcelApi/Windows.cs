// Stands in for Excel's object model (NetOffice wrapper), written from the project's callers:
// the open workbook windows (one per workbook).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace NetOffice.ExcelApi
{
    public class Windows : COMObject, IEnumerable<Window>
    {
        private readonly List<Window> list;

        internal Windows(Application app, IEnumerable<Window> windows)
        {
            Parent = app;
            list = windows.ToList();
        }

        public int Count => list.Count;
        public Window this[object Index] => Index is string s ? list.First(w => w.Caption == s) : list[System.Convert.ToInt32(Index) - 1];
        public IEnumerator<Window> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
