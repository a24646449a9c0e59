using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>Makes maps through the map authoring service, in a repository given by its id (a virtual one for scratch maps).</summary>
  public class StaticMapFactory : IInternalMapFactory
  {
    public Task<ArcGIS.Desktop.Mapping.Map> CreateMapFromWebMapJSONAsync(string webmapJSON) => QueuedTask.Run(() =>
    {
      var module = MappingModule.Current;
      var mapPath = module.MapAuthoringService.OpenWebMapFromFileOrJSON(Project.Current.GetID(), webmapJSON);
      return string.IsNullOrEmpty(mapPath) ? null : module.GetMap(mapPath);
    });

    /// <summary>The engine reports the new map to the mapping module, which holds it.</summary>
    public ArcGIS.Desktop.Mapping.Map CreateMap(int repositoryID, string name, MapType mapType = MapType.Map,
                  MapViewingMode defaultViewingMode = MapViewingMode.Map, Basemap basemap = Basemap.ProjectDefault)
    {
      var module = MappingModule.Current;
      var existing = module.Maps;
      module.MapAuthoringService.CreateNewMap(repositoryID, name ?? string.Empty, defaultViewingMode, mapType, basemap);
      return module.Maps.Except(existing).FirstOrDefault();
    }
  }
}
