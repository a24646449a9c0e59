namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A layer that draws a tiled (cached) map service.</summary>
  public class TiledServiceLayer : ServiceLayer
  {
    internal TiledServiceLayer() { }
  }
}
