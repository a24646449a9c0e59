namespace ArcGIS.Desktop.Editing
{
  /// <summary>
  /// The state a map switching listener saves for the map view it leaves and is handed back when
  /// that map becomes the active one again.
  /// </summary>
  internal class MapSwitchingState
  {
  }
}
