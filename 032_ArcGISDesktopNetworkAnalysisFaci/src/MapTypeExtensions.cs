using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  /// <summary>The map type that no map has: the panes' map type before a map view is active.</summary>
  internal static class MapTypeExtensions
  {
    extension(MapType)
    {
      internal static MapType Unknown => (MapType)(-1);
    }
  }
}
