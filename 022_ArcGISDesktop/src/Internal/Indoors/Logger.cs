/*
 * Writes the part's messages and exceptions to the application's event log at error, information
 * or debug level, and frees icon bitmap handles through the framework's bitmap utility.
 */
using System;
using ArcGIS.Desktop.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Indoors
{
  /// <summary>The part's entries in the application's event log.</summary>
  internal static class Logger
  {
    internal static void Error(string message) => EventLog.Write(EventLog.EventType.Error, message);

    /// <summary>
    /// Logs the exception's full ToString text, which carries its type, message, stack trace and
    /// inner exceptions.
    /// </summary>
    internal static void Error(Exception e) => EventLog.Write(EventLog.EventType.Error, e.ToString());

    internal static void Info(string message) => EventLog.Write(EventLog.EventType.Information, message);

    internal static void Debug(string message) => EventLog.Write(EventLog.EventType.Debug, message);

    /// <summary>
    /// Puts the message and the exception's text in one error entry, joined by a single space.
    /// </summary>
    internal static void ErrorException(string message, Exception e) => EventLog.Write(EventLog.EventType.Error, message + " " + e);
  }

  /// <summary>Native resources the part's icons hold.</summary>
  internal static class ResourceUtilities
  {
    /// <summary>Frees a bitmap handle.</summary>
    internal static bool DeleteObject(IntPtr handle) => ArcGIS.Desktop.Internal.Framework.Utilities.BitmapUtil.DeleteObject(handle);
  }
}
