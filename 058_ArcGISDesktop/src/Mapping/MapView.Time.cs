using System;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class MapView
  {
    /// <summary>
    /// The time the view shows (its time display's current extent); null when it shows none. A side
    /// left open reads as the first or last date a DateTime holds. Setting it keeps the view's time reference.
    /// </summary>
    public TimeRange Time
    {
      get
      {
        var extent = MapViewInternal?.Controls?.CurrentTimeExtent;
        if (extent == null || !extent.StartTimeSpecified && !extent.EndTimeSpecified)
          return null;
        return new TimeRange(extent.StartTimeSpecified ? extent.StartTime : DateTime.MinValue, extent.EndTimeSpecified ? extent.EndTime : DateTime.MaxValue);
      }
      set
      {
        var controls = MapViewInternal?.Controls;
        if (controls == null)
          return;
        controls.CurrentTimeExtent = value == null ? null : new TimeExtent
        {
          StartTime = value.Start ?? default, StartTimeSpecified = value.Start.HasValue, EndTime = value.End, EndTimeSpecified = true,
          TimeReference = controls.CurrentTimeExtent?.TimeReference
        };
      }
    }
  }
}
