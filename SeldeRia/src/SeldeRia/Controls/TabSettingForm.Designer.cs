namespace SeldeRia.Controls
{
    partial class TabSettingForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// The style rows; ControlSettingBase.InitCommon adds the parameter, placement and OK/Cancel
        /// rows below them (from y = 367).
        /// </summary>
        private void InitializeComponent()
        {
            this.labelTabType = new System.Windows.Forms.Label();
            this.comboBoxTabType = new System.Windows.Forms.ComboBox();
            this.labelBorderStyle = new System.Windows.Forms.Label();
            this.comboBoxBorderStyle = new System.Windows.Forms.ComboBox();
            this.labelOutLineColor = new System.Windows.Forms.Label();
            this.textBoxOutLineColor = new System.Windows.Forms.TextBox();
            this.labelSelectedColor = new System.Windows.Forms.Label();
            this.textBoxSelectedColor = new System.Windows.Forms.TextBox();
            this.labelSelectedFontColor = new System.Windows.Forms.Label();
            this.textBoxSelectedFontColor = new System.Windows.Forms.TextBox();
            this.labelTabWidth = new System.Windows.Forms.Label();
            this.textBoxTabWidth = new System.Windows.Forms.TextBox();
            this.labelTabHeight = new System.Windows.Forms.Label();
            this.textBoxTabHeight = new System.Windows.Forms.TextBox();
            this.labelTabs = new System.Windows.Forms.Label();
            this.dataGridViewTabs = new System.Windows.Forms.DataGridView();
            this.SuspendLayout();
            // 
            // labelTabType
            // 
            this.labelTabType.AutoSize = true;
            this.labelTabType.Location = new System.Drawing.Point(12, 15);
            this.labelTabType.Name = "labelTabType";
            this.labelTabType.Text = "样式类型:";
            // 
            // comboBoxTabType
            // 
            this.comboBoxTabType.Location = new System.Drawing.Point(120, 12);
            this.comboBoxTabType.Name = "comboBoxTabType";
            this.comboBoxTabType.Size = new System.Drawing.Size(200, 21);
            this.comboBoxTabType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // labelBorderStyle
            // 
            this.labelBorderStyle.AutoSize = true;
            this.labelBorderStyle.Location = new System.Drawing.Point(12, 43);
            this.labelBorderStyle.Name = "labelBorderStyle";
            this.labelBorderStyle.Text = "边框线样式:";
            // 
            // comboBoxBorderStyle
            // 
            this.comboBoxBorderStyle.Location = new System.Drawing.Point(120, 40);
            this.comboBoxBorderStyle.Name = "comboBoxBorderStyle";
            this.comboBoxBorderStyle.Size = new System.Drawing.Size(200, 21);
            this.comboBoxBorderStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // labelOutLineColor
            // 
            this.labelOutLineColor.AutoSize = true;
            this.labelOutLineColor.Location = new System.Drawing.Point(12, 71);
            this.labelOutLineColor.Name = "labelOutLineColor";
            this.labelOutLineColor.Text = "边框颜色:";
            // 
            // textBoxOutLineColor
            // 
            this.textBoxOutLineColor.Location = new System.Drawing.Point(120, 68);
            this.textBoxOutLineColor.Name = "textBoxOutLineColor";
            this.textBoxOutLineColor.Size = new System.Drawing.Size(120, 21);
            this.textBoxOutLineColor.TextChanged += new System.EventHandler(this.textBoxColour_TextChanged);
            // 
            // labelSelectedColor
            // 
            this.labelSelectedColor.AutoSize = true;
            this.labelSelectedColor.Location = new System.Drawing.Point(12, 99);
            this.labelSelectedColor.Name = "labelSelectedColor";
            this.labelSelectedColor.Text = "选中背景色:";
            // 
            // textBoxSelectedColor
            // 
            this.textBoxSelectedColor.Location = new System.Drawing.Point(120, 96);
            this.textBoxSelectedColor.Name = "textBoxSelectedColor";
            this.textBoxSelectedColor.Size = new System.Drawing.Size(120, 21);
            this.textBoxSelectedColor.TextChanged += new System.EventHandler(this.textBoxColour_TextChanged);
            // 
            // labelSelectedFontColor
            // 
            this.labelSelectedFontColor.AutoSize = true;
            this.labelSelectedFontColor.Location = new System.Drawing.Point(12, 127);
            this.labelSelectedFontColor.Name = "labelSelectedFontColor";
            this.labelSelectedFontColor.Text = "选中字体颜色:";
            // 
            // textBoxSelectedFontColor
            // 
            this.textBoxSelectedFontColor.Location = new System.Drawing.Point(120, 124);
            this.textBoxSelectedFontColor.Name = "textBoxSelectedFontColor";
            this.textBoxSelectedFontColor.Size = new System.Drawing.Size(120, 21);
            this.textBoxSelectedFontColor.TextChanged += new System.EventHandler(this.textBoxColour_TextChanged);
            // 
            // labelTabWidth
            // 
            this.labelTabWidth.AutoSize = true;
            this.labelTabWidth.Location = new System.Drawing.Point(12, 155);
            this.labelTabWidth.Name = "labelTabWidth";
            this.labelTabWidth.Text = "宽度:";
            // 
            // textBoxTabWidth
            // 
            this.textBoxTabWidth.Location = new System.Drawing.Point(120, 152);
            this.textBoxTabWidth.Name = "textBoxTabWidth";
            this.textBoxTabWidth.Size = new System.Drawing.Size(200, 21);
            this.textBoxTabWidth.Tag = "positiveInteger";
            // 
            // labelTabHeight
            // 
            this.labelTabHeight.AutoSize = true;
            this.labelTabHeight.Location = new System.Drawing.Point(12, 183);
            this.labelTabHeight.Name = "labelTabHeight";
            this.labelTabHeight.Text = "高度:";
            // 
            // textBoxTabHeight
            // 
            this.textBoxTabHeight.Location = new System.Drawing.Point(120, 180);
            this.textBoxTabHeight.Name = "textBoxTabHeight";
            this.textBoxTabHeight.Size = new System.Drawing.Size(200, 21);
            this.textBoxTabHeight.Tag = "positiveInteger";
            // 
            // labelTabs
            // 
            this.labelTabs.AutoSize = true;
            this.labelTabs.Location = new System.Drawing.Point(12, 211);
            this.labelTabs.Name = "labelTabs";
            this.labelTabs.Text = "Tab项:";
            // 
            // dataGridViewTabs
            // 
            this.dataGridViewTabs.Location = new System.Drawing.Point(120, 208);
            this.dataGridViewTabs.Name = "dataGridViewTabs";
            this.dataGridViewTabs.Size = new System.Drawing.Size(250, 150);
            this.dataGridViewTabs.AllowUserToAddRows = false;
            this.dataGridViewTabs.AllowUserToDeleteRows = false;
            this.dataGridViewTabs.RowHeadersVisible = false;
            this.dataGridViewTabs.Columns.Add("Key", SeldaRa.TabSettingForm_TabName);
            this.dataGridViewTabs.Columns.Add("Target", SeldaRa.TabSettingForm_TargetObject);
            this.dataGridViewTabs.Columns[1].ReadOnly = true;
            this.dataGridViewTabs.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            // 
            // TabSettingForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelTabType);
            this.Controls.Add(this.comboBoxTabType);
            this.Controls.Add(this.labelBorderStyle);
            this.Controls.Add(this.comboBoxBorderStyle);
            this.Controls.Add(this.labelOutLineColor);
            this.Controls.Add(this.textBoxOutLineColor);
            this.Controls.Add(this.labelSelectedColor);
            this.Controls.Add(this.textBoxSelectedColor);
            this.Controls.Add(this.labelSelectedFontColor);
            this.Controls.Add(this.textBoxSelectedFontColor);
            this.Controls.Add(this.labelTabWidth);
            this.Controls.Add(this.textBoxTabWidth);
            this.Controls.Add(this.labelTabHeight);
            this.Controls.Add(this.textBoxTabHeight);
            this.Controls.Add(this.labelTabs);
            this.Controls.Add(this.dataGridViewTabs);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TabSettingForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "标签页控件";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private const int rowsBottom = 367;
        private System.Windows.Forms.Label labelTabType;
        private System.Windows.Forms.ComboBox comboBoxTabType;
        private System.Windows.Forms.Label labelBorderStyle;
        private System.Windows.Forms.ComboBox comboBoxBorderStyle;
        private System.Windows.Forms.Label labelOutLineColor;
        private System.Windows.Forms.TextBox textBoxOutLineColor;
        private System.Windows.Forms.Label labelSelectedColor;
        private System.Windows.Forms.TextBox textBoxSelectedColor;
        private System.Windows.Forms.Label labelSelectedFontColor;
        private System.Windows.Forms.TextBox textBoxSelectedFontColor;
        private System.Windows.Forms.Label labelTabWidth;
        private System.Windows.Forms.TextBox textBoxTabWidth;
        private System.Windows.Forms.Label labelTabHeight;
        private System.Windows.Forms.TextBox textBoxTabHeight;
        private System.Windows.Forms.Label labelTabs;
        private System.Windows.Forms.DataGridView dataGridViewTabs;
    }
}
