/*
 * Shows a Yes/No/Cancel message box whose short message appears in a read-only rich text box. A
 * Details button opens a ServerExceptionForm holding the longer text. The constructor stores both
 * strings and sets the title from SeldaRa.System_Tip. Each answer button sets DialogResult and
 * closes the form, so the caller reads the choice from ShowDialog.
 */
using Talsarix.WebClient.Util;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SeldeRia.Util
{
    public class MessageBoxEx : FormBase
    {
        private IContainer components;
        private Button buttonDetails;
        private Button buttonYes;
        private Button buttonNo;
        private Button buttonCancel;
        private RichTextBox richTextBox1;
        private Panel panel1;
        /// <summary>
        /// Stored but not read again after the constructor; the message box shows the same text
        /// through richTextBox1.
        /// </summary>
        private string ExceptionText = "";
        private string DetailsText = "";
        public MessageBoxEx(string exceptionText, string detailsText)
        {
            InitializeComponent();
            Text = SeldaRa.System_Tip;
            ExceptionText = exceptionText;
            DetailsText = detailsText;
            richTextBox1.Text = exceptionText;
        }

        private void buttonDetails_Click(object sender, EventArgs e)
        {
            // The details dialog is modal over this one and its result is ignored, so this box
            // stays open with no DialogResult change. Its heading reuses the Details button
            // caption.
            ServerExceptionForm serverExceptionForm = new ServerExceptionForm();
            serverExceptionForm.ExceptionText = DetailsText;
            serverExceptionForm.Text = SeldaRa.System_Tip;
            serverExceptionForm.ExceptionTitle = buttonDetails.Text;

            serverExceptionForm.ShowDialog();
        }

        private void buttonYes_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Yes;
            Close();
        }

        private void buttonNo_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.No;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        private void MessageBoxEx_Load(object sender, EventArgs e)
        {
            // Hides the title-bar icon at load time.
            ShowIcon = false;
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MessageBoxEx));
            buttonDetails = new Button();
            

            buttonYes = new Button();
            buttonNo = new Button();
            buttonCancel = new Button();
            richTextBox1 = new RichTextBox();
            panel1 = new Panel();
            panel1.SuspendLayout();
            SuspendLayout();
            resources.ApplyResources(buttonDetails, "buttonDetails");
            buttonDetails.Name = "buttonDetails";
            buttonDetails.UseVisualStyleBackColor = true;
            buttonDetails.Click += new EventHandler(buttonDetails_Click);
            resources.ApplyResources(buttonYes, "buttonYes");
            buttonYes.Name = "buttonYes";
            buttonYes.UseVisualStyleBackColor = true;
            buttonYes.Click += new EventHandler(buttonYes_Click);
            resources.ApplyResources(buttonNo, "buttonNo");
            buttonNo.Name = "buttonNo";
            buttonNo.UseVisualStyleBackColor = true;
            buttonNo.Click += new EventHandler(buttonNo_Click);
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.Name = "buttonCancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += new EventHandler(buttonCancel_Click);
            resources.ApplyResources(richTextBox1, "richTextBox1");
            richTextBox1.BackColor = SystemColors.Window;
            richTextBox1.BorderStyle = BorderStyle.None;
            richTextBox1.Name = "richTextBox1";
            richTextBox1.ReadOnly = true;
            resources.ApplyResources(panel1, "panel1");
            panel1.BackColor = SystemColors.Window;
            panel1.Controls.Add(richTextBox1);
            panel1.Name = "panel1";
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(panel1);
            Controls.Add(buttonCancel);
            Controls.Add(buttonNo);
            Controls.Add(buttonYes);
           
            Controls.Add(buttonDetails);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "MessageBoxEx";
            Load += new EventHandler(MessageBoxEx_Load);
            panel1.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion



    }
}
