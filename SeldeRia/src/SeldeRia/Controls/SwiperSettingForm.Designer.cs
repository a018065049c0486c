namespace SeldeRia.Controls
{
    partial class SwiperSettingForm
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
        /// rows below them (from y = 311).
        /// </summary>
        private void InitializeComponent()
        {
            this.checkBoxIsAutoBroadcast = new System.Windows.Forms.CheckBox();
            this.labelBroadcastInterval = new System.Windows.Forms.Label();
            this.textBoxBroadcastInterval = new System.Windows.Forms.TextBox();
            this.checkBoxIsShowSwitchButton = new System.Windows.Forms.CheckBox();
            this.checkBoxIsShowPagination = new System.Windows.Forms.CheckBox();
            this.labelPaginationPosition = new System.Windows.Forms.Label();
            this.comboBoxPaginationPosition = new System.Windows.Forms.ComboBox();
            this.labelShapes = new System.Windows.Forms.Label();
            this.checkedListBoxShapes = new System.Windows.Forms.CheckedListBox();
            this.SuspendLayout();
            // 
            // checkBoxIsAutoBroadcast
            // 
            this.checkBoxIsAutoBroadcast.Location = new System.Drawing.Point(12, 12);
            this.checkBoxIsAutoBroadcast.Name = "checkBoxIsAutoBroadcast";
            this.checkBoxIsAutoBroadcast.Size = new System.Drawing.Size(200, 21);
            this.checkBoxIsAutoBroadcast.AutoSize = true;
            this.checkBoxIsAutoBroadcast.Text = "自动轮播";
            this.checkBoxIsAutoBroadcast.UseVisualStyleBackColor = true;
            // 
            // labelBroadcastInterval
            // 
            this.labelBroadcastInterval.AutoSize = true;
            this.labelBroadcastInterval.Location = new System.Drawing.Point(12, 43);
            this.labelBroadcastInterval.Name = "labelBroadcastInterval";
            this.labelBroadcastInterval.Text = "轮播间隔(秒):";
            // 
            // textBoxBroadcastInterval
            // 
            this.textBoxBroadcastInterval.Location = new System.Drawing.Point(120, 40);
            this.textBoxBroadcastInterval.Name = "textBoxBroadcastInterval";
            this.textBoxBroadcastInterval.Size = new System.Drawing.Size(200, 21);
            this.textBoxBroadcastInterval.Tag = "positiveInteger";
            // 
            // checkBoxIsShowSwitchButton
            // 
            this.checkBoxIsShowSwitchButton.Location = new System.Drawing.Point(12, 68);
            this.checkBoxIsShowSwitchButton.Name = "checkBoxIsShowSwitchButton";
            this.checkBoxIsShowSwitchButton.Size = new System.Drawing.Size(200, 21);
            this.checkBoxIsShowSwitchButton.AutoSize = true;
            this.checkBoxIsShowSwitchButton.Text = "显示左右翻页按钮";
            this.checkBoxIsShowSwitchButton.UseVisualStyleBackColor = true;
            // 
            // checkBoxIsShowPagination
            // 
            this.checkBoxIsShowPagination.Location = new System.Drawing.Point(12, 96);
            this.checkBoxIsShowPagination.Name = "checkBoxIsShowPagination";
            this.checkBoxIsShowPagination.Size = new System.Drawing.Size(200, 21);
            this.checkBoxIsShowPagination.AutoSize = true;
            this.checkBoxIsShowPagination.Text = "显示页码";
            this.checkBoxIsShowPagination.UseVisualStyleBackColor = true;
            // 
            // labelPaginationPosition
            // 
            this.labelPaginationPosition.AutoSize = true;
            this.labelPaginationPosition.Location = new System.Drawing.Point(12, 127);
            this.labelPaginationPosition.Name = "labelPaginationPosition";
            this.labelPaginationPosition.Text = "页码位置:";
            // 
            // comboBoxPaginationPosition
            // 
            this.comboBoxPaginationPosition.Location = new System.Drawing.Point(120, 124);
            this.comboBoxPaginationPosition.Name = "comboBoxPaginationPosition";
            this.comboBoxPaginationPosition.Size = new System.Drawing.Size(200, 21);
            this.comboBoxPaginationPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // labelShapes
            // 
            this.labelShapes.AutoSize = true;
            this.labelShapes.Location = new System.Drawing.Point(12, 155);
            this.labelShapes.Name = "labelShapes";
            this.labelShapes.Text = "目标对象:";
            // 
            // checkedListBoxShapes
            // 
            this.checkedListBoxShapes.Location = new System.Drawing.Point(120, 152);
            this.checkedListBoxShapes.Name = "checkedListBoxShapes";
            this.checkedListBoxShapes.Size = new System.Drawing.Size(250, 150);
            this.checkedListBoxShapes.CheckOnClick = true;
            // 
            // SwiperSettingForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBoxIsAutoBroadcast);
            this.Controls.Add(this.labelBroadcastInterval);
            this.Controls.Add(this.textBoxBroadcastInterval);
            this.Controls.Add(this.checkBoxIsShowSwitchButton);
            this.Controls.Add(this.checkBoxIsShowPagination);
            this.Controls.Add(this.labelPaginationPosition);
            this.Controls.Add(this.comboBoxPaginationPosition);
            this.Controls.Add(this.labelShapes);
            this.Controls.Add(this.checkedListBoxShapes);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SwiperSettingForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "轮播控件";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private const int rowsBottom = 311;
        private System.Windows.Forms.CheckBox checkBoxIsAutoBroadcast;
        private System.Windows.Forms.Label labelBroadcastInterval;
        private System.Windows.Forms.TextBox textBoxBroadcastInterval;
        private System.Windows.Forms.CheckBox checkBoxIsShowSwitchButton;
        private System.Windows.Forms.CheckBox checkBoxIsShowPagination;
        private System.Windows.Forms.Label labelPaginationPosition;
        private System.Windows.Forms.ComboBox comboBoxPaginationPosition;
        private System.Windows.Forms.Label labelShapes;
        private System.Windows.Forms.CheckedListBox checkedListBoxShapes;
    }
}
