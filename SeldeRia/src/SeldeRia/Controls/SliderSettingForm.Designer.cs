namespace SeldeRia.Controls
{
    partial class SliderSettingForm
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
        /// rows below them (from y = 348).
        /// </summary>
        private void InitializeComponent()
        {
            this.labelSliderType = new System.Windows.Forms.Label();
            this.comboBoxSliderType = new System.Windows.Forms.ComboBox();
            this.labelMinValue = new System.Windows.Forms.Label();
            this.textBoxMinValue = new System.Windows.Forms.TextBox();
            this.labelMaxValue = new System.Windows.Forms.Label();
            this.textBoxMaxValue = new System.Windows.Forms.TextBox();
            this.labelStepSize = new System.Windows.Forms.Label();
            this.textBoxStepSize = new System.Windows.Forms.TextBox();
            this.checkBoxShowRuler = new System.Windows.Forms.CheckBox();
            this.labelRulerCount = new System.Windows.Forms.Label();
            this.textBoxRulerCount = new System.Windows.Forms.TextBox();
            this.checkBoxShowLabel = new System.Windows.Forms.CheckBox();
            this.labelSliderShape = new System.Windows.Forms.Label();
            this.comboBoxSliderShape = new System.Windows.Forms.ComboBox();
            this.labelLeftSliderColor = new System.Windows.Forms.Label();
            this.textBoxLeftSliderColor = new System.Windows.Forms.TextBox();
            this.labelRightSliderColor = new System.Windows.Forms.Label();
            this.textBoxRightSliderColor = new System.Windows.Forms.TextBox();
            this.labelSliderBackgroundColor = new System.Windows.Forms.Label();
            this.textBoxSliderBackgroundColor = new System.Windows.Forms.TextBox();
            this.labelSliderBorderColor = new System.Windows.Forms.Label();
            this.textBoxSliderBorderColor = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // labelSliderType
            // 
            this.labelSliderType.AutoSize = true;
            this.labelSliderType.Location = new System.Drawing.Point(12, 15);
            this.labelSliderType.Name = "labelSliderType";
            this.labelSliderType.Text = "滑块类型:";
            // 
            // comboBoxSliderType
            // 
            this.comboBoxSliderType.Location = new System.Drawing.Point(120, 12);
            this.comboBoxSliderType.Name = "comboBoxSliderType";
            this.comboBoxSliderType.Size = new System.Drawing.Size(200, 21);
            this.comboBoxSliderType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // labelMinValue
            // 
            this.labelMinValue.AutoSize = true;
            this.labelMinValue.Location = new System.Drawing.Point(12, 43);
            this.labelMinValue.Name = "labelMinValue";
            this.labelMinValue.Text = "最小值:";
            // 
            // textBoxMinValue
            // 
            this.textBoxMinValue.Location = new System.Drawing.Point(120, 40);
            this.textBoxMinValue.Name = "textBoxMinValue";
            this.textBoxMinValue.Size = new System.Drawing.Size(200, 21);
            // 
            // labelMaxValue
            // 
            this.labelMaxValue.AutoSize = true;
            this.labelMaxValue.Location = new System.Drawing.Point(12, 71);
            this.labelMaxValue.Name = "labelMaxValue";
            this.labelMaxValue.Text = "最大值:";
            // 
            // textBoxMaxValue
            // 
            this.textBoxMaxValue.Location = new System.Drawing.Point(120, 68);
            this.textBoxMaxValue.Name = "textBoxMaxValue";
            this.textBoxMaxValue.Size = new System.Drawing.Size(200, 21);
            // 
            // labelStepSize
            // 
            this.labelStepSize.AutoSize = true;
            this.labelStepSize.Location = new System.Drawing.Point(12, 99);
            this.labelStepSize.Name = "labelStepSize";
            this.labelStepSize.Text = "步长:";
            // 
            // textBoxStepSize
            // 
            this.textBoxStepSize.Location = new System.Drawing.Point(120, 96);
            this.textBoxStepSize.Name = "textBoxStepSize";
            this.textBoxStepSize.Size = new System.Drawing.Size(200, 21);
            this.textBoxStepSize.Tag = "positiveInteger";
            // 
            // checkBoxShowRuler
            // 
            this.checkBoxShowRuler.Location = new System.Drawing.Point(12, 124);
            this.checkBoxShowRuler.Name = "checkBoxShowRuler";
            this.checkBoxShowRuler.Size = new System.Drawing.Size(200, 21);
            this.checkBoxShowRuler.AutoSize = true;
            this.checkBoxShowRuler.Text = "显示标度尺";
            this.checkBoxShowRuler.UseVisualStyleBackColor = true;
            // 
            // labelRulerCount
            // 
            this.labelRulerCount.AutoSize = true;
            this.labelRulerCount.Location = new System.Drawing.Point(12, 155);
            this.labelRulerCount.Name = "labelRulerCount";
            this.labelRulerCount.Text = "刻度个数:";
            // 
            // textBoxRulerCount
            // 
            this.textBoxRulerCount.Location = new System.Drawing.Point(120, 152);
            this.textBoxRulerCount.Name = "textBoxRulerCount";
            this.textBoxRulerCount.Size = new System.Drawing.Size(200, 21);
            this.textBoxRulerCount.Tag = "positiveInteger";
            // 
            // checkBoxShowLabel
            // 
            this.checkBoxShowLabel.Location = new System.Drawing.Point(12, 180);
            this.checkBoxShowLabel.Name = "checkBoxShowLabel";
            this.checkBoxShowLabel.Size = new System.Drawing.Size(200, 21);
            this.checkBoxShowLabel.AutoSize = true;
            this.checkBoxShowLabel.Text = "显示标签";
            this.checkBoxShowLabel.UseVisualStyleBackColor = true;
            // 
            // labelSliderShape
            // 
            this.labelSliderShape.AutoSize = true;
            this.labelSliderShape.Location = new System.Drawing.Point(12, 211);
            this.labelSliderShape.Name = "labelSliderShape";
            this.labelSliderShape.Text = "滑块形状:";
            // 
            // comboBoxSliderShape
            // 
            this.comboBoxSliderShape.Location = new System.Drawing.Point(120, 208);
            this.comboBoxSliderShape.Name = "comboBoxSliderShape";
            this.comboBoxSliderShape.Size = new System.Drawing.Size(200, 21);
            this.comboBoxSliderShape.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // labelLeftSliderColor
            // 
            this.labelLeftSliderColor.AutoSize = true;
            this.labelLeftSliderColor.Location = new System.Drawing.Point(12, 239);
            this.labelLeftSliderColor.Name = "labelLeftSliderColor";
            this.labelLeftSliderColor.Text = "左侧滑过颜色:";
            // 
            // textBoxLeftSliderColor
            // 
            this.textBoxLeftSliderColor.Location = new System.Drawing.Point(120, 236);
            this.textBoxLeftSliderColor.Name = "textBoxLeftSliderColor";
            this.textBoxLeftSliderColor.Size = new System.Drawing.Size(120, 21);
            this.textBoxLeftSliderColor.TextChanged += new System.EventHandler(this.textBoxColour_TextChanged);
            // 
            // labelRightSliderColor
            // 
            this.labelRightSliderColor.AutoSize = true;
            this.labelRightSliderColor.Location = new System.Drawing.Point(12, 267);
            this.labelRightSliderColor.Name = "labelRightSliderColor";
            this.labelRightSliderColor.Text = "右侧滑过颜色:";
            // 
            // textBoxRightSliderColor
            // 
            this.textBoxRightSliderColor.Location = new System.Drawing.Point(120, 264);
            this.textBoxRightSliderColor.Name = "textBoxRightSliderColor";
            this.textBoxRightSliderColor.Size = new System.Drawing.Size(120, 21);
            this.textBoxRightSliderColor.TextChanged += new System.EventHandler(this.textBoxColour_TextChanged);
            // 
            // labelSliderBackgroundColor
            // 
            this.labelSliderBackgroundColor.AutoSize = true;
            this.labelSliderBackgroundColor.Location = new System.Drawing.Point(12, 295);
            this.labelSliderBackgroundColor.Name = "labelSliderBackgroundColor";
            this.labelSliderBackgroundColor.Text = "背景色:";
            // 
            // textBoxSliderBackgroundColor
            // 
            this.textBoxSliderBackgroundColor.Location = new System.Drawing.Point(120, 292);
            this.textBoxSliderBackgroundColor.Name = "textBoxSliderBackgroundColor";
            this.textBoxSliderBackgroundColor.Size = new System.Drawing.Size(120, 21);
            this.textBoxSliderBackgroundColor.TextChanged += new System.EventHandler(this.textBoxColour_TextChanged);
            // 
            // labelSliderBorderColor
            // 
            this.labelSliderBorderColor.AutoSize = true;
            this.labelSliderBorderColor.Location = new System.Drawing.Point(12, 323);
            this.labelSliderBorderColor.Name = "labelSliderBorderColor";
            this.labelSliderBorderColor.Text = "边框色:";
            // 
            // textBoxSliderBorderColor
            // 
            this.textBoxSliderBorderColor.Location = new System.Drawing.Point(120, 320);
            this.textBoxSliderBorderColor.Name = "textBoxSliderBorderColor";
            this.textBoxSliderBorderColor.Size = new System.Drawing.Size(120, 21);
            this.textBoxSliderBorderColor.TextChanged += new System.EventHandler(this.textBoxColour_TextChanged);
            // 
            // SliderSettingForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelSliderType);
            this.Controls.Add(this.comboBoxSliderType);
            this.Controls.Add(this.labelMinValue);
            this.Controls.Add(this.textBoxMinValue);
            this.Controls.Add(this.labelMaxValue);
            this.Controls.Add(this.textBoxMaxValue);
            this.Controls.Add(this.labelStepSize);
            this.Controls.Add(this.textBoxStepSize);
            this.Controls.Add(this.checkBoxShowRuler);
            this.Controls.Add(this.labelRulerCount);
            this.Controls.Add(this.textBoxRulerCount);
            this.Controls.Add(this.checkBoxShowLabel);
            this.Controls.Add(this.labelSliderShape);
            this.Controls.Add(this.comboBoxSliderShape);
            this.Controls.Add(this.labelLeftSliderColor);
            this.Controls.Add(this.textBoxLeftSliderColor);
            this.Controls.Add(this.labelRightSliderColor);
            this.Controls.Add(this.textBoxRightSliderColor);
            this.Controls.Add(this.labelSliderBackgroundColor);
            this.Controls.Add(this.textBoxSliderBackgroundColor);
            this.Controls.Add(this.labelSliderBorderColor);
            this.Controls.Add(this.textBoxSliderBorderColor);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SliderSettingForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "滑块控件";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private const int rowsBottom = 348;
        private System.Windows.Forms.Label labelSliderType;
        private System.Windows.Forms.ComboBox comboBoxSliderType;
        private System.Windows.Forms.Label labelMinValue;
        private System.Windows.Forms.TextBox textBoxMinValue;
        private System.Windows.Forms.Label labelMaxValue;
        private System.Windows.Forms.TextBox textBoxMaxValue;
        private System.Windows.Forms.Label labelStepSize;
        private System.Windows.Forms.TextBox textBoxStepSize;
        private System.Windows.Forms.CheckBox checkBoxShowRuler;
        private System.Windows.Forms.Label labelRulerCount;
        private System.Windows.Forms.TextBox textBoxRulerCount;
        private System.Windows.Forms.CheckBox checkBoxShowLabel;
        private System.Windows.Forms.Label labelSliderShape;
        private System.Windows.Forms.ComboBox comboBoxSliderShape;
        private System.Windows.Forms.Label labelLeftSliderColor;
        private System.Windows.Forms.TextBox textBoxLeftSliderColor;
        private System.Windows.Forms.Label labelRightSliderColor;
        private System.Windows.Forms.TextBox textBoxRightSliderColor;
        private System.Windows.Forms.Label labelSliderBackgroundColor;
        private System.Windows.Forms.TextBox textBoxSliderBackgroundColor;
        private System.Windows.Forms.Label labelSliderBorderColor;
        private System.Windows.Forms.TextBox textBoxSliderBorderColor;
    }
}
