// The Excel host example: does Excel's part for the add-in on the Excel stand-in (stubs/NetOffice) and no more.
// It creates the stand-in's Application and SeldeRia.ExcelAddin, connects them as Excel does, and shows one window:
// the ribbon built from the XML GetCustomUI returned, the active sheet as a grid, File → New/Open/Save/Save As/Close
// through the stand-in's Workbooks, and the add-in's visible task panes docked beside the grid.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using NetOffice.OfficeApi;
using NetOffice.OfficeApi.Enums;
using Excel = NetOffice.ExcelApi;

namespace ExcelHost
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            // The add-in connects to the application, so the application is created first, and the
            // form is built only after Connect so that the ribbon XML, the ribbon object and the
            // task pane factory it reads are already set.
            var app = new Excel.Application();
            var addin = Connect(app);
            Application.Run(new HostForm(app, addin));
            // Application.Run returns when the window closes, so Disconnect runs after the user
            // interface is gone; an exception escaping Run skips it.
            addin.Disconnect();
        }

        /// <summary>Excel starts, loads the add-in (OnConnection, GetCustomUI, onLoad, CTPFactoryAvailable, OnStartupComplete) and opens an empty workbook.</summary>
        public static SeldeRia.ExcelAddin Connect(Excel.Application app)
        {
            var addin = new SeldeRia.ExcelAddin();
            addin.Connect(app);
            // Adding the empty workbook goes through Guard, so any exception it raises is only
            // written to the error stream and Connect still returns the connected add-in.
            Guard("Workbooks.Add", () => app.Workbooks.Add());
            return addin;
        }

        /// <summary>Excel goes on when an add-in's event handler throws: the error is only written out.</summary>
        public static void Guard(string what, Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                // The label passed as what names the call that failed, so each error line shows
                // which event or call it came from.
                Console.Error.WriteLine("ExcelHost: " + what + ": " + ex);
            }
        }
    }

    public class HostForm : Form
    {
        private readonly Excel.Application app;
        private readonly SeldeRia.ExcelAddin addin;
        /// <summary>
        /// Holds only controls that have both an id and an onAction attribute; ClickControl finds
        /// them here by id.
        /// </summary>
        private readonly Dictionary<string, Action> clicks = new Dictionary<string, Action>();
        /// <summary>
        /// Holds one entry for every labelled tab, group and control; RefreshRibbon reruns them
        /// all, so texts from getLabel callbacks change after each click.
        /// </summary>
        private readonly List<Action> relabels = new List<Action>();
        /// <summary>
        /// Each tab's strip is keyed by its id attribute; ShowTab makes exactly one of them
        /// visible.
        /// </summary>
        private readonly Dictionary<string, ToolStrip> tabs = new Dictionary<string, ToolStrip>();
        /// <summary>
        /// Keyed by the contextMenu's idMso; RightClick looks up ContextMenuCell, ContextMenuRow or
        /// ContextMenuColumn here.
        /// </summary>
        private readonly Dictionary<string, ContextMenuStrip> contextMenus = new Dictionary<string, ContextMenuStrip>();
        private readonly ToolStrip tabStrip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
        private readonly ToolStrip sheetTabs = new ToolStrip { Dock = DockStyle.Bottom, GripStyle = ToolStripGripStyle.Hidden };
        /// <summary>
        /// In virtual mode the grid keeps no values: CellValueNeeded reads each shown cell's Text
        /// from the active sheet and CellValuePushed writes edits back.
        /// </summary>
        private readonly DataGridView grid = new DataGridView
        {
            Dock = DockStyle.Fill, VirtualMode = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
            AllowUserToResizeRows = false, RowHeadersWidth = 56, SelectionMode = DataGridViewSelectionMode.CellSelect,
            EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2,
        };
        private readonly Panel body = new Panel { Dock = DockStyle.Fill };
        /// <summary>
        /// Holds the panels built by the last RefreshPanes, so the next refresh can remove and
        /// dispose them before building new ones.
        /// </summary>
        private readonly List<Control> paneHosts = new List<Control>();
        /// <summary>
        /// True while RefreshSheet resizes the grid, so SelectionChanged events raised by the
        /// resizing are not passed to the sheet as user selections.
        /// </summary>
        private bool refreshing;
        /// <summary>
        /// The last ActiveTab value of the add-in's ribbon that was applied; RefreshRibbon switches
        /// tabs only when ActiveTab differs from it.
        /// </summary>
        private string activatedTab;

        public HostForm(Excel.Application app, SeldeRia.ExcelAddin addin)
        {
            this.app = app;
            this.addin = addin;
            Size = new Size(1280, 900);
            // Docking lays out controls from the last added to the first. The menu, added last,
            // sits on top, with the tab buttons below it, the ribbon strips below those, and body
            // filling the rest. Inside body, sheetTabs takes the bottom edge and the grid fills
            // what is left.
            body.Controls.Add(grid);
            body.Controls.Add(sheetTabs);
            Controls.Add(body);
            BuildRibbon();
            Controls.Add(tabStrip);
            Controls.Add(BuildMenu());

            // Grid indices start at 0 and worksheet cells at 1. With no active worksheet the value
            // is null and the cell shows empty.
            grid.CellValueNeeded += (s, e) => e.Value = Sheet?.Cells[e.RowIndex + 1, e.ColumnIndex + 1].Text;
            grid.CellValuePushed += (s, e) => Program.Guard("Range.Value", () => Typed(Cell(e.RowIndex, e.ColumnIndex), e.Value as string));
            grid.SelectionChanged += (s, e) => Program.Guard("Range.Select", SelectInSheet);
            // Header clicks have a negative index and are skipped. The grid starts editing only
            // when app.DoubleClick returns false.
            grid.CellDoubleClick += (s, e) => Program.Guard("DoubleClick", () => { if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && !app.DoubleClick(Cell(e.RowIndex, e.ColumnIndex))) grid.BeginEdit(true); });
            grid.CellMouseClick += (s, e) => Program.Guard("RightClick", () => RightClick(e));

            // Changes to a sheet and activation of a sheet or workbook all redraw the grid. Ui
            // moves the work to the form's thread.
            app.SheetChangeEvent += (sh, target) => Ui(RefreshSheet);
            app.SheetActivateEvent += sh => Ui(RefreshSheet);
            app.WorkbookActivateEvent += wb => Ui(RefreshSheet);
            if (addin.Ribbon != null)
                addin.Ribbon.Changed += (s, e) => Ui(RefreshRibbon);
            if (addin.TaskPaneFactory != null)
                addin.TaskPaneFactory.PanesChanged += (s, e) => Ui(RefreshPanes);
            // Fills the grid, labels and panes once, so the window is correct before any event
            // arrives.
            RefreshAll();
        }

        /// <summary>
        /// Null when there is no active sheet or when the active sheet is not a Worksheet; the
        /// handlers above check for this with ?. and null tests.
        /// </summary>
        private Excel.Worksheet Sheet => app.ActiveSheet as Excel.Worksheet;

        /// <summary>
        /// Converts zero-based grid indices to one-based cells, so Cell(0, 0) is A1 and Cell(2, 1)
        /// is B3.
        /// </summary>
        private Excel.Range Cell(int row, int col) => Sheet.Cells[row + 1, col + 1];

        /// <summary>Events may come from the add-in's worker threads: the window is updated on its own thread.</summary>
        private void Ui(Action action)
        {
            // Before the handle exists BeginInvoke cannot be used, so the action runs at once on
            // the caller's thread. Once the handle exists, calls from other threads are queued
            // with BeginInvoke and are not waited for.
            if (!IsHandleCreated || !InvokeRequired)
                action();
            else
                BeginInvoke(action);
        }

        // ---- the ribbon ----

        private void BuildRibbon()
        {
            // Without ribbon XML, no tabs or context menus are built and the tab strip stays
            // empty.
            if (string.IsNullOrEmpty(addin.RibbonXml))
                return;
            // A null XmlResolver stops LoadXml from fetching external DTDs or entities named in
            // the XML.
            var doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(addin.RibbonXml);
            var ns = new XmlNamespaceManager(doc.NameTable);
            // The ribbon XML uses a default namespace, and XPath can match that namespace only
            // through a prefix, so "c" is bound to the root element's namespace whatever its URI
            // is.
            ns.AddNamespace("c", doc.DocumentElement.NamespaceURI);
            foreach (XmlElement tab in doc.SelectNodes("//c:ribbon/c:tabs/c:tab", ns))
            {
                // Each tab gets its own strip, hidden until ShowTab picks it. Flow layout wraps
                // groups that do not fit on one line.
                var strip = new ToolStrip { LayoutStyle = ToolStripLayoutStyle.Flow, Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden, Visible = false };
                foreach (XmlElement group in tab.SelectNodes("c:group", ns))
                {
                    var title = new ToolStripLabel { Font = new Font(strip.Font, FontStyle.Bold) };
                    Label(group, title);
                    strip.Items.Add(title);
                    foreach (XmlElement e in group.ChildNodes.OfType<XmlElement>())
                        strip.Items.Add(Item(e, false));
                    strip.Items.Add(new ToolStripSeparator());
                }
                string id = tab.GetAttribute("id");
                tabs[id] = strip;
                Controls.Add(strip);
                var button = new ToolStripButton { Tag = id };
                Label(tab, button);
                button.Click += (s, e) => ShowTab(id);
                tabStrip.Items.Add(button);
            }
            foreach (XmlElement menu in doc.SelectNodes("//c:contextMenus/c:contextMenu", ns))
            {
                var strip = new ContextMenuStrip();
                foreach (XmlElement e in menu.ChildNodes.OfType<XmlElement>())
                    strip.Items.Add(Item(e, true));
                // A second contextMenu with the same idMso replaces the first.
                contextMenus[menu.GetAttribute("idMso")] = strip;
            }
            if (tabs.Count > 0)
                ShowTab(tabs.Keys.First());
        }

        /// <summary>A control of the ribbon XML: a button (a checked one for toggleButton/checkBox), or a drop-down for menus, splitButtons and boxes.</summary>
        private ToolStripItem Item(XmlElement e, bool inMenu)
        {
            if (e.LocalName == "separator" || e.LocalName == "menuSeparator")
                return new ToolStripSeparator();
            var kids = e.ChildNodes.OfType<XmlElement>().ToList();
            // Any element with child elements becomes a drop-down whatever its name, for example a
            // menu, a splitButton or a box holding controls.
            if (kids.Count > 0)
            {
                // Inside a drop-down, nested entries must be menu items; at the top level of a
                // strip a drop-down button is used.
                var drop = inMenu ? new ToolStripMenuItem() : (ToolStripDropDownItem)new ToolStripDropDownButton();
                Label(e, drop);
                // The menu inside a splitButton is flattened into the drop-down: a splitButton
                // holding a button and a menu with A and B lists the button, then A, then B.
                foreach (var k in kids.SelectMany(k => k.LocalName == "menu" && e.LocalName == "splitButton" ? k.ChildNodes.OfType<XmlElement>() : new[] { k }))
                    drop.DropDownItems.Add(Item(k, true));
                return drop;
            }
            bool toggle = e.LocalName == "toggleButton" || e.LocalName == "checkBox";
            ToolStripItem item = inMenu ? new ToolStripMenuItem() : (ToolStripItem)new ToolStripButton();
            Label(e, item);
            string id = e.GetAttribute("id"), onAction = e.GetAttribute("onAction");
            // Each item captures its own pressed flag, so a toggle's state lives only in this
            // closure and survives relabelling.
            bool pressed = false;
            Action click = () =>
            {
                // For a toggle, the clicks give true, false, true and so on. For any other control
                // pressed stays false, so it never shows as checked.
                pressed = toggle && !pressed;
                if (item is ToolStripButton button) button.Checked = pressed; else ((ToolStripMenuItem)item).Checked = pressed;
                var control = new IRibbonControl(id, e.GetAttribute("tag"));
                // Toggle and checkBox callbacks get the new pressed state as a second argument, as
                // onAction does for those controls; other controls get only the control.
                Callback(onAction, toggle ? new object[] { control, pressed } : new object[] { control });
                // After every click the sheet, labels and panes are refreshed, so whatever the
                // callback changed is shown.
                RefreshAll();
            };
            item.Click += (s, a) => click();
            if (id.Length > 0 && onAction.Length > 0)
                clicks[id] = click;
            return item;
        }

        /// <summary>The label through the add-in's getLabel callback when the XML names one, else the label attribute.</summary>
        private void Label(XmlElement e, ToolStripItem item)
        {
            Action relabel = () =>
            {
                string getLabel = e.GetAttribute("getLabel");
                string text = getLabel.Length > 0 ? Callback(getLabel, new object[] { new IRibbonControl(e.GetAttribute("id"), e.GetAttribute("tag")) }) as string : null;
                // The text comes from the getLabel result if there is one, else the label
                // attribute, else the id. A getLabel callback that fails or returns a non-string
                // therefore falls back to the attribute.
                item.Text = text ?? (e.HasAttribute("label") ? e.GetAttribute("label") : e.GetAttribute("id"));
            };
            relabel();
            relabels.Add(relabel);
        }

        private object Callback(string name, object[] args)
        {
            try
            {
                return addin.InvokeCallback(name, args);
            }
            catch (Exception ex)
            {
                // A callback invoked through reflection arrives wrapped in
                // TargetInvocationException; unwrapping it shows the add-in's own exception and
                // message.
                var inner = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                Console.Error.WriteLine("ExcelHost: callback " + name + " failed: " + inner);
                MessageBox.Show(this, inner.Message, "ExcelHost: " + name);
                // Returning null lets callers carry on; Label then falls back to the XML
                // attributes.
                return null;
            }
        }

        /// <summary>Clicks a ribbon or context-menu control by id (the "PelraVio2007." prefix may be left out).</summary>
        public void ClickControl(string id)
        {
            // An exact id match is tried first, then the first key ending in "." plus id. When two
            // keys share that ending, only one of them can be reached by the short id.
            string key = clicks.Keys.FirstOrDefault(k => k == id) ?? clicks.Keys.FirstOrDefault(k => k.EndsWith("." + id));
            if (key == null)
                throw new ArgumentException("No ribbon control " + id);
            // Runs the same action as a user click, including the toggle flip and the full
            // refresh.
            clicks[key]();
        }

        private void ShowTab(string id)
        {
            // A null id, or an ActiveTab naming a tab that is not in the XML, leaves the current
            // tab showing.
            if (id == null || !tabs.ContainsKey(id))
                return;
            foreach (var t in tabs)
                t.Value.Visible = t.Key == id;
            foreach (ToolStripButton b in tabStrip.Items)
                b.Checked = (string)b.Tag == id;
        }

        private void RefreshRibbon()
        {
            foreach (var relabel in relabels)
                relabel();
            // ActivateTab switches the tab once; the user may switch back.
            if (addin.Ribbon != null && addin.Ribbon.ActiveTab != activatedTab)
                ShowTab(activatedTab = addin.Ribbon.ActiveTab);
        }

        // ---- the menu: Excel's own file commands ----

        private MenuStrip BuildMenu()
        {
            var file = new ToolStripMenuItem("File");
            file.DropDownItems.Add("New", null, (s, e) => Do(() => app.Workbooks.Add()));
            file.DropDownItems.Add("Open...", null, (s, e) => Do(() =>
            {
                using (var d = new OpenFileDialog { Filter = "Workbooks (*.xlsx;*.xls;*.xlsm)|*.xlsx;*.xls;*.xlsm|All files|*.*" })
                    if (d.ShowDialog(this) == DialogResult.OK)
                        app.Workbooks.Open(d.FileName);
            }));
            file.DropDownItems.Add("Save", null, (s, e) => Do(() => Save(false)));
            file.DropDownItems.Add("Save As...", null, (s, e) => Do(() => Save(true)));
            file.DropDownItems.Add("Close", null, (s, e) => Do(() =>
            {
                var wb = app.ActiveWorkbook;
                if (wb == null)
                    return;
                // A saved workbook closes without asking. Yes saves first, and a cancelled save
                // dialog stops the close. No closes and drops the changes.
                var answer = wb.Saved ? DialogResult.No : MessageBox.Show(this, "Save changes to " + wb.Name + "?", "ExcelHost", MessageBoxButtons.YesNoCancel);
                if (answer == DialogResult.Cancel || (answer == DialogResult.Yes && !Save(false)))
                    return;
                // False because saving was already settled above, so Close itself must not save or
                // ask.
                wb.Close(false);
            }));
            // Closing the form ends Application.Run in Main, which then disconnects the add-in.
            file.DropDownItems.Add("Exit", null, (s, e) => Close());
            var menu = new MenuStrip();
            menu.Items.Add(file);
            return menu;
        }

        /// <summary>Saves the active workbook, asking for a file when it has none (or for Save As); false if the user cancels.</summary>
        private bool Save(bool saveAs)
        {
            var wb = app.ActiveWorkbook;
            if (wb == null)
                return false;
            // An empty Path means the workbook has never been saved to a file, so even plain Save
            // asks for a name.
            if (!saveAs && wb.Path.Length > 0)
            {
                wb.Save();
                return true;
            }
            using (var d = new SaveFileDialog { Filter = "Workbook (*.xlsx)|*.xlsx|All files|*.*", FileName = wb.Name })
            {
                if (d.ShowDialog(this) != DialogResult.OK)
                    return false;
                wb.SaveAs(d.FileName);
                return true;
            }
        }

        /// <summary>
        /// Errors from the user's own menu commands are shown in a message box rather than logged.
        /// The window is refreshed even when the action failed.
        /// </summary>
        private void Do(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "ExcelHost");
            }
            RefreshAll();
        }

        // ---- the sheet ----

        /// <summary>What the user types: a number, a formula, or text (Excel's own reading of an entry).</summary>
        private static void Typed(Excel.Range cell, string text)
        {
            double number;
            // Text starting with "=" is stored as a formula. Numbers are read with the current
            // culture, so "1,5" under a culture with a decimal comma gives 1.5. Empty text sets
            // null and clears the cell.
            if (!string.IsNullOrEmpty(text) && text.StartsWith("="))
                cell.Formula = text;
            else if (double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out number))
                cell.Value = number;
            else
                cell.Value = string.IsNullOrEmpty(text) ? null : text;
        }

        private void SelectInSheet()
        {
            // Skipped during RefreshSheet and when nothing is selected, so that Min and Max below
            // never run on an empty list.
            if (refreshing || Sheet == null || grid.SelectedCells.Count == 0)
                return;
            var cells = grid.SelectedCells.Cast<DataGridViewCell>().ToList();
            // A grid selection need not be a rectangle, so its bounding box is selected: selecting
            // B2 and D5 selects B2:D5.
            Sheet.Range(Cell(cells.Min(c => c.RowIndex), cells.Min(c => c.ColumnIndex)), Cell(cells.Max(c => c.RowIndex), cells.Max(c => c.ColumnIndex))).Select();
        }

        /// <summary>A right click: Excel raises SheetBeforeRightClick, then shows the add-in's cell/row/column context menu.</summary>
        private void RightClick(DataGridViewCellMouseEventArgs e)
        {
            // A click on the top-left corner header, where both indices are -1, is ignored.
            if (e.Button != MouseButtons.Right || Sheet == null || (e.RowIndex < 0 && e.ColumnIndex < 0))
                return;
            // A click on a column header, where the row is -1, targets the whole column; a click
            // on a row header targets the whole row.
            var target = e.RowIndex < 0 ? Cell(0, e.ColumnIndex).EntireColumn : e.ColumnIndex < 0 ? Cell(e.RowIndex, 0).EntireRow : Cell(e.RowIndex, e.ColumnIndex);
            // The current cell moves only when the clicked cell is outside the grid's selection,
            // so a right click inside a multi-cell selection keeps it.
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && !grid[e.ColumnIndex, e.RowIndex].Selected)
                grid.CurrentCell = grid[e.ColumnIndex, e.RowIndex];
            target.Select();
            ContextMenuStrip menu;
            // The add-in's menu is shown only when app.RightClick returns false, and only if the
            // XML defined a menu for that kind of target.
            if (!app.RightClick(target) && contextMenus.TryGetValue(e.RowIndex < 0 ? "ContextMenuColumn" : e.ColumnIndex < 0 ? "ContextMenuRow" : "ContextMenuCell", out menu))
                menu.Show(Cursor.Position);
        }

        private void RefreshAll()
        {
            RefreshSheet();
            RefreshRibbon();
            RefreshPanes();
        }

        private void RefreshSheet()
        {
            refreshing = true;
            try
            {
                var wb = app.ActiveWorkbook;
                Text = wb == null ? "ExcelHost" : wb.Name + " - ExcelHost";
                var ws = Sheet;
                sheetTabs.Items.Clear();
                if (wb != null)
                    foreach (Excel.Worksheet sh in wb.Worksheets)
                    {
                        var s = sh;
                        sheetTabs.Items.Add(new ToolStripButton(sh.Name, null, (o, e) => Do(() => s.Activate())) { Checked = sh == ws });
                    }
                var used = ws?.UsedRange;
                // Shows at least 100 rows and 26 columns, and 20 rows and 5 columns past the used
                // range: a used range starting at row 3 with 200 rows gives 3 + 200 + 20 = 223
                // rows.
                int rows = ws == null ? 0 : Math.Max(100, used.Row + used.Rows.Count + 20);
                int cols = ws == null ? 0 : Math.Max(26, used.Column + used.Columns.Count + 5);
                // Headers are rewritten only when the count changes; otherwise Invalidate alone
                // makes the grid ask CellValueNeeded again for the shown cells.
                if (grid.ColumnCount != cols)
                {
                    grid.ColumnCount = cols;
                    foreach (DataGridViewColumn c in grid.Columns)
                    {
                        c.HeaderText = Excel.Range.ColumnName(c.Index + 1);
                        c.SortMode = DataGridViewColumnSortMode.NotSortable;
                    }
                }
                if (grid.RowCount != rows)
                {
                    grid.RowCount = rows;
                    foreach (DataGridViewRow r in grid.Rows)
                        r.HeaderCell.Value = (r.Index + 1).ToString();
                }
                grid.Invalidate();
            }
            finally
            {
                refreshing = false;
            }
        }

        // ---- the task panes ----

        private void RefreshPanes()
        {
            // Clearing each host first detaches the pane's ContentControl, so disposing the host
            // does not dispose a control the pane keeps and hands out again.
            foreach (var host in paneHosts)
            {
                host.Controls.Clear();
                body.Controls.Remove(host);
                host.Dispose();
            }
            paneHosts.Clear();
            if (addin.TaskPaneFactory == null)
                return;
            // Shows visible panes that belong to no window or to the active window.
            foreach (var pane in addin.TaskPaneFactory.Panes.Where(p => p.Visible && (p.Window == null || p.Window == app.ActiveWindow)))
            {
                // A left dock position docks left; every other position docks right.
                var host = new Panel { Dock = pane.DockPosition == MsoCTPDockPosition.msoCTPDockPositionLeft ? DockStyle.Left : DockStyle.Right, Width = pane.Width };
                pane.ContentControl.Dock = DockStyle.Fill;
                host.Controls.Add(pane.ContentControl);
                // The title is added after the content, so it is docked first at the top and the
                // content fills the space below it.
                host.Controls.Add(new Label { Text = pane.Title, Dock = DockStyle.Top, Font = new Font(Font, FontStyle.Bold) });
                body.Controls.Add(host);
                paneHosts.Add(host);
            }
        }
    }
}
