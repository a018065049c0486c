using System;

namespace WordAddInBase.Util
{
    /// <summary>
    /// ProgressBarService's window: the Waiting window with a progress bar (0 to 100) below the
    /// message. SetText("CLOSE") closes it, as in Waiting.
    /// </summary>
    public partial class PrBar : Waiting
    {
        public PrBar(string title, string text, int step, bool showCustomClose)
            : base(title, text, showCustomClose)
        {
            InitializeComponent();
            ShowCustomClose(showCustomClose);
            SetStep(step);
        }

        /// <summary>
        /// Sets the progress; callable from any thread.
        /// </summary>
        public void UpdataUIStatus(int step)
        {
            if (this.progressBar.InvokeRequired)
            {
                this.Invoke(new Action<int>(SetStep), step);
            }
            else
            {
                SetStep(step);
            }
        }

        private void SetStep(int step)
        {
            this.progressBar.Value = Math.Max(this.progressBar.Minimum, Math.Min(this.progressBar.Maximum, step));
        }
    }
}
