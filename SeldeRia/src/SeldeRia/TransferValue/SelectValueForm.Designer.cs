namespace SeldeRia.TransferValue
{
    partial class SelectValueForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectValueForm));
            this.gridRegion = new SourceGrid.Grid(); ;
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.buttonChooseRegion = new System.Windows.Forms.Button();
            this.buttonRegionDelete = new System.Windows.Forms.Button();
            this.buttonRegionAdd = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridRegion
            // 
            resources.ApplyResources(this.gridRegion, "gridRegion");
            this.gridRegion.BackColor = System.Drawing.Color.White;
            this.gridRegion.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.gridRegion.EnableSort = true;
            this.gridRegion.Name = "gridRegion";
            this.gridRegion.OptimizeMode = SourceGrid.CellOptimizeMode.ForRows;
            this.gridRegion.SelectionMode = SourceGrid.GridSelectionMode.Row;
            this.gridRegion.TabStop = true;
            this.gridRegion.ToolTipText = "";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.buttonChooseRegion);
            this.groupBox1.Controls.Add(this.buttonRegionDelete);
            this.groupBox1.Controls.Add(this.buttonRegionAdd);
            this.groupBox1.Controls.Add(this.gridRegion);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // buttonChooseRegion
            // 
            resources.ApplyResources(this.buttonChooseRegion, "buttonChooseRegion");
            this.buttonChooseRegion.Name = "buttonChooseRegion";
            this.buttonChooseRegion.UseVisualStyleBackColor = true;
            this.buttonChooseRegion.Click += new System.EventHandler(this.buttonChooseRegion_Click);
            // 
            // buttonRegionDelete
            // 
            resources.ApplyResources(this.buttonRegionDelete, "buttonRegionDelete");
            this.buttonRegionDelete.Name = "buttonRegionDelete";
            this.buttonRegionDelete.UseVisualStyleBackColor = true;
            this.buttonRegionDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // buttonRegionAdd
            // 
            resources.ApplyResources(this.buttonRegionAdd, "buttonRegionAdd");
            this.buttonRegionAdd.Name = "buttonRegionAdd";
            this.buttonRegionAdd.UseVisualStyleBackColor = true;
            this.buttonRegionAdd.Click += new System.EventHandler(this.buttonAdd_Click);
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
            // SelectValueForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.groupBox1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectValueForm";
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button buttonChooseRegion;
        public System.Windows.Forms.Button buttonRegionDelete;
        public System.Windows.Forms.Button buttonRegionAdd;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        public SourceGrid.Grid gridRegion;
    }
}
