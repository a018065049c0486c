using System;
using System.Windows.Forms;
using Talsarix.WebClient.Util;

namespace SeldeRia
{
    /// <summary>
    /// 列宽 of the selected parameter layout columns. An empty box gives ColWidth 0, which the
    /// caller takes as "no width set".
    /// </summary>
    public partial class ColWidthForm : FormBase
    {
        public ColWidthForm()
        {
            InitializeComponent();
        }

        public int ColWidth
        {
            get { return colWidth; }
            set
            {
                colWidth = value;
                textBoxWidth.Text = value > 0 ? value.ToString() : "";
            }
        }
        private int colWidth;

        private void buttonOK_Click(object sender, EventArgs e)
        {
            string text = textBoxWidth.Text.Trim();
            int width = 0;
            if (text != "" && (!int.TryParse(text, out width) || width <= 0))
            {
                MessageBox.Show(SeldaRa.ColWidthForm_buttonOK_Click_InputTip, SeldaRa.System_Tip);
                return;
            }
            colWidth = width;
            DialogResult = DialogResult.OK;
        }
    }
}
