namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>How a chart of a map member changed, as the engine reports it for each chart it names.</summary>
  public enum ChartState
  {
    ADDED,
    CHANGED,
    DELETED,
  }
}
