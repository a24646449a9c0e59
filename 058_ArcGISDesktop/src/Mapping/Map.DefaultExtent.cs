using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class Map
  {
    /// <summary>The map's default extent, as its definition holds it (worker thread).</summary>
    public Envelope GetDefaultExtent() => GetDefinition()?.DefaultExtent;
  }
}
