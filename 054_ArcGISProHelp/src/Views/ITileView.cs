namespace ArcGIS.Pro.Help.Views
{
  /// <summary>
  /// The tile view of the contents; while one is set, home goes back to the root tiles.
  /// </summary>
  internal interface ITileView
  {
  }
}
