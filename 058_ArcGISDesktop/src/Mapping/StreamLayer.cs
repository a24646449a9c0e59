namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A feature layer fed by a stream service: the map makes it for a layer of CIM type CIMStreamLayer.</summary>
  public sealed class StreamLayer : FeatureLayer
  {
    internal StreamLayer() { }
  }
}
