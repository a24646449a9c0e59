using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Framework.Utilities.PerfMeter
{
  /// <summary>
  /// The full event log: while a file is read into it, its views are told nothing, and get one reset at
  /// the end.
  /// </summary>
  internal class ObservableLogCollection<T> : BulkObservableCollection<T>
  {
    /// <summary>Turns the change notifications off or back on (back on: one reset if anything changed).</summary>
    public void EnableNotifications(bool enable) => IsNotificationSuspended = !enable;

    /// <summary>Tells the views to read the whole list again.</summary>
    public void Refresh() => AddRange_FireReset(new T[0]);
  }
}
