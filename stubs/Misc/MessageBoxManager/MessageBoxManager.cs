// Stand-in for System.Windows.Forms.MessageBoxManager (the add-in's helper that gives MessageBox buttons
// localized captions), written from its callers in ExcelAddin: static captions, Register, Unregister.
// The Windows helper hooks the native dialog through user32; under Mono, MessageBox.Show opens a managed
// form, so Register installs an application message filter that renames that form's buttons as it
// shows. Where the running Windows Forms has no such form, the captions are only kept.
using System.Reflection;

namespace System.Windows.Forms
{
	public class MessageBoxManager
	{
		public static string OK = "OK";
		public static string Cancel = "Cancel";
		public static string Abort = "Abort";
		public static string Retry = "Retry";
		public static string Ignore = "Ignore";
		public static string Yes = "Yes";
		public static string No = "No";

		// The form Mono's MessageBox.Show opens; null where MessageBox has no managed form.
		private static readonly Type tMessageBoxForm = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic);
		private static CaptionFilter filter;

		public static void Register()
		{
			if(filter == null && tMessageBoxForm != null)
			{
				filter = new CaptionFilter();
				Application.AddMessageFilter(filter);
			}
		}

		public static void Unregister()
		{
			if(filter != null)
			{
				Application.RemoveMessageFilter(filter);
				filter = null;
			}
		}

		// The captions by the English text the message box gives its buttons.
		private static string Caption(string text)
		{
			switch(text)
			{
				case "OK": return OK;
				case "Cancel": return Cancel;
				case "Abort": return Abort;
				case "Retry": return Retry;
				case "Ignore": return Ignore;
				case "Yes": return Yes;
				case "No": return No;
				default: return null;
			}
		}

		private class CaptionFilter : IMessageFilter
		{
			public bool PreFilterMessage(ref Message m)
			{
				Form f = Control.FromHandle(m.HWnd) as Form;
				if(f != null && f.GetType() == tMessageBoxForm && f.Tag == null)
				{
					// Tagged once renamed, so each box is renamed once.
					f.Tag = typeof(MessageBoxManager);
					foreach(Control c in f.Controls)
					{
						string caption = c is Button ? Caption(c.Text) : null;
						if(caption != null)
						{
							c.Text = caption;
						}
					}
				}
				return false;
			}
		}
	}
}
