using System;

namespace ArcGIS.Desktop.Layouts.Events
{
  /// <summary>
  /// Type of event to use for 'Args' event subscription
  /// </summary>
  public enum MapSeriesEventType
  {
    /// <summary>
    /// A map series has been refreshed.
    /// </summary>
    Refreshed,
    /// <summary>
    /// A new layout page is being displayed for a map series.
    /// </summary>
    PageUpdated
  }
}
