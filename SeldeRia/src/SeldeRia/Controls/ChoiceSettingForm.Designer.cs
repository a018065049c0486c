namespace SeldeRia.Controls
{
    partial class ChoiceSettingForm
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

        /// <summary>
        /// The style rows; ControlSettingBase.InitCommon adds the parameter, placement and OK/Cancel
        /// rows below them (from y = 180).
        /// </summary>
        private void InitializeComponent()
        {
            this.labelRowHeight = new System.Windows.Forms.Label();
            this.textBoxRowHeight = new System.Windows.Forms.TextBox();
            this.labelColumnCount = new System.Windows.Forms.Label();
            this.textBoxColumnCount = new System.Windows.Forms.TextBox();
            this.labelOutLineColor = new System.Windows.Forms.Label();
            this.textBoxOutLineColor = new System.Windows.Forms.TextBox();
            this.labelSelectedColor = new System.Windows.Forms.Label();
            this.textBoxSelectedColor = new System.Windows.Forms.TextBox();
            this.labelBoxBackgroundColor = new System.Windows.Forms.Label();
            this.textBoxBoxBackgroundColor = new System.Windows.Forms.TextBox();
            this.labelBoxSelectedFontColor = new System.Windows.Forms.Label();
            this.textBoxBoxSelectedFontColor = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // labelRowHeight
            // 
            this.labelRowHeight.AutoSize = true;
            this.labelRowHeight.Location = new System.Drawing.Point(12, 15);
            this.labelRowHeight.Name = "labelRowHeight";
            this.labelRowHeight.Text = "行高:";
            // 
            // textBoxRowHeight
            // 
            this.textBoxRowHeight.Location = new System.Drawing.Point(120, 12);
            this.textBoxRowHeight.Name = "textBoxRowHeight";
            this.textBoxRowHeight.Size = new System.Drawing.Size(200, 21);
            this.textBoxRowHeight.Tag = "positiveInteger";
            // 
            // labelColumnCount
            // 
            this.labelColumnCount.AutoSize = true;
            this.labelColumnCount.Location = new System.Drawing.Point(12, 43);
            this.labelColumnCount.Name = "labelColumnCount";
            this.labelColumnCount.Text = "列数:";
            // 
            // textBoxColumnCount
            // 
            this.textBoxColumnCount.Location = new System.Drawing.Point(120, 40);
            this.textBoxColumnCount.Name = "textBoxColumnCount";
            this.textBoxColumnCount.Size = new System.Drawing.Size(200, 21);
            this.textBoxColumnCount.Tag = "positiveInteger";
            // 
            // labelOutLineColor
            // 
            this.labelOutLineColor.AutoSize = true;
            this.labelOutLineColor.Location = new System.Drawing.Point(12, 71);
            this.labelOutLineColor.Name = "labelOutLineColor";
            this.labelOutLineColor.Text = "边框颜色:";
            // 
            // textBoxOutLineColor
            // 
            this.textBoxOutLineColor.Location = new System.Drawing.Point(120, 68);
            this.textBoxOutLineColor.Name = "textBoxOutLineColor";
            this.textBoxOutLineColor.Size = new System.Drawing.Size(120, 21);
            this.textBoxOutLineColor.TextChanged += new System.EventHandler(this.textBoxColour_TextChanged);
            // 
            // labelSelectedColor
            // 
            this.labelSelectedColor.AutoSize = true;
            this.labelSelectedColor.Location = new System.Drawing.Point(12, 99);
            this.labelSelectedColor.Name = "labelSelectedColor";
            this.labelSelectedColor.Text = "选中颜色:";
            // 
            // textBoxSelectedColor
            // 
            this.textBoxSelectedColor.Location = new System.Drawing.Point(120, 96);
            this.textBoxSelectedColor.Name = "textBoxSelectedColor";
            this.textBoxSelectedColor.Size = new System.Drawing.Size(120, 21);
            this.textBoxSelectedColor.TextChanged += new System.EventHandler(this.textBoxColour_TextChanged);
            // 
            // labelBoxBackgroundColor
            // 
            this.labelBoxBackgroundColor.AutoSize = true;
            this.labelBoxBackgroundColor.Location = new System.Drawing.Point(12, 127);
            this.labelBoxBackgroundColor.Name = "labelBoxBackgroundColor";
            this.labelBoxBackgroundColor.Text = "选框背景色:";
            // 
            // textBoxBoxBackgroundColor
            // 
            this.textBoxBoxBackgroundColor.Location = new System.Drawing.Point(120, 124);
            this.textBoxBoxBackgroundColor.Name = "textBoxBoxBackgroundColor";
            this.textBoxBoxBackgroundColor.Size = new System.Drawing.Size(120, 21);
            this.textBoxBoxBackgroundColor.TextChanged += new System.EventHandler(this.textBoxColour_TextChanged);
            // 
            // labelBoxSelectedFontColor
            // 
            this.labelBoxSelectedFontColor.AutoSize = true;
            this.labelBoxSelectedFontColor.Location = new System.Drawing.Point(12, 155);
            this.labelBoxSelectedFontColor.Name = "labelBoxSelectedFontColor";
            this.labelBoxSelectedFontColor.Text = "选中字体颜色:";
            // 
            // textBoxBoxSelectedFontColor
            // 
            this.textBoxBoxSelectedFontColor.Location = new System.Drawing.Point(120, 152);
            this.textBoxBoxSelectedFontColor.Name = "textBoxBoxSelectedFontColor";
            this.textBoxBoxSelectedFontColor.Size = new System.Drawing.Size(120, 21);
            this.textBoxBoxSelectedFontColor.TextChanged += new System.EventHandler(this.textBoxColour_TextChanged);
            // 
            // ChoiceSettingForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelRowHeight);
            this.Controls.Add(this.textBoxRowHeight);
            this.Controls.Add(this.labelColumnCount);
            this.Controls.Add(this.textBoxColumnCount);
            this.Controls.Add(this.labelOutLineColor);
            this.Controls.Add(this.textBoxOutLineColor);
            this.Controls.Add(this.labelSelectedColor);
            this.Controls.Add(this.textBoxSelectedColor);
            this.Controls.Add(this.labelBoxBackgroundColor);
            this.Controls.Add(this.textBoxBoxBackgroundColor);
            this.Controls.Add(this.labelBoxSelectedFontColor);
            this.Controls.Add(this.textBoxBoxSelectedFontColor);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChoiceSettingForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "选择控件";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private const int rowsBottom = 180;
        private System.Windows.Forms.Label labelRowHeight;
        private System.Windows.Forms.TextBox textBoxRowHeight;
        private System.Windows.Forms.Label labelColumnCount;
        private System.Windows.Forms.TextBox textBoxColumnCount;
        private System.Windows.Forms.Label labelOutLineColor;
        private System.Windows.Forms.TextBox textBoxOutLineColor;
        private System.Windows.Forms.Label labelSelectedColor;
        private System.Windows.Forms.TextBox textBoxSelectedColor;
        private System.Windows.Forms.Label labelBoxBackgroundColor;
        private System.Windows.Forms.TextBox textBoxBoxBackgroundColor;
        private System.Windows.Forms.Label labelBoxSelectedFontColor;
        private System.Windows.Forms.TextBox textBoxBoxSelectedFontColor;
    }
}
