using System;
using ArcGIS.Desktop.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  /// <summary>
  /// Writes an exception the network dataset pages caught and went on from to the application's event log.
  /// </summary>
  internal static class ExceptionLogger
  {
    public static void Log(Exception exception)
    {
      if (exception == null)
        return;
      EventLog.Write(EventLog.EventType.Error, exception.ToString(), false);
    }

    /// <summary>Names the place the exception was caught in before it.</summary>
    public static void Log(Exception exception, string context)
    {
      if (exception == null)
        return;
      EventLog.Write(EventLog.EventType.Error, string.IsNullOrWhiteSpace(context) ? exception.ToString() : context + ": " + exception, false);
    }
  }
}
