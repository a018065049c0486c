namespace SeldeRia.RestrictedRule
{
    partial class RestrictedRulePanelControl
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
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RestrictedRulePanelControl));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.linkLabelChooseUser = new System.Windows.Forms.LinkLabel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.panelButton = new System.Windows.Forms.Panel();
            this.checkBoxDisabled = new System.Windows.Forms.CheckBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.radioButtonFalse = new System.Windows.Forms.RadioButton();
            this.radioButtonTrue = new System.Windows.Forms.RadioButton();
            this.comboBoxPermission = new System.Windows.Forms.ComboBox();
            this.labelChooseRange = new System.Windows.Forms.Label();
            this.panelContent = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.linkLabelChangeRange = new System.Windows.Forms.LinkLabel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.buttonDeleteRule = new System.Windows.Forms.Button();
            this.labelRuleIndex = new System.Windows.Forms.Label();
            this.buttonSaveCopyRule = new System.Windows.Forms.Button();
            this.buttonNextRule = new System.Windows.Forms.Button();
            this.buttonNewRule = new System.Windows.Forms.Button();
            this.buttonPrevRule = new System.Windows.Forms.Button();
            this.panel3 = new System.Windows.Forms.Panel();
            this.radioButtonSheet = new System.Windows.Forms.RadioButton();
            this.radioButtonControl = new System.Windows.Forms.RadioButton();
            this.radioButtonRange = new System.Windows.Forms.RadioButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel10 = new System.Windows.Forms.Panel();
            this.imageListAssigneeIcon = new System.Windows.Forms.ImageList(this.components);
            this.toolTipPermission = new System.Windows.Forms.ToolTip(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panel1.SuspendLayout();
            this.panelButton.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel10.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.label2.Name = "label2";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.label4.Name = "label4";
            // 
            // linkLabelChooseUser
            // 
            resources.ApplyResources(this.linkLabelChooseUser, "linkLabelChooseUser");
            this.linkLabelChooseUser.Name = "linkLabelChooseUser";
            this.linkLabelChooseUser.TabStop = true;
            this.linkLabelChooseUser.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelChooseUser_LinkClicked);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.listBox1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // listBox1
            // 
            resources.ApplyResources(this.listBox1, "listBox1");
            this.listBox1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Name = "listBox1";
            this.listBox1.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBox1_DrawItem);
            this.listBox1.MouseLeave += new System.EventHandler(this.listBox1_MouseLeave);
            this.listBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.listBox1_MouseMove);
            // 
            // panelButton
            // 
            this.panelButton.BackColor = System.Drawing.Color.White;
            this.panelButton.Controls.Add(this.checkBoxDisabled);
            this.panelButton.Controls.Add(this.buttonOK);
            this.panelButton.Controls.Add(this.buttonCancel);
            resources.ApplyResources(this.panelButton, "panelButton");
            this.panelButton.Name = "panelButton";
            // 
            // checkBoxDisabled
            // 
            resources.ApplyResources(this.checkBoxDisabled, "checkBoxDisabled");
            this.checkBoxDisabled.Cursor = System.Windows.Forms.Cursors.Hand;
            this.checkBoxDisabled.Name = "checkBoxDisabled";
            this.checkBoxDisabled.UseVisualStyleBackColor = true;
            this.checkBoxDisabled.CheckedChanged += new System.EventHandler(this.checkBoxDisabled_CheckedChanged);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(253)))), ((int)(((byte)(253)))));
            this.buttonOK.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonOK.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(171)))), ((int)(((byte)(171)))), ((int)(((byte)(171)))));
            this.buttonOK.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(240)))), ((int)(((byte)(224)))));
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = false;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.BackColor = System.Drawing.SystemColors.HighlightText;
            this.buttonCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonCancel.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(171)))), ((int)(((byte)(171)))), ((int)(((byte)(171)))));
            this.buttonCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(240)))), ((int)(((byte)(224)))));
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // radioButtonFalse
            // 
            resources.ApplyResources(this.radioButtonFalse, "radioButtonFalse");
            this.radioButtonFalse.Cursor = System.Windows.Forms.Cursors.Hand;
            this.radioButtonFalse.Name = "radioButtonFalse";
            this.radioButtonFalse.UseVisualStyleBackColor = true;
            // 
            // radioButtonTrue
            // 
            resources.ApplyResources(this.radioButtonTrue, "radioButtonTrue");
            this.radioButtonTrue.Checked = true;
            this.radioButtonTrue.Cursor = System.Windows.Forms.Cursors.Hand;
            this.radioButtonTrue.Name = "radioButtonTrue";
            this.radioButtonTrue.TabStop = true;
            this.radioButtonTrue.UseVisualStyleBackColor = true;
            this.radioButtonTrue.CheckedChanged += new System.EventHandler(this.radioButtonTrue_CheckedChanged);
            // 
            // comboBoxPermission
            // 
            this.comboBoxPermission.BackColor = System.Drawing.SystemColors.Window;
            this.comboBoxPermission.Cursor = System.Windows.Forms.Cursors.Hand;
            this.comboBoxPermission.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxPermission, "comboBoxPermission");
            this.comboBoxPermission.FormattingEnabled = true;
            this.comboBoxPermission.Items.AddRange(new object[] {
            SeldaRa.BrowsePermission,
            SeldaRa.WritePermission});
            this.comboBoxPermission.Name = "comboBoxPermission";
            this.comboBoxPermission.SelectedIndexChanged += new System.EventHandler(this.comboBoxPermission_SelectedIndexChanged);
            // 
            // labelChooseRange
            // 
            resources.ApplyResources(this.labelChooseRange, "labelChooseRange");
            this.labelChooseRange.Name = "labelChooseRange";
            // 
            // panelContent
            // 
            resources.ApplyResources(this.panelContent, "panelContent");
            this.panelContent.Controls.Add(this.tableLayoutPanel1);
            this.panelContent.Name = "panelContent";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.panelButton, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.panel6, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.panel5, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel3, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.panel10, 0, 4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.linkLabelChangeRange);
            this.panel6.Controls.Add(this.label2);
            this.panel6.Controls.Add(this.labelChooseRange);
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.Name = "panel6";
            // 
            // linkLabelChangeRange
            // 
            resources.ApplyResources(this.linkLabelChangeRange, "linkLabelChangeRange");
            this.linkLabelChangeRange.Name = "linkLabelChangeRange";
            this.linkLabelChangeRange.TabStop = true;
            this.linkLabelChangeRange.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelChangeRange_LinkClicked);
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.buttonDeleteRule);
            this.panel5.Controls.Add(this.labelRuleIndex);
            this.panel5.Controls.Add(this.buttonSaveCopyRule);
            this.panel5.Controls.Add(this.buttonNextRule);
            this.panel5.Controls.Add(this.buttonNewRule);
            this.panel5.Controls.Add(this.buttonPrevRule);
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Name = "panel5";
            // 
            // buttonDeleteRule
            // 
            this.buttonDeleteRule.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.buttonDeleteRule, "buttonDeleteRule");
            this.buttonDeleteRule.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonDeleteRule.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(171)))), ((int)(((byte)(171)))), ((int)(((byte)(171)))));
            this.buttonDeleteRule.FlatAppearance.BorderSize = 0;
            this.buttonDeleteRule.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(240)))), ((int)(((byte)(224)))));
            this.buttonDeleteRule.Name = "buttonDeleteRule";
            this.toolTip1.SetToolTip(this.buttonDeleteRule, resources.GetString("buttonDeleteRule.ToolTip"));
            this.buttonDeleteRule.UseVisualStyleBackColor = false;
            this.buttonDeleteRule.Click += new System.EventHandler(this.buttonDeleteRule_Click);
            // 
            // labelRuleIndex
            // 
            resources.ApplyResources(this.labelRuleIndex, "labelRuleIndex");
            this.labelRuleIndex.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelRuleIndex.ForeColor = System.Drawing.Color.Blue;
            this.labelRuleIndex.Name = "labelRuleIndex";
            this.toolTip1.SetToolTip(this.labelRuleIndex, resources.GetString("labelRuleIndex.ToolTip"));
            this.labelRuleIndex.Click += new System.EventHandler(this.labelRuleIndex_Click);
            // 
            // buttonSaveCopyRule
            // 
            this.buttonSaveCopyRule.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.buttonSaveCopyRule, "buttonSaveCopyRule");
            this.buttonSaveCopyRule.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonSaveCopyRule.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(171)))), ((int)(((byte)(171)))), ((int)(((byte)(171)))));
            this.buttonSaveCopyRule.FlatAppearance.BorderSize = 0;
            this.buttonSaveCopyRule.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(240)))), ((int)(((byte)(224)))));
            this.buttonSaveCopyRule.Name = "buttonSaveCopyRule";
            this.toolTip1.SetToolTip(this.buttonSaveCopyRule, resources.GetString("buttonSaveCopyRule.ToolTip"));
            this.buttonSaveCopyRule.UseVisualStyleBackColor = false;
            this.buttonSaveCopyRule.Click += new System.EventHandler(this.buttonSaveCopyRule_Click);
            // 
            // buttonNextRule
            // 
            resources.ApplyResources(this.buttonNextRule, "buttonNextRule");
            this.buttonNextRule.BackColor = System.Drawing.Color.Transparent;
            this.buttonNextRule.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonNextRule.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(171)))), ((int)(((byte)(171)))), ((int)(((byte)(171)))));
            this.buttonNextRule.FlatAppearance.BorderSize = 0;
            this.buttonNextRule.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(240)))), ((int)(((byte)(224)))));
            this.buttonNextRule.Name = "buttonNextRule";
            this.toolTip1.SetToolTip(this.buttonNextRule, resources.GetString("buttonNextRule.ToolTip"));
            this.buttonNextRule.UseVisualStyleBackColor = false;
            this.buttonNextRule.Click += new System.EventHandler(this.buttonNextRule_Click);
            // 
            // buttonNewRule
            // 
            this.buttonNewRule.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.buttonNewRule, "buttonNewRule");
            this.buttonNewRule.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonNewRule.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(171)))), ((int)(((byte)(171)))), ((int)(((byte)(171)))));
            this.buttonNewRule.FlatAppearance.BorderSize = 0;
            this.buttonNewRule.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(240)))), ((int)(((byte)(224)))));
            this.buttonNewRule.Name = "buttonNewRule";
            this.toolTip1.SetToolTip(this.buttonNewRule, resources.GetString("buttonNewRule.ToolTip"));
            this.buttonNewRule.UseVisualStyleBackColor = false;
            this.buttonNewRule.Click += new System.EventHandler(this.buttonNewRule_Click);
            // 
            // buttonPrevRule
            // 
            resources.ApplyResources(this.buttonPrevRule, "buttonPrevRule");
            this.buttonPrevRule.BackColor = System.Drawing.Color.Transparent;
            this.buttonPrevRule.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonPrevRule.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(171)))), ((int)(((byte)(171)))), ((int)(((byte)(171)))));
            this.buttonPrevRule.FlatAppearance.BorderSize = 0;
            this.buttonPrevRule.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(240)))), ((int)(((byte)(224)))));
            this.buttonPrevRule.Name = "buttonPrevRule";
            this.toolTip1.SetToolTip(this.buttonPrevRule, resources.GetString("buttonPrevRule.ToolTip"));
            this.buttonPrevRule.UseVisualStyleBackColor = false;
            this.buttonPrevRule.Click += new System.EventHandler(this.buttonPrevRule_Click);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.label1);
            this.panel3.Controls.Add(this.radioButtonSheet);
            this.panel3.Controls.Add(this.radioButtonControl);
            this.panel3.Controls.Add(this.radioButtonRange);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // radioButtonSheet
            // 
            resources.ApplyResources(this.radioButtonSheet, "radioButtonSheet");
            this.radioButtonSheet.Cursor = System.Windows.Forms.Cursors.Hand;
            this.radioButtonSheet.Name = "radioButtonSheet";
            this.radioButtonSheet.TabStop = true;
            this.radioButtonSheet.UseVisualStyleBackColor = true;
            this.radioButtonSheet.Click += new System.EventHandler(this.radioButtonSheet_Click);
            // 
            // radioButtonControl
            // 
            resources.ApplyResources(this.radioButtonControl, "radioButtonControl");
            this.radioButtonControl.Cursor = System.Windows.Forms.Cursors.Hand;
            this.radioButtonControl.Name = "radioButtonControl";
            this.radioButtonControl.TabStop = true;
            this.radioButtonControl.UseVisualStyleBackColor = true;
            this.radioButtonControl.Click += new System.EventHandler(this.radioButtonControl_Click);
            // 
            // radioButtonRange
            // 
            resources.ApplyResources(this.radioButtonRange, "radioButtonRange");
            this.radioButtonRange.Cursor = System.Windows.Forms.Cursors.Hand;
            this.radioButtonRange.Name = "radioButtonRange";
            this.radioButtonRange.TabStop = true;
            this.radioButtonRange.UseVisualStyleBackColor = true;
            this.radioButtonRange.Click += new System.EventHandler(this.radioButtonRange_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.comboBoxPermission);
            this.panel2.Controls.Add(this.radioButtonFalse);
            this.panel2.Controls.Add(this.radioButtonTrue);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // panel10
            // 
            this.panel10.Controls.Add(this.label4);
            this.panel10.Controls.Add(this.linkLabelChooseUser);
            resources.ApplyResources(this.panel10, "panel10");
            this.panel10.Name = "panel10";
            // 
            // imageListAssigneeIcon
            // 
            this.imageListAssigneeIcon.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListAssigneeIcon.ImageStream")));
            this.imageListAssigneeIcon.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListAssigneeIcon.Images.SetKeyName(0, "GROUP.png");
            this.imageListAssigneeIcon.Images.SetKeyName(1, "ROLE.png");
            this.imageListAssigneeIcon.Images.SetKeyName(2, "USER.png");
            // 
            // toolTipPermission
            // 
            this.toolTipPermission.IsBalloon = true;
            // 
            // RestrictedRulePanelControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panelContent);
            this.DoubleBuffered = true;
            this.Name = "RestrictedRulePanelControl";
            this.SizeChanged += new System.EventHandler(this.RestrictedRulePanelControl_SizeChanged);
            this.panel1.ResumeLayout(false);
            this.panelButton.ResumeLayout(false);
            this.panelButton.PerformLayout();
            this.panelContent.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel10.ResumeLayout(false);
            this.panel10.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.LinkLabel linkLabelChooseUser;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label labelChooseRange;
        private System.Windows.Forms.Panel panelContent;
        private System.Windows.Forms.Panel panelButton;
        private System.Windows.Forms.ImageList imageListAssigneeIcon;
        private System.Windows.Forms.ToolTip toolTipPermission;
        private System.Windows.Forms.ComboBox comboBoxPermission;
        private System.Windows.Forms.RadioButton radioButtonFalse;
        private System.Windows.Forms.RadioButton radioButtonTrue;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.RadioButton radioButtonSheet;
        private System.Windows.Forms.RadioButton radioButtonControl;
        private System.Windows.Forms.RadioButton radioButtonRange;
        private System.Windows.Forms.CheckBox checkBoxDisabled;
        private System.Windows.Forms.LinkLabel linkLabelChangeRange;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button buttonPrevRule;
        private System.Windows.Forms.Button buttonNextRule;
        private System.Windows.Forms.Button buttonDeleteRule;
        private System.Windows.Forms.Button buttonSaveCopyRule;
        private System.Windows.Forms.Label labelRuleIndex;
        private System.Windows.Forms.Button buttonNewRule;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel10;
    }
}
