// Stands in for Excel's object model (NetOffice wrapper), written from the project's callers:
// a workbook in memory: its sheets, names, custom XML parts and window. Save/SaveAs write the
// stand-in's own XML file (FileFormat.cs) and raise WorkbookBeforeSave/AfterSave; Close raises
// WorkbookBeforeClose; Activate raises WorkbookDeactivate/Activate.
using System;
using System.IO;
using System.Linq;
using NetOffice.OfficeApi;

namespace NetOffice.ExcelApi
{
    public class _Workbook : COMObject
    {
        internal readonly Application app;
        internal string name;
        internal string fullName;
        internal bool saved = true;
        internal readonly Sheets sheets;
        internal Worksheet activeSheet;
        internal readonly Window window;

        internal _Workbook(Application app, string name)
        {
            this.app = app;
            this.name = name;
            Parent = app;
            sheets = new Sheets((Workbook)this);
            Names = new Names((Workbook)this);
            CustomXMLParts = new CustomXMLParts(this);
            window = new Window((Workbook)this);
        }

        public Application Application => app;
        public string Name => name;
        public string FullName => fullName ?? name;
        public string Path => fullName == null ? "" : System.IO.Path.GetDirectoryName(fullName);
        public bool Saved { get { return saved; } set { saved = value; } }
        public Sheets Worksheets => sheets;
        public Sheets Sheets => sheets;
        public object ActiveSheet => activeSheet;
        public Names Names { get; private set; }
        public CustomXMLParts CustomXMLParts { get; private set; }
        public Windows Windows => new Windows(app, new[] { window });

        public void Activate()
        {
            app.ActivateWorkbook((Workbook)this);
        }

        /// <summary>Saves to its file; a workbook never saved (Excel would ask where: SaveAsUI) goes to the current folder as Name.xlsx.</summary>
        public void Save()
        {
            SaveTo(fullName ?? System.IO.Path.Combine(Environment.CurrentDirectory, name + ".xlsx"), fullName == null);
        }

        public void SaveAs(object Filename, object FileFormat = null, object Password = null, object WriteResPassword = null,
            object ReadOnlyRecommended = null, object CreateBackup = null, object AccessMode = null, object ConflictResolution = null,
            object AddToMru = null, object TextCodepage = null, object TextVisualLayout = null, object Local = null)
        {
            string f = Convert.ToString(Filename);
            if (System.IO.Path.GetExtension(f) == "")
                f += ".xlsx";
            SaveTo(System.IO.Path.GetFullPath(f), false);
        }

        /// <summary>Writes the workbook to another file; the workbook keeps its own name, file and Saved state (no events).</summary>
        public void SaveCopyAs(object Filename)
        {
            ExcelApi.FileFormat.Save((Workbook)this, System.IO.Path.GetFullPath(Convert.ToString(Filename)));
        }

        private void SaveTo(string path, bool saveAsUI)
        {
            var wb = (Workbook)this;
            if (app.RaiseWorkbookBeforeSave(wb, saveAsUI))
                return;
            bool ok = false;
            try
            {
                ExcelApi.FileFormat.Save(wb, path);
                fullName = path;
                name = System.IO.Path.GetFileName(path);
                saved = true;
                ok = true;
            }
            finally
            {
                app.RaiseWorkbookAfterSave(wb, ok);
            }
        }

        /// <summary>Closes the workbook (saving first when SaveChanges is true) unless a WorkbookBeforeClose handler cancels.</summary>
        public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null)
        {
            var wb = (Workbook)this;
            if (app.RaiseWorkbookBeforeClose(wb))
                return;
            if (SaveChanges is bool save && save)
            {
                if (Filename is string f && f.Length > 0)
                    SaveAs(f);
                else
                    Save();
            }
            app.Workbooks.Remove(wb);
        }

        /// <summary>There are no external connections to refresh; pivot tables keep their cache.</summary>
        public void RefreshAll() { }

        public event Workbook_NewSheetEventHandler NewSheetEvent;

        internal void RaiseNewSheet(Worksheet sh)
        {
            if (app.EnableEvents)
                NewSheetEvent?.Invoke(sh);
        }

        internal Worksheet AddSheet(string sheetName, Worksheet before)
        {
            var sh = new Worksheet((Workbook)this, sheetName);
            int at = before == null ? sheets.list.Count : sheets.list.IndexOf(before);
            sheets.list.Insert(at, sh);
            if (activeSheet == null)
                activeSheet = sh;
            return sh;
        }

        /// <summary>The sheet named in a reference such as "Sheet1" or "'My Sheet'".</summary>
        internal Worksheet FindSheet(string sheetName)
        {
            sheetName = sheetName.Trim();
            if (sheetName.Length > 1 && sheetName[0] == '\'' && sheetName[sheetName.Length - 1] == '\'')
                sheetName = sheetName.Substring(1, sheetName.Length - 2).Replace("''", "'");
            int bracket = sheetName.LastIndexOf(']');
            if (bracket >= 0)
                sheetName = sheetName.Substring(bracket + 1);
            return sheets.list.FirstOrDefault(s => string.Equals(s.Name, sheetName, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class Workbook : _Workbook
    {
        internal Workbook(Application app, string name) : base(app, name) { }
    }
}
