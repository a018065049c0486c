/*
 * A small form that shows a title and a message and can be driven from other threads. SetText
 * marshals onto the form's thread and treats "CLOSE" as a close request. isClose records that the
 * user confirmed cancelling: callers read it to stop updating, and the closing handler uses it to
 * decide whether a close goes through.
 */
using NLog;
using SeldeRia;
using System;
using System.Threading;
using System.Windows.Forms;

namespace WordAddInBase.Util
{
    public partial class Waiting : Talsarix.WebClient.Util.FormBase
    {
        /// <summary>
        /// Reads and writes lock on the form, so other threads see a consistent value.
        /// </summary>
        private bool _isColose;
        public bool isClose
        {
            get
            {
                bool ret = false;
                lock (this)
                {
                    ret = _isColose;
                }
                return ret;
            }
            set
            {
                lock (this)
                {
                    _isColose = value;
                }
            }
        }



        public Waiting(string title, string strInfo,bool showCustomClose = false)
        {
            InitializeComponent();
            Text = title;
            SetText(strInfo);
        }
        /// <summary>
        /// True turns the picture into a click-to-close button and shows label1, with the message
        /// pushed below it to fill the rest of the client area. False undoes each step and starts
        /// the message at label1's top.
        /// </summary>
        public void ShowCustomClose(bool showCustomClose)
        {
            if (showCustomClose)
            {
                this.ControlBox = true;
                label1.Visible = true;
                lblMsg.Top = label1.Top + label1.Height;
                lblMsg.Height = this.ClientRectangle.Height - label1.Top - label1.Height;
                pictureBox2.Cursor = Cursors.Hand;
                pictureBox2.Click += PictureBox2_Click;
            }
            else
            {
                pictureBox2.Click -= PictureBox2_Click;
                pictureBox2.Cursor = Cursors.Default;
                lblMsg.Top = label1.Top;
                lblMsg.Height = this.ClientRectangle.Height  - label1.Top;
                label1.Visible = false;
                this.ControlBox = false;
            }
            
           

        }

        private void PictureBox2_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        public void SetText(string text)
        {
            if (this.lblMsg.InvokeRequired)
            {
                this.Invoke(new SetTextHandler(SetText), text);
            }
            else
            {
                // The test is made after ToUpper, so "close" or "Close" also closes the form
                // instead of showing.
                if (text.ToUpper() == "CLOSE")
                {
                    this.Close();
                    return;
                }
                this.lblMsg.Text = text;
            }
        }
        private delegate void SetTextHandler(string text);
        /// <summary>
        /// While isClose is false, this handler cancels the close. On OK it switches the form to a
        /// cancelling state with no close button and sets isClose, so only a later close goes
        /// through.
        /// </summary>
        public void Waiting_FormClosing(object sender, FormClosingEventArgs e)
        {
            Waiting w = sender as Waiting;
            lock (w)
            {
                if (w.isClose)
                {
                    e.Cancel = false;
                }
                else
                {
                    if (MessageBox.Show(SeldaRa.ExcelAddin_ConfirmCancle, SeldaRa.System_Tip, MessageBoxButtons.OKCancel) == DialogResult.OK)
                    {
                        w.ShowCustomClose(false);
                        w.Text = SeldaRa.System_Tip;
                        w.SetText(SeldaRa.ExcelAddin_CanclingPleaseWait);
                        w.isClose = true;
                    }
                    e.Cancel = true;
                }
            }
        }

        public void WaitForCreateHandle()
        {
            DateTime beginTime = DateTime.Now;
            // Polls every 100 ms for up to 5 * 1000 = 5000 ms, about 50 checks, and returns either
            // way; IsHandleCreated tells which.
            while (!this.IsHandleCreated && beginTime.AddMilliseconds(5 * 1000) > DateTime.Now)
            {
                Thread.Sleep(100);
            }
        }
    }
 }
