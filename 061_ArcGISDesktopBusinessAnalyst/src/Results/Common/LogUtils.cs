/*
 * Writes an informational message to the framework event log only when logging is enabled.
 */
using ArcGIS.Desktop.Framework.Utilities;

namespace ArcGIS.Desktop.BusinessAnalyst.Results.Common
{
  internal class LogUtils
  {
    public static void WriteLog(string message)
    {
      if (EventLog.IsEnabled)
        EventLog.Write(EventLog.EventType.Information, message, "LOG", "", 0u, false);
    }
  }
}
