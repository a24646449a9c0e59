using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Utilities
{
  /// <summary>The location helper sets a property of the map's members without reporting progress.</summary>
  internal static class InternalMapExtensions
  {
    internal static Task UpdateMapMemberAsync(this IInternalMap map, MapMember[] mapMembers, MapMemberEventHint prop, object[] values) =>
      map.UpdateMapMemberAsync(mapMembers, prop, values, null);
  }
}
