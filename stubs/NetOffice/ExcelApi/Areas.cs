// Stands in for Excel's object model (NetOffice wrapper), written from the project's callers:
// the rectangles of a multi-area range such as "A1:B2,C3".
using System.Collections;
using System.Collections.Generic;

namespace NetOffice.ExcelApi
{
    public class Areas : COMObject, IEnumerable
    {
        private readonly List<Range> list;

        internal Areas(Range parent, List<Range> list)
        {
            Parent = parent;
            this.list = list;
        }

        public int Count => list.Count;
        public Range this[int Index] => list[Index - 1];
        public IEnumerator GetEnumerator() => list.GetEnumerator();
    }
}
