using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class MapView
  {
    /// <summary>How the view shows its map: 2D (Map) or 3D (scene views).</summary>
    public MapViewingMode ViewingMode => MapViewInternal?.MapViewingMode ?? MapViewingMode.Map;
  }
}
