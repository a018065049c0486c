namespace SeldeRia.Fill
{
    partial class FileUploadSettingForm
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileUploadSettingForm));
            this.pnlUploadConfig = new System.Windows.Forms.Panel();
            this.lblFileSystem = new System.Windows.Forms.Label();
            this.lblFTP = new System.Windows.Forms.Label();
            this.lblSFTP = new System.Windows.Forms.Label();
            this.cmbConfig = new System.Windows.Forms.ComboBox();
            this.pnlCommon = new System.Windows.Forms.Panel();
            this.pnlFilter = new System.Windows.Forms.Panel();
            this.numFileSize = new System.Windows.Forms.NumericUpDown();
            this.txtFileType = new System.Windows.Forms.TextBox();
            this.chkIsCover = new System.Windows.Forms.CheckBox();
            this.lblFileSize = new System.Windows.Forms.Label();
            this.txtFileTypeTips = new System.Windows.Forms.TextBox();
            this.lblFileType = new System.Windows.Forms.Label();
            this.lblFileSizeUnit = new System.Windows.Forms.Label();
            this.pnlUploadPath = new System.Windows.Forms.Panel();
            this.txtUploadPathTip = new System.Windows.Forms.TextBox();
            this.btnParams = new System.Windows.Forms.Button();
            this.btnLocate = new System.Windows.Forms.Button();
            this.txtUploadPath = new System.Windows.Forms.TextBox();
            this.lblUploadPath = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.pnlInteraction = new System.Windows.Forms.Panel();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.pnlOptional = new System.Windows.Forms.Panel();
            this.toolTips = new System.Windows.Forms.ToolTip(this.components);
            this.pnlUploadConfig.SuspendLayout();
            this.pnlCommon.SuspendLayout();
            this.pnlFilter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numFileSize)).BeginInit();
            this.pnlUploadPath.SuspendLayout();
            this.pnlInteraction.SuspendLayout();
            this.pnlMain.SuspendLayout();
            this.pnlOptional.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlUploadConfig
            // 
            resources.ApplyResources(this.pnlUploadConfig, "pnlUploadConfig");
            this.pnlUploadConfig.Controls.Add(this.lblFileSystem);
            this.pnlUploadConfig.Controls.Add(this.lblFTP);
            this.pnlUploadConfig.Controls.Add(this.lblSFTP);
            this.pnlUploadConfig.Controls.Add(this.cmbConfig);
            this.pnlUploadConfig.Name = "pnlUploadConfig";
            this.toolTips.SetToolTip(this.pnlUploadConfig, resources.GetString("pnlUploadConfig.ToolTip"));
            // 
            // lblFileSystem
            // 
            resources.ApplyResources(this.lblFileSystem, "lblFileSystem");
            this.lblFileSystem.Name = "lblFileSystem";
            this.toolTips.SetToolTip(this.lblFileSystem, resources.GetString("lblFileSystem.ToolTip"));
            // 
            // lblFTP
            // 
            resources.ApplyResources(this.lblFTP, "lblFTP");
            this.lblFTP.Name = "lblFTP";
            this.toolTips.SetToolTip(this.lblFTP, resources.GetString("lblFTP.ToolTip"));
            // 
            // lblSFTP
            // 
            resources.ApplyResources(this.lblSFTP, "lblSFTP");
            this.lblSFTP.Name = "lblSFTP";
            this.toolTips.SetToolTip(this.lblSFTP, resources.GetString("lblSFTP.ToolTip"));
            // 
            // cmbConfig
            // 
            resources.ApplyResources(this.cmbConfig, "cmbConfig");
            this.cmbConfig.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbConfig.FormattingEnabled = true;
            this.cmbConfig.Name = "cmbConfig";
            this.toolTips.SetToolTip(this.cmbConfig, resources.GetString("cmbConfig.ToolTip"));
            // 
            // pnlCommon
            // 
            resources.ApplyResources(this.pnlCommon, "pnlCommon");
            this.pnlCommon.Controls.Add(this.pnlFilter);
            this.pnlCommon.Controls.Add(this.pnlUploadPath);
            this.pnlCommon.Name = "pnlCommon";
            this.toolTips.SetToolTip(this.pnlCommon, resources.GetString("pnlCommon.ToolTip"));
            // 
            // pnlFilter
            // 
            resources.ApplyResources(this.pnlFilter, "pnlFilter");
            this.pnlFilter.Controls.Add(this.numFileSize);
            this.pnlFilter.Controls.Add(this.txtFileType);
            this.pnlFilter.Controls.Add(this.chkIsCover);
            this.pnlFilter.Controls.Add(this.lblFileSize);
            this.pnlFilter.Controls.Add(this.txtFileTypeTips);
            this.pnlFilter.Controls.Add(this.lblFileType);
            this.pnlFilter.Controls.Add(this.lblFileSizeUnit);
            this.pnlFilter.Name = "pnlFilter";
            this.toolTips.SetToolTip(this.pnlFilter, resources.GetString("pnlFilter.ToolTip"));
            // 
            // numFileSize
            // 
            resources.ApplyResources(this.numFileSize, "numFileSize");
            this.numFileSize.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.numFileSize.Name = "numFileSize";
            this.toolTips.SetToolTip(this.numFileSize, resources.GetString("numFileSize.ToolTip"));
            // 
            // txtFileType
            // 
            resources.ApplyResources(this.txtFileType, "txtFileType");
            this.txtFileType.Name = "txtFileType";
            this.toolTips.SetToolTip(this.txtFileType, resources.GetString("txtFileType.ToolTip"));
            // 
            // chkIsCover
            // 
            resources.ApplyResources(this.chkIsCover, "chkIsCover");
            this.chkIsCover.Name = "chkIsCover";
            this.toolTips.SetToolTip(this.chkIsCover, resources.GetString("chkIsCover.ToolTip"));
            this.chkIsCover.UseVisualStyleBackColor = true;
            // 
            // lblFileSize
            // 
            resources.ApplyResources(this.lblFileSize, "lblFileSize");
            this.lblFileSize.Name = "lblFileSize";
            this.toolTips.SetToolTip(this.lblFileSize, resources.GetString("lblFileSize.ToolTip"));
            // 
            // txtFileTypeTips
            // 
            resources.ApplyResources(this.txtFileTypeTips, "txtFileTypeTips");
            this.txtFileTypeTips.BackColor = System.Drawing.SystemColors.Control;
            this.txtFileTypeTips.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtFileTypeTips.Name = "txtFileTypeTips";
            this.txtFileTypeTips.ReadOnly = true;
            this.toolTips.SetToolTip(this.txtFileTypeTips, resources.GetString("txtFileTypeTips.ToolTip"));
            // 
            // lblFileType
            // 
            resources.ApplyResources(this.lblFileType, "lblFileType");
            this.lblFileType.Name = "lblFileType";
            this.toolTips.SetToolTip(this.lblFileType, resources.GetString("lblFileType.ToolTip"));
            // 
            // lblFileSizeUnit
            // 
            resources.ApplyResources(this.lblFileSizeUnit, "lblFileSizeUnit");
            this.lblFileSizeUnit.Name = "lblFileSizeUnit";
            this.toolTips.SetToolTip(this.lblFileSizeUnit, resources.GetString("lblFileSizeUnit.ToolTip"));
            // 
            // pnlUploadPath
            // 
            resources.ApplyResources(this.pnlUploadPath, "pnlUploadPath");
            this.pnlUploadPath.Controls.Add(this.txtUploadPathTip);
            this.pnlUploadPath.Controls.Add(this.btnParams);
            this.pnlUploadPath.Controls.Add(this.btnLocate);
            this.pnlUploadPath.Controls.Add(this.txtUploadPath);
            this.pnlUploadPath.Controls.Add(this.lblUploadPath);
            this.pnlUploadPath.Name = "pnlUploadPath";
            this.toolTips.SetToolTip(this.pnlUploadPath, resources.GetString("pnlUploadPath.ToolTip"));
            // 
            // txtUploadPathTip
            // 
            resources.ApplyResources(this.txtUploadPathTip, "txtUploadPathTip");
            this.txtUploadPathTip.BackColor = System.Drawing.SystemColors.Control;
            this.txtUploadPathTip.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtUploadPathTip.Name = "txtUploadPathTip";
            this.txtUploadPathTip.ReadOnly = true;
            this.toolTips.SetToolTip(this.txtUploadPathTip, resources.GetString("txtUploadPathTip.ToolTip"));
            // 
            // btnParams
            // 
            resources.ApplyResources(this.btnParams, "btnParams");
            this.btnParams.Name = "btnParams";
            this.toolTips.SetToolTip(this.btnParams, resources.GetString("btnParams.ToolTip"));
            this.btnParams.UseVisualStyleBackColor = true;
            this.btnParams.Click += new System.EventHandler(this.btnParams_Click);
            // 
            // btnLocate
            // 
            resources.ApplyResources(this.btnLocate, "btnLocate");
            this.btnLocate.Name = "btnLocate";
            this.toolTips.SetToolTip(this.btnLocate, resources.GetString("btnLocate.ToolTip"));
            this.btnLocate.UseVisualStyleBackColor = true;
            this.btnLocate.Click += new System.EventHandler(this.btnLocate_Click);
            // 
            // txtUploadPath
            // 
            resources.ApplyResources(this.txtUploadPath, "txtUploadPath");
            this.txtUploadPath.Name = "txtUploadPath";
            this.toolTips.SetToolTip(this.txtUploadPath, resources.GetString("txtUploadPath.ToolTip"));
            // 
            // lblUploadPath
            // 
            resources.ApplyResources(this.lblUploadPath, "lblUploadPath");
            this.lblUploadPath.Name = "lblUploadPath";
            this.toolTips.SetToolTip(this.lblUploadPath, resources.GetString("lblUploadPath.ToolTip"));
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.toolTips.SetToolTip(this.btnCancel, resources.GetString("btnCancel.ToolTip"));
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.toolTips.SetToolTip(this.btnOK, resources.GetString("btnOK.ToolTip"));
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // pnlInteraction
            // 
            resources.ApplyResources(this.pnlInteraction, "pnlInteraction");
            this.pnlInteraction.Controls.Add(this.btnOK);
            this.pnlInteraction.Controls.Add(this.btnCancel);
            this.pnlInteraction.Name = "pnlInteraction";
            this.toolTips.SetToolTip(this.pnlInteraction, resources.GetString("pnlInteraction.ToolTip"));
            // 
            // pnlMain
            // 
            resources.ApplyResources(this.pnlMain, "pnlMain");
            this.pnlMain.Controls.Add(this.pnlCommon);
            this.pnlMain.Controls.Add(this.pnlOptional);
            this.pnlMain.Name = "pnlMain";
            this.toolTips.SetToolTip(this.pnlMain, resources.GetString("pnlMain.ToolTip"));
            // 
            // pnlOptional
            // 
            resources.ApplyResources(this.pnlOptional, "pnlOptional");
            this.pnlOptional.Controls.Add(this.pnlUploadConfig);
            this.pnlOptional.Name = "pnlOptional";
            this.toolTips.SetToolTip(this.pnlOptional, resources.GetString("pnlOptional.ToolTip"));
            // 
            // toolTips
            // 
            this.toolTips.ShowAlways = true;
            // 
            // FileUploadSettingForm
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.pnlInteraction);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FileUploadSettingForm";
            this.toolTips.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.pnlUploadConfig.ResumeLayout(false);
            this.pnlCommon.ResumeLayout(false);
            this.pnlFilter.ResumeLayout(false);
            this.pnlFilter.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numFileSize)).EndInit();
            this.pnlUploadPath.ResumeLayout(false);
            this.pnlUploadPath.PerformLayout();
            this.pnlInteraction.ResumeLayout(false);
            this.pnlMain.ResumeLayout(false);
            this.pnlOptional.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel pnlUploadConfig;
        private System.Windows.Forms.ComboBox cmbConfig;
        private System.Windows.Forms.Label lblFTP;
        private System.Windows.Forms.Panel pnlCommon;
        private System.Windows.Forms.Label lblFileType;
        private System.Windows.Forms.Label lblFileSize;
        private System.Windows.Forms.TextBox txtFileType;
        private System.Windows.Forms.TextBox txtFileTypeTips;
        private System.Windows.Forms.Label lblFileSizeUnit;
        private System.Windows.Forms.CheckBox chkIsCover;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.TextBox txtUploadPath;
        private System.Windows.Forms.Label lblUploadPath;
        private System.Windows.Forms.Panel pnlInteraction;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Panel pnlOptional;
        private System.Windows.Forms.Panel pnlFilter;
        private System.Windows.Forms.Panel pnlUploadPath;
        private System.Windows.Forms.NumericUpDown numFileSize;
        private System.Windows.Forms.Label lblSFTP;
        private System.Windows.Forms.Label lblFileSystem;
        private System.Windows.Forms.ToolTip toolTips;
        private System.Windows.Forms.Button btnLocate;
        private System.Windows.Forms.Button btnParams;
        private System.Windows.Forms.TextBox txtUploadPathTip;
    }
}
