using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>Helpers of the selection sets: the engine's numeric IDs of the members they hold.</summary>
  internal static class SelectionSetUtils
  {
    /// <summary>The member's numeric ID in its map, or -1 for no member.</summary>
    internal static int GetMapMemberID(MapMember member) => member?.ID ?? -1;
  }
}
