namespace SeldeRia
{
    partial class FileFormatForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileFormatForm));
            this.labelKey = new System.Windows.Forms.Label();
            this.comboBoxKey = new Talsarix.WebClient.Util.TalsarixComboBox();
            this.labelDisplay = new System.Windows.Forms.Label();
            this.comboBoxDisplay = new Talsarix.WebClient.Util.TalsarixComboBox();
            this.labelFile = new System.Windows.Forms.Label();
            this.comboBoxContent = new Talsarix.WebClient.Util.TalsarixComboBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.labelDisplayDemo = new System.Windows.Forms.Label();
            this.comboBoxFileName = new Talsarix.WebClient.Util.TalsarixComboBox();
            this.labelFileName = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelKey
            // 
            resources.ApplyResources(this.labelKey, "labelKey");
            this.labelKey.Name = "labelKey";
            // 
            // comboBoxKey
            // 
            resources.ApplyResources(this.comboBoxKey, "comboBoxKey");
            this.comboBoxKey.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxKey.FormattingEnabled = true;
            this.comboBoxKey.Name = "comboBoxKey";
            // 
            // labelDisplay
            // 
            resources.ApplyResources(this.labelDisplay, "labelDisplay");
            this.labelDisplay.Name = "labelDisplay";
            // 
            // comboBoxDisplay
            // 
            resources.ApplyResources(this.comboBoxDisplay, "comboBoxDisplay");
            this.comboBoxDisplay.FormattingEnabled = true;
            this.comboBoxDisplay.Name = "comboBoxDisplay";
            // 
            // labelFile
            // 
            resources.ApplyResources(this.labelFile, "labelFile");
            this.labelFile.Name = "labelFile";
            // 
            // comboBoxContent
            // 
            resources.ApplyResources(this.comboBoxContent, "comboBoxContent");
            this.comboBoxContent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxContent.FormattingEnabled = true;
            this.comboBoxContent.Name = "comboBoxContent";
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // labelDisplayDemo
            // 
            resources.ApplyResources(this.labelDisplayDemo, "labelDisplayDemo");
            this.labelDisplayDemo.Name = "labelDisplayDemo";
            // 
            // comboBoxFileName
            // 
            resources.ApplyResources(this.comboBoxFileName, "comboBoxFileName");
            this.comboBoxFileName.FormattingEnabled = true;
            this.comboBoxFileName.Name = "comboBoxFileName";
            // 
            // labelFileName
            // 
            resources.ApplyResources(this.labelFileName, "labelFileName");
            this.labelFileName.Name = "labelFileName";
            // 
            // FileFormatForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.comboBoxFileName);
            this.Controls.Add(this.labelFileName);
            this.Controls.Add(this.labelDisplayDemo);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.comboBoxContent);
            this.Controls.Add(this.labelFile);
            this.Controls.Add(this.comboBoxDisplay);
            this.Controls.Add(this.labelDisplay);
            this.Controls.Add(this.comboBoxKey);
            this.Controls.Add(this.labelKey);
            this.Name = "FileFormatForm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelKey;
        private System.Windows.Forms.Label labelDisplay;
        private System.Windows.Forms.Label labelFile;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Label labelDisplayDemo;
        private System.Windows.Forms.Label labelFileName;
        private Talsarix.WebClient.Util.TalsarixComboBox comboBoxKey;
        private Talsarix.WebClient.Util.TalsarixComboBox comboBoxDisplay;
        private Talsarix.WebClient.Util.TalsarixComboBox comboBoxContent;
        private Talsarix.WebClient.Util.TalsarixComboBox comboBoxFileName;
    }
}
