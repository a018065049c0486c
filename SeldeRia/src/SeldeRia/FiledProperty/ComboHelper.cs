/*
 * Widens a combo box's drop-down list so the longest item text fits, never making it narrower than
 * the box itself. Each non-null item's trimmed text is measured in the box's font on a graphics
 * surface that is released in the finally block.
 */
using System;
using System.Windows.Forms;
using System.Drawing;



namespace SeldeRia.FiledProperty
{
    public class ComboHelper
    {
        public static void AdjustComboBoxDropDownListWidth(ComboBox comboBox)
        {
            Graphics graphics = null;
            Font font = null;
            try
            {
                int width = comboBox.Width;
                graphics = comboBox.CreateGraphics();
                font = comboBox.Font;
                // The scroll bar width is added to each measured item only when there are more
                // items than the drop-down shows at once, which is when a vertical scroll bar
                // takes room.
                int vertScrollBarWidth = (comboBox.Items.Count > comboBox.MaxDropDownItems)
                                    ? SystemInformation.VerticalScrollBarWidth : 0;
                foreach (var obj in comboBox.Items)
                {
                    if (obj == null)
                    {
                        continue;
                    }
                    // GetTextAreaWidth
                    int tempWidth = (int)graphics.MeasureString(obj.ToString().Trim(), font).Width + vertScrollBarWidth;
                    if (width < tempWidth)
                    {
                        width = tempWidth;
                    }
                }
                // Example: a 120-pixel box whose widest text measures 150, with a 17-pixel scroll
                // bar, gets a drop-down width of 167.
                comboBox.DropDownWidth = width;
            }
            catch (Exception)
            {
            }
            finally
            {
                if (graphics != null)
                {
                    graphics.Dispose();
                }
            }
        }

    }
}
