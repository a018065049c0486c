namespace SeldeRia
{
    partial class SheetPageForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxRowsPerPage = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxAutoRefresh = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBoxOpenRefresh = new System.Windows.Forms.ComboBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 17);
            this.label1.Name = "label1";
            this.label1.Text = "每页行数:";
            // 
            // textBoxRowsPerPage
            // 
            this.textBoxRowsPerPage.Location = new System.Drawing.Point(130, 14);
            this.textBoxRowsPerPage.Name = "textBoxRowsPerPage";
            this.textBoxRowsPerPage.Size = new System.Drawing.Size(140, 21);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 49);
            this.label2.Name = "label2";
            this.label2.Text = "参数改变后刷新:";
            // 
            // comboBoxAutoRefresh
            // 
            this.comboBoxAutoRefresh.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAutoRefresh.Location = new System.Drawing.Point(130, 46);
            this.comboBoxAutoRefresh.Name = "comboBoxAutoRefresh";
            this.comboBoxAutoRefresh.Size = new System.Drawing.Size(140, 20);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 81);
            this.label3.Name = "label3";
            this.label3.Text = "打开时刷新:";
            // 
            // comboBoxOpenRefresh
            // 
            this.comboBoxOpenRefresh.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxOpenRefresh.Location = new System.Drawing.Point(130, 78);
            this.comboBoxOpenRefresh.Name = "comboBoxOpenRefresh";
            this.comboBoxOpenRefresh.Size = new System.Drawing.Size(140, 20);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(114, 116);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.Text = "确定";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(195, 116);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.Text = "取消";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // SheetPageForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(284, 151);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBoxRowsPerPage);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.comboBoxAutoRefresh);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.comboBoxOpenRefresh);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SheetPageForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "页集和刷新参数设置";
            this.Load += new System.EventHandler(this.SheetPageForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxRowsPerPage;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboBoxAutoRefresh;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox comboBoxOpenRefresh;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
    }
}
