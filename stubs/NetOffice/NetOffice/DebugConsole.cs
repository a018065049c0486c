// Stands in for Excel's object model (NetOffice wrapper), written from the project's callers:
// NetOffice.DebugConsole, which writes to the trace listeners.
using System;
using System.Diagnostics;

namespace NetOffice
{
    public static class DebugConsole
    {
        public static void WriteException(Exception exception)
        {
            Trace.WriteLine("NetOffice exception: " + exception);
        }
    }
}
