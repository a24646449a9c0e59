namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A layer that draws a vector tile source.</summary>
  public sealed class VectorTileLayer : Layer
  {
    internal VectorTileLayer() { }
  }
}
