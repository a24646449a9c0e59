using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Mapping.Controls
{
  /// <summary>
  /// What a <see cref="MapControl"/> shows: a map or a set of layers, where it opens (an extent
  /// or a camera) and its viewing mode. The native viewer of the control loads it.
  /// </summary>
  public sealed partial class MapControlContent
  {
    internal MapControlContent(Map map, IReadOnlyList<Layer> layers, Envelope extent, Camera camera, MapViewingMode viewingMode)
    {
      Map = map;
      Layers = layers;
      Extent = extent;
      Camera = camera;
      ViewingMode = viewingMode;
    }

    /// <summary>The map shown, null when the content is a set of layers.</summary>
    public Map Map { get; }

    /// <summary>The layers shown, null when the content is a map.</summary>
    public IReadOnlyList<Layer> Layers { get; }

    /// <summary>The extent the control opens at, or null.</summary>
    public Envelope Extent { get; }

    /// <summary>The camera the control opens at, or null.</summary>
    public Camera Camera { get; }

    public MapViewingMode ViewingMode { get; }
  }
}
