// Stands in for Excel's object model (NetOffice wrapper), written from the project's callers:
// custom task panes and the factory that creates them. CreateCTP builds the pane's UserControl
// from its type name; the host lists ICTPFactory.Panes and docks the visible ones beside the sheet.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NetOffice.OfficeApi.Enums;

namespace NetOffice.OfficeApi
{
    public delegate void CustomTaskPane_VisibleStateChangeEventHandler(_CustomTaskPane CustomTaskPaneInst);

    public class _CustomTaskPane : COMObject
    {
        private bool visible;

        internal _CustomTaskPane(ICTPFactory factory, string title, Control content, object window)
        {
            Parent = factory;
            Title = title;
            ContentControl = content;
            Window = window;
            Width = content.Width;
        }

        public string Title { get; private set; }

        /// <summary>The UserControl shown in the pane.</summary>
        public Control ContentControl { get; private set; }

        /// <summary>The Excel window the pane belongs to (null: the active one).</summary>
        public object Window { get; private set; }

        public MsoCTPDockPosition DockPosition { get; set; } = MsoCTPDockPosition.msoCTPDockPositionRight;

        public int Width { get; set; }

        public int Height { get; set; }

        public bool Visible
        {
            get { return visible; }
            set
            {
                if (visible == value)
                    return;
                visible = value;
                VisibleStateChangeEvent?.Invoke(this);
                (Parent as ICTPFactory)?.RaisePanesChanged();
            }
        }

        public event CustomTaskPane_VisibleStateChangeEventHandler VisibleStateChangeEvent;

        public void Delete()
        {
            if (visible)
                Visible = false;
            (Parent as ICTPFactory)?.Panes.Remove((CustomTaskPane)this);
            ContentControl.Dispose();
            (Parent as ICTPFactory)?.RaisePanesChanged();
        }
    }

    public class CustomTaskPane : _CustomTaskPane
    {
        internal CustomTaskPane(ICTPFactory factory, string title, Control content, object window)
            : base(factory, title, content, window)
        {
        }
    }

    public class ICTPFactory : COMObject
    {
        /// <param name="factory">What Office handed to CTPFactoryAvailable.</param>
        public ICTPFactory(ExcelApi.Application parentObject, object factory)
        {
            Parent = parentObject;
            Inner = factory;
        }

        internal object Inner { get; private set; }

        /// <summary>The panes created and not deleted, for the host to show the visible ones.</summary>
        public List<CustomTaskPane> Panes { get; } = new List<CustomTaskPane>();

        /// <summary>For the host: a pane was created, shown, hidden or deleted.</summary>
        public event EventHandler PanesChanged;

        internal void RaisePanesChanged() => PanesChanged?.Invoke(this, EventArgs.Empty);

        /// <summary>Creates a pane holding a new instance of the UserControl whose ProgId (or full type name) is CTPAxID.</summary>
        public _CustomTaskPane CreateCTP(string CTPAxID, string CTPTitle, object CTPParentWindow = null)
        {
            var type = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                .FirstOrDefault(t => typeof(Control).IsAssignableFrom(t) && (t.FullName == CTPAxID || (t.GetCustomAttributes(typeof(ProgIdAttribute), false).FirstOrDefault() as ProgIdAttribute)?.Value == CTPAxID));
            if (type == null)
                throw new ArgumentException("No control is registered as " + CTPAxID);
            var pane = new CustomTaskPane(this, CTPTitle, (Control)Activator.CreateInstance(type), CTPParentWindow);
            Panes.Add(pane);
            RaisePanesChanged();
            return pane;
        }
    }
}
