using System;

namespace ArcGIS.Desktop.Framework.Utilities.PerfMeter
{
  /// <summary>
  /// The performance meter's model, shared by its panes: a pane asks it to show a task or the HTTP
  /// requests of a task, and the panes that show tasks or HTTP requests listen for it.
  /// </summary>
  internal class PerfMeterVM
  {
    private static readonly Lazy<PerfMeterVM> _current = new Lazy<PerfMeterVM>(() => new PerfMeterVM());

    internal static PerfMeterVM Current => _current.Value;

    /// <summary>A pane asked to show the task of the ID.</summary>
    internal event Action<long> TaskSelected;

    /// <summary>A pane asked to show the HTTP requests of the task of the ID.</summary>
    internal event Action<long> HttpActivated;

    internal void SelectTask(long taskID) => TaskSelected?.Invoke(taskID);

    internal void ActivateHttp(long taskID) => HttpActivated?.Invoke(taskID);
  }
}
