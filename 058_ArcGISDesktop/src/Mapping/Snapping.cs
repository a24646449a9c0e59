using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>The snapping of the map views.</summary>
  public static partial class Snapping
  {
    /// <summary>What a map's views ask of snapping: the request type the map stores (the default when it stores none); on the worker thread.</summary>
    internal static SnapRequestType GetFixedSnapRequestType(Map map)
    {
      return Editor.QueryMapSnappingPropertiesMCT(map)?.SnapRequestType ?? default;
    }
  }
}
