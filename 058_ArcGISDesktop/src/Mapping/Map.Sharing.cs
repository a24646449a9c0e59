using System.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class Map
  {
    /// <summary>Gives the map a new spatial reference through its CIM definition (on the main CIM thread).</summary>
    public void SetSpatialReference(SpatialReference spatialReference)
    {
      var definition = GetDefinition();
      if (definition == null)
        return;
      definition.SpatialReference = spatialReference;
      SetDefinition(definition, MapUpdateHint.None);
    }

    /// <summary>The map's elevation surface layer of the URI (as the map's definition names its surfaces); null when none is.</summary>
    public ElevationSurfaceLayer FindElevationSurfaceLayer(string layerURI) =>
      string.IsNullOrEmpty(layerURI) ? null : GetElevationSurfaceLayers().FirstOrDefault(layer => layer.URI == layerURI);
  }
}
