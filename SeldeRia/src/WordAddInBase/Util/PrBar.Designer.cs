namespace WordAddInBase.Util
{
    partial class PrBar
    {
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressBar.Minimum = 0;
            this.progressBar.Maximum = 100;
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(300, 20);
            // 
            // PrBar
            // 
            this.ClientSize = new System.Drawing.Size(this.ClientSize.Width, this.ClientSize.Height + 20);
            this.Controls.Add(this.progressBar);
            this.Name = "PrBar";
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ProgressBar progressBar;
    }
}
