// Stand-in for MWControlSuite.EditorHatchStyleUI and MWHatchStyleEventArgs, the drop-down list that the
// project's EditorHatchStyle (a UITypeEditor) shows in a property grid to pick a HatchStyle; written
// from EditorHatchStyle.cs, its only caller.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace MWControlSuite
{
	public class MWHatchStyleEventArgs : EventArgs
	{
		private HatchStyle hsNew;

		public MWHatchStyleEventArgs(HatchStyle hsNew)
		{
			this.hsNew = hsNew;
		}

		public HatchStyle NewHatchStyle
		{
			get{return hsNew;}
		}
	}

	public class EditorHatchStyleUI : UserControl
	{
		public delegate void MWHatchStyleEventHandler(object sender, MWHatchStyleEventArgs e);

		/// <summary>
		/// Raised each time another style is picked in the list.
		/// </summary>
		public event MWHatchStyleEventHandler HatchStyleChanged;

		private ListBox lb = new ListBox();
		private Color cFore;
		private Color cBack;
		private bool bSetting = false;

		public IWindowsFormsEditorService IWFES { get; set; }
		public ITypeDescriptorContext ITDC { get; set; }

		/// <summary>
		/// A list of every HatchStyle, each drawn as a swatch in cFore on cBack beside its name, hs picked.
		/// </summary>
		public EditorHatchStyleUI(HatchStyle hs, Color cFore, Color cBack)
		{
			this.cFore = cFore;
			this.cBack = cBack;
			lb.Dock = DockStyle.Fill;
			lb.BorderStyle = BorderStyle.None;
			lb.DrawMode = DrawMode.OwnerDrawFixed;
			lb.ItemHeight = 18;
			// HatchStyle has several names for some values; each value is listed once.
			List<HatchStyle> lhs = new List<HatchStyle>();
			foreach(HatchStyle hsValue in Enum.GetValues(typeof(HatchStyle)))
			{
				if(!lhs.Contains(hsValue))
				{
					lhs.Add(hsValue);
					lb.Items.Add(hsValue);
				}
			}
			lb.DrawItem += new DrawItemEventHandler(lb_DrawItem);
			lb.SelectedIndexChanged += new EventHandler(lb_SelectedIndexChanged);
			lb.Click += new EventHandler(lb_Click);
			lb.KeyDown += new KeyEventHandler(lb_KeyDown);
			Controls.Add(lb);
			Size = new Size(200, 18 * 12);
			HatchStyle = hs;
		}

		public HatchStyle HatchStyle
		{
			get{return lb.SelectedItem == null ? HatchStyle.Horizontal : (HatchStyle)lb.SelectedItem;}
			set
			{
				bSetting = true;
				lb.SelectedItem = value;
				bSetting = false;
			}
		}

		private void lb_DrawItem(object sender, DrawItemEventArgs e)
		{
			if(e.Index < 0)
			{
				return;
			}
			e.DrawBackground();
			HatchStyle hs = (HatchStyle)lb.Items[e.Index];
			Rectangle rSwatch = new Rectangle(e.Bounds.X + 2, e.Bounds.Y + 2, 30, e.Bounds.Height - 4);
			using(HatchBrush hb = new HatchBrush(hs, cFore, cBack))
			{
				e.Graphics.FillRectangle(hb, rSwatch);
			}
			e.Graphics.DrawRectangle(SystemPens.WindowText, rSwatch);
			using(Brush b = new SolidBrush(e.ForeColor))
			{
				e.Graphics.DrawString(hs.ToString(), e.Font, b, rSwatch.Right + 4, e.Bounds.Y + 2);
			}
			e.DrawFocusRectangle();
		}

		private void lb_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(!bSetting && lb.SelectedItem != null && HatchStyleChanged != null)
			{
				HatchStyleChanged(this, new MWHatchStyleEventArgs((HatchStyle)lb.SelectedItem));
			}
		}

		private void lb_Click(object sender, EventArgs e)
		{
			if(IWFES != null)
			{
				IWFES.CloseDropDown();
			}
		}

		private void lb_KeyDown(object sender, KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Enter && IWFES != null)
			{
				IWFES.CloseDropDown();
			}
		}
	}
}
