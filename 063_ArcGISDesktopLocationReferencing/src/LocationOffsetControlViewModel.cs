using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>The view model behind the location and offset control; the location names found for the typed prefix fill its name combo.</summary>
  internal class LocationOffsetControlViewModel
  {
    public ObservableCollection<string> LocationMatches { get; } = new ObservableCollection<string>();

    /// <summary>Drops the names found for the last prefix, as when the typed name is cleared.</summary>
    public void ClearLocationMatches() => LocationMatches.Clear();
  }
}
