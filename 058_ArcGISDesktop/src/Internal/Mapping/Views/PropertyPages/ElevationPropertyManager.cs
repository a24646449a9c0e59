using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPage
{
  /// <summary>
  /// The elevation sources that the elevation source property pages edit: the base sources of the selected elevation surfaces.
  /// </summary>
  public class ElevationPropertyManager
  {
    private readonly List<ElevationSurface> _surfaces;

    internal ElevationPropertyManager(IEnumerable<ElevationSurface> surfaces)
    {
      _surfaces = surfaces?.ToList() ?? new List<ElevationSurface>();
    }

    /// <summary>The base sources of the selected surfaces, as read by <see cref="InitializeAsync"/>.</summary>
    public IList<ElevationSource> ElevationSources { get; private set; } = new List<ElevationSource>();

    /// <summary>The id of the page that was selected when the sheet closed.</summary>
    public string LastSelectedPageId { get; set; }

    /// <summary>Whether a page changed the source's definition.</summary>
    public bool SourceDefinitionModified { get; set; }

    private readonly Dictionary<string, CIMMap> _mapDefinitionsToModify = new Dictionary<string, CIMMap>();

    /// <summary>The map of the selected surfaces.</summary>
    public Map Map => _surfaces.FirstOrDefault()?.Map;

    /// <summary>How the map is to be updated with the pages' changes.</summary>
    public MapUpdateHint MapUpdateHint { get; set; }

    /// <summary>Whether a page set another data connection on the source.</summary>
    public bool DataConnectionUpdated { get; set; }

    /// <summary>The definition of the map that the pages change, read once a map and shared by the pages.</summary>
    public CIMMap GetMapDefinitionToModify(Map map)
    {
      if (map == null)
        return null;
      if (!_mapDefinitionsToModify.TryGetValue(map.URI, out CIMMap definition))
        _mapDefinitionsToModify[map.URI] = definition = map.QueryDefinition();
      return definition;
    }

    /// <summary>Reads the base sources of the selected surfaces.</summary>
    public Task InitializeAsync()
    {
      ElevationSources = _surfaces.Where(s => s.ElevationSources != null).SelectMany(s => s.ElevationSources).ToList();
      return Task.CompletedTask;
    }
  }
}
