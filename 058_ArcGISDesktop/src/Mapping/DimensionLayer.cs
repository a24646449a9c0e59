namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A layer that draws the features of a dimension feature class.</summary>
  public sealed class DimensionLayer : BasicFeatureLayer
  {
    internal DimensionLayer() { }
  }
}
