// Stands in for Excel's object model (NetOffice wrapper), written from the project's callers:
// the in-memory Excel application. It holds the open workbooks, the active workbook/sheet/selection,
// the option flags, and raises the Application events (only while EnableEvents is true) from the
// operations that cause them.
//
// Host API (what a program playing Excel calls besides the object model):
//   new Application()                          an empty Excel (no workbook yet; call Workbooks.Add()/Open(f));
//   range.Value = v / range.Formula = f        a typed cell (raises SheetChange);
//   range.Select()                             a click/selection (raises SheetSelectionChange);
//   sheet.Activate() / workbook.Activate()     tab or window switches (raise the (de)activate events);
//   app.DoubleClick(range) / app.RightClick(range)  raise SheetBefore(DoubleClick|RightClick); return Cancel;
//   app.InputBoxHandler                        answers InputBox (else InputBox returns false, as on Cancel);
//   app.Macros["Name"] = args => result        what Run("book!Name", args...) invokes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using NetOffice.ExcelApi.Enums;

namespace NetOffice.ExcelApi
{
    public class _Application : COMObject
    {
        internal Workbook activeWorkbook;
        /// <summary>What Range.Copy()/Shape.Copy() put aside for Worksheet.Paste().</summary>
        internal object clipboard;
        private Workbooks workbooks;
        private object selection;

        internal _Application()
        {
            workbooks = new Workbooks((Application)this);
            AutoCorrect = new AutoCorrect();
            ErrorCheckingOptions = new ErrorCheckingOptions();
            SpellingOptions = new SpellingOptions();
        }

        internal Application App => (Application)this;

        public Application Application => App;
        public Workbooks Workbooks => workbooks;
        public Workbook ActiveWorkbook => activeWorkbook;
        public object ActiveSheet => activeWorkbook?.ActiveSheet;
        public Range ActiveCell => (activeWorkbook?.ActiveSheet as Worksheet)?.activeCell;
        public Window ActiveWindow => activeWorkbook?.window;
        public Chart ActiveChart { get; internal set; }

        /// <summary>The selected object: the active sheet's selected Range, or a Picture/Shape/ChartArea set by those objects.</summary>
        public object Selection
        {
            get { return selection ?? (activeWorkbook?.ActiveSheet as Worksheet)?.selection; }
            internal set { selection = value; }
        }

        private OfficeApi.CommandBars commandBars;
        private AddIns addIns;
        private VBIDEApi.VBE vbe;
        public OfficeApi.CommandBars CommandBars => commandBars ?? (commandBars = new OfficeApi.CommandBars(App));
        public AddIns AddIns2 => addIns ?? (addIns = new AddIns(App));
        public VBIDEApi.VBE VBE => vbe ?? (vbe = new VBIDEApi.VBE(App));

        public Windows Windows => new Windows(App, workbooks.Select(w => w.window));

        public string Version => "15.0";
        public string Path => System.IO.Path.GetDirectoryName(typeof(Application).Assembly.Location);
        public string Caption { get; set; } = "Microsoft Excel";
        public bool ScreenUpdating { get; set; } = true;
        public bool EnableEvents { get; set; } = true;
        public bool DisplayAlerts { get; set; } = true;
        public XlCalculation Calculation { get; set; } = XlCalculation.xlCalculationAutomatic;
        public AutoCorrect AutoCorrect { get; private set; }
        public ErrorCheckingOptions ErrorCheckingOptions { get; private set; }
        public SpellingOptions SpellingOptions { get; private set; }

        /// <summary>There is no calculation engine: formula cells show no value.</summary>
        public void CalculateFull() { }

        public Names Names => activeWorkbook?.Names;

        /// <summary>A range of the active sheet, or "Sheet!A1" / a defined name of the active workbook.</summary>
        public Range Range(object Cell1, object Cell2 = null)
        {
            var sheet = ActiveSheet as Worksheet;
            if (sheet == null)
                throw new COMException("No active sheet", unchecked((int)0x800A03EC));
            return sheet.Range(Cell1, Cell2);
        }

        public Range Intersect(Range Arg1, Range Arg2, params Range[] more)
        {
            Range result = ExcelApi.Range.Intersect(Arg1, Arg2);
            foreach (var r in more)
                result = result == null ? null : ExcelApi.Range.Intersect(result, r);
            return result;
        }

