namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer
{
  /// <summary>
  /// An elevation surface of the map that a layer can be placed on or relative to: the surface
  /// layer's URI and its name as the list shows it.
  /// </summary>
  internal class MapElevationCustomSurface
  {
    public MapElevationCustomSurface(string elevationSurfaceURI, string surfaceName)
    {
      ElevationSurfaceURI = elevationSurfaceURI;
      SurfaceName = surfaceName;
    }

    public string ElevationSurfaceURI { get; }

    public string SurfaceName { get; }

    public override string ToString()
    {
      return SurfaceName;
    }
  }
}
