using System.Text.RegularExpressions;
using ArcGIS.Desktop.Intelligence.Models;
using EventLog = ArcGIS.Desktop.Framework.Utilities.EventLog;

namespace ArcGIS.Desktop.Intelligence.Helpers
{
  /// <summary>Writes a message of an object to the diagnostics event log.</summary>
  internal static class ExtensionsForLogging
  {
    /// <summary>
    /// Logs an error of the source, its message template's placeholders ({name}) filled with the arguments in order, after
    /// the source's type name.
    /// </summary>
    internal static void LogError(this object source, string messageTemplate, params object[] args)
    {
      var index = 0;
      var message = Regex.Replace(messageTemplate ?? string.Empty, @"\{[^{}]+\}",
        placeholder => args != null && index < args.Length ? args[index++]?.ToString() ?? string.Empty : placeholder.Value);
      ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventLog.EventType.Error, $"{source?.GetType().Name}: {message}");
    }
  }
}
