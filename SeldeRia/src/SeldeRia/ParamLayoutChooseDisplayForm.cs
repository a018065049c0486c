/*
 * Shows a modal dialog that asks which name a cell should show: the newly selected one, the one it
 * already has, or neither (cancel). The constructor fills resource text templates with the cell
 * and both names. Each radio click handler sets all three buttons and the public ChooseItem field
 * together. The OK and Cancel buttons only set DialogResult, so callers read ChooseItem after the
 * dialog closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Newtonsoft.Json;
using SeldeRia.Helper;
using Talsarix.WebClient;
using Talsarix.WebClient.Util;

namespace SeldeRia
{
    public class ParamLayoutChooseDisplayForm : FormBase
    {
        /// <summary>
        /// Starts as DisplaySelect, set in the constructor, and is updated only by the radio click
        /// handlers.
        /// </summary>
        public DisplayChoose ChooseItem;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lbTig;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.RadioButton rbtCancel;
        private System.Windows.Forms.RadioButton rbtDisplayExist;
        private System.Windows.Forms.RadioButton rbtDisplaySelect;

        public enum DisplayChoose
        {
            DisplaySelect = 0,
            /// <summary>
            /// DisplayCurrent shares the value 0 with DisplaySelect, so the two compare equal and a
            /// switch cannot have separate cases for both.
            /// </summary>
            DisplayCurrent = DisplaySelect,
            DisplayExist = 1,
            Cancel = 2,
        }

        public ParamLayoutChooseDisplayForm(string hadBindName, string selectedName, string selectedCell)
        {
            InitializeComponent();
            this.rbtDisplaySelect.Checked = true;
            ChooseItem = DisplayChoose.DisplaySelect;
            
            // The label's resource text is a format template: {0} receives selectedCell and {1}
            // hadBindName, so the argument order must match the placeholders in the localized
            // text.
            this.lbTig.Text = string.Format(this.lbTig.Text, selectedCell, hadBindName );

            this.rbtDisplaySelect.Text = string.Format(this.rbtDisplaySelect.Text, selectedName);
            this.rbtDisplayExist.Text = string.Format(this.rbtDisplayExist.Text, hadBindName);
        }


        /// <summary>
        /// Each handler sets all three Checked flags explicitly and records the matching enum
        /// value, which keeps ChooseItem in step with the visible selection.
        /// </summary>
        private void rbtDisplaySelect_Click(object sender, EventArgs e)
        {
            this.rbtDisplaySelect.Checked = true;
            this.rbtDisplayExist.Checked = false;
            this.rbtCancel.Checked = false;
            ChooseItem = DisplayChoose.DisplaySelect;
        }

        private void rbtDisplayExist_Click(object sender, EventArgs e)
        {
            this.rbtDisplaySelect.Checked = false;
            this.rbtDisplayExist.Checked = true;
            this.rbtCancel.Checked = false;
            ChooseItem = DisplayChoose.DisplayExist;
        }

        private void rbtCancel_Click(object sender, EventArgs e)
        {
            this.rbtDisplaySelect.Checked = false;
            this.rbtDisplayExist.Checked = false;
            this.rbtCancel.Checked = true;
            ChooseItem = DisplayChoose.Cancel;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes the modal dialog; the user's choice travels in
            // ChooseItem, not in the result.
            this.DialogResult = DialogResult.OK;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // The Cancel button returns Cancel whatever ChooseItem holds. Choosing the rbtCancel
            // option and pressing OK returns OK with ChooseItem = Cancel, so callers check both.
            this.DialogResult = DialogResult.Cancel;
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParamLayoutChooseDisplayForm));
            this.lbTig = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.rbtCancel = new System.Windows.Forms.RadioButton();
            this.rbtDisplayExist = new System.Windows.Forms.RadioButton();
            this.rbtDisplaySelect = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // lbTig
            // 
            resources.ApplyResources(this.lbTig, "lbTig");
            this.lbTig.Name = "lbTig";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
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
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // rbtCancel
            // 
            resources.ApplyResources(this.rbtCancel, "rbtCancel");
            this.rbtCancel.Name = "rbtCancel";
            this.rbtCancel.TabStop = true;
            this.rbtCancel.UseVisualStyleBackColor = true;
            this.rbtCancel.Click += new System.EventHandler(this.rbtCancel_Click);
            // 
            // rbtDisplayExist
            // 
            resources.ApplyResources(this.rbtDisplayExist, "rbtDisplayExist");
            this.rbtDisplayExist.Name = "rbtDisplayExist";
            this.rbtDisplayExist.TabStop = true;
            this.rbtDisplayExist.UseVisualStyleBackColor = true;
            this.rbtDisplayExist.Click += new System.EventHandler(this.rbtDisplayExist_Click);
            // 
            // rbtDisplaySelect
            // 
            resources.ApplyResources(this.rbtDisplaySelect, "rbtDisplaySelect");
            this.rbtDisplaySelect.Name = "rbtDisplaySelect";
            this.rbtDisplaySelect.TabStop = true;
            this.rbtDisplaySelect.UseVisualStyleBackColor = true;
            this.rbtDisplaySelect.Click += new System.EventHandler(this.rbtDisplaySelect_Click);
            // 
            // ParamLayoutChooseDisplayForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rbtCancel);
            this.Controls.Add(this.rbtDisplayExist);
            this.Controls.Add(this.rbtDisplaySelect);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lbTig);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ParamLayoutChooseDisplayForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
