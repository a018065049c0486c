using System;
using System.Drawing;
using System.Windows.Forms;

namespace Talsarix.WebClient.Forms
{
    partial class ServerConfigControl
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

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServerConfigControl));
            this.textBoxTimeOut = new System.Windows.Forms.TextBox();
            this.textBoxReadWriteTimeOut = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxAuth = new System.Windows.Forms.ComboBox();
            this.buttonPluginConfig = new System.Windows.Forms.Button();
            this.loginControl1 = new Talsarix.WebClient.Forms.LoginControl();
            this.panelReportType = new System.Windows.Forms.Panel();
            this.radioButtonExcelReport = new System.Windows.Forms.RadioButton();
            this.radioButtonListReport = new System.Windows.Forms.RadioButton();
            this.radioButtonGroupReport = new System.Windows.Forms.RadioButton();
            this.panelReportType.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxTimeOut
            // 
            resources.ApplyResources(this.textBoxTimeOut, "textBoxTimeOut");
            this.textBoxTimeOut.Name = "textBoxTimeOut";
            // 
            // textBoxReadWriteTimeOut
            // 
            resources.ApplyResources(this.textBoxReadWriteTimeOut, "textBoxReadWriteTimeOut");
            this.textBoxReadWriteTimeOut.Name = "textBoxReadWriteTimeOut";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // comboBoxAuth
            // 
            this.comboBoxAuth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAuth.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxAuth, "comboBoxAuth");
            this.comboBoxAuth.Name = "comboBoxAuth";
            this.comboBoxAuth.SelectedIndexChanged += new System.EventHandler(this.comboBoxAuth_SelectedIndexChanged);
            this.comboBoxAuth.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.comboBoxAuth_Format);
            // 
            // buttonPluginConfig
            // 
            resources.ApplyResources(this.buttonPluginConfig, "buttonPluginConfig");
            this.buttonPluginConfig.Name = "buttonPluginConfig";
            this.buttonPluginConfig.UseVisualStyleBackColor = true;
            this.buttonPluginConfig.Click += new System.EventHandler(this.buttonPluginConfig_Click);
            // 
            // loginControl1
            // 
            resources.ApplyResources(this.loginControl1, "loginControl1");
            this.loginControl1.Name = "loginControl1";
            // 
            // panelReportType
            // 
            this.panelReportType.Controls.Add(this.radioButtonExcelReport);
            this.panelReportType.Controls.Add(this.radioButtonListReport);
            this.panelReportType.Controls.Add(this.radioButtonGroupReport);
            this.panelReportType.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelReportType.Name = "panelReportType";
            this.panelReportType.Size = new System.Drawing.Size(350, 26);
            // 
            // radioButtonExcelReport
            // 
            this.radioButtonExcelReport.AutoSize = true;
            this.radioButtonExcelReport.Location = new System.Drawing.Point(3, 4);
            this.radioButtonExcelReport.Name = "radioButtonExcelReport";
            this.radioButtonExcelReport.Text = "EXCEL分析报表";
            this.radioButtonExcelReport.UseVisualStyleBackColor = true;
            // 
            // radioButtonListReport
            // 
            this.radioButtonListReport.AutoSize = true;
            this.radioButtonListReport.Location = new System.Drawing.Point(110, 4);
            this.radioButtonListReport.Name = "radioButtonListReport";
            this.radioButtonListReport.Text = "列表报表";
            this.radioButtonListReport.UseVisualStyleBackColor = true;
            // 
            // radioButtonGroupReport
            // 
            this.radioButtonGroupReport.AutoSize = true;
            this.radioButtonGroupReport.Location = new System.Drawing.Point(217, 4);
            this.radioButtonGroupReport.Name = "radioButtonGroupReport";
            this.radioButtonGroupReport.Text = "分组报表";
            this.radioButtonGroupReport.UseVisualStyleBackColor = true;
            // 
            // ServerConfigControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelReportType);
            this.Controls.Add(this.loginControl1);
            this.Controls.Add(this.comboBoxAuth);
            this.Controls.Add(this.buttonPluginConfig);
            this.Controls.Add(this.textBoxTimeOut);
            this.Controls.Add(this.textBoxReadWriteTimeOut);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Name = "ServerConfigControl";
            this.panelReportType.ResumeLayout(false);
            this.panelReportType.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public LoginControl loginControl1;
        public System.Windows.Forms.Panel panelReportType;
        public System.Windows.Forms.RadioButton radioButtonExcelReport;
        public System.Windows.Forms.RadioButton radioButtonListReport;
        public System.Windows.Forms.RadioButton radioButtonGroupReport;
        private System.Windows.Forms.TextBox textBoxTimeOut;
        private System.Windows.Forms.TextBox textBoxReadWriteTimeOut;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxAuth;
        private System.Windows.Forms.Button buttonPluginConfig;
    }
}
