// Stands in for Excel's object model (NetOffice wrapper), written from the project's callers:
// the base class of every Excel object. Here an object is the in-memory Excel object itself, so
// Dispose only releases the "proxy" (raises OnDispose, leaves the Factory's count); the data stays.
using System;

namespace NetOffice
{
    public class OnDisposeEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }

    public delegate void OnDisposeEventHandler(OnDisposeEventArgs eventArgs);

    public class COMObject : IDisposable
    {
        public COMObject()
        {
            Factory.Add(this);
        }

        /// <summary>The object this one was reached from (a Range's Worksheet, a Worksheet's Workbook...).</summary>
        public virtual object Parent { get; internal set; }

        public bool IsDisposed { get; private set; }

        public event OnDisposeEventHandler OnDispose;

        public virtual void Dispose()
        {
            if (IsDisposed)
                return;
            var handler = OnDispose;
            if (handler != null)
            {
                var args = new OnDisposeEventArgs();
                handler(args);
                if (args.Cancel)
                    return;
            }
            IsDisposed = true;
            Factory.Remove(this);
        }
    }
}
