/*
 * Sends an error to the desktop event log and to trace listeners, each in its own catch-all block
 * so that logging never throws to the caller.
 */
using ArcGIS.Desktop.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal class Log
    {
        internal static void Error(string msg, string title, string functionName)
        {
            try
            {
                // A failed event log write is swallowed, so the trace write below still runs.
                EventLog.Write(EventLog.EventType.Error, msg, functionName, title, (uint)0, false);
            }
            catch
            {
            }

            try
            {
                System.Diagnostics.Trace.TraceError($"{title}\nError occurred in function '{functionName}'.\n{msg}");
            }
            catch
            {
            }
        }
    }
}
