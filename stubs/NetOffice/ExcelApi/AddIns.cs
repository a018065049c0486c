// Stands in for Excel's object model (NetOffice wrapper), written from the project's callers:
// Application.AddIns2, the add-in workbooks (.xlam/.xla) Excel knows; here those open in Workbooks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace NetOffice.ExcelApi
{
    public class AddIns : COMObject, IEnumerable<AddIn>
    {
        private readonly Application app;

        public AddIns(Application app)
        {
            this.app = app;
            Parent = app;
        }

        private List<AddIn> Items
        {
            get
            {
                return app.Workbooks.Cast<Workbook>()
                    .Where(wb => wb.Name.EndsWith(".xlam", StringComparison.OrdinalIgnoreCase) || wb.Name.EndsWith(".xla", StringComparison.OrdinalIgnoreCase))
                    .Select(wb => new AddIn(this, wb.Name, wb.FullName)).ToList();
            }
        }

        public int Count => Items.Count;

        public IEnumerator<AddIn> GetEnumerator() => Items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class AddIn : COMObject
    {
        internal AddIn(AddIns parent, string name, string fullName)
        {
            Parent = parent;
            Name = name;
            FullName = fullName;
        }

        public string Name { get; private set; }
        public string FullName { get; private set; }
        /// <summary>Listed add-ins are the open ones.</summary>
        public bool IsOpen => true;
    }
}
