// Stand-in for TextBoxEx.TextBoxEx and TextBoxEx.TTextBoxBorderRenderStyle, the search box of the
// add-in's SearchTree (written from SearchTree and its designer): a text box drawn with a border of a
// chosen colour and width, a margin between border and text, and an AllowReturn switch.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TextBoxEx
{
	/// <summary>
	/// The border TextBoxEx draws.
	/// </summary>
	public class TTextBoxBorderRenderStyle
	{
		public Color LineColor { get; set; } = Color.Gray;
		public float LineWidth { get; set; } = 1F;
	}

	/// <summary>
	/// A borderless TextBox inside a control that draws the border, laid out by SetTextDispLayout.
	/// </summary>
	public class TextBoxEx : UserControl
	{
		private TextBox tb = new TextBox();
		private TTextBoxBorderRenderStyle borderRenderStyle = new TTextBoxBorderRenderStyle();
		private BorderStyle borderStyle = BorderStyle.FixedSingle;
		private Padding textMargin = new Padding(1);

		public TextBoxEx()
		{
			tb.BorderStyle = BorderStyle.None;
			tb.KeyPress += new KeyPressEventHandler(tb_KeyPress);
			tb.KeyDown += delegate(object sender, KeyEventArgs e) { OnKeyDown(e); };
			tb.KeyUp += delegate(object sender, KeyEventArgs e) { OnKeyUp(e); };
			tb.TextChanged += delegate(object sender, EventArgs e) { OnTextChanged(e); };
			Controls.Add(tb);
			BackColor = SystemColors.Window;
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetTextDispLayout();
		}

		/// <summary>
		/// When false, Enter is passed to KeyPress handlers but is not typed into the text.
		/// </summary>
		public bool AllowReturn { get; set; } = true;

		public TTextBoxBorderRenderStyle BorderRenderStyle
		{
			get { return borderRenderStyle; }
			set { borderRenderStyle = value ?? new TTextBoxBorderRenderStyle(); SetTextDispLayout(); Invalidate(); }
		}

		/// <summary>
		/// With None no border is drawn; any other style draws the BorderRenderStyle border.
		/// </summary>
		public new BorderStyle BorderStyle
		{
			get { return borderStyle; }
			set { borderStyle = value; SetTextDispLayout(); Invalidate(); }
		}

		public Padding TextMargin
		{
			get { return textMargin; }
			set { textMargin = value; SetTextDispLayout(); }
		}

		public override string Text
		{
			get { return tb.Text; }
			set { tb.Text = value; }
		}

		/// <summary>
		/// Places the text inside the border and margin and makes the control as high as they and one line
		/// of text in its font need, as a single-line TextBox is.
		/// </summary>
		public void SetTextDispLayout()
		{
			int border = borderStyle == BorderStyle.None ? 0 : (int)Math.Ceiling(borderRenderStyle.LineWidth);
			Height = tb.PreferredHeight + 2 * border + textMargin.Vertical;
			tb.SetBounds(border + textMargin.Left, border + textMargin.Top,
				Math.Max(0, Width - 2 * border - textMargin.Horizontal), tb.PreferredHeight);
		}

		private void tb_KeyPress(object sender, KeyPressEventArgs e)
		{
			OnKeyPress(e);
			if (!AllowReturn && e.KeyChar == '\r')
			{
				e.Handled = true;
			}
		}

		protected override void OnForeColorChanged(EventArgs e)
		{
			tb.ForeColor = ForeColor;
			base.OnForeColorChanged(e);
		}

		protected override void OnBackColorChanged(EventArgs e)
		{
			tb.BackColor = BackColor;
			base.OnBackColorChanged(e);
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			SetTextDispLayout();
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			SetTextDispLayout();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (borderStyle != BorderStyle.None && borderRenderStyle.LineWidth > 0)
			{
				float w = borderRenderStyle.LineWidth;
				using (Pen pen = new Pen(borderRenderStyle.LineColor, w))
				{
					e.Graphics.DrawRectangle(pen, w / 2, w / 2, Width - w, Height - w);
				}
			}
		}
	}
}
