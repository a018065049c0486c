// Stands in for Excel's object model (NetOffice wrapper), written from the project's callers:
// the command bars (context menus such as "Cell") with the buttons and popups the add-in adds.
// The host shows a bar's Controls and calls CommandBarButton.Click() when the user picks one.
using System.Collections;
using System.Collections.Generic;
using NetOffice.OfficeApi.Enums;

namespace NetOffice.OfficeApi
{
    public delegate void CommandBarButton_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);

    public class CommandBars : COMObject, IEnumerable<CommandBar>
    {
        private readonly List<CommandBar> bars = new List<CommandBar>();

        public CommandBars(ExcelApi.Application app)
        {
            Parent = app;
        }

        /// <summary>The bar of that name (created empty on first use), or the bar at a 1-based index.</summary>
        public CommandBar this[object index]
        {
            get
            {
                if (index is int i)
                    return bars[i - 1];
                var name = index.ToString();
                var bar = bars.Find(b => b.Name == name);
                if (bar == null)
                {
                    bar = new CommandBar(this, name);
                    bars.Add(bar);
                }
                return bar;
            }
        }

        public int Count => bars.Count;

        public IEnumerator<CommandBar> GetEnumerator() => bars.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class CommandBar : COMObject
    {
        internal CommandBar(object parent, string name)
        {
            Parent = parent;
            Name = name;
            Controls = new CommandBarControls(this);
        }

        public string Name { get; private set; }
        public CommandBarControls Controls { get; private set; }
    }

    public class CommandBarControls : COMObject, IEnumerable<CommandBarControl>
    {
        private readonly List<CommandBarControl> controls = new List<CommandBarControl>();

        internal CommandBarControls(object parent)
        {
            Parent = parent;
        }

        /// <summary>Adds a button or a popup at the end (or before the 1-based position Before).</summary>
        public CommandBarControl Add(object Type = null, object Id = null, object Parameter = null, object Before = null, object Temporary = null)
        {
            CommandBarControl c = (Type is MsoControlType t && t == MsoControlType.msoControlPopup)
                ? (CommandBarControl)new CommandBarPopup() : new CommandBarButton();
            c.Parent = this;
            if (Parameter != null)
                c.Parameter = Parameter.ToString();
            if (Before is int pos && pos >= 1 && pos <= controls.Count)
                controls.Insert(pos - 1, c);
            else
                controls.Add(c);
            return c;
        }

        public CommandBarControl this[int index] => controls[index - 1];

        public int Count => controls.Count;

        internal void Remove(CommandBarControl c) => controls.Remove(c);

        public IEnumerator<CommandBarControl> GetEnumerator() => controls.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class CommandBarControl : COMObject
    {
        public string Caption { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public string Parameter { get; set; }

        public void Delete()
        {
            (Parent as CommandBarControls)?.Remove(this);
        }
    }

    public class CommandBarButton : CommandBarControl
    {
        public MsoButtonState State { get; set; }

        public event CommandBarButton_ClickEventHandler ClickEvent;

        /// <summary>For the host: the user picked this button. Runs the handlers while the button is enabled.</summary>
        public void Click()
        {
            if (!Enabled)
                return;
            bool cancel = false;
            ClickEvent?.Invoke(this, ref cancel);
        }
    }

    public class CommandBarPopup : CommandBarControl
    {
        public CommandBarPopup()
        {
            Controls = new CommandBarControls(this);
        }

        public CommandBarControls Controls { get; private set; }
    }
}
