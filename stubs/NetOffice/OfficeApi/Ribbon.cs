// Stands in for Excel's object model (NetOffice wrapper), written from the project's callers:
// the ribbon objects Office hands to an add-in. IRibbonUI records what the add-in invalidated or
// activated so the host can redraw; the host creates one IRibbonControl per click.
using System;
using System.Collections.Generic;

namespace NetOffice.OfficeApi
{
    public class IRibbonUI : COMObject
    {
        /// <summary>Number of Invalidate() calls (the whole ribbon is to be asked again).</summary>
        public int InvalidateCount { get; private set; }

        /// <summary>The tab last passed to ActivateTab.</summary>
        public string ActiveTab { get; private set; }

        /// <summary>Raised after each Invalidate or ActivateTab, for the host.</summary>
        public event EventHandler Changed;

        public void Invalidate()
        {
            InvalidateCount++;
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public void ActivateTab(string ControlID)
        {
            ActiveTab = ControlID;
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class IRibbonControl : COMObject
    {
        public IRibbonControl(string id, string tag = null, object context = null)
        {
            Id = id;
            Tag = tag;
            Context = context;
        }

        public string Id { get; private set; }
        public string Tag { get; private set; }
        /// <summary>The window the control was clicked in.</summary>
        public object Context { get; private set; }
    }
}
