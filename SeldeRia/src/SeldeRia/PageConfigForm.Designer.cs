namespace SeldeRia
{
    partial class PageConfigForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PageConfigForm));
            this.line1 = new DevAge.Windows.Forms.Line();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radioButtonDefault = new System.Windows.Forms.RadioButton();
            this.radioButtonAuto = new System.Windows.Forms.RadioButton();
            this.groupBoxGraphicFontSize = new System.Windows.Forms.GroupBox();
            this.radioButtonFontSizeFix = new System.Windows.Forms.RadioButton();
            this.radioButtonFontSizeAuto = new System.Windows.Forms.RadioButton();
            this.groupBoxExcelImport = new System.Windows.Forms.GroupBox();
            this.buttonExcelImportClear = new System.Windows.Forms.Button();
            this.labelExcelImport = new System.Windows.Forms.Label();
            this.buttonExcelImportSelect = new System.Windows.Forms.Button();
            this.headerGroupBox6 = new System.Windows.Forms.GroupBox();
            this.checkBoxPrintCharts = new System.Windows.Forms.CheckBox();
            this.checkBoxSVGEcharts = new System.Windows.Forms.CheckBox();
            this.checkBoxSVG = new System.Windows.Forms.CheckBox();
            this.checkBoxFixedPositions = new System.Windows.Forms.CheckBox();
            this.checkBoxUserOP = new System.Windows.Forms.CheckBox();
            this.checkBoxAlignCenter = new System.Windows.Forms.CheckBox();
            this.buttonSVGEchartsExcept = new System.Windows.Forms.Button();
            this.buttonExcept = new System.Windows.Forms.Button();
            this.headerGroupBox7 = new System.Windows.Forms.GroupBox();
            this.radioButtonWordDefault = new System.Windows.Forms.RadioButton();
            this.radioButtonFixedValue = new System.Windows.Forms.RadioButton();
            this.headerGroupBox5 = new System.Windows.Forms.GroupBox();
            this.radioButtonPCZoom = new System.Windows.Forms.RadioButton();
            this.radioButtonPCZoomIn = new System.Windows.Forms.RadioButton();
            this.radioButtonPCZoomOut = new System.Windows.Forms.RadioButton();
            this.radioButtonPCNoZoom = new System.Windows.Forms.RadioButton();
            this.radioButtonPCZoomSystem = new System.Windows.Forms.RadioButton();
            this.headerGroupBox4 = new System.Windows.Forms.GroupBox();
            this.radioButtonOpenSystem = new System.Windows.Forms.RadioButton();
            this.radioButtonOpenRefresh = new System.Windows.Forms.RadioButton();
            this.radioButtonRefreshStyle = new System.Windows.Forms.RadioButton();
            this.radioButtonOpenNotRefresh = new System.Windows.Forms.RadioButton();
            this.headerGroupBox1 = new System.Windows.Forms.GroupBox();
            this.radioButtonAutoRefresh = new System.Windows.Forms.RadioButton();
            this.radioButtonManualRefresh = new System.Windows.Forms.RadioButton();
            this.radioButtonAjaxRefresh = new System.Windows.Forms.RadioButton();
            this.headerGroupBox3 = new System.Windows.Forms.GroupBox();
            this.radioButtonZoom = new System.Windows.Forms.RadioButton();
            this.radioButtonZoomIn = new System.Windows.Forms.RadioButton();
            this.radioButtonZoomOut = new System.Windows.Forms.RadioButton();
            this.radioButtonNoZoom = new System.Windows.Forms.RadioButton();
            this.radioButtonZoomSystem = new System.Windows.Forms.RadioButton();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.headerGroupBox2 = new System.Windows.Forms.GroupBox();
            this.panelExcelAnalysis = new System.Windows.Forms.Panel();
            this.panelExcelAnalysPage = new System.Windows.Forms.Panel();
            this.buttonWebSheetHidden = new System.Windows.Forms.Button();
            this.buttonSheetPage = new System.Windows.Forms.Button();
            this.radioButtonExcelReport = new System.Windows.Forms.RadioButton();
            this.panelListReport = new System.Windows.Forms.Panel();
            this.radioButtonListReport = new System.Windows.Forms.RadioButton();
            this.panelRowsPerPage = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.radioButtonSystemRowsPerPage = new System.Windows.Forms.RadioButton();
            this.radioButtonRowsPerPage = new System.Windows.Forms.RadioButton();
            this.textBoxRowsPerPage = new System.Windows.Forms.TextBox();
            this.panelRowsCount = new System.Windows.Forms.Panel();
            this.radioButtonRowsCountSystem = new System.Windows.Forms.RadioButton();
            this.radioButtonRowsCountNo = new System.Windows.Forms.RadioButton();
            this.radioButtonRowsCountYes = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.panelGroupReport = new System.Windows.Forms.Panel();
            this.radioButtonGroupReport = new System.Windows.Forms.RadioButton();
            this.panelRegions = new System.Windows.Forms.Panel();
            this.buttonRegionsCustom = new System.Windows.Forms.Button();
            this.radioButtonRegionsCustom = new System.Windows.Forms.RadioButton();
            this.labelRegion = new System.Windows.Forms.Label();
            this.radioButtonRegionsDefault = new System.Windows.Forms.RadioButton();
            this.panelPaging = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.checkBoxPaging = new System.Windows.Forms.CheckBox();
            this.checkBoxColumn = new System.Windows.Forms.CheckBox();
            this.waterMarkkSetting = new System.Windows.Forms.TabPage();
            this.panel2 = new System.Windows.Forms.Panel();
            this.radioButtonSystemWaterMark = new System.Windows.Forms.RadioButton();
            this.radioButtonDisableWaterMark = new System.Windows.Forms.RadioButton();
            this.label12 = new System.Windows.Forms.Label();
            this.radioButtonCustomWaterMark = new System.Windows.Forms.RadioButton();
            this.panelWaterMarkType = new System.Windows.Forms.Panel();
            this.radioButtonTypePicture = new System.Windows.Forms.RadioButton();
            this.radioButtonTypeCharacters = new System.Windows.Forms.RadioButton();
            this.label5 = new System.Windows.Forms.Label();
            this.panelMode = new System.Windows.Forms.Panel();
            this.radioButtonPutDiv = new System.Windows.Forms.RadioButton();
            this.label4 = new System.Windows.Forms.Label();
            this.radioButtonBackGround = new System.Windows.Forms.RadioButton();
            this.groupBoxPicture = new System.Windows.Forms.GroupBox();
            this.pictureBoxWatermark = new System.Windows.Forms.PictureBox();
            this.buttonChoosePicture = new System.Windows.Forms.Button();
            this.groupBoxCharacters = new System.Windows.Forms.GroupBox();
            this.buttonFontColour = new System.Windows.Forms.Button();
            this.buttonAddFunction = new System.Windows.Forms.Button();
            this.comboBoxFunctions = new System.Windows.Forms.ComboBox();
            this.comboBoxFontAlpha = new System.Windows.Forms.ComboBox();
            this.textBoxStaticCharacters = new System.Windows.Forms.TextBox();
            this.textBoxFontColour = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.listBoxFontSize = new System.Windows.Forms.ListBox();
            this.label6 = new System.Windows.Forms.Label();
            this.labelFontColour = new System.Windows.Forms.Label();
            this.labelFontAlpha = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.listBoxFigure = new System.Windows.Forms.ListBox();
            this.labelFigure = new System.Windows.Forms.Label();
            this.listBoxFont = new System.Windows.Forms.ListBox();
            this.labelFontSize = new System.Windows.Forms.Label();
            this.textBoxFontSize = new System.Windows.Forms.TextBox();
            this.textBoxFont = new System.Windows.Forms.TextBox();
            this.textBoxFontFigure = new System.Windows.Forms.TextBox();
            this.groupBoxPosition = new System.Windows.Forms.GroupBox();
            this.panelPositon = new System.Windows.Forms.Panel();
            this.comboBoxRotate = new System.Windows.Forms.ComboBox();
            this.textBoxXinterval = new System.Windows.Forms.TextBox();
            this.labelYinterval = new System.Windows.Forms.Label();
            this.labelXinterval = new System.Windows.Forms.Label();
            this.textBoxYinterval = new System.Windows.Forms.TextBox();
            this.labelRotate = new System.Windows.Forms.Label();
            this.checkBoxDefaultPositon = new System.Windows.Forms.CheckBox();
            this.toolSetting = new System.Windows.Forms.TabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.buttonSheetBorderBottomHonorColor = new System.Windows.Forms.Button();
            this.textBoxSheetBorderBottomHonorColor = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.buttonSheetBorderBottomColor = new System.Windows.Forms.Button();
            this.textBoxSheetBorderBottomColor = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.labelSheetNameColor = new System.Windows.Forms.Label();
            this.labelSheetBackGroundHonorT = new System.Windows.Forms.Label();
            this.buttonSheetBackGroundHonor = new System.Windows.Forms.Button();
            this.textBoxSheetNameColor = new System.Windows.Forms.TextBox();
            this.buttonSheetBackGround = new System.Windows.Forms.Button();
            this.textBoxSheetNameHonorColor = new System.Windows.Forms.TextBox();
            this.buttonSheetNameHonorColor = new System.Windows.Forms.Button();
            this.textBoxSheetBackGround = new System.Windows.Forms.TextBox();
            this.buttonSheetNameColor = new System.Windows.Forms.Button();
            this.textBoxSheetBackGroundHonor = new System.Windows.Forms.TextBox();
            this.comboBoxSheetBackGroundHonorT = new System.Windows.Forms.ComboBox();
            this.labelSheetBackGround = new System.Windows.Forms.Label();
            this.comboBoxSheetBackGroundT = new System.Windows.Forms.ComboBox();
            this.labelSheetNameHonorColor = new System.Windows.Forms.Label();
            this.labelSheetBackGroundHonor = new System.Windows.Forms.Label();
            this.labelSheetBackGroundT = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.labelToolBarColor = new System.Windows.Forms.Label();
            this.textBoxToolBarColor = new System.Windows.Forms.TextBox();
            this.textBoxToolBarFontColor = new System.Windows.Forms.TextBox();
            this.labelToolBarColorT = new System.Windows.Forms.Label();
            this.labelToolBarFontColor = new System.Windows.Forms.Label();
            this.buttonToolBarFontColor = new System.Windows.Forms.Button();
            this.comboBoxToolBarColorT = new System.Windows.Forms.ComboBox();
            this.buttonToolBarColor = new System.Windows.Forms.Button();
            this.HeaderFooterSetting = new System.Windows.Forms.TabPage();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.txtRightRegion = new System.Windows.Forms.TextBox();
            this.btnBottomRegion = new System.Windows.Forms.Button();
            this.txtBottomRegion = new System.Windows.Forms.TextBox();
            this.btnRightRegion = new System.Windows.Forms.Button();
            this.lblRightTitle = new System.Windows.Forms.Label();
            this.lblBottomTitle = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.btnLeftRegion = new System.Windows.Forms.Button();
            this.txtTopRegion = new System.Windows.Forms.TextBox();
            this.lblTopTitle = new System.Windows.Forms.Label();
            this.btnTopRegion = new System.Windows.Forms.Button();
            this.txtLeftRegion = new System.Windows.Forms.TextBox();
            this.lblLeftTitle = new System.Windows.Forms.Label();
            this.cmbSheetName = new System.Windows.Forms.ComboBox();
            this.lblCurrentSheet = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tabControl1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBoxGraphicFontSize.SuspendLayout();
            this.groupBoxExcelImport.SuspendLayout();
            this.headerGroupBox6.SuspendLayout();
            this.headerGroupBox7.SuspendLayout();
            this.headerGroupBox5.SuspendLayout();
            this.headerGroupBox4.SuspendLayout();
            this.headerGroupBox1.SuspendLayout();
            this.headerGroupBox3.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.headerGroupBox2.SuspendLayout();
            this.panelExcelAnalysis.SuspendLayout();
            this.panelExcelAnalysPage.SuspendLayout();
            this.panelListReport.SuspendLayout();
            this.panelRowsPerPage.SuspendLayout();
            this.panelRowsCount.SuspendLayout();
            this.panelGroupReport.SuspendLayout();
            this.panelRegions.SuspendLayout();
            this.panelPaging.SuspendLayout();
            this.waterMarkkSetting.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panelWaterMarkType.SuspendLayout();
            this.panelMode.SuspendLayout();
            this.groupBoxPicture.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWatermark)).BeginInit();
            this.groupBoxCharacters.SuspendLayout();
            this.groupBoxPosition.SuspendLayout();
            this.panelPositon.SuspendLayout();
            this.toolSetting.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.HeaderFooterSetting.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // line1
            // 
            this.line1.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.line1.FirstColor = System.Drawing.SystemColors.ControlDark;
            this.line1.LineStyle = DevAge.Windows.Forms.LineStyle.Horizontal;
            resources.ApplyResources(this.line1, "line1");
            this.line1.Name = "line1";
            this.line1.SecondColor = System.Drawing.SystemColors.ControlLightLight;
            this.line1.TabStop = false;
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
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.waterMarkkSetting);
            this.tabControl1.Controls.Add(this.toolSetting);
            this.tabControl1.Controls.Add(this.HeaderFooterSetting);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.groupBox1);
            this.tabPage2.Controls.Add(this.groupBoxGraphicFontSize);
            this.tabPage2.Controls.Add(this.groupBoxExcelImport);
            this.tabPage2.Controls.Add(this.headerGroupBox6);
            this.tabPage2.Controls.Add(this.headerGroupBox7);
            this.tabPage2.Controls.Add(this.headerGroupBox5);
            this.tabPage2.Controls.Add(this.headerGroupBox4);
            this.tabPage2.Controls.Add(this.headerGroupBox1);
            this.tabPage2.Controls.Add(this.headerGroupBox3);
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radioButtonDefault);
            this.groupBox1.Controls.Add(this.radioButtonAuto);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // radioButtonDefault
            // 
            resources.ApplyResources(this.radioButtonDefault, "radioButtonDefault");
            this.radioButtonDefault.Checked = true;
            this.radioButtonDefault.Name = "radioButtonDefault";
            this.radioButtonDefault.TabStop = true;
            this.radioButtonDefault.UseVisualStyleBackColor = true;
            // 
            // radioButtonAuto
            // 
            resources.ApplyResources(this.radioButtonAuto, "radioButtonAuto");
            this.radioButtonAuto.Name = "radioButtonAuto";
            this.radioButtonAuto.UseVisualStyleBackColor = true;
            // 
            // groupBoxGraphicFontSize
            // 
            this.groupBoxGraphicFontSize.Controls.Add(this.radioButtonFontSizeFix);
            this.groupBoxGraphicFontSize.Controls.Add(this.radioButtonFontSizeAuto);
            resources.ApplyResources(this.groupBoxGraphicFontSize, "groupBoxGraphicFontSize");
            this.groupBoxGraphicFontSize.Name = "groupBoxGraphicFontSize";
            this.groupBoxGraphicFontSize.TabStop = false;
            // 
            // radioButtonFontSizeFix
            // 
            resources.ApplyResources(this.radioButtonFontSizeFix, "radioButtonFontSizeFix");
            this.radioButtonFontSizeFix.Name = "radioButtonFontSizeFix";
            this.radioButtonFontSizeFix.UseVisualStyleBackColor = true;
            // 
            // radioButtonFontSizeAuto
            // 
            resources.ApplyResources(this.radioButtonFontSizeAuto, "radioButtonFontSizeAuto");
            this.radioButtonFontSizeAuto.Checked = true;
            this.radioButtonFontSizeAuto.Name = "radioButtonFontSizeAuto";
            this.radioButtonFontSizeAuto.TabStop = true;
            this.radioButtonFontSizeAuto.UseVisualStyleBackColor = true;
            // 
            // groupBoxExcelImport
            // 
            resources.ApplyResources(this.groupBoxExcelImport, "groupBoxExcelImport");
            this.groupBoxExcelImport.Controls.Add(this.buttonExcelImportClear);
            this.groupBoxExcelImport.Controls.Add(this.labelExcelImport);
            this.groupBoxExcelImport.Controls.Add(this.buttonExcelImportSelect);
            this.groupBoxExcelImport.Name = "groupBoxExcelImport";
            this.groupBoxExcelImport.TabStop = false;
            // 
            // buttonExcelImportClear
            // 
            resources.ApplyResources(this.buttonExcelImportClear, "buttonExcelImportClear");
            this.buttonExcelImportClear.Name = "buttonExcelImportClear";
            this.buttonExcelImportClear.UseVisualStyleBackColor = true;
            this.buttonExcelImportClear.Click += new System.EventHandler(this.buttonExcelImportClear_Click);
            // 
            // labelExcelImport
            // 
            resources.ApplyResources(this.labelExcelImport, "labelExcelImport");
            this.labelExcelImport.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelExcelImport.Name = "labelExcelImport";
            this.labelExcelImport.Click += new System.EventHandler(this.buttonExcelImportSelect_Click);
            // 
            // buttonExcelImportSelect
            // 
            resources.ApplyResources(this.buttonExcelImportSelect, "buttonExcelImportSelect");
            this.buttonExcelImportSelect.Name = "buttonExcelImportSelect";
            this.buttonExcelImportSelect.UseVisualStyleBackColor = true;
            this.buttonExcelImportSelect.Click += new System.EventHandler(this.buttonExcelImportSelect_Click);
            // 
            // headerGroupBox6
            // 
            resources.ApplyResources(this.headerGroupBox6, "headerGroupBox6");
            this.headerGroupBox6.Controls.Add(this.checkBoxPrintCharts);
            this.headerGroupBox6.Controls.Add(this.checkBoxSVGEcharts);
            this.headerGroupBox6.Controls.Add(this.checkBoxSVG);
            this.headerGroupBox6.Controls.Add(this.checkBoxFixedPositions);
            this.headerGroupBox6.Controls.Add(this.checkBoxUserOP);
            this.headerGroupBox6.Controls.Add(this.checkBoxAlignCenter);
            this.headerGroupBox6.Controls.Add(this.buttonSVGEchartsExcept);
            this.headerGroupBox6.Controls.Add(this.buttonExcept);
            this.headerGroupBox6.Name = "headerGroupBox6";
            this.headerGroupBox6.TabStop = false;
            // 
            // checkBoxPrintCharts
            // 
            resources.ApplyResources(this.checkBoxPrintCharts, "checkBoxPrintCharts");
            this.checkBoxPrintCharts.Checked = true;
            this.checkBoxPrintCharts.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxPrintCharts.Name = "checkBoxPrintCharts";
            this.checkBoxPrintCharts.UseVisualStyleBackColor = true;
            // 
            // checkBoxSVGEcharts
            // 
            resources.ApplyResources(this.checkBoxSVGEcharts, "checkBoxSVGEcharts");
            this.checkBoxSVGEcharts.Name = "checkBoxSVGEcharts";
            this.checkBoxSVGEcharts.UseVisualStyleBackColor = true;
            this.checkBoxSVGEcharts.CheckedChanged += new System.EventHandler(this.checkBoxSVGEcharts_CheckedChanged);
            // 
            // checkBoxSVG
            // 
            resources.ApplyResources(this.checkBoxSVG, "checkBoxSVG");
            this.checkBoxSVG.Checked = true;
            this.checkBoxSVG.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxSVG.Name = "checkBoxSVG";
            this.checkBoxSVG.UseVisualStyleBackColor = true;
            this.checkBoxSVG.CheckedChanged += new System.EventHandler(this.checkBoxSVG_CheckedChanged);
            // 
            // checkBoxFixedPositions
            // 
            resources.ApplyResources(this.checkBoxFixedPositions, "checkBoxFixedPositions");
            this.checkBoxFixedPositions.Checked = true;
            this.checkBoxFixedPositions.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxFixedPositions.Name = "checkBoxFixedPositions";
            this.checkBoxFixedPositions.UseVisualStyleBackColor = true;
            // 
            // checkBoxUserOP
            // 
            resources.ApplyResources(this.checkBoxUserOP, "checkBoxUserOP");
            this.checkBoxUserOP.Name = "checkBoxUserOP";
            this.checkBoxUserOP.UseVisualStyleBackColor = true;
            // 
            // checkBoxAlignCenter
            // 
            resources.ApplyResources(this.checkBoxAlignCenter, "checkBoxAlignCenter");
            this.checkBoxAlignCenter.Name = "checkBoxAlignCenter";
            this.checkBoxAlignCenter.UseVisualStyleBackColor = true;
            // 
            // buttonSVGEchartsExcept
            // 
            resources.ApplyResources(this.buttonSVGEchartsExcept, "buttonSVGEchartsExcept");
            this.buttonSVGEchartsExcept.Name = "buttonSVGEchartsExcept";
            this.buttonSVGEchartsExcept.UseVisualStyleBackColor = true;
            this.buttonSVGEchartsExcept.Click += new System.EventHandler(this.buttonSVGEchartsExcept_Click);
            // 
            // buttonExcept
            // 
            resources.ApplyResources(this.buttonExcept, "buttonExcept");
            this.buttonExcept.Name = "buttonExcept";
            this.buttonExcept.UseVisualStyleBackColor = true;
            this.buttonExcept.Click += new System.EventHandler(this.buttonExcept_Click);
            // 
            // headerGroupBox7
            // 
            resources.ApplyResources(this.headerGroupBox7, "headerGroupBox7");
            this.headerGroupBox7.Controls.Add(this.radioButtonWordDefault);
            this.headerGroupBox7.Controls.Add(this.radioButtonFixedValue);
            this.headerGroupBox7.Name = "headerGroupBox7";
            this.headerGroupBox7.TabStop = false;
            // 
            // radioButtonWordDefault
            // 
            resources.ApplyResources(this.radioButtonWordDefault, "radioButtonWordDefault");
            this.radioButtonWordDefault.Name = "radioButtonWordDefault";
            this.radioButtonWordDefault.TabStop = true;
            this.radioButtonWordDefault.UseVisualStyleBackColor = true;
            // 
            // radioButtonFixedValue
            // 
            resources.ApplyResources(this.radioButtonFixedValue, "radioButtonFixedValue");
            this.radioButtonFixedValue.Name = "radioButtonFixedValue";
            this.radioButtonFixedValue.TabStop = true;
            this.radioButtonFixedValue.UseVisualStyleBackColor = true;
            // 
            // headerGroupBox5
            // 
            resources.ApplyResources(this.headerGroupBox5, "headerGroupBox5");
            this.headerGroupBox5.Controls.Add(this.radioButtonPCZoom);
            this.headerGroupBox5.Controls.Add(this.radioButtonPCZoomIn);
            this.headerGroupBox5.Controls.Add(this.radioButtonPCZoomOut);
            this.headerGroupBox5.Controls.Add(this.radioButtonPCNoZoom);
            this.headerGroupBox5.Controls.Add(this.radioButtonPCZoomSystem);
            this.headerGroupBox5.Name = "headerGroupBox5";
            this.headerGroupBox5.TabStop = false;
            // 
            // radioButtonPCZoom
            // 
            resources.ApplyResources(this.radioButtonPCZoom, "radioButtonPCZoom");
            this.radioButtonPCZoom.Name = "radioButtonPCZoom";
            this.radioButtonPCZoom.TabStop = true;
            this.radioButtonPCZoom.UseVisualStyleBackColor = true;
            // 
            // radioButtonPCZoomIn
            // 
            resources.ApplyResources(this.radioButtonPCZoomIn, "radioButtonPCZoomIn");
            this.radioButtonPCZoomIn.Name = "radioButtonPCZoomIn";
            this.radioButtonPCZoomIn.TabStop = true;
            this.radioButtonPCZoomIn.UseVisualStyleBackColor = true;
            // 
            // radioButtonPCZoomOut
            // 
            resources.ApplyResources(this.radioButtonPCZoomOut, "radioButtonPCZoomOut");
            this.radioButtonPCZoomOut.Name = "radioButtonPCZoomOut";
            this.radioButtonPCZoomOut.TabStop = true;
            this.radioButtonPCZoomOut.UseVisualStyleBackColor = true;
            // 
            // radioButtonPCNoZoom
            // 
            resources.ApplyResources(this.radioButtonPCNoZoom, "radioButtonPCNoZoom");
            this.radioButtonPCNoZoom.Name = "radioButtonPCNoZoom";
            this.radioButtonPCNoZoom.TabStop = true;
            this.radioButtonPCNoZoom.UseVisualStyleBackColor = true;
            // 
            // radioButtonPCZoomSystem
            // 
            resources.ApplyResources(this.radioButtonPCZoomSystem, "radioButtonPCZoomSystem");
            this.radioButtonPCZoomSystem.Name = "radioButtonPCZoomSystem";
            this.radioButtonPCZoomSystem.TabStop = true;
            this.radioButtonPCZoomSystem.UseVisualStyleBackColor = true;
            // 
            // headerGroupBox4
            // 
            resources.ApplyResources(this.headerGroupBox4, "headerGroupBox4");
            this.headerGroupBox4.Controls.Add(this.radioButtonOpenSystem);
            this.headerGroupBox4.Controls.Add(this.radioButtonOpenRefresh);
            this.headerGroupBox4.Controls.Add(this.radioButtonRefreshStyle);
            this.headerGroupBox4.Controls.Add(this.radioButtonOpenNotRefresh);
            this.headerGroupBox4.Name = "headerGroupBox4";
            this.headerGroupBox4.TabStop = false;
            // 
            // radioButtonOpenSystem
            // 
            resources.ApplyResources(this.radioButtonOpenSystem, "radioButtonOpenSystem");
            this.radioButtonOpenSystem.Name = "radioButtonOpenSystem";
            this.radioButtonOpenSystem.TabStop = true;
            this.radioButtonOpenSystem.UseVisualStyleBackColor = true;
            // 
            // radioButtonOpenRefresh
            // 
            resources.ApplyResources(this.radioButtonOpenRefresh, "radioButtonOpenRefresh");
            this.radioButtonOpenRefresh.Name = "radioButtonOpenRefresh";
            this.radioButtonOpenRefresh.TabStop = true;
            this.radioButtonOpenRefresh.UseVisualStyleBackColor = true;
            // 
            // radioButtonRefreshStyle
            // 
            resources.ApplyResources(this.radioButtonRefreshStyle, "radioButtonRefreshStyle");
            this.radioButtonRefreshStyle.Name = "radioButtonRefreshStyle";
            this.radioButtonRefreshStyle.TabStop = true;
            this.radioButtonRefreshStyle.UseVisualStyleBackColor = true;
            // 
            // radioButtonOpenNotRefresh
            // 
            resources.ApplyResources(this.radioButtonOpenNotRefresh, "radioButtonOpenNotRefresh");
            this.radioButtonOpenNotRefresh.Name = "radioButtonOpenNotRefresh";
            this.radioButtonOpenNotRefresh.TabStop = true;
            this.radioButtonOpenNotRefresh.UseVisualStyleBackColor = true;
            // 
            // headerGroupBox1
            // 
            resources.ApplyResources(this.headerGroupBox1, "headerGroupBox1");
            this.headerGroupBox1.Controls.Add(this.radioButtonAutoRefresh);
            this.headerGroupBox1.Controls.Add(this.radioButtonManualRefresh);
            this.headerGroupBox1.Controls.Add(this.radioButtonAjaxRefresh);
            this.headerGroupBox1.Name = "headerGroupBox1";
            this.headerGroupBox1.TabStop = false;
            // 
            // radioButtonAutoRefresh
            // 
            resources.ApplyResources(this.radioButtonAutoRefresh, "radioButtonAutoRefresh");
            this.radioButtonAutoRefresh.Name = "radioButtonAutoRefresh";
            this.radioButtonAutoRefresh.TabStop = true;
            this.radioButtonAutoRefresh.UseVisualStyleBackColor = true;
            // 
            // radioButtonManualRefresh
            // 
            resources.ApplyResources(this.radioButtonManualRefresh, "radioButtonManualRefresh");
            this.radioButtonManualRefresh.Name = "radioButtonManualRefresh";
            this.radioButtonManualRefresh.TabStop = true;
            this.radioButtonManualRefresh.UseVisualStyleBackColor = true;
            // 
            // radioButtonAjaxRefresh
            // 
            resources.ApplyResources(this.radioButtonAjaxRefresh, "radioButtonAjaxRefresh");
            this.radioButtonAjaxRefresh.Name = "radioButtonAjaxRefresh";
            this.radioButtonAjaxRefresh.TabStop = true;
            this.radioButtonAjaxRefresh.UseVisualStyleBackColor = true;
            // 
            // headerGroupBox3
            // 
            resources.ApplyResources(this.headerGroupBox3, "headerGroupBox3");
            this.headerGroupBox3.Controls.Add(this.radioButtonZoom);
            this.headerGroupBox3.Controls.Add(this.radioButtonZoomIn);
            this.headerGroupBox3.Controls.Add(this.radioButtonZoomOut);
            this.headerGroupBox3.Controls.Add(this.radioButtonNoZoom);
            this.headerGroupBox3.Controls.Add(this.radioButtonZoomSystem);
            this.headerGroupBox3.Name = "headerGroupBox3";
            this.headerGroupBox3.TabStop = false;
            // 
            // radioButtonZoom
            // 
            resources.ApplyResources(this.radioButtonZoom, "radioButtonZoom");
            this.radioButtonZoom.Name = "radioButtonZoom";
            this.radioButtonZoom.TabStop = true;
            this.radioButtonZoom.UseVisualStyleBackColor = true;
            // 
            // radioButtonZoomIn
            // 
            resources.ApplyResources(this.radioButtonZoomIn, "radioButtonZoomIn");
            this.radioButtonZoomIn.Name = "radioButtonZoomIn";
            this.radioButtonZoomIn.TabStop = true;
            this.radioButtonZoomIn.UseVisualStyleBackColor = true;
            // 
            // radioButtonZoomOut
            // 
            resources.ApplyResources(this.radioButtonZoomOut, "radioButtonZoomOut");
            this.radioButtonZoomOut.Name = "radioButtonZoomOut";
            this.radioButtonZoomOut.TabStop = true;
            this.radioButtonZoomOut.UseVisualStyleBackColor = true;
            // 
            // radioButtonNoZoom
            // 
            resources.ApplyResources(this.radioButtonNoZoom, "radioButtonNoZoom");
            this.radioButtonNoZoom.Name = "radioButtonNoZoom";
            this.radioButtonNoZoom.TabStop = true;
            this.radioButtonNoZoom.UseVisualStyleBackColor = true;
            // 
            // radioButtonZoomSystem
            // 
            resources.ApplyResources(this.radioButtonZoomSystem, "radioButtonZoomSystem");
            this.radioButtonZoomSystem.Name = "radioButtonZoomSystem";
            this.radioButtonZoomSystem.TabStop = true;
            this.radioButtonZoomSystem.UseVisualStyleBackColor = true;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.headerGroupBox2);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // headerGroupBox2
            // 
            resources.ApplyResources(this.headerGroupBox2, "headerGroupBox2");
            this.headerGroupBox2.Controls.Add(this.panelExcelAnalysis);
            this.headerGroupBox2.Controls.Add(this.panelListReport);
            this.headerGroupBox2.Controls.Add(this.panelGroupReport);
            this.headerGroupBox2.Name = "headerGroupBox2";
            this.headerGroupBox2.TabStop = false;
            // 
            // panelExcelAnalysis
            // 
            this.panelExcelAnalysis.Controls.Add(this.panelExcelAnalysPage);
            this.panelExcelAnalysis.Controls.Add(this.radioButtonExcelReport);
            resources.ApplyResources(this.panelExcelAnalysis, "panelExcelAnalysis");
            this.panelExcelAnalysis.Name = "panelExcelAnalysis";
            // 
            // panelExcelAnalysPage
            // 
            this.panelExcelAnalysPage.Controls.Add(this.buttonWebSheetHidden);
            this.panelExcelAnalysPage.Controls.Add(this.buttonSheetPage);
            resources.ApplyResources(this.panelExcelAnalysPage, "panelExcelAnalysPage");
            this.panelExcelAnalysPage.Name = "panelExcelAnalysPage";
            // 
            // buttonWebSheetHidden
            // 
            resources.ApplyResources(this.buttonWebSheetHidden, "buttonWebSheetHidden");
            this.buttonWebSheetHidden.Name = "buttonWebSheetHidden";
            this.buttonWebSheetHidden.UseVisualStyleBackColor = true;
            this.buttonWebSheetHidden.Click += new System.EventHandler(this.buttonWebSheetHidden_Click);
            // 
            // buttonSheetPage
            // 
            resources.ApplyResources(this.buttonSheetPage, "buttonSheetPage");
            this.buttonSheetPage.Name = "buttonSheetPage";
            this.buttonSheetPage.UseVisualStyleBackColor = true;
            this.buttonSheetPage.Click += new System.EventHandler(this.buttonSheetPage_Click);
            // 
            // radioButtonExcelReport
            // 
            resources.ApplyResources(this.radioButtonExcelReport, "radioButtonExcelReport");
            this.radioButtonExcelReport.Name = "radioButtonExcelReport";
            this.radioButtonExcelReport.UseVisualStyleBackColor = true;
            this.radioButtonExcelReport.CheckedChanged += new System.EventHandler(this.radioButtonExcelReport_CheckedChanged);
            // 
            // panelListReport
            // 
            this.panelListReport.Controls.Add(this.radioButtonListReport);
            this.panelListReport.Controls.Add(this.panelRowsPerPage);
            this.panelListReport.Controls.Add(this.panelRowsCount);
            resources.ApplyResources(this.panelListReport, "panelListReport");
            this.panelListReport.Name = "panelListReport";
            // 
            // radioButtonListReport
            // 
            resources.ApplyResources(this.radioButtonListReport, "radioButtonListReport");
            this.radioButtonListReport.Name = "radioButtonListReport";
            this.radioButtonListReport.UseVisualStyleBackColor = true;
            this.radioButtonListReport.CheckedChanged += new System.EventHandler(this.radioButtonListReport_CheckedChanged);
            // 
            // panelRowsPerPage
            // 
            this.panelRowsPerPage.Controls.Add(this.label2);
            this.panelRowsPerPage.Controls.Add(this.radioButtonSystemRowsPerPage);
            this.panelRowsPerPage.Controls.Add(this.radioButtonRowsPerPage);
            this.panelRowsPerPage.Controls.Add(this.textBoxRowsPerPage);
            resources.ApplyResources(this.panelRowsPerPage, "panelRowsPerPage");
            this.panelRowsPerPage.Name = "panelRowsPerPage";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // radioButtonSystemRowsPerPage
            // 
            resources.ApplyResources(this.radioButtonSystemRowsPerPage, "radioButtonSystemRowsPerPage");
            this.radioButtonSystemRowsPerPage.Checked = true;
            this.radioButtonSystemRowsPerPage.Name = "radioButtonSystemRowsPerPage";
            this.radioButtonSystemRowsPerPage.TabStop = true;
            this.radioButtonSystemRowsPerPage.UseVisualStyleBackColor = true;
            this.radioButtonSystemRowsPerPage.CheckedChanged += new System.EventHandler(this.radioButtonRowsPerPage_CheckedChanged);
            // 
            // radioButtonRowsPerPage
            // 
            resources.ApplyResources(this.radioButtonRowsPerPage, "radioButtonRowsPerPage");
            this.radioButtonRowsPerPage.Name = "radioButtonRowsPerPage";
            this.radioButtonRowsPerPage.UseVisualStyleBackColor = true;
            this.radioButtonRowsPerPage.CheckedChanged += new System.EventHandler(this.radioButtonRowsPerPage_CheckedChanged);
            // 
            // textBoxRowsPerPage
            // 
            resources.ApplyResources(this.textBoxRowsPerPage, "textBoxRowsPerPage");
            this.textBoxRowsPerPage.Name = "textBoxRowsPerPage";
            // 
            // panelRowsCount
            // 
            this.panelRowsCount.Controls.Add(this.radioButtonRowsCountSystem);
            this.panelRowsCount.Controls.Add(this.radioButtonRowsCountNo);
            this.panelRowsCount.Controls.Add(this.radioButtonRowsCountYes);
            this.panelRowsCount.Controls.Add(this.label1);
            resources.ApplyResources(this.panelRowsCount, "panelRowsCount");
            this.panelRowsCount.Name = "panelRowsCount";
            // 
            // radioButtonRowsCountSystem
            // 
            resources.ApplyResources(this.radioButtonRowsCountSystem, "radioButtonRowsCountSystem");
            this.radioButtonRowsCountSystem.Name = "radioButtonRowsCountSystem";
            this.radioButtonRowsCountSystem.TabStop = true;
            this.radioButtonRowsCountSystem.UseVisualStyleBackColor = true;
            // 
            // radioButtonRowsCountNo
            // 
            resources.ApplyResources(this.radioButtonRowsCountNo, "radioButtonRowsCountNo");
            this.radioButtonRowsCountNo.Name = "radioButtonRowsCountNo";
            this.radioButtonRowsCountNo.TabStop = true;
            this.radioButtonRowsCountNo.UseVisualStyleBackColor = true;
            // 
            // radioButtonRowsCountYes
            // 
            resources.ApplyResources(this.radioButtonRowsCountYes, "radioButtonRowsCountYes");
            this.radioButtonRowsCountYes.Name = "radioButtonRowsCountYes";
            this.radioButtonRowsCountYes.TabStop = true;
            this.radioButtonRowsCountYes.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // panelGroupReport
            // 
            this.panelGroupReport.Controls.Add(this.radioButtonGroupReport);
            this.panelGroupReport.Controls.Add(this.panelRegions);
            this.panelGroupReport.Controls.Add(this.panelPaging);
            resources.ApplyResources(this.panelGroupReport, "panelGroupReport");
            this.panelGroupReport.Name = "panelGroupReport";
            // 
            // radioButtonGroupReport
            // 
            resources.ApplyResources(this.radioButtonGroupReport, "radioButtonGroupReport");
            this.radioButtonGroupReport.Checked = true;
            this.radioButtonGroupReport.Name = "radioButtonGroupReport";
            this.radioButtonGroupReport.TabStop = true;
            this.radioButtonGroupReport.UseVisualStyleBackColor = true;
            this.radioButtonGroupReport.CheckedChanged += new System.EventHandler(this.radioButtonGroupReport_CheckedChanged);
            // 
            // panelRegions
            // 
            this.panelRegions.Controls.Add(this.buttonRegionsCustom);
            this.panelRegions.Controls.Add(this.radioButtonRegionsCustom);
            this.panelRegions.Controls.Add(this.labelRegion);
            this.panelRegions.Controls.Add(this.radioButtonRegionsDefault);
            resources.ApplyResources(this.panelRegions, "panelRegions");
            this.panelRegions.Name = "panelRegions";
            // 
            // buttonRegionsCustom
            // 
            resources.ApplyResources(this.buttonRegionsCustom, "buttonRegionsCustom");
            this.buttonRegionsCustom.Name = "buttonRegionsCustom";
            this.buttonRegionsCustom.UseVisualStyleBackColor = true;
            this.buttonRegionsCustom.Click += new System.EventHandler(this.buttonRegionsCustom_Click);
            // 
            // radioButtonRegionsCustom
            // 
            resources.ApplyResources(this.radioButtonRegionsCustom, "radioButtonRegionsCustom");
            this.radioButtonRegionsCustom.Name = "radioButtonRegionsCustom";
            this.radioButtonRegionsCustom.TabStop = true;
            this.radioButtonRegionsCustom.UseVisualStyleBackColor = true;
            this.radioButtonRegionsCustom.CheckedChanged += new System.EventHandler(this.radioButtonRegionsDefault_CheckedChanged);
            // 
            // labelRegion
            // 
            resources.ApplyResources(this.labelRegion, "labelRegion");
            this.labelRegion.Name = "labelRegion";
            // 
            // radioButtonRegionsDefault
            // 
            resources.ApplyResources(this.radioButtonRegionsDefault, "radioButtonRegionsDefault");
            this.radioButtonRegionsDefault.Name = "radioButtonRegionsDefault";
            this.radioButtonRegionsDefault.TabStop = true;
            this.radioButtonRegionsDefault.UseVisualStyleBackColor = true;
            this.radioButtonRegionsDefault.CheckedChanged += new System.EventHandler(this.radioButtonRegionsDefault_CheckedChanged);
            // 
            // panelPaging
            // 
            this.panelPaging.Controls.Add(this.label3);
            this.panelPaging.Controls.Add(this.checkBoxPaging);
            this.panelPaging.Controls.Add(this.checkBoxColumn);
            resources.ApplyResources(this.panelPaging, "panelPaging");
            this.panelPaging.Name = "panelPaging";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // checkBoxPaging
            // 
            resources.ApplyResources(this.checkBoxPaging, "checkBoxPaging");
            this.checkBoxPaging.Name = "checkBoxPaging";
            this.checkBoxPaging.UseVisualStyleBackColor = true;
            this.checkBoxPaging.CheckedChanged += new System.EventHandler(this.checkBoxPaging_CheckedChanged);
            // 
            // checkBoxColumn
            // 
            resources.ApplyResources(this.checkBoxColumn, "checkBoxColumn");
            this.checkBoxColumn.Checked = true;
            this.checkBoxColumn.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxColumn.Name = "checkBoxColumn";
            this.checkBoxColumn.UseVisualStyleBackColor = true;
            // 
            // waterMarkkSetting
            // 
            this.waterMarkkSetting.Controls.Add(this.panel2);
            this.waterMarkkSetting.Controls.Add(this.panelWaterMarkType);
            this.waterMarkkSetting.Controls.Add(this.panelMode);
            this.waterMarkkSetting.Controls.Add(this.groupBoxPicture);
            this.waterMarkkSetting.Controls.Add(this.groupBoxCharacters);
            this.waterMarkkSetting.Controls.Add(this.groupBoxPosition);
            resources.ApplyResources(this.waterMarkkSetting, "waterMarkkSetting");
            this.waterMarkkSetting.Name = "waterMarkkSetting";
            this.waterMarkkSetting.UseVisualStyleBackColor = true;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.radioButtonSystemWaterMark);
            this.panel2.Controls.Add(this.radioButtonDisableWaterMark);
            this.panel2.Controls.Add(this.label12);
            this.panel2.Controls.Add(this.radioButtonCustomWaterMark);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // radioButtonSystemWaterMark
            // 
            resources.ApplyResources(this.radioButtonSystemWaterMark, "radioButtonSystemWaterMark");
            this.radioButtonSystemWaterMark.Checked = true;
            this.radioButtonSystemWaterMark.Name = "radioButtonSystemWaterMark";
            this.radioButtonSystemWaterMark.TabStop = true;
            this.radioButtonSystemWaterMark.UseVisualStyleBackColor = true;
            this.radioButtonSystemWaterMark.CheckedChanged += new System.EventHandler(this.checkBoxUseDefault_CheckedChanged);
            // 
            // radioButtonDisableWaterMark
            // 
            resources.ApplyResources(this.radioButtonDisableWaterMark, "radioButtonDisableWaterMark");
            this.radioButtonDisableWaterMark.Name = "radioButtonDisableWaterMark";
            this.radioButtonDisableWaterMark.UseVisualStyleBackColor = true;
            this.radioButtonDisableWaterMark.CheckedChanged += new System.EventHandler(this.checkBoxUseDefault_CheckedChanged);
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // radioButtonCustomWaterMark
            // 
            resources.ApplyResources(this.radioButtonCustomWaterMark, "radioButtonCustomWaterMark");
            this.radioButtonCustomWaterMark.Name = "radioButtonCustomWaterMark";
            this.radioButtonCustomWaterMark.UseVisualStyleBackColor = true;
            this.radioButtonCustomWaterMark.CheckedChanged += new System.EventHandler(this.checkBoxUseDefault_CheckedChanged);
            // 
            // panelWaterMarkType
            // 
            this.panelWaterMarkType.Controls.Add(this.radioButtonTypePicture);
            this.panelWaterMarkType.Controls.Add(this.radioButtonTypeCharacters);
            this.panelWaterMarkType.Controls.Add(this.label5);
            resources.ApplyResources(this.panelWaterMarkType, "panelWaterMarkType");
            this.panelWaterMarkType.Name = "panelWaterMarkType";
            // 
            // radioButtonTypePicture
            // 
            resources.ApplyResources(this.radioButtonTypePicture, "radioButtonTypePicture");
            this.radioButtonTypePicture.Name = "radioButtonTypePicture";
            this.radioButtonTypePicture.UseVisualStyleBackColor = true;
            // 
            // radioButtonTypeCharacters
            // 
            this.radioButtonTypeCharacters.Checked = true;
            resources.ApplyResources(this.radioButtonTypeCharacters, "radioButtonTypeCharacters");
            this.radioButtonTypeCharacters.Name = "radioButtonTypeCharacters";
            this.radioButtonTypeCharacters.TabStop = true;
            this.radioButtonTypeCharacters.UseVisualStyleBackColor = true;
            this.radioButtonTypeCharacters.CheckedChanged += new System.EventHandler(this.radioButtonTypeCharacters_CheckedChanged);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // panelMode
            // 
            this.panelMode.Controls.Add(this.radioButtonPutDiv);
            this.panelMode.Controls.Add(this.label4);
            this.panelMode.Controls.Add(this.radioButtonBackGround);
            resources.ApplyResources(this.panelMode, "panelMode");
            this.panelMode.Name = "panelMode";
            // 
            // radioButtonPutDiv
            // 
            resources.ApplyResources(this.radioButtonPutDiv, "radioButtonPutDiv");
            this.radioButtonPutDiv.Name = "radioButtonPutDiv";
            this.radioButtonPutDiv.UseVisualStyleBackColor = true;
            this.radioButtonPutDiv.CheckedChanged += new System.EventHandler(this.radioButtonPutDiv_CheckedChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // radioButtonBackGround
            // 
            resources.ApplyResources(this.radioButtonBackGround, "radioButtonBackGround");
            this.radioButtonBackGround.Checked = true;
            this.radioButtonBackGround.Name = "radioButtonBackGround";
            this.radioButtonBackGround.TabStop = true;
            this.radioButtonBackGround.UseVisualStyleBackColor = true;
            // 
            // groupBoxPicture
            // 
            this.groupBoxPicture.Controls.Add(this.pictureBoxWatermark);
            this.groupBoxPicture.Controls.Add(this.buttonChoosePicture);
            resources.ApplyResources(this.groupBoxPicture, "groupBoxPicture");
            this.groupBoxPicture.Name = "groupBoxPicture";
            this.groupBoxPicture.TabStop = false;
            // 
            // pictureBoxWatermark
            // 
            resources.ApplyResources(this.pictureBoxWatermark, "pictureBoxWatermark");
            this.pictureBoxWatermark.Name = "pictureBoxWatermark";
            this.pictureBoxWatermark.TabStop = false;
            // 
            // buttonChoosePicture
            // 
            resources.ApplyResources(this.buttonChoosePicture, "buttonChoosePicture");
            this.buttonChoosePicture.Name = "buttonChoosePicture";
            this.buttonChoosePicture.UseVisualStyleBackColor = true;
            this.buttonChoosePicture.Click += new System.EventHandler(this.buttonChoosePicture_Click);
            // 
            // groupBoxCharacters
            // 
            this.groupBoxCharacters.Controls.Add(this.buttonFontColour);
            this.groupBoxCharacters.Controls.Add(this.buttonAddFunction);
            this.groupBoxCharacters.Controls.Add(this.comboBoxFunctions);
            this.groupBoxCharacters.Controls.Add(this.comboBoxFontAlpha);
            this.groupBoxCharacters.Controls.Add(this.textBoxStaticCharacters);
            this.groupBoxCharacters.Controls.Add(this.textBoxFontColour);
            this.groupBoxCharacters.Controls.Add(this.label13);
            this.groupBoxCharacters.Controls.Add(this.listBoxFontSize);
            this.groupBoxCharacters.Controls.Add(this.label6);
            this.groupBoxCharacters.Controls.Add(this.labelFontColour);
            this.groupBoxCharacters.Controls.Add(this.labelFontAlpha);
            this.groupBoxCharacters.Controls.Add(this.label8);
            this.groupBoxCharacters.Controls.Add(this.listBoxFigure);
            this.groupBoxCharacters.Controls.Add(this.labelFigure);
            this.groupBoxCharacters.Controls.Add(this.listBoxFont);
            this.groupBoxCharacters.Controls.Add(this.labelFontSize);
            this.groupBoxCharacters.Controls.Add(this.textBoxFontSize);
            this.groupBoxCharacters.Controls.Add(this.textBoxFont);
            this.groupBoxCharacters.Controls.Add(this.textBoxFontFigure);
            resources.ApplyResources(this.groupBoxCharacters, "groupBoxCharacters");
            this.groupBoxCharacters.Name = "groupBoxCharacters";
            this.groupBoxCharacters.TabStop = false;
            // 
            // buttonFontColour
            // 
            resources.ApplyResources(this.buttonFontColour, "buttonFontColour");
            this.buttonFontColour.Name = "buttonFontColour";
            this.buttonFontColour.UseVisualStyleBackColor = true;
            this.buttonFontColour.Click += new System.EventHandler(this.buttonFontColour_Click);
            // 
            // buttonAddFunction
            // 
            resources.ApplyResources(this.buttonAddFunction, "buttonAddFunction");
            this.buttonAddFunction.Name = "buttonAddFunction";
            this.buttonAddFunction.UseVisualStyleBackColor = true;
            this.buttonAddFunction.Click += new System.EventHandler(this.buttonAddFunction_Click);
            // 
            // comboBoxFunctions
            // 
            this.comboBoxFunctions.BackColor = System.Drawing.SystemColors.Window;
            this.comboBoxFunctions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFunctions.ForeColor = System.Drawing.SystemColors.WindowText;
            this.comboBoxFunctions.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxFunctions, "comboBoxFunctions");
            this.comboBoxFunctions.Name = "comboBoxFunctions";
            this.comboBoxFunctions.Tag = "";
            this.comboBoxFunctions.SelectedIndexChanged += new System.EventHandler(this.comboBoxFunctions_SelectedIndexChanged);
            // 
            // comboBoxFontAlpha
            // 
            this.comboBoxFontAlpha.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxFontAlpha, "comboBoxFontAlpha");
            this.comboBoxFontAlpha.Name = "comboBoxFontAlpha";
            this.comboBoxFontAlpha.Tag = "alpha";
            // 
            // textBoxStaticCharacters
            // 
            resources.ApplyResources(this.textBoxStaticCharacters, "textBoxStaticCharacters");
            this.textBoxStaticCharacters.Name = "textBoxStaticCharacters";
            this.textBoxStaticCharacters.Enter += new System.EventHandler(this.textBoxStaticCharacters_Enter);
            this.textBoxStaticCharacters.Leave += new System.EventHandler(this.textBoxStaticCharacters_Leave);
            // 
            // textBoxFontColour
            // 
            this.textBoxFontColour.BackColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.textBoxFontColour, "textBoxFontColour");
            this.textBoxFontColour.Name = "textBoxFontColour";
            this.textBoxFontColour.TextChanged += new System.EventHandler(this.textBoxColour_TextChanged);
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // listBoxFontSize
            // 
            this.listBoxFontSize.FormattingEnabled = true;
            resources.ApplyResources(this.listBoxFontSize, "listBoxFontSize");
            this.listBoxFontSize.Name = "listBoxFontSize";
            this.listBoxFontSize.SelectedIndexChanged += new System.EventHandler(this.listBoxFontSize_SelectedIndexChanged);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label6.Name = "label6";
            // 
            // labelFontColour
            // 
            resources.ApplyResources(this.labelFontColour, "labelFontColour");
            this.labelFontColour.Name = "labelFontColour";
            // 
            // labelFontAlpha
            // 
            resources.ApplyResources(this.labelFontAlpha, "labelFontAlpha");
            this.labelFontAlpha.Name = "labelFontAlpha";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // listBoxFigure
            // 
            this.listBoxFigure.FormattingEnabled = true;
            resources.ApplyResources(this.listBoxFigure, "listBoxFigure");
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
            this.listBoxFont.FormattingEnabled = true;
            resources.ApplyResources(this.listBoxFont, "listBoxFont");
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
            // groupBoxPosition
            // 
            this.groupBoxPosition.Controls.Add(this.panelPositon);
            this.groupBoxPosition.Controls.Add(this.checkBoxDefaultPositon);
            resources.ApplyResources(this.groupBoxPosition, "groupBoxPosition");
            this.groupBoxPosition.Name = "groupBoxPosition";
            this.groupBoxPosition.TabStop = false;
            // 
            // panelPositon
            // 
            this.panelPositon.Controls.Add(this.comboBoxRotate);
            this.panelPositon.Controls.Add(this.textBoxXinterval);
            this.panelPositon.Controls.Add(this.labelYinterval);
            this.panelPositon.Controls.Add(this.labelXinterval);
            this.panelPositon.Controls.Add(this.textBoxYinterval);
            this.panelPositon.Controls.Add(this.labelRotate);
            resources.ApplyResources(this.panelPositon, "panelPositon");
            this.panelPositon.Name = "panelPositon";
            // 
            // comboBoxRotate
            // 
            this.comboBoxRotate.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxRotate, "comboBoxRotate");
            this.comboBoxRotate.Name = "comboBoxRotate";
            this.comboBoxRotate.Tag = "";
            // 
            // textBoxXinterval
            // 
            resources.ApplyResources(this.textBoxXinterval, "textBoxXinterval");
            this.textBoxXinterval.Name = "textBoxXinterval";
            this.textBoxXinterval.Tag = "";
            // 
            // labelYinterval
            // 
            resources.ApplyResources(this.labelYinterval, "labelYinterval");
            this.labelYinterval.Name = "labelYinterval";
            // 
            // labelXinterval
            // 
            resources.ApplyResources(this.labelXinterval, "labelXinterval");
            this.labelXinterval.Name = "labelXinterval";
            // 
            // textBoxYinterval
            // 
            resources.ApplyResources(this.textBoxYinterval, "textBoxYinterval");
            this.textBoxYinterval.Name = "textBoxYinterval";
            this.textBoxYinterval.Tag = "";
            // 
            // labelRotate
            // 
            resources.ApplyResources(this.labelRotate, "labelRotate");
            this.labelRotate.Name = "labelRotate";
            // 
            // checkBoxDefaultPositon
            // 
            resources.ApplyResources(this.checkBoxDefaultPositon, "checkBoxDefaultPositon");
            this.checkBoxDefaultPositon.Checked = true;
            this.checkBoxDefaultPositon.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxDefaultPositon.Name = "checkBoxDefaultPositon";
            this.checkBoxDefaultPositon.UseVisualStyleBackColor = true;
            this.checkBoxDefaultPositon.CheckedChanged += new System.EventHandler(this.checkBoxDefaultPositon_CheckedChanged);
            // 
            // toolSetting
            // 
            this.toolSetting.Controls.Add(this.groupBox2);
            this.toolSetting.Controls.Add(this.groupBox3);
            resources.ApplyResources(this.toolSetting, "toolSetting");
            this.toolSetting.Name = "toolSetting";
            this.toolSetting.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.buttonSheetBorderBottomHonorColor);
            this.groupBox2.Controls.Add(this.textBoxSheetBorderBottomHonorColor);
            this.groupBox2.Controls.Add(this.label9);
            this.groupBox2.Controls.Add(this.buttonSheetBorderBottomColor);
            this.groupBox2.Controls.Add(this.textBoxSheetBorderBottomColor);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.labelSheetNameColor);
            this.groupBox2.Controls.Add(this.labelSheetBackGroundHonorT);
            this.groupBox2.Controls.Add(this.buttonSheetBackGroundHonor);
            this.groupBox2.Controls.Add(this.textBoxSheetNameColor);
            this.groupBox2.Controls.Add(this.buttonSheetBackGround);
            this.groupBox2.Controls.Add(this.textBoxSheetNameHonorColor);
            this.groupBox2.Controls.Add(this.buttonSheetNameHonorColor);
            this.groupBox2.Controls.Add(this.textBoxSheetBackGround);
            this.groupBox2.Controls.Add(this.buttonSheetNameColor);
            this.groupBox2.Controls.Add(this.textBoxSheetBackGroundHonor);
            this.groupBox2.Controls.Add(this.comboBoxSheetBackGroundHonorT);
            this.groupBox2.Controls.Add(this.labelSheetBackGround);
            this.groupBox2.Controls.Add(this.comboBoxSheetBackGroundT);
            this.groupBox2.Controls.Add(this.labelSheetNameHonorColor);
            this.groupBox2.Controls.Add(this.labelSheetBackGroundHonor);
            this.groupBox2.Controls.Add(this.labelSheetBackGroundT);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // buttonSheetBorderBottomHonorColor
            // 
            resources.ApplyResources(this.buttonSheetBorderBottomHonorColor, "buttonSheetBorderBottomHonorColor");
            this.buttonSheetBorderBottomHonorColor.Name = "buttonSheetBorderBottomHonorColor";
            this.buttonSheetBorderBottomHonorColor.UseVisualStyleBackColor = true;
            this.buttonSheetBorderBottomHonorColor.Click += new System.EventHandler(this.buttonColorClick);
            // 
            // textBoxSheetBorderBottomHonorColor
            // 
            resources.ApplyResources(this.textBoxSheetBorderBottomHonorColor, "textBoxSheetBorderBottomHonorColor");
            this.textBoxSheetBorderBottomHonorColor.Name = "textBoxSheetBorderBottomHonorColor";
            this.textBoxSheetBorderBottomHonorColor.TextChanged += new System.EventHandler(this.textBoxColour_TextChanged);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // buttonSheetBorderBottomColor
            // 
            resources.ApplyResources(this.buttonSheetBorderBottomColor, "buttonSheetBorderBottomColor");
            this.buttonSheetBorderBottomColor.Name = "buttonSheetBorderBottomColor";
            this.buttonSheetBorderBottomColor.UseVisualStyleBackColor = true;
            this.buttonSheetBorderBottomColor.Click += new System.EventHandler(this.buttonColorClick);
            // 
            // textBoxSheetBorderBottomColor
            // 
            resources.ApplyResources(this.textBoxSheetBorderBottomColor, "textBoxSheetBorderBottomColor");
            this.textBoxSheetBorderBottomColor.Name = "textBoxSheetBorderBottomColor";
            this.textBoxSheetBorderBottomColor.TextChanged += new System.EventHandler(this.textBoxColour_TextChanged);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // labelSheetNameColor
            // 
            resources.ApplyResources(this.labelSheetNameColor, "labelSheetNameColor");
            this.labelSheetNameColor.Name = "labelSheetNameColor";
            // 
            // labelSheetBackGroundHonorT
            // 
            resources.ApplyResources(this.labelSheetBackGroundHonorT, "labelSheetBackGroundHonorT");
            this.labelSheetBackGroundHonorT.Name = "labelSheetBackGroundHonorT";
            // 
            // buttonSheetBackGroundHonor
            // 
            resources.ApplyResources(this.buttonSheetBackGroundHonor, "buttonSheetBackGroundHonor");
            this.buttonSheetBackGroundHonor.Name = "buttonSheetBackGroundHonor";
            this.buttonSheetBackGroundHonor.UseVisualStyleBackColor = true;
            this.buttonSheetBackGroundHonor.Click += new System.EventHandler(this.buttonColorClick);
            // 
            // textBoxSheetNameColor
            // 
            resources.ApplyResources(this.textBoxSheetNameColor, "textBoxSheetNameColor");
            this.textBoxSheetNameColor.Name = "textBoxSheetNameColor";
            this.textBoxSheetNameColor.TextChanged += new System.EventHandler(this.textBoxColour_TextChanged);
            // 
            // buttonSheetBackGround
            // 
            resources.ApplyResources(this.buttonSheetBackGround, "buttonSheetBackGround");
            this.buttonSheetBackGround.Name = "buttonSheetBackGround";
            this.buttonSheetBackGround.UseVisualStyleBackColor = true;
            this.buttonSheetBackGround.Click += new System.EventHandler(this.buttonColorClick);
            // 
            // textBoxSheetNameHonorColor
            // 
            resources.ApplyResources(this.textBoxSheetNameHonorColor, "textBoxSheetNameHonorColor");
            this.textBoxSheetNameHonorColor.Name = "textBoxSheetNameHonorColor";
            this.textBoxSheetNameHonorColor.TextChanged += new System.EventHandler(this.textBoxColour_TextChanged);
            // 
            // buttonSheetNameHonorColor
            // 
            resources.ApplyResources(this.buttonSheetNameHonorColor, "buttonSheetNameHonorColor");
            this.buttonSheetNameHonorColor.Name = "buttonSheetNameHonorColor";
            this.buttonSheetNameHonorColor.UseVisualStyleBackColor = true;
            this.buttonSheetNameHonorColor.Click += new System.EventHandler(this.buttonColorClick);
            // 
            // textBoxSheetBackGround
            // 
            resources.ApplyResources(this.textBoxSheetBackGround, "textBoxSheetBackGround");
            this.textBoxSheetBackGround.Name = "textBoxSheetBackGround";
            this.textBoxSheetBackGround.TextChanged += new System.EventHandler(this.textBoxColour_TextChanged);
            // 
            // buttonSheetNameColor
            // 
            resources.ApplyResources(this.buttonSheetNameColor, "buttonSheetNameColor");
            this.buttonSheetNameColor.Name = "buttonSheetNameColor";
            this.buttonSheetNameColor.UseVisualStyleBackColor = true;
            this.buttonSheetNameColor.Click += new System.EventHandler(this.buttonColorClick);
            // 
            // textBoxSheetBackGroundHonor
            // 
            resources.ApplyResources(this.textBoxSheetBackGroundHonor, "textBoxSheetBackGroundHonor");
            this.textBoxSheetBackGroundHonor.Name = "textBoxSheetBackGroundHonor";
            this.textBoxSheetBackGroundHonor.TextChanged += new System.EventHandler(this.textBoxColour_TextChanged);
            // 
            // comboBoxSheetBackGroundHonorT
            // 
            this.comboBoxSheetBackGroundHonorT.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxSheetBackGroundHonorT, "comboBoxSheetBackGroundHonorT");
            this.comboBoxSheetBackGroundHonorT.Name = "comboBoxSheetBackGroundHonorT";
            this.comboBoxSheetBackGroundHonorT.Tag = "alpha";
            // 
            // labelSheetBackGround
            // 
            resources.ApplyResources(this.labelSheetBackGround, "labelSheetBackGround");
            this.labelSheetBackGround.Name = "labelSheetBackGround";
            // 
            // comboBoxSheetBackGroundT
            // 
            this.comboBoxSheetBackGroundT.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxSheetBackGroundT, "comboBoxSheetBackGroundT");
            this.comboBoxSheetBackGroundT.Name = "comboBoxSheetBackGroundT";
            this.comboBoxSheetBackGroundT.Tag = "alpha";
            // 
            // labelSheetNameHonorColor
            // 
            resources.ApplyResources(this.labelSheetNameHonorColor, "labelSheetNameHonorColor");
            this.labelSheetNameHonorColor.Name = "labelSheetNameHonorColor";
            // 
            // labelSheetBackGroundHonor
            // 
            resources.ApplyResources(this.labelSheetBackGroundHonor, "labelSheetBackGroundHonor");
            this.labelSheetBackGroundHonor.Name = "labelSheetBackGroundHonor";
            // 
            // labelSheetBackGroundT
            // 
            resources.ApplyResources(this.labelSheetBackGroundT, "labelSheetBackGroundT");
            this.labelSheetBackGroundT.Name = "labelSheetBackGroundT";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.labelToolBarColor);
            this.groupBox3.Controls.Add(this.textBoxToolBarColor);
            this.groupBox3.Controls.Add(this.textBoxToolBarFontColor);
            this.groupBox3.Controls.Add(this.labelToolBarColorT);
            this.groupBox3.Controls.Add(this.labelToolBarFontColor);
            this.groupBox3.Controls.Add(this.buttonToolBarFontColor);
            this.groupBox3.Controls.Add(this.comboBoxToolBarColorT);
            this.groupBox3.Controls.Add(this.buttonToolBarColor);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // labelToolBarColor
            // 
            resources.ApplyResources(this.labelToolBarColor, "labelToolBarColor");
            this.labelToolBarColor.Name = "labelToolBarColor";
            // 
            // textBoxToolBarColor
            // 
            resources.ApplyResources(this.textBoxToolBarColor, "textBoxToolBarColor");
            this.textBoxToolBarColor.Name = "textBoxToolBarColor";
            this.textBoxToolBarColor.TextChanged += new System.EventHandler(this.textBoxColour_TextChanged);
            // 
            // textBoxToolBarFontColor
            // 
            resources.ApplyResources(this.textBoxToolBarFontColor, "textBoxToolBarFontColor");
            this.textBoxToolBarFontColor.Name = "textBoxToolBarFontColor";
            this.textBoxToolBarFontColor.TextChanged += new System.EventHandler(this.textBoxColour_TextChanged);
            // 
            // labelToolBarColorT
            // 
            resources.ApplyResources(this.labelToolBarColorT, "labelToolBarColorT");
            this.labelToolBarColorT.Name = "labelToolBarColorT";
            // 
            // labelToolBarFontColor
            // 
            resources.ApplyResources(this.labelToolBarFontColor, "labelToolBarFontColor");
            this.labelToolBarFontColor.Name = "labelToolBarFontColor";
            // 
            // buttonToolBarFontColor
            // 
            resources.ApplyResources(this.buttonToolBarFontColor, "buttonToolBarFontColor");
            this.buttonToolBarFontColor.Name = "buttonToolBarFontColor";
            this.buttonToolBarFontColor.UseVisualStyleBackColor = true;
            this.buttonToolBarFontColor.Click += new System.EventHandler(this.buttonColorClick);
            // 
            // comboBoxToolBarColorT
            // 
            this.comboBoxToolBarColorT.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxToolBarColorT, "comboBoxToolBarColorT");
            this.comboBoxToolBarColorT.Name = "comboBoxToolBarColorT";
            this.comboBoxToolBarColorT.Tag = "alpha";
            // 
            // buttonToolBarColor
            // 
            resources.ApplyResources(this.buttonToolBarColor, "buttonToolBarColor");
            this.buttonToolBarColor.Name = "buttonToolBarColor";
            this.buttonToolBarColor.UseVisualStyleBackColor = true;
            this.buttonToolBarColor.Click += new System.EventHandler(this.buttonColorClick);
            // 
            // HeaderFooterSetting
            // 
            this.HeaderFooterSetting.Controls.Add(this.groupBox5);
            this.HeaderFooterSetting.Controls.Add(this.groupBox4);
            this.HeaderFooterSetting.Controls.Add(this.cmbSheetName);
            this.HeaderFooterSetting.Controls.Add(this.lblCurrentSheet);
            resources.ApplyResources(this.HeaderFooterSetting, "HeaderFooterSetting");
            this.HeaderFooterSetting.Name = "HeaderFooterSetting";
            this.HeaderFooterSetting.UseVisualStyleBackColor = true;
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.panel1);
            this.groupBox5.Controls.Add(this.txtRightRegion);
            this.groupBox5.Controls.Add(this.btnBottomRegion);
            this.groupBox5.Controls.Add(this.txtBottomRegion);
            this.groupBox5.Controls.Add(this.btnRightRegion);
            this.groupBox5.Controls.Add(this.lblRightTitle);
            this.groupBox5.Controls.Add(this.lblBottomTitle);
            resources.ApplyResources(this.groupBox5, "groupBox5");
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.richTextBox1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // richTextBox1
            // 
            this.richTextBox1.BackColor = System.Drawing.Color.White;
            this.richTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.richTextBox1, "richTextBox1");
            this.richTextBox1.ForeColor = System.Drawing.SystemColors.WindowFrame;
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.ReadOnly = true;
            // 
            // txtRightRegion
            // 
            resources.ApplyResources(this.txtRightRegion, "txtRightRegion");
            this.txtRightRegion.Name = "txtRightRegion";
            // 
            // btnBottomRegion
            // 
            resources.ApplyResources(this.btnBottomRegion, "btnBottomRegion");
            this.btnBottomRegion.Name = "btnBottomRegion";
            this.btnBottomRegion.UseVisualStyleBackColor = true;
            this.btnBottomRegion.Click += new System.EventHandler(this.btnBottomRegion_Click);
            // 
            // txtBottomRegion
            // 
            resources.ApplyResources(this.txtBottomRegion, "txtBottomRegion");
            this.txtBottomRegion.Name = "txtBottomRegion";
            // 
            // btnRightRegion
            // 
            resources.ApplyResources(this.btnRightRegion, "btnRightRegion");
            this.btnRightRegion.Name = "btnRightRegion";
            this.btnRightRegion.UseVisualStyleBackColor = true;
            this.btnRightRegion.Click += new System.EventHandler(this.btnRightRegion_Click);
            // 
            // lblRightTitle
            // 
            resources.ApplyResources(this.lblRightTitle, "lblRightTitle");
            this.lblRightTitle.Name = "lblRightTitle";
            // 
            // lblBottomTitle
            // 
            resources.ApplyResources(this.lblBottomTitle, "lblBottomTitle");
            this.lblBottomTitle.Name = "lblBottomTitle";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.btnLeftRegion);
            this.groupBox4.Controls.Add(this.txtTopRegion);
            this.groupBox4.Controls.Add(this.lblTopTitle);
            this.groupBox4.Controls.Add(this.btnTopRegion);
            this.groupBox4.Controls.Add(this.txtLeftRegion);
            this.groupBox4.Controls.Add(this.lblLeftTitle);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // btnLeftRegion
            // 
            resources.ApplyResources(this.btnLeftRegion, "btnLeftRegion");
            this.btnLeftRegion.Name = "btnLeftRegion";
            this.btnLeftRegion.UseVisualStyleBackColor = true;
            this.btnLeftRegion.Click += new System.EventHandler(this.btnLeftRegion_Click);
            // 
            // txtTopRegion
            // 
            resources.ApplyResources(this.txtTopRegion, "txtTopRegion");
            this.txtTopRegion.Name = "txtTopRegion";
            // 
            // lblTopTitle
            // 
            resources.ApplyResources(this.lblTopTitle, "lblTopTitle");
            this.lblTopTitle.Name = "lblTopTitle";
            // 
            // btnTopRegion
            // 
            resources.ApplyResources(this.btnTopRegion, "btnTopRegion");
            this.btnTopRegion.Name = "btnTopRegion";
            this.btnTopRegion.UseVisualStyleBackColor = true;
            this.btnTopRegion.Click += new System.EventHandler(this.btnTopRegion_Click);
            // 
            // txtLeftRegion
            // 
            resources.ApplyResources(this.txtLeftRegion, "txtLeftRegion");
            this.txtLeftRegion.Name = "txtLeftRegion";
            // 
            // lblLeftTitle
            // 
            resources.ApplyResources(this.lblLeftTitle, "lblLeftTitle");
            this.lblLeftTitle.Name = "lblLeftTitle";
            // 
            // cmbSheetName
            // 
            this.cmbSheetName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSheetName.FormattingEnabled = true;
            resources.ApplyResources(this.cmbSheetName, "cmbSheetName");
            this.cmbSheetName.Name = "cmbSheetName";
            this.cmbSheetName.SelectedIndexChanged += new System.EventHandler(this.cmbSheetName_SelectedIndexChanged);
            // 
            // lblCurrentSheet
            // 
            resources.ApplyResources(this.lblCurrentSheet, "lblCurrentSheet");
            this.lblCurrentSheet.Name = "lblCurrentSheet";
            // 
            // PageConfigForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.line1);
            this.Name = "PageConfigForm";
            this.tabControl1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBoxGraphicFontSize.ResumeLayout(false);
            this.groupBoxGraphicFontSize.PerformLayout();
            this.groupBoxExcelImport.ResumeLayout(false);
            this.groupBoxExcelImport.PerformLayout();
            this.headerGroupBox6.ResumeLayout(false);
            this.headerGroupBox6.PerformLayout();
            this.headerGroupBox7.ResumeLayout(false);
            this.headerGroupBox7.PerformLayout();
            this.headerGroupBox5.ResumeLayout(false);
            this.headerGroupBox5.PerformLayout();
            this.headerGroupBox4.ResumeLayout(false);
            this.headerGroupBox4.PerformLayout();
            this.headerGroupBox1.ResumeLayout(false);
            this.headerGroupBox1.PerformLayout();
            this.headerGroupBox3.ResumeLayout(false);
            this.headerGroupBox3.PerformLayout();
            this.tabPage1.ResumeLayout(false);
            this.headerGroupBox2.ResumeLayout(false);
            this.panelExcelAnalysis.ResumeLayout(false);
            this.panelExcelAnalysis.PerformLayout();
            this.panelExcelAnalysPage.ResumeLayout(false);
            this.panelListReport.ResumeLayout(false);
            this.panelListReport.PerformLayout();
            this.panelRowsPerPage.ResumeLayout(false);
            this.panelRowsPerPage.PerformLayout();
            this.panelRowsCount.ResumeLayout(false);
            this.panelRowsCount.PerformLayout();
            this.panelGroupReport.ResumeLayout(false);
            this.panelGroupReport.PerformLayout();
            this.panelRegions.ResumeLayout(false);
            this.panelRegions.PerformLayout();
            this.panelPaging.ResumeLayout(false);
            this.panelPaging.PerformLayout();
            this.waterMarkkSetting.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panelWaterMarkType.ResumeLayout(false);
            this.panelWaterMarkType.PerformLayout();
            this.panelMode.ResumeLayout(false);
            this.panelMode.PerformLayout();
            this.groupBoxPicture.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWatermark)).EndInit();
            this.groupBoxCharacters.ResumeLayout(false);
            this.groupBoxCharacters.PerformLayout();
            this.groupBoxPosition.ResumeLayout(false);
            this.groupBoxPosition.PerformLayout();
            this.panelPositon.ResumeLayout(false);
            this.panelPositon.PerformLayout();
            this.toolSetting.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.HeaderFooterSetting.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private DevAge.Windows.Forms.Line line1;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.GroupBox headerGroupBox2;
        private System.Windows.Forms.Panel panelRowsCount;
        private System.Windows.Forms.RadioButton radioButtonRowsCountSystem;
        private System.Windows.Forms.RadioButton radioButtonRowsCountNo;
        private System.Windows.Forms.RadioButton radioButtonRowsCountYes;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panelPaging;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox checkBoxPaging;
        private System.Windows.Forms.CheckBox checkBoxColumn;
        private System.Windows.Forms.Panel panelRegions;
        private System.Windows.Forms.Button buttonRegionsCustom;
        private System.Windows.Forms.RadioButton radioButtonRegionsCustom;
        private System.Windows.Forms.Label labelRegion;
        private System.Windows.Forms.RadioButton radioButtonRegionsDefault;
        private System.Windows.Forms.Panel panelRowsPerPage;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton radioButtonSystemRowsPerPage;
        private System.Windows.Forms.RadioButton radioButtonRowsPerPage;
        private System.Windows.Forms.TextBox textBoxRowsPerPage;
        private System.Windows.Forms.RadioButton radioButtonGroupReport;
        private System.Windows.Forms.RadioButton radioButtonListReport;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.GroupBox headerGroupBox5;
        private System.Windows.Forms.RadioButton radioButtonPCZoom;
        private System.Windows.Forms.RadioButton radioButtonPCZoomIn;
        private System.Windows.Forms.RadioButton radioButtonPCZoomOut;
        private System.Windows.Forms.RadioButton radioButtonPCNoZoom;
        private System.Windows.Forms.RadioButton radioButtonPCZoomSystem;
        private System.Windows.Forms.GroupBox headerGroupBox4;
        private System.Windows.Forms.RadioButton radioButtonOpenSystem;
        private System.Windows.Forms.RadioButton radioButtonOpenRefresh;
        private System.Windows.Forms.RadioButton radioButtonOpenNotRefresh;
        private System.Windows.Forms.GroupBox headerGroupBox1;
        private System.Windows.Forms.RadioButton radioButtonAutoRefresh;
        private System.Windows.Forms.RadioButton radioButtonManualRefresh;
        private System.Windows.Forms.RadioButton radioButtonAjaxRefresh;
        private System.Windows.Forms.GroupBox headerGroupBox3;
        private System.Windows.Forms.RadioButton radioButtonZoom;
        private System.Windows.Forms.RadioButton radioButtonZoomIn;
        private System.Windows.Forms.RadioButton radioButtonZoomOut;
        private System.Windows.Forms.RadioButton radioButtonNoZoom;
        private System.Windows.Forms.RadioButton radioButtonZoomSystem;
        private System.Windows.Forms.GroupBox headerGroupBox7;
        private System.Windows.Forms.RadioButton radioButtonWordDefault;
        private System.Windows.Forms.RadioButton radioButtonFixedValue;
        private System.Windows.Forms.GroupBox headerGroupBox6;
        private System.Windows.Forms.CheckBox checkBoxPrintCharts;
        private System.Windows.Forms.CheckBox checkBoxSVG;
        private System.Windows.Forms.CheckBox checkBoxFixedPositions;
        private System.Windows.Forms.CheckBox checkBoxUserOP;
        private System.Windows.Forms.CheckBox checkBoxAlignCenter;
        private System.Windows.Forms.Button buttonExcept;
        private System.Windows.Forms.GroupBox groupBoxExcelImport;
        private System.Windows.Forms.Button buttonExcelImportSelect;
        private System.Windows.Forms.Label labelExcelImport;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button buttonExcelImportClear;
        private System.Windows.Forms.GroupBox groupBoxGraphicFontSize;
        private System.Windows.Forms.RadioButton radioButtonFontSizeFix;
        private System.Windows.Forms.RadioButton radioButtonFontSizeAuto;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton radioButtonDefault;
        private System.Windows.Forms.RadioButton radioButtonAuto;
        private System.Windows.Forms.TabPage waterMarkkSetting;
        private System.Windows.Forms.GroupBox groupBoxPosition;
        private System.Windows.Forms.Label labelYinterval;
        private System.Windows.Forms.Label labelXinterval;
        private System.Windows.Forms.ComboBox comboBoxRotate;
        private System.Windows.Forms.TextBox textBoxYinterval;
        private System.Windows.Forms.Label labelRotate;
        private System.Windows.Forms.TextBox textBoxXinterval;
        private System.Windows.Forms.Button buttonChoosePicture;
        private System.Windows.Forms.PictureBox pictureBoxWatermark;
        private System.Windows.Forms.GroupBox groupBoxPicture;
        private System.Windows.Forms.RadioButton radioButtonPutDiv;
        private System.Windows.Forms.RadioButton radioButtonBackGround;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel panelWaterMarkType;
        private System.Windows.Forms.RadioButton radioButtonTypePicture;
        private System.Windows.Forms.RadioButton radioButtonTypeCharacters;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Panel panelMode;
        private System.Windows.Forms.GroupBox groupBoxCharacters;
        private System.Windows.Forms.Button buttonFontColour;
        private System.Windows.Forms.Button buttonAddFunction;
        private System.Windows.Forms.ComboBox comboBoxFunctions;
        private System.Windows.Forms.ComboBox comboBoxFontAlpha;
        private System.Windows.Forms.TextBox textBoxStaticCharacters;
        private System.Windows.Forms.TextBox textBoxFontColour;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.ListBox listBoxFontSize;
        private System.Windows.Forms.Label labelFontColour;
        private System.Windows.Forms.Label labelFontAlpha;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ListBox listBoxFigure;
        private System.Windows.Forms.Label labelFigure;
        private System.Windows.Forms.ListBox listBoxFont;
        private System.Windows.Forms.Label labelFontSize;
        private System.Windows.Forms.TextBox textBoxFontSize;
        private System.Windows.Forms.TextBox textBoxFont;
        private System.Windows.Forms.TextBox textBoxFontFigure;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Panel panelPositon;
        private System.Windows.Forms.CheckBox checkBoxDefaultPositon;
        private System.Windows.Forms.RadioButton radioButtonRefreshStyle;
        private System.Windows.Forms.TabPage toolSetting;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label labelSheetNameColor;
        private System.Windows.Forms.Label labelSheetBackGroundHonorT;
        private System.Windows.Forms.Button buttonSheetBackGroundHonor;
        private System.Windows.Forms.TextBox textBoxSheetNameColor;
        private System.Windows.Forms.Button buttonSheetBackGround;
        private System.Windows.Forms.TextBox textBoxSheetNameHonorColor;
        private System.Windows.Forms.Button buttonSheetNameHonorColor;
        private System.Windows.Forms.TextBox textBoxSheetBackGround;
        private System.Windows.Forms.Button buttonSheetNameColor;
        private System.Windows.Forms.TextBox textBoxSheetBackGroundHonor;
        private System.Windows.Forms.ComboBox comboBoxSheetBackGroundHonorT;
        private System.Windows.Forms.Label labelSheetBackGround;
        private System.Windows.Forms.ComboBox comboBoxSheetBackGroundT;
        private System.Windows.Forms.Label labelSheetNameHonorColor;
        private System.Windows.Forms.Label labelSheetBackGroundHonor;
        private System.Windows.Forms.Label labelSheetBackGroundT;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label labelToolBarColor;
        private System.Windows.Forms.TextBox textBoxToolBarColor;
        private System.Windows.Forms.TextBox textBoxToolBarFontColor;
        private System.Windows.Forms.Label labelToolBarColorT;
        private System.Windows.Forms.Label labelToolBarFontColor;
        private System.Windows.Forms.Button buttonToolBarFontColor;
        private System.Windows.Forms.ComboBox comboBoxToolBarColorT;
        private System.Windows.Forms.Button buttonToolBarColor;
        private System.Windows.Forms.Button buttonSheetBorderBottomColor;
        private System.Windows.Forms.TextBox textBoxSheetBorderBottomColor;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Button buttonSheetBorderBottomHonorColor;
        private System.Windows.Forms.TextBox textBoxSheetBorderBottomHonorColor;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TabPage HeaderFooterSetting;
        private System.Windows.Forms.Label lblCurrentSheet;
        private System.Windows.Forms.ComboBox cmbSheetName;
        private System.Windows.Forms.Label lblTopTitle;
        private System.Windows.Forms.TextBox txtLeftRegion;
        private System.Windows.Forms.Label lblLeftTitle;
        private System.Windows.Forms.TextBox txtBottomRegion;
        private System.Windows.Forms.Label lblBottomTitle;
        private System.Windows.Forms.TextBox txtRightRegion;
        private System.Windows.Forms.Label lblRightTitle;
        private System.Windows.Forms.TextBox txtTopRegion;
        private System.Windows.Forms.Button btnTopRegion;
        private System.Windows.Forms.Button btnLeftRegion;
        private System.Windows.Forms.Button btnBottomRegion;
        private System.Windows.Forms.Button btnRightRegion;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.RadioButton radioButtonSystemWaterMark;
        private System.Windows.Forms.RadioButton radioButtonDisableWaterMark;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.RadioButton radioButtonCustomWaterMark;
        private System.Windows.Forms.CheckBox checkBoxSVGEcharts;
        private System.Windows.Forms.Button buttonSVGEchartsExcept;
        private System.Windows.Forms.RichTextBox richTextBox1;
        private System.Windows.Forms.RadioButton radioButtonExcelReport;
        private System.Windows.Forms.Panel panelExcelAnalysPage;
        private System.Windows.Forms.Button buttonSheetPage;
        private System.Windows.Forms.Panel panelGroupReport;
        private System.Windows.Forms.Panel panelExcelAnalysis;
        private System.Windows.Forms.Panel panelListReport;
        private System.Windows.Forms.Button buttonWebSheetHidden;
    }
}
