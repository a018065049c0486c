namespace SeldeRia.Controls
{
    partial class ComboboxSettingForm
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
            this.labelDropDownWidth = new System.Windows.Forms.Label();
            this.textBoxDropDownWidth = new System.Windows.Forms.TextBox();
            this.labelDropDownHeight = new System.Windows.Forms.Label();
            this.textBoxDropDownHeight = new System.Windows.Forms.TextBox();
            this.labelDropDownColor = new System.Windows.Forms.Label();
            this.textBoxDropDownColor = new System.Windows.Forms.TextBox();
            this.labelSelectedColor = new System.Windows.Forms.Label();
            this.textBoxSelectedColor = new System.Windows.Forms.TextBox();
            this.labelMouseHovertColor = new System.Windows.Forms.Label();
            this.textBoxMouseHovertColor = new System.Windows.Forms.TextBox();
            this.labelArrowColor = new System.Windows.Forms.Label();
            this.textBoxArrowColor = new System.Windows.Forms.TextBox();
            this.labelBackgroundColor = new System.Windows.Forms.Label();
            this.textBoxBackgroundColor = new System.Windows.Forms.TextBox();
            this.labelBorderColor = new System.Windows.Forms.Label();
            this.textBoxBorderColor = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // labelDropDownWidth
            // 
            this.labelDropDownWidth.AutoSize = true;
            this.labelDropDownWidth.Location = new System.Drawing.Point(12, 15);
            this.labelDropDownWidth.Name = "labelDropDownWidth";
            this.labelDropDownWidth.Text = "下拉宽度:";
            // 
            // textBoxDropDownWidth
            // 
            this.textBoxDropDownWidth.Location = new System.Drawing.Point(120, 12);
            this.textBoxDropDownWidth.Name = "textBoxDropDownWidth";
            this.textBoxDropDownWidth.Size = new System.Drawing.Size(200, 21);
            this.textBoxDropDownWidth.Tag = "positiveInteger";
            // 
            // labelDropDownHeight
            // 
            this.labelDropDownHeight.AutoSize = true;
            this.labelDropDownHeight.Location = new System.Drawing.Point(12, 43);
            this.labelDropDownHeight.Name = "labelDropDownHeight";
            this.labelDropDownHeight.Text = "下拉高度:";
            // 
            // textBoxDropDownHeight
            // 
            this.textBoxDropDownHeight.Location = new System.Drawing.Point(120, 40);
            this.textBoxDropDownHeight.Name = "textBoxDropDownHeight";
            this.textBoxDropDownHeight.Size = new System.Drawing.Size(200, 21);
            this.textBoxDropDownHeight.Tag = "positiveInteger";
            // 
            // labelDropDownColor
            // 
            this.labelDropDownColor.AutoSize = true;
            this.labelDropDownColor.Location = new System.Drawing.Point(12, 71);
            this.labelDropDownColor.Name = "labelDropDownColor";
            this.labelDropDownColor.Text = "下拉背景色:";
            // 
            // textBoxDropDownColor
            // 
            this.textBoxDropDownColor.Location = new System.Drawing.Point(120, 68);
            this.textBoxDropDownColor.Name = "textBoxDropDownColor";
            this.textBoxDropDownColor.Size = new System.Drawing.Size(120, 21);
            this.textBoxDropDownColor.TextChanged += new System.EventHandler(this.textBoxColour_TextChanged);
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
            // labelMouseHovertColor
            // 
            this.labelMouseHovertColor.AutoSize = true;
            this.labelMouseHovertColor.Location = new System.Drawing.Point(12, 127);
            this.labelMouseHovertColor.Name = "labelMouseHovertColor";
            this.labelMouseHovertColor.Text = "悬停颜色:";
            // 
            // textBoxMouseHovertColor
            // 
            this.textBoxMouseHovertColor.Location = new System.Drawing.Point(120, 124);
            this.textBoxMouseHovertColor.Name = "textBoxMouseHovertColor";
            this.textBoxMouseHovertColor.Size = new System.Drawing.Size(120, 21);
            this.textBoxMouseHovertColor.TextChanged += new System.EventHandler(this.textBoxColour_TextChanged);
            // 
            // labelArrowColor
            // 
            this.labelArrowColor.AutoSize = true;
            this.labelArrowColor.Location = new System.Drawing.Point(12, 155);
            this.labelArrowColor.Name = "labelArrowColor";
            this.labelArrowColor.Text = "箭头颜色:";
            // 
            // textBoxArrowColor
            // 
            this.textBoxArrowColor.Location = new System.Drawing.Point(120, 152);
            this.textBoxArrowColor.Name = "textBoxArrowColor";
            this.textBoxArrowColor.Size = new System.Drawing.Size(120, 21);
            this.textBoxArrowColor.TextChanged += new System.EventHandler(this.textBoxColour_TextChanged);
            // 
            // labelBackgroundColor
            // 
            this.labelBackgroundColor.AutoSize = true;
            this.labelBackgroundColor.Location = new System.Drawing.Point(12, 183);
            this.labelBackgroundColor.Name = "labelBackgroundColor";
            this.labelBackgroundColor.Text = "背景色:";
            // 
            // textBoxBackgroundColor
            // 
            this.textBoxBackgroundColor.Location = new System.Drawing.Point(120, 180);
            this.textBoxBackgroundColor.Name = "textBoxBackgroundColor";
            this.textBoxBackgroundColor.Size = new System.Drawing.Size(120, 21);
            this.textBoxBackgroundColor.TextChanged += new System.EventHandler(this.textBoxColour_TextChanged);
            // 
            // labelBorderColor
            // 
            this.labelBorderColor.AutoSize = true;
            this.labelBorderColor.Location = new System.Drawing.Point(12, 211);
            this.labelBorderColor.Name = "labelBorderColor";
            this.labelBorderColor.Text = "边框色:";
            // 
            // textBoxBorderColor
            // 
            this.textBoxBorderColor.Location = new System.Drawing.Point(120, 208);
            this.textBoxBorderColor.Name = "textBoxBorderColor";
            this.textBoxBorderColor.Size = new System.Drawing.Size(120, 21);
            this.textBoxBorderColor.TextChanged += new System.EventHandler(this.textBoxColour_TextChanged);
            // 
            // ComboboxSettingForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelDropDownWidth);
            this.Controls.Add(this.textBoxDropDownWidth);
            this.Controls.Add(this.labelDropDownHeight);
            this.Controls.Add(this.textBoxDropDownHeight);
            this.Controls.Add(this.labelDropDownColor);
            this.Controls.Add(this.textBoxDropDownColor);
            this.Controls.Add(this.labelSelectedColor);
            this.Controls.Add(this.textBoxSelectedColor);
            this.Controls.Add(this.labelMouseHovertColor);
            this.Controls.Add(this.textBoxMouseHovertColor);
            this.Controls.Add(this.labelArrowColor);
            this.Controls.Add(this.textBoxArrowColor);
            this.Controls.Add(this.labelBackgroundColor);
            this.Controls.Add(this.textBoxBackgroundColor);
            this.Controls.Add(this.labelBorderColor);
            this.Controls.Add(this.textBoxBorderColor);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ComboboxSettingForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "下拉框控件";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private const int rowsBottom = 236;
        private System.Windows.Forms.Label labelDropDownWidth;
        private System.Windows.Forms.TextBox textBoxDropDownWidth;
        private System.Windows.Forms.Label labelDropDownHeight;
        private System.Windows.Forms.TextBox textBoxDropDownHeight;
        private System.Windows.Forms.Label labelDropDownColor;
        private System.Windows.Forms.TextBox textBoxDropDownColor;
        private System.Windows.Forms.Label labelSelectedColor;
        private System.Windows.Forms.TextBox textBoxSelectedColor;
        private System.Windows.Forms.Label labelMouseHovertColor;
        private System.Windows.Forms.TextBox textBoxMouseHovertColor;
        private System.Windows.Forms.Label labelArrowColor;
        private System.Windows.Forms.TextBox textBoxArrowColor;
        private System.Windows.Forms.Label labelBackgroundColor;
        private System.Windows.Forms.TextBox textBoxBackgroundColor;
        private System.Windows.Forms.Label labelBorderColor;
        private System.Windows.Forms.TextBox textBoxBorderColor;
    }
}
