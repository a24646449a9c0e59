namespace ArcGIS.Desktop.Charts
{
  /// <summary>
  /// The trajectory profile's table modes that TrajectoryProfileConverter reads: Browse hides the symbol column,
  /// Drilldown shows the layer column and hides the row handle.
  /// </summary>
  internal enum ColumnMode
  {
    Browse,
    Drilldown
  }
}
