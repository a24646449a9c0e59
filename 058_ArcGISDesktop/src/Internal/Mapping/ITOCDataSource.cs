using System.Collections.Generic;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// A category of the contents pane that groups the map's members by their data source.
  /// </summary>
  public interface ITOCDataSource
  {
    /// <summary>The map members whose data comes from the data source.</summary>
    IEnumerable<MapMember> GetMembers();
  }
}
