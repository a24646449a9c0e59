using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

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

    /// <summary>Reads the base sources of the selected surfaces.</summary>
    public Task InitializeAsync()
    {
      ElevationSources = _surfaces.Where(s => s.ElevationSources != null).SelectMany(s => s.ElevationSources).ToList();
      return Task.CompletedTask;
    }
  }
}
