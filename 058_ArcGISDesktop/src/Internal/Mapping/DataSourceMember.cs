using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// A data source of a map (a workspace its members read from) and the map members that read
  /// from it.
  /// </summary>
  public sealed class DataSourceMember
  {
    private readonly List<MapMember> _mapMembers;

    internal DataSourceMember(string name, IEnumerable<MapMember> mapMembers)
    {
      Name = name;
      _mapMembers = mapMembers?.ToList() ?? new List<MapMember>();
    }

    /// <summary>The data source's name.</summary>
    public string Name { get; }

    /// <summary>The map members that read from the data source.</summary>
    public IReadOnlyList<MapMember> GetMapMembers() => _mapMembers;
  }
}
