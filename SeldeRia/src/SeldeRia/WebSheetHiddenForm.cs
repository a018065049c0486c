/*
 * Lets the user choose which visible worksheets of the active workbook are shown on the web. The
 * choices are stored as per-sheet hidden flags in the workbook bind data's WebSheetHidden
 * dictionary. Load lists every Excel-visible sheet with its default from GetDefaultWebSheetHidden
 * and overrides those defaults with saved flags. It also prunes saved flags for names it did not
 * list. The grid's second column holds "true"/"false" strings meaning shown, the negation of the
 * stored hidden flag. OK requires at least one shown row and rewrites the dictionary, while the
 * auto button resets rows to their defaults.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Talsarix.WebClient.Util;
using SeldeRia;
using NetOffice.ExcelApi;
using NetOffice.ExcelApi.Enums;
using NetOffice.ExcelApi.Tools;
using static SeldeRia.ExcelAddin;
using SeldeRia.Module;

namespace SeldeRia
{
    public class WebSheetHiddenForm : FormBase
    {
        private IContainer components;
        private Button buttonOK;
        private Button buttonCancel;
        private DataGridView dataGridView1;
        private Button btnAutoChange;
        private DataGridViewTextBoxColumn ColumnName;
        private DataGridViewCheckBoxColumn visible;
        private Label label1;
        private string defaultSheetName = "";
        public WebSheetHiddenForm(string defaultSheetName = "")
        {
            this.defaultSheetName = defaultSheetName; 
            InitializeComponent();
        }
        /// <summary>
        /// Maps sheet name to its shown flag (not hidden); rows are added by enumerating it on
        /// Load.
        /// </summary>
        private Dictionary<string, bool> dic = new Dictionary<string, bool>();
        private void WebSheetHiddenForm_Load(object sender, EventArgs e)
        {
            dataGridView1.Columns[1].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridView1.Columns[1].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            // Excel's Worksheets collection is 1-based, hence i runs from 1 to Count.
            for (int i = 1; i <= ExcelAddin.ThisAddin.ActiveWorkbook.Worksheets.Count; i++)
            {
                Worksheet sheet = ExcelAddin.ThisAddin.ActiveWorkbook.Worksheets[i] as Worksheet;
                //显示可显示状态的工作表
                if (sheet.Visible == XlSheetVisibility.xlSheetVisible)
                {
                    bool tag = ThisAddin.GetDefaultWebSheetHidden(sheet);
                    dic.Add(sheet.Name, !tag);
                }
            }

            List<string> listdelete = new List<string>();//记录不在表单中的key的集合
            WorkbookBindData workbookData = ThisAddin.GetWorkbookBindData(ThisAddin.ActiveWorkbook);
            // Saved hidden flags override the defaults, negated into shown flags. For example, a
            // saved entry "Data" = true makes the "Data" row show "false".
            foreach (var item in workbookData.WebSheetHidden)
            {
                if (dic.ContainsKey(item.Key))
                {
                    dic[item.Key] = !item.Value;
                }
                else
                {
                    listdelete.Add(item.Key);
                }
            }
            // Keys are removed in a separate loop because changing a Dictionary during its own
            // foreach throws. This pruning also drops saved flags for sheets hidden in Excel, and
            // it happens on Load even if the user later cancels.
            foreach (string item in listdelete)//处理不在表单中的key在快照中的情况
            {
                workbookData.WebSheetHidden.Remove(item);
            }

            foreach (var item in dic)
            {
                // Values go in as lowercase "true"/"false" strings. The click handler compares
                // against exactly "true", and OK reads them with bool.Parse.
                int n = dataGridView1.Rows.Add(new object[] { item.Key, item.Value.ToString().ToLower() });
                // The row whose name equals defaultSheetName is selected and made current, with
                // focus on its checkbox cell.
                if (item.Key == defaultSheetName)
                {
                    dataGridView1.Rows[n].Selected = true;
                    dataGridView1.CurrentCell = dataGridView1.Rows[n].Cells[1];
                }
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Becomes true as soon as any row is marked shown. If no row is, a message is shown
            // and the dialog stays open.
            bool isAllHidden = false;
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                if (bool.Parse(row.Cells[1].Value.ToString()))
                {
                    isAllHidden = true;
                    break;
                }
            }
            if (!isAllHidden)
            {
                MessageBox.Show(SeldaRa.WebSheetHiddenForm_AtleastOneSheetDisplay, SeldaRa.System_Tip);
                return;
            }
            WorkbookBindData bindData = ThisAddin.GetWorkbookBindData(ThisAddin.ActiveWorkbook);
            // Cleared and rebuilt from the grid, so afterwards it holds one entry per listed row,
            // storing the hidden flag. For example, row "Sheet1" marked "true" gives
            // WebSheetHidden["Sheet1"] = false.
            bindData.WebSheetHidden.Clear();
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                string key = row.Cells[0].Value.ToString();
                bool value = false;
                if (bool.Parse(row.Cells[1].Value.ToString()))
                {
                    value = true;
                }
                if (bindData.WebSheetHidden.ContainsKey(key))
                {
                    bindData.WebSheetHidden[key] = !value;
                }
                else
                {
                    bindData.WebSheetHidden.Add(key, !value);
                }
            }
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The grid and its columns are read-only, so the checkbox is toggled here by hand.
        /// RowIndex -1 is the header row and is skipped. A content click in either column of a data
        /// row toggles column 1.
        /// </summary>
        private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex != -1)
            {
                // Any value other than exactly "true", including null, becomes "true".
                if (Convert.ToString(dataGridView1.Rows[e.RowIndex].Cells[1].Value) == "true")
                {
                    dataGridView1.Rows[e.RowIndex].Cells[1].Value = "false";
                }
                else
                {
                    dataGridView1.Rows[e.RowIndex].Cells[1].Value = "true";
                }
            }
        }

        /// <summary>
        /// Resets each listed row to its default shown state from GetDefaultWebSheetHidden by
        /// matching sheet names against every grid row. Sheets without a row are skipped, and
        /// nothing is saved until OK.
        /// </summary>
        private void btnAutoChange_Click(object sender, EventArgs e)
        {
            for (int i = 1; i <= ExcelAddin.ThisAddin.ActiveWorkbook.Worksheets.Count; i++)
            {
                Worksheet sheet = ExcelAddin.ThisAddin.ActiveWorkbook.Worksheets[i] as Worksheet;
                for (int j = 0; j < dataGridView1.Rows.Count; j++)
                {
                    String name = dataGridView1.Rows[j].Cells[0].Value.ToString();
                    if (name == sheet.Name)
                    {
                        //获取当前sheet页的隐藏工作表信息
                        bool tag = ThisAddin.GetDefaultWebSheetHidden(sheet);
                        dataGridView1.Rows[j].Cells[1].Value = (!tag).ToString().ToLower();
                    }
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WebSheetHiddenForm));
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            buttonOK = new Button();
            buttonCancel = new Button();
            dataGridView1 = new DataGridView();
            ColumnName = new DataGridViewTextBoxColumn();
            visible = new DataGridViewCheckBoxColumn();
            btnAutoChange = new Button();
            label1 = new Label();
            ((ISupportInitialize)dataGridView1).BeginInit();
            SuspendLayout();
            resources.ApplyResources(buttonOK, "buttonOK");
            buttonOK.Name = "buttonOK";
            buttonOK.UseVisualStyleBackColor = true;
            buttonOK.Click += new EventHandler(buttonOK_Click);
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Name = "buttonCancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += new EventHandler(buttonCancel_Click);
            resources.ApplyResources(dataGridView1, "dataGridView1");
            dataGridView1.AllowUserToAddRows = false;
            dataGridView1.AllowUserToDeleteRows = false;
            dataGridView1.AllowUserToResizeRows = false;
            dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dataGridView1.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            dataGridView1.BackgroundColor = Color.FromArgb(250, 250, 250);
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            dataGridViewCellStyle1.Font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView1.Columns.AddRange(new DataGridViewColumn[] { ColumnName, visible });
            dataGridView1.GridColor = Color.FromArgb(204, 204, 204);
            dataGridView1.MultiSelect = false;
            dataGridView1.Name = "dataGridView1";
            dataGridView1.ReadOnly = true;
            dataGridView1.RowHeadersVisible = false;
            dataGridView1.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            dataGridView1.RowTemplate.Height = 23;
            dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridView1.CellContentClick += new DataGridViewCellEventHandler(dataGridView1_CellContentClick);
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            ColumnName.DefaultCellStyle = dataGridViewCellStyle2;
            ColumnName.FillWeight = 118.7817F;
            resources.ApplyResources(ColumnName, "ColumnName");
            ColumnName.Name = "ColumnName";
            ColumnName.ReadOnly = true;
            visible.FillWeight = 81.21828F;
            resources.ApplyResources(visible, "visible");
            visible.Name = "visible";
            visible.ReadOnly = true;
            visible.Resizable = DataGridViewTriState.False;
            resources.ApplyResources(btnAutoChange, "btnAutoChange");
            btnAutoChange.Name = "btnAutoChange";
            btnAutoChange.UseVisualStyleBackColor = true;
            btnAutoChange.Click += new EventHandler(btnAutoChange_Click);
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(label1);
            Controls.Add(btnAutoChange);
            Controls.Add(dataGridView1);
            Controls.Add(buttonOK);
            Controls.Add(buttonCancel);
            Name = "WebSheetHiddenForm";
            Load += new EventHandler(WebSheetHiddenForm_Load);
            ((ISupportInitialize)dataGridView1).EndInit();
            ResumeLayout(false);
        }
    }
}
