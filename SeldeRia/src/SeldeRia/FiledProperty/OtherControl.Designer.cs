namespace SeldeRia.FiledProperty
{
    partial class OtherControl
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.labelSort = new System.Windows.Forms.Label();
            this.comboBoxSort = new System.Windows.Forms.ComboBox();
            this.labelSortCell = new System.Windows.Forms.Label();
            this.textBoxSortCell = new System.Windows.Forms.TextBox();
            this.buttonSortCell = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.labelFilter = new System.Windows.Forms.Label();
            this.comboBoxFilter = new System.Windows.Forms.ComboBox();
            this.textBoxFilterValue = new System.Windows.Forms.TextBox();
            this.checkBoxDisplayValue = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.labelSort);
            this.groupBox1.Controls.Add(this.comboBoxSort);
            this.groupBox1.Controls.Add(this.labelSortCell);
            this.groupBox1.Controls.Add(this.textBoxSortCell);
            this.groupBox1.Controls.Add(this.buttonSortCell);
            this.groupBox1.Location = new System.Drawing.Point(6, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(388, 84);
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "排序";
            // 
            // labelSort
            // 
            this.labelSort.AutoSize = true;
            this.labelSort.Location = new System.Drawing.Point(10, 24);
            this.labelSort.Name = "labelSort";
            this.labelSort.Text = "排序方式:";
            // 
            // comboBoxSort
            // 
            this.comboBoxSort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSort.Location = new System.Drawing.Point(90, 20);
            this.comboBoxSort.Name = "comboBoxSort";
            this.comboBoxSort.Size = new System.Drawing.Size(150, 21);
            this.comboBoxSort.SelectedIndexChanged += new System.EventHandler(this.Changed);
            // 
            // labelSortCell
            // 
            this.labelSortCell.AutoSize = true;
            this.labelSortCell.Location = new System.Drawing.Point(10, 54);
            this.labelSortCell.Name = "labelSortCell";
            this.labelSortCell.Text = "排序依据:";
            // 
            // textBoxSortCell
            // 
            this.textBoxSortCell.Location = new System.Drawing.Point(90, 50);
            this.textBoxSortCell.Name = "textBoxSortCell";
            this.textBoxSortCell.Size = new System.Drawing.Size(150, 21);
            this.textBoxSortCell.TextChanged += new System.EventHandler(this.Changed);
            // 
            // buttonSortCell
            // 
            this.buttonSortCell.Location = new System.Drawing.Point(246, 48);
            this.buttonSortCell.Name = "buttonSortCell";
            this.buttonSortCell.Size = new System.Drawing.Size(60, 25);
            this.buttonSortCell.Text = "选区";
            this.buttonSortCell.UseVisualStyleBackColor = true;
            this.buttonSortCell.Click += new System.EventHandler(this.buttonSortCell_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.labelFilter);
            this.groupBox2.Controls.Add(this.comboBoxFilter);
            this.groupBox2.Controls.Add(this.textBoxFilterValue);
            this.groupBox2.Location = new System.Drawing.Point(6, 96);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(388, 56);
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "结果集筛选";
            // 
            // labelFilter
            // 
            this.labelFilter.AutoSize = true;
            this.labelFilter.Location = new System.Drawing.Point(10, 24);
            this.labelFilter.Name = "labelFilter";
            this.labelFilter.Text = "筛选方式:";
            // 
            // comboBoxFilter
            // 
            this.comboBoxFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFilter.Location = new System.Drawing.Point(90, 20);
            this.comboBoxFilter.Name = "comboBoxFilter";
            this.comboBoxFilter.Size = new System.Drawing.Size(150, 21);
            this.comboBoxFilter.SelectedIndexChanged += new System.EventHandler(this.Changed);
            // 
            // textBoxFilterValue
            // 
            this.textBoxFilterValue.Location = new System.Drawing.Point(246, 20);
            this.textBoxFilterValue.Name = "textBoxFilterValue";
            this.textBoxFilterValue.Size = new System.Drawing.Size(130, 21);
            this.textBoxFilterValue.TextChanged += new System.EventHandler(this.Changed);
            this.textBoxFilterValue.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxFilterValue_Validating);
            // 
            // checkBoxDisplayValue
            // 
            this.checkBoxDisplayValue.AutoSize = true;
            this.checkBoxDisplayValue.Location = new System.Drawing.Point(12, 162);
            this.checkBoxDisplayValue.Name = "checkBoxDisplayValue";
            this.checkBoxDisplayValue.Text = "启用显示值";
            this.checkBoxDisplayValue.UseVisualStyleBackColor = true;
            this.checkBoxDisplayValue.CheckedChanged += new System.EventHandler(this.Changed);
            // 
            // OtherControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.checkBoxDisplayValue);
            this.Name = "OtherControl";
            this.Size = new System.Drawing.Size(400, 240);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label labelSort;
        private System.Windows.Forms.ComboBox comboBoxSort;
        private System.Windows.Forms.Label labelSortCell;
        private System.Windows.Forms.TextBox textBoxSortCell;
        private System.Windows.Forms.Button buttonSortCell;
        public System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label labelFilter;
        private System.Windows.Forms.ComboBox comboBoxFilter;
        private System.Windows.Forms.TextBox textBoxFilterValue;
        private System.Windows.Forms.CheckBox checkBoxDisplayValue;
    }
}