        /// <summary>Converts cell references in a formula between A1 and R1C1 styles (relative ones against RelativeTo or the active cell).</summary>
        public object ConvertFormula(object Formula, XlReferenceStyle FromReferenceStyle, object ToReferenceStyle = null, object ToAbsolute = null, object RelativeTo = null)
        {
            string f = Formula as string ?? Convert.ToString(Formula);
            var to = ToReferenceStyle is XlReferenceStyle s ? s : FromReferenceStyle;
            if (to == FromReferenceStyle)
                return f;
            var rel = RelativeTo as Range ?? ActiveCell;
            int baseRow = rel?.Row ?? 1, baseCol = rel?.Column ?? 1;
            if (FromReferenceStyle == XlReferenceStyle.xlR1C1)
            {
                return Regex.Replace(f, @"(?<![A-Za-z0-9_.])R(\[-?\d+\]|\d+)?C(\[-?\d+\]|\d+)?(?![A-Za-z0-9_(\[])", m =>
                {
                    bool absR = !m.Groups[1].Value.StartsWith("["), absC = !m.Groups[2].Value.StartsWith("[");
                    int r = Part(m.Groups[1].Value, baseRow), c = Part(m.Groups[2].Value, baseCol);
                    return (absC ? "$" : "") + ExcelApi.Range.ColumnName(c) + (absR ? "$" : "") + r;
                });
            }
            return Regex.Replace(f, @"(?<![A-Za-z0-9_.])(\$?)([A-Za-z]{1,3})(\$?)(\d+)(?![A-Za-z0-9_(])", m =>
            {
                int c = ExcelApi.Range.ColumnNumber(m.Groups[2].Value), r = int.Parse(m.Groups[4].Value);
                string rs = m.Groups[3].Value == "$" ? "R" + r : (r == baseRow ? "R" : "R[" + (r - baseRow) + "]");
                string cs = m.Groups[1].Value == "$" ? "C" + c : (c == baseCol ? "C" : "C[" + (c - baseCol) + "]");
                return rs + cs;
            });
        }

        private static int Part(string s, int basis)
        {
            if (s.Length == 0)
                return basis;
            if (s.StartsWith("["))
                return basis + int.Parse(s.Trim('[', ']'));
            return int.Parse(s);
        }

        /// <summary>Answers InputBox: (prompt, title, default, type) → the value, a Range for Type 8, or false for Cancel.</summary>
        public Func<string, string, object, int, object> InputBoxHandler { get; set; }

        public object InputBox(string Prompt, object Title = null, object Default = null, object Left = null, object Top = null,
            object HelpFile = null, object HelpContextID = null, object Type = null)
        {
            var handler = InputBoxHandler;
            if (handler == null)
                return false;
            int type = Type == null || Type == System.Type.Missing ? 2 : Convert.ToInt32(Type);
            return handler(Prompt, Title as string ?? "", Default, type) ?? false;
        }

        /// <summary>The macros Run can call, by name ("Macro" or "Book.xlam!Macro"); each gets Run's arguments.</summary>
        public Dictionary<string, Func<object[], object>> Macros { get; } = new Dictionary<string, Func<object[], object>>(StringComparer.OrdinalIgnoreCase);

        public object Run(object Macro, params object[] args)
        {
            string name = Convert.ToString(Macro);
            Func<object[], object> macro;
            if (!Macros.TryGetValue(name, out macro))
            {
                int bang = name.LastIndexOf('!');
                if (bang < 0 || !Macros.TryGetValue(name.Substring(bang + 1), out macro))
                    throw new COMException("Cannot run the macro '" + name + "'. The macro may not be available in this workbook or all macros may be disabled.", unchecked((int)0x800A03EC));
            }
            return macro(args ?? new object[0]);
        }

        /// <summary>Releases every object handed out by this Excel (not this Application itself).</summary>
        public void DisposeChildInstances(bool disposeEventBinding)
        {
            foreach (var o in Factory.Snapshot())
                if (!ReferenceEquals(o, this))
                    o.Dispose();
        }

        // ---- host actions ----

        /// <summary>The user double-clicks a cell: raises SheetBeforeDoubleClick and returns its Cancel.</summary>
        public bool DoubleClick(Range target)
        {
            bool cancel = false;
            if (EnableEvents)
                SheetBeforeDoubleClickEvent?.Invoke(target.Worksheet, target, ref cancel);
            return cancel;
        }

