// Stand-in for how the Office hosts (Excel, and Word and PowerPoint, which use it too) call the handlers of their
// events: each handler in turn; a handler that fails does not fail the call that raised the event, and the other
// handlers still run. The failure goes to the log, naming the host, the event and the handler it called.
using System;
using System.Reflection;
using FPMXLClient.Logging;

namespace Microsoft.Office.Interop.Excel
{
    internal static class OfficeEvents
    {
        // Calls every handler with args; what a handler sets in a ref argument (Cancel) stays in args for the next one.
        internal static void Raise(string host, string name, Delegate handlers, params object[] args)
        {
            if (handlers == null) return;
            foreach (var handler in handlers.GetInvocationList())
            {
                try
                {
                    handler.DynamicInvoke(args);
                }
                catch (TargetInvocationException ex)
                {
                    LogWriter.Write("Error", LoggingCategory.OfficeWrappers,
                        $"{host}: the handler {handler.Method.DeclaringType?.FullName}.{handler.Method.Name} of the event {name} failed; {host} goes on.", new object[] { ex.InnerException });
                }
            }
        }
    }
}
