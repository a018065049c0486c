/*
 * Widens a Windows Forms combo box's drop-down list to fit its widest item each time the list
 * opens. Each item's display text is placed on a temporary label, and the label's preferred width
 * is used as that item's width.
 */
using System;
using System.Windows.Forms;
using System.Web.UI;


namespace Talsarix.WebClient.Util
{
    public class TalsarixComboBox : System.Windows.Forms.ComboBox
    {

        public TalsarixComboBox ()
        {
            this.DropDown += new System.EventHandler (this.TalsarixComboBox_DropDown);
        }

        private void TalsarixComboBox_DropDown (object sender, EventArgs e)
        {
            int width = CalculDropDownWidth (this);
            // An empty list measures 0, so the current DropDownWidth is kept.
            if (width > 0)
                this.DropDownWidth = width;

        }

        //自定义calculDropDownWidth方法
        private Int32 CalculDropDownWidth (ComboBox myCombo)
        {
            Int32 maxWidth = 0;
            Int32 temp = 0;
            Label label1 = new Label ();
            foreach (var obj in myCombo.Items)
            {
                // Text comes from this control's GetItemText, not from myCombo's.
                label1.Text = base.GetItemText (obj);
                temp = label1.PreferredWidth;
                if (temp > maxWidth)
                {
                    maxWidth = temp;
                }
            }
            label1.Dispose ();
            return maxWidth;
        }
    }
}
