using System;

namespace Talsarix.WebClient.Util
{
    /// <summary>
    /// A TalsarixComboBox of T items that can be searched by typing: the first item whose text
    /// contains the typed text (any case) is selected and the rest of its text is highlighted.
    /// </summary>
    public class TalsarixSearchComboBox<T> : TalsarixComboBox
    {
        public TalsarixSearchComboBox()
        {
            this.TextUpdate += new EventHandler(this.TalsarixSearchComboBox_TextUpdate);
        }

        public void Add(T item)
        {
            Items.Add(item);
        }

        public void Clear()
        {
            Items.Clear();
        }

        private void TalsarixSearchComboBox_TextUpdate(object sender, EventArgs e)
        {
            string typed = Text;
            if (string.IsNullOrEmpty(typed))
                return;
            for (int i = 0; i < Items.Count; i++)
            {
                string text = GetItemText(Items[i]);
                if (text.IndexOf(typed, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    SelectedIndex = i;
                    // The typed part stays, the rest of the found item's text is highlighted.
                    SelectionStart = Math.Min(typed.Length, Text.Length);
                    SelectionLength = Text.Length - SelectionStart;
                    return;
                }
            }
        }
    }
}
