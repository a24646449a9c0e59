namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A layer that draws a KML or KMZ source; the engine refreshes its content.</summary>
  public sealed class KMLLayer : Layer
  {
    internal KMLLayer() { }
  }
}
