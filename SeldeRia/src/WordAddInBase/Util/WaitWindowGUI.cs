using SeldeRia;
using System.Windows.Forms;

namespace WordAddInBase.Util
{
    /// <summary>
    /// The window WaitWindow shows while its worker runs: one message line. WaitWindow drives it
    /// (MessageLabel, SetMessage, Cancel), so it keeps no link back.
    /// </summary>
    public partial class WaitWindowGUI : Talsarix.WebClient.Util.FormBase
    {
        public WaitWindowGUI(WaitWindow parent)
        {
            InitializeComponent();
            this.MessageLabel.Text = SeldaRa.WaitWindowGUI_InitializeComponent;
        }

        public void SetMessage(string message)
        {
            this.MessageLabel.Text = message;
        }

        /// <summary>
        /// Closes the window; WaitWindow calls it on the window's own thread.
        /// </summary>
        public void Cancel()
        {
            this.Close();
        }
    }
}
