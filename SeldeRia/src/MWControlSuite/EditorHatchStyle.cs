/*
 * Design-time property-grid editor for HatchStyle values that opens an EditorHatchStyleUI
 * drop-down and paints a swatch of the current value. EditValue records the edited property and
 * its owning object, then hands the drop-down to the editor service. Each HatchStyleChanged event
 * from the control reaches ValueChanged, which writes the new style straight to that property.
 * Once the drop-down closes, the control's final style is returned.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

namespace MWControlSuite
{
	public class EditorHatchStyle : UITypeEditor
	{
		/// <summary>
		/// Set by EditValue and read by ValueChanged, so live writes go to the property most
		/// recently opened.
		/// </summary>
		private PropertyDescriptor pd = null;
		private Object oInstance = null;
		private System.Windows.Forms.Design.IWindowsFormsEditorService iwfes = null;

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext itdc)
		{
			// The drop-down is offered only when an object is being edited; otherwise the base
			// style applies.
			if(itdc != null && itdc.Instance != null)
			{
				return UITypeEditorEditStyle.DropDown;
			}
			return base.GetEditStyle(itdc);
		}
	
		public override Object EditValue(ITypeDescriptorContext itdc, IServiceProvider isp, Object value)
		{
			if(itdc != null && itdc.Instance != null)
			{
				if(isp != null)
				{
					iwfes = (IWindowsFormsEditorService)(isp.GetService(typeof(IWindowsFormsEditorService)));
					if(iwfes != null)
					{
						if(value is HatchStyle)
						{
							HatchStyle csOld = (HatchStyle)(itdc.PropertyDescriptor.GetValue(itdc.Instance));
							pd = itdc.PropertyDescriptor;
							oInstance = itdc.Instance;
						}
						EditorHatchStyleUI ehsui = new EditorHatchStyleUI(HatchStyle.Trellis, Color.White, Color.Black);
						ehsui.IWFES = iwfes;
						ehsui.ITDC = itdc;
						ehsui.HatchStyle = (HatchStyle)(value);
						ehsui.HatchStyleChanged += new EditorHatchStyleUI.MWHatchStyleEventHandler(ValueChanged);
						// DropDownControl blocks until the drop-down closes, so the next line
						// reads the user's final choice.
						iwfes.DropDownControl(ehsui);
						value = ehsui.HatchStyle;
					}
				}
			}
			return value;
		}

		public override Boolean GetPaintValueSupported(ITypeDescriptorContext itdc)
		{
			return true;
		}

		public override void PaintValue (PaintValueEventArgs e)
		{
			// Saving and restoring keeps the fill from altering the grid's graphics state before
			// the base call.
			GraphicsState CompositingState = e.Graphics.Save();
			StringFormat sf = StringFormat.GenericDefault;
			sf.Alignment = StringAlignment.Center;
			sf.LineAlignment = StringAlignment.Center;
			// Fills the whole preview box with the hatch, black foreground on white background.
			e.Graphics.FillRectangle(new HatchBrush((HatchStyle)e.Value, Color.Black, Color.White), e.Bounds);
			e.Graphics.Restore(CompositingState);
			base.PaintValue (e);
		}

		private void ValueChanged(Object sender, MWHatchStyleEventArgs e)
		{
			// Skipped when EditValue has not recorded a target property and object.
			if(null != pd && null != oInstance)
			{
				pd.SetValue(oInstance, e.NewHatchStyle);
			}
		}
	}
}
