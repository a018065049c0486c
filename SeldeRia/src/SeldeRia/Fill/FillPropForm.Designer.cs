namespace SeldeRia.Fill
{
    partial class FillPropForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FillPropForm));
            this.checkBoxAllowEdit = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cmbUploadType = new System.Windows.Forms.ComboBox();
            this.lblFileUpload = new System.Windows.Forms.Label();
            this.btnUploadSetting = new System.Windows.Forms.Button();
            this.textBoxErrorMessage = new System.Windows.Forms.TextBox();
            this.labelErrorMessage = new System.Windows.Forms.Label();
            this.checkBoxFormat = new System.Windows.Forms.CheckBox();
            this.textBoxFormat = new System.Windows.Forms.TextBox();
            this.labelFormat = new System.Windows.Forms.Label();
            this.radioValidation = new System.Windows.Forms.RadioButton();
            this.radioNumber = new System.Windows.Forms.RadioButton();
            this.buttonNumber = new System.Windows.Forms.Button();
            this.radioSingleLine = new System.Windows.Forms.RadioButton();
            this.radioDate = new System.Windows.Forms.RadioButton();
            this.radioMultiLine = new System.Windows.Forms.RadioButton();
            this.radioParam = new System.Windows.Forms.RadioButton();
            this.buttonParam = new System.Windows.Forms.Button();
            this.radioFile = new System.Windows.Forms.RadioButton();
            this.checkBoxInsertable = new System.Windows.Forms.CheckBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.checkBoxModifyInsertRow = new System.Windows.Forms.CheckBox();
            this.checkBoxNotNull = new System.Windows.Forms.CheckBox();
            this.checkBoxIsTrim = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxAllowEdit
            // 
            resources.ApplyResources(this.checkBoxAllowEdit, "checkBoxAllowEdit");
            this.checkBoxAllowEdit.Name = "checkBoxAllowEdit";
            this.checkBoxAllowEdit.UseVisualStyleBackColor = true;
            this.checkBoxAllowEdit.CheckedChanged += new System.EventHandler(this.checkBoxAllowEdit_CheckedChanged);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.cmbUploadType);
            this.groupBox1.Controls.Add(this.lblFileUpload);
            this.groupBox1.Controls.Add(this.btnUploadSetting);
            this.groupBox1.Controls.Add(this.textBoxErrorMessage);
            this.groupBox1.Controls.Add(this.labelErrorMessage);
            this.groupBox1.Controls.Add(this.checkBoxFormat);
            this.groupBox1.Controls.Add(this.textBoxFormat);
            this.groupBox1.Controls.Add(this.labelFormat);
            this.groupBox1.Controls.Add(this.radioValidation);
            this.groupBox1.Controls.Add(this.radioNumber);
            this.groupBox1.Controls.Add(this.buttonNumber);
            this.groupBox1.Controls.Add(this.radioSingleLine);
            this.groupBox1.Controls.Add(this.radioDate);
            this.groupBox1.Controls.Add(this.radioMultiLine);
            this.groupBox1.Controls.Add(this.radioParam);
            this.groupBox1.Controls.Add(this.buttonParam);
            this.groupBox1.Controls.Add(this.radioFile);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // cmbUploadType
            // 
            resources.ApplyResources(this.cmbUploadType, "cmbUploadType");
            this.cmbUploadType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbUploadType.FormattingEnabled = true;
            this.cmbUploadType.Name = "cmbUploadType";
            this.cmbUploadType.SelectedIndexChanged += new System.EventHandler(this.cmbUploadType_SelectedIndexChanged);
            // 
            // lblFileUpload
            // 
            resources.ApplyResources(this.lblFileUpload, "lblFileUpload");
            this.lblFileUpload.Name = "lblFileUpload";
            // 
            // btnUploadSetting
            // 
            resources.ApplyResources(this.btnUploadSetting, "btnUploadSetting");
            this.btnUploadSetting.Name = "btnUploadSetting";
            this.btnUploadSetting.UseVisualStyleBackColor = true;
            this.btnUploadSetting.Click += new System.EventHandler(this.btnUploadSetting_Click);
            // 
            // textBoxErrorMessage
            // 
            resources.ApplyResources(this.textBoxErrorMessage, "textBoxErrorMessage");
            this.textBoxErrorMessage.Name = "textBoxErrorMessage";
            // 
            // labelErrorMessage
            // 
            resources.ApplyResources(this.labelErrorMessage, "labelErrorMessage");
            this.labelErrorMessage.Name = "labelErrorMessage";
            // 
            // checkBoxFormat
            // 
            resources.ApplyResources(this.checkBoxFormat, "checkBoxFormat");
            this.checkBoxFormat.Name = "checkBoxFormat";
            this.checkBoxFormat.UseVisualStyleBackColor = true;
            // 
            // textBoxFormat
            // 
            resources.ApplyResources(this.textBoxFormat, "textBoxFormat");
            this.textBoxFormat.Name = "textBoxFormat";
            // 
            // labelFormat
            // 
            resources.ApplyResources(this.labelFormat, "labelFormat");
            this.labelFormat.Name = "labelFormat";
            // 
            // radioValidation
            // 
            resources.ApplyResources(this.radioValidation, "radioValidation");
            this.radioValidation.Name = "radioValidation";
            this.radioValidation.TabStop = true;
            this.radioValidation.UseVisualStyleBackColor = true;
            // 
            // radioNumber
            // 
            resources.ApplyResources(this.radioNumber, "radioNumber");
            this.radioNumber.Name = "radioNumber";
            this.radioNumber.TabStop = true;
            this.radioNumber.UseVisualStyleBackColor = true;
            // 
            // buttonNumber
            // 
            resources.ApplyResources(this.buttonNumber, "buttonNumber");
            this.buttonNumber.Name = "buttonNumber";
            this.buttonNumber.UseVisualStyleBackColor = true;
            this.buttonNumber.Click += new System.EventHandler(this.buttonNumber_Click);
            // 
            // radioSingleLine
            // 
            resources.ApplyResources(this.radioSingleLine, "radioSingleLine");
            this.radioSingleLine.Name = "radioSingleLine";
            this.radioSingleLine.TabStop = true;
            this.radioSingleLine.UseVisualStyleBackColor = true;
            // 
            // radioDate
            // 
            resources.ApplyResources(this.radioDate, "radioDate");
            this.radioDate.Name = "radioDate";
            this.radioDate.TabStop = true;
            this.radioDate.UseVisualStyleBackColor = true;
            // 
            // radioMultiLine
            // 
            resources.ApplyResources(this.radioMultiLine, "radioMultiLine");
            this.radioMultiLine.Name = "radioMultiLine";
            this.radioMultiLine.TabStop = true;
            this.radioMultiLine.UseVisualStyleBackColor = true;
            // 
            // radioParam
            // 
            resources.ApplyResources(this.radioParam, "radioParam");
            this.radioParam.Name = "radioParam";
            this.radioParam.TabStop = true;
            this.radioParam.UseVisualStyleBackColor = true;
            // 
            // buttonParam
            // 
            resources.ApplyResources(this.buttonParam, "buttonParam");
            this.buttonParam.Name = "buttonParam";
            this.buttonParam.UseVisualStyleBackColor = true;
            this.buttonParam.Click += new System.EventHandler(this.buttonParam_Click);
            // 
            // radioFile
            // 
            resources.ApplyResources(this.radioFile, "radioFile");
            this.radioFile.Name = "radioFile";
            this.radioFile.TabStop = true;
            this.radioFile.UseVisualStyleBackColor = true;
            // 
            // checkBoxInsertable
            // 
            resources.ApplyResources(this.checkBoxInsertable, "checkBoxInsertable");
            this.checkBoxInsertable.Name = "checkBoxInsertable";
            this.checkBoxInsertable.UseVisualStyleBackColor = true;
            this.checkBoxInsertable.CheckedChanged += new System.EventHandler(this.checkBoxInsertable_CheckedChanged);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // checkBoxModifyInsertRow
            // 
            resources.ApplyResources(this.checkBoxModifyInsertRow, "checkBoxModifyInsertRow");
            this.checkBoxModifyInsertRow.Name = "checkBoxModifyInsertRow";
            this.checkBoxModifyInsertRow.UseVisualStyleBackColor = true;
            // 
            // checkBoxNotNull
            // 
            resources.ApplyResources(this.checkBoxNotNull, "checkBoxNotNull");
            this.checkBoxNotNull.Name = "checkBoxNotNull";
            this.checkBoxNotNull.UseVisualStyleBackColor = true;
            // 
            // checkBoxIsTrim
            // 
            resources.ApplyResources(this.checkBoxIsTrim, "checkBoxIsTrim");
            this.checkBoxIsTrim.Name = "checkBoxIsTrim";
            this.checkBoxIsTrim.UseVisualStyleBackColor = true;
            // 
            // FillPropForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.checkBoxIsTrim);
            this.Controls.Add(this.checkBoxAllowEdit);
            this.Controls.Add(this.checkBoxNotNull);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.checkBoxInsertable);
            this.Controls.Add(this.checkBoxModifyInsertRow);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FillPropForm";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.CheckBox checkBoxAllowEdit;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button buttonParam;
        private System.Windows.Forms.Button buttonNumber;
        public System.Windows.Forms.RadioButton radioParam;
        public System.Windows.Forms.RadioButton radioFile;
        public System.Windows.Forms.RadioButton radioMultiLine;
        public System.Windows.Forms.RadioButton radioDate;
        public System.Windows.Forms.RadioButton radioSingleLine;
        public System.Windows.Forms.RadioButton radioNumber;
        private System.Windows.Forms.CheckBox checkBoxInsertable;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.CheckBox checkBoxModifyInsertRow;
        private System.Windows.Forms.CheckBox checkBoxNotNull;
        public System.Windows.Forms.RadioButton radioValidation;
        private System.Windows.Forms.Label labelFormat;
        private System.Windows.Forms.TextBox textBoxFormat;
        private System.Windows.Forms.CheckBox checkBoxFormat;
        private System.Windows.Forms.Label labelErrorMessage;
        private System.Windows.Forms.TextBox textBoxErrorMessage;
        private System.Windows.Forms.ComboBox cmbUploadType;
        private System.Windows.Forms.Button btnUploadSetting;
        private System.Windows.Forms.Label lblFileUpload;
        private System.Windows.Forms.CheckBox checkBoxIsTrim;
    }
}