        /// <summary>The user right-clicks a cell: raises SheetBeforeRightClick and returns its Cancel.</summary>
        public bool RightClick(Range target)
        {
            bool cancel = false;
            if (EnableEvents)
                SheetBeforeRightClickEvent?.Invoke(target.Worksheet, target, ref cancel);
            return cancel;
        }

        // ---- events ----

        public event Application_WorkbookNewChartEventHandler WorkbookNewChartEvent;
        public event Application_NewWorkbookEventHandler NewWorkbookEvent;
        public event Application_WorkbookOpenEventHandler WorkbookOpenEvent;
        public event Application_SheetSelectionChangeEventHandler SheetSelectionChangeEvent;
        public event Application_WorkbookBeforeCloseEventHandler WorkbookBeforeCloseEvent;
        public event Application_WorkbookBeforeSaveEventHandler WorkbookBeforeSaveEvent;
        public event Application_SheetBeforeDoubleClickEventHandler SheetBeforeDoubleClickEvent;
        public event Application_WorkbookAfterSaveEventHandler WorkbookAfterSaveEvent;
        public event Application_WorkbookDeactivateEventHandler WorkbookDeactivateEvent;
        public event Application_WorkbookActivateEventHandler WorkbookActivateEvent;
        public event Application_SheetActivateEventHandler SheetActivateEvent;
        public event Application_SheetDeactivateEventHandler SheetDeactivateEvent;
        public event Application_SheetChangeEventHandler SheetChangeEvent;
        public event Application_SheetBeforeRightClickEventHandler SheetBeforeRightClickEvent;

        internal void RaiseWorkbookNewChart(Workbook wb, Chart ch) { if (EnableEvents) WorkbookNewChartEvent?.Invoke(wb, ch); }
        internal void RaiseNewWorkbook(Workbook wb) { if (EnableEvents) NewWorkbookEvent?.Invoke(wb); }
        internal void RaiseWorkbookOpen(Workbook wb) { if (EnableEvents) WorkbookOpenEvent?.Invoke(wb); }
        internal void RaiseSheetSelectionChange(Worksheet sh, Range target) { if (EnableEvents) SheetSelectionChangeEvent?.Invoke(sh, target); }
        internal bool RaiseWorkbookBeforeClose(Workbook wb)
        {
            bool cancel = false;
            if (EnableEvents)
                WorkbookBeforeCloseEvent?.Invoke(wb, ref cancel);
            return cancel;
        }
        internal bool RaiseWorkbookBeforeSave(Workbook wb, bool saveAsUI)
        {
            bool cancel = false;
            if (EnableEvents)
                WorkbookBeforeSaveEvent?.Invoke(wb, saveAsUI, ref cancel);
            return cancel;
        }
        internal void RaiseWorkbookAfterSave(Workbook wb, bool success) { if (EnableEvents) WorkbookAfterSaveEvent?.Invoke(wb, success); }
        internal void RaiseWorkbookDeactivate(Workbook wb) { if (EnableEvents) WorkbookDeactivateEvent?.Invoke(wb); }
        internal void RaiseWorkbookActivate(Workbook wb) { if (EnableEvents) WorkbookActivateEvent?.Invoke(wb); }
        internal void RaiseSheetActivate(Worksheet sh) { if (EnableEvents) SheetActivateEvent?.Invoke(sh); }
        internal void RaiseSheetDeactivate(Worksheet sh) { if (EnableEvents) SheetDeactivateEvent?.Invoke(sh); }
        internal void RaiseSheetChange(Worksheet sh, Range target) { if (EnableEvents) SheetChangeEvent?.Invoke(sh, target); }

        /// <summary>Makes wb the active workbook, raising WorkbookDeactivate on the previous one and WorkbookActivate on wb.</summary>
        internal void ActivateWorkbook(Workbook wb)
        {
            if (activeWorkbook == wb)
                return;
            var old = activeWorkbook;
            activeWorkbook = wb;
            selection = null;
            if (old != null)
                RaiseWorkbookDeactivate(old);
            if (wb != null)
                RaiseWorkbookActivate(wb);
        }
    }

    public class Application : _Application
    {
        public Application() { }
    }
}
