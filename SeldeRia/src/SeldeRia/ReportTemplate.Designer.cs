namespace SeldeRia
{
    partial class ReportTemplate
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.picture = new System.Windows.Forms.PictureBox();
            this.label = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.picture)).BeginInit();
            this.SuspendLayout();
            // 
            // picture
            // 
            this.picture.BackColor = System.Drawing.Color.White;
            this.picture.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picture.Location = new System.Drawing.Point(6, 30);
            this.picture.Name = "picture";
            this.picture.Size = new System.Drawing.Size(168, 110);
            this.picture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // label
            // 
            this.label.AutoEllipsis = true;
            this.label.Location = new System.Drawing.Point(6, 143);
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(168, 18);
            this.label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ReportTemplate
            // 
            this.Controls.Add(this.picture);
            this.Controls.Add(this.label);
            this.Name = "ReportTemplate";
            this.Size = new System.Drawing.Size(180, 165);
            ((System.ComponentModel.ISupportInitialize)(this.picture)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        public System.Windows.Forms.PictureBox picture;
        public System.Windows.Forms.Label label;
    }
}
