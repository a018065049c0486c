namespace SeldeRia
{
    partial class MultiSelectResourceControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultiSelectResourceControl));
            this.mwTreeView1 = new MWControlSuite.MWTreeView();
            this.SuspendLayout();
            // 
            // mwTreeView1
            // 
            this.mwTreeView1.AllowKeyASelectAll = false;
            this.mwTreeView1.AllowKeyF2LabelEditing = false;
            this.mwTreeView1.CheckedNodes = ((System.Collections.Hashtable)(resources.GetObject("mwTreeView1.CheckedNodes")));
            this.mwTreeView1.ConstrainedRubberbandSelection = false;
            this.mwTreeView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mwTreeView1.ExtendedTemporaryMarking = false;
            this.mwTreeView1.HideSelection = false;
            this.mwTreeView1.Location = new System.Drawing.Point(0, 0);
            this.mwTreeView1.Name = "mwTreeView1";
            this.mwTreeView1.RubberbandGradientBlend = new MWControlSuite.MWRubberbandGradientBlend[0];
            this.mwTreeView1.RubberbandGradientColorBlend = new MWControlSuite.MWRubberbandGradientColorBlend[0];
            this.mwTreeView1.RubberbandSelection = MWControlSuite.RubberbandSelectionMode.None;
            this.mwTreeView1.SelNodes = ((System.Collections.Hashtable)(resources.GetObject("mwTreeView1.SelNodes")));
            this.mwTreeView1.Size = new System.Drawing.Size(245, 277);
            this.mwTreeView1.TabIndex = 0;
            // 
            // MultiSelectResourceControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mwTreeView1);
            this.Name = "MultiSelectResourceControl";
            this.Size = new System.Drawing.Size(245, 277);
            this.ResumeLayout(false);

        }

        #endregion

        private MWControlSuite.MWTreeView mwTreeView1;
    }
}
