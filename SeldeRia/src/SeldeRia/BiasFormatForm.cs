using Talsarix.WebClient.Util;

namespace SeldeRia
{
    /// <summary>
    /// 斜线表头: the text of a diagonal header cell, one heading per line. The caller writes
    /// CellText into each selected cell after OK.
    /// </summary>
    public partial class BiasFormatForm : FormBase
    {
        public BiasFormatForm()
        {
            InitializeComponent();
        }

        public string CellText
        {
            get { return textBoxText.Text.Replace("\r\n", "\n"); }
            set { textBoxText.Text = (value ?? "").Replace("\r\n", "\n").Replace("\n", "\r\n"); }
        }
    }
}
