// Stands in for Excel's object model (NetOffice wrapper), written from the project's callers:
// the task panes an add-in declares before Office gives it the pane factory. Properties set
// before the pane exists are kept in ChangedProperties and replayed on the pane when it is created.
using System;
using System.Collections;
using System.Collections.Generic;
using NetOffice.OfficeApi.Enums;

namespace NetOffice.OfficeApi.Tools
{
    public class TaskPaneInfo
    {
        internal TaskPaneInfo(Type type, string title)
        {
            Type = type;
            Title = title;
        }

        public Type Type { get; private set; }
        public string Title { get; private set; }
        public _CustomTaskPane Pane { get; set; }
        public bool IsLoaded { get; set; }
        public Dictionary<string, object> ChangedProperties { get; } = new Dictionary<string, object>();

        public bool Visible { set { Set("Visible", value); } }
        public int Width { set { Set("Width", value); } }
        public MsoCTPDockPosition DockPosition { set { Set("DockPosition", value); } }

        private void Set(string name, object value)
        {
            ChangedProperties[name] = value;
            if (Pane != null)
                Pane.GetType().GetProperty(name).SetValue(Pane, value, null);
        }
    }

    public class CustomTaskPaneCollection : IEnumerable<TaskPaneInfo>
    {
        private readonly List<TaskPaneInfo> items = new List<TaskPaneInfo>();

        public TaskPaneInfo Add(Type taskPaneType, string title)
        {
            var info = new TaskPaneInfo(taskPaneType, title);
            items.Add(info);
            return info;
        }

        public TaskPaneInfo this[int index] => items[index];

        public int Count => items.Count;

        public IEnumerator<TaskPaneInfo> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
