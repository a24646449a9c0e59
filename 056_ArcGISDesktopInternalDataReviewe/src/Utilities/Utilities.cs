using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.DataReviewer.Utilities
{
  /// <summary>
  /// Helpers of the reviewer's view models: tasks started without awaiting them, and exceptions
  /// written to the event log with the place that caught them.
  /// </summary>
  internal static class Utilities
  {
    /// <summary>
    /// Runs on a task that is not awaited; a fault of the task is written to the event log under
    /// the caller's name instead of going unobserved.
    /// </summary>
    internal static async void SafeNotAwait(this Task task, [CallerMemberName] string callerName = "", [CallerFilePath] string callerFile = "", [CallerLineNumber] int callerLine = 0)
    {
      if (task == null)
        return;
      try
      {
        await task;
      }
      catch (Exception ex)
      {
        TraceException(ex, callerName, callerFile, callerLine);
      }
    }

    /// <summary>
    /// Writes the exception, and where it was caught, to the event log when the log is on.
    /// </summary>
    internal static void TraceException(this Exception ex, [CallerMemberName] string callerName = "", [CallerFilePath] string callerFile = "", [CallerLineNumber] int callerLine = 0)
    {
      if (ex == null || !EventLog.IsEnabled)
        return;
      EventLog.Write(EventLog.EventType.Error, ex.Message + Environment.NewLine + ex.StackTrace, callerName, callerFile + ":" + callerLine);
    }
  }
}
