namespace SeldeRia.Controls
{
    partial class DateSettingForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DateSettingForm));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.groupBoxFrequency = new System.Windows.Forms.GroupBox();
            this.talsarixComboBoxFrequencyFontSize = new Talsarix.WebClient.Util.TalsarixComboBox();
            this.talsarixComboBoxFrequencyFontFigure = new Talsarix.WebClient.Util.TalsarixComboBox();
            this.talsarixComboBoxFrequencyFont = new Talsarix.WebClient.Util.TalsarixComboBox();
            this.buttonFrequencyBorderColour = new System.Windows.Forms.Button();
            this.textBoxFrequencyFontColour = new System.Windows.Forms.TextBox();
            this.buttonFrequencyFontColour = new System.Windows.Forms.Button();
            this.textBoxFrequencyBorderColour = new System.Windows.Forms.TextBox();
            this.labelFrequencyBorderColour = new System.Windows.Forms.Label();
            this.textBoxFrequencyArrowColor = new System.Windows.Forms.TextBox();
            this.labelFrequencyArrowColor = new System.Windows.Forms.Label();
            this.labelFrequencyFontColour = new System.Windows.Forms.Label();
            this.buttonFrequencyArrowColor = new System.Windows.Forms.Button();
            this.labelFrequencyFont = new System.Windows.Forms.Label();
            this.labelFrequencyFontFigure = new System.Windows.Forms.Label();
            this.labelFrequencyFontSize = new System.Windows.Forms.Label();
            this.comboBoxFrequencyBackgroundAlpha = new System.Windows.Forms.ComboBox();
            this.labelFrequencyBackgroundAlpha = new System.Windows.Forms.Label();
            this.buttonFrequencyBackgroundColor = new System.Windows.Forms.Button();
            this.textBoxFrequencyBackgroundColor = new System.Windows.Forms.TextBox();
            this.labelFrequencyBackgroundColor = new System.Windows.Forms.Label();
            this.groupBoxDate = new System.Windows.Forms.GroupBox();
            this.panelFont = new System.Windows.Forms.Panel();
            this.talsarixComboBoxDateFontFigure = new Talsarix.WebClient.Util.TalsarixComboBox();
            this.talsarixComboBoxDateFontSize = new Talsarix.WebClient.Util.TalsarixComboBox();
            this.labelDateFontSize = new System.Windows.Forms.Label();
            this.labelDateFontFigure = new System.Windows.Forms.Label();
            this.talsarixComboBoxDateFont = new Talsarix.WebClient.Util.TalsarixComboBox();
            this.labelDateFont = new System.Windows.Forms.Label();
            this.labelDateFontColour = new System.Windows.Forms.Label();
            this.textBoxDateFontColour = new System.Windows.Forms.TextBox();
            this.buttonDateFontColour = new System.Windows.Forms.Button();
            this.panelDateArrowColor = new System.Windows.Forms.Panel();
            this.textBoxDateArrowColor = new System.Windows.Forms.TextBox();
            this.buttonDateArrowColor = new System.Windows.Forms.Button();
            this.labelDateArrowColor = new System.Windows.Forms.Label();
            this.buttonDateBorderColour = new System.Windows.Forms.Button();
            this.textBoxDateBorderColour = new System.Windows.Forms.TextBox();
            this.labelDateBorderColour = new System.Windows.Forms.Label();
            this.comboBoxDateBackgroundAlpha = new System.Windows.Forms.ComboBox();
            this.labelDateBackgroundAlpha = new System.Windows.Forms.Label();
            this.buttonDateBackgroundColor = new System.Windows.Forms.Button();
            this.textBoxDateBackgroundColor = new System.Windows.Forms.TextBox();
            this.labelDateBackgroundColor = new System.Windows.Forms.Label();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.radioButtonXlMove = new System.Windows.Forms.RadioButton();
            this.radioButtonXlFreeFloating = new System.Windows.Forms.RadioButton();
            this.comboBoxDataParam = new System.Windows.Forms.ComboBox();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPage3.SuspendLayout();
            this.groupBoxFrequency.SuspendLayout();
            this.groupBoxDate.SuspendLayout();
            this.panelFont.SuspendLayout();
            this.panelDateArrowColor.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.SuspendLayout();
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
            // tabPage3
            // 
            resources.ApplyResources(this.tabPage3, "tabPage3");
            this.tabPage3.Controls.Add(this.groupBoxFrequency);
            this.tabPage3.Controls.Add(this.groupBoxDate);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // groupBoxFrequency
            // 
            resources.ApplyResources(this.groupBoxFrequency, "groupBoxFrequency");
            this.groupBoxFrequency.Controls.Add(this.talsarixComboBoxFrequencyFontSize);
            this.groupBoxFrequency.Controls.Add(this.talsarixComboBoxFrequencyFontFigure);
            this.groupBoxFrequency.Controls.Add(this.talsarixComboBoxFrequencyFont);
            this.groupBoxFrequency.Controls.Add(this.buttonFrequencyBorderColour);
            this.groupBoxFrequency.Controls.Add(this.textBoxFrequencyFontColour);
            this.groupBoxFrequency.Controls.Add(this.buttonFrequencyFontColour);
            this.groupBoxFrequency.Controls.Add(this.textBoxFrequencyBorderColour);
            this.groupBoxFrequency.Controls.Add(this.labelFrequencyBorderColour);
            this.groupBoxFrequency.Controls.Add(this.textBoxFrequencyArrowColor);
            this.groupBoxFrequency.Controls.Add(this.labelFrequencyArrowColor);
            this.groupBoxFrequency.Controls.Add(this.labelFrequencyFontColour);
            this.groupBoxFrequency.Controls.Add(this.buttonFrequencyArrowColor);
            this.groupBoxFrequency.Controls.Add(this.labelFrequencyFont);
            this.groupBoxFrequency.Controls.Add(this.labelFrequencyFontFigure);
            this.groupBoxFrequency.Controls.Add(this.labelFrequencyFontSize);
            this.groupBoxFrequency.Controls.Add(this.comboBoxFrequencyBackgroundAlpha);
            this.groupBoxFrequency.Controls.Add(this.labelFrequencyBackgroundAlpha);
            this.groupBoxFrequency.Controls.Add(this.buttonFrequencyBackgroundColor);
            this.groupBoxFrequency.Controls.Add(this.textBoxFrequencyBackgroundColor);
            this.groupBoxFrequency.Controls.Add(this.labelFrequencyBackgroundColor);
            this.groupBoxFrequency.Name = "groupBoxFrequency";
            this.groupBoxFrequency.TabStop = false;
            // 
            // talsarixComboBoxFrequencyFontSize
            // 
            resources.ApplyResources(this.talsarixComboBoxFrequencyFontSize, "talsarixComboBoxFrequencyFontSize");
            this.talsarixComboBoxFrequencyFontSize.FormattingEnabled = true;
            this.talsarixComboBoxFrequencyFontSize.Name = "talsarixComboBoxFrequencyFontSize";
            // 
            // talsarixComboBoxFrequencyFontFigure
            // 
            resources.ApplyResources(this.talsarixComboBoxFrequencyFontFigure, "talsarixComboBoxFrequencyFontFigure");
            this.talsarixComboBoxFrequencyFontFigure.FormattingEnabled = true;
            this.talsarixComboBoxFrequencyFontFigure.Name = "talsarixComboBoxFrequencyFontFigure";
            // 
            // talsarixComboBoxFrequencyFont
            // 
            resources.ApplyResources(this.talsarixComboBoxFrequencyFont, "talsarixComboBoxFrequencyFont");
            this.talsarixComboBoxFrequencyFont.FormattingEnabled = true;
            this.talsarixComboBoxFrequencyFont.Name = "talsarixComboBoxFrequencyFont";
            // 
            // buttonFrequencyBorderColour
            // 
            resources.ApplyResources(this.buttonFrequencyBorderColour, "buttonFrequencyBorderColour");
            this.buttonFrequencyBorderColour.Name = "buttonFrequencyBorderColour";
            this.buttonFrequencyBorderColour.UseVisualStyleBackColor = true;
            this.buttonFrequencyBorderColour.Click += new System.EventHandler(this.buttonColorClick);
            // 
            // textBoxFrequencyFontColour
            // 
            resources.ApplyResources(this.textBoxFrequencyFontColour, "textBoxFrequencyFontColour");
            this.textBoxFrequencyFontColour.Name = "textBoxFrequencyFontColour";
            this.textBoxFrequencyFontColour.TextChanged += new System.EventHandler(this.textBoxColour_TextChanged);
            // 
            // buttonFrequencyFontColour
            // 
            resources.ApplyResources(this.buttonFrequencyFontColour, "buttonFrequencyFontColour");
            this.buttonFrequencyFontColour.Name = "buttonFrequencyFontColour";
            this.buttonFrequencyFontColour.UseVisualStyleBackColor = true;
            this.buttonFrequencyFontColour.Click += new System.EventHandler(this.buttonColorClick);
            // 
            // textBoxFrequencyBorderColour
            // 
            resources.ApplyResources(this.textBoxFrequencyBorderColour, "textBoxFrequencyBorderColour");
            this.textBoxFrequencyBorderColour.Name = "textBoxFrequencyBorderColour";
            this.textBoxFrequencyBorderColour.TextChanged += new System.EventHandler(this.textBoxColour_TextChanged);
            // 
            // labelFrequencyBorderColour
            // 
            resources.ApplyResources(this.labelFrequencyBorderColour, "labelFrequencyBorderColour");
            this.labelFrequencyBorderColour.Name = "labelFrequencyBorderColour";
            // 
            // textBoxFrequencyArrowColor
            // 
            resources.ApplyResources(this.textBoxFrequencyArrowColor, "textBoxFrequencyArrowColor");
            this.textBoxFrequencyArrowColor.Name = "textBoxFrequencyArrowColor";
            this.textBoxFrequencyArrowColor.TextChanged += new System.EventHandler(this.textBoxColour_TextChanged);
            // 
            // labelFrequencyArrowColor
            // 
            resources.ApplyResources(this.labelFrequencyArrowColor, "labelFrequencyArrowColor");
            this.labelFrequencyArrowColor.Name = "labelFrequencyArrowColor";
            // 
            // labelFrequencyFontColour
            // 
            resources.ApplyResources(this.labelFrequencyFontColour, "labelFrequencyFontColour");
            this.labelFrequencyFontColour.Name = "labelFrequencyFontColour";
            // 
            // buttonFrequencyArrowColor
            // 
            resources.ApplyResources(this.buttonFrequencyArrowColor, "buttonFrequencyArrowColor");
            this.buttonFrequencyArrowColor.Name = "buttonFrequencyArrowColor";
            this.buttonFrequencyArrowColor.UseVisualStyleBackColor = true;
            this.buttonFrequencyArrowColor.Click += new System.EventHandler(this.buttonColorClick);
            // 
            // labelFrequencyFont
            // 
            resources.ApplyResources(this.labelFrequencyFont, "labelFrequencyFont");
            this.labelFrequencyFont.Name = "labelFrequencyFont";
            // 
            // labelFrequencyFontFigure
            // 
            resources.ApplyResources(this.labelFrequencyFontFigure, "labelFrequencyFontFigure");
            this.labelFrequencyFontFigure.Name = "labelFrequencyFontFigure";
            // 
            // labelFrequencyFontSize
            // 
            resources.ApplyResources(this.labelFrequencyFontSize, "labelFrequencyFontSize");
            this.labelFrequencyFontSize.Name = "labelFrequencyFontSize";
            // 
            // comboBoxFrequencyBackgroundAlpha
            // 
            resources.ApplyResources(this.comboBoxFrequencyBackgroundAlpha, "comboBoxFrequencyBackgroundAlpha");
            this.comboBoxFrequencyBackgroundAlpha.FormattingEnabled = true;
            this.comboBoxFrequencyBackgroundAlpha.Name = "comboBoxFrequencyBackgroundAlpha";
            this.comboBoxFrequencyBackgroundAlpha.Tag = "alpha";
            // 
            // labelFrequencyBackgroundAlpha
            // 
            resources.ApplyResources(this.labelFrequencyBackgroundAlpha, "labelFrequencyBackgroundAlpha");
            this.labelFrequencyBackgroundAlpha.Name = "labelFrequencyBackgroundAlpha";
            // 
            // buttonFrequencyBackgroundColor
            // 
            resources.ApplyResources(this.buttonFrequencyBackgroundColor, "buttonFrequencyBackgroundColor");
            this.buttonFrequencyBackgroundColor.Name = "buttonFrequencyBackgroundColor";
            this.buttonFrequencyBackgroundColor.UseVisualStyleBackColor = true;
            this.buttonFrequencyBackgroundColor.Click += new System.EventHandler(this.buttonColorClick);
            // 
            // textBoxFrequencyBackgroundColor
            // 
            resources.ApplyResources(this.textBoxFrequencyBackgroundColor, "textBoxFrequencyBackgroundColor");
            this.textBoxFrequencyBackgroundColor.Name = "textBoxFrequencyBackgroundColor";
            this.textBoxFrequencyBackgroundColor.TextChanged += new System.EventHandler(this.textBoxColour_TextChanged);
            // 
            // labelFrequencyBackgroundColor
            // 
            resources.ApplyResources(this.labelFrequencyBackgroundColor, "labelFrequencyBackgroundColor");
            this.labelFrequencyBackgroundColor.Name = "labelFrequencyBackgroundColor";
            // 
            // groupBoxDate
            // 
            resources.ApplyResources(this.groupBoxDate, "groupBoxDate");
            this.groupBoxDate.Controls.Add(this.panelFont);
            this.groupBoxDate.Controls.Add(this.panelDateArrowColor);
            this.groupBoxDate.Controls.Add(this.buttonDateBorderColour);
            this.groupBoxDate.Controls.Add(this.textBoxDateBorderColour);
            this.groupBoxDate.Controls.Add(this.labelDateBorderColour);
            this.groupBoxDate.Controls.Add(this.comboBoxDateBackgroundAlpha);
            this.groupBoxDate.Controls.Add(this.labelDateBackgroundAlpha);
            this.groupBoxDate.Controls.Add(this.buttonDateBackgroundColor);
            this.groupBoxDate.Controls.Add(this.textBoxDateBackgroundColor);
            this.groupBoxDate.Controls.Add(this.labelDateBackgroundColor);
            this.groupBoxDate.Name = "groupBoxDate";
            this.groupBoxDate.TabStop = false;
            // 
            // panelFont
            // 
            resources.ApplyResources(this.panelFont, "panelFont");
            this.panelFont.Controls.Add(this.talsarixComboBoxDateFontFigure);
            this.panelFont.Controls.Add(this.talsarixComboBoxDateFontSize);
            this.panelFont.Controls.Add(this.labelDateFontSize);
            this.panelFont.Controls.Add(this.labelDateFontFigure);
            this.panelFont.Controls.Add(this.talsarixComboBoxDateFont);
            this.panelFont.Controls.Add(this.labelDateFont);
            this.panelFont.Controls.Add(this.labelDateFontColour);
            this.panelFont.Controls.Add(this.textBoxDateFontColour);
            this.panelFont.Controls.Add(this.buttonDateFontColour);
            this.panelFont.Name = "panelFont";
            // 
            // talsarixComboBoxDateFontFigure
            // 
            resources.ApplyResources(this.talsarixComboBoxDateFontFigure, "talsarixComboBoxDateFontFigure");
            this.talsarixComboBoxDateFontFigure.FormattingEnabled = true;
            this.talsarixComboBoxDateFontFigure.Name = "talsarixComboBoxDateFontFigure";
            // 
            // talsarixComboBoxDateFontSize
            // 
            resources.ApplyResources(this.talsarixComboBoxDateFontSize, "talsarixComboBoxDateFontSize");
            this.talsarixComboBoxDateFontSize.FormattingEnabled = true;
            this.talsarixComboBoxDateFontSize.Name = "talsarixComboBoxDateFontSize";
            // 
            // labelDateFontSize
            // 
            resources.ApplyResources(this.labelDateFontSize, "labelDateFontSize");
            this.labelDateFontSize.Name = "labelDateFontSize";
            // 
            // labelDateFontFigure
            // 
            resources.ApplyResources(this.labelDateFontFigure, "labelDateFontFigure");
            this.labelDateFontFigure.Name = "labelDateFontFigure";
            // 
            // talsarixComboBoxDateFont
            // 
            resources.ApplyResources(this.talsarixComboBoxDateFont, "talsarixComboBoxDateFont");
            this.talsarixComboBoxDateFont.FormattingEnabled = true;
            this.talsarixComboBoxDateFont.Name = "talsarixComboBoxDateFont";
            // 
            // labelDateFont
            // 
            resources.ApplyResources(this.labelDateFont, "labelDateFont");
            this.labelDateFont.Name = "labelDateFont";
            // 
            // labelDateFontColour
            // 
            resources.ApplyResources(this.labelDateFontColour, "labelDateFontColour");
            this.labelDateFontColour.Name = "labelDateFontColour";
            // 
            // textBoxDateFontColour
            // 
            resources.ApplyResources(this.textBoxDateFontColour, "textBoxDateFontColour");
            this.textBoxDateFontColour.Name = "textBoxDateFontColour";
            this.textBoxDateFontColour.TextChanged += new System.EventHandler(this.textBoxColour_TextChanged);
            // 
            // buttonDateFontColour
            // 
            resources.ApplyResources(this.buttonDateFontColour, "buttonDateFontColour");
            this.buttonDateFontColour.Name = "buttonDateFontColour";
            this.buttonDateFontColour.UseVisualStyleBackColor = true;
            this.buttonDateFontColour.Click += new System.EventHandler(this.buttonColorClick);
            // 
            // panelDateArrowColor
            // 
            resources.ApplyResources(this.panelDateArrowColor, "panelDateArrowColor");
            this.panelDateArrowColor.Controls.Add(this.textBoxDateArrowColor);
            this.panelDateArrowColor.Controls.Add(this.buttonDateArrowColor);
            this.panelDateArrowColor.Controls.Add(this.labelDateArrowColor);
            this.panelDateArrowColor.Name = "panelDateArrowColor";
            // 
            // textBoxDateArrowColor
            // 
            resources.ApplyResources(this.textBoxDateArrowColor, "textBoxDateArrowColor");
            this.textBoxDateArrowColor.Name = "textBoxDateArrowColor";
            this.textBoxDateArrowColor.TextChanged += new System.EventHandler(this.textBoxColour_TextChanged);
            // 
            // buttonDateArrowColor
            // 
            resources.ApplyResources(this.buttonDateArrowColor, "buttonDateArrowColor");
            this.buttonDateArrowColor.Name = "buttonDateArrowColor";
            this.buttonDateArrowColor.UseVisualStyleBackColor = true;
            this.buttonDateArrowColor.Click += new System.EventHandler(this.buttonColorClick);
            // 
            // labelDateArrowColor
            // 
            resources.ApplyResources(this.labelDateArrowColor, "labelDateArrowColor");
            this.labelDateArrowColor.Name = "labelDateArrowColor";
            // 
            // buttonDateBorderColour
            // 
            resources.ApplyResources(this.buttonDateBorderColour, "buttonDateBorderColour");
            this.buttonDateBorderColour.Name = "buttonDateBorderColour";
            this.buttonDateBorderColour.UseVisualStyleBackColor = true;
            this.buttonDateBorderColour.Click += new System.EventHandler(this.buttonColorClick);
            // 
            // textBoxDateBorderColour
            // 
            resources.ApplyResources(this.textBoxDateBorderColour, "textBoxDateBorderColour");
            this.textBoxDateBorderColour.Name = "textBoxDateBorderColour";
            this.textBoxDateBorderColour.TextChanged += new System.EventHandler(this.textBoxColour_TextChanged);
            // 
            // labelDateBorderColour
            // 
            resources.ApplyResources(this.labelDateBorderColour, "labelDateBorderColour");
            this.labelDateBorderColour.Name = "labelDateBorderColour";
            // 
            // comboBoxDateBackgroundAlpha
            // 
            resources.ApplyResources(this.comboBoxDateBackgroundAlpha, "comboBoxDateBackgroundAlpha");
            this.comboBoxDateBackgroundAlpha.FormattingEnabled = true;
            this.comboBoxDateBackgroundAlpha.Name = "comboBoxDateBackgroundAlpha";
            this.comboBoxDateBackgroundAlpha.Tag = "alpha";
            // 
            // labelDateBackgroundAlpha
            // 
            resources.ApplyResources(this.labelDateBackgroundAlpha, "labelDateBackgroundAlpha");
            this.labelDateBackgroundAlpha.Name = "labelDateBackgroundAlpha";
            // 
            // buttonDateBackgroundColor
            // 
            resources.ApplyResources(this.buttonDateBackgroundColor, "buttonDateBackgroundColor");
            this.buttonDateBackgroundColor.Name = "buttonDateBackgroundColor";
            this.buttonDateBackgroundColor.UseVisualStyleBackColor = true;
            this.buttonDateBackgroundColor.Click += new System.EventHandler(this.buttonColorClick);
            // 
            // textBoxDateBackgroundColor
            // 
            resources.ApplyResources(this.textBoxDateBackgroundColor, "textBoxDateBackgroundColor");
            this.textBoxDateBackgroundColor.Name = "textBoxDateBackgroundColor";
            this.textBoxDateBackgroundColor.TextChanged += new System.EventHandler(this.textBoxColour_TextChanged);
            // 
            // labelDateBackgroundColor
            // 
            resources.ApplyResources(this.labelDateBackgroundColor, "labelDateBackgroundColor");
            this.labelDateBackgroundColor.Name = "labelDateBackgroundColor";
            // 
            // tabPage1
            // 
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.groupBox2);
            this.tabPage1.Controls.Add(this.comboBoxDataParam);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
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
            // comboBoxDataParam
            // 
            resources.ApplyResources(this.comboBoxDataParam, "comboBoxDataParam");
            this.comboBoxDataParam.BackColor = System.Drawing.SystemColors.Window;
            this.comboBoxDataParam.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDataParam.FormattingEnabled = true;
            this.comboBoxDataParam.Name = "comboBoxDataParam";
            this.comboBoxDataParam.SelectedIndexChanged += new System.EventHandler(this.comboBoxDataParam_SelectedIndexChanged);
            // 
            // tabControl
            // 
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Controls.Add(this.tabPage1);
            this.tabControl.Controls.Add(this.tabPage3);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            // 
            // DateSettingForm
            // 
            resources.ApplyResources(this, "$this");
            this.AcceptButton = this.buttonOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.tabControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DateSettingForm";
            this.Load += new System.EventHandler(this.ControlsSettingForm_Load);
            this.tabPage3.ResumeLayout(false);
            this.groupBoxFrequency.ResumeLayout(false);
            this.groupBoxFrequency.PerformLayout();
            this.groupBoxDate.ResumeLayout(false);
            this.groupBoxDate.PerformLayout();
            this.panelFont.ResumeLayout(false);
            this.panelFont.PerformLayout();
            this.panelDateArrowColor.ResumeLayout(false);
            this.panelDateArrowColor.PerformLayout();
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.tabControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.GroupBox groupBoxDate;
        private Talsarix.WebClient.Util.TalsarixComboBox talsarixComboBoxDateFontSize;
        private Talsarix.WebClient.Util.TalsarixComboBox talsarixComboBoxDateFontFigure;
        private Talsarix.WebClient.Util.TalsarixComboBox talsarixComboBoxDateFont;
        private System.Windows.Forms.Button buttonDateBorderColour;
        private System.Windows.Forms.TextBox textBoxDateFontColour;
        private System.Windows.Forms.Button buttonDateFontColour;
        private System.Windows.Forms.TextBox textBoxDateBorderColour;
        private System.Windows.Forms.Label labelDateBorderColour;
        private System.Windows.Forms.TextBox textBoxDateArrowColor;
        private System.Windows.Forms.Label labelDateArrowColor;
        private System.Windows.Forms.Label labelDateFontColour;
        private System.Windows.Forms.Button buttonDateArrowColor;
        private System.Windows.Forms.Label labelDateFont;
        private System.Windows.Forms.Label labelDateFontFigure;
        private System.Windows.Forms.Label labelDateFontSize;
        private System.Windows.Forms.ComboBox comboBoxDateBackgroundAlpha;
        private System.Windows.Forms.Label labelDateBackgroundAlpha;
        private System.Windows.Forms.Button buttonDateBackgroundColor;
        private System.Windows.Forms.TextBox textBoxDateBackgroundColor;
        private System.Windows.Forms.Label labelDateBackgroundColor;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton radioButtonXlMove;
        private System.Windows.Forms.RadioButton radioButtonXlFreeFloating;
        private System.Windows.Forms.ComboBox comboBoxDataParam;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.GroupBox groupBoxFrequency;
        private Talsarix.WebClient.Util.TalsarixComboBox talsarixComboBoxFrequencyFontSize;
        private Talsarix.WebClient.Util.TalsarixComboBox talsarixComboBoxFrequencyFontFigure;
        private Talsarix.WebClient.Util.TalsarixComboBox talsarixComboBoxFrequencyFont;
        private System.Windows.Forms.Button buttonFrequencyBorderColour;
        private System.Windows.Forms.TextBox textBoxFrequencyFontColour;
        private System.Windows.Forms.Button buttonFrequencyFontColour;
        private System.Windows.Forms.TextBox textBoxFrequencyBorderColour;
        private System.Windows.Forms.Label labelFrequencyBorderColour;
        private System.Windows.Forms.TextBox textBoxFrequencyArrowColor;
        private System.Windows.Forms.Label labelFrequencyArrowColor;
        private System.Windows.Forms.Label labelFrequencyFontColour;
        private System.Windows.Forms.Button buttonFrequencyArrowColor;
        private System.Windows.Forms.Label labelFrequencyFont;
        private System.Windows.Forms.Label labelFrequencyFontFigure;
        private System.Windows.Forms.Label labelFrequencyFontSize;
        private System.Windows.Forms.ComboBox comboBoxFrequencyBackgroundAlpha;
        private System.Windows.Forms.Label labelFrequencyBackgroundAlpha;
        private System.Windows.Forms.Button buttonFrequencyBackgroundColor;
        private System.Windows.Forms.TextBox textBoxFrequencyBackgroundColor;
        private System.Windows.Forms.Label labelFrequencyBackgroundColor;
        private System.Windows.Forms.Panel panelDateArrowColor;
        private System.Windows.Forms.Panel panelFont;
    }
}
