using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  /// <summary>
  /// Sorts a map's layers (those that are not group layers) and standalone tables into one
  /// category per data source, in the map's order; members without a workspace have none.
  /// </summary>
  public sealed class DataSourceCategorization : IInternalDatasourceCategorization
  {
    private readonly Map _map;

    internal DataSourceCategorization(Map map)
    {
      _map = map;
    }

    /// <summary>The categories of the map's data sources as the map holds its members now.</summary>
    internal IReadOnlyList<DataSourceCategory> GetCategories() => Categorize(_map);

    /// <summary>The data sources of the map whose data is versioned.</summary>
    internal static List<DataSourceCategory> GetVersionableDataSourceCategories(Map map) =>
      Categorize(map).Where(category => category.IsVersioned).ToList();

    IReadOnlyList<DataSourceMember> IInternalDatasourceCategorization.GetDataSourceMembers() =>
      GetCategories().Select(category => new DataSourceMember(category.Name, category.GetMembers())).ToList();

    private static List<DataSourceCategory> Categorize(Map map)
    {
      var categories = new List<DataSourceCategory>();
      if (map == null)
        return categories;
      var members = map.GetLayersAsFlattenedList().Where(layer => layer is not GroupLayer).Cast<MapMember>()
        .Concat(map.StandaloneTables)
        .Concat(map.GetLayersAsFlattenedList().OfType<GroupLayer>().SelectMany(group => group.StandaloneTables));
      foreach (var member in members)
      {
        var internalMember = (IInternalMapMember)member;
        if (string.IsNullOrEmpty(internalMember.WorkspaceName))
          continue;
        var category = categories.FirstOrDefault(c => c.MemberQualifies(member));
        if (category == null)
        {
          category = new DataSourceCategory(internalMember.WorkspaceName, internalMember.DatabasePlatform);
          categories.Add(category);
        }
        category.InternalMembers.Add(member);
      }
      return categories;
    }
  }
}
