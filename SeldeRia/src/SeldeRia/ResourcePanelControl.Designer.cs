namespace SeldeRia
{
    partial class ResourcePanelControl
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResourcePanelControl));
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.panelNoData = new System.Windows.Forms.Panel();
            this.labelNoData = new System.Windows.Forms.Label();
            this.multiSelectResourceControl1 = new MultiSelectResourceControl();
            this.multiSelectResourceControl2 = new MultiSelectResourceControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.checkBoxFilterCatalog = new System.Windows.Forms.CheckBox();
            this.buttonClear = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.BottomToolStripPanel = new System.Windows.Forms.ToolStripPanel();
            this.TopToolStripPanel = new System.Windows.Forms.ToolStripPanel();
            this.RightToolStripPanel = new System.Windows.Forms.ToolStripPanel();
            this.LeftToolStripPanel = new System.Windows.Forms.ToolStripPanel();
            this.ContentPanel = new System.Windows.Forms.ToolStripContentPanel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panelSystemDataset = new System.Windows.Forms.Panel();
            this.panelSelfQuery = new System.Windows.Forms.Panel();
            this.selfQueryResourcePanel = new SeldeRia.SelfQuery.SelfQueryResourcePanel();
            this.panelResourcePanel = new System.Windows.Forms.Panel();
            this.panelLayout = new System.Windows.Forms.Panel();
            this.panelDatasetContent = new System.Windows.Forms.Panel();
            this.panelDatasetSource = new System.Windows.Forms.Panel();
            this.comboBoxDatasetSource = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.panelNoData.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panelSystemDataset.SuspendLayout();
            this.panelSelfQuery.SuspendLayout();
            this.panelResourcePanel.SuspendLayout();
            this.panelLayout.SuspendLayout();
            this.panelDatasetContent.SuspendLayout();
            this.panelDatasetSource.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.panelNoData);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.multiSelectResourceControl1);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.multiSelectResourceControl2);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.panel1);
            resources.ApplyResources(this.toolStripContainer1.ContentPanel, "toolStripContainer1.ContentPanel");
            resources.ApplyResources(this.toolStripContainer1, "toolStripContainer1");
            this.toolStripContainer1.Name = "toolStripContainer1";
            // 
            // panelNoData
            // 
            this.panelNoData.BackColor = System.Drawing.SystemColors.Window;
            this.panelNoData.Controls.Add(this.labelNoData);
            resources.ApplyResources(this.panelNoData, "panelNoData");
            this.panelNoData.Name = "panelNoData";
            this.panelNoData.Paint += new System.Windows.Forms.PaintEventHandler(this.panelNoData_Paint);
            // 
            // labelNoData
            // 
            resources.ApplyResources(this.labelNoData, "labelNoData");
            this.labelNoData.BackColor = System.Drawing.SystemColors.Window;
            this.labelNoData.Name = "labelNoData";
            // 
            // multiSelectResourceControl1
            // 
            resources.ApplyResources(this.multiSelectResourceControl1, "multiSelectResourceControl1");
            this.multiSelectResourceControl1.Name = "multiSelectResourceControl1";
            // 
            // multiSelectResourceControl2
            // 
            resources.ApplyResources(this.multiSelectResourceControl2, "multiSelectResourceControl2");
            this.multiSelectResourceControl2.Name = "multiSelectResourceControl2";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.checkBoxFilterCatalog);
            this.panel1.Controls.Add(this.buttonClear);
            this.panel1.Controls.Add(this.textBox1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // checkBoxFilterCatalog
            // 
            resources.ApplyResources(this.checkBoxFilterCatalog, "checkBoxFilterCatalog");
            this.checkBoxFilterCatalog.BackColor = System.Drawing.Color.White;
            this.checkBoxFilterCatalog.BackgroundImage = SeldaRa.filtertree;
            this.checkBoxFilterCatalog.FlatAppearance.BorderSize = 0;
            this.checkBoxFilterCatalog.Name = "checkBoxFilterCatalog";
            this.checkBoxFilterCatalog.TabStop = false;
            this.toolTip1.SetToolTip(this.checkBoxFilterCatalog, resources.GetString("checkBoxFilterCatalog.ToolTip"));
            this.checkBoxFilterCatalog.UseVisualStyleBackColor = false;
            this.checkBoxFilterCatalog.CheckedChanged += new System.EventHandler(this.checkBoxFilterCatalog_CheckedChanged);
            this.checkBoxFilterCatalog.MouseHover += new System.EventHandler(this.checkBoxFilterCatalog_MouseHover);
            // 
            // buttonClear
            // 
            resources.ApplyResources(this.buttonClear, "buttonClear");
            this.buttonClear.BackColor = System.Drawing.Color.White;
            this.buttonClear.BackgroundImage = SeldaRa.clear;
            this.buttonClear.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonClear.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.buttonClear.FlatAppearance.BorderSize = 0;
            this.buttonClear.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.buttonClear.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.UseVisualStyleBackColor = false;
            this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
            // 
            // textBox1
            // 
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.ForeColor = System.Drawing.Color.LightGray;
            this.textBox1.Name = "textBox1";
            this.textBox1.Enter += new System.EventHandler(this.textBox1_Enter);
            this.textBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox1_KeyPress);
            this.textBox1.Leave += new System.EventHandler(this.textBox1_Leave);
            // 
            // BottomToolStripPanel
            // 
            resources.ApplyResources(this.BottomToolStripPanel, "BottomToolStripPanel");
            this.BottomToolStripPanel.Name = "BottomToolStripPanel";
            this.BottomToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.BottomToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            // 
            // TopToolStripPanel
            // 
            resources.ApplyResources(this.TopToolStripPanel, "TopToolStripPanel");
            this.TopToolStripPanel.Name = "TopToolStripPanel";
            this.TopToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.TopToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            // 
            // RightToolStripPanel
            // 
            resources.ApplyResources(this.RightToolStripPanel, "RightToolStripPanel");
            this.RightToolStripPanel.Name = "RightToolStripPanel";
            this.RightToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.RightToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            // 
            // LeftToolStripPanel
            // 
            resources.ApplyResources(this.LeftToolStripPanel, "LeftToolStripPanel");
            this.LeftToolStripPanel.Name = "LeftToolStripPanel";
            this.LeftToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.LeftToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            // 
            // ContentPanel
            // 
            resources.ApplyResources(this.ContentPanel, "ContentPanel");
            // 
            // panelSystemDataset
            // 
            this.panelSystemDataset.Controls.Add(this.toolStripContainer1);
            resources.ApplyResources(this.panelSystemDataset, "panelSystemDataset");
            this.panelSystemDataset.Name = "panelSystemDataset";
            // 
            // panelSelfQuery
            // 
            this.panelSelfQuery.Controls.Add(this.selfQueryResourcePanel);
            resources.ApplyResources(this.panelSelfQuery, "panelSelfQuery");
            this.panelSelfQuery.Name = "panelSelfQuery";
            // 
            // selfQueryResourcePanel
            // 
            resources.ApplyResources(this.selfQueryResourcePanel, "selfQueryResourcePanel");
            this.selfQueryResourcePanel.Name = "selfQueryResourcePanel";
            // 
            // panelResourcePanel
            // 
            this.panelResourcePanel.Controls.Add(this.panelLayout);
            resources.ApplyResources(this.panelResourcePanel, "panelResourcePanel");
            this.panelResourcePanel.Name = "panelResourcePanel";
            // 
            // panelLayout
            // 
            this.panelLayout.Controls.Add(this.panelDatasetContent);
            this.panelLayout.Controls.Add(this.panelDatasetSource);
            resources.ApplyResources(this.panelLayout, "panelLayout");
            this.panelLayout.Name = "panelLayout";
            // 
            // panelDatasetContent
            // 
            this.panelDatasetContent.Controls.Add(this.panelSelfQuery);
            this.panelDatasetContent.Controls.Add(this.panelSystemDataset);
            resources.ApplyResources(this.panelDatasetContent, "panelDatasetContent");
            this.panelDatasetContent.Name = "panelDatasetContent";
            // 
            // panelDatasetSource
            // 
            this.panelDatasetSource.Controls.Add(this.comboBoxDatasetSource);
            this.panelDatasetSource.Controls.Add(this.label1);
            resources.ApplyResources(this.panelDatasetSource, "panelDatasetSource");
            this.panelDatasetSource.Name = "panelDatasetSource";
            // 
            // comboBoxDatasetSource
            // 
            resources.ApplyResources(this.comboBoxDatasetSource, "comboBoxDatasetSource");
            this.comboBoxDatasetSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDatasetSource.FormattingEnabled = true;
            this.comboBoxDatasetSource.Name = "comboBoxDatasetSource";
            this.comboBoxDatasetSource.SelectedIndexChanged += new System.EventHandler(this.comboBoxDatasetSource_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.label1.Name = "label1";
            // 
            // ResourcePanelControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelResourcePanel);
            this.DoubleBuffered = true;
            this.Name = "ResourcePanelControl";
            this.Load += new System.EventHandler(this.ResourcePanelControl_Load);
            this.SizeChanged += new System.EventHandler(this.ResourcePanelControl_SizeChanged);
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.panelNoData.ResumeLayout(false);
            this.panelNoData.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panelSystemDataset.ResumeLayout(false);
            this.panelSelfQuery.ResumeLayout(false);
            this.panelResourcePanel.ResumeLayout(false);
            this.panelLayout.ResumeLayout(false);
            this.panelDatasetContent.ResumeLayout(false);
            this.panelDatasetSource.ResumeLayout(false);
            this.panelDatasetSource.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ToolStripPanel BottomToolStripPanel;
        private System.Windows.Forms.ToolStripPanel TopToolStripPanel;
        private System.Windows.Forms.ToolStripPanel RightToolStripPanel;
        private System.Windows.Forms.ToolStripPanel LeftToolStripPanel;
        private System.Windows.Forms.ToolStripContentPanel ContentPanel;
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private MultiSelectResourceControl multiSelectResourceControl1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button buttonClear;
        private System.Windows.Forms.TextBox textBox1;
        private MultiSelectResourceControl multiSelectResourceControl2;
        private System.Windows.Forms.CheckBox checkBoxFilterCatalog;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Panel panelSystemDataset;
        private System.Windows.Forms.Panel panelSelfQuery;
        private SeldeRia.SelfQuery.SelfQueryResourcePanel selfQueryResourcePanel;
        private System.Windows.Forms.Panel panelResourcePanel;
        private System.Windows.Forms.Panel panelDatasetSource;
        private System.Windows.Forms.ComboBox comboBoxDatasetSource;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panelDatasetContent;
        private System.Windows.Forms.Panel panelLayout;
        private System.Windows.Forms.Panel panelNoData;
        private System.Windows.Forms.Label labelNoData;
    }
}
