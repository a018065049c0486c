/*
 * Shows a fixed-size dialog that edits a list of sheet-qualified cell ranges for the workbook that
 * was active when it opened, and returns them grouped by sheet name in Regions once OK is pressed.
 * The constructor fills the list from an existing sheet-to-addresses map. buttonAdd_Click hides
 * the form on a helper thread while Excel's range-picking input box runs, then shows it again.
 * buttonOK_Click writes the grouped map and gives the first cell of each range an ID if it has
 * none. The workbook is always looked up again by its stored name, so each handler works on
 * whatever workbook has that name at that moment.
 */
using NetOffice.ExcelApi;
using Newtonsoft.Json;
using NLog;
using SeldeRia.ECharts;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace SeldeRia
{
    public partial class RegionsHideForm : Talsarix.WebClient.Util.FormBase
    {
        public class SheetHideRegion
        {
            public string sheet;
            public string region;
            public SheetHideRegion(string sheet, string region)
            {
                this.sheet = sheet;
                this.region = region;
            }
            /// <summary>
            /// The address has its '$' signs removed, so "$A$1:$B$3" becomes "A1:B3" and ToString
            /// yields "Sheet1!A1:B3".
            /// </summary>
            public SheetHideRegion(Range region)
            {
                this.sheet = region.Worksheet.Name;
                this.region = region.Address.Replace("$", "");
            }

            public override string ToString()
            {
                return $"{sheet}!{region}";
            }
        }
        private string workbookName;
        /// <summary>
        /// Only the name is stored, and each get scans the open workbooks again, returning null if
        /// none has that name any more.
        /// </summary>
        private Workbook workbook
        {
            get
            {
                var app = ExcelAddin.ThisAddin.Application;
                foreach (Workbook w in app.Workbooks)
                {
                    if (w.Name == workbookName)
                    {
                        return w;
                    }
                }
                return null;
            }
            set
            {
                workbookName = value.Name;
            }
        }
        /// <summary>
        /// Stays null until OK is pressed, so a cancelled dialog leaves it unset.
        /// </summary>
        public Dictionary<string, List<string>> Regions;
        private Dictionary<string, Dictionary<string, Object>> colorsBackup = new Dictionary<string, Dictionary<string, Object>>();

        /// <summary>
        /// Entries are added in the workbook's sheet order, and map entries whose sheet name is not
        /// in the workbook are dropped; a null map gives an empty list.
        /// </summary>
        public RegionsHideForm(Dictionary<string, List<string>> regions)
        {
            InitializeComponent();

            workbook = ExcelAddin.ThisAddin.ActiveWorkbook;
            // Setting equal minimum and maximum sizes stops the user from resizing the form.
            this.MaximumSize = this.MinimumSize = this.Size;

            var worksheets = workbook.Worksheets;
            if (regions != null)
            {
                foreach (Worksheet sheet in worksheets)
                {
                    if (regions.ContainsKey(sheet.Name))
                    {
                        foreach (var region in regions[sheet.Name])
                        {
                            listBoxRegions.Items.Add(new SheetHideRegion(sheet.Name, region));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removing an item also clears its selection, so the loop runs until nothing is selected.
        /// Afterwards the old first selected index is clamped to the new count: with 5 items and
        /// indices 1 and 3 selected, index 1 is selected again among the 3 left, and if the list is
        /// empty, -1 leaves nothing selected.
        /// </summary>
        private void buttonRemove_Click(object sender, EventArgs e)
        {
            var currentIndex = listBoxRegions.SelectedIndex;
            if (listBoxRegions.SelectedItems.Count > 0)
            {

                while (listBoxRegions.SelectedItems.Count > 0)
                {
                    var item = listBoxRegions.SelectedItem;
                    listBoxRegions.Items.Remove(item);
                }
            }

            currentIndex = Math.Min(currentIndex, listBoxRegions.Items.Count - 1);
            if (currentIndex >= 0)
            {
                listBoxRegions.SelectedIndex = currentIndex;
            }
        }
        private delegate void LazyInvoke();
        /// <summary>
        /// After a 200 ms sleep, hides the form, marshalling the call to the UI thread through
        /// Invoke when run off it, as buttonAdd_Click does.
        /// </summary>
        private void HideLazy()
        {
            Thread.Sleep(200);
            if (this.InvokeRequired)
            {
                this.Invoke(new LazyInvoke(this.Hide));
                return;
            }
            this.Hide();
        }

        /// <summary>
        /// Type 8 makes Excel's InputBox return a Range, or false on cancel, which is mapped to
        /// null. The previously active workbook is reactivated afterwards, because the user may
        /// switch workbooks while picking.
        /// </summary>
        public Range ShowRegionSelect(string title, string prompt)
        {
            var app = ExcelAddin.ThisAddin.Application;
            app.ActiveWindow.Activate();
            var activeWorkbookName = ExcelAddin.ThisAddin.ActiveWorkbook.Name;
            var input = app.InputBox(prompt, title, null, null, null, null, null, 8);
            foreach (Workbook w in app.Workbooks)
            {
                if (w.Name == activeWorkbookName)
                {
                    w.Activate();
                    break;
                }
            }
            if (input is bool && (bool)input == false)
            {
                return null;
            }
            return (Range)input;
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            // The hide runs on a separate thread because the UI thread is about to block inside
            // the input box; the finally block shows the form again on every path, including a
            // rejected selection.
            new Thread(HideLazy).Start();
            try
            {
                var region = ShowRegionSelect(SeldaRa.FieldEditControl_SelectCell, "");
                if (region != null)
                {
                    // A selection of several separate areas is rejected, so each entry is one
                    // contiguous block.
                    // A selection in another workbook is rejected too, since an entry keeps only
                    // the sheet name and is resolved against this form's workbook.
                    var regionBook = region.Worksheet.Parent as Workbook;
                    if (region.Areas.Count > 1 || regionBook == null || regionBook.Name != workbookName)
                    {
                        MessageBox.Show(SeldaRa.RegionsForm_RegionInvalid);
                        return;
                    }
                    // Inserting at Count appends, and the same range may be listed more than once.
                    listBoxRegions.Items.Insert(listBoxRegions.Items.Count, new SheetHideRegion(region));
                }
            }
            finally
            {
                this.Show();
            }
        }

        /// <summary>
        /// Entries are grouped by sheet in list order, so duplicates stay in the output lists.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            Regions = new Dictionary<string, List<string>>();
            foreach (SheetHideRegion r in listBoxRegions.Items)
            {
                if (Regions.ContainsKey(r.sheet))
                {
                    var rs = Regions[r.sheet];
                    rs.Add(r.region);
                }
                else
                {
                    var rs = Regions[r.sheet] = new List<string>();
                    rs.Add(r.region);
                }
                // The "sheet!region" text from ToString is resolved back to a Range so that its
                // first cell can be marked.
                var range = EChartsHelper.FromFullAddress(r.ToString());

                using (var the = range.Cells.First<Range>())
                {
                    // A cell that already has an ID keeps it. Otherwise it gets a serialized empty
                    // field carrying its row and column, and an empty cell gets a single space as
                    // its value.
                    if (string.IsNullOrEmpty(the.ID))
                    {
                        var field = ExcelAddin.CreateEmpyField();
                        field.Row = the.Row;
                        field.Column = the.Column;
                        the.ID = JsonConvert.SerializeObject(field);
                        if (the.Value == null)
                        {
                            the.Value = " ";
                        }
                    }
                }
            }
            DialogResult = DialogResult.OK;
        }

        private void RegionsForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            foreach (var sheetBackup in this.colorsBackup)
            {
                var worksheet = this.workbook.Worksheets[sheetBackup.Key] as Worksheet;
                foreach (var colorBackup in sheetBackup.Value)
                {
                    if (colorBackup.Value is string)
                    {
                        worksheet.Range(colorBackup.Key).Interior.ColorIndex = NetOffice.ExcelApi.Enums.Constants.xlNone;
                    }
                    else
                    {
                        worksheet.Range(colorBackup.Key).Interior.Color = colorBackup.Value;
                    }
                }
            }
        }

        /// <summary>
        /// With multi-selection, SelectedIndex is the lowest selected index. The range is selected
        /// only when its sheet is already active, so this never switches sheets.
        /// </summary>
        private void listBoxRegions_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listBoxRegions.SelectedIndex >= 0)
            {
                var worksheet = workbook.ActiveSheet as Worksheet;
                var select = listBoxRegions.Items[listBoxRegions.SelectedIndex] as SheetHideRegion;
                if (worksheet.Name == select.sheet)
                {
                    worksheet.Range(select.region).Select();
                }
            }
        }
    }
}
