namespace SeldeRia.Controls
{
    partial class ControlsSettingForm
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlsSettingForm));
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.buttonTitle = new System.Windows.Forms.Button();
            this.textBoxTitle = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBoxLinkSource = new System.Windows.Forms.GroupBox();
            this.textBoxReallyLinkRegion = new System.Windows.Forms.TextBox();
            this.textBoxDisplayLinkRegion = new System.Windows.Forms.TextBox();
            this.buttonReallyLinkRegion = new System.Windows.Forms.Button();
            this.comboBoxLinkParam = new System.Windows.Forms.ComboBox();
            this.buttonDisplayLinkRegion = new System.Windows.Forms.Button();
            this.checkBoxLinkParam = new System.Windows.Forms.CheckBox();
            this.checkBoxLinkRegion = new System.Windows.Forms.CheckBox();
            this.groupBoxDataSource = new System.Windows.Forms.GroupBox();
            this.textBoxReallyDataRegion = new System.Windows.Forms.TextBox();
            this.textBoxDisplayDataRegion = new System.Windows.Forms.TextBox();
            this.buttonReallyDataRegion = new System.Windows.Forms.Button();
            this.comboBoxDataParam = new System.Windows.Forms.ComboBox();
            this.buttonDisplayDataRegion = new System.Windows.Forms.Button();
            this.checkBoxDataParam = new System.Windows.Forms.CheckBox();
            this.checkBoxDataRegion = new System.Windows.Forms.CheckBox();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.comboBoxBrowserHeigh = new System.Windows.Forms.ComboBox();
            this.labelBrowserHeigh = new System.Windows.Forms.Label();
            this.comboBoxTheme = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.comboBoxFontAlpha = new System.Windows.Forms.ComboBox();
            this.labelBackGroundColour = new System.Windows.Forms.Label();
            this.labelColour = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.labelFontColour = new System.Windows.Forms.Label();
            this.listBoxFontSize = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.listBoxFigure = new System.Windows.Forms.ListBox();
            this.labelFigure = new System.Windows.Forms.Label();
            this.listBoxFont = new System.Windows.Forms.ListBox();
            this.labelFontSize = new System.Windows.Forms.Label();
            this.textBoxFontSize = new System.Windows.Forms.TextBox();
            this.textBoxFont = new System.Windows.Forms.TextBox();
            this.textBoxFontFigure = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.radioButtonXlMove = new System.Windows.Forms.RadioButton();
            this.radioButtonXlFreeFloating = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.comboBoxBorderWidth = new System.Windows.Forms.ComboBox();
            this.checkBoxAddBorder = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.labelBorderColour = new System.Windows.Forms.Label();
            this.textBoxBorderColour = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.tabControl.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBoxLinkSource.SuspendLayout();
            this.groupBoxDataSource.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Controls.Add(this.tabPage1);
            this.tabControl.Controls.Add(this.tabPage3);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Controls.Add(this.buttonTitle);
            this.tabPage1.Controls.Add(this.textBoxTitle);
            this.tabPage1.Controls.Add(this.label6);
            this.tabPage1.Controls.Add(this.groupBoxLinkSource);
            this.tabPage1.Controls.Add(this.groupBoxDataSource);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // buttonTitle
            // 
            resources.ApplyResources(this.buttonTitle, "buttonTitle");
            this.buttonTitle.Name = "buttonTitle";
            this.buttonTitle.UseVisualStyleBackColor = true;
            this.buttonTitle.Click += new System.EventHandler(this.buttonTitle_Click);
            // 
            // textBoxTitle
            // 
            resources.ApplyResources(this.textBoxTitle, "textBoxTitle");
            this.textBoxTitle.Name = "textBoxTitle";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // groupBoxLinkSource
            // 
            resources.ApplyResources(this.groupBoxLinkSource, "groupBoxLinkSource");
            this.groupBoxLinkSource.Controls.Add(this.textBoxReallyLinkRegion);
            this.groupBoxLinkSource.Controls.Add(this.textBoxDisplayLinkRegion);
            this.groupBoxLinkSource.Controls.Add(this.buttonReallyLinkRegion);
            this.groupBoxLinkSource.Controls.Add(this.comboBoxLinkParam);
            this.groupBoxLinkSource.Controls.Add(this.buttonDisplayLinkRegion);
            this.groupBoxLinkSource.Controls.Add(this.checkBoxLinkParam);
            this.groupBoxLinkSource.Controls.Add(this.checkBoxLinkRegion);
            this.groupBoxLinkSource.Name = "groupBoxLinkSource";
            this.groupBoxLinkSource.TabStop = false;
            // 
            // textBoxReallyLinkRegion
            // 
            resources.ApplyResources(this.textBoxReallyLinkRegion, "textBoxReallyLinkRegion");
            this.textBoxReallyLinkRegion.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxReallyLinkRegion.Name = "textBoxReallyLinkRegion";
            this.textBoxReallyLinkRegion.ReadOnly = true;
            // 
            // textBoxDisplayLinkRegion
            // 
            resources.ApplyResources(this.textBoxDisplayLinkRegion, "textBoxDisplayLinkRegion");
            this.textBoxDisplayLinkRegion.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxDisplayLinkRegion.Name = "textBoxDisplayLinkRegion";
            this.textBoxDisplayLinkRegion.ReadOnly = true;
            // 
            // buttonReallyLinkRegion
            // 
            resources.ApplyResources(this.buttonReallyLinkRegion, "buttonReallyLinkRegion");
            this.buttonReallyLinkRegion.Name = "buttonReallyLinkRegion";
            this.buttonReallyLinkRegion.UseVisualStyleBackColor = true;
            this.buttonReallyLinkRegion.Click += new System.EventHandler(this.buttonReallyLinkRegion_Click);
            // 
            // comboBoxLinkParam
            // 
            resources.ApplyResources(this.comboBoxLinkParam, "comboBoxLinkParam");
            this.comboBoxLinkParam.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLinkParam.FormattingEnabled = true;
            this.comboBoxLinkParam.Name = "comboBoxLinkParam";
            // 
            // buttonDisplayLinkRegion
            // 
            resources.ApplyResources(this.buttonDisplayLinkRegion, "buttonDisplayLinkRegion");
            this.buttonDisplayLinkRegion.Name = "buttonDisplayLinkRegion";
            this.buttonDisplayLinkRegion.UseVisualStyleBackColor = true;
            this.buttonDisplayLinkRegion.Click += new System.EventHandler(this.buttonDisplayLinkRegion_Click);
            // 
            // checkBoxLinkParam
            // 
            resources.ApplyResources(this.checkBoxLinkParam, "checkBoxLinkParam");
            this.checkBoxLinkParam.Name = "checkBoxLinkParam";
            this.checkBoxLinkParam.UseVisualStyleBackColor = true;
            this.checkBoxLinkParam.CheckedChanged += new System.EventHandler(this.checkBoxLinkParam_CheckedChanged);
            // 
            // checkBoxLinkRegion
            // 
            resources.ApplyResources(this.checkBoxLinkRegion, "checkBoxLinkRegion");
            this.checkBoxLinkRegion.Name = "checkBoxLinkRegion";
            this.checkBoxLinkRegion.UseVisualStyleBackColor = true;
            this.checkBoxLinkRegion.CheckedChanged += new System.EventHandler(this.checkBoxLinkRegion_CheckedChanged);
            // 
            // groupBoxDataSource
            // 
            resources.ApplyResources(this.groupBoxDataSource, "groupBoxDataSource");
            this.groupBoxDataSource.Controls.Add(this.textBoxReallyDataRegion);
            this.groupBoxDataSource.Controls.Add(this.textBoxDisplayDataRegion);
            this.groupBoxDataSource.Controls.Add(this.buttonReallyDataRegion);
            this.groupBoxDataSource.Controls.Add(this.comboBoxDataParam);
            this.groupBoxDataSource.Controls.Add(this.buttonDisplayDataRegion);
            this.groupBoxDataSource.Controls.Add(this.checkBoxDataParam);
            this.groupBoxDataSource.Controls.Add(this.checkBoxDataRegion);
            this.groupBoxDataSource.Name = "groupBoxDataSource";
            this.groupBoxDataSource.TabStop = false;
            // 
            // textBoxReallyDataRegion
            // 
            resources.ApplyResources(this.textBoxReallyDataRegion, "textBoxReallyDataRegion");
            this.textBoxReallyDataRegion.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxReallyDataRegion.Name = "textBoxReallyDataRegion";
            this.textBoxReallyDataRegion.ReadOnly = true;
            // 
            // textBoxDisplayDataRegion
            // 
            resources.ApplyResources(this.textBoxDisplayDataRegion, "textBoxDisplayDataRegion");
            this.textBoxDisplayDataRegion.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxDisplayDataRegion.Name = "textBoxDisplayDataRegion";
            this.textBoxDisplayDataRegion.ReadOnly = true;
            // 
            // buttonReallyDataRegion
            // 
            resources.ApplyResources(this.buttonReallyDataRegion, "buttonReallyDataRegion");
            this.buttonReallyDataRegion.Name = "buttonReallyDataRegion";
            this.buttonReallyDataRegion.UseVisualStyleBackColor = true;
            this.buttonReallyDataRegion.Click += new System.EventHandler(this.buttonReallyDataRegion_Click);
            // 
            // comboBoxDataParam
            // 
            resources.ApplyResources(this.comboBoxDataParam, "comboBoxDataParam");
            this.comboBoxDataParam.BackColor = System.Drawing.SystemColors.Window;
            this.comboBoxDataParam.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDataParam.FormattingEnabled = true;
            this.comboBoxDataParam.Name = "comboBoxDataParam";
            // 
            // buttonDisplayDataRegion
            // 
            resources.ApplyResources(this.buttonDisplayDataRegion, "buttonDisplayDataRegion");
            this.buttonDisplayDataRegion.Name = "buttonDisplayDataRegion";
            this.buttonDisplayDataRegion.UseVisualStyleBackColor = true;
            this.buttonDisplayDataRegion.Click += new System.EventHandler(this.buttonDisplayDataRegion_Click);
            // 
            // checkBoxDataParam
            // 
            resources.ApplyResources(this.checkBoxDataParam, "checkBoxDataParam");
            this.checkBoxDataParam.Name = "checkBoxDataParam";
            this.checkBoxDataParam.UseVisualStyleBackColor = true;
            this.checkBoxDataParam.CheckedChanged += new System.EventHandler(this.checkBoxDataParam_CheckedChanged);
            // 
            // checkBoxDataRegion
            // 
            resources.ApplyResources(this.checkBoxDataRegion, "checkBoxDataRegion");
            this.checkBoxDataRegion.Name = "checkBoxDataRegion";
            this.checkBoxDataRegion.UseVisualStyleBackColor = true;
            this.checkBoxDataRegion.CheckedChanged += new System.EventHandler(this.checkBoxDataRegion_CheckedChanged);
            // 
            // tabPage3
            // 
            resources.ApplyResources(this.tabPage3, "tabPage3");
            this.tabPage3.Controls.Add(this.comboBoxBrowserHeigh);
            this.tabPage3.Controls.Add(this.labelBrowserHeigh);
            this.tabPage3.Controls.Add(this.comboBoxTheme);
            this.tabPage3.Controls.Add(this.label5);
            this.tabPage3.Controls.Add(this.groupBox4);
            this.tabPage3.Controls.Add(this.groupBox3);
            this.tabPage3.Controls.Add(this.groupBox2);
            this.tabPage3.Controls.Add(this.groupBox1);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // comboBoxBrowserHeigh
            // 
            resources.ApplyResources(this.comboBoxBrowserHeigh, "comboBoxBrowserHeigh");
            this.comboBoxBrowserHeigh.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBrowserHeigh.FormattingEnabled = true;
            this.comboBoxBrowserHeigh.Name = "comboBoxBrowserHeigh";
            // 
            // labelBrowserHeigh
            // 
            resources.ApplyResources(this.labelBrowserHeigh, "labelBrowserHeigh");
            this.labelBrowserHeigh.Name = "labelBrowserHeigh";
            // 
            // comboBoxTheme
            // 
            resources.ApplyResources(this.comboBoxTheme, "comboBoxTheme");
            this.comboBoxTheme.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTheme.FormattingEnabled = true;
            this.comboBoxTheme.Items.AddRange(new object[] {
            resources.GetString("comboBoxTheme.Items")});
            this.comboBoxTheme.Name = "comboBoxTheme";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // groupBox4
            // 
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Controls.Add(this.comboBoxFontAlpha);
            this.groupBox4.Controls.Add(this.labelBackGroundColour);
            this.groupBox4.Controls.Add(this.labelColour);
            this.groupBox4.Controls.Add(this.label7);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // comboBoxFontAlpha
            // 
            resources.ApplyResources(this.comboBoxFontAlpha, "comboBoxFontAlpha");
            this.comboBoxFontAlpha.FormattingEnabled = true;
            this.comboBoxFontAlpha.Name = "comboBoxFontAlpha";
            this.comboBoxFontAlpha.SelectedIndexChanged += new System.EventHandler(this.comboBoxAlpha_SelectedIndexChanged);
            // 
            // labelBackGroundColour
            // 
            resources.ApplyResources(this.labelBackGroundColour, "labelBackGroundColour");
            this.labelBackGroundColour.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelBackGroundColour.Name = "labelBackGroundColour";
            this.labelBackGroundColour.Click += new System.EventHandler(this.labelBackGroundColour_Click);
            // 
            // labelColour
            // 
            resources.ApplyResources(this.labelColour, "labelColour");
            this.labelColour.Name = "labelColour";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Controls.Add(this.labelFontColour);
            this.groupBox3.Controls.Add(this.listBoxFontSize);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.listBoxFigure);
            this.groupBox3.Controls.Add(this.labelFigure);
            this.groupBox3.Controls.Add(this.listBoxFont);
            this.groupBox3.Controls.Add(this.labelFontSize);
            this.groupBox3.Controls.Add(this.textBoxFontSize);
            this.groupBox3.Controls.Add(this.textBoxFont);
            this.groupBox3.Controls.Add(this.textBoxFontFigure);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // labelFontColour
            // 
            resources.ApplyResources(this.labelFontColour, "labelFontColour");
            this.labelFontColour.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelFontColour.Name = "labelFontColour";
            this.labelFontColour.Click += new System.EventHandler(this.labelFontColour_Click);
            // 
            // listBoxFontSize
            // 
            resources.ApplyResources(this.listBoxFontSize, "listBoxFontSize");
            this.listBoxFontSize.FormattingEnabled = true;
            this.listBoxFontSize.Name = "listBoxFontSize";
            this.listBoxFontSize.SelectedIndexChanged += new System.EventHandler(this.listBoxFontSize_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // listBoxFigure
            // 
            resources.ApplyResources(this.listBoxFigure, "listBoxFigure");
            this.listBoxFigure.FormattingEnabled = true;
            this.listBoxFigure.Name = "listBoxFigure";
            this.listBoxFigure.SelectedIndexChanged += new System.EventHandler(this.listFigure_SelectedIndexChanged);
            // 
            // labelFigure
            // 
            resources.ApplyResources(this.labelFigure, "labelFigure");
            this.labelFigure.Name = "labelFigure";
            // 
            // listBoxFont
            // 
            resources.ApplyResources(this.listBoxFont, "listBoxFont");
            this.listBoxFont.FormattingEnabled = true;
            this.listBoxFont.Name = "listBoxFont";
            this.listBoxFont.SelectedIndexChanged += new System.EventHandler(this.listFont_SelectedIndexChanged);
            // 
            // labelFontSize
            // 
            resources.ApplyResources(this.labelFontSize, "labelFontSize");
            this.labelFontSize.Name = "labelFontSize";
            // 
            // textBoxFontSize
            // 
            resources.ApplyResources(this.textBoxFontSize, "textBoxFontSize");
            this.textBoxFontSize.Name = "textBoxFontSize";
            // 
            // textBoxFont
            // 
            resources.ApplyResources(this.textBoxFont, "textBoxFont");
            this.textBoxFont.Name = "textBoxFont";
            // 
            // textBoxFontFigure
            // 
            resources.ApplyResources(this.textBoxFontFigure, "textBoxFontFigure");
            this.textBoxFontFigure.Name = "textBoxFontFigure";
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.radioButtonXlMove);
            this.groupBox2.Controls.Add(this.radioButtonXlFreeFloating);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // radioButtonXlMove
            // 
            resources.ApplyResources(this.radioButtonXlMove, "radioButtonXlMove");
            this.radioButtonXlMove.Name = "radioButtonXlMove";
            this.radioButtonXlMove.UseVisualStyleBackColor = true;
            // 
            // radioButtonXlFreeFloating
            // 
            resources.ApplyResources(this.radioButtonXlFreeFloating, "radioButtonXlFreeFloating");
            this.radioButtonXlFreeFloating.Checked = true;
            this.radioButtonXlFreeFloating.Name = "radioButtonXlFreeFloating";
            this.radioButtonXlFreeFloating.TabStop = true;
            this.radioButtonXlFreeFloating.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.comboBoxBorderWidth);
            this.groupBox1.Controls.Add(this.checkBoxAddBorder);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.labelBorderColour);
            this.groupBox1.Controls.Add(this.textBoxBorderColour);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // comboBoxBorderWidth
            // 
            resources.ApplyResources(this.comboBoxBorderWidth, "comboBoxBorderWidth");
            this.comboBoxBorderWidth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBorderWidth.FormattingEnabled = true;
            this.comboBoxBorderWidth.Name = "comboBoxBorderWidth";
            // 
            // checkBoxAddBorder
            // 
            resources.ApplyResources(this.checkBoxAddBorder, "checkBoxAddBorder");
            this.checkBoxAddBorder.Name = "checkBoxAddBorder";
            this.checkBoxAddBorder.UseVisualStyleBackColor = true;
            this.checkBoxAddBorder.CheckedChanged += new System.EventHandler(this.checkBoxAddBorder_CheckedChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // labelBorderColour
            // 
            resources.ApplyResources(this.labelBorderColour, "labelBorderColour");
            this.labelBorderColour.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelBorderColour.Name = "labelBorderColour";
            this.labelBorderColour.Click += new System.EventHandler(this.labelBorderColour_Click);
            // 
            // textBoxBorderColour
            // 
            resources.ApplyResources(this.textBoxBorderColour, "textBoxBorderColour");
            this.textBoxBorderColour.Name = "textBoxBorderColour";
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
            // ControlsSettingForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.tabControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ControlsSettingForm";
            this.Load += new System.EventHandler(this.ControlsSettingForm_Load);
            this.tabControl.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.groupBoxLinkSource.ResumeLayout(false);
            this.groupBoxLinkSource.PerformLayout();
            this.groupBoxDataSource.ResumeLayout(false);
            this.groupBoxDataSource.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.GroupBox groupBoxDataSource;
        private System.Windows.Forms.Button buttonDisplayDataRegion;
        private System.Windows.Forms.CheckBox checkBoxDataParam;
        private System.Windows.Forms.CheckBox checkBoxDataRegion;
        private System.Windows.Forms.ComboBox comboBoxDataParam;
        private System.Windows.Forms.TextBox textBoxDisplayDataRegion;
        private System.Windows.Forms.TextBox textBoxReallyDataRegion;
        private System.Windows.Forms.Button buttonReallyDataRegion;
        private System.Windows.Forms.GroupBox groupBoxLinkSource;
        private System.Windows.Forms.TextBox textBoxReallyLinkRegion;
        private System.Windows.Forms.TextBox textBoxDisplayLinkRegion;
        private System.Windows.Forms.Button buttonReallyLinkRegion;
        private System.Windows.Forms.ComboBox comboBoxLinkParam;
        private System.Windows.Forms.Button buttonDisplayLinkRegion;
        private System.Windows.Forms.CheckBox checkBoxLinkParam;
        private System.Windows.Forms.CheckBox checkBoxLinkRegion;
        private System.Windows.Forms.Button buttonTitle;
        private System.Windows.Forms.TextBox textBoxTitle;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox comboBoxBrowserHeigh;
        private System.Windows.Forms.Label labelBrowserHeigh;
        private System.Windows.Forms.ComboBox comboBoxTheme;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.ComboBox comboBoxFontAlpha;
        private System.Windows.Forms.Label labelBackGroundColour;
        private System.Windows.Forms.Label labelColour;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label labelFontColour;
        private System.Windows.Forms.ListBox listBoxFontSize;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListBox listBoxFigure;
        private System.Windows.Forms.Label labelFigure;
        private System.Windows.Forms.ListBox listBoxFont;
        private System.Windows.Forms.Label labelFontSize;
        private System.Windows.Forms.TextBox textBoxFontSize;
        private System.Windows.Forms.TextBox textBoxFont;
        private System.Windows.Forms.TextBox textBoxFontFigure;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton radioButtonXlMove;
        private System.Windows.Forms.RadioButton radioButtonXlFreeFloating;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox comboBoxBorderWidth;
        private System.Windows.Forms.CheckBox checkBoxAddBorder;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label labelBorderColour;
        private System.Windows.Forms.TextBox textBoxBorderColour;
    }
}
