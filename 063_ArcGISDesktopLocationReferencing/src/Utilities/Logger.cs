/*
 * Passes the part's messages to the application's event log, each tagged as information, warning
 * or error.
 */
using System;
using ArcGIS.Desktop.Framework.Utilities;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>The part's entries in the application's event log.</summary>
  internal static class Logger
  {
    internal static void Info(string message) => EventLog.Write(EventLog.EventType.Information, message);

    internal static void Warn(string message) => EventLog.Write(EventLog.EventType.Warning, message);

    /// <summary>
    /// Logs all of e.ToString(), so the entry carries the exception's type, message and stack
    /// trace.
    /// </summary>
    internal static void Error(Exception e) => EventLog.Write(EventLog.EventType.Error, e.ToString());

    /// <summary>
    /// The message comes first, then one space, then the exception's full text.
    /// </summary>
    internal static void ErrorException(string message, Exception e) => EventLog.Write(EventLog.EventType.Error, message + " " + e);
  }
}
