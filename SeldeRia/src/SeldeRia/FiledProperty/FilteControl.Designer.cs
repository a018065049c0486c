namespace SeldeRia.FiledProperty
{
    partial class FilteControl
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
            this.normalCondtionControl1 = new SeldeRia.FiledProperty.NormalCondtionControl();
            this.checkBoxUseParent = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // normalCondtionControl1
            // 
            this.normalCondtionControl1.Location = new System.Drawing.Point(0, 0);
            this.normalCondtionControl1.Name = "normalCondtionControl1";
            this.normalCondtionControl1.Size = new System.Drawing.Size(400, 232);
            this.normalCondtionControl1.Changed += new System.EventHandler(this.Changed);
            // 
            // checkBoxUseParent
            // 
            this.checkBoxUseParent.AutoSize = true;
            this.checkBoxUseParent.Location = new System.Drawing.Point(3, 238);
            this.checkBoxUseParent.Name = "checkBoxUseParent";
            this.checkBoxUseParent.Text = "以父格的值作为筛选条件";
            this.checkBoxUseParent.UseVisualStyleBackColor = true;
            this.checkBoxUseParent.CheckedChanged += new System.EventHandler(this.Changed);
            // 
            // FilteControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.normalCondtionControl1);
            this.Controls.Add(this.checkBoxUseParent);
            this.Name = "FilteControl";
            this.Size = new System.Drawing.Size(400, 262);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private SeldeRia.FiledProperty.NormalCondtionControl normalCondtionControl1;
        private System.Windows.Forms.CheckBox checkBoxUseParent;
    }
}
