namespace ArcGIS.Desktop.Internal.Mapping.DockPanes
{
  /// <summary>
  /// The mapping's pane of the active map view, which the presentations' contents element item
  /// names by an alias; no file uses a member of it. Declared beside its only user.
  /// </summary>
  internal class ActiveMapViewPane
  {
  }
}
