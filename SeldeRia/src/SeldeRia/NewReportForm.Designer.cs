namespace SeldeRia
{
    partial class NewReportForm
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
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewReportForm));
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.EChartsDrawing = new System.Windows.Forms.TabPage();
            this.webView2Control = new Microsoft.Web.WebView2.WinForms.WebView2();
            this.ExcelDrawing = new System.Windows.Forms.TabPage();
            this.panelType = new System.Windows.Forms.Panel();
            this.panelMain = new System.Windows.Forms.Panel();
            this.buttonAddField = new System.Windows.Forms.Button();
            this.buttonChooseData = new System.Windows.Forms.Button();
            this.timerCookie = new System.Windows.Forms.Timer(this.components);
            this.buttonChooseDataSet = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.EChartsDrawing.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.webView2Control)).BeginInit();
            this.ExcelDrawing.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.ok_click);
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.EChartsDrawing);
            this.tabControl1.Controls.Add(this.ExcelDrawing);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // EChartsDrawing
            // 
            this.EChartsDrawing.Controls.Add(this.webView2Control);
            resources.ApplyResources(this.EChartsDrawing, "EChartsDrawing");
            this.EChartsDrawing.Name = "EChartsDrawing";
            this.EChartsDrawing.UseVisualStyleBackColor = true;
            // 
            // webView2Control
            // 
            this.webView2Control.AllowExternalDrop = true;
            this.webView2Control.CreationProperties = null;
            this.webView2Control.DefaultBackgroundColor = System.Drawing.Color.White;
            resources.ApplyResources(this.webView2Control, "webView2Control");
            this.webView2Control.Name = "webView2Control";
            this.webView2Control.ZoomFactor = 1D;
            // 
            // ExcelDrawing
            // 
            this.ExcelDrawing.BackColor = System.Drawing.Color.Transparent;
            this.ExcelDrawing.Controls.Add(this.panelType);
            this.ExcelDrawing.Controls.Add(this.panelMain);
            resources.ApplyResources(this.ExcelDrawing, "ExcelDrawing");
            this.ExcelDrawing.Name = "ExcelDrawing";
            // 
            // panelType
            // 
            resources.ApplyResources(this.panelType, "panelType");
            this.panelType.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(118)))), ((int)(((byte)(78)))));
            this.panelType.Name = "panelType";
            // 
            // panelMain
            // 
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.BackColor = System.Drawing.SystemColors.Window;
            this.panelMain.Name = "panelMain";
            // 
            // buttonAddField
            // 
            resources.ApplyResources(this.buttonAddField, "buttonAddField");
            this.buttonAddField.Name = "buttonAddField";
            this.buttonAddField.UseVisualStyleBackColor = true;
            this.buttonAddField.Click += new System.EventHandler(this.buttonAddField_Click);
            // 
            // buttonChooseData
            // 
            resources.ApplyResources(this.buttonChooseData, "buttonChooseData");
            this.buttonChooseData.Name = "buttonChooseData";
            this.buttonChooseData.UseVisualStyleBackColor = true;
            this.buttonChooseData.Click += new System.EventHandler(this.chooseSource_Click);
            // 
            // timerCookie
            // 
            this.timerCookie.Enabled = true;
            this.timerCookie.Interval = 120000;
            this.timerCookie.Tick += new System.EventHandler(this.timerCookie_Tick);
            // 
            // buttonChooseDataSet
            // 
            resources.ApplyResources(this.buttonChooseDataSet, "buttonChooseDataSet");
            this.buttonChooseDataSet.Name = "buttonChooseDataSet";
            this.buttonChooseDataSet.UseVisualStyleBackColor = true;
            this.buttonChooseDataSet.Click += new System.EventHandler(this.buttonChooseDataSet_Click);
            // 
            // NewReportForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonChooseDataSet);
            this.Controls.Add(this.buttonChooseData);
            this.Controls.Add(this.buttonAddField);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.DoubleBuffered = true;
            this.MinimizeBox = false;
            this.Name = "NewReportForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.NewReportForm_FormClosing);
            this.Load += new System.EventHandler(this.NewReportForm_Load);
            this.Resize += new System.EventHandler(this.NewReportForm_Resize);
            this.tabControl1.ResumeLayout(false);
            this.EChartsDrawing.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.webView2Control)).EndInit();
            this.ExcelDrawing.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage EChartsDrawing;
        private System.Windows.Forms.TabPage ExcelDrawing;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.Panel panelType;
        private System.Windows.Forms.Button buttonChooseData;
        private System.Windows.Forms.Button buttonAddField;
        public System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Timer timerCookie;
        private System.Windows.Forms.Button buttonChooseDataSet;
        private Microsoft.Web.WebView2.WinForms.WebView2 webView2Control;
    }
}
