namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A layer that draws the features of its source aggregated into bins.</summary>
  public sealed class BinningLayer : Layer
  {
    internal BinningLayer() { }
  }
}
