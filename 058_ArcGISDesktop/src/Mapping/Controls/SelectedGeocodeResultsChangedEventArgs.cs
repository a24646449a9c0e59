using System;

namespace ArcGIS.Desktop.Mapping.Controls
{
  /// <summary>Tells that the selected geocode results of a locator search changed (no file holds a geocode result's class, so it carries none).</summary>
  public sealed class SelectedGeocodeResultsChangedEventArgs : EventArgs
  {
  }
}
