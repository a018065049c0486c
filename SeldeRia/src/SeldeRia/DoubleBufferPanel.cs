using System.Windows.Forms;

namespace SeldeRia
{
    /// <summary>
    /// A panel painted through a back buffer, so that lists of template pictures do not flicker
    /// while they scroll or change.
    /// </summary>
    public class DoubleBufferPanel : Panel
    {
        public DoubleBufferPanel()
        {
            DoubleBuffered = true;
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }
    }
}
