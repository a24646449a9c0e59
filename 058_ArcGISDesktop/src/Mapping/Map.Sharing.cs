using System.Linq;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class Map
  {
    /// <summary>The map's elevation surface layer with the URI (the ground's, a custom surface's), or null.</summary>
    public ElevationSurfaceLayer FindElevationSurfaceLayer(string layerURI) =>
      string.IsNullOrEmpty(layerURI) ? null : GetElevationSurfaceLayers().FirstOrDefault(l => l.URI == layerURI);
  }
}
