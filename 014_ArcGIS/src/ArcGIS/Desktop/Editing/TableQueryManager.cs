using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>Runs the table control's work against its data on the worker thread.</summary>
  internal static class TableQueryManager
  {
    /// <summary>Runs the work on the worker thread with the progressor, which can cancel it.</summary>
    public static Task MakeCancelableTableServiceCallAsync(Func<Task> function, CancelableProgressor progressor)
    {
      return QueuedTask.Run(function, progressor);
    }
  }
}
