using System.Collections.Generic;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// The grid options of the open maps, by map URI: every view of a map shares the map's one
  /// <see cref="GridOptions"/>.
  /// </summary>
  public sealed class GridSettings
  {
    private static readonly GridSettings _instance = new GridSettings();

    private GridSettings() { }

    public static GridSettings Instance => _instance;

    /// <summary>The grid options of each map, by the map's URI.</summary>
    public Dictionary<string, GridOptions> GridOptionsByMap { get; } = new Dictionary<string, GridOptions>();
  }

  /// <summary>The grid options of one map (its views share them).</summary>
  public sealed class GridOptions
  {
    public GridOptions(Map map)
    {
      Map = map;
    }

    /// <summary>The map the options are for.</summary>
    public Map Map { get; }
  }
}
