/*
 * Shows read-only server exception text in a modal dialog with OK, Cancel and export-system-log
 * buttons. Callers fill the text through ExceptionText before showing the form. Each button only
 * sets DialogResult, which closes the modal dialog once its click handler returns. On Load,
 * AdjustBtnsPosition asks the add-in's web connection which function types the current user may
 * use. It hides the OK and/or export buttons accordingly and moves the remaining buttons to fixed
 * x positions.
 */
using SeldeRia;
using PelraVio;
using Talsarix.WebClient.Util;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SeldeRia.Util;

namespace SeldeRia
{
    class ServerExceptionStreamliningForm : FormBase
    {
        private IContainer components;
        private Label label1;
        private Label label2;
        private Button buttonOK;
        private Button buttonCANCEL;
        private TextBox textBox1;
        private Button buttonEXPORTLOG;

        public ServerExceptionStreamliningForm()
        {
            InitializeComponent();
        }

        public string ExceptionText
        {
            get
            {
                return textBox1.Text;
            }
            set
            {
                textBox1.Text = value;
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void ServerExceptionStreamliningForm_Activated(object sender, EventArgs e)
        {
            buttonOK.Focus();
        }

        private void buttonCANCEL_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void ServerExceptionStreamliningForm_Load(object sender, EventArgs e)
        {
            AdjustBtnsPosition();
        }

        /// <summary>
        /// 调整按钮的位置
        /// </summary>
        private void AdjustBtnsPosition()
        {
            bool OKShow = true;
            bool ExportLogShow = true;
            if (!ExcelAddin.ThisAddin.WebConnect.isCurUserFuncTypeAccessible("SECURITYSETTING_ERRORDETAILS"))
            {
                buttonOK.Hide();
                OKShow = false;
                buttonEXPORTLOG.Location = new Point(290, buttonEXPORTLOG.Location.Y);
            }
            bool portal = ExcelAddin.ThisAddin.WebConnect.isCurUserFuncTypeAccessible("MANAGE_TOOLKIT");
            // Export needs both MANAGE_TOOLKIT and MANAGE_TOOLKIT_EXPORTSYSTEMLOG access; missing
            // either one hides it.
            if (!portal || !ExcelAddin.ThisAddin.WebConnect.isCurUserFuncTypeAccessible("MANAGE_TOOLKIT_EXPORTSYSTEMLOG"))
            {
                buttonEXPORTLOG.Hide();
                ExportLogShow = false;
            }
            // Only the cases with at least one hidden button are re-laid out. With both shown, the
            // designer positions stay. Cancel sits 30 pixels right of the visible button's Right
            // edge, e.g. export at x=190 puts Cancel at 190 plus the export width plus 30.
            if (OKShow == false && ExportLogShow == true)
            {
                buttonEXPORTLOG.Location = new Point(190, buttonEXPORTLOG.Location.Y);
                buttonCANCEL.Location = new Point(buttonEXPORTLOG.Right + 30, buttonEXPORTLOG.Location.Y);
            }
            else if (ExportLogShow == false && OKShow == true)
            {
                buttonOK.Location = new Point(175, buttonOK.Location.Y);
                buttonCANCEL.Location = new Point(buttonOK.Right + 30, buttonOK.Location.Y);
            }
            else if (!ExportLogShow && !OKShow)
            {
                // With only Cancel left, it moves to x=225.
                buttonCANCEL.Location = new Point(225, buttonCANCEL.Location.Y);
            }
        }

        private void buttonEXPORTLOG_Click(object sender, EventArgs e)
        {
            //导出系统日志
            DialogResult = DialogResult.Yes;
            // The export runs inside the handler while the dialog is still open. The Yes result
            // takes effect after the handler returns.
            PelraVio.ExceptionUtil.exportSystemLog();
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServerExceptionStreamliningForm));
            label1 = new Label();
            label2 = new Label();
            buttonOK = new Button();
            buttonCANCEL = new Button();
            textBox1 = new TextBox();
            buttonEXPORTLOG = new Button();
            SuspendLayout();
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            resources.ApplyResources(label2, "label2");
            label2.BorderStyle = BorderStyle.Fixed3D;
            label2.Name = "label2";
            resources.ApplyResources(buttonOK, "buttonOK");
            buttonOK.Name = "buttonOK";
            buttonOK.UseVisualStyleBackColor = true;
            buttonOK.Click += new EventHandler(buttonOK_Click);
            resources.ApplyResources(buttonCANCEL, "buttonCANCEL");
            buttonCANCEL.Name = "buttonCANCEL";
            buttonCANCEL.UseVisualStyleBackColor = true;
            buttonCANCEL.Click += new EventHandler(buttonCANCEL_Click);
            resources.ApplyResources(textBox1, "textBox1");
            textBox1.BackColor = SystemColors.Window;
            textBox1.Name = "textBox1";
            textBox1.ReadOnly = true;
            resources.ApplyResources(buttonEXPORTLOG, "buttonEXPORTLOG");
            buttonEXPORTLOG.Name = "buttonEXPORTLOG";
            buttonEXPORTLOG.UseVisualStyleBackColor = true;
            buttonEXPORTLOG.Click += new EventHandler(buttonEXPORTLOG_Click);
            AcceptButton = buttonOK;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(buttonEXPORTLOG);
            Controls.Add(textBox1);
            Controls.Add(buttonCANCEL);
            Controls.Add(buttonOK);
            Controls.Add(label2);
            Controls.Add(label1);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ServerExceptionStreamliningForm";
            Activated += new EventHandler(ServerExceptionStreamliningForm_Activated);
            Load += new EventHandler(ServerExceptionStreamliningForm_Load);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
