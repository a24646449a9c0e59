using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class GroupLayer
  {
    /// <summary>The group's layers at any depth, then its standalone tables and those of its composite layers at any depth.</summary>
    public IReadOnlyList<MapMember> GetMapMembersAsFlattenedList()
    {
      var layers = GetLayersAsFlattenedList();
      return layers.Cast<MapMember>()
        .Concat(StandaloneTables)
        .Concat(layers.OfType<CompositeLayerWithTables>().SelectMany(l => l.StandaloneTables))
        .ToList();
    }
  }
}
