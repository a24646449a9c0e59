using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class Map
  {
    /// <summary>The map's elevation surface layers (each holds its elevation source layers), in their order.</summary>
    public IReadOnlyList<ElevationSurfaceLayer> GetElevationSurfaceLayers() =>
      ElevationSurfaceLayerContainer.Layers.OfType<ElevationSurfaceLayer>().ToList();
  }
}
