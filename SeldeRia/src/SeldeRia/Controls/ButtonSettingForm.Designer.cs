namespace SeldeRia.Controls
{
    partial class ButtonSettingForm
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
        /// rows below them (from y = 152).
        /// </summary>
        private void InitializeComponent()
        {
            this.labelFont = new System.Windows.Forms.Label();
            this.textBoxFont = new System.Windows.Forms.TextBox();
            this.labelFontSize = new System.Windows.Forms.Label();
            this.textBoxFontSize = new System.Windows.Forms.TextBox();
            this.labelFontColor = new System.Windows.Forms.Label();
            this.textBoxFontColor = new System.Windows.Forms.TextBox();
            this.labelBackgroundColor = new System.Windows.Forms.Label();
            this.textBoxBackgroundColor = new System.Windows.Forms.TextBox();
            this.labelBorderColor = new System.Windows.Forms.Label();
            this.textBoxBorderColor = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // labelFont
            // 
            this.labelFont.AutoSize = true;
            this.labelFont.Location = new System.Drawing.Point(12, 15);
            this.labelFont.Name = "labelFont";
            this.labelFont.Text = "字体:";
            // 
            // textBoxFont
            // 
            this.textBoxFont.Location = new System.Drawing.Point(120, 12);
            this.textBoxFont.Name = "textBoxFont";
            this.textBoxFont.Size = new System.Drawing.Size(200, 21);
            // 
            // labelFontSize
            // 
            this.labelFontSize.AutoSize = true;
            this.labelFontSize.Location = new System.Drawing.Point(12, 43);
            this.labelFontSize.Name = "labelFontSize";
            this.labelFontSize.Text = "字号:";
            // 
            // textBoxFontSize
            // 
            this.textBoxFontSize.Location = new System.Drawing.Point(120, 40);
            this.textBoxFontSize.Name = "textBoxFontSize";
            this.textBoxFontSize.Size = new System.Drawing.Size(200, 21);
            this.textBoxFontSize.Tag = "positiveInteger";
            // 
            // labelFontColor
            // 
            this.labelFontColor.AutoSize = true;
            this.labelFontColor.Location = new System.Drawing.Point(12, 71);
            this.labelFontColor.Name = "labelFontColor";
            this.labelFontColor.Text = "字体颜色:";
            // 
            // textBoxFontColor
            // 
            this.textBoxFontColor.Location = new System.Drawing.Point(120, 68);
            this.textBoxFontColor.Name = "textBoxFontColor";
            this.textBoxFontColor.Size = new System.Drawing.Size(120, 21);
            this.textBoxFontColor.TextChanged += new System.EventHandler(this.textBoxColour_TextChanged);
            // 
            // labelBackgroundColor
            // 
            this.labelBackgroundColor.AutoSize = true;
            this.labelBackgroundColor.Location = new System.Drawing.Point(12, 99);
            this.labelBackgroundColor.Name = "labelBackgroundColor";
            this.labelBackgroundColor.Text = "背景色:";
            // 
            // textBoxBackgroundColor
            // 
            this.textBoxBackgroundColor.Location = new System.Drawing.Point(120, 96);
            this.textBoxBackgroundColor.Name = "textBoxBackgroundColor";
            this.textBoxBackgroundColor.Size = new System.Drawing.Size(120, 21);
            this.textBoxBackgroundColor.TextChanged += new System.EventHandler(this.textBoxColour_TextChanged);
            // 
            // labelBorderColor
            // 
            this.labelBorderColor.AutoSize = true;
            this.labelBorderColor.Location = new System.Drawing.Point(12, 127);
            this.labelBorderColor.Name = "labelBorderColor";
            this.labelBorderColor.Text = "边框色:";
            // 
            // textBoxBorderColor
            // 
            this.textBoxBorderColor.Location = new System.Drawing.Point(120, 124);
            this.textBoxBorderColor.Name = "textBoxBorderColor";
            this.textBoxBorderColor.Size = new System.Drawing.Size(120, 21);
            this.textBoxBorderColor.TextChanged += new System.EventHandler(this.textBoxColour_TextChanged);
            // 
            // ButtonSettingForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelFont);
            this.Controls.Add(this.textBoxFont);
            this.Controls.Add(this.labelFontSize);
            this.Controls.Add(this.textBoxFontSize);
            this.Controls.Add(this.labelFontColor);
            this.Controls.Add(this.textBoxFontColor);
            this.Controls.Add(this.labelBackgroundColor);
            this.Controls.Add(this.textBoxBackgroundColor);
            this.Controls.Add(this.labelBorderColor);
            this.Controls.Add(this.textBoxBorderColor);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ButtonSettingForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "按钮控件";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private const int rowsBottom = 152;
        private System.Windows.Forms.Label labelFont;
        private System.Windows.Forms.TextBox textBoxFont;
        private System.Windows.Forms.Label labelFontSize;
        private System.Windows.Forms.TextBox textBoxFontSize;
        private System.Windows.Forms.Label labelFontColor;
        private System.Windows.Forms.TextBox textBoxFontColor;
        private System.Windows.Forms.Label labelBackgroundColor;
        private System.Windows.Forms.TextBox textBoxBackgroundColor;
        private System.Windows.Forms.Label labelBorderColor;
        private System.Windows.Forms.TextBox textBoxBorderColor;
    }
}
