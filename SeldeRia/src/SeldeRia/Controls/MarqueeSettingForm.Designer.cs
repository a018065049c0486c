namespace SeldeRia.Controls
{
    partial class MarqueeSettingForm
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
        /// rows below them (from y = 236).
        /// </summary>
        private void InitializeComponent()
        {
            this.labelTitleSource = new System.Windows.Forms.Label();
            this.textBoxTitleSource = new System.Windows.Forms.TextBox();
            this.labelDirection = new System.Windows.Forms.Label();
            this.comboBoxDirection = new System.Windows.Forms.ComboBox();
            this.labelSpreed = new System.Windows.Forms.Label();
            this.textBoxSpreed = new System.Windows.Forms.TextBox();
            this.labelPauseTime = new System.Windows.Forms.Label();
            this.textBoxPauseTime = new System.Windows.Forms.TextBox();
            this.labelFont = new System.Windows.Forms.Label();
            this.textBoxFont = new System.Windows.Forms.TextBox();
            this.labelFontSize = new System.Windows.Forms.Label();
            this.textBoxFontSize = new System.Windows.Forms.TextBox();
            this.labelColor = new System.Windows.Forms.Label();
            this.textBoxColor = new System.Windows.Forms.TextBox();
            this.labelBackgroundColor = new System.Windows.Forms.Label();
            this.textBoxBackgroundColor = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // labelTitleSource
            // 
            this.labelTitleSource.AutoSize = true;
            this.labelTitleSource.Location = new System.Drawing.Point(12, 15);
            this.labelTitleSource.Name = "labelTitleSource";
            this.labelTitleSource.Text = "数据区域:";
            // 
            // textBoxTitleSource
            // 
            this.textBoxTitleSource.Location = new System.Drawing.Point(120, 12);
            this.textBoxTitleSource.Name = "textBoxTitleSource";
            this.textBoxTitleSource.Size = new System.Drawing.Size(200, 21);
            this.textBoxTitleSource.Tag = "address";
            // 
            // labelDirection
            // 
            this.labelDirection.AutoSize = true;
            this.labelDirection.Location = new System.Drawing.Point(12, 43);
            this.labelDirection.Name = "labelDirection";
            this.labelDirection.Text = "滚动方向:";
            // 
            // comboBoxDirection
            // 
            this.comboBoxDirection.Location = new System.Drawing.Point(120, 40);
            this.comboBoxDirection.Name = "comboBoxDirection";
            this.comboBoxDirection.Size = new System.Drawing.Size(200, 21);
            this.comboBoxDirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // labelSpreed
            // 
            this.labelSpreed.AutoSize = true;
            this.labelSpreed.Location = new System.Drawing.Point(12, 71);
            this.labelSpreed.Name = "labelSpreed";
            this.labelSpreed.Text = "滚动速度:";
            // 
            // textBoxSpreed
            // 
            this.textBoxSpreed.Location = new System.Drawing.Point(120, 68);
            this.textBoxSpreed.Name = "textBoxSpreed";
            this.textBoxSpreed.Size = new System.Drawing.Size(200, 21);
            this.textBoxSpreed.Tag = "number";
            // 
            // labelPauseTime
            // 
            this.labelPauseTime.AutoSize = true;
            this.labelPauseTime.Location = new System.Drawing.Point(12, 99);
            this.labelPauseTime.Name = "labelPauseTime";
            this.labelPauseTime.Text = "暂停时间:";
            // 
            // textBoxPauseTime
            // 
            this.textBoxPauseTime.Location = new System.Drawing.Point(120, 96);
            this.textBoxPauseTime.Name = "textBoxPauseTime";
            this.textBoxPauseTime.Size = new System.Drawing.Size(200, 21);
            this.textBoxPauseTime.Tag = "number";
            // 
            // labelFont
            // 
            this.labelFont.AutoSize = true;
            this.labelFont.Location = new System.Drawing.Point(12, 127);
            this.labelFont.Name = "labelFont";
            this.labelFont.Text = "字体:";
            // 
            // textBoxFont
            // 
            this.textBoxFont.Location = new System.Drawing.Point(120, 124);
            this.textBoxFont.Name = "textBoxFont";
            this.textBoxFont.Size = new System.Drawing.Size(200, 21);
            // 
            // labelFontSize
            // 
            this.labelFontSize.AutoSize = true;
            this.labelFontSize.Location = new System.Drawing.Point(12, 155);
            this.labelFontSize.Name = "labelFontSize";
            this.labelFontSize.Text = "字号:";
            // 
            // textBoxFontSize
            // 
            this.textBoxFontSize.Location = new System.Drawing.Point(120, 152);
            this.textBoxFontSize.Name = "textBoxFontSize";
            this.textBoxFontSize.Size = new System.Drawing.Size(200, 21);
            this.textBoxFontSize.Tag = "positiveInteger";
            // 
            // labelColor
            // 
            this.labelColor.AutoSize = true;
            this.labelColor.Location = new System.Drawing.Point(12, 183);
            this.labelColor.Name = "labelColor";
            this.labelColor.Text = "文字颜色:";
            // 
            // textBoxColor
            // 
            this.textBoxColor.Location = new System.Drawing.Point(120, 180);
            this.textBoxColor.Name = "textBoxColor";
            this.textBoxColor.Size = new System.Drawing.Size(120, 21);
            this.textBoxColor.TextChanged += new System.EventHandler(this.textBoxColour_TextChanged);
            // 
            // labelBackgroundColor
            // 
            this.labelBackgroundColor.AutoSize = true;
            this.labelBackgroundColor.Location = new System.Drawing.Point(12, 211);
            this.labelBackgroundColor.Name = "labelBackgroundColor";
            this.labelBackgroundColor.Text = "背景色:";
            // 
            // textBoxBackgroundColor
            // 
            this.textBoxBackgroundColor.Location = new System.Drawing.Point(120, 208);
            this.textBoxBackgroundColor.Name = "textBoxBackgroundColor";
            this.textBoxBackgroundColor.Size = new System.Drawing.Size(120, 21);
            this.textBoxBackgroundColor.TextChanged += new System.EventHandler(this.textBoxColour_TextChanged);
            // 
            // MarqueeSettingForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelTitleSource);
            this.Controls.Add(this.textBoxTitleSource);
            this.Controls.Add(this.labelDirection);
            this.Controls.Add(this.comboBoxDirection);
            this.Controls.Add(this.labelSpreed);
            this.Controls.Add(this.textBoxSpreed);
            this.Controls.Add(this.labelPauseTime);
            this.Controls.Add(this.textBoxPauseTime);
            this.Controls.Add(this.labelFont);
            this.Controls.Add(this.textBoxFont);
            this.Controls.Add(this.labelFontSize);
            this.Controls.Add(this.textBoxFontSize);
            this.Controls.Add(this.labelColor);
            this.Controls.Add(this.textBoxColor);
            this.Controls.Add(this.labelBackgroundColor);
            this.Controls.Add(this.textBoxBackgroundColor);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MarqueeSettingForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "跑马灯控件";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private const int rowsBottom = 236;
        private System.Windows.Forms.Label labelTitleSource;
        private System.Windows.Forms.TextBox textBoxTitleSource;
        private System.Windows.Forms.Label labelDirection;
        private System.Windows.Forms.ComboBox comboBoxDirection;
        private System.Windows.Forms.Label labelSpreed;
        private System.Windows.Forms.TextBox textBoxSpreed;
        private System.Windows.Forms.Label labelPauseTime;
        private System.Windows.Forms.TextBox textBoxPauseTime;
        private System.Windows.Forms.Label labelFont;
        private System.Windows.Forms.TextBox textBoxFont;
        private System.Windows.Forms.Label labelFontSize;
        private System.Windows.Forms.TextBox textBoxFontSize;
        private System.Windows.Forms.Label labelColor;
        private System.Windows.Forms.TextBox textBoxColor;
        private System.Windows.Forms.Label labelBackgroundColor;
        private System.Windows.Forms.TextBox textBoxBackgroundColor;
    }
}
