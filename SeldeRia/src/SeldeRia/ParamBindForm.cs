/*
 * Shows a fixed-size dialog that edits a map from worksheet name to cell addresses in the workbook
 * that was active when it opened. The caller's dictionary is listed in the constructor. Add hides
 * the dialog and asks Excel for a range pick, keeping one entry per sheet. Remove drops the
 * selected entries together with their sheet keys. OK rebuilds Regions from the list and stamps
 * each chosen cell's ID with a serialized empty field if it has none. The workbook is stored only
 * by name and looked up again each time it is used.
 */
using NetOffice.ExcelApi;
using Newtonsoft.Json;
using Talsarix.WebClient.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace SeldeRia
{
    public class ParamBindForm : FormBase
    {
        /// <summary>
        /// Lets HideLazy, which runs on a worker thread, hand Hide to the form's own thread through
        /// Invoke.
        /// </summary>
        private delegate void LazyInvoke();
        private string workbookName;
        /// <summary>
        /// One list entry: a sheet name and a dollar-free address; ToString joins them as
        /// "Sheet1!B3", the full-address form that OK resolves through FromFullAddress.
        /// </summary>
        public class SheetHideRegion
        {
            public string sheet;
            public string region;

            public SheetHideRegion(string sheet, string region)
            {
                this.sheet = sheet;
                this.region = region;
            }
            public SheetHideRegion(Range region)
            {
                
                this.sheet = region.Worksheet.Name;
                // Stripping the absolute markers turns "$B$3" into "B3".
                this.region = region.Address.Replace("$", "");
            }
            public override string ToString()
            {
                return this.sheet + "!" + this.region;
            }
        }

        /// <summary>
        /// Keyed by sheet name. OK replaces it with a new dictionary, so callers should read it
        /// after the dialog closes.
        /// </summary>
        public Dictionary<string, List<string>> Regions;

        /// <summary>
        /// Per sheet, maps an address to a saved interior color; a string value stands for no fill.
        /// It is read when the form closes.
        /// </summary>
        Dictionary<string, Dictionary<string, object>> colorsBackup = new Dictionary<string, Dictionary<string, object>>();

        private IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.ListBox listBoxRegions;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.Button buttonRemove;

        /// <summary>
        /// Each get scans the open workbooks for the stored name and returns null once that
        /// workbook is closed or renamed; the setter needs a non-null workbook.
        /// </summary>
        private Workbook workbook
        {
            get
            {
                foreach (var ekb in ExcelAddin.ThisAddin.Application.Workbooks)
                {
                    NetOffice.ExcelApi.Workbook k = ekb as NetOffice.ExcelApi.Workbook;
                    if (((NetOffice.ExcelApi._Workbook)k).Name == this.workbookName)
                    {
                        return k;
                    }
                }
                return null;
            }
            set
            {
                this.workbookName = value.Name;
            }
        }

        public ParamBindForm(Dictionary<string, List<string>> regions)
        {
            InitializeComponent();
            this.Regions = regions;
            workbook = ExcelAddin.ThisAddin.ActiveWorkbook;
            // Setting minimum and maximum to the designer size stops the dialog from being
            // resized.
            var minMax = this.Size;
            this.MinimumSize = minMax;
            this.MaximumSize = minMax;

            Sheets worksheets = workbook.Worksheets;
            if (regions != null)
            {
                // Walking the worksheets means entries appear in sheet order, and keys naming
                // sheets absent from this workbook are never listed, so OK drops them.
                foreach (var eke in worksheets)
                {
                    Worksheet item = eke as Worksheet;
                    if (regions.ContainsKey(item.Name))
                    {
                        foreach (string region in regions[item.Name])
                        {
                            this.listBoxRegions.Items.Add(new SheetHideRegion(item.Name, region));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The list allows extended multi-selection, so several entries can go at once; the old
        /// index is kept to reselect a neighbour afterwards.
        /// </summary>
        private void buttonRemove_Click(object sender, EventArgs e)
        {
            int index = this.listBoxRegions.SelectedIndex;
            if (this.listBoxRegions.SelectedItems.Count > 0)
            {
                // SelectedItem is the first selected entry; removing it also takes it out of the
                // selection, so the loop ends once nothing is selected.
                while (this.listBoxRegions.SelectedItems.Count > 0)
                {
                    SheetHideRegion her = this.listBoxRegions.SelectedItem as SheetHideRegion;
                    // The whole sheet key is removed, which matches Add storing one region per
                    // sheet.
                    Regions.Remove(her.sheet);
                    this.listBoxRegions.Items.Remove(this.listBoxRegions.SelectedItem);
                }
            }
            // With three items and index 2 removed, two remain and Math.Min(2, 1) gives 1, the new
            // last item; an index of -1 leaves nothing selected.
            index = Math.Min(index, listBoxRegions.Items.Count - 1);
            if (index >= 0)
                listBoxRegions.SelectedIndex = index;
        }

        void HideLazy()
        {
            // The worker waits 200 ms while the UI thread continues into the selection prompt, and
            // only then hides the form.
            Thread.Sleep(200);
            if (this.InvokeRequired)
                this.Invoke(new LazyInvoke(Hide));
            else
                this.Hide();
        }

        public Range ShowRegionSelect(string title, string prompt)
        {
            ExcelAddin.ThisAddin.Application.ActiveWindow.Activate();
            string name = ExcelAddin.ThisAddin.ActiveWorkbook.Name;
            // Type 8 asks Excel for a range reference; on Cancel the call returns false instead of
            // a Range.
            object obj = ExcelAddin.ThisAddin.Application.InputBox(prompt, title, null, null, null, null, null, 8);
            // The picker may leave another workbook active, so the workbook active before the
            // prompt is activated again.
            foreach (var ekb in ExcelAddin.ThisAddin.Application.Workbooks)
            {
                Workbook k = ekb as Workbook;
                if (k.Name == name)
                {
                    k.Activate();
                    break;
                }
            }
            if (obj is bool && !(bool)obj)
                return null;
            return (Range)obj;
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            // The hide runs on a separate thread because the UI thread stays busy inside the
            // prompt.
            new Thread(new ThreadStart(HideLazy)).Start();
            try
            {
                Range areaRange = ShowRegionSelect(SeldaRa.FieldEditControl_SelectCell, "");
                if (areaRange != null)
                {
                    // A pick in another workbook is rejected, since an entry keeps only the sheet
                    // name and is resolved against this form's workbook.
                    var areaBook = areaRange.Worksheet.Parent as Workbook;
                    if (areaBook == null || areaBook.Name != workbookName)
                    {
                        MessageBox.Show(SeldaRa.RegionsForm_RegionInvalid);
                        return;
                    }
                    Range range0 = areaRange;
                    // A multi-cell pick such as "B3:D5" is reduced to its first cell, B3.
                    if (areaRange.Cells.Count > 1)
                        range0 = areaRange.Cells[1];
                    else 
                        range0 = areaRange;

                    SheetHideRegion item = new SheetHideRegion(range0);
                    // A sheet that already has an entry is refused, so each sheet keeps one
                    // region.
                    if (Regions.ContainsKey(item.sheet))
                    {
                        MessageBox.Show(SeldaRa.BindParamOnSheetsError, SeldaRa.System_Tip);
                        return;
                    }                    
                        
                    Regions.Add(item.sheet, new List<string> { item.region });
                    this.listBoxRegions.Items.Insert(this.listBoxRegions.Items.Count, item);
                }
            }
            finally
            {
                // Runs on early returns and exceptions as well, so the dialog always comes back.
                this.Show();
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // The result comes only from the list, so keys for sheets that were not listed are
            // dropped.
            Regions = new Dictionary<string, List<string>>();
            foreach(var o in listBoxRegions.Items)
            {
                SheetHideRegion item = o as SheetHideRegion;
                // Only the first entry per sheet is used; any later ones for the same sheet are
                // skipped.
                if (!Regions.ContainsKey(item.sheet))
                {
                    var list = Regions[item.sheet] = new List<string>();
                    list.Add(item.region);
                    var cellRange = ECharts.EChartsHelper.FromFullAddress(item.ToString());

                    using (var cell = cellRange.Cells.First())
                    {
                        // A cell whose ID is empty gets a new empty field with its row and column,
                        // serialized to JSON; an existing ID is left alone.
                        if (string.IsNullOrEmpty(cell.ID))
                        {
                            var field = ExcelAddin.CreateEmpyField();
                            field.Row = cell.Row;
                            field.Column = cell.Column;
                            cell.ID = JsonConvert.SerializeObject(field);
                            if (cell.Value == null)
                                cell.Value = " ";
                        }

                    }
                }
            }
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// Restores each saved address: a string entry clears the fill, and any other value is
        /// written back as the interior color.
        /// </summary>
        private void RegionsForm_FormClosed(object sender, FormClosedEventArgs e)
        {

            foreach (var kv in colorsBackup)
            {
                NetOffice.ExcelApi.Worksheet worksheet = workbook.Worksheets[kv.Key] as Worksheet;

                foreach (var kv2 in kv.Value)
                {
                    if (kv2.Value is string)
                    {
                        worksheet.Range(kv2.Key).Interior.ColorIndex = NetOffice.ExcelApi.Enums.Constants.xlNone;
                    }
                    else
                    {
                        worksheet.Range(kv2.Key).Interior.Color = kv2.Value;
                    }
                }

            }


        }

        private void listBoxRegions_SelectedIndexChanged(object sender, EventArgs e)
        {

            if (listBoxRegions.SelectedIndex >= 0)
            {
                Worksheet worksheet = workbook.ActiveSheet as Worksheet;
                SheetHideRegion range = this.listBoxRegions.Items[listBoxRegions.SelectedIndex] as SheetHideRegion;
                // The region is selected only when its sheet is the active one, because Select
                // fails on an inactive sheet.
                if (worksheet.Name == range.sheet)
                {
                    worksheet.Range(range.region).Select();
                }
            }

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout, with texts from resources; Cancel closes through its
        /// DialogResult, and OK is the accept button.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParamBindForm));
            this.label1 = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.listBoxRegions = new System.Windows.Forms.ListBox();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // listBoxRegions
            // 
            this.listBoxRegions.FormattingEnabled = true;
            resources.ApplyResources(this.listBoxRegions, "listBoxRegions");
            this.listBoxRegions.Name = "listBoxRegions";
            this.listBoxRegions.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBoxRegions.SelectedIndexChanged += new System.EventHandler(this.listBoxRegions_SelectedIndexChanged);
            // 
            // buttonAdd
            // 
            resources.ApplyResources(this.buttonAdd, "buttonAdd");
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // buttonRemove
            // 
            resources.ApplyResources(this.buttonRemove, "buttonRemove");
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // ParamBindForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonRemove);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.listBoxRegions);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.label1);
            this.Name = "ParamBindForm";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.RegionsForm_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
