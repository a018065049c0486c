// Stands in for the DevAge library (DevAge.Drawing, DevAge.ComponentModel, DevAge.Windows.Forms) that
// ships with the SourceGrid grid library; written from the project's callers (ParamLayoutForm,
// RestrictedRuleListForm, SelectValueForm, PageConfigForm), with only the members they use.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DevAge.Drawing
{
    /// <summary>Where a cell's text sits inside the cell.</summary>
    public enum ContentAlignment
    {
        MiddleLeft,
        MiddleCenter,
        MiddleRight
    }

    /// <summary>A cell border, drawn around the cell rectangle.</summary>
    public interface IBorder
    {
        void Draw(Graphics graphics, Rectangle rectangle);
    }

    /// <summary>A border of one colour and width drawn on the right and bottom edge of a cell, so
    /// neighbouring cells share one line.</summary>
    public class RectangleBorder : IBorder
    {
        public RectangleBorder(Color color, int width)
        {
            Color = color;
            Width = width;
        }

        public Color Color { get; set; }
        public int Width { get; set; }

        public void Draw(Graphics graphics, Rectangle rectangle)
        {
            if (Width <= 0)
                return;
            using (Pen pen = new Pen(Color, Width))
            {
                graphics.DrawLine(pen, rectangle.Right - 1, rectangle.Top, rectangle.Right - 1, rectangle.Bottom - 1);
                graphics.DrawLine(pen, rectangle.Left, rectangle.Bottom - 1, rectangle.Right - 1, rectangle.Bottom - 1);
            }
        }
    }

    /// <summary>The drawing surface handed to paint events.</summary>
    public class GraphicsCache
    {
        public GraphicsCache(Graphics graphics)
        {
            Graphics = graphics;
        }

        public Graphics Graphics { get; private set; }
    }
}

namespace DevAge.ComponentModel
{
    /// <summary>A value on its way between the cell, the editor and the screen; a handler may
    /// replace it.</summary>
    public class ConvertingObjectEventArgs : System.EventArgs
    {
        public ConvertingObjectEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; set; }
    }
}

namespace DevAge.Windows.Forms
{
    public enum LineStyle
    {
        Horizontal
    }

    /// <summary>An etched separator line: a line in FirstColor with one in SecondColor below it.</summary>
    public class Line : Control
    {
        private DashStyle dashStyle = DashStyle.Solid;
        private Color firstColor = SystemColors.ControlDark;
        private Color secondColor = SystemColors.ControlLightLight;

        public Line()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
        }

        public DashStyle DashStyle
        {
            get { return dashStyle; }
            set { dashStyle = value; Invalidate(); }
        }

        public Color FirstColor
        {
            get { return firstColor; }
            set { firstColor = value; Invalidate(); }
        }

        public Color SecondColor
        {
            get { return secondColor; }
            set { secondColor = value; Invalidate(); }
        }

        public LineStyle LineStyle { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Pen first = new Pen(firstColor) { DashStyle = dashStyle })
            using (Pen second = new Pen(secondColor) { DashStyle = dashStyle })
            {
                e.Graphics.DrawLine(first, 0, 0, Width - 1, 0);
                e.Graphics.DrawLine(second, 0, 1, Width - 1, 1);
            }
        }
    }

    /// <summary>The drop-down list the combo box cell editor shows. It takes Enter and Escape
    /// itself, so they end the edit instead of pressing the form's accept or cancel button.</summary>
    public class DevAgeComboBox : ComboBox
    {
        protected override bool IsInputKey(Keys keyData)
        {
            return keyData == Keys.Enter || keyData == Keys.Escape || base.IsInputKey(keyData);
        }
    }
}
