/*
 * Lists the active sheet's cells whose dataset field carries send data and lets the user jump to,
 * edit or clear each one. FillList scans the used range, reads each cell's field from its ID, and
 * stores the sheet-qualified address in each row's Tag. Selection, edit and delete all reach the
 * cell again through that Tag. Edit and delete change the field's CellSendData, write the whole
 * field back into the cell's ID as JSON, and rebuild the list.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using NetOffice.ExcelApi;
using Newtonsoft.Json;
using SeldeRia.ECharts;
using SeldeRia.Helper;
using Talsarix.WebClient.Util;

namespace SeldeRia.TransferValue
{
    /// <summary>
    /// 传值管理: lists the active sheet's cells that carry send data (DatasetField.CellSendData),
    /// jumps to a cell on selection, and edits or clears its setting with CellTransferValueForm.
    /// CellTransferManagerScriptHelper hands the page script the same services as
    /// CellTransferScriptHelper.
    /// </summary>
    public partial class CellTransferManagerForm : FormBase
    {
        public CellTransferManagerForm()
        {
            InitializeComponent();
            // The designer leaves this header blank, so its caption comes from resources here.
            columnAddress.Text = SeldaRa.CellTransferManagerForm_FieldAddress;
        }

        private Worksheet Sheet
        {
            get { return ExcelAddin.ThisAddin.ActiveWorkbook.ActiveSheet as Worksheet; }
        }

        private void CellTransferManagerForm_Load(object sender, EventArgs e)
        {
            FillList();
        }

        private void FillList()
        {
            listViewCells.Items.Clear();
            foreach (Range cell in SheetHelper.GetSheetUsedRange(Sheet))
            {
                // Cells without an ID are skipped before any field lookup.
                if (string.IsNullOrEmpty(cell.ID))
                {
                    continue;
                }
                DatasetField field = CellHelper.GetDatasetFieldByCell(cell);
                if (field != null && !string.IsNullOrEmpty(field.CellSendData))
                {
                    // The shown address drops the $ signs, so "$B$2" shows as "B2", while the Tag
                    // keeps "Sheet1!$B$2" for ActiveSelectCell and the edit and delete handlers.
                    listViewCells.Items.Add(new ListViewItem(new[] { cell.Address.Replace("$", ""), field.CellSendData }) { Tag = Sheet.Name + "!" + cell.Address });
                }
            }
        }

        private string SelectedAddress
        {
            // Null unless exactly one row is selected, which also covers the empty selection seen
            // while the selection changes.
            get { return listViewCells.SelectedItems.Count == 1 ? listViewCells.SelectedItems[0].Tag as string : null; }
        }

        private void listViewCells_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (SelectedAddress != null)
            {
                ActiveSelectCell(SelectedAddress);
            }
        }

        /// <summary>
        /// Selects a cell given as "Sheet1!$B$2", activating its sheet first.
        /// </summary>
        public void ActiveSelectCell(string address)
        {
            CellRange pos = EChartsHelper.FromFullAddress(address);
            if (!pos.IsAddressExist)
            {
                return;
            }
            (ExcelAddin.ThisAddin.ActiveWorkbook.Worksheets[pos.WorksheetName] as Worksheet).Activate();
            pos.Cells.Select();
        }

        private void buttonEdit_Click(object sender, EventArgs e)
        {
            string address = SelectedAddress;
            if (address == null)
            {
                return;
            }
            Range cell = EChartsHelper.FromFullAddress(address).Cells;
            DatasetField field = CellHelper.GetDatasetFieldByCell(cell);
            using (var form = new CellTransferValueForm(field.CellSendData))
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // Only CellSendData is replaced; the field's other properties go back into the
                    // JSON unchanged.
                    field.CellSendData = form.CellJson;
                    cell.ID = JsonConvert.SerializeObject(field);
                    // Rebuilding shows the new text, and drops the cell if the setting came back
                    // empty.
                    FillList();
                }
            }
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            string address = SelectedAddress;
            if (address == null || MessageBox.Show(SeldaRa.SSReportTree_Delete_Tip + "?", SeldaRa.System_Tip, MessageBoxButtons.YesNo) != DialogResult.Yes)
            {
                return;
            }
            Range cell = EChartsHelper.FromFullAddress(address).Cells;
            DatasetField field = CellHelper.GetDatasetFieldByCell(cell);
            // FillList leaves out fields with empty CellSendData, so the cell disappears after the
            // rebuild.
            field.CellSendData = string.Empty;
            cell.ID = JsonConvert.SerializeObject(field);
            FillList();
        }

        /// <summary>
        /// 获取输出参数, as CellTransferValueForm gives them.
        /// </summary>
        public string GetOutputParameters()
        {
            // A temporary form is created only to supply its parameter list and is disposed right
            // after.
            using (var form = new CellTransferValueForm(null))
            {
                return form.GetOutputParameters();
            }
        }

        /// <summary>
        /// Lets the user pick one cell while this form hides; "Sheet1!$B$2", or "" on cancel.
        /// </summary>
        public string selectRelatedCell(string address = "")
        {
            new Thread(HideLazy).Start();
            try
            {
                while (true)
                {
                    Range cell = WordAddInBase.Util.SelectCellBoxUtil.ShowSelectParentCellBox(SeldaRa.FieldEditControl_SelectCell, SeldaRa.ControlsSettingForm_FieldAddress, address);
                    if (cell == null)
                    {
                        return string.Empty;
                    }
                    // A range of several cells, such as B2:C3 with 4 cells, brings up a message
                    // and the box opens again.
                    if (cell.Cells.Count == 1)
                    {
                        return cell.Worksheet.Name + "!" + cell.Address;
                    }
                    MessageBox.Show(SeldaRa.ControlsSettingForm_SelectCell_MoreOne);
                }
            }
            finally
            {
                // Runs on every way out, so the form reappears after a pick or a cancel.
                Show();
            }
        }

        delegate void HideInvoke();
        private void HideLazy()
        {
            Thread.Sleep(200);
            // Runs on the worker thread, so Hide is passed to the form's thread with Invoke.
            if (InvokeRequired)
            {
                Invoke(new HideInvoke(Hide));
                return;
            }
            Hide();
        }
    }
}
