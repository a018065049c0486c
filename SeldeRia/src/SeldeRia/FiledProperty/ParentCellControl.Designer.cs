namespace SeldeRia.FiledProperty
{
    partial class ParentCellControl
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
            this.labelLeft = new System.Windows.Forms.Label();
            this.comboBoxLeft = new System.Windows.Forms.ComboBox();
            this.buttonLeft = new System.Windows.Forms.Button();
            this.labelTop = new System.Windows.Forms.Label();
            this.comboBoxTop = new System.Windows.Forms.ComboBox();
            this.buttonTop = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelLeft
            // 
            this.labelLeft.AutoSize = true;
            this.labelLeft.Location = new System.Drawing.Point(12, 18);
            this.labelLeft.Name = "labelLeft";
            this.labelLeft.Text = "左父格:";
            // 
            // comboBoxLeft
            // 
            this.comboBoxLeft.Location = new System.Drawing.Point(80, 15);
            this.comboBoxLeft.Name = "comboBoxLeft";
            this.comboBoxLeft.Size = new System.Drawing.Size(180, 21);
            this.comboBoxLeft.TextChanged += new System.EventHandler(this.comboBox_TextChanged);
            // 
            // buttonLeft
            // 
            this.buttonLeft.Location = new System.Drawing.Point(266, 13);
            this.buttonLeft.Name = "buttonLeft";
            this.buttonLeft.Size = new System.Drawing.Size(60, 25);
            this.buttonLeft.UseVisualStyleBackColor = true;
            this.buttonLeft.Click += new System.EventHandler(this.buttonSelect_Click);
            // 
            // labelTop
            // 
            this.labelTop.AutoSize = true;
            this.labelTop.Location = new System.Drawing.Point(12, 52);
            this.labelTop.Name = "labelTop";
            this.labelTop.Text = "上父格:";
            // 
            // comboBoxTop
            // 
            this.comboBoxTop.Location = new System.Drawing.Point(80, 49);
            this.comboBoxTop.Name = "comboBoxTop";
            this.comboBoxTop.Size = new System.Drawing.Size(180, 21);
            this.comboBoxTop.TextChanged += new System.EventHandler(this.comboBox_TextChanged);
            // 
            // buttonTop
            // 
            this.buttonTop.Location = new System.Drawing.Point(266, 47);
            this.buttonTop.Name = "buttonTop";
            this.buttonTop.Size = new System.Drawing.Size(60, 25);
            this.buttonTop.UseVisualStyleBackColor = true;
            this.buttonTop.Click += new System.EventHandler(this.buttonSelect_Click);
            // 
            // ParentCellControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelLeft);
            this.Controls.Add(this.comboBoxLeft);
            this.Controls.Add(this.buttonLeft);
            this.Controls.Add(this.labelTop);
            this.Controls.Add(this.comboBoxTop);
            this.Controls.Add(this.buttonTop);
            this.Name = "ParentCellControl";
            this.Size = new System.Drawing.Size(400, 240);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label labelLeft;
        private System.Windows.Forms.ComboBox comboBoxLeft;
        private System.Windows.Forms.Button buttonLeft;
        private System.Windows.Forms.Label labelTop;
        private System.Windows.Forms.ComboBox comboBoxTop;
        private System.Windows.Forms.Button buttonTop;
    }
}
