// Stands in for Excel's object model (NetOffice wrapper), written from the project's callers:
// the open workbooks. Add/Open raise NewWorkbook/WorkbookOpen and the (de)activate events;
// files are read in the stand-in's own XML format (see FileFormat.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace NetOffice.ExcelApi
{
    public class Workbooks : COMObject, IEnumerable<Workbook>
    {
        private readonly Application app;
        internal readonly List<Workbook> list = new List<Workbook>();
        private int bookCounter;

        internal Workbooks(Application app)
        {
            this.app = app;
            Parent = app;
        }

        public Application Application => app;
        public int Count => list.Count;

        /// <summary>By 1-based position or by name (as "Book1" or "Report.xlsx").</summary>
        public Workbook this[object Index]
        {
            get
            {
                if (Index is string name)
                {
                    var wb = list.FirstOrDefault(w => string.Equals(w.Name, name, StringComparison.OrdinalIgnoreCase))
                          ?? list.FirstOrDefault(w => string.Equals(System.IO.Path.GetFileNameWithoutExtension(w.Name), name, StringComparison.OrdinalIgnoreCase));
                    if (wb == null)
                        throw new COMException("Subscript out of range", unchecked((int)0x8002000B));
                    return wb;
                }
                int i = Convert.ToInt32(Index);
                if (i < 1 || i > list.Count)
                    throw new COMException("Subscript out of range", unchecked((int)0x8002000B));
                return list[i - 1];
            }
        }

        /// <summary>A new workbook: blank with one sheet, or a copy of the template file's content.</summary>
        public Workbook Add(object Template = null)
        {
            string template = Template as string;
            Workbook wb;
            if (!string.IsNullOrEmpty(template) && File.Exists(template))
            {
                wb = FileFormat.Load(app, template);
                wb.name = System.IO.Path.GetFileNameWithoutExtension(template) + (++bookCounter);
                wb.fullName = null;
            }
            else
            {
                wb = new Workbook(app, "Book" + (++bookCounter));
                wb.AddSheet("Sheet1", null);
            }
            wb.saved = true;
            Register(wb, false);
            return wb;
        }

        /// <summary>Opens a file saved by the stand-in (an open one is only activated). The 14 other arguments of Excel's Open are accepted and ignored.</summary>
        public Workbook Open(string Filename, object UpdateLinks = null, object ReadOnly = null, object Format = null, object Password = null,
            object WriteResPassword = null, object IgnoreReadOnlyRecommended = null, object Origin = null, object Delimiter = null,
            object Editable = null, object Notify = null, object Converter = null, object AddToMru = null, object Local = null, object CorruptLoad = null)
        {
            string full = System.IO.Path.GetFullPath(Filename);
            var open = list.FirstOrDefault(w => string.Equals(w.fullName, full, StringComparison.OrdinalIgnoreCase));
            if (open != null)
            {
                open.Activate();
                return open;
            }
            if (!File.Exists(full))
                throw new COMException("'" + Filename + "' could not be found.", unchecked((int)0x800A03EC));
            var wb = FileFormat.Load(app, full);
            Register(wb, true);
            return wb;
        }

        private void Register(Workbook wb, bool opened)
        {
            list.Add(wb);
            var old = app.activeWorkbook;
            app.activeWorkbook = wb;
            app.Selection = null;
            if (old != null)
                app.RaiseWorkbookDeactivate(old);
            if (opened)
                app.RaiseWorkbookOpen(wb);
            else
                app.RaiseNewWorkbook(wb);
            app.RaiseWorkbookActivate(wb);
        }

        /// <summary>Closes wb: WorkbookDeactivate while its window still counts (when it was active), then the last other workbook activates.</summary>
        internal void Remove(Workbook wb)
        {
            bool wasActive = app.activeWorkbook == wb;
            if (wasActive)
                app.RaiseWorkbookDeactivate(wb);
            list.Remove(wb);
            if (wasActive)
            {
                app.activeWorkbook = null;
                app.Selection = null;
                var next = list.LastOrDefault();
                if (next != null)
                    app.ActivateWorkbook(next);
            }
        }

        public IEnumerator<Workbook> GetEnumerator() => list.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
