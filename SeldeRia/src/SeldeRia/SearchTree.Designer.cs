namespace SeldeRia
{
    partial class SearchTree
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchTree));
            TextBoxEx.TTextBoxBorderRenderStyle tTextBoxBorderRenderStyle1 = new TextBoxEx.TTextBoxBorderRenderStyle();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panelNoData = new System.Windows.Forms.Panel();
            this.labelNoData = new System.Windows.Forms.Label();
            this.treeViewSearch = new System.Windows.Forms.TreeView();
            this.treeView1 = new MWControlSuite.MWTreeView();
            this.panel2 = new System.Windows.Forms.Panel();
            this.buttonClear = new System.Windows.Forms.Button();
            this.checkBoxFilterCatalog = new System.Windows.Forms.CheckBox();
            this.textBox1 = new TextBoxEx.TextBoxEx();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panelNoData.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Controls.Add(this.panel2);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.panelNoData);
            this.panel3.Controls.Add(this.treeViewSearch);
            this.panel3.Controls.Add(this.treeView1);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // panelNoData
            // 
            this.panelNoData.BackColor = System.Drawing.SystemColors.Window;
            this.panelNoData.Controls.Add(this.labelNoData);
            resources.ApplyResources(this.panelNoData, "panelNoData");
            this.panelNoData.Name = "panelNoData";
            // 
            // labelNoData
            // 
            resources.ApplyResources(this.labelNoData, "labelNoData");
            this.labelNoData.BackColor = System.Drawing.SystemColors.Window;
            this.labelNoData.Name = "labelNoData";
            // 
            // treeViewSearch
            // 
            this.treeViewSearch.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.treeViewSearch, "treeViewSearch");
            this.treeViewSearch.Name = "treeViewSearch";
            this.treeViewSearch.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeViewSearch_NodeMouseDoubleClick);
            // 
            // treeView1
            // 
            this.treeView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeView1.CheckedNodes = ((System.Collections.Hashtable)(resources.GetObject("treeView1.CheckedNodes")));
            resources.ApplyResources(this.treeView1, "treeView1");
            this.treeView1.Name = "treeView1";
            this.treeView1.RubberbandGradientBlend = new MWControlSuite.MWRubberbandGradientBlend[0];
            this.treeView1.RubberbandGradientColorBlend = new MWControlSuite.MWRubberbandGradientColorBlend[0];
            this.treeView1.ScrollToSelNode = false;
            this.treeView1.SelNodes = ((System.Collections.Hashtable)(resources.GetObject("treeView1.SelNodes")));
            this.treeView1.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView_NodeMouseDoubleClick);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.buttonClear);
            this.panel2.Controls.Add(this.checkBoxFilterCatalog);
            this.panel2.Controls.Add(this.textBox1);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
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
            // checkBoxFilterCatalog
            // 
            resources.ApplyResources(this.checkBoxFilterCatalog, "checkBoxFilterCatalog");
            this.checkBoxFilterCatalog.BackColor = System.Drawing.Color.White;
            this.checkBoxFilterCatalog.BackgroundImage = SeldaRa.filtertree;
            this.checkBoxFilterCatalog.FlatAppearance.BorderSize = 0;
            this.checkBoxFilterCatalog.Name = "checkBoxFilterCatalog";
            this.checkBoxFilterCatalog.TabStop = false;
            this.toolTip1.SetToolTip(this.checkBoxFilterCatalog, SeldaRa.FilterEmptyCatalog);
            this.checkBoxFilterCatalog.UseVisualStyleBackColor = false;
            this.checkBoxFilterCatalog.CheckedChanged += new System.EventHandler(this.checkBoxFilterCatalog_CheckedChanged);
            this.checkBoxFilterCatalog.MouseHover += new System.EventHandler(this.checkBoxFilterCatalog_MouseHover);
            // 
            // textBox1
            // 
            this.textBox1.AllowReturn = false;
            tTextBoxBorderRenderStyle1.LineColor = System.Drawing.Color.Gray;
            tTextBoxBorderRenderStyle1.LineWidth = 1F;
            this.textBox1.BorderRenderStyle = tTextBoxBorderRenderStyle1;
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.ForeColor = System.Drawing.Color.LightGray;
            this.textBox1.Name = "textBox1";
            this.textBox1.TextMargin = new System.Windows.Forms.Padding(1);
            this.textBox1.Enter += new System.EventHandler(this.textBox1_Enter);
            this.textBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox1_KeyPress);
            this.textBox1.Leave += new System.EventHandler(this.textBox1_Leave);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.imageList1, "imageList1");
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // SearchTree
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "SearchTree";
            this.Load += new System.EventHandler(this.SearchTree_Load);
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panelNoData.ResumeLayout(false);
            this.panelNoData.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel3;
        private MWControlSuite.MWTreeView treeView1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button buttonClear;
        private System.Windows.Forms.TreeView treeViewSearch;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.CheckBox checkBoxFilterCatalog;
        private System.Windows.Forms.Label labelNoData;
        private System.Windows.Forms.Panel panelNoData;
        private TextBoxEx.TextBoxEx textBox1;
    }
}
