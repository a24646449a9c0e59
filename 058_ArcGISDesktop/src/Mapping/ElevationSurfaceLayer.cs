namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// An elevation surface of a scene as a layer: its sublayers are the surface's elevation
  /// source layers.
  /// </summary>
  public sealed class ElevationSurfaceLayer : CompositeLayer
  {
    internal ElevationSurfaceLayer() { }
  }
}
