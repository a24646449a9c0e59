namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A feature layer made of feature sublayers.</summary>
  public sealed class CompositeFeatureLayer : CompositeLayer
  {
    internal CompositeFeatureLayer() { }
  }
}
